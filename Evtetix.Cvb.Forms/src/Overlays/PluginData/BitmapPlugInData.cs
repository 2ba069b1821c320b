using System.Drawing;
using System.Runtime.InteropServices;

namespace Evtetix.Cvb.Forms.Overlays.PluginData;

/// <summary>
/// Data block of the "Bitmap" and "FixBitmap" plugins: the size of the bitmap to show.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct BitmapPlugInData
{
    private readonly int width_;
    private readonly int height_;

    public BitmapPlugInData(Bitmap bitmap)
    {
        width_ = bitmap?.Width ?? 0;
        height_ = bitmap?.Height ?? 0;
    }
}
