/*
 * Declares an internal delegate type that takes two native pointers and returns nothing.
 */
using System;

namespace Evtetix.Cvb
{
    internal delegate void FinalReleaseCallback(IntPtr pBufferBase, IntPtr pUserData);
}
