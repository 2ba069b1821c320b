using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Evtetix.Cvb.Forms.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evtetix.Cvb.Forms.Tests
{
    /// <summary>A shown form with a 200 x 150 display on it, under Xvfb.</summary>
    internal sealed class DisplayForm : IDisposable
    {
        public readonly Form Form = new Form { ClientSize = new Size(300, 200), StartPosition = FormStartPosition.Manual, Location = new Point(10, 10) };
        public readonly Display Display = new Display { Location = Point.Empty, Size = new Size(200, 150) };

        public DisplayForm(Image image = null)
        {
            Form.Controls.Add(Display);
            Form.Show();
            Ui.Pump();
            if (image != null)
                Display.Image = image;
            Ui.Pump();
        }

        public IntPtr Native => Renderer.DisplayFromWindowStandIn(Display.Handle);

        /// <summary>Delivers the display renderer's update notification (WM_UPDATE) as the renderer posts it.</summary>
        public void Notify(int wParam, IntPtr lParam) => Send(0x507, (IntPtr)wParam, lParam);

        /// <summary>Delivers a window message to the display's window procedure.</summary>
        public void Send(int message, IntPtr wParam, IntPtr lParam)
        {
            var m = Message.Create(Display.Handle, message, wParam, lParam);
            typeof(Display).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(Display, new object[] { m });
        }

        /// <summary>Delivers a block as lParam of the update notification.</summary>
        public void Notify<T>(int wParam, T block) where T : struct
        {
            var ptr = Marshal.AllocHGlobal(Marshal.SizeOf<T>());
            try
            {
                Marshal.StructureToPtr(block, ptr, false);
                Notify(wParam, ptr);
            }
            finally { Marshal.FreeHGlobal(ptr); }
        }

        public void Dispose()
        {
            Form.Dispose();
            Ui.Pump();
        }
    }

    /// <summary>The block that the renderer's mouse-over notifications point to.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct MouseOverData
    {
        public int ID;
        public int DragHandle;
    }

    internal static class Ui
    {
        private static readonly System.Collections.Concurrent.BlockingCollection<Action> work_ = new System.Collections.Concurrent.BlockingCollection<Action>();

        static Ui()
        {
            var thread = new System.Threading.Thread(() =>
            {
                // The first control makes this thread the one that runs posted callbacks.
                new Control().CreateControl();
                foreach (var action in work_.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true, Name = "UI" };
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Runs a test's body on the one UI thread of the tests: Mono's Windows Forms posts every
        /// synchronization-context callback to the thread that made the first control.
        /// </summary>
        public static void Run(Action body)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo error = null;
            using (var done = new System.Threading.ManualResetEventSlim())
            {
                work_.Add(() =>
                {
                    try { body(); }
                    catch (Exception e) { error = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e); }
                    done.Set();
                });
                Assert.True(done.Wait(TimeSpan.FromMinutes(2)), "the UI thread did not finish the test");
            }
            error?.Throw();
        }

        public static void Pump()
        {
            for (var i = 0; i < 5; ++i)
                Application.DoEvents();
        }
    }

    /// <summary>The display renderer stand-in's own entry points, where a user would act with the mouse.</summary>
    internal static class Renderer
    {
        [DllImport("CVCDisp")]
        public static extern IntPtr DisplayFromWindowStandIn(IntPtr window);

        [DllImport("CVCDisp")]
        public static extern IntPtr GetDisplayStatusTextStandIn(IntPtr display);

        [DllImport("CVCDisp")]
        public static extern double GetDisplaySettingStandIn(IntPtr display, [MarshalAs(UnmanagedType.LPStr)] string name);

        [DllImport("CVCDisp")]
        public static extern bool MoveDisplayObjectVertexStandIn(IntPtr display, int id, int index, int x, int y, bool dragging);

        [DllImport("CVCDisp")]
        public static extern bool DisplayObjectPosition(IntPtr display, int id, int index, out int x, out int y);

        [DllImport("CVCDisp")]
        public static extern bool GetDisplayUserObjectNumVertices(IntPtr display, int id, out int count);

        [DllImport("CVCDisp")]
        public static extern bool RemoveDisplayLabel(IntPtr display, int id);

        [DllImport("CVCDisp", CharSet = CharSet.Unicode)]
        public static extern bool AddDisplayLabelW(IntPtr display, string text, bool canDrag, int color, int id, int x, int y);
    }
}
