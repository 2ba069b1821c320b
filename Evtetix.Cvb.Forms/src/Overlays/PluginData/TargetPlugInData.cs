/*
 * Packs the Target plugin's pen and target geometry into a sequential block; the constructor is
 * internal, so only this assembly builds it.
 */
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Evtetix.Cvb.Forms.Overlays.PluginData;

/// <summary>
/// Data block of the "Target" plugin.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct TargetPlugInData
{
    /// <summary>
    /// The layout follows declaration order, so these fields must stay in the order the plugin
    /// reads them.
    /// </summary>
    private readonly DashStyle dashStyle_;
    private readonly int penWidth_;
    private readonly int count_;
    private readonly TargetStyle style_;
    private readonly int distance_;
    private readonly int crossHairSize_;
    private readonly int roundRadius_;

    internal TargetPlugInData(DashStyle dashStyle, int penWidth, int count, TargetStyle style, int distance, int crossHairSize, int roundRadius)
    {
        dashStyle_ = dashStyle;
        penWidth_ = penWidth;
        count_ = count;
        style_ = style;
        distance_ = distance;
        crossHairSize_ = crossHairSize;
        roundRadius_ = roundRadius;
    }
}
