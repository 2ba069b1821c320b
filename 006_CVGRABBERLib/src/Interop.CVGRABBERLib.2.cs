#pragma warning disable 1591

namespace CVGRABBERLib
{
    /// <summary>
    /// Dispatch-only event interface: the grabber calls each member by its DispId, so the numbers 1
    /// to 8 must stay as they are while names and order may change.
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
        /// Continue is passed by reference so the handler can tell the grabber whether to go on
        /// after the error; the value left in it when the handler returns is what the grabber
        /// reads.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        void CVCError(CVGRABBERLib.ErrorCode ErrorCode, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string ErrorString, ref bool Continue);
        
        /// <summary>
        /// Answer is by reference so the handler's choice goes back to the grabber; Reserved1 and
        /// Reserved2 carry no meaning in this code.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        void ImagePropertyChanged(CVGRABBERLib.ImagePropertyChangedReason ReasonForCall, ref CVGRABBERLib.ImagePropertyChangedAnswer Answer, int Reserved1, int Reserved2);
        
        /// <summary>
        /// The notification events share one pattern: EventID selects the meaning and Result is
        /// written back to the grabber by reference.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        void ImageNotification(int EventID, ref int Result);
        
        /// <summary>
        /// Data is a 64-bit long here, so the handler delegate must use long as well or the
        /// signatures no longer match.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        void ImageNotificationInteger(int EventID, long Data, ref int Result);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        void ImageNotificationFloat(int EventID, double Data, ref int Result);
        
        /// <summary>
        /// The text arrives as a COM BSTR and is marshalled into a managed string.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        void ImageNotificationString(int EventID, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Data, ref int Result);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(8)]
        void ImageNotificationBoolean(int EventID, bool Data, ref int Result);
    }

    /// <summary>
    /// Each handler delegate copies its event method's signature exactly, including ref parameters
    /// and marshalling, and is hidden from COM because only .NET code subscribes through it.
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

    /// <summary>
    /// Keeps the same BStr marshalling as ImageNotificationString so the delegate matches that
    /// event's signature.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DCVgrabberEvents_ImageNotificationStringEventHandler(int EventID, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Data, ref int Result);

    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DCVgrabberEvents_ImagePropertyChangedEventHandler(CVGRABBERLib.ImagePropertyChangedReason ReasonForCall, ref CVGRABBERLib.ImagePropertyChangedAnswer Answer, int Reserved1, int Reserved2);

    /// <summary>
    /// Carries no arguments; a handler must fetch any new image data from the grabber itself.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DCVgrabberEvents_ImageUpdatedEventHandler();
}
#pragma warning restore 1591
