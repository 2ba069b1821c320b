using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using Evtetix.Cvb.Forms.Controls;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>A rectangle overlay.</summary>
    /// <remarks>See also: <see cref="Evtetix.Cvb.Overlays.Rectangle(string, bool, Color, bool, bool, Rect)">RectangleOverlay.Rectangle</see>.</remarks>
    public class RectOverlay : PenStyleOverlayPluginBase
    {
        /// <summary>Constructor.</summary>
        /// <param name="text">Text to display.</param>
        /// <param name="canDrag">Whether overlay can be dragged.</param>
        /// <param name="color">Color to paint overlay.</param>
        /// <param name="xorPaint">Whether to use xor mode for painting.</param>
        /// <param name="filled">Whether overlay is filled.</param>
        /// <param name="rect">Rectangle.</param>
        /// <param name="tag">User defined data for overlay.</param>
        public RectOverlay(string text, bool canDrag, Color color, bool xorPaint, bool filled, Rect rect, object tag) : base(text, canDrag, color, xorPaint, filled, new[]{new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Bottom)}, Display.InstalledOverlays["Rectangle"], tag)
        {
        }

        /// <summary>Constructor.</summary>
        /// <param name="text">Text to display.</param>
        /// <param name="canDrag">Whether overlay can be dragged.</param>
        /// <param name="color">Color to paint overlay.</param>
        /// <param name="xorPaint">Whether to use xor mode for painting.</param>
        /// <param name="filled">Whether overlay is filled.</param>
        /// <param name="rect">Rectangle.</param>
        public RectOverlay(string text, bool canDrag, Color color, bool xorPaint, bool filled, Rect rect) : this(text, canDrag, color, xorPaint, filled, rect, null)
        {
        }

        /// <summary>Constructor.</summary>
        /// <param name="text">Text to display.</param>
        /// <param name="canDrag">Whether overlay can be dragged.</param>
        /// <param name="color">Color to paint overlay.</param>
        /// <param name="xorPaint">Whether to use xor mode for painting.</param>
        /// <param name="filled">Whether overlay is filled.</param>
        /// <param name="rect">Rectangle.</param>
        /// <param name="dashStyle">Dash style to use.</param>
        /// <param name="penWidth">Pen width to use.</param>
        /// <param name="tag">User defined data for overlay.</param>
        public RectOverlay(string text, bool canDrag, Color color, bool xorPaint, bool filled, Rect rect, DashStyle dashStyle, int penWidth, object tag) : base(text, canDrag, color, xorPaint, filled, new[]{new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Bottom)}, Display.InstalledOverlays["Rectangle"], dashStyle, penWidth, tag)
        {
        }

        /// <summary>Constructor.</summary>
        /// <param name="text">Text to display.</param>
        /// <param name="canDrag">Whether overlay can be dragged.</param>
        /// <param name="color">Color to paint overlay.</param>
        /// <param name="xorPaint">Whether to use xor mode for painting.</param>
        /// <param name="filled">Whether overlay is filled.</param>
        /// <param name="rect">Rectangle.</param>
        /// <param name="dashStyle">Dash style to use.</param>
        /// <param name="penWidth">Pen width to use.</param>
        public RectOverlay(string text, bool canDrag, Color color, bool xorPaint, bool filled, Rect rect, DashStyle dashStyle, int penWidth) : this(text, canDrag, color, xorPaint, filled, rect, dashStyle, penWidth, null)
        {
        }

        /// <summary>Create a new copy of this overlay.</summary>
        /// <remarks>Every derived class must implement this method.</remarks>
        /// <returns>The new copy.</returns>
        public override OverlayPluginBase Clone()
        {
            // Passes itself as the rect through the implicit conversion; the tag is not copied.
            return new RectOverlay(Text, IsDragable, Color, XORPainting, Filled, this, DashStyle, PenWidth);
        }

        /// <summary>The visible extent of the rectangle.</summary>
        /// <value>Displayed position and size of the overlay.</value>
        [Category("Appearance"), Description("Extent of the visible Rectangle.")]
        public Rect Rect
        {
            // Built from the two stored corners, so Rect must take right and bottom here, matching
            // how the constructors stored them.
            get { return new Rect(vertices_[0].X, vertices_[0].Y, vertices_[1].X, vertices_[1].Y); }
            set
            {
                // An unchanged rectangle skips the recreate and the redraw.
                if (value == Rect)
                    return;

                // Both corners are written in place into the existing two-element vertex array.
                vertices_[0] = new Point(value.Left, value.Top);
                vertices_[1] = new Point(value.Right, value.Bottom);

                DestroyAndCreatePropertyChanged();
            }
        }

        /// <summary>Converts the overlay to a rect.</summary>
        /// <param name="r">Rect to convert.</param>
        /// <remarks>Only some overlays are convertible to a rect.</remarks>
        /// <returns>The converted rectangle.</returns>
        public static implicit operator Rect(RectOverlay r)
        {
            // Throws NullReferenceException for a null overlay, since Rect is read from it.
            return r.Rect;
        }
    }
}
