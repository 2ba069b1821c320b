using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Overlays.PluginData;
using Evtetix.Cvb.Forms.Properties;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>Base class for target overlays, circular and rectangular.</summary>
    /// <remarks>See also: <see cref="CircularTargetOverlay"/>.</remarks>
    public abstract class TargetOverlay : ExtendedOverlayPluginBase<TargetPlugInData>
    {
        /// <summary>
        /// The target style is fixed by the subclass at construction and has no public setter.
        /// </summary>
        internal TargetStyle targetStyle_;
        private int crossHairSize_;
        private int distance_;
        private int count_;
        private DashStyle dashStyle_;
        private int penWidth_ = 1;
        /// <summary>
        /// Only the rectangular target exposes this; the circular target always passes 0.
        /// </summary>
        protected int roundRadius_;

        internal TargetOverlay(string text, bool canDrag, Color color, bool XORPaint, Point location, int penWidth,
            DashStyle dashStyle, TargetStyle targetStyle, int count, int distance, int roundRadius, int crossHairSize, object tag)
            : base(text, canDrag, color, XORPaint, false, new[] { location }, Display.InstalledOverlays["Target"], tag)
        {
            penWidth_ = penWidth;
            dashStyle_ = dashStyle;
            targetStyle_ = targetStyle;
            count_ = count;
            distance_ = distance;
            roundRadius_ = roundRadius;
            crossHairSize_ = crossHairSize;

            // The fields are set after the base constructor, so the plugin data is forced to
            // refresh with them.
            OpiDataPropertyChanged(true);
        }

        internal TargetOverlay(string text, bool canDrag, Color color, bool XORPaint, Point location, int penWidth,
            DashStyle dashStyle, TargetStyle targetStyle, int count, int distance, int roundRadius, int crossHairSize)
            : this(text, canDrag, color, XORPaint, location, penWidth, dashStyle, targetStyle, count, distance, roundRadius, crossHairSize, null)
        {
        }

        /// <summary>Size of the crosshair.</summary>
        /// <value>Size of the crosshair in pixel.</value>
        [Category("Appearance"), Description("Size of the crosshair.")]
        public int CrosshairSize
        {
            get { return crossHairSize_; }
            set
            {
                // The equality check runs before validation, so the current value is accepted even
                // if it is negative.
                if (value == crossHairSize_)
                    return;

                // Zero is allowed here, unlike PenWidth.
                if (value < 0)
                    throw new ArgumentException(string.Format(Messages.UnsupportedValue, value, ">= 0"));

                crossHairSize_ = value;
                OpiDataPropertyChanged();
            }
        }

        /// <summary>Distance between crosshairs, rectangles or circles.</summary>
        /// <value>Distance in pixel between two adjacent circles or crosshairs.</value>
        [Category("Appearance"), Description("Distance between two adjacent circles or rectangles.")]
        public int Distance
        {
            get { return distance_; }
            set
            {
                if (value == distance_)
                    return;

                if (value < 0)
                    throw new ArgumentException(string.Format(Messages.UnsupportedValue, value, ">= 0"));

                distance_ = value;
                OpiDataPropertyChanged();
            }
        }

        /// <summary>Number of overlay elements.</summary>
        /// <value>Number of overlay elements (= how often they are stacked).</value>
        [Category("Appearance"), Description("Number of crosshairs to be stacked.")]
        public int Count
        {
            get { return count_; }
            set
            {
                if (value == count_)
                    return;

                if (value <= 0)
                    throw new ArgumentException(string.Format(Messages.UnsupportedValue, value, "> 0"));

                count_ = value;
                OpiDataPropertyChanged();
            }
        }

        /// <summary>Dash style to be used for painting.</summary>
        /// <value>Dashstyle of the overlay.</value>
        /// <remarks>Dash style is only applicable, if <see cref="PenWidth"/> = 1.</remarks>
        [Category("Appearance"), Description("Dash style to be used for painting. Only effective if the pen width is 1.")]
        public DashStyle DashStyle
        {
            // Dashes only apply to a 1 pixel pen; wider pens always report Solid while the chosen
            // style stays stored.
            get { return penWidth_ == 1 ? dashStyle_ : DashStyle.Solid; }
            set
            {
                // Custom needs a user dash pattern that this overlay cannot carry, so it is
                // refused.
                if (value == DashStyle.Custom)
                    throw new ArgumentException(string.Format(Messages.UnsupportedValue, value, "Solid, Dash, Dot, DashDot, DashDotDot"));

                if (value == dashStyle_)
                    return;

                dashStyle_ = value;

                OpiDataPropertyChanged();
            }
        }

        /// <summary>Width of the pen to be used for painting.</summary>
        /// <remarks>Dash style is only applicable, if <see cref="PenWidth"/> = 1.</remarks>
        [Category("Appearance"), Description("Width of the pen to be used for painting.")]
        public int PenWidth
        {
            get { return penWidth_; }
            set
            {
                // Checked before the equality test, so a repeated invalid width still throws.
                if (value <= 0)
                    throw new ArgumentException(string.Format(Messages.UnsupportedValue, value, "> 0"));

                if (value == penWidth_)
                    return;

                penWidth_ = value;

                OpiDataPropertyChanged();
            }
        }

        /// <summary>Target overlays can never be filled.</summary>       
        /// <value>Filling of the overlay is not supported.</value>
        /// <remarks>Assigning true throws an exception.</remarks>
        /// <exception cref="NotSupportedException">If trying to set "Filled".</exception>
        [Category("Appearance"), Description("Target overlays are never painted filled.")]
        public bool Filled
        {
            // Assigning false is accepted as a no-op; only true throws.
            get { return false; }
            set
            {
                if (value)
                    throw new NotSupportedException();
            }
        }

        /// <summary>Position of the target overlay.</summary>
        /// <value>Center of the target overlay.</value>
        [Category("Appearance"), Description("Position of the center of the target.")]
        public Point Location
        {
            get { return vertices_[0]; }
            set
            {
                if (value == vertices_[0])
                    return;

                vertices_[0] = value;
                // The center is a vertex, so moving it recreates the element, while appearance
                // changes only update plugin data.
                DestroyAndCreatePropertyChanged();
            }
        }

        protected override TargetPlugInData CreatePluginData()
        {
            // The stored dash style is sent even when the pen is wider than 1.
            return new TargetPlugInData(dashStyle_, penWidth_, count_, targetStyle_, distance_, crossHairSize_, roundRadius_);
        }
    }

    /// <summary>Circular target overlays.</summary>
    /// <remarks>See also: <see cref="Evtetix.Cvb.Overlays.CircularTarget(string, bool, Color, bool, Point, int, DashStyle, int, int, int)">StandardOverlays.CircularTarget</see>.</remarks>
    public class CircularTargetOverlay : TargetOverlay
    {
        /// <summary>Constructor.</summary>
        /// <param name="text">Text to display.</param>
        /// <param name="canDrag">Whether the overlay can be dragged.</param>
        /// <param name="color">Color of the overlay.</param>
        /// <param name="XORPaint">Whether to use XOR mode for painting.</param>
        /// <param name="location">Position of the target overaly.</param>
        /// <param name="penWidth">Pen width to be used for painting.</param>
        /// <param name="dashStyle">Dash style to be used for painting (if penWidth = 1).</param>
        /// <param name="count">Number of crosshairs to display.</param>
        /// <param name="distance">Distance between two crosshairs.</param>
        /// <param name="crossHairSize">Size of a single crosshair.</param>
        public CircularTargetOverlay(string text, bool canDrag, Color color, bool XORPaint, Point location, int penWidth, DashStyle dashStyle, int count, int distance, int crossHairSize) : base(text, canDrag, color, XORPaint, location, penWidth, dashStyle, TargetStyle.Circular, count, distance, 0, crossHairSize)
        {
        }

        /// <summary>Create a new copy of this overlay.</summary>
        /// <remarks>Every derived class must implement this method.</remarks>
        /// <returns>The new copy.</returns>
        public override OverlayPluginBase Clone()
        {
            // Copies the DashStyle getter, so with a pen wider than 1 the copy stores Solid. The
            // tag is not copied.
            return new CircularTargetOverlay(Text, IsDragable, Color, XORPainting, Location, PenWidth, DashStyle, Count, Distance, CrosshairSize);
        }
    }

    /// <summary>Rectangular target overlays.</summary>
    /// <remarks>See also: <see cref="Evtetix.Cvb.Overlays.RectangularTarget(string, bool, Color, bool, Point, int, DashStyle, int, int, int, int)">StandardOverlays.RectangularTarget</see>.</remarks>
    public class RectangularTargetOverlay : TargetOverlay
    {
        /// <summary>Constructor.</summary>
        /// <param name="text">Text to display.</param>
        /// <param name="canDrag">Whether the overlay can be dragged.</param>
        /// <param name="color">Color of the overlay.</param>
        /// <param name="XORPaint">Whether to use XOR mode for painting.</param>
        /// <param name="location">Position of the target overlay.</param>
        /// <param name="penWidth">Pen width to be used for painting.</param>
        /// <param name="dashStyle">Dash style to be used for painting if penWidth = 1.</param>
        /// <param name="count">Number of rectangles to draw.</param>
        /// <param name="distance">Distance between rectangles.</param>
        /// <param name="crossHairSize">Ignored for rectangular target overlays, set to 0.</param>
        /// <param name="roundedRadius">Corner radius of the rectangles.</param>
        public RectangularTargetOverlay(string text, bool canDrag, Color color, bool XORPaint, Point location, int penWidth, DashStyle dashStyle, int count, int distance, int crossHairSize, int roundedRadius) : base(text, canDrag, color, XORPaint, location, penWidth, dashStyle, TargetStyle.RoundedRectangle, count, distance, roundedRadius, crossHairSize)
        {
        }

        /// <summary>Create a new copy of this overlay.</summary>
        /// <remarks>Every derived class must implement this method.</remarks>
        /// <returns>The new copy.</returns>
        public override OverlayPluginBase Clone()
        {
            // As with the circular copy, the dash style comes through the getter and the tag is
            // dropped.
            return new RectangularTargetOverlay(Text, IsDragable, Color, XORPainting, Location, PenWidth, DashStyle, Count, Distance, CrosshairSize, RoundRadius);
        }

        /// <summary>Radius about the round rectangles.</summary>
        /// <value>Radius of the corners in pixel.</value>
        [Category("Appearance"), Description("Distance between two adjacent circles or rectangles.")]
        public int RoundRadius
        {
            get { return roundRadius_; }
            set
            {
                if (value == roundRadius_)
                    return;

                if (value < 0)
                    throw new ArgumentException(string.Format(Messages.UnsupportedValue, value, ">= 0"));

                roundRadius_ = value;
                // An explicit false gives an ordinary plugin data update, not a forced one.
                OpiDataPropertyChanged(false);
            }
        }
    }
}
