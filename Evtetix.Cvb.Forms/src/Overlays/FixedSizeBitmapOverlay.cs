/*
 * Shows a copy of a bitmap at its own size through the plug-in registered as "FixBitmap". Only one
 * vertex, the top-left corner, is kept, so there is no Size to stretch to. Location changes go
 * through DestroyAndCreatePropertyChanged, and bitmap changes go through OpiDataPropertyChanged.
 * Color, Filled and XORPainting are fixed, and setting any other value throws.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;

using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Overlays.PluginData;
using Evtetix.Cvb.Forms.Properties;


namespace Evtetix.Cvb.Forms.Overlays
{
	public class FixedSizeBitmapOverlay : ExtendedOverlayPluginBase<BitmapPlugInData>
	{
		/// <summary>
		/// Clone of the caller's bitmap, taken in both the constructor and the setter.
		/// </summary>
		private Bitmap bitmap_;


		public FixedSizeBitmapOverlay(string text, bool canDrag, Point location, Bitmap bitmap, object tag)
			: base(text, canDrag, Color.Black, false, false, new Point[] { location }, Display.InstalledOverlays["FixBitmap"], tag)
		{
			bitmap_ = (Bitmap)bitmap.Clone();
			// Signalled after bitmap_ is set, and with true, unlike the setter.
			OpiDataPropertyChanged(true);
		}

		public FixedSizeBitmapOverlay(string text, bool canDrag, Point location, Bitmap bitmap) : this(text, canDrag, location, bitmap, null) { }

		public override OverlayPluginBase Clone()
		{
			// The new instance's constructor clones the bitmap again. The tag is not passed on.
			return new FixedSizeBitmapOverlay(Text, IsDragable, Location, Bitmap);
		}

		#region Properties

		[
		Category("Appearance"),
		Description("Color for the bitmap overlay is always Black.")
		]
		public new Color Color
		{
			get { return Color.Black; }
			set { if (value != Color.Black) throw new NotSupportedException(); }
		}

		[
		Category("Appearance"),
		Description("Bitmap overlays are always painted filled.")
		]
		public new bool Filled
		{
			get { return true; }
			set { if (!value) throw new NotSupportedException(); }
		}

		[
		Category("Appearance"),
		Description("Bitmap overlays cannot be painted using XOR mode.")
		]
		public new bool XORPainting
		{
			get { return false; }
			// Only false is accepted; true throws NotSupportedException.
			set { if (value) throw new NotSupportedException(); }
		}

		[
		Category("Appearance"),
		Description("Bitmap to be overlaid.")
		]
		public Bitmap Bitmap
		{
			get { return bitmap_; }
			set
			{
				// Every assignment clones and signals, even when the same bitmap is assigned
				// again.
				bitmap_ = (Bitmap)value.Clone();
				OpiDataPropertyChanged();
			}
		}

		[
		Category("Appearance"),
		Description("Position of the left top corner of the bitmap.")
		]
		public Point Location
		{
			get { return vertices_[0]; }
			set
			{
				if (value == vertices_[0])
					return;
				vertices_[0] = value;
				DestroyAndCreatePropertyChanged();
			}
		}

		#endregion

		protected override BitmapPlugInData CreatePluginData()
		{
			return new BitmapPlugInData(bitmap_);
		}
	}
}
