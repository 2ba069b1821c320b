using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Evtetix.Cvb.Forms.Overlays.PluginData;

/// <summary>
/// Data block of the "Arc" plugin. Radius and angles are computed by the plugin from the vertices,
/// so the overlay passes them as 0.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ArcPlugInData
{
    private readonly double radius_;
    private readonly double startAngle_;
    private readonly double stopAngle_;
    private readonly int penWidth_;
    private readonly bool showHandles_;
    private readonly DashStyle dashStyle_;

    public ArcPlugInData(double radius, double startAngle, double stopAngle, int penWidth, bool showHandles, DashStyle dashStyle)
    {
        radius_ = radius;
        startAngle_ = startAngle;
        stopAngle_ = stopAngle;
        penWidth_ = penWidth;
        showHandles_ = showHandles;
        dashStyle_ = dashStyle;
    }
}
