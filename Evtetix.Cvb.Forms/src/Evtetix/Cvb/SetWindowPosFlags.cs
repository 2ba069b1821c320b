/*
 * Flag bits matching the Win32 SWP_NOMOVE and SWP_NOZORDER constants, which can be combined with
 * the | operator.
 */
using System;

namespace Evtetix.Cvb;

[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "It is a bit field")]
[Flags()]
internal enum SetWindowPosFlags : uint
{
    NoMove = 0x0002,
    NoZOrder = 0x0004
}
