using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Evtetix.Cvb.Aux.Drawing;
using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Overlays;

namespace Evtetix.Cvb.Forms.VisualTools
{
  /// <summary>
  /// Base class for visual tools that can be used to interactively provide input in a CVB.NET <see cref="Display"/>.
  /// </summary>
  /// <typeparam name="TResult">The result type of the visual tool (dependent on its intended purpose).</typeparam>
  public abstract class VisualToolBase<TResult> : UserOverlay
  {
    /// <summary>
    /// Number of pixels that the mouse cursor can be removed from a <see cref="VisualToolBase{TResult}"/>s
    /// drag handle for it it to be considered "inside".
    /// </summary>
    /// <remarks>
    /// Initial value: 8 pixels.
    /// </remarks>
    public const int DragHandleSnapInRadius = 8;

    /// <summary>
    /// Initial value for <see cref="DragHandleSize"/>.
    /// </summary>
    public const int DragHandleSizeDefault = 8;

    /// <summary>
    /// Initial value for <see cref="DragHandleStyle"/>.
    /// </summary>
    public const HandleStyle DragHandleStyleDefault = HandleStyle.Dot;

    /// <summary>
    /// The result type of the visual tool (dependent on its intended purpose).
    /// </summary>
    protected TResult lastResult_;

    /// <summary>
    /// Get new measurement results and store them (if appropriate).
    /// </summary>
    /// <returns>The current results of the visual tool.</returns>
    /// <remarks>During execution, the <see cref="Result"/> properties should be set as the results become available to
    /// be able to report information to the user in case it takes a while until execution has finished.</remarks>
    protected abstract TResult OnExecute();

    /// <summary>
    /// Paints a drag handle at the specified position based on the provided parameters.
    /// </summary>
    /// <param name="pos">The position for painting the drag handle.</param>
    /// <param name="color">Color for painting the drag handle.</param>
    /// <param name="size">Diameter of drag handle (in pixels).</param>
    /// <param name="style">Style to be used for painting of drag handle.</param>
    /// <param name="dc">A Microsoft Windows GDI (Graphics Device Interface) supplier.</param>
    /// <remarks>
    /// Parameter 'size' will be treated as the absolute value of the supplied value.
    /// </remarks>
    protected static void PaintDragHandle(Point pos, Color color, int size, HandleStyle style, UnmanagedGraphics dc)
    {
      // A negative size is drawn like its positive value; a size of 0 or style None draws nothing.
      size = Math.Abs(size);
      if (size == 0 || style == HandleStyle.None)
        return;
      using (var pen = new UnmanagedPen(DashStyle.Solid, 1, color))
      using (var brush = new UnmanagedBrush(color))
      {
        // The square is centered on pos; with an odd size the integer halving puts the extra pixel
        // right and below, so size 7 covers pos-3 to pos+3.
        var rect = new Rectangle(new Point(pos.X - size / 2, pos.Y - size / 2), new Size(size, size));
        switch (style)
        {
          case HandleStyle.Box:
            dc.FillRectangle(brush, rect);
            break;
          case HandleStyle.Cross:
            // The cross arms are half the size rounded up, so size 8 gives arms of 4. The end
            // points get an extra +1, which makes each line reach the outer pixel.
            size = (size + 1) / 2;
            dc.DrawLine(pen, new Point(pos.X, pos.Y - size), new Point(pos.X, pos.Y + size + 1));
            dc.DrawLine(pen, new Point(pos.X - size, pos.Y), new Point(pos.X + size + 1, pos.Y));
            break;
          case HandleStyle.Dot:
            dc.FillEllipse(brush, rect);
            break;
          case HandleStyle.RotatedCross:
            // The diagonal arms are shortened by √2 so the rotated cross spans about the same
            // extent as the upright one: size 8 gives (int)(2.83+0.5) = 3.
            size = (int)((size / Math.Sqrt(2) / 2) + 0.5);
            dc.DrawLine(pen, new Point(pos.X - size, pos.Y - size), new Point(pos.X + size + 1, pos.Y + size + 1));
            // The second diagonal ends at -size-1 in y so that both diagonals are extended by one
            // pixel in the direction they are drawn.
            dc.DrawLine(pen, new Point(pos.X - size, pos.Y + size), new Point(pos.X + size + 1, pos.Y - size - 1));
            break;
        }
      }
    }

    private HandleStyle dragHandleStyle_ = DragHandleStyleDefault;
    private int dragHandleSize_ = DragHandleSizeDefault;

    /// <summary>
    /// Initializes a new <see cref="VisualToolBase{TResult}"/> object.
    /// </summary>
    /// <param name="statusLineText">A text that will be displayed in the status line when this overlay object is selected.</param>
    /// <param name="canDrag">Whether to enable dragging (moving) of the overlay.</param>
    /// <param name="xorPaint">Use XOR paint mode for drawing (interfering with simple monochrome background).</param>
    /// <param name="addCenterVertex">True to automatically add the center of the supplied <paramref name="vertices"/> once (at the end of the control points array).</param>
    /// <param name="vertices">A list containing all control points for painting (in the original order).</param>
    /// <param name="cursors">Cursors to be used for the control points (or null, if the cursors should be determine according to their relative spatial position).</param>
    protected VisualToolBase(string statusLineText, bool canDrag, bool xorPaint, bool addCenterVertex, Point[] vertices, Cursor[] cursors)
      : base(statusLineText, canDrag, xorPaint, Color.Black, addCenterVertex, vertices, cursors)
    {
    }

    /// <summary>
    /// The result of the last execution of the tool.
    /// </summary>
    [Browsable(false)]
    public object Result { get { return lastResult_; } }

    /// <summary>
    /// The result of the last execution of the tool (with a specific tool type).
    /// </summary>
    [DisplayName("Result"),
    Category("Visual Tools"),
    Description("Result of the last execution of the tool.")]
    public TResult TypedResult { get { return lastResult_; } }

    /// <summary>
    /// Type of result returned by this <see cref="VisualToolBase{TResult}"/>.
    /// </summary>
    [Category("Visual Tools"),
    Description("The type of the result returned by this VisualToolBase.")]
    public Type ResultType { get { return typeof(TResult); } }

    /// <summary>
    /// A handle style for painting drag handles.
    /// </summary>
    [Category("Appearance"),
    Description("Style to be used for painting visible drag handles.")]
    public HandleStyle DragHandleStyle
    {
      get { return dragHandleStyle_; }
      set { dragHandleStyle_ = value; }
    }

    /// <summary>
    /// A handle size for painting drag handles.
    /// </summary>
    [Category("Appearance"),
    Description("Size to be used for painting visible drag handles.")]
    public int DragHandleSize
    {
      get { return dragHandleSize_; }
      set
      {
        // Negative values are rejected here, although the static PaintDragHandle would treat them
        // as their absolute value.
        if (value < 0)
          throw new ArgumentOutOfRangeException(String.Format(Properties.Messages.ValueOutOfRange, "DragHandleSize", ">=0"));
        dragHandleSize_ = value;
      }
    }

    /// <summary>
    /// Paints a drag handle using <see cref="DragHandleSize"/> and <see cref="DragHandleStyle"/>.
    /// </summary>
    /// <param name="pos">The position for painting the drag handle.</param>
    /// <param name="color">Color for painting the drag handle.</param>
    /// <param name="dc">A Microsoft Windows GDI (Graphics Device Interface) supplier.</param>
    protected void PaintDragHandle(Point pos, Color color, UnmanagedGraphics dc)
    {
      PaintDragHandle(pos, color, DragHandleSize, DragHandleStyle, dc);
    }

    /// <summary>
    /// Executes the visual tool.
    /// </summary>
    /// <remarks>
    /// Sets and (positively) stores results in <see cref="Result"/>, fires events <see cref="ResultUpdated"/> or <see cref="ExecutionError"/> as appropriate.
    /// </remarks>
    public void Execute()
    {
      // The previous result is cleared first, so after a failed run Result and TypedResult return
      // the default value rather than an old result.
      lastResult_ = default(TResult);
      // Every exception, including the missing display or image checks below and failures in
      // OnExecute or in ResultUpdated handlers, is reported through ExecutionError and never
      // thrown to the caller.
      try
      {
        if (Parent == null || Parent.IsDisposed)
          throw new InvalidOperationException(Properties.Messages.VisualToolHasNoDisplayParent);
        if (Parent.Image == null || Parent.Image.IsDisposed)
          throw new InvalidOperationException(Properties.Messages.VisualToolHasNoImage);

        // The result is stored before the event is raised, so handlers that read Result see the
        // new value.
        lastResult_ = OnExecute();
        OnResultUpdated(new VisualToolEventArgs(lastResult_));
      }
      catch (Exception e)
      {
        // A ResultUpdated handler that throws also lands here, so ExecutionError can fire after
        // ResultUpdated has already fired for the same run.
        OnExecutionError(new VisualToolErrorEventArgs(e));
      }
    }

    /// <summary>
    /// Raises the <see cref="ResultUpdated"/> event.
    /// </summary>
    /// <param name="args">Information on the updated result.</param>
    protected virtual void OnResultUpdated(VisualToolEventArgs args)
    {
      // The event is checked and invoked in two separate reads, so a handler removed on another
      // thread in between could still be called or cause a null reference.
      if (ResultUpdated != null)
        ResultUpdated(this, args);
    }

    /// <summary>
    /// Raises the <see cref="ExecutionError"/> event.
    /// </summary>
    /// <param name="args">Information on the error that occured.</param>
    protected virtual void OnExecutionError(VisualToolErrorEventArgs args)
    {
      if (ExecutionError != null)
        ExecutionError(this, args);
    }

    #region Events

    /// <summary>
    /// Event that informs about updated results (either because the object has been moved or parameters changed, or because the Execute method
    /// has been called.
    /// </summary>
    [Category("Visual Tools"),
    Description("Event that informs about updated results (either because the object has been moved or parameters changed, or because the Execute method has been called.")]
    public event EventHandler<VisualToolEventArgs> ResultUpdated;

    /// <summary>
    /// Event that informs about execution errors.
    /// </summary>
    [Category("Visual Tools"),
    Description("Event that informs about execution errors.")]
    public event EventHandler<VisualToolErrorEventArgs> ExecutionError;

    /// <summary>
    /// Raised after the this visual tool object has been clicked.
    /// </summary>
    /// <remarks>
    /// This event occurs when the non-drag-handle part of this overlay part has been clicked.
    /// </remarks>
    [Category("Action"),
    Description("Raised after this visual tool object has been clicked.")]
    public new event EventHandler Click;

    /// <summary>
    /// Raised while this visual tool object is being dragged.
    /// </summary>
    /// <example>
    /// Use this event to update the positions of e.g. other overlay parts while this overlay part is being dragged.
    /// </example>
    [Category("Action"),
    Description("Raised while this visual tool object is being dragged.")]
    public new event EventHandler Drag;

    /// <summary>
    /// Raised after this visual tool object has been dragged.
    /// </summary>
    /// <example>
    /// Use this event to update the positions of e.g. other overlay parts once dragging has finished.
    /// </example>
    [Category("Action"),
    Description("Raised after this visual tool object has been dragged.")]
    public new event EventHandler Dragged;

    /// <summary>
    /// Called when this overlay has been added to a <see cref="Display" />, and should be rendered.
    /// Connects necessary event handlers for <see cref="VisualToolBase{TResult}"/> and performs an Execute.
    /// </summary>
    protected internal override void Overlay_ConnectedToDisplay()
    {
      // The base connection runs first so Parent is in place before the handlers are attached.
      base.Overlay_ConnectedToDisplay();
      if (Parent != null && !Parent.IsDisposed)
      {
        // The display raises these events for every overlay it holds; the handlers below filter
        // for this instance. A recreate runs this again, so any earlier subscription is removed
        // first and one subscription stays per connection.
        Parent.UserOverlayClicked -= Parent_UserOverlayClicked;
        Parent.UserOverlayDrag -= Parent_UserOverlayDrag;
        Parent.UserOverlayDragged -= Parent_UserOverlayDragged;
        Parent.UserOverlayClicked += Parent_UserOverlayClicked;
        Parent.UserOverlayDrag += Parent_UserOverlayDrag;
        Parent.UserOverlayDragged += Parent_UserOverlayDragged;

        // The tool runs at once when an image is already shown; without an image it only runs when
        // Execute is called.
        if (Parent.Image != null && !Parent.Image.IsDisposed)
          Execute();
      }
    }

    /// <summary>
    /// Disconnects event handlers from <see cref="Display"/> that have been connected in <see cref="Overlay_ConnectedToDisplay"/>.
    /// </summary>
    protected internal override void OnDisconnectFromDisplay()
    {
      // Handlers are removed before the base disconnect, while Parent is still set.
      if (Parent != null)
      {
        Parent.UserOverlayClicked -= Parent_UserOverlayClicked;
        Parent.UserOverlayDrag -= Parent_UserOverlayDrag;
        Parent.UserOverlayDragged -= Parent_UserOverlayDragged;
      }
      base.OnDisconnectFromDisplay();
    }

    /// <summary>
    /// Evtetix.Cvb.gui.Display Dragged event handler.
    /// </summary>
    /// <param name="sender">see EventHandler.</param>
    /// <param name="e">see EventHandler.</param>
    private void Parent_UserOverlayDragged(object sender, Controls.UserOverlayEventArgs e)
    {
      // The event comes from the display for any overlay it holds; events meant for other overlays
      // are ignored.
      if (e.Overlay != this)
        return;

      OnDragged();
    }

    /// <summary>
    /// Raises the <see cref="Dragged"/> event.
    /// </summary>
    protected virtual void OnDragged()
    {
      if (Dragged != null)
        Dragged(this, new EventArgs());
    }

    /// <summary>
    /// Evtetix.Cvb.gui.Display Drag event handler.
    /// </summary>
    /// <param name="sender">see EventHandler.</param>
    /// <param name="e">see EventHandler.</param>
    private void Parent_UserOverlayDrag(object sender, Controls.UserOverlayEventArgs e)
    {
      if (e.Overlay != this)
        return;

      OnDrag();
    }

    /// <summary>
    /// Raises the <see cref="Drag"/> event.
    /// </summary>
    protected virtual void OnDrag()
    {
      if (Drag != null)
        Drag(this, new EventArgs());
    }

    /// <summary>
    /// Evtetix.Cvb.gui.Display Clicked event handler.
    /// </summary>
    /// <param name="sender">see EventHandler.</param>
    /// <param name="e">see EventHandler.</param>
    private void Parent_UserOverlayClicked(object sender, Controls.UserOverlayEventArgs e)
    {
      if (e.Overlay != this)
        return;

      OnClick();
    }

    /// <summary>
    /// Raises the <see cref="Click"/> event.
    /// </summary>
    protected virtual new void OnClick()
    {
      if (Click != null)
        Click(this, new EventArgs());
    }

    #endregion
  }
}
