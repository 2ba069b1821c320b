/*
 * Three visibility levels, fixed at 0 to 2 in rising order.
 */
namespace Evtetix.Cvb.Forms.Controls;

public enum MaxVisibility
{
    Beginner = 0,
    Expert = 1,
    Guru = 2
}
