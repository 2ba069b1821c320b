using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Evtetix.Cvb.Forms.Overlays.PluginData;

/// <summary>
/// Data block of the plugins that only take a pen.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct PenStylePlugInData
{
    private readonly DashStyle dashStyle_;
    private readonly int penWidth_;

    public PenStylePlugInData(DashStyle dashStyle, int penWidth)
    {
        dashStyle_ = dashStyle;
        penWidth_ = penWidth;
    }
}
