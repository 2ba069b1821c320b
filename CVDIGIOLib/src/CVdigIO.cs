namespace CVDIGIOLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The control's default interface; creating it with new makes a CVdigIOClass.
    /// </summary>
    [ComImport, Guid("5F1B444B-ADDC-4CEC-8327-17E498C33507"), CoClass(typeof(CVdigIOClass))]
    public interface CVdigIO : _DCVdigIO
    {
    }

    /// <summary>
    /// The control's events as .NET events, one per member of _DCVdigIOEvents.
    /// </summary>
    [ComVisible(false)]
    public interface _DCVdigIOEvents_Event
    {
        event _DCVdigIOEvents_CVCErrorEventHandler CVCError;
        event _DCVdigIOEvents_ImageUpdatedEventHandler ImageUpdated;
        event _DCVdigIOEvents_ListenerEventHandler Listener;
        event _DCVdigIOEvents_TogglerEventHandler Toggler;
    }
}
