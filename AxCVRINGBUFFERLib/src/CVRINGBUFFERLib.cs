/*
 * Declares the ring buffer control's COM event interface and its error code enumeration. The
 * host's CreateSink advises a sink of this interface type, and CVCError passes an ErrorCode to it.
 */
namespace CVRINGBUFFERLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The ring buffer control's event interface; the sink is called through IDispatch by these
    /// ids.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DCVringbufferEvents
    {
        /// <summary>
        /// Continue is passed by reference, so the value the sink leaves is returned to the
        /// control.
        /// </summary>
        [DispId(1)]
        void CVCError(ErrorCode ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);
        /// <summary>
        /// The control dispatches by these ids, not by name or order, so changing a DispId routes
        /// the call elsewhere.
        /// </summary>
        [DispId(2)]
        void ImageUpdated();
    }

    /// <summary>
    /// The control's error codes; CVC_E_OK = 0 is the only success value.
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// Members take consecutive values from 0 in declaration order, so CVC_E_ERROR is 1 and
        /// CVC_E_PARAMETER is 2; inserting or reordering a member shifts every later code away from
        /// what the control sends.
        /// </summary>
        CVC_E_OK,
        CVC_E_ERROR,
        CVC_E_PARAMETER,
        CVC_E_FILEIO,
        CVC_E_TIMEOUT,
        CVC_E_MEMORY,
        CVC_E_INVALIDPLANE,
        CVC_E_UNSUPPORTEDDATATYPE,
        CVC_E_INVALIDCAMERAPORT,
        CVC_E_BOARDSELECT,
        CVC_E_INVALIDTRIGGERMODE,
        CVC_E_PROPERTYREAD,
        CVC_E_PROPERTYWRITE,
        CVC_E_INVALIDPORT,
        CVC_E_PORTREAD,
        CVC_E_PORTWRITE,
        CVC_E_NOIMAGE,
        CVC_E_NOINTERFACE,
        CVC_E_BUSY,
        CVC_E_NOTSUPPORTED,
        CVC_E_GRABABORTED,
        CVC_E_NOPIXELLIST,
        CVC_E_NOTENOUGHDATA,
        CVC_E_NOTRANSFORMATION,
        CVC_E_LINEAR_ONLY,
        CVC_E_DIVISIONBYZERO,
        CVC_E_INVALIDDIMENSION,
        CVC_E_INVALIDCOLORMODEL,
        CVC_E_INVALIDDATATYPE,
        CVC_E_WRONGOBJECT,
        CVC_E_NOTREADY,
        CVC_E_NOANGLE,
        CVC_E_NOVECTOR2D,
        CVC_E_NOLINE2D,
        CVC_E_VECTOR2D_ZERO_LENGTH,
        CVC_E_VECTORS_IDENTICAL,
        CVC_E_LINE2D_VERTICAL,
        CVC_E_LINE2D_HORIZONTAL,
        CVC_E_NOARGUMENT,
        CVC_E_LINE2D_UNDEFINED,
        CVC_E_NOINTERSECTION,
        CVC_E_NOCLIPPING,
        CVC_E_NOTENOUGHLINES,
        CVC_E_OVERFLOW,
        CVC_E_NOCIRCLE,
        CVC_E_ACCESS,
        CVC_E_NOTPRESENT,
        CVC_E_UNSUPPORTEDFEATURE,
    }
}
