/*
 * Declares the handler signature for Float image notifications: a sender plus the event object.
 */
namespace AxCVGRABBERLib {
    
    
    public delegate void _DCVgrabberEvents_ImageNotificationFloatEventHandler(object sender, _DCVgrabberEvents_ImageNotificationFloatEvent e);
}
