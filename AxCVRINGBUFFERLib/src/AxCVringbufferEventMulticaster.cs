/*
 * Receives the COM control's event callbacks and re-raises each one through the owning
 * AxCVringbuffer, passing that wrapper as the sender.
 */
namespace AxCVRINGBUFFERLib {
    using System;
    
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxCVringbufferEventMulticaster : CVRINGBUFFERLib._DCVringbufferEvents {
        
        private AxCVringbuffer parent;
        
        /// <summary>
        /// Each callback dereferences parent, so a null parent throws on the first event.
        /// </summary>
        public AxCVringbufferEventMulticaster(AxCVringbuffer parent) {
            this.parent = parent;
        }
        
        public virtual void CVCError(CVRINGBUFFERLib.ErrorCode errorCode, string errorString, ref bool @continue) {
            _DCVringbufferEvents_CVCErrorEvent e = new _DCVringbufferEvents_CVCErrorEvent(errorCode, errorString, @continue);
            parent.RaiseOnCVCError(parent,e);
            // Handlers may change the flag on the event args, so copying it back lets their
            // decision reach the COM caller through the ref parameter.
            @continue = e.@continue;
        }
        
        public virtual void ImageUpdated() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnImageUpdated(parent,e);
        }
    }
}
