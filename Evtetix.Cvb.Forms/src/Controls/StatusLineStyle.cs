/*
 * Four status line styles, numbered 0 to 3 from Show to MouseOver.
 */
namespace Evtetix.Cvb.Forms.Controls;

public enum StatusLineStyle
{
    Show,
    Hide,
    Auto,
    MouseOver
}
