/*
 * Drag handle usage, with fixed values 0 (None) to 2 (All).
 */
namespace Evtetix.Cvb.Forms.Overlays;

public enum DragHandlesInUse
{
    None = 0,
    One = 1,
    All = 2
}
