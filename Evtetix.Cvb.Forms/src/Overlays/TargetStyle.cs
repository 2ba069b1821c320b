/*
 * Three target shapes, numbered 0 to 2 from Circular to RoundedRectangle.
 */
namespace Evtetix.Cvb.Forms.Overlays;

internal enum TargetStyle
{
    Circular,
    Rectangle,
    RoundedRectangle
}
