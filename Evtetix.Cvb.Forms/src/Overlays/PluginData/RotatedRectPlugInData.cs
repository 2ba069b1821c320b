using System.Runtime.InteropServices;

namespace Evtetix.Cvb.Forms.Overlays.PluginData;

/// <summary>
/// Data block of the "RotatedRect" plugin; the rotation is in degrees.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct RotatedRectPlugInData
{
    private readonly int width_;
    private readonly int height_;
    private readonly double rotationDeg_;

    public RotatedRectPlugInData(int width, int height, double rotationDeg)
    {
        width_ = width;
        height_ = height;
        rotationDeg_ = rotationDeg;
    }
}
