using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Evtetix.Cvb.Aux.Drawing;
using Evtetix.Cvb.Forms.Overlays;

namespace Evtetix.Cvb.Forms.VisualTools
{
  /// <summary>
  /// Base functionality for visual tools that measure lines.
  /// </summary>
  public abstract class VisualLineToolBase<TResult> : VisualToolBase<TResult>
  {
    private Color startPointColor_;
    private Color endPointColor_;
    private Color lineColor_;

    /// <summary>
    /// Creates a new <see cref="VisualLineToolBase{TResult}"/> object.
    /// </summary>
    /// <param name="statusLineText">A text that will be displayed in the status line when this overlay object is selected.</param>
    /// <param name="canDrag">Whether to enable dragging (moving) of the overlay.</param>
    /// <param name="xorPaint">Use XOR paint mode for drawing (interfering with simple monochrome background).</param>
    /// <param name="ptStart">The initial position of the start point.</param>
    /// <param name="ptEnd">The initial position of the end point.</param>
    /// <param name="startPointColor">Color of start point drag handle.</param>
    /// <param name="endPointColor">Color of end point drag handle.</param>
    /// <param name="lineColor">The line color.</param>
    protected VisualLineToolBase(string statusLineText, bool canDrag, bool xorPaint,
      Point ptStart, Point ptEnd, Color startPointColor, Color endPointColor, Color lineColor)
      : base(statusLineText, canDrag, xorPaint, true, new[] { ptStart, ptEnd }, null)
    {
      StartPointColor = startPointColor;

      EndPointColor = endPointColor;

      LineColor = lineColor;
    }

    /// <summary>
    /// Color to be used for drawing the start point.
    /// </summary>
    [Category("Appearance"),
    Description("Color of the start point.")]
    public Color StartPointColor
    {
      get { return startPointColor_; }
      set { startPointColor_ = value; }
    }

    /// <summary>
    /// Color to be used for drawing the end point.
    /// </summary>
    [Category("Appearance"),
    Description("Color of the end point.")]
    public Color EndPointColor
    {
      get { return endPointColor_; }
      set { endPointColor_ = value; }
    }

    /// <summary>
    /// Color to be used for drawing the line.
    /// </summary>
    [Category("Appearance"),
    Description("Color of the line.")]
    public Color LineColor
    {
      get { return lineColor_; }
      set { lineColor_ = value; }
    }

    /// <summary>
    /// The <see cref="Overlays.PenStyleOverlayPluginBase.Color"/> of this tool.
    /// </summary>
    /// <remarks>
    /// Since the <see cref="Overlays.PenStyleOverlayPluginBase.Color"/> property is inappropriate for a tool that has multiple
    /// colors settable, is hidden from the property browser, and instead <see cref="LineColor"/> is added
    /// to the property browser.
    /// </remarks>
    [Browsable(false)]
    public new Color Color
    {
      get { return LineColor; }
      set { LineColor = value; }
    }

    /// <summary>
    /// The current location of the start point.
    /// </summary>
    [Category("Visual Tools"),
    Description("The current start point location of the tool.")]
    public Point StartPoint
    {
      // Vertex 0 is the start point and vertex 1 the end point, in the order the constructor
      // passed them; the base appends the center vertex after these.
      get { return Vertices[0]; }
    }

    /// <summary>
    /// The current location of the end point.
    /// </summary>
    [Category("Visual Tools"),
    Description("The current end point location of the tool.")]
    public Point EndPoint
    {
      get { return Vertices[1]; }
    }

    /// <summary>
    /// Called by OnPaint in order to paint the overlay.
    /// </summary>
    /// <param name="args">Event arguments for painting a <see cref="UserOverlay"/> object.</param>
    protected override void OnPaint(UserOverlayPaintEventArgs args)
    {
      Point[] clientVertices = args.GetClientVertices();

      // The line is drawn first so that the two handles are painted on top of it.
      using (var pen = new UnmanagedPen(DashStyle.Solid, 1, LineColor))
        args.UnmanagedGraphics.DrawLine(pen, clientVertices[0], clientVertices[1]);

      PaintDragHandle(clientVertices[0], StartPointColor, args.UnmanagedGraphics);

      PaintDragHandle(clientVertices[1], EndPointColor, args.UnmanagedGraphics);

      // The base paint runs last and therefore draws over the tool's own graphics.
      base.OnPaint(args);
    }
  }
}
