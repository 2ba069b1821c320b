using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Evtetix.Cvb.Aux.Drawing;
using Evtetix.Cvb.Forms.Overlays;
using Evtetix.Cvb.Extensions;

namespace Evtetix.Cvb.Forms.VisualTools
{
  /// <summary>
  /// Base functionality for interactive visual tools that are based on an <see cref="Area2D"/>.
  /// </summary>
  /// <typeparam name="TResult">The result type of the visual tool (dependent on its intended purpose).</typeparam>
  public abstract class VisualArea2DToolBase<TResult> : VisualArea2DClassicToolBase<TResult>
  {
    private Color dragHandleColor_;

    /// <summary>
    /// Initializes a new <see cref="VisualArea2DToolBase{TResult}"/> object.
    /// </summary>
    /// <param name="statusLineText">A text that will be displayed in the status line when this overlay object is selected.</param>
    /// <param name="canDrag">Whether to enable dragging (moving) of the overlay.</param>
    /// <param name="xorPaint">Use XOR paint mode for drawing (interfering with simple monochrome background).</param>
    /// <param name="area">The sides of the parallelogram for initial display.</param>
    /// <param name="areaColor">Color of the area.</param>
    /// <param name="dragHandleColor">Color for drawing drag handles.</param>
    protected VisualArea2DToolBase(string statusLineText, bool canDrag, bool xorPaint, Area2D area, Color areaColor, Color dragHandleColor)
      :base(statusLineText, canDrag, xorPaint, area, areaColor)
    {
      dragHandleColor_ = dragHandleColor;
    }

    /// <summary>
    /// Color to be used for drawing the drag handles.
    /// </summary>
    [Category("Appearance"),
    Description("Color of the area.")]
    public Color DragHandleColor
    {
      get { return dragHandleColor_; }
      set { dragHandleColor_ = value; }
    }

    /// <summary>
    /// Paints the drag handles of the area: the origin handle and the arrow heads of both sides.
    /// </summary>
    /// <param name="args">Event arguments for painting a <see cref="UserOverlay"/> object.</param>
    protected override void PaintDragHandles(UserOverlayPaintEventArgs args)
    {
      // Handle 0 is the origin, 1 and 2 are the ends of the two sides; the origin gets a normal
      // drag handle, the side ends get arrow heads instead.
      Point[] clientVertices = args.GetClientVertices();
      PaintDragHandle(clientVertices[0], dragHandleColor_, DragHandleSize, DragHandleStyle, args.UnmanagedGraphics);
      // Arrow head corners in a local frame whose first axis points along the side: one handle
      // size back from the tip and half a size to either side. With size 8 they are (-8, -4) and
      // (-8, 4).
      Point2Dd corner0 = new Point2Dd(-DragHandleSize, -DragHandleSize * 0.5);
      Point2Dd corner1 = new Point2Dd(-DragHandleSize, DragHandleSize * 0.5);
      Point2Dd sideO = new Point2Dd(clientVertices[1].X - clientVertices[0].X, clientVertices[1].Y - clientVertices[0].Y);
      Point2Dd sideV = new Point2Dd(clientVertices[2].X - clientVertices[0].X, clientVertices[2].Y - clientVertices[0].Y);
      // A zero-length side has no direction for an arrow head, so none is drawn while two
      // vertices coincide.
      if (sideO.Length == 0.0 || sideV.Length == 0.0)
        return;
      Point2Dd unitO = (1.0 / sideO.Length) * sideO;
      Point2Dd unitV = (1.0 / sideV.Length) * sideV;
      // The axes are swapped in the second matrix so the same two corners also give an arrow head
      // along side V.
      Matrix2D matrix = new Matrix2D(unitO, unitV);
      Matrix2D matrix2 = new Matrix2D(unitV, unitO);
      Point2Dd localPos0 = matrix * corner0;
      Point2Dd localPos1 = matrix * corner1;
      Point2Dd localPos2 = matrix2 * corner0;
      Point2Dd localPos3 = matrix2 * corner1;
      // Shifting by the side end puts each arrow tip on that vertex.
      Point2Dd posO0 = localPos0.Add(clientVertices[1]);
      Point2Dd posO1 = localPos1.Add(clientVertices[1]);
      Point2Dd posV0 = localPos2.Add(clientVertices[2]);
      Point2Dd posV1 = localPos3.Add(clientVertices[2]);
      // Four points starting and ending at the tip draw a closed triangle for side O; three points
      // draw an open V-shaped head for side V, so the two sides can be told apart.
      Point[] arrowO = new Point[4];
      Point[] arrowV = new Point[3];

      arrowO[0] = clientVertices[1];
      arrowO[1] = posO0.ToPoint();
      arrowO[2] = posO1.ToPoint();
      arrowO[3] = clientVertices[1];

      arrowV[0] = posV0.ToPoint();
      arrowV[1] = clientVertices[2];
      arrowV[2] = posV1.ToPoint();

      // The arrows use a solid one-pixel pen whatever the drag handle style, so they stay visible
      // even when the handle style is None or the size is 0.
      using (UnmanagedPen pen = new UnmanagedPen(DashStyle.Solid, 1, DragHandleColor))
      {
        args.UnmanagedGraphics.DrawLines(pen, arrowO);
        args.UnmanagedGraphics.DrawLines(pen, arrowV);
      }
    }
  }
}
