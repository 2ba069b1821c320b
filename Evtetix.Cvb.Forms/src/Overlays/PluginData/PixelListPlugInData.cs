using System;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Evtetix.Cvb.Forms.Overlays.PluginData;

/// <summary>
/// Data block of the "PixelList" plugin: the native pixel list and the pen.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct PixelListPlugInData
{
    private readonly IntPtr pixelList_;
    private readonly DashStyle dashStyle_;
    private readonly int penWidth_;

    public PixelListPlugInData(IntPtr pixelList, DashStyle dashStyle, int penWidth)
    {
        pixelList_ = pixelList;
        dashStyle_ = dashStyle;
        penWidth_ = penWidth;
    }
}
