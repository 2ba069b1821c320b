/*
 * Shows an image stretched over a rectangle through the plug-in registered as "CVCImg". As in
 * BitmapOverlay, the rectangle is kept as top-left and bottom-right vertices, and Size is derived
 * from them. Here, though, the image is held by reference rather than copied. CreatePluginData
 * passes the image's bounds and handle to the plug-in. Geometry changes go through
 * DestroyAndCreatePropertyChanged and image changes through OpiDataPropertyChanged. Color, Filled
 * and XORPainting are fixed, and setting any other value throws.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;

using System.Drawing.Drawing2D;

using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Overlays.PluginData;
using Evtetix.Cvb.Forms.Properties;


namespace Evtetix.Cvb.Forms.Overlays
{
	public class ImageOverlay : ExtendedOverlayPluginBase<ImagePlugInData>
	{
		private Image image_;


		public ImageOverlay(string text, bool canDrag, Point location, Size size, Image image, object tag)
			: base(text, canDrag, Color.Black, false, false, new Point[] { location, new Point(location.X + size.Width, location.Y + size.Height) }, Display.InstalledOverlays["CVCImg"], tag)
		{
			// Null is rejected before anything is stored, so image_ is never null after
			// construction.
			if (image == null)
				throw new ArgumentNullException();

			// Stored by reference, so the overlay shares the caller's instance.
			image_ = image;
			OpiDataPropertyChanged(true);
		}

		public ImageOverlay(string text, bool canDrag, Point location, Size size, Image image)
			: this(text, canDrag, location, size, image, null)
		{ }

		public override OverlayPluginBase Clone()
		{
			// The copy shares the same image instance and has no tag.
			return new ImageOverlay(Text, IsDragable, Location, Size, Image);
		}

		#region Properties

		[
		Category("Appearance"),
		Description("Color for the image overlay is always Black.")
		]
		public new Color Color
		{
			get { return Color.Black; }
			set { if (value != Color.Black) throw new NotSupportedException(); }
		}

		[
		Category("Appearance"),
		Description("Image overlays are always painted filled.")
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
		Description("Image overlays cannot be painted using XOR mode.")
		]
		public Image Image
		{
			get { return image_; }
			set
			{
				// Assigning a value equal to the current image does nothing. A null value throws
				// before the field changes, so the old image stays in place.
				if (image_ == value)
					return;
				if (value == null)
					throw new ArgumentNullException();

				image_ = value;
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

		[
		Category("Appearance"),
		Description("Size to which the image is to be stretched.")
		]
		public Size Size
		{
			get { return new Size(vertices_[1].X - vertices_[0].X, vertices_[1].Y - vertices_[0].Y); }
			set
			{
				// There is no equality check here, so every assignment signals a change. Location
				// (5,5) with size (10,20) puts vertex 1 at (15,25).
				vertices_[1].X = vertices_[0].X + value.Width;
				vertices_[1].Y = vertices_[0].Y + value.Height;

				DestroyAndCreatePropertyChanged();
			}
		}

		#endregion

		protected override ImagePlugInData CreatePluginData()
		{
			// Bounds and Handle are read on each call, so the plug-in data reflects the image held
			// at that moment.
			return new ImagePlugInData(image_.Bounds, image_.Handle);
		}
	}
}
