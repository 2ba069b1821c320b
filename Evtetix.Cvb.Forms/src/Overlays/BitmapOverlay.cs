/*
 * Shows a copy of a bitmap, stretched over a rectangle, as a display overlay through the plug-in
 * registered as "Bitmap". The rectangle is kept as two vertices, top-left and bottom-right, so
 * Size is derived from them rather than stored. Geometry changes go through
 * DestroyAndCreatePropertyChanged, while bitmap changes go through OpiDataPropertyChanged.
 * CreatePluginData hands the current copy to the plug-in. Color, Filled and XORPainting are fixed,
 * and setting any other value throws.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using System.ComponentModel;
using System.ComponentModel.Design;

using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Overlays.PluginData;
using Evtetix.Cvb.Forms.Properties;

namespace Evtetix.Cvb.Forms.Overlays
{
	public class BitmapOverlay : ExtendedOverlayPluginBase<BitmapPlugInData>
	{
		/// <summary>
		/// Private copy of the caller's bitmap. Both the constructor and the Bitmap setter clone,
		/// so later edits to the caller's object don't reach the overlay.
		/// </summary>
		private Bitmap bitmap_;

		/// <summary>
		/// The second vertex is location plus size, so location (10,20) and size (30,40) give
		/// vertex 1 at (40,60).
		/// </summary>
		public BitmapOverlay(string text, bool canDrag, Point location, Size size, Bitmap bitmap, object tag)
			: base(text, canDrag, Color.Black, false, false, new Point[] { location, new Point(location.X + size.Width, location.Y + size.Height) }, Display.InstalledOverlays["Bitmap"], tag)
		{
			bitmap_ = (Bitmap)bitmap.Clone();
			// Comes after the clone, so bitmap_ is already set when the plug-in data is signalled
			// as changed. It passes true, unlike the setters.
			OpiDataPropertyChanged(true);
		}

		public BitmapOverlay(string text, bool canDrag, Point location, Size size, Bitmap bitmap)
			: this(text, canDrag, location, size, bitmap, null) { }

		public override OverlayPluginBase Clone()
		{
			// The tag is not passed on, so the copy's tag is null.
			return new BitmapOverlay(Text, IsDragable, Location, Size, Bitmap);
		}

		#region Properties

		[
		Category("Appearance"),
		Description("Color for the bitmap overlay is always Black.")
		]
		public new Color Color
		{
			get { return Color.Black; }
			// Only Color.Black is accepted, and it changes nothing; any other value throws
			// NotSupportedException.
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
				// There is no equality check, so every assignment clones the bitmap and signals a
				// change.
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
				// Only the top-left vertex moves, so Size changes too. In the constructor example,
				// moving Location to (20,20) makes Size (20,40).
				vertices_[0] = value;
				DestroyAndCreatePropertyChanged();
			}
		}

		[
		Category("Appearance"),
		Description("Size to which the bitmap is to be stretched.")
		]
		public Size Size
		{
			get { return new Size(vertices_[1].X - vertices_[0].X, vertices_[1].Y - vertices_[0].Y); }
			set
			{
				if (value == Size)
					return;
				// The bottom-right vertex is rebuilt from the current top-left one.
				vertices_[1].X = vertices_[0].X + value.Width;
				vertices_[1].Y = vertices_[0].Y + value.Height;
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
