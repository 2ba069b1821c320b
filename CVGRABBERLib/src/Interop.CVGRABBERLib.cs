/*
 * Declares the managed side of a COM grabber control that is reached only through IDispatch: an
 * interface with its dispatch IDs, a ComImport class whose extern members the runtime routes to
 * the COM object, the enums its arguments use, and the event plumbing. Outgoing calls go from
 * CVgrabberClass or _DCVgrabber into the unmanaged object by dispatch IDs 23 to 28, plus one for
 * AboutBox. Events travel the other way: the COM object invokes _DCVgrabberEvents by dispatch ID
 * on a _DCVgrabberEvents_SinkHelper, which forwards each call to the delegate stored in its
 * matching field. Handlers are attached through the events of _DCVgrabberEvents_Event, which
 * ComEventInterfaceAttribute pairs with an event provider type. Several callbacks pass values by
 * ref, so what a handler writes goes back to the COM caller.
 */
namespace CVGRABBERLib {
using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Receives the COM object's event calls as the implementation of _DCVgrabberEvents and relays
    /// each one to a delegate field. ClassInterfaceType.None gives it no generated class interface,
    /// so COM reaches it only through the interfaces it implements. The FHidden type-library flag
    /// keeps the type out of browsing views.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DCVgrabberEvents_SinkHelper : _DCVgrabberEvents {
        
        /// <summary>
        /// There is one public delegate field per event. A null field means no handler, and the
        /// matching method then returns without doing anything. These are plain multicast
        /// delegates, so assigning a field replaces any handlers stored in it before, while
        /// Delegate.Combine adds to them.
        /// </summary>
        public _DCVgrabberEvents_ImageUpdatedEventHandler m_ImageUpdatedDelegate;
        
        public _DCVgrabberEvents_CVCErrorEventHandler m_CVCErrorDelegate;
        
        public _DCVgrabberEvents_ImagePropertyChangedEventHandler m_ImagePropertyChangedDelegate;
        
        public _DCVgrabberEvents_ImageNotificationEventHandler m_ImageNotificationDelegate;
        
        public _DCVgrabberEvents_ImageNotificationIntegerEventHandler m_ImageNotificationIntegerDelegate;
        
        public _DCVgrabberEvents_ImageNotificationFloatEventHandler m_ImageNotificationFloatDelegate;
        
        public _DCVgrabberEvents_ImageNotificationStringEventHandler m_ImageNotificationStringDelegate;
        
        public _DCVgrabberEvents_ImageNotificationBooleanEventHandler m_ImageNotificationBooleanDelegate;
        
        /// <summary>
        /// Starts at 0 from the constructor and is not read anywhere in this class. Under the
        /// connection-point protocol, Advise returns a cookie that Unadvise needs later, and a
        /// public int field like this one is where a caller can keep it.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Called with no arguments when the COM object raises ImageUpdated. The delegate is
        /// invoked inline, so handlers run on the thread the COM call arrives on, and the object's
        /// call does not return until they finish.
        /// </summary>
        public void ImageUpdated() {
            if ((this.m_ImageUpdatedDelegate != null)) {
                this.m_ImageUpdatedDelegate();
            }
        }
        
        /// <summary>
        /// Forwards an error report. continueProcessing is passed by ref, so whatever value the
        /// last handler leaves in it is what the COM object reads back; with no handler it goes
        /// back unchanged. For example, if the object sends true and a handler sets it to false,
        /// false is returned to the object.
        /// </summary>
        public void CVCError(ErrorCode errorCode, string errorString, ref bool continueProcessing) {
            if ((this.m_CVCErrorDelegate != null)) {
                this.m_CVCErrorDelegate(errorCode, errorString, ref continueProcessing);
            }
        }
        
        /// <summary>
        /// reasonForCall tells at which point the object calls. The handler replies through the ref
        /// answer, for example by writing IMAGEPROPCHANGE_ANSWER_CANCEL (1) over the received
        /// value. reserved1 and reserved2 are forwarded as received.
        /// </summary>
        public void ImagePropertyChanged(ImagePropertyChangedReason reasonForCall, ref ImagePropertyChangedAnswer answer, int reserved1, int reserved2) {
            if ((this.m_ImagePropertyChangedDelegate != null)) {
                this.m_ImagePropertyChangedDelegate(reasonForCall, ref answer, reserved1, reserved2);
            }
        }
        
        /// <summary>
        /// This method and the four typed variants below share one shape: an event number, for the
        /// typed ones a payload, and a ref int result. Handlers may overwrite result, and the value
        /// they leave goes back to the COM object. Without a handler, result returns unchanged.
        /// </summary>
        public void ImageNotification(int eventID, ref int result) {
            if ((this.m_ImageNotificationDelegate != null)) {
                this.m_ImageNotificationDelegate(eventID, ref result);
            }
        }
        
        /// <summary>
        /// The payload type differs per method (long, double, string, bool) and must equal the
        /// delegate's, since the value is passed straight through without conversion.
        /// </summary>
        public void ImageNotificationInteger(int eventID, long data, ref int result) {
            if ((this.m_ImageNotificationIntegerDelegate != null)) {
                this.m_ImageNotificationIntegerDelegate(eventID, data, ref result);
            }
        }
        
        public void ImageNotificationFloat(int eventID, double data, ref int result) {
            if ((this.m_ImageNotificationFloatDelegate != null)) {
                this.m_ImageNotificationFloatDelegate(eventID, data, ref result);
            }
        }
        
        /// <summary>
        /// data arrives as a managed string already converted from the BSTR declared on
        /// _DCVgrabberEvents.ImageNotificationString. It is null if the object sends a null BSTR,
        /// and it is forwarded without a check.
        /// </summary>
        public void ImageNotificationString(int eventID, string data, ref int result) {
            if ((this.m_ImageNotificationStringDelegate != null)) {
                this.m_ImageNotificationStringDelegate(eventID, data, ref result);
            }
        }
        
        public void ImageNotificationBoolean(int eventID, bool data, ref int result) {
            if ((this.m_ImageNotificationBooleanDelegate != null)) {
                this.m_ImageNotificationBooleanDelegate(eventID, data, ref result);
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly can create a sink. Every delegate starts null
        /// and the cookie starts at 0. Until a field is assigned, each event method is a no-op that
        /// leaves its ref arguments as received.
        /// </summary>
        internal _DCVgrabberEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_ImageUpdatedDelegate = null;
            this.m_CVCErrorDelegate = null;
            this.m_ImagePropertyChangedDelegate = null;
            this.m_ImageNotificationDelegate = null;
            this.m_ImageNotificationIntegerDelegate = null;
            this.m_ImageNotificationFloatDelegate = null;
            this.m_ImageNotificationStringDelegate = null;
            this.m_ImageNotificationBooleanDelegate = null;
        }
    }


    /// <summary>
    /// Adds no members to _DCVgrabber and carries the same GUID. CoClassAttribute names
    /// CVgrabberClass as the class that implements it.
    /// </summary>
    [System.Runtime.InteropServices.CoClassAttribute(typeof(CVgrabberClass))]
    [System.Runtime.InteropServices.GuidAttribute("4FC36255-4B46-11D3-9912-0060082C35E6")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute((short)4160)]
    public interface CVgrabber : _DCVgrabber {
    }
    
    /// <summary>
    /// Stands for the COM class itself. ComImportAttribute means the runtime creates the object
    /// through COM using the GUID, and every extern member is routed to that object instead of
    /// having a managed body. ComSourceInterfacesAttribute lists the outgoing interfaces as type
    /// names separated by null characters and ended by a double null; here it names only
    /// _DCVgrabberEvents. Implementing _DCVgrabberEvents_Event is what lets callers attach handlers
    /// to the events below.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("4FC36257-4B46-11D3-9912-0060082C35E6")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute((short)34)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("CVGRABBERLib._DCVgrabberEvents\0\0")]
    public class CVgrabberClass : _DCVgrabber, CVgrabber, _DCVgrabberEvents_Event {
        
        /// <summary>
        /// Each method here repeats the signature and DispId of the same member on _DCVgrabber. The
        /// interface is IDispatch-based, so calls bind by DispId: changing a number here calls a
        /// different member of the object. The bool result is whatever the object returns.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool GenerateSoftwareTrigger(int TriggerID);
        
        /// <summary>
        /// Width and Height are in-out. C# requires them to be assigned before the call, the object
        /// may overwrite them, and the caller reads them afterwards. ImageRectCommand selects the
        /// operation applied to the pair.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ImageSize(ImageRectCommand ImageRectCommand, ref int Width, ref int Height);
        
        /// <summary>
        /// Follows the same in-out convention as ImageSize, here for OffsetX and OffsetY.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ImageOffset(ImageRectCommand ImageRectCommand, ref int OffsetX, ref int OffsetY);
        
        /// <summary>
        /// CommandParameter and CommandAnswer both go in as BSTRs by value. Only CommandAnswerSize
        /// is by ref, so it is the one argument here whose new value the caller sees after the
        /// call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SendStringCommand(int CommandID, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string CommandParameter, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string CommandAnswer, ref int CommandAnswerSize);
        
        /// <summary>
        /// Three ints are passed by reference and can come back changed: CommandParameter,
        /// CommandAnswer and CommandAnswerSize. CommandParameterSize is the only size passed by
        /// value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SendBinaryCommand(int CommandID, ref int CommandParameter, int CommandParameterSize, ref int CommandAnswer, ref int CommandAnswerSize);
        
        /// <summary>
        /// Returns the answer as a string converted from the BSTR result. CommandOperation takes a
        /// DcOperation value, such as DC_GET (0) or DC_SET (0x10000000), for the command in
        /// CommandID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string SendStringCommandEx(int CommandID, DcOperation CommandOperation, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string CommandParameter);
        
        /// <summary>
        /// Bound by a negative DispId, unlike the other methods, which use 23 to 28.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-552)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void AboutBox();
        
        /// <summary>
        /// These events are extern and have no managed body. The runtime supplies their add and
        /// remove through the COM event interface declared on _DCVgrabberEvents_Event.
        /// </summary>
        public virtual extern event _DCVgrabberEvents_ImageUpdatedEventHandler ImageUpdated;
        
        public virtual extern event _DCVgrabberEvents_CVCErrorEventHandler CVCError;
        
        public virtual extern event _DCVgrabberEvents_ImagePropertyChangedEventHandler ImagePropertyChanged;
        
        public virtual extern event _DCVgrabberEvents_ImageNotificationEventHandler ImageNotification;
        
        public virtual extern event _DCVgrabberEvents_ImageNotificationIntegerEventHandler ImageNotificationInteger;
        
        public virtual extern event _DCVgrabberEvents_ImageNotificationFloatEventHandler ImageNotificationFloat;
        
        public virtual extern event _DCVgrabberEvents_ImageNotificationStringEventHandler ImageNotificationString;
        
        public virtual extern event _DCVgrabberEvents_ImageNotificationBooleanEventHandler ImageNotificationBoolean;
    }
    
    /// <summary>
    /// Holds the events that callers subscribe to. ComEventInterfaceAttribute pairs the outgoing
    /// interface _DCVgrabberEvents with _DCVgrabberEvents_EventProvider, the type that carries out
    /// add and remove for these events. Each event uses the delegate whose signature matches the
    /// method of the same name on _DCVgrabberEvents.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("4FC3625D-4B46-11D3-9912-0060082C35E6")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute((short)0)]
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_DCVgrabberEvents), typeof(_DCVgrabberEvents_EventProvider))]
    public interface _DCVgrabberEvents_Event {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        event _DCVgrabberEvents_ImageUpdatedEventHandler ImageUpdated;
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        event _DCVgrabberEvents_CVCErrorEventHandler CVCError;
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        event _DCVgrabberEvents_ImagePropertyChangedEventHandler ImagePropertyChanged;
        
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        event _DCVgrabberEvents_ImageNotificationEventHandler ImageNotification;
        
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        event _DCVgrabberEvents_ImageNotificationIntegerEventHandler ImageNotificationInteger;
        
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        event _DCVgrabberEvents_ImageNotificationFloatEventHandler ImageNotificationFloat;
        
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        event _DCVgrabberEvents_ImageNotificationStringEventHandler ImageNotificationString;
        
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        event _DCVgrabberEvents_ImageNotificationBooleanEventHandler ImageNotificationBoolean;
    }
    
    /// <summary>
    /// Selects the operation for SendStringCommandEx. Every value is a multiple of 0x10000000:
    /// DC_SET is 0x10000000, DC_GETMIN 0x20000000, DC_GETMAX 0x30000000 and DC_VERIFY 0x40000000.
    /// The members therefore differ only in bits 28 to 30, and DC_GET has all bits clear.
    /// </summary>
    public enum DcOperation {
        
        DC_GET = 0,
        
        DC_SET = 268435456,
        
        DC_GETMIN = 536870912,
        
        DC_GETMAX = 805306368,
        
        DC_VERIFY = 1073741824,
    }
    
    /// <summary>
    /// Error kinds handed to CVCError handlers, numbered 0 to 47 in steps of one, with CVC_E_OK as
    /// 0. The value arrives typed as this enum, so an unlisted number from the object still
    /// converts and simply has no name.
    /// </summary>
    public enum ErrorCode {
        
        CVC_E_OK = 0,
        
        CVC_E_ERROR = 1,
        
        CVC_E_PARAMETER = 2,
        
        CVC_E_FILEIO = 3,
        
        CVC_E_TIMEOUT = 4,
        
        CVC_E_MEMORY = 5,
        
        CVC_E_INVALIDPLANE = 6,
        
        CVC_E_UNSUPPORTEDDATATYPE = 7,
        
        CVC_E_INVALIDCAMERAPORT = 8,
        
        CVC_E_BOARDSELECT = 9,
        
        CVC_E_INVALIDTRIGGERMODE = 10,
        
        CVC_E_PROPERTYREAD = 11,
        
        CVC_E_PROPERTYWRITE = 12,
        
        CVC_E_INVALIDPORT = 13,
        
        CVC_E_PORTREAD = 14,
        
        CVC_E_PORTWRITE = 15,
        
        CVC_E_NOIMAGE = 16,
        
        CVC_E_NOINTERFACE = 17,
        
        CVC_E_BUSY = 18,
        
        CVC_E_NOTSUPPORTED = 19,
        
        CVC_E_GRABABORTED = 20,
        
        CVC_E_NOPIXELLIST = 21,
        
        CVC_E_NOTENOUGHDATA = 22,
        
        CVC_E_NOTRANSFORMATION = 23,
        
        CVC_E_LINEAR_ONLY = 24,
        
        CVC_E_DIVISIONBYZERO = 25,
        
        CVC_E_INVALIDDIMENSION = 26,
        
        CVC_E_INVALIDCOLORMODEL = 27,
        
        CVC_E_INVALIDDATATYPE = 28,
        
        CVC_E_WRONGOBJECT = 29,
        
        CVC_E_NOTREADY = 30,
        
        CVC_E_NOANGLE = 31,
        
        CVC_E_NOVECTOR2D = 32,
        
        CVC_E_NOLINE2D = 33,
        
        CVC_E_VECTOR2D_ZERO_LENGTH = 34,
        
        CVC_E_VECTORS_IDENTICAL = 35,
        
        CVC_E_LINE2D_VERTICAL = 36,
        
        CVC_E_LINE2D_HORIZONTAL = 37,
        
        CVC_E_NOARGUMENT = 38,
        
        CVC_E_LINE2D_UNDEFINED = 39,
        
        CVC_E_NOINTERSECTION = 40,
        
        CVC_E_NOCLIPPING = 41,
        
        CVC_E_NOTENOUGHLINES = 42,
        
        CVC_E_OVERFLOW = 43,
        
        CVC_E_NOCIRCLE = 44,
        
        CVC_E_ACCESS = 45,
        
        CVC_E_NOTPRESENT = 46,
        
        CVC_E_UNSUPPORTEDFEATURE = 47,
    }
    
    /// <summary>
    /// Written by ImagePropertyChanged handlers into the ref answer, which the sink passes back to
    /// the COM object.
    /// </summary>
    public enum ImagePropertyChangedAnswer {
        
        IMAGEPROPCHANGE_ANSWER_OK = 0,
        
        IMAGEPROPCHANGE_ANSWER_CANCEL = 1,
    }
    
    /// <summary>
    /// Tells ImagePropertyChanged handlers at which point they are called; the values run from 0 to
    /// 3.
    /// </summary>
    public enum ImagePropertyChangedReason {
        
        IMAGEPROPCHANGE_REASON_BFORE_IMAGE_CHANGE = 0,
        
        IMAGEPROPCHANGE_REASON_AFTER_IMAGE_CHANGE = 1,
        
        IMAGEPROPCHANGE_REASON_NEW_IMAGESIZE = 2,
        
        IMAGEPROPCHANGE_REASON_TIMEOUT = 3,
    }
    
    /// <summary>
    /// First argument of ImageSize and ImageOffset; it selects the operation applied to their pair
    /// of in-out ints.
    /// </summary>
    public enum ImageRectCommand {
        
        IMAGERECT_CMD_GET = 0,
        
        IMAGERECT_CMD_SET_AUTODELETE = 1,
        
        IMAGERECT_CMD_VALIDATE = 2,
        
        IMAGERECT_CMD_SET = 3,
        
        IMAGERECT_CMD_RESET = 4,
    }
    
    /// <summary>
    /// The ImageNotification events pass EventID as a plain int, not as this enum, so comparing it
    /// against these members needs an explicit cast.
    /// </summary>
    public enum NotifyEventID {
        
        NOTIFY_REGISTRATION_INVALID = 0,
        
        NOTIFY_ERROR = 1,
        
        NOTIFY_DEVICE_DISCONNECTED = 2,
        
        NOTIFY_DEVICE_RECONNECT = 3,
        
        NOTIFY_GEOMETRY_CHANGE = 4,
        
        NOTIFY_METADATA_CHANGE = 5,
    }
    
    public enum TriggerMode {
        
        TriggerDisable = 0,
        
        TriggerOnField = 1,
        
        TriggerResetRestart = 2,
    }
    
    /// <summary>
    /// Dispatch interface of the control. The runtime calls its members through IDispatch by
    /// DispId, so the order of the declarations below does not affect binding.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.GuidAttribute("4FC36255-4B46-11D3-9912-0060082C35E6")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute((short)4112)]
    public interface _DCVgrabber {
        
        /// <summary>
        /// The DispIds 23 to 28 here must stay equal to those on CVgrabberClass. Both declare the
        /// same members, and each call binds by number.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool GenerateSoftwareTrigger(int TriggerID);
        
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool ImageSize(ImageRectCommand ImageRectCommand, ref int Width, ref int Height);
        
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool ImageOffset(ImageRectCommand ImageRectCommand, ref int OffsetX, ref int OffsetY);
        
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool SendStringCommand(int CommandID, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string CommandParameter, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string CommandAnswer, ref int CommandAnswerSize);
        
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool SendBinaryCommand(int CommandID, ref int CommandParameter, int CommandParameterSize, ref int CommandAnswer, ref int CommandAnswerSize);
        
        /// <summary>
        /// The return value is marshaled from a BSTR, and a null BSTR gives a null string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string SendStringCommandEx(int CommandID, DcOperation CommandOperation, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string CommandParameter);
        
        [System.Runtime.InteropServices.DispIdAttribute(-552)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AboutBox();
    }
    /// <summary>
    /// Outgoing interface the COM object calls to raise events; _DCVgrabberEvents_SinkHelper
    /// implements it. Its DispIds run from 1 to 8 in declaration order, and the object's calls
    /// reach the sink's methods by these numbers.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("4FC36256-4B46-11D3-9912-0060082C35E6")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _DCVgrabberEvents
    {
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void ImageUpdated();
        
        /// <summary>
        /// Continue is a ref bool, so the value the sink leaves in it goes back to the object. The
        /// sink names the same parameter continueProcessing.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        void CVCError(CVGRABBERLib.ErrorCode ErrorCode, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string ErrorString, ref bool Continue);
        
        /// <summary>
        /// Answer is the only parameter a handler can send back; ReasonForCall and both reserved
        /// ints arrive by value.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        void ImagePropertyChanged(CVGRABBERLib.ImagePropertyChangedReason ReasonForCall, ref CVGRABBERLib.ImagePropertyChangedAnswer Answer, int Reserved1, int Reserved2);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        void ImageNotification(int EventID, ref int Result);
        
        /// <summary>
        /// Data is long here and in the matching delegate. Changing one without the other stops the
        /// sink from compiling, because it passes data straight through.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        void ImageNotificationInteger(int EventID, long Data, ref int Result);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        void ImageNotificationFloat(int EventID, double Data, ref int Result);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        void ImageNotificationString(int EventID, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Data, ref int Result);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(8)]
        void ImageNotificationBoolean(int EventID, bool Data, ref int Result);
    }

    /// <summary>
    /// These delegates type the sink's fields and the events. Each signature mirrors one
    /// _DCVgrabberEvents method, including ref parameters and BSTR marshaling, so the sink can
    /// forward arguments one to one. ComVisibleAttribute(false) keeps them out of what COM sees.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DCVgrabberEvents_CVCErrorEventHandler(CVGRABBERLib.ErrorCode ErrorCode, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string ErrorString, ref bool Continue);

    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DCVgrabberEvents_ImageNotificationBooleanEventHandler(int EventID, bool Data, ref int Result);

    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DCVgrabberEvents_ImageNotificationEventHandler(int EventID, ref int Result);

    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DCVgrabberEvents_ImageNotificationFloatEventHandler(int EventID, double Data, ref int Result);

    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DCVgrabberEvents_ImageNotificationIntegerEventHandler(int EventID, long Data, ref int Result);

    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DCVgrabberEvents_ImageNotificationStringEventHandler(int EventID, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Data, ref int Result);

    /// <summary>
    /// ref Answer lets a handler change the reply. With several handlers combined, each sees what
    /// the one before it wrote, and the last value is the one returned.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DCVgrabberEvents_ImagePropertyChangedEventHandler(CVGRABBERLib.ImagePropertyChangedReason ReasonForCall, ref CVGRABBERLib.ImagePropertyChangedAnswer Answer, int Reserved1, int Reserved2);

    /// <summary>
    /// Takes no arguments: the ImageUpdated event carries only the fact that it happened.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DCVgrabberEvents_ImageUpdatedEventHandler();
}
