/*
 * Packs the NamedCompass settings into a sequential Unicode block for the native plugin, with the
 * label passed as a pointer to a wide string.
 */
using System.Runtime.InteropServices;

namespace Evtetix.Cvb.Forms.Overlays.PluginData;

/// <summary>
/// Data block of the "NamedCompass" plugin; the angle is in degrees.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct CompassPlugInData
{
    /// <summary>
    /// Field order is the native layout, so moving a field shifts every later offset.
    /// </summary>
    private readonly int length_;
    private readonly double angleDeg_;
    private readonly int baseRadius_;
    private readonly int circleRadius_;
    private readonly int penWidth_;
    private readonly int fontSize_;
    private readonly bool transparent_;
    /// <summary>
    /// Marshalled as a pointer to a null-terminated UTF-16 string rather than as inline characters;
    /// a null text gives a null pointer.
    /// </summary>
    [MarshalAs(UnmanagedType.LPWStr)]
    private readonly string text_;
    private readonly bool fixedNeedle_;
    private readonly bool snapBack_;
    private readonly bool showAngle_;

    public CompassPlugInData(int length, double angleDeg, int baseRadius, int circleRadius, int penWidth, int fontSize, bool transparent, string text, bool fixedNeedle, bool snapBack, bool showAngle)
    {
        length_ = length;
        angleDeg_ = angleDeg;
        baseRadius_ = baseRadius;
        circleRadius_ = circleRadius;
        penWidth_ = penWidth;
        fontSize_ = fontSize;
        transparent_ = transparent;
        text_ = text;
        fixedNeedle_ = fixedNeedle;
        snapBack_ = snapBack;
        showAngle_ = showAngle;
    }
}
