/*
 * Tests StreamHandler's delivery of images from an IndexedStream of temporary bitmap files, its
 * sync and async image and error events, and the rules on when it may be started or changed. Each
 * test runs inside Ui.Run and pumps messages with PumpUntil or PumpFor, so handlers queued back to
 * that thread get to run. After the expected events arrive, the tests pump a while longer before
 * asserting, so late events would be caught. Files gives each bitmap a width of 4 plus its index,
 * so the events show which frame arrived.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Evtetix.Cvb.Driver;
using Evtetix.Cvb.Forms.Components;
using Xunit;

namespace Evtetix.Cvb.Forms.Tests
{
    public class StreamHandlerTests
    {
        /// <summary>
        /// Pumps Windows messages every 5 ms until done returns true or the time runs out. On
        /// time-out it returns silently and leaves the failure to the assertions.
        /// </summary>
        private static void PumpUntil(Func<bool> done, int milliseconds = 5000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Pumps for the whole time and is used to check whether more events still arrive.
        /// </summary>
        private static void PumpFor(int milliseconds) => PumpUntil(() => false, milliseconds);

        /// <summary>
        /// Writes count bitmaps, 3 pixels high, under unique names in the temp folder. For a count
        /// of 3 the widths are 4, 5 and 6.
        /// </summary>
        private static string[] Files(int count)
        {
            return Enumerable.Range(0, count).Select(i =>
            {
                var file = Path.Combine(Path.GetTempPath(), $"stream-{Guid.NewGuid()}.bmp");
                using (var bmp = new Bitmap(4 + i, 3))
                    bmp.Save(file);
                return file;
            }).ToArray();
        }

        /// <summary>
        /// Frames 5 ms apart keep the tests short.
        /// </summary>
        private static IndexedStream Stream(params string[] files) => new IndexedStream(files) { FrameInterval = TimeSpan.FromMilliseconds(5) };

        [Fact]
        public void ImagesArriveOnTheUiThreadSyncThenAsyncAndStopEndsDelivery()
        {
            Ui.Run(() =>
            {
                var ui = Thread.CurrentThread.ManagedThreadId;
                var events = new List<string>();
                var handler = new StreamHandler { Stream = Stream(Files(3)), LoopIndexedStreams = false };
                // Each entry records the image width and whether the handler ran on the UI thread.
                handler.NewImage += (s, e) => events.Add($"sync {e.Image.Width} {Thread.CurrentThread.ManagedThreadId == ui}");
                handler.NewImageAsync += (s, e) =>
                {
                    events.Add($"async {e.Image.Width} {Thread.CurrentThread.ManagedThreadId == ui}");
                    return Task.CompletedTask;
                };
                handler.Start();
                PumpUntil(() => events.Count == 6);
                PumpFor(100);
                // With looping off, the three frames arrive once each, in file order. For every
                // frame the sync event comes before the async one, and all run on the UI thread.
                Assert.Equal(new[] { "sync 4 True", "async 4 True", "sync 5 True", "async 5 True", "sync 6 True", "async 6 True" }, events);
                // A stream that has played out leaves the handler inactive, so Start plays it again.
                events.Clear();
                handler.Start();
                PumpUntil(() => events.Count == 6);
                PumpFor(100);
                Assert.Equal(6, events.Count);

                handler.Stop();
                events.Clear();
                handler.LoopIndexedStreams = true;
                // An async handler that resumes on the UI context after an await gets to do so.
                var resumed = 0;
                handler.NewImageAsync += async (s, e) =>
                {
                    await Task.Yield();
                    ++resumed;
                };
                handler.Start();
                // Eight events means at least four frames from three files, so the stream has
                // looped.
                PumpUntil(() => events.Count >= 8 && resumed > 0);
                handler.Stop();
                PumpFor(50);
                // After Stop and a 50 ms pump, the count must stay the same for another 100 ms.
                var count = events.Count;
                PumpFor(100);
                Assert.Equal(count, events.Count);
                Assert.True(count >= 8);
                Assert.True(resumed > 0);
            });
        }

        [Fact]
        public void ErrorsReachBothErrorEventsAndAThrowingHandlerStopsItsRound()
        {
            Ui.Run(() =>
            {
                var events = new List<string>();
                var files = Files(1);
                // One good file and one missing file, with looping off, so each is tried once.
                var handler = new StreamHandler { Stream = Stream(files[0], "missing.bmp"), LoopIndexedStreams = false };
                handler.Error += (s, e) => events.Add("error " + e.Error.GetType().Name);
                handler.ErrorAsync += (s, e) =>
                {
                    events.Add("async error");
                    return Task.CompletedTask;
                };
                // The throwing sync handler sends the good frame to Error as InvalidDataException
                // and to ErrorAsync. The async image handler never runs for that frame, as the
                // list below shows.
                handler.NewImage += (s, e) => throw new InvalidDataException();
                handler.NewImageAsync += (s, e) =>
                {
                    events.Add("async image");
                    return Task.CompletedTask;
                };
                handler.Start();
                PumpUntil(() => events.Count == 4);
                PumpFor(100);
                // The missing file then gives an ArgumentException on both error events.
                Assert.Equal(new[] { "error InvalidDataException", "async error", "error ArgumentException", "async error" }, events);
            });
        }

        [Fact]
        public void HandlerRefusesWhatItCannotDo()
        {
            Ui.Run(() =>
            {
                var handler = new StreamHandler();
                // Start without a stream is refused. While the handler runs, a second Start and
                // any change to Stream or LoopIndexedStreams are refused; after Dispose, both can
                // be set again.
                Assert.Throws<InvalidOperationException>(() => handler.Start());
                handler.Stream = Stream(Files(1));
                handler.Start();
                Assert.Throws<InvalidOperationException>(() => handler.Start());
                Assert.Throws<InvalidOperationException>(() => handler.Stream = Stream());
                Assert.Throws<InvalidOperationException>(() => handler.LoopIndexedStreams = false);
                handler.Dispose();
                handler.Stream = null;
                handler.LoopIndexedStreams = false;
            });
        }
    }
}
