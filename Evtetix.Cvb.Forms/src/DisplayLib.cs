/*
 * Declares P/Invoke entry points into the native CVCDisp display library. CreateDisplay hands back
 * a handle through its out parameter, and every other function takes such a handle as its first
 * argument. SetDisplayWindow ties that handle to a window, and DisplayMessageHandler passes window
 * messages on to it. Most functions return a bool status and deliver their results through out
 * parameters. Enum settings such as styles and modes cross the boundary as plain ints.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Evtetix.Cvb.Forms;

/// <summary>
/// Tells the runtime to skip the code access security stack walk on calls into these imports.
/// </summary>
[SuppressUnmanagedCodeSecurity]
internal static class DisplayLib
{
    /// <summary>
    /// DllImport resolves this name by platform rules, so on Windows it loads CVCDisp.dll.
    /// </summary>
    public const string DISPLAYLIB = "CVCDisp";

    [DllImport(DISPLAYLIB)]
    public static extern bool CreateDisplay(out IntPtr Handle);

    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayWindow(IntPtr Handle, IntPtr WindowHandle);

    /// <summary>
    /// WindowsMessage is a raw message number such as a Win32Message value, passed with its wParam
    /// and lParam unchanged.
    /// </summary>
    [DllImport(DISPLAYLIB)]
    public static extern bool DisplayMessageHandler(IntPtr Handle, int WindowsMessage, IntPtr WParam, IntPtr LParam);

    /// <summary>
    /// UnmanagedType.Bool is a 4-byte Win32 BOOL, which is also the default P/Invoke marshaling for
    /// the other bool parameters and returns here.
    /// </summary>
    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayDirectDraw(IntPtr Handle, [MarshalAs(UnmanagedType.Bool)] bool DDrawEnabled);

    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayImage(IntPtr DisplayHandle, IntPtr ImageHandle);

    /// <summary>
    /// The three ints give the plane index shown on the red, green and blue channels;
    /// SetDisplayPages below takes the same triple.
    /// </summary>
    [DllImport(DISPLAYLIB)]
    public static extern bool GetDisplayPages(IntPtr Display, out int RedPlane, out int GreenPlane, out int BluePlane);

    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayPages(IntPtr Display, int RedPlane, int GreenPlane, int BluePlane);

    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayBevels(IntPtr Display, bool BevelInner, bool BevelOuter);

    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayGainOffset(IntPtr Display, double Gain, int Offset);

    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayBackColor(IntPtr Display, int Color);

    /// <summary>
    /// StatusStyle is a plain int, so a StatusLineStyle value must be cast before it is passed.
    /// </summary>
    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayStatusBar(IntPtr Display, int StatusStyle);

    /// <summary>
    /// The explicit W entry point, together with LPWStr, sends the string as null-terminated
    /// UTF-16. Without it, the default ANSI character set would make the runtime look for the A
    /// variant.
    /// </summary>
    [DllImport(DISPLAYLIB, EntryPoint = "SetDisplayUserStatusW")]
    public static extern bool SetDisplayUserStatus(IntPtr Display, [MarshalAs(UnmanagedType.LPWStr)] string lpszUserStatus);

    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayScrollBars(IntPtr Display, bool ScrollMode);

    /// <summary>
    /// Takes a CoordinateDisplayStyle cast to int, so None arrives as -1.
    /// </summary>
    [DllImport(DISPLAYLIB)]
    public static extern bool SetCoordDisplayStyle(IntPtr Display, int Style);

    [DllImport(DISPLAYLIB)]
    public static extern bool DisplayImageCoordinates(IntPtr Display, bool ShowIt);

    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayDrawingColor(IntPtr Display, bool Erase);

    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayRectPercentage(IntPtr Display, int DisplayRectPercentage);

    [DllImport(DISPLAYLIB)]
    public static extern bool GetDisplayRectPercentage(IntPtr Display, out int DisplayRectPercentage);

    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayHighBitMode(IntPtr Display, int mode);

    [DllImport(DISPLAYLIB)]
    public static extern bool GetDisplayHighBitMode(IntPtr Display, out int mode);

    /// <summary>
    /// Takes a LeftMouseButtonMode cast to int, in the range 0 to 9.
    /// </summary>
    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayLButtonAction(IntPtr Display, int Mode);

    /// <summary>
    /// Area2D is passed by value here and filled through out by GetDisplaySelectArea.
    /// </summary>
    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplaySelectArea(IntPtr Display, Area2D aoi);

    [DllImport(DISPLAYLIB)]
    public static extern bool GetDisplaySelectArea(IntPtr Display, out Area2D aoi);

    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayUpdateMessage(IntPtr Display, int UpdateMessage);

    /// <summary>
    /// Converts image coordinates to window client coordinates; DisplayClientToImage below is the
    /// reverse mapping.
    /// </summary>
    [DllImport(DISPLAYLIB)]
    public static extern bool DisplayImageToClient(IntPtr Display, int XImage, int YImage, out int XClient, out int YClient);

    [DllImport(DISPLAYLIB)]
    public static extern bool DisplayClientToImage(IntPtr Display, int XClient, int YClient, out int XImage, out int YImage);

    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayRuler(IntPtr Display, bool Enabled);

    [DllImport(DISPLAYLIB)]
    public static extern bool EnableDisplayZoom(IntPtr Display, bool Enabled);

    [DllImport(DISPLAYLIB)]
    public static extern bool GetDisplayPanoramaZoomFactor(IntPtr Display, out double ZoomFactor);

    /// <summary>
    /// Reports the zoom as two integer factors, zx and zy, plus a double factor;
    /// SetDisplayZoomFactor takes the same three values.
    /// </summary>
    [DllImport(DISPLAYLIB)]
    public static extern bool GetDisplayZoomFactor(IntPtr Display, out int zx, out int zy, out double dAZoomFactor);

    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayZoomFactor(IntPtr Display, int zx, int zy, double dAZoomFactor);

    [DllImport(DISPLAYLIB)]
    public static extern bool GetDisplayRestrictZoomPositions(IntPtr Display, out bool state);

    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplayRestrictZoomPositions(IntPtr Display, bool state);

    /// <summary>
    /// ID is chosen by the caller and later names this label in DisplayLabelPosition,
    /// RemoveDisplayLabel and HighlightDisplayLabel. The text uses the UTF-16 W entry point.
    /// </summary>
    [DllImport(DISPLAYLIB, EntryPoint = "AddDisplayLabelW")]
    public static extern bool AddDisplayLabel(IntPtr Display, [MarshalAs(UnmanagedType.LPWStr)] string pstrText, bool CanDrag, int AColor, int ID, int X, int Y);

    [DllImport(DISPLAYLIB)]
    public static extern bool DisplayLabelPosition(IntPtr Display, int ID, out int X, out int Y);

    [DllImport(DISPLAYLIB)]
    public static extern bool RemoveDisplayLabel(IntPtr Display, int ID);

    [DllImport(DISPLAYLIB)]
    public static extern bool RemoveDisplayLabels(IntPtr Display);

    [DllImport(DISPLAYLIB)]
    public static extern bool HighlightDisplayLabel(IntPtr Display, int ID, bool Highlight);

    [DllImport(DISPLAYLIB)]
    public static extern bool SetManualDisplayRefresh(IntPtr Display, bool bEnable);

    [DllImport(DISPLAYLIB)]
    public static extern bool GetManualDisplayRefresh(IntPtr Display, out bool bEnable);

    [DllImport(DISPLAYLIB)]
    public static extern bool RemoveDisplayObject(IntPtr Display, int AID);

    /// <summary>
    /// Index selects one vertex of the object given by ID. GetDisplayUserObjectNumVertices gives
    /// that object's vertex count.
    /// </summary>
    [DllImport(DISPLAYLIB)]
    public static extern bool DisplayObjectPosition(IntPtr Display, int ID, int Index, out int x, out int y);

    [DllImport(DISPLAYLIB)]
    public static extern bool RemoveDisplayObjects(IntPtr Display);

    [DllImport(DISPLAYLIB)]
    public static extern bool GetDisplayUserObjectNumVertices(IntPtr Display, int ID, out int numVertices);

    [DllImport(DISPLAYLIB)]
    public static extern bool SetDisplaySyncRefreshToMonitor(IntPtr Display, bool bSync);

    /// <summary>
    /// Unlike the other getters, this one has no out parameter, so its bool return carries the
    /// setting itself.
    /// </summary>
    [DllImport(DISPLAYLIB)]
    public static extern bool GetDisplaySyncRefreshToMonitor(IntPtr Display);

    [DllImport(DISPLAYLIB)]
    public static extern bool GetDisplayDirectDraw(IntPtr Display, out bool DDEnabled);
}
