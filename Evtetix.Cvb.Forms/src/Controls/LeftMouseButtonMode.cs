/*
 * Left mouse button actions, each with a fixed value from 0 (None) to 9 (Pan).
 */
namespace Evtetix.Cvb.Forms.Controls;

public enum LeftMouseButtonMode
{
    None = 0,
    RubberBand = 1,
    DefineRectAoi = 2,
    DefineArea2DAoi = 3,
    DefineOrigin = 4,
    DrawPoints = 5,
    DrawFill = 6,
    DrawLine = 7,
    DrawRectangle = 8,
    Pan = 9
}
