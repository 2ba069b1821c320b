namespace AxCVGRABBERLib
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Hosts the ActiveX control. When the control is created, the host connects its events to a
    /// multicaster, which raises them here as .NET events with this control as sender.
    /// </summary>
    [AxHost.Clsid("{4fc36257-4b46-11d3-9912-0060082c35e6}")]
    public class AxCVgrabber : AxHost
    {
        private CVGRABBERLib._DCVgrabber ocx;
        private AxCVgrabberEventMulticaster eventMulticaster;
        private ConnectionPointCookie cookie;

        public AxCVgrabber() : base("4fc36257-4b46-11d3-9912-0060082c35e6")
        {
        }
        public event EventHandler ImageUpdated;
        public event _DCVgrabberEvents_CVCErrorEventHandler CVCError;
        public event _DCVgrabberEvents_ImagePropertyChangedEventHandler ImagePropertyChanged;
        public event _DCVgrabberEvents_ImageNotificationEventHandler ImageNotification;
        public event _DCVgrabberEvents_ImageNotificationIntegerEventHandler ImageNotificationInteger;
        public event _DCVgrabberEvents_ImageNotificationFloatEventHandler ImageNotificationFloat;
        public event _DCVgrabberEvents_ImageNotificationStringEventHandler ImageNotificationString;
        public event _DCVgrabberEvents_ImageNotificationBooleanEventHandler ImageNotificationBoolean;

        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxCVgrabberEventMulticaster(this);
                this.cookie = new ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(CVGRABBERLib._DCVgrabberEvents));
            }
            catch (Exception)
            {
            }
        }

        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }

        protected override void AttachInterfaces()
        {
            try
            {
                this.ocx = (CVGRABBERLib._DCVgrabber)this.GetOcx();
            }
            catch (Exception)
            {
            }
        }

        internal void RaiseOnImageUpdated(object sender, EventArgs e)
        {
            this.ImageUpdated?.Invoke(sender, e);
        }

        internal void RaiseOnCVCError(object sender, _DCVgrabberEvents_CVCErrorEvent e)
        {
            this.CVCError?.Invoke(sender, e);
        }

        internal void RaiseOnImagePropertyChanged(object sender, _DCVgrabberEvents_ImagePropertyChangedEvent e)
        {
            this.ImagePropertyChanged?.Invoke(sender, e);
        }

        internal void RaiseOnImageNotification(object sender, _DCVgrabberEvents_ImageNotificationEvent e)
        {
            this.ImageNotification?.Invoke(sender, e);
        }

        internal void RaiseOnImageNotificationInteger(object sender, _DCVgrabberEvents_ImageNotificationIntegerEvent e)
        {
            this.ImageNotificationInteger?.Invoke(sender, e);
        }

        internal void RaiseOnImageNotificationFloat(object sender, _DCVgrabberEvents_ImageNotificationFloatEvent e)
        {
            this.ImageNotificationFloat?.Invoke(sender, e);
        }

        internal void RaiseOnImageNotificationString(object sender, _DCVgrabberEvents_ImageNotificationStringEvent e)
        {
            this.ImageNotificationString?.Invoke(sender, e);
        }

        internal void RaiseOnImageNotificationBoolean(object sender, _DCVgrabberEvents_ImageNotificationBooleanEvent e)
        {
            this.ImageNotificationBoolean?.Invoke(sender, e);
        }
    }

    /// <summary>
    /// A handler may set @continue; the multicaster hands it back to the control.
    /// </summary>
    public class _DCVgrabberEvents_CVCErrorEvent
    {
        public CVGRABBERLib.ErrorCode errorCode;
        public string errorString;
        public bool @continue;

        public _DCVgrabberEvents_CVCErrorEvent(CVGRABBERLib.ErrorCode errorCode, string errorString, bool @continue)
        {
            this.errorCode = errorCode;
            this.errorString = errorString;
            this.@continue = @continue;
        }
    }

    /// <summary>
    /// A handler may set answer; the multicaster hands it back to the control.
    /// </summary>
    public class _DCVgrabberEvents_ImagePropertyChangedEvent
    {
        public CVGRABBERLib.ImagePropertyChangedReason reasonForCall;
        public CVGRABBERLib.ImagePropertyChangedAnswer answer;
        public int reserved1;
        public int reserved2;

        public _DCVgrabberEvents_ImagePropertyChangedEvent(CVGRABBERLib.ImagePropertyChangedReason reasonForCall, CVGRABBERLib.ImagePropertyChangedAnswer answer, int reserved1, int reserved2)
        {
            this.reasonForCall = reasonForCall;
            this.answer = answer;
            this.reserved1 = reserved1;
            this.reserved2 = reserved2;
        }
    }

    /// <summary>
    /// A handler may set result; the multicaster hands it back to the control.
    /// </summary>
    public class _DCVgrabberEvents_ImageNotificationEvent
    {
        public int eventID;
        public int result;

        public _DCVgrabberEvents_ImageNotificationEvent(int eventID, int result)
        {
            this.eventID = eventID;
            this.result = result;
        }
    }

    /// <summary>
    /// A handler may set result; the multicaster hands it back to the control.
    /// </summary>
    public class _DCVgrabberEvents_ImageNotificationIntegerEvent
    {
        public int eventID;
        public long data;
        public int result;

        public _DCVgrabberEvents_ImageNotificationIntegerEvent(int eventID, long data, int result)
        {
            this.eventID = eventID;
            this.data = data;
            this.result = result;
        }
    }

    /// <summary>
    /// A handler may set result; the multicaster hands it back to the control.
    /// </summary>
    public class _DCVgrabberEvents_ImageNotificationFloatEvent
    {
        public int eventID;
        public double data;
        public int result;

        public _DCVgrabberEvents_ImageNotificationFloatEvent(int eventID, double data, int result)
        {
            this.eventID = eventID;
            this.data = data;
            this.result = result;
        }
    }

    /// <summary>
    /// A handler may set result; the multicaster hands it back to the control.
    /// </summary>
    public class _DCVgrabberEvents_ImageNotificationStringEvent
    {
        public int eventID;
        public string data;
        public int result;

        public _DCVgrabberEvents_ImageNotificationStringEvent(int eventID, string data, int result)
        {
            this.eventID = eventID;
            this.data = data;
            this.result = result;
        }
    }

    /// <summary>
    /// A handler may set result; the multicaster hands it back to the control.
    /// </summary>
    public class _DCVgrabberEvents_ImageNotificationBooleanEvent
    {
        public int eventID;
        public bool data;
        public int result;

        public _DCVgrabberEvents_ImageNotificationBooleanEvent(int eventID, bool data, int result)
        {
            this.eventID = eventID;
            this.data = data;
            this.result = result;
        }
    }
}
