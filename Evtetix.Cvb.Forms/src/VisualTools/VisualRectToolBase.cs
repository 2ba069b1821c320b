using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Evtetix.Cvb.Aux.Drawing;
using Evtetix.Cvb.Collections.Generic;
using Evtetix.Cvb.Forms.Overlays;

namespace Evtetix.Cvb.Forms.VisualTools
{
  /// <summary>
  /// Base functionality for interactive visual tools that are in rectangular areas.
  /// </summary>
  /// <typeparam name="TResult">The result type of the visual tool (dependent on its intended purpose).</typeparam>
  public abstract class VisualRectToolBase<TResult> : VisualToolBase<TResult>
  {
    private Color dragHandleColor_;
    private Color rectColor_;

    /// <summary>
    /// Initializes a new <see cref="VisualRectToolBase{TResult}"/> object.
    /// </summary>
    /// <param name="statusLineText">A text that will be displayed in the status line when this overlay object is selected.</param>
    /// <param name="canDrag">Whether to enable dragging (moving) of the overlay.</param>
    /// <param name="xorPaint">Use XOR paint mode for drawing (interfering with simple monochrome background).</param>
    /// <param name="rect">The initial rectangular area to be drawn.</param>
    /// <param name="dragHandleColor">The color to be used for drawing any drag handles.</param>
    /// <param name="rectColor">The color to be used fir drawing the rectangular area.</param>
    protected VisualRectToolBase(string statusLineText, bool canDrag, bool xorPaint, Rect rect, Color dragHandleColor, Color rectColor)
      : base(statusLineText, canDrag, xorPaint, true,
      new[] { new Point(rect.Left, rect.Top),  new Point((rect.Left + rect.Right) / 2, rect.Top),
        new Point(rect.Right, rect.Top),       new Point(rect.Left, (rect.Top + rect.Bottom) / 2),
        new Point(rect.Right, (rect.Top + rect.Bottom) / 2),
                                               new Point(rect.Left, rect.Bottom),  new Point((rect.Left + rect.Right) / 2, rect.Bottom),
        new Point(rect.Right, rect.Bottom) },
      new Cursor[] { Cursors.SizeNWSE, Cursors.SizeNS, Cursors.SizeNESW, Cursors.SizeWE, Cursors.SizeWE, Cursors.SizeNESW, Cursors.SizeNS, Cursors.SizeNWSE })
    {
      dragHandleColor_ = dragHandleColor;
      rectColor_ = rectColor;
    }

    /// <summary>
    /// The color used for drawing the rectangle's drag handles.
    /// </summary>
    [Category("Appearance"),
    Description("Color of the drag handles.")]
    public Color DragHandleColor
    {
      get { return dragHandleColor_; }
      set { dragHandleColor_ = value; }
    }

    /// <summary>
    /// The color used for drawing the rectangle.
    /// </summary>
    [Category("Appearance"),
    Description("Color of the rectangle.")]
    public Color RectColor
    {
      get { return rectColor_; }
      set { rectColor_ = value; }
    }

    /// <summary>
    /// The <see cref="Overlays.PenStyleOverlayPluginBase.Color"/> of this tool.
    /// </summary>
    /// <remarks>
    /// Since the <see cref="Overlays.PenStyleOverlayPluginBase.Color"/> property is inappropriate for a tool that has multiple
    /// colors settable, is hidden from the property browser, and instead <see cref="RectColor"/> is added
    /// to the property browser.
    /// </remarks>
    [Browsable(false)]
    public new Color Color
    {
      get { return RectColor; }
      set { RectColor = value; }
    }

    /// <summary>
    /// The current position of the rectangle.
    /// </summary>
    [Category("Visual Tools"),
    Description("Color of the rectangle.")]
    public Rect Rect
    {
      get
      {
        // Min and max make the result ordered even while a drag leaves vertex 0 right of or below
        // vertex 7.
        return new Rect(Math.Min(Vertices[0].X, Vertices[7].X),
                        Math.Min(Vertices[0].Y, Vertices[7].Y),
                        Math.Max(Vertices[0].X, Vertices[7].X),
                        Math.Max(Vertices[0].Y, Vertices[7].Y));
      }
    }

    /// <summary>
    /// Paints the Overlay.
    /// This method is called by the parent's OnPaint method of UserOverlay (if not overridden).
    /// </summary>
    /// <param name="args">Event arguments for painting a <see cref="UserOverlay"/> object.</param>
    protected override void OnPaint(UserOverlayPaintEventArgs args)
    {
      // While one handle is dragged, only that vertex has moved; the corners that share its row or
      // column are moved with it so the shape stays an axis-aligned rectangle.
      if (args.Dragging && args.DragHandlesInUse == DragHandlesInUse.One)
      {
        //calculate the new positions of the drag handles in the proper order
        int dragIndex = args.DragHandle;
        // A corner moves the corner in the same column and the one in the same row. A side handle
        // moves the two corners on its own side along its single axis.
        switch (dragIndex)
        {
          case 0:
            args.Vertices[5].X = args.Vertices[0].X;
            args.Vertices[2].Y = args.Vertices[0].Y;
            break;
          case 1:
            args.Vertices[0].Y = args.Vertices[1].Y;
            args.Vertices[2].Y = args.Vertices[1].Y;
            break;
          case 2:
            args.Vertices[0].Y = args.Vertices[2].Y;
            args.Vertices[7].X = args.Vertices[2].X;
            break;
          case 3:
            args.Vertices[0].X = args.Vertices[3].X;
            args.Vertices[5].X = args.Vertices[3].X;
            break;
          case 4:
            args.Vertices[2].X = args.Vertices[4].X;
            args.Vertices[7].X = args.Vertices[4].X;
            break;
          case 5:
            args.Vertices[0].X = args.Vertices[5].X;
            args.Vertices[7].Y = args.Vertices[5].Y;
            break;
          case 6:
            args.Vertices[5].Y = args.Vertices[6].Y;
            args.Vertices[7].Y = args.Vertices[6].Y;
            break;
          case 7:
            args.Vertices[5].Y = args.Vertices[7].Y;
            args.Vertices[2].X = args.Vertices[7].X;
            break;
        }
        // Recalculate middle handles:
        args.Vertices[1].X = (args.Vertices[0].X + args.Vertices[2].X) / 2;
        args.Vertices[1].Y = (args.Vertices[0].Y + args.Vertices[2].Y) / 2;
        args.Vertices[3].X = (args.Vertices[0].X + args.Vertices[5].X) / 2;
        args.Vertices[3].Y = (args.Vertices[0].Y + args.Vertices[5].Y) / 2;
        args.Vertices[4].X = (args.Vertices[2].X + args.Vertices[7].X) / 2;
        args.Vertices[4].Y = (args.Vertices[2].Y + args.Vertices[7].Y) / 2;
        args.Vertices[6].X = (args.Vertices[5].X + args.Vertices[7].X) / 2;
        args.Vertices[6].Y = (args.Vertices[5].Y + args.Vertices[7].Y) / 2;
      }
      // Normalizing only once dragging has ended lets a handle be pulled past the opposite side
      // during the drag without the indices changing under the cursor.
      if (!args.Dragging)
      {
        //Mirror vertical direction if necessary
        if (args.Vertices[1].Y > args.Vertices[6].Y)
        {
          args.Vertices.Swap(5, 0);
          args.Vertices.Swap(6, 1);
          args.Vertices.Swap(7, 2);
        }
        //Mirror horizontal direction if necessary
        if (args.Vertices[3].X > args.Vertices[4].X)
        {
          args.Vertices.Swap(0, 2);
          args.Vertices.Swap(3, 4);
          args.Vertices.Swap(5, 7);
        }
      }

      // Vertices 0 and 7 are now the top-left and bottom-right, so the width and height below are
      // not negative once dragging is done.
      Point[] clientVertices = args.GetClientVertices();

      //rect
      using (var rectPen = new UnmanagedPen(DashStyle.Solid, 1, RectColor))
        args.UnmanagedGraphics.DrawRectangle(rectPen, new Rectangle(clientVertices[0], new Size(clientVertices[7].X - clientVertices[0].X, clientVertices[7].Y - clientVertices[0].Y)));

      //drag handles
      foreach (Point vertex in clientVertices)
        PaintDragHandle(vertex, DragHandleColor, args.UnmanagedGraphics);

      base.OnPaint(args);
    }
  }
}
