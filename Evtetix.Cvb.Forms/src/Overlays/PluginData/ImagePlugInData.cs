using System;
using System.Runtime.InteropServices;

namespace Evtetix.Cvb.Forms.Overlays.PluginData;

/// <summary>
/// Data block of the "CVCImg" plugin: the image's bounds and its native handle.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ImagePlugInData
{
    private readonly Rect bounds_;
    private readonly IntPtr image_;

    public ImagePlugInData(Rect bounds, IntPtr image)
    {
        bounds_ = bounds;
        image_ = image;
    }
}
