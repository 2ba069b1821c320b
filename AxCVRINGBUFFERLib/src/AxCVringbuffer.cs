namespace AxCVRINGBUFFERLib
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Hosts the ActiveX control (the class id is this library's own: no type library names one).
    /// When the control is created, the host connects its events to a
    /// multicaster, which raises them here as .NET events with this control as sender.
    /// </summary>
    [AxHost.Clsid("{9c1e2f5a-7d43-4b8e-a6f0-3e5b2c7d9a41}")]
    public class AxCVringbuffer : AxHost
    {
        private object ocx;
        private AxCVringbufferEventMulticaster eventMulticaster;
        private ConnectionPointCookie cookie;

        public AxCVringbuffer() : base("9c1e2f5a-7d43-4b8e-a6f0-3e5b2c7d9a41")
        {
        }
        public event _DCVringbufferEvents_CVCErrorEventHandler CVCError;
        public event EventHandler ImageUpdated;

        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxCVringbufferEventMulticaster(this);
                this.cookie = new ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(CVRINGBUFFERLib._DCVringbufferEvents));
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
                this.ocx = this.GetOcx();
            }
            catch (Exception)
            {
            }
        }

        internal void RaiseOnCVCError(object sender, _DCVringbufferEvents_CVCErrorEvent e)
        {
            this.CVCError?.Invoke(sender, e);
        }

        internal void RaiseOnImageUpdated(object sender, EventArgs e)
        {
            this.ImageUpdated?.Invoke(sender, e);
        }
    }

    /// <summary>
    /// A handler may set @continue; the multicaster hands it back to the control.
    /// </summary>
    public class _DCVringbufferEvents_CVCErrorEvent
    {
        public CVRINGBUFFERLib.ErrorCode errorCode;
        public string errorString;
        public bool @continue;

        public _DCVringbufferEvents_CVCErrorEvent(CVRINGBUFFERLib.ErrorCode errorCode, string errorString, bool @continue)
        {
            this.errorCode = errorCode;
            this.errorString = errorString;
            this.@continue = @continue;
        }
    }

    public delegate void _DCVringbufferEvents_CVCErrorEventHandler(object sender, _DCVringbufferEvents_CVCErrorEvent e);
}
