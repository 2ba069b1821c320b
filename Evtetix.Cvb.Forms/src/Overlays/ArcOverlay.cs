using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Overlays.PluginData;

namespace Evtetix.Cvb.Forms.Overlays
{
  /// <summary>
  /// Displays an arc modelled by a <see cref="UserOverlay"/> object.
  /// </summary>
  public class ArcOverlay : ExtendedOverlayPluginBase<ArcPlugInData>
  {
    private bool showHandles_; //display handles
    private int penWidth_;
    private DashStyle dashStyle_;

    /// <summary>
    /// Initializes a new <see cref="ArcOverlay"/> object.
    /// </summary>
    /// <param name="text">A text that will be displayed in the status line when this overlay object is selected.</param>
    /// <param name="canDrag">Whether to enable dragging (moving) of the overlay.</param>
    /// <param name="color">The color to be used for painting the overlay (if <paramref name="xorPaint"/> is false).</param>
    /// <param name="xorPaint">Use XOR paint mode (<paramref name="color"/> will be ignored, paints overlays using inverted image colors).</param>
    /// <param name="center">The position of the center point of the <see cref="ArcOverlay"/>.</param>
    /// <param name="p0">The position of the first control point of the <see cref="ArcOverlay"/>.</param>
    /// <param name="p1">The position of the second control point of the <see cref="ArcOverlay"/>.</param>
    /// <param name="penWidth">The width of the pen to be used (in pixels).</param>
    /// <param name="dashStyle">Dash style to be used when painting (only with pen width 1).</param>
    /// <param name="showHandles">Indicates whether or not drag handles are to be painted.</param>
    /// <param name="tag">An optional user-supplied tag for the overlay item (that will automatically provide proper Borland Delphi VCL type conversion).</param>
    public ArcOverlay(string text, bool canDrag, Color color, bool xorPaint, Point center, Point p0, Point p1, int penWidth, DashStyle dashStyle, bool showHandles, object tag)
      : base(text, canDrag, color, xorPaint, false, new[] { center, p0, p1 }, Display.InstalledOverlays["Arc"], tag)
    {
      penWidth_ = penWidth;
      showHandles_ = showHandles;
      dashStyle_ = dashStyle;
      // The true argument is not passed by the property setters; it is used only here, once the
      // fields are set, so the plugin data is built from the new values.
      OpiDataPropertyChanged(true);
    }

    /// <summary>
    /// Initializes a new <see cref="ArcOverlay"/> object.
    /// </summary>
    /// <param name="text">A text that will be displayed in the status line when this overlay object is selected.</param>
    /// <param name="canDrag">Whether to enable dragging (moving) of the overlay.</param>
    /// <param name="color">The color to be used for painting the overlay (if <paramref name="xorPaint"/> is false).</param>
    /// <param name="xorPaint">Use XOR paint mode (<paramref name="color"/> will be ignored, paints overlays using inverted image colors).</param>
    /// <param name="center">The position of the center point of the <see cref="ArcOverlay"/>.</param>
    /// <param name="p0">The position of the first control point of the <see cref="ArcOverlay"/>.</param>
    /// <param name="p1">The position of the second control point of the <see cref="ArcOverlay"/>.</param>
    /// <param name="penWidth">The width of the pen to be used (in pixels).</param>
    /// <param name="dashStyle">Dash style to be used when painting (only with pen width 1).</param>
    /// <param name="showHandles">Indicates whether or not drag handles are to be painted.</param>
    public ArcOverlay(string text, bool canDrag, Color color, bool xorPaint, Point center, Point p0, Point p1, int penWidth, DashStyle dashStyle, bool showHandles)
      : this(text, canDrag, color, xorPaint, center, p0, p1, penWidth, dashStyle, showHandles, null)
    {
    }

    /// <summary>
    /// Create a new copy of this object.
    /// </summary>
    /// <returns>The new copy of this object.</returns>
    public override OverlayPluginBase Clone()
    {
      // The copy does not carry over the tag.
      return new ArcOverlay(Text, IsDragable, Color, XORPainting, Center, P0, P1, PenWidth, DashStyle, ShowHandles);
    }

    /// <summary>
    /// Shows or hide the drag handles.
    /// </summary>
    [Category("Appearance"),
    Description("Indicates whether or not the two drag handles that define the start and end point of the arc are to be displayed.")]
    public bool ShowHandles
    {
      get { return showHandles_; }
      set
      {
        // Returns early on an unchanged value, so the plugin data is rebuilt only when a value
        // really changes; the other setters follow the same pattern.
        if (showHandles_ == value)
          return;
        showHandles_ = value;
        OpiDataPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the width of the pen to be used (in pixels).
    /// </summary>
    [Category("Appearance"),
    Description("Width of the pen to be used for painting.")]
    public int PenWidth
    {
      get { return penWidth_; }
      set
      {
        // The range check comes before the equality check, so setting 0 or a negative value always
        // throws.
        if (value <= 0)
          throw new ArgumentException(String.Format(Properties.Messages.UnsupportedValue, value, "> 0"));
        if (penWidth_ == value)
          return;
        penWidth_ = value;
        OpiDataPropertyChanged();
      }
    }

    /// <summary>
    /// Dash style to be used when painting (only with pen width 1).
    /// </summary>
    [Category("Appearance"),
    Description("Dash style to be used for painting. Only effective if the pen width is 1.")]
    public DashStyle DashStyle
    {
      get
      {
        // Dash styles apply only at width 1; a wider pen always reports Solid, but the stored
        // style is kept and comes back when the width returns to 1.
        if (penWidth_ > 1)
          return DashStyle.Solid;
        else
          return dashStyle_;
      }
      set
      {
        if (dashStyle_ == value)
          return;
        // Only Custom is rejected; setting a value equal to the current one returns before this
        // check.
        if (value == DashStyle.Custom)
          throw new ArgumentException(String.Format(Properties.Messages.UnsupportedValue, value, "Solid, Dash, Dot, DashDot, DashDotDot"));

        dashStyle_ = value;
        OpiDataPropertyChanged();
      }
    }

    /// <summary>
    /// Arc radius of the arc. Readonly property.
    /// </summary>
    [Category("Appearance"),
    Description("Current radius of the arc.")]
    public double Radius
    {
      get
      {
        double xDist, yDist;
        // The radius is the distance from the center (vertex 0) to P0 (vertex 1) only; P1 may be
        // at a different distance. For a center at (0,0) and P0 at (3,4) the radius is 5.
        xDist = vertices_[0].X - vertices_[1].X;
        yDist = vertices_[0].Y - vertices_[1].Y;

        return Math.Sqrt(xDist * xDist + yDist * yDist);
      }
    }

    /// <summary>
    /// Arc start angle. Readonly property.
    /// </summary>
    [Category("Appearance"),
    Description("Angle between the first point (P0) and the center point (in radians).")]
    public Angle StartAngle
    {
      get
      {
        // The angle is taken from the center to P0 in image coordinates, where y grows downward.
        double xDist = vertices_[1].X - vertices_[0].X;

        return AngleMath.Atan2(vertices_[1].Y - vertices_[0].Y, xDist);
      }
    }

    /// <summary>
    /// Arc stop angle. Readonly property.
    /// </summary>
    [Category("Appearance"),
    Description("Angle between the first point (P1) and the center point (in radians).")]
    public Angle StopAngle
    {
      get
      {
        double xDist = vertices_[2].X - vertices_[0].X;

        return AngleMath.Atan2(vertices_[2].Y - vertices_[0].Y, xDist);
      }
    }

    /// <summary>
    /// Gets or sets the location of the center point of the <see cref="ArcOverlay"/>.
    /// </summary>
    [Category("Appearance"),
    Description("Location of the center point of the Arc.")]
    public Point Center
    {
      get { return vertices_[0]; }
      set
      {
        // Moving the center goes through DestroyAndCreatePropertyChanged, whereas P0 and P1 only
        // update the plugin data.
        if (value == vertices_[0])
          return;
        vertices_[0] = value;
        DestroyAndCreatePropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the location of the start point of the <see cref="ArcOverlay"/>.
    /// </summary>
    [Category("Appearance"),
    Description("Location of the start point of the Arc.")]
    public Point P0
    {
      get { return vertices_[1]; }
      set
      {
        if (value == vertices_[1])
          return;
        vertices_[1] = value;
        OpiDataPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the location of the end point of the <see cref="ArcOverlay"/>.
    /// </summary>
    [Category("Appearance"),
    Description("Location of the end point of the Arc.")]
    public Point P1
    {
      get { return vertices_[2]; }
      set
      {
        if (value == vertices_[2])
          return;
        vertices_[2] = value;
        OpiDataPropertyChanged();
      }
    }

    /// <summary>
    /// ArcOverlay instances cannot be filled; setting this property has no effect (getting it always returns false).
    /// </summary>
    [Category("Appearance"),
    Description("Arcs cannot be filled.")]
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

    /// <summary>
    /// Creates a new <see cref="ArcPlugInData"/> object based on this <see cref="ArcOverlay"/>.
    /// </summary>
    /// <returns>A new <see cref="ArcPlugInData"/> object.</returns>
    protected override ArcPlugInData CreatePluginData()
    {
      // Only pen width, handle visibility and dash style are passed on; the three numeric values
      // are always 0.0, and the stored dash style is used even when DashStyle would report Solid
      // for a wide pen.
      return new ArcPlugInData(0.0, 0.0, 0.0, penWidth_, showHandles_, dashStyle_);
    }
  }
}
