/*
 * Declares the handler signature for image property changes: a sender plus the event object.
 */
namespace AxCVGRABBERLib {
    
    
    public delegate void _DCVgrabberEvents_ImagePropertyChangedEventHandler(object sender, _DCVgrabberEvents_ImagePropertyChangedEvent e);
}
