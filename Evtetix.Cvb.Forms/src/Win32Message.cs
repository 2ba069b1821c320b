/*
 * Win32 window message numbers that match the WM_ constants. WM_USER (0x0400) marks where the
 * application-defined message range begins.
 */
namespace Evtetix.Cvb.Forms;

internal enum Win32Message
{
    WM_SIZE = 0x0005,
    WM_PAINT = 0x000F,
    WM_HSCROLL = 0x0114,
    WM_VSCROLL = 0x0115,
    WM_MOUSEMOVE = 0x0200,
    WM_LBUTTONDOWN = 0x0201,
    WM_LBUTTONUP = 0x0202,
    WM_LBUTTONDBLCLK = 0x0203,
    WM_RBUTTONDOWN = 0x0204,
    WM_RBUTTONUP = 0x0205,
    WM_USER = 0x0400,
    WM_TIMER = 0x0113,
    WM_SETREDRAW = 0x000B,
    WM_MOUSEWHEEL = 0x020A
}
