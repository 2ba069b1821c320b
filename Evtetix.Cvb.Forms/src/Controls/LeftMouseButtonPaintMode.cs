/*
 * Two overlay-mask paint modes, with fixed values 0 and 1.
 */
namespace Evtetix.Cvb.Forms.Controls;

public enum LeftMouseButtonPaintMode
{
    SetOverlayMask = 0,
    EraseOverlayMask = 1
}
