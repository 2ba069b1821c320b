/*
 * Wraps a digital I/O ActiveX control for Windows Forms. AttachInterfaces fetches the control's
 * interface into ocx. CreateSink then uses ocx to advise the multicaster on the control's event
 * connection point, and DetachSink unadvises it through the stored cookie. Each Raise method
 * forwards the multicaster's call to the matching public event and does nothing when no handler is
 * attached. Failures in all three AxHost overrides are swallowed, so a failed step leaves its
 * field unset instead of stopping the control.
 */
namespace AxCVDIGIOLib
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Hosts the ActiveX control. When the control is created, the host connects its events to a
    /// multicaster, which raises them here as .NET events with this control as sender.
    /// </summary>
    [AxHost.Clsid("{110b9f39-00c2-4263-a31c-da0dc18db9b0}")]
    public class AxCVdigIO : AxHost
    {
        /// <summary>
        /// Stays null until AttachInterfaces succeeds; CreateSink hands it to the connection point.
        /// </summary>
        private CVDIGIOLib._DCVdigIO ocx;
        private AxCVdigIOEventMulticaster eventMulticaster;
        /// <summary>
        /// Set only when CreateSink's advise succeeds; DetachSink needs it to disconnect.
        /// </summary>
        private ConnectionPointCookie cookie;

        public AxCVdigIO() : base("110b9f39-00c2-4263-a31c-da0dc18db9b0")
        {
        }
        public event _DCVdigIOEvents_CVCErrorEventHandler CVCError;
        public event EventHandler ImageUpdated;
        public event _DCVdigIOEvents_ListenerEventHandler Listener;
        public event _DCVdigIOEvents_TogglerEventHandler Toggler;

        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxCVdigIOEventMulticaster(this);
                // The cookie is built on ocx, so AttachInterfaces must have run first; if this
                // throws, the catch absorbs it and cookie stays unset.
                this.cookie = new ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(CVDIGIOLib._DCVdigIOEvents));
            }
            catch (Exception)
            {
            }
        }

        protected override void DetachSink()
        {
            try
            {
                // When cookie was never set, this throws NullReferenceException, which the catch
                // absorbs.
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
                // If the created object does not implement _DCVdigIO, the cast throws and ocx
                // stays null.
                this.ocx = (CVDIGIOLib._DCVdigIO)this.GetOcx();
            }
            catch (Exception)
            {
            }
        }

        internal void RaiseOnCVCError(object sender, _DCVdigIOEvents_CVCErrorEvent e)
        {
            // Handlers run in subscription order on the same e, so a later handler sees an earlier
            // one's @continue and can overwrite it.
            this.CVCError?.Invoke(sender, e);
        }

        internal void RaiseOnImageUpdated(object sender, EventArgs e)
        {
            this.ImageUpdated?.Invoke(sender, e);
        }

        internal void RaiseOnListener(object sender, _DCVdigIOEvents_ListenerEvent e)
        {
            this.Listener?.Invoke(sender, e);
        }

        internal void RaiseOnToggler(object sender, _DCVdigIOEvents_TogglerEvent e)
        {
            this.Toggler?.Invoke(sender, e);
        }
    }

    /// <summary>
    /// A handler may set @continue; the multicaster hands it back to the control.
    /// </summary>
    public class _DCVdigIOEvents_CVCErrorEvent
    {
        public CVDIGIOLib.ErrorCode errorCode;
        public string errorString;
        public bool @continue;

        public _DCVdigIOEvents_CVCErrorEvent(CVDIGIOLib.ErrorCode errorCode, string errorString, bool @continue)
        {
            this.errorCode = errorCode;
            this.errorString = errorString;
            this.@continue = @continue;
        }
    }

    /// <summary>
    /// listener is the handle that the listener create call returned.
    /// </summary>
    public class _DCVdigIOEvents_ListenerEvent
    {
        public long listener;
        public int port;
        public CVDIGIOLib.State value;

        public _DCVdigIOEvents_ListenerEvent(long listener, int port, CVDIGIOLib.State value)
        {
            this.listener = listener;
            this.port = port;
            this.value = value;
        }
    }

    /// <summary>
    /// toggler is the handle that BitTogglerCreate returned.
    /// </summary>
    public class _DCVdigIOEvents_TogglerEvent
    {
        /// <summary>
        /// Listener reports its value as a CVDIGIOLib.State, while Toggler reports a plain int.
        /// </summary>
        public long toggler;
        public int port;
        public int value;

        public _DCVdigIOEvents_TogglerEvent(long toggler, int port, int value)
        {
            this.toggler = toggler;
            this.port = port;
            this.value = value;
        }
    }

    public delegate void _DCVdigIOEvents_CVCErrorEventHandler(object sender, _DCVdigIOEvents_CVCErrorEvent e);

    public delegate void _DCVdigIOEvents_ListenerEventHandler(object sender, _DCVdigIOEvents_ListenerEvent e);

    public delegate void _DCVdigIOEvents_TogglerEventHandler(object sender, _DCVdigIOEvents_TogglerEvent e);
}
