using System.ComponentModel;
using System.Drawing;

using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Overlays.PluginData;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>A rotated rectangle overlay.</summary>
    /// <remarks>See also: <see cref="Evtetix.Cvb.Overlays.RotatedRectangle(string, bool, Color, bool, bool, Point, int, int, Angle)">StandardOverlays.RotatedRectangle</see>.</remarks>
    public class RotatedRectangleOverlay : ExtendedOverlayPluginBase<RotatedRectPlugInData>
    {
        /// <summary>
        /// Width, height and rotation go to plugin data rather than vertices; only the location is
        /// a vertex.
        /// </summary>
        private int width_;
        private int height_;
        private Angle rotation_;

        /// <summary>Constructor.</summary>
        /// <param name="text">Text to display.</param>
        /// <param name="canDrag">Whether the overlay can be dragged.</param>
        /// <param name="color">Color of the overlay.</param>
        /// <param name="xorPaint">Whether to use XOR mode for painting.</param>
        /// <param name="filled">Whether to draw filled or just the boundaries.</param>
        /// <param name="location">Position of the rotated rect.</param>
        /// <param name="width">Width of the rotated rect.</param>
        /// <param name="height">Height of the rotated rect.</param>
        /// <param name="rotation">Rotation of the overlay in angle.</param>
        /// <param name="tag">User defined data for overlay.</param>
        public RotatedRectangleOverlay(string text, bool canDrag, Color color, bool xorPaint, bool filled, Point location, int width, int height, Angle rotation, object tag) : base(text, canDrag, color, xorPaint, filled, new[] { location }, Display.InstalledOverlays["RotatedRect"], tag)
        {
            width_ = width;
            height_ = height;
            rotation_ = rotation;
            // The fields are set after the base constructor, so the plugin data is forced to
            // refresh with them.
            OpiDataPropertyChanged(true);
        }

        /// <summary>Constructor.</summary>
        /// <param name="text">Text to display.</param>
        /// <param name="canDrag">Whether the overlay can be dragged.</param>
        /// <param name="color">Color of the overlay.</param>
        /// <param name="xorPaint">Whether to use XOR mode for painting.</param>
        /// <param name="filled">Whether to draw filled or just the boundaries.</param>
        /// <param name="location">Position of the rotated rect.</param>
        /// <param name="width">Width of the rotated rect.</param>
        /// <param name="height">Height of the rotated rect.</param>
        /// <param name="rotation">Rotation of the overlay in angle.</param>
        public RotatedRectangleOverlay(string text, bool canDrag, Color color, bool xorPaint, bool filled, Point location, int width, int height, Angle rotation) : this(text, canDrag, color, xorPaint, filled, location, width, height, rotation, null)
        {
        }

        /// <summary>Create a new copy of this overlay.</summary>
        /// <remarks>Every derived class must implement this method.</remarks>
        /// <returns>The new copy.</returns>
        public override OverlayPluginBase Clone()
        {
            // The tag is not copied to the new overlay.
            return new RotatedRectangleOverlay(Text, IsDragable, Color, XORPainting, Filled, Location, Width, Height, Rotation);
        }

        /// <summary>Position of the Rotated rectangle.</summary>
        /// <value>The new position of the rotated rect.</value>
        [Category("Appearance"), Description("Position of the top left corner of the rectangle.")]
        public Point Location
        {
            get { return vertices_[0]; }
            set
            {
                if (value == vertices_[0])
                    return;

                vertices_[0] = value;
                // The location is a vertex, so moving it recreates the element, while size and
                // rotation changes only update plugin data.
                DestroyAndCreatePropertyChanged();
            }
        }

        /// <summary>Width of the rotated rectangle.</summary>
        /// <value>Width of the rectangle.</value>
        [Category("Appearance"), Description("Width of the rectangle.")]
        public int Width
        {
            get { return width_; }
            set
            {
                // No range check: zero or negative width is stored and passed on as is.
                if (value == width_)
                    return;

                width_ = value;
                OpiDataPropertyChanged();
            }
        }

        /// <summary>Height of the rotated rectangle.</summary>
        /// <value>Height of the rectangle.</value>
        [Category("Appearance"), Description("Height of the Rectangle.")]
        public int Height
        {
            get { return height_; }
            set
            {
                if (value == height_)
                    return;

                height_ = value;
                OpiDataPropertyChanged();
            }
        }

        /// <summary>Direction of rotation of the rotated rectangle.</summary>
        /// <value>Rotation of the rectangle.</value>
        [Category("Appearance"), Description("Rotation of the rectangl.")]
        public Angle Rotation
        {
            get { return rotation_; }
            set
            {
                if (value == rotation_)
                    return;

                rotation_ = value;
                OpiDataPropertyChanged();
            }
        }

        protected override RotatedRectPlugInData CreatePluginData()
        {
            // The plugin data takes the rotation in degrees.
            return new RotatedRectPlugInData(width_, height_, rotation_.Deg);
        }
    }
}
