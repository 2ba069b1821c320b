/*
 * Declares the handler signature for CVCError events: a sender plus the event object.
 */
namespace AxCVGRABBERLib {
    
    
    public delegate void _DCVgrabberEvents_CVCErrorEventHandler(object sender, _DCVgrabberEvents_CVCErrorEvent e);
}
