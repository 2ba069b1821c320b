using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Evtetix.Cvb.Forms.Overlays.PluginData;

/// <summary>
/// Data block of the "PolyLine" plugin: the pen and the number of vertices.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct PolyLinePlugInData
{
    private readonly DashStyle dashStyle_;
    private readonly int penWidth_;
    private readonly int vertexCount_;

    public PolyLinePlugInData(DashStyle dashStyle, int penWidth, int vertexCount)
    {
        dashStyle_ = dashStyle;
        penWidth_ = penWidth;
        vertexCount_ = vertexCount;
    }
}
