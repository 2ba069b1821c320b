/*
 * Handle styles; None is 0, so Cross through Box take 1 to 4.
 */
namespace Evtetix.Cvb.Forms.VisualTools;

public enum HandleStyle
{
    None = 0,
    Cross,
    RotatedCross,
    Dot,
    Box
}
