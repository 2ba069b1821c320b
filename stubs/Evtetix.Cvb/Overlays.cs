// Stand-in for the overlay and drawing parts of the maker's core .NET library (not available
// here). Overlays are registered with the display renderer stand-in (libCVCDisp.so) through its
// stand-in-only entry points; user objects are painted back through a callback on WM_PAINT.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Evtetix.Cvb.Aux.Drawing;

[assembly: InternalsVisibleTo("Evtetix.Cvb.Forms")]

namespace Evtetix.Cvb.Aux.Overlays
{
  internal static class RendererStandIn
  {
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void PaintCallback(IntPtr window, IntPtr vertices, int count, int dragging);

    [DllImport("CVCDisp")]
    internal static extern bool AddDisplayObjectStandIn(IntPtr display, int id, [MarshalAs(UnmanagedType.LPWStr)] string plugin,
      [MarshalAs(UnmanagedType.LPWStr)] string text, bool canDrag, int color, bool filled, int count, Point[] vertices);

    [DllImport("CVCDisp")]
    internal static extern bool AddUserObjectStandIn(IntPtr display, int id, [MarshalAs(UnmanagedType.LPWStr)] string text,
      bool canDrag, bool centerVertex, int count, Point[] vertices, PaintCallback paint);

    [DllImport("CVCDisp")]
    internal static extern bool RemoveDisplayObject(IntPtr display, int id);
  }

  /// <summary>An overlay plugin instance on a display.</summary>
  public sealed class OverlayPluginWrapper : IDisposable
  {
    private IntPtr display_;
    private readonly int id_;

    public OverlayPluginWrapper(Guid plugin, IntPtr display, string text, bool canDrag, bool xorPaint, int displayID,
      int colorRef, bool filled, Point[] vertices, IntPtr pluginData)
    {
      // A plugin without vertices of its own draws the pixel list that its data block starts with.
      if (vertices.Length == 0 && pluginData != IntPtr.Zero)
        vertices = ImgLib.PixelListPoints(Marshal.ReadIntPtr(pluginData)) ?? vertices;
      if (!RendererStandIn.AddDisplayObjectStandIn(display, displayID, plugin.ToString(), text, canDrag, colorRef, filled, vertices.Length, vertices))
        throw new InvalidOperationException("display object " + displayID + " could not be created");
      display_ = display;
      id_ = displayID;
    }

    public void Dispose()
    {
      if (display_ == IntPtr.Zero) return;
      RendererStandIn.RemoveDisplayObject(display_, id_);
      display_ = IntPtr.Zero;
    }
  }

  public class PaintEventArgs : EventArgs
  {
    public PaintEventArgs(Point[] vertices, bool dragging, UnmanagedGraphics graphics, IntPtr display)
    {
      Vertices = vertices;
      Dragging = dragging;
      Graphics = graphics;
      Display = display;
    }

    /// <summary>The current vertices; changes made to them are kept by the display.</summary>
    public Point[] Vertices { get; }

    public bool Dragging { get; }

    public UnmanagedGraphics Graphics { get; }

    /// <summary>The native display that paints the object.</summary>
    public IntPtr Display { get; }
  }

  /// <summary>An object on a display that its owner paints in <see cref="Paint"/>.</summary>
  public abstract class UserObjectBase : IDisposable
  {
    private IntPtr display_;
    private readonly int id_;
    private readonly RendererStandIn.PaintCallback paint_;

    internal UserObjectBase(IntPtr display, string text, bool canDrag, bool xorPaint, int ID, bool addCenterVertex, Point[] vertices, Cursor[] cursors)
    {
      // With a centre vertex the renderer gets one more vertex, which it places in the middle.
      var all = vertices;
      if (addCenterVertex)
      {
        all = new Point[vertices.Length + 1];
        vertices.CopyTo(all, 0);
      }
      paint_ = OnNativePaint;
      if (!RendererStandIn.AddUserObjectStandIn(display, ID, text, canDrag, addCenterVertex, all.Length, all, paint_))
        throw new InvalidOperationException("user object " + ID + " could not be created");
      display_ = display;
      id_ = ID;
    }

    public event EventHandler<PaintEventArgs> Paint;

    private void OnNativePaint(IntPtr window, IntPtr vertices, int count, int dragging)
    {
      // No exception may leave this callback into the native caller.
      try
      {
        var xy = new int[2 * count];
        Marshal.Copy(vertices, xy, 0, xy.Length);
        var points = new Point[count];
        for (var i = 0; i < count; ++i)
          points[i] = new Point(xy[2 * i], xy[2 * i + 1]);

        using (var g = Control.FromHandle(window)?.CreateGraphics())
          Paint?.Invoke(this, new PaintEventArgs(points, dragging != 0, new UnmanagedGraphics(g), display_));

        for (var i = 0; i < count; ++i)
        {
          xy[2 * i] = points[i].X;
          xy[2 * i + 1] = points[i].Y;
        }
        Marshal.Copy(xy, 0, vertices, xy.Length);
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e);
      }
    }

    public void Dispose()
    {
      if (display_ == IntPtr.Zero) return;
      RendererStandIn.RemoveDisplayObject(display_, id_);
      display_ = IntPtr.Zero;
      GC.KeepAlive(paint_);
    }
  }
}

namespace Evtetix.Cvb.Aux.Drawing
{
  /// <summary>Draws on a window with System.Drawing; without a window every call draws nothing.</summary>
  public class UnmanagedGraphics
  {
    private readonly Graphics g_;

    public UnmanagedGraphics(Graphics graphics) { g_ = graphics; }

    public void DrawLine(UnmanagedPen pen, Point p0, Point p1) => g_?.DrawLine(pen.Pen, p0, p1);

    public void DrawLines(UnmanagedPen pen, Point[] points) => g_?.DrawLines(pen.Pen, points);

    public void DrawEllipse(UnmanagedPen pen, int left, int top, int right, int bottom) => g_?.DrawEllipse(pen.Pen, Rectangle.FromLTRB(left, top, right, bottom));

    public void DrawRectangle(UnmanagedPen pen, Rectangle rect) => g_?.DrawRectangle(pen.Pen, rect);

    public void FillEllipse(UnmanagedBrush brush, Rectangle rect) => g_?.FillEllipse(brush.Brush, rect);

    public void FillRectangle(UnmanagedBrush brush, Rectangle rect) => g_?.FillRectangle(brush.Brush, rect);
  }

  public sealed class UnmanagedPen : IDisposable
  {
    public UnmanagedPen(DashStyle style, int width, Color color)
    {
      Pen = new Pen(color, width) { DashStyle = style };
    }

    internal Pen Pen { get; }

    public void Dispose() => Pen.Dispose();
  }

  public sealed class UnmanagedBrush : IDisposable
  {
    public UnmanagedBrush(Color color)
    {
      Brush = new SolidBrush(color);
    }

    internal Brush Brush { get; }

    public void Dispose() => Brush.Dispose();
  }
}
