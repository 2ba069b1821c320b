/*
 * Provides an interactive tool for a parallelogram area defined by three points. Corner 0 is the
 * origin, corners 1 and 2 end the two edges, and drawing derives the fourth corner as P1 + P2 -
 * P0. Each OnPaint first lets ForceRectangle correct the dragged vertices, then stores a copy of
 * them as the baseline for the next paint. It then draws the outline and drag handles in the area
 * color. Dragging corner 0 moves the whole shape, while dragging corner 1 or 2 keeps the two edges
 * at right angles.
 */
using System.Drawing;
using Evtetix.Cvb.Aux.Drawing;
using Evtetix.Cvb.Extensions;
using Evtetix.Cvb.Forms.Overlays;

namespace Evtetix.Cvb.Forms.VisualTools
{
  /// <summary>
  /// Base class for all graphical user interface tools used to specify an area.
  /// </summary>
  /// <typeparam name="TResult">See VisualToolBase.</typeparam>
  public abstract class VisualArea2DClassicToolBase<TResult> : VisualToolBase<TResult>
  {
    /// <summary>
    /// Pen color for the outline and the handles; the hiding Color property forwards here.
    /// </summary>
    private System.Drawing.Color areaColor_;
    /// <summary>
    /// Vertex positions as of the last paint. ForceRectangle measures the offsets and edge lengths
    /// it preserves against these, so they are seeded in the constructor and refreshed after every
    /// correction.
    /// </summary>
    private System.Drawing.Point[] previousVertices_;

    /// <summary>
    /// The cursors line up with the vertices: SizeAll for corner 0, then the two diagonal resize
    /// cursors for corners 1 and 2.
    /// </summary>
    protected VisualArea2DClassicToolBase(string statusLineText, bool canDrag, bool xorPaint, Area2D area, System.Drawing.Color areaColor)
      : base(statusLineText, canDrag, xorPaint, false,
          new[] { area.P0.ToPoint(), area.P1.ToPoint(), area.P2.ToPoint() },
          new[] { System.Windows.Forms.Cursors.SizeAll, System.Windows.Forms.Cursors.SizeNESW, System.Windows.Forms.Cursors.SizeNWSE })
    {
      areaColor_ = areaColor;
      previousVertices_ = new[] { area.P0.ToPoint(), area.P1.ToPoint(), area.P2.ToPoint() };
    }

    #region Public Properties

    /// <summary>
    /// Color of the area.
    /// </summary>
    [System.ComponentModel.Category("Appearance")]
    [System.ComponentModel.Description("Color of the area.")]
    public System.Drawing.Color AreaColor
    {
      get { return areaColor_; }
      set { areaColor_ = value; }
    }

    /// <summary>
    /// Color of the area, taken from the <see cref="AreaColor"/> property.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public new System.Drawing.Color Color
    {
      // new hides the base Color so reads and writes go to AreaColor; Browsable(false) keeps the
      // duplicate out of the property grid.
      get { return this.AreaColor; }
      set { this.AreaColor = value; }
    }

    /// <summary>
    /// Area covered by the VisualArea2DClassicTool.
    /// </summary>
    [System.ComponentModel.Category("Visual Tools")]
    [System.ComponentModel.Description("The area currently covered by this tool.")]
    public Area2D Area2D
    {
      get
      {
        // Built fresh from the current Vertices on each read, so changes made while dragging show
        // up at once; there is no setter.
        return new Area2D(Vertices[0].ToPoint2D(), Vertices[1].ToPoint2D(), Vertices[2].ToPoint2D());
      }
    }

    #endregion Public Properties

    #region Painting

    /// <summary>
    /// Only a drag of a single handle is corrected, and other paints pass through unchanged. The
    /// switch reads the handle index, so its cases follow the vertex order set in the constructor.
    /// </summary>
    protected virtual void ForceRectangle(UserOverlayPaintEventArgs args)
    {
      // Force orthogonal rectangle
      if (!(args.Dragging && (args.DragHandlesInUse == DragHandlesInUse.One)))
        return;

      Point2Dd u1;
      Point2Dd u2;
      switch (args.DragHandle)
      {
        case 0: // Translation: second and third corner same relative wrt first corner
          // Corners 1 and 2 keep their previous offsets from corner 0. For example, a previous P1
          // - P0 of (20,0) puts P1 at the new P0 + (20,0).
          args.Vertices[1] = new System.Drawing.Point(args.Vertices[0].X + (previousVertices_[1].X - previousVertices_[0].X),
                                                 args.Vertices[0].Y + (previousVertices_[1].Y - previousVertices_[0].Y));
          args.Vertices[2] = new System.Drawing.Point(args.Vertices[0].X + (previousVertices_[2].X - previousVertices_[0].X),
                                                 args.Vertices[0].Y + (previousVertices_[2].Y - previousVertices_[0].Y));
          break;
        case 1: // Keep corner 2, change corner 3 such that corner 2-3 is orthogonal
          u1 = new Point2Dd(new Point2D(args.Vertices[1].X - args.Vertices[0].X, args.Vertices[1].Y - args.Vertices[0].Y)); // vector 1-2
          u2 = new Point2Dd(new Point2D(previousVertices_[2].X - previousVertices_[0].X, previousVertices_[2].Y - previousVertices_[0].Y)); // vector 1-3
          // l keeps the old length of edge 0-2 along the new perpendicular. For example, u1=(20,0)
          // with an old edge 0-2 of length 10 gives l=0.5 and P2 = P0 + (0,-10). A zero-length u1
          // has no perpendicular, so P2 stays where it was.
          if (u1.Length == 0.0)
            break;
          double l = u2.Length / u1.Length;
          // (u1.Y, -u1.X) is u1 turned by a right angle, and Floor(x + 0.5) rounds half up to
          // whole pixels.
          args.Vertices[2].X = args.Vertices[0].X + (int)System.Math.Floor(u1.Y * l + 0.5);
          args.Vertices[2].Y = args.Vertices[0].Y - (int)System.Math.Floor(u1.X * l + 0.5);
          break;
        case 2: // Keep corner 3, change corner 2 such that corner 2-3 is orthogonal
          u1 = new Point2Dd(new Point2D(previousVertices_[1].X - previousVertices_[0].X, previousVertices_[1].Y - previousVertices_[0].Y)); // vector 1-2
          u2 = new Point2Dd(new Point2D(args.Vertices[2].X - args.Vertices[0].X, args.Vertices[2].Y - args.Vertices[0].Y)); // vector 1-3
          // A zero-length edge 0-2 has no perpendicular, so corner 1 is left as the drag gave it.
          if (u2.Length == 0.0)
            break;
          // l2 keeps the old length of edge 0-1 along the perpendicular (-u2.Y, u2.X). For
          // u2=(0,-10) and an old edge 0-1 of length 20, l2=2 and P1 = P0 + (20,0).
          double l2 = u1.Length / u2.Length;
          args.Vertices[1].X = args.Vertices[0].X - (int)System.Math.Floor(u2.Y * l2 + 0.5);
          args.Vertices[1].Y = args.Vertices[0].Y + (int)System.Math.Floor(u2.X * l2 + 0.5);
          break;
      }
    }

    /// <summary>
    /// Draws the closed outline P0, P1, fourth corner, P2 and back to P0 in client coordinates. For
    /// P0=(0,0), P1=(10,0), P2=(0,5) the fourth corner is (10,5).
    /// </summary>
    protected virtual void PaintRectangle(UserOverlayPaintEventArgs args)
    {
      // Draw filled region
      System.Drawing.Point[] points = args.GetClientVertices();
      System.Drawing.Point[] path = new System.Drawing.Point[5];
      path[0] = points[0];
      path[1] = points[1];
      path[2] = new System.Drawing.Point(points[1].X + points[2].X - points[0].X, points[1].Y + points[2].Y - points[0].Y);
      path[3] = points[2];
      path[4] = points[0];
      UnmanagedPen p = new UnmanagedPen(System.Drawing.Drawing2D.DashStyle.Solid, 1, AreaColor);
      args.UnmanagedGraphics.DrawLines(p, path);
    }

    /// <summary>
    /// Marks corner 0 with an ellipse and corners 1 and 2 with arrowheads along their edges.
    /// </summary>
    protected virtual void PaintDragHandles(UserOverlayPaintEventArgs args)
    {
      UnmanagedPen p = new UnmanagedPen(System.Drawing.Drawing2D.DashStyle.Solid, 1, AreaColor);

      // Draw visual tool
      System.Drawing.Point[] points = args.GetClientVertices();
      args.UnmanagedGraphics.DrawEllipse(p,
                                          points[0].X - DragHandleSize, points[0].Y - DragHandleSize,
                                          points[0].X + DragHandleSize, points[0].Y + DragHandleSize);
      System.Drawing.Point[] path = new System.Drawing.Point[4];
      System.Drawing.Point[] path2 = new System.Drawing.Point[3];
      path[0] = points[1];
      // v is scaled so each arrow point lies 1.5 * DragHandleSize from P1, turned 45 degrees to
      // either side of the edge back toward P0. With DragHandleSize 4, P0=(0,0) and P1=(10,0),
      // this gives (6,4) and (6,-4).
      Point2Dd v = new Point2Dd(points[1].X - (double)points[0].X, points[1].Y - (double)points[0].Y);
      if (v.Length > 0.0)
      {
        v = 1.5 * DragHandleSize / (System.Math.Sqrt(2.0) * v.Length) * v;
        path[1] = new System.Drawing.Point((int)System.Math.Floor(points[1].X - v.X - v.Y + 0.5), (int)System.Math.Floor(points[1].Y + v.X - v.Y + 0.5));
        path[2] = new System.Drawing.Point((int)System.Math.Floor(points[1].X - v.X + v.Y + 0.5), (int)System.Math.Floor(points[1].Y - v.X - v.Y + 0.5));
        path[3] = points[1];
      }
      // Same construction for corner 2, but path2 runs point, P2, point, so this arrowhead is an
      // open V rather than the closed triangle drawn at corner 1.
      Point2Dd w = new Point2Dd(points[2].X - (double)points[0].X, points[2].Y - (double)points[0].Y);
      if (w.Length > 0.0)
      {
        w = 1.5 * DragHandleSize / (System.Math.Sqrt(2.0) * w.Length) * w;
        path2[0] = new System.Drawing.Point((int)System.Math.Floor(points[2].X - w.X - w.Y + 0.5), (int)System.Math.Floor(points[2].Y + w.X - w.Y + 0.5));
        path2[1] = points[2];
        path2[2] = new System.Drawing.Point((int)System.Math.Floor(points[2].X - w.X + w.Y + 0.5), (int)System.Math.Floor(points[2].Y - w.X - w.Y + 0.5));
      }
      args.UnmanagedGraphics.DrawLines(p, path);
      args.UnmanagedGraphics.DrawLines(p, path2);
    }

    /// <summary>
    /// The correction must run before the snapshot, so the next drag is measured against the
    /// corrected shape. Clone gives a separate array, and since Point is a struct, the copied
    /// values stay fixed when args.Vertices is edited later.
    /// </summary>
    protected override void OnPaint(UserOverlayPaintEventArgs args)
    {
      ForceRectangle(args);
      this.previousVertices_ = (System.Drawing.Point[])args.Vertices.Clone();
      PaintRectangle(args);
      PaintDragHandles(args);
      base.OnPaint(args);
    }

    #endregion Painting
  }
}
