/*
 * Shows a text label on a display by calling DisplayLib directly with the parent display's native
 * handle, rather than through a plug-in. It attaches through Overlay_ConnectedToDisplay and
 * detaches through Overlay_DisconnectedFromDisplay. Both require Parent to be set and throw
 * ObjectDisposedException if its handle is invalid. While unconnected, location_ is the label's
 * position; once connected, it is a cache of the position reported by DisplayLib.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;

using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Properties;

namespace Evtetix.Cvb.Forms.Overlays
{
	public class DisplayLabel :
		OverlayBase
	{
		private Point location_;

		public DisplayLabel(String text, bool canDrag, System.Drawing.Color color, System.Drawing.Point pos) : this(text, canDrag, color, pos, null)
		{ }

		public DisplayLabel(String text, bool canDrag, System.Drawing.Color color, System.Drawing.Point pos, object tag) :
					base(text, canDrag, color, tag)
		{
			location_ = pos;
		}


		/// <summary>
		/// Reads the source's Location through its getter, so a connected source contributes the
		/// position reported by the display.
		/// </summary>
		public DisplayLabel(DisplayLabel obj) :
			base(obj.Text, obj.IsDragable, obj.Color, obj.Tag)
		{
			location_ = obj.Location;
		}

		protected internal override void Overlay_ConnectedToDisplay()
		{
			if (Parent.handle_.IsInvalid)
			{
				throw new ObjectDisposedException(
					String.Format(Messages.GenericObjectDisposed, typeof(Controls.Display).Name));
			}

			// The color is converted with Display.ColorToInt. A false result only raises a Trace
			// assertion, and no exception follows.
			if (!DisplayLib.AddDisplayLabel(
				Parent.handle_.NativeHandle,
				Text,
				IsDragable,
				Display.ColorToInt(Color),
				DisplayID,
				location_.X,
				location_.Y))
			{
				Trace.Assert(false, Messages.ImplementationError);
			}
		}

		protected internal override void Overlay_DisconnectedFromDisplay(bool handBackID)
		{
			if (Parent.handle_.IsInvalid)
			{
				throw new ObjectDisposedException(
					String.Format(Messages.GenericObjectDisposed, typeof(Controls.Display).Name));
			}
			DisplayLib.RemoveDisplayLabel(Parent.handle_.NativeHandle, DisplayID);

			// When handBackID is set, the label's ID goes back to the parent after the native
			// label is removed.
			if (handBackID)
				 Parent.HandBackDisplayObjectID(DisplayID);

		}

		#region Properties

		[
		Category("Appearance"),
		Description("Position of the display label relative to the top right corner of the image.")
		]
		public Point Location
		{
			get
			{
				// An unconnected label reports the stored location_.
				if (Parent == null)
					return location_;

				int x, y;
				if (!DisplayLib.DisplayLabelPosition(Parent.handle_.NativeHandle, DisplayID, out x, out y))
				{
					Trace.Assert(false, Messages.ImplementationError);
				}
				// Refreshes the cache, so the last reported position is kept after the label is
				// disconnected.
				location_.X = x;
				location_.Y = y;

				return location_;
			}
			set
			{
				if (location_ == value)
					return;

				location_ = value;

				// Only the stored location_ changes here. The native label is updated through
				// DestroyAndCreatePropertyChanged.
				DestroyAndCreatePropertyChanged();
			}
		}

		#endregion
	}
}
