using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Evtetix.Cvb.Extensions;
using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Overlays.PluginData;

namespace Evtetix.Cvb.Forms.Overlays
{
  /// <summary>
  /// Implements an arbitrary oriented area for the Ttf-Tools.
  /// </summary>
  /// <remarks>
  /// Implements an arbitrary oriented area for the Ttf-Tools, the user can create this area with the mouse. The
  /// resulting coordinates (three control points) will be saved in a 'Area2D' object.
  /// </remarks>
  public class Area2DOverlay : PenStyleOverlayPluginBase
  {
    /// <summary>
    /// Initializes a new <see cref="Area2DOverlay"/> object.
    /// </summary>
    /// <param name="text">A text that will be displayed in the status line when this overlay object is selected.</param>
    /// <param name="canDrag">Whether to enable dragging (moving) of the overlay.</param>
    /// <param name="color">The color to be used for painting the overlay (if <paramref name="xorPaint"/> is false).</param>
    /// <param name="xorPaint">Use XOR paint mode (<paramref name="color"/> will be ignored, paints overlays using inverted image colors).</param>
    /// <param name="area2D">Coordinates for the new <see cref="Area2DOverlay"/>.</param>
    /// <param name="tag">An optional user-supplied tag for the overlay item (that will automatically provide proper Borland Delphi VCL type conversion).</param>
    public Area2DOverlay(string text, bool canDrag, Color color, bool xorPaint, Area2D area2D, object tag) :
      base(text, canDrag, color, xorPaint, false,
      new[] { area2D.P0.ToPoint(), area2D.P1.ToPoint(), area2D.P2.ToPoint() }, Display.InstalledOverlays["Area"], tag)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="Area2DOverlay"/> object.
    /// </summary>
    /// <param name="text">A text that will be displayed in the status line when this overlay object is selected.</param>
    /// <param name="canDrag">Whether to enable dragging (moving) of the overlay.</param>
    /// <param name="color">The color to be used for painting the overlay (if <paramref name="xorPaint"/> is false).</param>
    /// <param name="xorPaint">Use XOR paint mode (<paramref name="color"/> will be ignored, paints overlays using inverted image colors).</param>
    /// <param name="area2D">Coordinates for the new <see cref="Area2DOverlay"/>.</param>
    public Area2DOverlay(string text, bool canDrag, Color color, bool xorPaint, Area2D area2D) : this(text, canDrag, color, xorPaint, area2D, null)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="Area2DOverlay"/> object.
    /// </summary>
    /// <param name="text">A text that will be displayed in the status line when this overlay object is selected.</param>
    /// <param name="canDrag">Whether to enable dragging (moving) of the overlay.</param>
    /// <param name="color">The color to be used for painting the overlay (if <paramref name="xorPaint"/> is false).</param>
    /// <param name="xorPaint">Use XOR paint mode (<paramref name="color"/> will be ignored, paints overlays using inverted image colors).</param>
    /// <param name="area2D">Coordinates for the new <see cref="Area2DOverlay"/>.</param>
    /// <param name="dashStyle">Dash style to be used when painting (only with pen width 1).</param>
    /// <param name="penWidth">The width of the pen to be used (in pixels).</param>
    /// <param name="tag">An optional user-supplied tag for the overlay item (that will automatically provide proper Borland Delphi VCL type conversion).</param>
    public Area2DOverlay(string text, bool canDrag, Color color, bool xorPaint, Area2D area2D, DashStyle dashStyle, int penWidth, object tag)
      : base(text, canDrag, color, xorPaint, false,
      new[] { area2D.P0.ToPoint(), area2D.P1.ToPoint(), area2D.P2.ToPoint() }, Display.InstalledOverlays["Area"],
      dashStyle, penWidth, tag)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="Area2DOverlay"/> object.
    /// </summary>
    /// <param name="text">A text that will be displayed in the status line when this overlay object is selected.</param>
    /// <param name="canDrag">Whether to enable dragging (moving) of the overlay.</param>
    /// <param name="color">The color to be used for painting the overlay (if <paramref name="xorPaint"/> is false).</param>
    /// <param name="xorPaint">Use XOR paint mode (<paramref name="color"/> will be ignored, paints overlays using inverted image colors).</param>
    /// <param name="area2D">Coordinates for the new <see cref="Area2DOverlay"/>.</param>
    /// <param name="dashStyle">Dash style to be used when painting (only with pen width 1).</param>
    /// <param name="penWidth">The width of the pen to be used (in pixels).</param>
    public Area2DOverlay(string text, bool canDrag, Color color, bool xorPaint, Area2D area2D, DashStyle dashStyle, int penWidth)
      : this(text, canDrag, color, xorPaint, area2D, dashStyle, penWidth, null)
    {
    }

    /// <summary>
    /// Create a new copy of this object.
    /// </summary>
    /// <returns>The new copy of this object.</returns>
    public override OverlayPluginBase Clone()
    {
      // The copy does not carry over the tag.
      return new Area2DOverlay(Text, IsDragable, Color, XORPainting, Area2D, DashStyle, PenWidth);
    }

    /// <summary>
    /// Get or set the <see cref="Area2D"/> of the overlay.
    /// </summary>
    [Category("Appearance"),
    Description("Extent of the Area of Interest.")]
    public Area2D Area2D
    {
      // The area is read from and written to the three control points.
      get { return new Area2D(vertices_[0].ToPoint2D(), vertices_[1].ToPoint2D(), vertices_[2].ToPoint2D()); }
      set
      {
        if (Area2D == value)
          return;
        vertices_[0] = value.P0.ToPoint();
        vertices_[1] = value.P1.ToPoint();
        vertices_[2] = value.P2.ToPoint();
        DestroyAndCreatePropertyChanged();
      }
    }

    /// <summary>
    /// Area2D instances cannot be filled; setting this property has no effect (getting it always returns false).
    /// </summary>
    [Category("Appearance"),
    Description("Area2D overlays can never be filled.")]
    public bool Filled
    {
      get
      {
        return false;
      }
      set
      {
      }
    }
  }
}
