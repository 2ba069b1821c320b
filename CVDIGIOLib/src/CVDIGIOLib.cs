/*
 * Declares the .NET-side COM interop surface for a digital I/O ActiveX control. It covers the
 * creatable class `CVdigIOClass`, its dispatch interface `_DCVdigIO`, the outgoing event interface
 * `_DCVdigIOEvents`, the matching delegates and the `ErrorCode` and `State` enums. Method calls on
 * the class go through IDispatch using the DispIds declared on each member. The control calls back
 * into .NET through `_DCVdigIOEvents`, which `_DCVdigIOEvents_SinkHelper` implements by forwarding
 * each call to whichever delegate is stored in its fields. Listener and toggler objects are
 * handled through `long` values returned by the Create methods, which are then passed to the
 * Start, Stop and Destroy methods.
 */
#pragma warning disable 1591

namespace CVDIGIOLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    

    /// <summary>
    /// Receives the control's event calls and forwards each one to a delegate. FHidden keeps it out
    /// of type browsers, and ClassInterfaceType.None means COM sees it only through
    /// `_DCVdigIOEvents`.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DCVdigIOEvents_SinkHelper : _DCVdigIOEvents
    {
        /// <summary>
        /// Each delegate field starts as null, and an event whose field is still null is simply
        /// ignored by the matching method below.
        /// </summary>
        public _DCVdigIOEvents_CVCErrorEventHandler m_CVCErrorDelegate;
        public _DCVdigIOEvents_ImageUpdatedEventHandler m_ImageUpdatedDelegate;
        public _DCVdigIOEvents_ListenerEventHandler m_ListenerDelegate;
        public _DCVdigIOEvents_TogglerEventHandler m_TogglerDelegate;
        /// <summary>
        /// Set to 0 by the constructor; it is a public field, so code outside this class can read
        /// or write it.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// `continueProcessing` is passed by reference, so any value the handler assigns flows back
        /// to the control that raised the error.
        /// </summary>
        public void CVCError(ErrorCode errorCode, string errorString, ref bool continueProcessing)
        {
            if (m_CVCErrorDelegate != null)
            {
                // The early return only ends the method, since nothing follows the if-block; with
                // no handler, `continueProcessing` keeps the value the control passed in.
                m_CVCErrorDelegate(errorCode, errorString, ref continueProcessing);
                return;
            }
        }

        /// <summary>
        /// Carries no arguments, so a handler learns only that an update occurred.
        /// </summary>
        public void ImageUpdated()
        {
            if (m_ImageUpdatedDelegate != null)
            {
                m_ImageUpdatedDelegate();
                return;
            }
        }

        /// <summary>
        /// `listener` has the same `long` type that `BitListenerCreate` and `DWORDListenerCreate`
        /// return, which lets a handler match the event to the listener it created.
        /// </summary>
        public void Listener(long listener, int port, State value)
        {
            if (m_ListenerDelegate != null)
            {
                m_ListenerDelegate(listener, port, value);
                return;
            }
        }

        /// <summary>
        /// Unlike `Listener`, the reported value here is a plain `int` rather than a `State`.
        /// </summary>
        public void Toggler(long toggler, int port, int value)
        {
            if (m_TogglerDelegate != null)
            {
                m_TogglerDelegate(toggler, port, value);
                return;
            }
        }

        /// <summary>
        /// Internal, so only code inside this assembly can create a sink; all delegates start null
        /// and the cookie starts at 0.
        /// </summary>
        internal _DCVdigIOEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_CVCErrorDelegate = null;
            this.m_ImageUpdatedDelegate = null;
            this.m_ListenerDelegate = null;
            this.m_TogglerDelegate = null;
        }
    }

    /// <summary>
    /// Because of ComImport and this Guid, `new CVdigIOClass()` makes the runtime create the
    /// registered COM object. ComSourceInterfaces names `_DCVdigIOEvents` as the source of its
    /// events, and the list string is terminated by a double null.
    /// </summary>
    [Guid("110B9F39-00C2-4263-A31C-DA0DC18DB9B0")]
    [ComImport, ComSourceInterfaces("CVDIGIOLib._DCVdigIOEvents\0\0"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    public class CVdigIOClass : _DCVdigIO, CVdigIO, _DCVdigIOEvents_Event
    {
        /// <summary>
        /// Every extern member is carried out by the runtime over COM rather than by a .NET body,
        /// and each DispId must equal the one on `_DCVdigIO`.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern int GetInDWORD(int PortGroup);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern int GetOutDWORD(int PortGroup);
        /// <summary>
        /// Takes a port group, a value and a mask, all as 32-bit ints, and returns an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern int SetOutDWORD(int PortGroup, int Value, int Mask);
        /// <summary>
        /// Sets a single port to LO or HI and returns a `State`.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern State SetOutBit(int Port, State Value);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern bool BitListenerStart(long BitListener);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern bool BitListenerDestroy(long BitListener);
        /// <summary>
        /// Returns a `long` handle for a bit listener built from a port, a target `State` and a
        /// delay; the Start, Stop and Destroy methods take that handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern long BitListenerCreate(int Port, State Value, int Delay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern State GetInBit(int Port);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern State GetOutBit(int Port);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern bool BitListenerStop(long BitListener);
        /// <summary>
        /// Works like `BitListenerCreate` but takes an int `Value` in place of a `State`; its
        /// handle goes to the DWORDListener Start, Stop and Destroy methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern long DWORDListenerCreate(int Port, int Value, int Delay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern bool DWORDListenerDestroy(long DWORDListener);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern bool DWORDListenerStart(long DWORDListener);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(18)]
        public virtual extern bool DWORDListenerStop(long DWORDListener);
        /// <summary>
        /// Returns a `long` handle that `BitTogglerStart` and `BitTogglerDestroy` take.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(19)]
        public virtual extern long BitTogglerCreate(int Port, int Delay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(20)]
        public virtual extern bool BitTogglerDestroy(long BitToggler);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(21)]
        public virtual extern bool BitTogglerStart(long BitToggler);
        /// <summary>
        /// DispId -552 is the standard OLE DISPID_ABOUTBOX, which a control uses for its About
        /// dialog.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-552)]
        public virtual extern void AboutBox();

        /// <summary>
        /// These extern events are wired up by the runtime: adding a handler connects a .NET
        /// delegate to the COM object's event source.
        /// </summary>
        public virtual extern event _DCVdigIOEvents_CVCErrorEventHandler CVCError;
        public virtual extern event _DCVdigIOEvents_ImageUpdatedEventHandler ImageUpdated;
        public virtual extern event _DCVdigIOEvents_ListenerEventHandler Listener;
        public virtual extern event _DCVdigIOEvents_TogglerEventHandler Toggler;
    }

    /// <summary>
    /// No member has an explicit value, so values count up from 0 in declaration order: CVC_E_OK is
    /// 0, CVC_E_ERROR is 1 and CVC_E_TIMEOUT is 4. Inserting or reordering members shifts every
    /// later value and breaks the match with codes sent by the control.
    /// </summary>
    public enum ErrorCode
    {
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
        /// <summary>
        /// As the 48th member, this one has value 47.
        /// </summary>
        CVC_E_UNSUPPORTEDFEATURE
    }

    /// <summary>
    /// LO is 0 and HI is 1, by declaration order.
    /// </summary>
    public enum State
    {
        LO,
        HI
    }

    /// <summary>
    /// With InterfaceIsIDispatch, calls are dispatched by DispId and not by vtable slot. Each
    /// DispId here must match the control's type information, because the method names play no part
    /// in dispatch.
    /// </summary>
    [ComImport, Guid("5F1B444B-ADDC-4CEC-8327-17E498C33507"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DCVdigIO
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(5)]
        int GetInDWORD(int PortGroup);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(6)]
        int GetOutDWORD(int PortGroup);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(7)]
        int SetOutDWORD(int PortGroup, int Value, int Mask);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(8)]
        State SetOutBit(int Port, State Value);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(9)]
        bool BitListenerStart(long BitListener);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(10)]
        bool BitListenerDestroy(long BitListener);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(11)]
        long BitListenerCreate(int Port, State Value, int Delay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(12)]
        State GetInBit(int Port);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(13)]
        State GetOutBit(int Port);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(14)]
        bool BitListenerStop(long BitListener);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(15)]
        long DWORDListenerCreate(int Port, int Value, int Delay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(16)]
        bool DWORDListenerDestroy(long DWORDListener);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(17)]
        bool DWORDListenerStart(long DWORDListener);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(18)]
        bool DWORDListenerStop(long DWORDListener);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(19)]
        long BitTogglerCreate(int Port, int Delay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(20)]
        bool BitTogglerDestroy(long BitToggler);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(21)]
        bool BitTogglerStart(long BitToggler);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-552)]
        void AboutBox();
    }

    /// <summary>
    /// The outgoing interface the control calls into. DispIds 1 to 4 select `CVCError`,
    /// `ImageUpdated`, `Listener` and `Toggler` in the sink.
    /// </summary>
    [ComImport, Guid("7A57E01C-2409-4DAC-9B74-27734C62A5EF"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DCVdigIOEvents
    {
        /// <summary>
        /// `ErrorString` is marshaled as a BSTR, and `Continue` is by reference so the sink can
        /// pass a decision back to the control.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void CVCError(ErrorCode ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void ImageUpdated();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Listener(long Listener, int Port, State Value);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(4)]
        void Toggler(long Toggler, int Port, int Value);
    }

    /// <summary>
    /// The four delegates are hidden from COM, and each one mirrors the signature of the matching
    /// `_DCVdigIOEvents` method so the sink helper can forward arguments, including the `ref bool`,
    /// unchanged.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCVdigIOEvents_CVCErrorEventHandler(ErrorCode ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);

    [ComVisible(false)]
    public delegate void _DCVdigIOEvents_ImageUpdatedEventHandler();

    [ComVisible(false)]
    public delegate void _DCVdigIOEvents_ListenerEventHandler(long Listener, int Port, State Value);

    [ComVisible(false)]
    public delegate void _DCVdigIOEvents_TogglerEventHandler(long Toggler, int Port, int Value);
}
