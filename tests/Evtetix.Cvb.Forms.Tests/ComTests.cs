/*
 * These tests check that each ActiveX wrapper raises its .NET events when its event multicaster is
 * called as the COM control would call it, with the wrapper itself as sender. They also check that
 * answers written by handlers into by-ref parameters are copied back to the caller, while a
 * wrapper with no handler leaves those values as they were. The last test uses a
 * ConnectionPointContainer, which plays the control. It builds the event provider that the
 * grabber's event interface names and checks three things: one sink is advised for each handler
 * added, fired calls reach the right handlers, and sinks are removed when handlers are removed or
 * the provider is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using AxCVDIGIOLib;
using AxCVGRABBERLib;
using AxCVRINGBUFFERLib;
using ComStandIns;
using CVGRABBERLib;
using Xunit;

namespace Evtetix.Cvb.Forms.Tests
{
    public class ComTests
    {
        [Fact]
        public void GrabberControlRelaysEveryEventAndCopiesTheAnswersBack()
        {
            Ui.Run(() =>
            {
                using (var ax = new AxCVgrabber())
                {
                    var raised = new List<string>();
                    // Every handler reports through Seen, which checks that the sender is the
                    // wrapper itself and records a tag, so one list shows both which events were
                    // raised and in what order.
                    void Seen(object sender, string what)
                    {
                        Assert.Same(ax, sender);
                        raised.Add(what);
                    }
                    ax.ImageUpdated += (s, e) => Seen(s, "updated");
                    // Each handler writes a different answer (false, CANCEL, 1 to 5) so that every
                    // value found afterwards can only have come from its own handler, not from a
                    // default.
                    ax.CVCError += (s, e) => { Seen(s, e.errorString); e.@continue = false; };
                    ax.ImagePropertyChanged += (s, e) => { Seen(s, e.reasonForCall.ToString()); e.answer = ImagePropertyChangedAnswer.IMAGEPROPCHANGE_ANSWER_CANCEL; };
                    ax.ImageNotification += (s, e) => { Seen(s, "n" + e.eventID); e.result = 1; };
                    ax.ImageNotificationInteger += (s, e) => { Seen(s, "i" + e.data); e.result = 2; };
                    ax.ImageNotificationFloat += (s, e) => { Seen(s, "f" + e.data); e.result = 3; };
                    ax.ImageNotificationString += (s, e) => { Seen(s, "s" + e.data); e.result = 4; };
                    ax.ImageNotificationBoolean += (s, e) => { Seen(s, "b" + e.data); e.result = 5; };

                    // Calling the multicaster's methods directly stands for the control firing its
                    // events; the multicaster relays each call to the matching event on ax.
                    var control = new AxCVgrabberEventMulticaster(ax);
                    control.ImageUpdated();
                    var go = true;
                    control.CVCError(CVGRABBERLib.ErrorCode.CVC_E_ERROR, "failed", ref go);
                    var answer = ImagePropertyChangedAnswer.IMAGEPROPCHANGE_ANSWER_OK;
                    control.ImagePropertyChanged(ImagePropertyChangedReason.IMAGEPROPCHANGE_REASON_NEW_IMAGESIZE, ref answer, 0, 0);
                    // The five results start at zero and each call gets its own slot by reference,
                    // so the later check of 1 to 5 shows each handler's answer reached its own
                    // caller.
                    var results = new int[5];
                    control.ImageNotification(7, ref results[0]);
                    // 1L << 40 is 1099511627776, outside the int range, so the expected
                    // "i1099511627776" shows the 64-bit value passes through whole.
                    control.ImageNotificationInteger(1, 1L << 40, ref results[1]);
                    control.ImageNotificationFloat(1, 0.5, ref results[2]);
                    control.ImageNotificationString(1, "x", ref results[3]);
                    control.ImageNotificationBoolean(1, true, ref results[4]);

                    Assert.Equal(new[] { "updated", "failed", "IMAGEPROPCHANGE_REASON_NEW_IMAGESIZE", "n7", "i1099511627776", "f0.5", "sx", "bTrue" }, raised);
                    Assert.False(go);
                    Assert.Equal(ImagePropertyChangedAnswer.IMAGEPROPCHANGE_ANSWER_CANCEL, answer);
                    Assert.Equal(new[] { 1, 2, 3, 4, 5 }, results);

                    // Without a handler the control's own value comes back unchanged.
                    var quiet = new AxCVgrabberEventMulticaster(new AxCVgrabber());
                    // go was set to false by the first wrapper's handler and is reset here, so the
                    // check below reflects only the wrapper that has no handlers.
                    go = true;
                    quiet.CVCError(CVGRABBERLib.ErrorCode.CVC_E_ERROR, "failed", ref go);
                    Assert.True(go);
                }
            });
        }

        [Fact]
        public void DigitalIoAndRingBufferControlsRelayTheirEvents()
        {
            Ui.Run(() =>
            {
                using (var io = new AxCVdigIO())
                using (var ring = new AxCVringbuffer())
                {
                    var raised = new List<string>();
                    // Each CVCError handler checks that its own control is the sender and clears
                    // continue, so the two answers in go can be checked separately.
                    io.CVCError += (s, e) => { Assert.Same(io, s); raised.Add(e.errorString); e.@continue = false; };
                    io.ImageUpdated += (s, e) => raised.Add("io updated");
                    io.Listener += (s, e) => raised.Add($"listener {e.listener} {e.port} {e.value}");
                    io.Toggler += (s, e) => raised.Add($"toggler {e.toggler} {e.port} {e.value}");
                    ring.CVCError += (s, e) => { Assert.Same(ring, s); raised.Add(e.errorString); e.@continue = false; };
                    ring.ImageUpdated += (s, e) => raised.Add("ring updated");

                    var ioEvents = new AxCVdigIOEventMulticaster(io);
                    // One flag per control, both starting true; the expected { false, false }
                    // shows that each wrapper copied its handler's answer into its own slot.
                    var go = new[] { true, true };
                    ioEvents.CVCError(CVDIGIOLib.ErrorCode.CVC_E_ERROR, "io failed", ref go[0]);
                    ioEvents.ImageUpdated();
                    ioEvents.Listener(3, 1, CVDIGIOLib.State.HI);
                    ioEvents.Toggler(4, 2, 1);
                    var ringEvents = new AxCVringbufferEventMulticaster(ring);
                    ringEvents.CVCError(CVRINGBUFFERLib.ErrorCode.CVC_E_ERROR, "ring failed", ref go[1]);
                    ringEvents.ImageUpdated();

                    Assert.Equal(new[] { "io failed", "io updated", "listener 3 1 HI", "toggler 4 2 1", "ring failed", "ring updated" }, raised);
                    Assert.Equal(new[] { false, false }, go);
                }
            });
        }

        private static _DCVgrabberEvents_Event Provider(ConnectionPointContainer control)
        {
            // The runtime makes the event provider that the event interface names.
            var provider = typeof(_DCVgrabberEvents_Event).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider;
            // The binding flags include NonPublic so that the provider's constructor is found even
            // if it isn't public. The container is passed as the only constructor argument.
            return (_DCVgrabberEvents_Event)Activator.CreateInstance(provider, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { control }, null);
        }

        [Fact]
        public void EventProviderAdvisesASinkPerHandlerAndForwardsTheControlsEvents()
        {
            // The container exposes a single connection point for _DCVgrabberEvents; sinks is that
            // point, and its Sinks lists whatever the provider has advised.
            var control = new ConnectionPointContainer(typeof(_DCVgrabberEvents));
            var sinks = control[typeof(_DCVgrabberEvents)];
            var provider = Provider(control);
            var raised = new List<string>();
            _DCVgrabberEvents_ImageUpdatedEventHandler updated = () => raised.Add("updated");
            provider.ImageUpdated += updated;
            provider.CVCError += (ErrorCode code, string text, ref bool go) => { raised.Add(text); go = false; };
            provider.ImageNotificationString += (int id, string data, ref int result) => result = data.Length;
            // Three handlers for three different events give three sinks, so the provider advises
            // one sink for each handler, not one for all of them.
            Assert.Equal(3, sinks.Sinks.Count());

            control.Fire<_DCVgrabberEvents>(s => s.ImageUpdated());
            var answers = new List<object>();
            // Each Fire call runs against every advised sink. CVCError therefore yields true,
            // false, true: only the CVCError sink changes go, and it is the second one added.
            // ImageNotificationString then yields 0, 0, 4, with 4 being the length of "four".
            control.Fire<_DCVgrabberEvents>(s => { var go = true; s.CVCError(ErrorCode.CVC_E_ERROR, "failed", ref go); answers.Add(go); });
            control.Fire<_DCVgrabberEvents>(s => { var result = 0; s.ImageNotificationString(1, "four", ref result); answers.Add(result); });
            Assert.Equal(new[] { "updated", "failed" }, raised);
            // Sinks of other events leave the by-ref value alone.
            Assert.Equal(new object[] { true, false, true, 0, 0, 4 }, answers);

            // Removing the same delegate instance unadvises its sink, leaving two. Firing
            // ImageUpdated again adds nothing, so raised keeps its two entries.
            provider.ImageUpdated -= updated;
            Assert.Equal(2, sinks.Sinks.Count());
            control.Fire<_DCVgrabberEvents>(s => s.ImageUpdated());
            Assert.Equal(2, raised.Count);

            ((IDisposable)provider).Dispose();
            // Disposing the provider unadvises every sink it still holds.
            Assert.Empty(sinks.Sinks);
        }
    }
}
