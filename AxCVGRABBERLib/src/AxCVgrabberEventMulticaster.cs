/*
 * Receives callbacks on the _DCVgrabberEvents interface and forwards each one to the AxCVgrabber
 * given to the constructor. Each method wraps its arguments in an event object and calls the
 * parent's matching RaiseOn method, passing the parent as sender. Where a callback has a ref
 * parameter, the method copies the event object's field back into it afterwards. The parent
 * reference is the only state.
 */
namespace AxCVGRABBERLib
{
	using System;
	using System.Runtime.InteropServices;
	

	/// <summary>
	/// With no generated class interface, COM reaches this object only through the interfaces it
	/// implements, here the event interface.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class AxCVgrabberEventMulticaster : CVGRABBERLib._DCVgrabberEvents
	{
		public AxCVgrabberEventMulticaster(AxCVgrabber parent)
		{
			this.parent= parent;
		}

		/// <summary>
		/// Set once in the constructor; every callback dereferences it, so a null parent fails on
		/// the first event.
		/// </summary>
		AxCVgrabber parent;

        public virtual void ImageUpdated()
        {
			  // ImageUpdated carries no data, so an empty EventArgs is passed.
			  EventArgs e = new EventArgs();
              parent.RaiseOnImageUpdated(parent, e);
        }

        public virtual void CVCError(CVGRABBERLib.ErrorCode errorCode, string errorString, ref bool @continue)
        {
                _DCVgrabberEvents_CVCErrorEvent e = new _DCVgrabberEvents_CVCErrorEvent(errorCode, errorString, @continue);
                parent.RaiseOnCVCError(parent, e);
                // Copied back after RaiseOnCVCError returns, so a change to e.@continue reaches
                // the caller through the ref parameter.
                @continue = e.@continue;
            
        }

        public virtual void ImagePropertyChanged(CVGRABBERLib.ImagePropertyChangedReason reasonForCall, ref CVGRABBERLib.ImagePropertyChangedAnswer answer, int reserved1, int reserved2)
        {
                _DCVgrabberEvents_ImagePropertyChangedEvent e = new _DCVgrabberEvents_ImagePropertyChangedEvent(reasonForCall, answer, reserved1, reserved2);
                parent.RaiseOnImagePropertyChanged(parent, e);
                // answer returns the same way; both reserved values are passed on unchanged.
                answer = e.answer;
        }

        public virtual void ImageNotification(int eventID, ref int result)
        {
                _DCVgrabberEvents_ImageNotificationEvent e = new _DCVgrabberEvents_ImageNotificationEvent(eventID, result);
                parent.RaiseOnImageNotification(parent, e);
                // Each notification method passes result in and copies e.result back, letting a
                // handler set the returned code.
                result = e.result;
        }

        public virtual void ImageNotificationInteger(int eventID, long data, ref int result)
        {
                _DCVgrabberEvents_ImageNotificationIntegerEvent e = new _DCVgrabberEvents_ImageNotificationIntegerEvent(eventID, data, result);
                parent.RaiseOnImageNotificationInteger(parent, e);
                result = e.result;
        }

        public virtual void ImageNotificationFloat(int eventID, double data, ref int result)
        {
                _DCVgrabberEvents_ImageNotificationFloatEvent e = new _DCVgrabberEvents_ImageNotificationFloatEvent(eventID, data, result);
                parent.RaiseOnImageNotificationFloat(parent, e);
                result = e.result;
        }

        public virtual void ImageNotificationString(int eventID, string data, ref int result)
        {
                _DCVgrabberEvents_ImageNotificationStringEvent e = new _DCVgrabberEvents_ImageNotificationStringEvent(eventID, data, result);
                parent.RaiseOnImageNotificationString(parent, e);
                result = e.result;
        }

        public virtual void ImageNotificationBoolean(int eventID, bool data, ref int result)
        {
                _DCVgrabberEvents_ImageNotificationBooleanEvent e = new _DCVgrabberEvents_ImageNotificationBooleanEvent(eventID, data, result);
                parent.RaiseOnImageNotificationBoolean(parent, e);
                result = e.result;
        }
    }
}
