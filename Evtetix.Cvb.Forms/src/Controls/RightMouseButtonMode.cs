/*
 * Right mouse button modes with fixed values: None is 0, Zoom is 1.
 */
namespace Evtetix.Cvb.Forms.Controls;

public enum RightMouseButtonMode
{
    None = 0,
    Zoom = 1
}
