/*
 * Wraps User32 SendMessage and PostMessage behind helpers that take a uint wParam and an int
 * lParam. The helpers widen these to the pointer-sized values the raw imports declare.
 * WindowFromPoint is exposed directly.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Evtetix.Cvb.Forms
{
  [SuppressUnmanagedCodeSecurity]
  static internal class User32Lib
  {
    #region API Delcaration
    public const string USER32LIB = "User32";

    [DllImport(USER32LIB, EntryPoint = "SendMessage")]
    private static extern int SendMessage_(IntPtr hWnd, [MarshalAs(UnmanagedType.U4)] Win32Message Msg, UIntPtr wParam, IntPtr lParam);

    [DllImport(USER32LIB, EntryPoint = "PostMessage")]
    private static extern int PostMessage_(IntPtr hWnd, [MarshalAs(UnmanagedType.U4)] Win32Message Msg, UIntPtr wParam, IntPtr lParam);

    [DllImport(USER32LIB, EntryPoint = "WindowFromPoint")]
    public static extern IntPtr WindowHandleFromPoint(System.Drawing.Point point);

    #endregion API Delcaration

    /// <summary>
    /// new IntPtr(int) sign-extends, so an lParam of -1 stays -1 in 64-bit processes, while new
    /// UIntPtr(uint) zero-extends wParam.
    /// </summary>
    public static int SendMessage(IntPtr hWnd, Win32Message Msg, uint wParam, int lParam)
    {
      return SendMessage_(hWnd, Msg, new UIntPtr(wParam), new IntPtr(lParam));
    }
    public static int PostMessage(IntPtr hWnd, Win32Message Msg, uint wParam, int lParam)
    {
      return PostMessage_(hWnd, Msg, new UIntPtr(wParam), new IntPtr(lParam));
    }
  }
}
