using System;
using System.Runtime.InteropServices;

namespace CVGRABBERLib
{
	/// <summary>
	/// The events of _DCVgrabberEvents_Event, each routed to its add_/remove_ method, and the
	/// release of every sink that is still advised.
	/// </summary>
	internal sealed partial class _DCVgrabberEvents_EventProvider
	{
		event _DCVgrabberEvents_ImageUpdatedEventHandler _DCVgrabberEvents_Event.ImageUpdated { add { add_ImageUpdated(value); } remove { remove_ImageUpdated(value); } }
		event _DCVgrabberEvents_CVCErrorEventHandler _DCVgrabberEvents_Event.CVCError { add { add_CVCError(value); } remove { remove_CVCError(value); } }
		event _DCVgrabberEvents_ImagePropertyChangedEventHandler _DCVgrabberEvents_Event.ImagePropertyChanged { add { add_ImagePropertyChanged(value); } remove { remove_ImagePropertyChanged(value); } }
		event _DCVgrabberEvents_ImageNotificationEventHandler _DCVgrabberEvents_Event.ImageNotification { add { add_ImageNotification(value); } remove { remove_ImageNotification(value); } }
		event _DCVgrabberEvents_ImageNotificationIntegerEventHandler _DCVgrabberEvents_Event.ImageNotificationInteger { add { add_ImageNotificationInteger(value); } remove { remove_ImageNotificationInteger(value); } }
		event _DCVgrabberEvents_ImageNotificationFloatEventHandler _DCVgrabberEvents_Event.ImageNotificationFloat { add { add_ImageNotificationFloat(value); } remove { remove_ImageNotificationFloat(value); } }
		event _DCVgrabberEvents_ImageNotificationStringEventHandler _DCVgrabberEvents_Event.ImageNotificationString { add { add_ImageNotificationString(value); } remove { remove_ImageNotificationString(value); } }
		event _DCVgrabberEvents_ImageNotificationBooleanEventHandler _DCVgrabberEvents_Event.ImageNotificationBoolean { add { add_ImageNotificationBoolean(value); } remove { remove_ImageNotificationBoolean(value); } }

		/// <summary>
		/// Unadvises every sink and releases the connection point. Dispose calls it; a failure to
		/// release is ignored, as nothing is left to use the connection afterwards.
		/// </summary>
		private new void Finalize()
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
					return;
				try
				{
					foreach (_DCVgrabberEvents_SinkHelper helper in this.m_aEventSinkHelpers)
						this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
					Marshal.ReleaseComObject(this.m_ConnectionPoint);
				}
				catch (Exception)
				{
				}
				this.m_ConnectionPoint = null;
				this.m_aEventSinkHelpers = null;
			}
		}
	}
}
