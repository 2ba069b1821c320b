/*
 * Binds the native CVGenApiGrid library, a windowed grid that shows a node map, through P/Invoke.
 * Grid handles come from Create or CreateFromParent. Every other call into this library takes that
 * handle and returns an int status, and the one managed wrapper treats negative values as failure.
 * Node names cross as ANSI strings and node indices as ints. Event callbacks register with a
 * private pointer and hand back an ID for unregistering. SetWindowPos from User32 is declared
 * alongside.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security;

namespace Evtetix.Cvb
{
  //
  // GenApiGridLib
  //
  [SuppressUnmanagedCodeSecurity]
  internal static class GenApiGridLib
  {
    #region API Delcaration
    /// <summary>
    /// Library name without extension; DllImport resolves it with the platform's default suffix and
    /// search rules.
    /// </summary>
    private const string CVGENAPIGRIDLIB = "CVGenApiGrid";

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CreateCVGenApiGrid")]
    public static extern IntPtr Create();

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CreateCVGenApiGridFromParent")]
    public static extern IntPtr CreateFromParent(IntPtr hParent, int x, int y, int width, int height);

    /// <summary>
    /// Unlike CreateFromParent, which returns a new handle, this takes an existing grid handle and
    /// returns a status.
    /// </summary>
    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGCreate")]
    public static extern int CreateWindow(IntPtr hGrid, IntPtr hParent, int x, int y, int width, int height);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGGetWindowHandle")]
    public static extern int GetHwnd(IntPtr hGrid, out IntPtr hWindow);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGGetNodeMap")]
    public static extern int GetNodeMap(IntPtr hGrid, out IntPtr hNodeMap);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGSetNodeMap")]
    public static extern int SetNodeMap(IntPtr hGrid, IntPtr hNodeMap);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGGetNumNodes")]
    public static extern int GetNumNodes(IntPtr hGrid, out int numNodes);

    /// <summary>
    /// Length-query form: the wrapper calls it with IntPtr.Zero as the buffer to read the needed
    /// length before allocating anything.
    /// </summary>
    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGGetNodeNameForIndex")]
    private static extern int GetNodeNameForIndex(IntPtr hGrid, int nodeIndex, IntPtr nodeNameBuffer, out IntPtr nodeNameBufferLength);

    /// <summary>
    /// Same entry point as the query form, but marshals a StringBuilder as an ANSI buffer and
    /// passes the length by ref, so the native side sees the size the wrapper allocated.
    /// </summary>
    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGGetNodeNameForIndex", CharSet = CharSet.Ansi)]
    private static extern int GetNodeNameForIndex(IntPtr hGrid, int nodeIndex, [MarshalAs(UnmanagedType.LPStr)] StringBuilder nodeNameBuffer, ref IntPtr nodeNameBufferLength);

    /// <summary>
    /// Uses a two-call pattern: ask for the length, allocate, then fetch the name. On a negative
    /// status, or a reported length below 2, nodeName comes back empty and the status of that call
    /// is returned.
    /// </summary>
    public static int GetNodeNameForIndex(IntPtr hGrid, int nodeIndex, out string nodeName)
    {
      IntPtr buflen;
      int retval = GetNodeNameForIndex(hGrid, nodeIndex, IntPtr.Zero, out buflen);
      // ToInt32 throws OverflowException in a 64-bit process if the reported length does not fit
      // in an int.
      if (retval < 0 || buflen.ToInt32() < 2)
      {
        nodeName = string.Empty;
        return retval;
      }

      // Capacity equals the reported length, and buflen is passed back as received, so both sizes
      // the native side sees agree.
      StringBuilder buffer = new StringBuilder(buflen.ToInt32());
      retval = GetNodeNameForIndex(hGrid, nodeIndex, buffer, ref buflen);
      if (retval < 0)
        nodeName = string.Empty;
      else
        nodeName = buffer.ToString();
      
      return retval;
    }

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGFindIndexForNodeName", CharSet = CharSet.Ansi)]
    public static extern int FindIndexForNodeName(IntPtr hGrid, string nodeName, out int nodeIndex);

    /// <summary>
    /// The overload with startIndex binds the separate Ex entry point; overload resolution picks it
    /// by the extra int argument.
    /// </summary>
    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGFindIndexForNodeNameEx", CharSet = CharSet.Ansi)]
    public static extern int FindIndexForNodeName(IntPtr hGrid, string nodeName, int startIndex, out int nodeIndex);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGGetSelectedNode")]
    public static extern int GetSelectedNode(IntPtr hGrid, out int nodeIndex);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGSetSelectedNode")]
    public static extern int SetSelectedNode(IntPtr hGrid, int nodeIndex);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGHitTest")]
    public static extern int HitTest(IntPtr hGrid, int x, int y, out int nodeIndex);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGExpand")]
    public static extern int Expand(IntPtr hGrid, int nodeIndex, [MarshalAs(UnmanagedType.Bool)] bool expand);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGExpandAll")]
    public static extern int ExpandAll(IntPtr hGrid, [MarshalAs(UnmanagedType.Bool)] bool expand);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGIsExpanded")]
    public static extern int IsExpanded(IntPtr hGrid, int nodeIndex, [MarshalAs(UnmanagedType.Bool)] out bool expanded);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGGetIndent")]
    public static extern int GetIndent(IntPtr hGrid, int nodeIndex, [MarshalAs(UnmanagedType.I4)] out int level);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGGetMaxVisibility")]
    public static extern int GetMaxVisibility(IntPtr hGrid, out int maxVisibility);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGSetMaxVisibility")]
    public static extern int SetMaxVisibility(IntPtr hGrid, int maxVisibility);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGGetPollingEnabled")]
    public static extern int GetPollingEnabled(IntPtr hGrid, [MarshalAs(UnmanagedType.Bool)] out bool enabled);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGSetPollingEnabled")]
    public static extern int SetPollingEnabled(IntPtr hGrid, [MarshalAs(UnmanagedType.Bool)] bool enabled);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGGetShowDescription")]
    public static extern int GetShowDescription(IntPtr hGrid, [MarshalAs(UnmanagedType.Bool)] out bool enabled);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGSetShowDescription")]
    public static extern int SetShowDescription(IntPtr hGrid, [MarshalAs(UnmanagedType.Bool)] bool enabled);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGGetSplitterPos")]
    public static extern int GetSplitterPos(IntPtr hGrid, int splitterID, out int pos);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGSetSplitterPos")]
    public static extern int SetSplitterPos(IntPtr hGrid, int splitterID, int pos);

    /// <summary>
    /// These delegates are marshaled as native function pointers, and the pointer does not keep the
    /// delegate alive. A registered delegate must stay referenced from managed code until the
    /// matching Unregister call, or the garbage collector may collect it while native code still
    /// calls it.
    /// </summary>
    public delegate void ErrorCallback(int reason, [MarshalAs(UnmanagedType.LPStr), In]string message, ref bool cont, IntPtr pPrivate);
    public delegate void NodeUpdatedCallback([MarshalAs(UnmanagedType.LPStr), In]string nodeName, IntPtr pPrivate);
    public delegate void SelectionChangedCallback(int nodeIndex, IntPtr pPrivate);

    /// <summary>
    /// Each Register call returns a callbackID through its out parameter, and only that ID, not the
    /// delegate, goes to the matching Unregister call.
    /// </summary>
    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGRegisterError")]
    public static extern int RegisterError(IntPtr hGrid, ErrorCallback callback, IntPtr pPrivate, out UIntPtr callbackID);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGUnregisterError")]
    public static extern int UnregisterError(IntPtr hGrid, UIntPtr callbackID);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGRegisterVisibleNodeUpdated")]
    public static extern int RegisterVisibleNodeUpdated(IntPtr hGrid, NodeUpdatedCallback callback, IntPtr pPrivate, out UIntPtr callbackID);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGUnregisterVisibleNodeUpdated")]
    public static extern int UnregisterVisibleNodeUpdated(IntPtr hGrid, UIntPtr callbackID);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGRegisterSelectionChanged")]
    public static extern int RegisterSelectionChanged(IntPtr hGrid, SelectionChangedCallback callback, IntPtr pPrivate, out UIntPtr callbackID);

    [DllImport(CVGENAPIGRIDLIB, EntryPoint = "CVGGUnregisterSelectionChanged")]
    public static extern int UnregisterSelectionChanged(IntPtr hGrid, UIntPtr callbackID);
    #endregion API Delcaration

    /// <summary>
    /// The native four-byte BOOL result; true means the window was repositioned.
    /// </summary>
    [DllImport("User32.dll", EntryPoint = "SetWindowPos")]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int width, int height, SetWindowPosFlags flags);
  }
}
