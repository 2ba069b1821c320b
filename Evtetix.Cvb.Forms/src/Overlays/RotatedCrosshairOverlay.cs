using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using Evtetix.Cvb.Forms.Controls;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>A rotated crosshair overlay.</summary>
    /// <remarks>See also: <see cref="Evtetix.Cvb.Overlays.RotatedCrosshair(string, bool, Color, bool, Point, Size, DashStyle, int)">StandardOverlays.RotatedCrosshair</see>.</remarks>
    public class RotatedCrossHairOverlay : PenStyleOverlayPluginBase
    {
        /// <summary>
        /// The size is carried as the second vertex, so width and height are stored as a point's X
        /// and Y.
        /// </summary>
        public RotatedCrossHairOverlay(string text, bool canDrag, Color color, bool xorPaint, Point location, Size size, object tag) : base(text, canDrag, color, xorPaint, false, new[] { location, new Point(size.Width, size.Height) }, Display.InstalledOverlays["RotatedCrosshair"], tag)
        {
        }

        public RotatedCrossHairOverlay(string text, bool canDrag, Color color, bool xorPaint, Point location, Size size) : this(text, canDrag, color, xorPaint, location, size, null)
        {
        }

        public RotatedCrossHairOverlay(string text, bool canDrag, Color color, bool xorPaint, Point location, Size size, DashStyle dashStyle, int penWidth, object tag) : base(text, canDrag, color, xorPaint, false, new[]{location, new Point(size.Width, size.Height)}, Display.InstalledOverlays["RotatedCrosshair"], dashStyle, penWidth, tag)
        {
        }

        public RotatedCrossHairOverlay(string text, bool canDrag, Color color, bool xorPaint, Point location, Size size, DashStyle dashStyle, int penWidth) : this(text, canDrag, color, xorPaint, location, size, dashStyle, penWidth, null)
        {
        }

        /// <summary>Create a new copy of this overlay.</summary>
        /// <remarks>Every derived class must implement this method.</remarks>
        /// <returns>The new copy.</returns>
        public override OverlayPluginBase Clone()
        {
            // The tag is not copied to the new overlay.
            return new RotatedCrossHairOverlay(Text, IsDragable, Color, XORPainting, Location, Size, DashStyle, PenWidth);
        }

        /// <summary>Rotated Crosshair overlays can never be filled.</summary>
        /// <value>Filling of the overlay is not supported.</value>
        [Category("Appearance"), Description("Rotated Crosshair overlays can never be filled.")]
        public override bool Filled
        {
            // Filling is never reported, and assignments are ignored silently rather than
            // rejected.
            get { return false; }
            set { }
        }

        /// <summary>Size about the rotated crosshair.</summary>
        /// <value>Size of bounding box of the rotated crosshair in pixel.</value>
        [Category("Appearance"), Description("Size of bounding box of the rotated crosshair.")]
        public Size Size
        {
            // Reads the second vertex back as a size, the reverse of how the constructors stored
            // it.
            get { return new Size(vertices_[1]); }
            set
            {
                if (value == new Size(vertices_[1]))
                    return;

                // The size lives in the vertex array, so a change recreates the element like a
                // move does.
                vertices_[1] = new Point(value);
                DestroyAndCreatePropertyChanged();
            }
        }

        /// <summary>Position on the rotated crosshair.</summary>
        /// <value>The upper left corner of the rotated cross hair.</value>
        [Category("Appearance"), Description("Position of the crosshair.")]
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
    }
}
