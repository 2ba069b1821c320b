/*
 * Three needle modes, numbered 0 to 2 from Free to Fixed.
 */
namespace Evtetix.Cvb.Forms.Overlays;

public enum NeedleMode
{
    Free,
    SnapBack,
    Fixed
}
