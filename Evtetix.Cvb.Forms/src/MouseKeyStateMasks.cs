/*
 * Win32 MK_ bit masks for the key-state word in mouse message wParam values; test each one with &.
 */
namespace Evtetix.Cvb.Forms;

internal enum MouseKeyStateMasks
{
    MK_LBUTTON = 0x0001,
    MK_RBUTTON = 0x0002,
    MK_SHIFT = 0x0004,
    MK_CONTROL = 0x0008,
    MK_MBUTTON = 0x0010,
    MK_XBUTTON1 = 0x0020,
    MK_XBUTTON2 = 0x0040
}
