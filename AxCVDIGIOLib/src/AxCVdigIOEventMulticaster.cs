/*
 * Forwards the COM control's event callbacks to the owning AxCVdigIO wrapper, packing each
 * callback's arguments into an event-args object before calling the matching Raise method. The
 * error callback reads the continue flag back after handlers run.
 */
namespace AxCVDIGIOLib {
    using System;
    using System.Runtime.InteropServices;
    
    [ClassInterface(ClassInterfaceType.None)]
    public class AxCVdigIOEventMulticaster : CVDIGIOLib._DCVdigIOEvents {
        
        /// <summary>
        /// The wrapper that raises every forwarded event; it is also passed as the sender.
        /// </summary>
        private AxCVdigIO parent;
        
        public AxCVdigIOEventMulticaster(AxCVdigIO parent) {
            this.parent = parent;
        }

        public virtual void CVCError(CVDIGIOLib.ErrorCode errorCode, string errorString, ref bool @continue) {
            _DCVdigIOEvents_CVCErrorEvent e = new _DCVdigIOEvents_CVCErrorEvent(errorCode, errorString, @continue);
            parent.RaiseOnCVCError(parent, e);
            // Copies the flag handlers may have changed back into the by-ref parameter; otherwise
            // handler decisions would not reach the caller.
            @continue = e.@continue;
        }
        
        public virtual void ImageUpdated() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnImageUpdated(parent, e);
        }
        
        public virtual void Listener(long listener, int port, CVDIGIOLib.State value) {
            _DCVdigIOEvents_ListenerEvent e = new _DCVdigIOEvents_ListenerEvent(listener, port, value);
            parent.RaiseOnListener(parent, e);
        }
        
        public virtual void Toggler(long toggler, int port, int value) {
            _DCVdigIOEvents_TogglerEvent e = new _DCVdigIOEvents_TogglerEvent(toggler, port, value);
            parent.RaiseOnToggler(parent, e);
        }
    }
}
