// Stand-in for the connection points of an ActiveX control (grabber, digital I/O, ring buffer):
// these controls are devices and there is no COM here. The container keeps one connection point
// per event interface; each keeps the sinks advised to it, and the control's events are fired by
// calling the event interface on every sink.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;

namespace ComStandIns
{
    public sealed class ConnectionPointContainer : IConnectionPointContainer
    {
        private readonly Dictionary<Guid, ConnectionPoint> points_ = new Dictionary<Guid, ConnectionPoint>();

        /// <summary>The control offers events through the given dispatch interfaces.</summary>
        public ConnectionPointContainer(params Type[] eventInterfaces)
        {
            foreach (var type in eventInterfaces)
                points_[type.GUID] = new ConnectionPoint(this, type.GUID);
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotImplementedException();

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (!points_.TryGetValue(riid, out var point))
                throw new ArgumentException("no connection point for " + riid);
            ppCP = point;
        }

        public ConnectionPoint this[Type eventInterface] => points_[eventInterface.GUID];

        /// <summary>Fires one of the control's events: calls <paramref name="raise"/> on every advised sink.</summary>
        public void Fire<TEvents>(Action<TEvents> raise)
        {
            foreach (var sink in this[typeof(TEvents)].Sinks.Cast<TEvents>().ToList())
                raise(sink);
        }
    }

    public sealed class ConnectionPoint : IConnectionPoint
    {
        private readonly IConnectionPointContainer container_;
        private readonly Guid iid_;
        private readonly Dictionary<int, object> sinks_ = new Dictionary<int, object>();
        private int nextCookie_ = 1;

        internal ConnectionPoint(IConnectionPointContainer container, Guid iid)
        {
            container_ = container;
            iid_ = iid;
        }

        public IEnumerable<object> Sinks => sinks_.OrderBy(s => s.Key).Select(s => s.Value);

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            pdwCookie = nextCookie_++;
            sinks_.Add(pdwCookie, pUnkSink);
        }

        public void Unadvise(int dwCookie)
        {
            if (!sinks_.Remove(dwCookie))
                throw new ArgumentException("no sink advised with cookie " + dwCookie);
        }

        public void GetConnectionInterface(out Guid pIID) => pIID = iid_;

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => ppCPC = container_;

        public void EnumConnections(out IEnumConnections ppEnum) => throw new NotImplementedException();
    }
}
