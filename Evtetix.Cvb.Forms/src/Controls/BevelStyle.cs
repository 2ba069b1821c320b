/*
 * Lists four bevel choices, numbered 0 to 3 from None to Both.
 */
namespace Evtetix.Cvb.Forms.Controls;

public enum BevelStyle
{
    None,
    Inner,
    Outer,
    Both
}
