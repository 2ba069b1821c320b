/*
 * Mouse wheel modes with fixed values: None is 0, Zoom is 1.
 */
namespace Evtetix.Cvb.Forms.Controls;

public enum MouseWheelMode
{
    None = 0,
    Zoom = 1
}
