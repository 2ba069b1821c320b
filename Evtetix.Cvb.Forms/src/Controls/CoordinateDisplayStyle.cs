/*
 * Coordinate display styles; None is set to -1, so Wedge takes 0 and Crosshair 1.
 */
namespace Evtetix.Cvb.Forms.Controls;

public enum CoordinateDisplayStyle
{
    None = -1,
    Wedge,
    Crosshair
}
