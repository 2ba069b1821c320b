using System.Drawing;
using System.Drawing.Drawing2D;

using Evtetix.Cvb.Forms.Controls;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>A smart rectangle overlay.</summary>
    /// <remarks>See also: <see cref="Evtetix.Cvb.Overlays.SmartRectangle(string, bool, Color, bool, bool, Rect)">SmartRectangle</see>.
    ///          <para>This overlay has 8 vertices: One in each corner and one at each border's center.</para></remarks>
    public class SmartRectOverlay : OverlayPluginBase
    {
        /// <summary>Constructor.</summary>
        /// <param name="text">Text to display.</param>
        /// <param name="canDrag">Whether the overlay can be dragged.</param>
        /// <param name="color">Color of the overlay.</param>
        /// <param name="xorPaint">Whether to use XOR mode for painting.</param>
        /// <param name="filled">Whether to draw filled or just the boundaries.</param>
        /// <param name="rect">Where to place the overlay.</param>
        /// <param name="tag">User defined data for overlay.</param>
        public SmartRectOverlay(string text, bool canDrag, Color color, bool xorPaint, bool filled, Rect rect, object tag) : base(text, canDrag, color, xorPaint, filled, new[]{ new Point(rect.Left, rect.Top), new Point(rect.Left + rect.Width / 2, rect.Top), new Point(rect.Right, rect.Top), new Point(rect.Right, rect.Top + rect.Height / 2), new Point(rect.Right, rect.Bottom), new Point(rect.Left + rect.Width / 2, rect.Bottom), new Point(rect.Left, rect.Bottom), new Point(rect.Left, rect.Top + rect.Height / 2) }, Display.InstalledOverlays["SmartRectangle"], tag)
        {
        }

        /// <summary>Constructor.</summary>
        /// <param name="text">Text to display.</param>
        /// <param name="canDrag">Whether the overlay can be dragged.</param>
        /// <param name="color">Color of the overlay.</param>
        /// <param name="xorPaint">Whether to use XOR mode for painting.</param>
        /// <param name="filled">Whether to draw filled or just the boundaries.</param>
        /// <param name="rect">Where to place the overlay.</param>
        public SmartRectOverlay(string text, bool canDrag, Color color, bool xorPaint, bool filled, Rect rect) : this(text, canDrag, color, xorPaint, filled, rect, null)
        {
        }
        
        /// <summary>Create a new copy of this overlay.</summary>
        /// <remarks>Every derived class must implement this method.</remarks>
        /// <returns>The new copy.</returns>
        public override OverlayPluginBase Clone()
        {
            // Passes itself as the rect through the implicit conversion, rebuilding all 8 vertices
            // from corners 0 and 4; the tag is not copied.
            return new SmartRectOverlay(Text, IsDragable, Color, XORPainting, Filled, this);
        }

        /// <summary>Called when the overlay is connected to a display.</summary>
        /// <remarks>Refreshes the display unless manual overlay refresh is enabled.</remarks>
        protected internal override void OnConnectToDisplay(Display disp)
        {
            // The base connection must finish first, since Parent is read afterwards.
            base.OnConnectToDisplay(disp);

            if (!Parent.ManualOverlayRefresh)
                Parent.Refresh();
        }

        /// <summary>Converts the overlay to a rect.</summary>
        /// <param name="r">Rect to convert.</param>
        /// <remarks>Only some overlays are convertible to a rect.</remarks>
        /// <returns>The converted rectangle.</returns>
        public static implicit operator Rect(SmartRectOverlay r)
        {
                // Vertex 0 is the top left corner and vertex 4 the bottom right, per the order
                // used in the constructor.
                return Rect.FromLTRB(r.vertices_[0].X, r.vertices_[0].Y, r.vertices_[4].X, r.vertices_[4].Y);
        }
    }
}
