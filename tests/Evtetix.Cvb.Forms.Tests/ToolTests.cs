/*
 * These tests check user overlays and visual tools on a display. Each test body runs on the UI
 * thread through Ui.Run, inside a shown DisplayForm. A user's drag is played through the display
 * renderer's vertex move, and a mouse event is played by delivering the display's update
 * notification with a code in wParam. Assertions then read the tool's vertices, the renderer's own
 * state, recorded Paint data, raised events or screen pixels. An overlay must be on the display
 * before it is dragged or notified, and each drag ends with a refresh and a message pump so that
 * painting has happened before the checks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Evtetix.Cvb.Forms.Overlays;
using Evtetix.Cvb.Forms.VisualTools;
using Xunit;

namespace Evtetix.Cvb.Forms.Tests
{
    public class ToolTests
    {
        /// <summary>
        /// A minimal tool whose result is its current rectangle; the paint test expects its outline
        /// in red and its handles in yellow.
        /// </summary>
        private class RectTool : VisualRectToolBase<Rect>
        {
            public RectTool(Rect rect) : base("rect", true, false, rect, Color.Yellow, Color.Red) { }
            protected override Rect OnExecute() => Rect;
        }

        private class LineTool : VisualLineToolBase<Point>
        {
            /// <summary>
            /// The line runs from (10,10) to (40,30), and the result is the end point after any
            /// drag.
            /// </summary>
            public LineTool() : base("line", true, false, new Point(10, 10), new Point(40, 30), Color.Yellow, Color.Yellow, Color.Red) { }
            protected override Point OnExecute() => EndPoint;
        }

        private class AreaTool : VisualArea2DToolBase<Area2D>
        {
            /// <summary>
            /// Area is a static field, so it is already set when an instance is made, even though
            /// it is declared further down.
            /// </summary>
            public AreaTool() : base("area", true, false, Area, Color.Red, Color.Yellow) { }
            protected override Area2D OnExecute() => Area2D;
        }

        private class ClassicTool : VisualArea2DClassicToolBase<Area2D>
        {
            public ClassicTool() : base("classic", true, false, Area, Color.Red) { }
            protected override Area2D OnExecute() => Area2D;
        }

        /// <summary>
        /// Origin (10,10), a first axis point 20 to the right and a second axis point 10 below; the
        /// classic tool's tests trace their expected corners from these lengths.
        /// </summary>
        private static readonly Area2D Area = new Area2D(new Point2Dd(10, 10), new Point2Dd(30, 10), new Point2Dd(10, 20));

        /// <summary>What a user's drag does: the renderer moves the vertex and the display repaints.</summary>
        private static void Drag(DisplayForm f, int index, Point to, bool dragging)
        {
            // Index 0 is the first overlay on the display. The refresh and pump let Paint handlers
            // run before the caller reads what they recorded.
            Assert.True(Renderer.MoveDisplayObjectVertexStandIn(f.Native, 0, index, to.X, to.Y, dragging));
            f.Display.Refresh();
            Ui.Pump();
        }

        /// <summary>
        /// Reads what the screen actually shows at a client point, so the form must be shown and
        /// not covered.
        /// </summary>
        private static Color ScreenPixel(DisplayForm f, Point client)
        {
            using (var bmp = new Bitmap(1, 1))
            {
                using (var g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(f.Display.PointToScreen(client), Point.Empty, new Size(1, 1));
                return bmp.GetPixel(0, 0);
            }
        }

        [Fact]
        public void UserOverlayPaintsWithItsVerticesAndReportsWhatIsDragged()
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    var overlay = new UserOverlay("user", true, false, Color.Red, true, new[] { new Point(10, 10), new Point(30, 10), new Point(20, 31) }, null);
                    var paints = new List<(Point[] Vertices, int Handle, DragHandlesInUse InUse, Point[] Client)>();
                    // The vertices are cloned so that each record keeps what that paint saw.
                    overlay.Paint += (s, e) => paints.Add(((Point[])e.Vertices.Clone(), e.DragHandle, e.DragHandlesInUse, e.GetClientVertices()));
                    f.Display.Overlays.Add(overlay);
                    Assert.NotEmpty(paints);
                    Assert.Equal(new[] { new Point(10, 10), new Point(30, 10), new Point(20, 31) }, paints.Last().Vertices);
                    Assert.Equal(DragHandlesInUse.None, paints.Last().InUse);
                    // GetClientVertices maps image coordinates through the display, so they must
                    // match ImageToClient of the same point.
                    Assert.Equal(f.Display.ImageToClient(new Point(30, 10)), paints.Last().Client[1]);

                    Drag(f, 1, new Point(40, 12), true);
                    // Moving a single vertex reports that vertex's index with One handle in use.
                    Assert.Equal((1, DragHandlesInUse.One), (paints.Last().Handle, paints.Last().InUse));
                    // The centre vertex comes after the overlay's own, now at (23,17); it moves the whole shape.
                    Drag(f, 3, new Point(28, 22), true);
                    Assert.Equal((3, DragHandlesInUse.All), (paints.Last().Handle, paints.Last().InUse));
                    // The move from (23,17) to (28,22) is (5,5), so vertex 0 goes from (10,10) to
                    // (15,15).
                    Assert.Equal(new Point(15, 15), paints.Last().Vertices[0]);

                    // Recreated with XOR painting, it keeps its vertices and its one centre.
                    overlay.XORPaint = true;
                    Assert.Equal(3, overlay.Vertices.Length);
                    Assert.True(Renderer.GetDisplayUserObjectNumVertices(f.Native, 0, out var count));
                    // The renderer counts the three vertices plus the centre.
                    Assert.Equal(4, count);

                    // A copy of an overlay that is not on a display yet has its vertices and centre.
                    var copy = new UserOverlay(new UserOverlay("copy", true, false, Color.Red, true, new[] { new Point(1, 2), new Point(5, 2) }, null));
                    f.Display.Overlays.Add(copy);
                    Assert.Equal(new[] { new Point(1, 2), new Point(5, 2) }, copy.Vertices);
                    // The copy is the second overlay, so it has id 1; two vertices plus the centre
                    // give 3.
                    Assert.True(Renderer.GetDisplayUserObjectNumVertices(f.Native, 1, out count));
                    Assert.Equal(3, count);

                    var raised = new List<string>();
                    f.Display.UserOverlayClicked += (s, e) => raised.Add("clicked " + e.Overlay.Text);
                    f.Display.UserOverlayDrag += (s, e) => raised.Add("drag");
                    f.Display.UserOverlayDragged += (s, e) => raised.Add("dragged");
                    f.Display.UserOverlayMouseOver += (s, e) => raised.Add("over " + e.Vertex);
                    // Codes 15, 16 and 17 raise clicked, drag and dragged for the overlay whose id
                    // is in lParam, here 0.
                    f.Notify(15, (IntPtr)0);
                    f.Notify(16, (IntPtr)0);
                    f.Notify(17, (IntPtr)0);
                    // Mouse-over passes its overlay id and handle in a block pointed to by lParam;
                    // handle 2 shows up as the event's Vertex.
                    f.Notify(21, new MouseOverData { ID = 0, DragHandle = 2 });
                    Assert.Equal(new[] { "clicked user", "drag", "dragged", "over 2" }, raised);
                }
            });
        }

        /// <summary>
        /// These are factories, so each case builds its tool inside Ui.Run on the UI thread and not
        /// while the data is enumerated.
        /// </summary>
        public static IEnumerable<object[]> Tools() => new[]
        {
            new object[] { (Func<UserOverlay>)(() => new RectTool(new Rect(10, 10, 60, 40))) },
            new object[] { (Func<UserOverlay>)(() => new LineTool()) },
            new object[] { (Func<UserOverlay>)(() => new AreaTool()) },
            new object[] { (Func<UserOverlay>)(() => new ClassicTool()) },
        };

        [Theory]
        [MemberData(nameof(Tools))]
        public void ToolExecutesOnItsDisplayAndRaisesItsEvents(Func<UserOverlay> create)
        {
            Ui.Run(() =>
            {
                // dynamic lets one body reach TypedResult and the events on four different generic
                // tool types.
                dynamic tool = create();
                var errors = new List<Exception>();
                var results = new List<object>();
                tool.ExecutionError += (EventHandler<VisualToolErrorEventArgs>)((s, e) => errors.Add(e.Exception));
                tool.ResultUpdated += (EventHandler<VisualToolEventArgs>)((s, e) => results.Add(e.Result));
                tool.Execute();
                // Executing with no display is reported through ExecutionError as an
                // InvalidOperationException, not thrown to the caller.
                Assert.IsType<InvalidOperationException>(Assert.Single(errors));

                using (var image = new Image(100, 50))
                using (var f = new DisplayForm())
                {
                    f.Display.Overlays.Add((UserOverlay)tool);
                    tool.Execute();
                    // A display without an image still fails, which makes a second error.
                    Assert.Equal(2, errors.Count);
                    f.Display.Image = image;
                    tool.Execute();
                    Assert.Single(results);
                    Assert.Equal(tool.TypedResult, results[0]);
                    // Added to a display that shows an image, a tool runs at once.
                    f.Display.Overlays.Remove((UserOverlay)tool);
                    f.Display.Overlays.Add((UserOverlay)tool);
                    // Removing and re-adding the tool runs it once more, so a second result
                    // arrives without an explicit Execute.
                    Assert.Equal(2, results.Count);

                    var raised = new List<string>();
                    tool.Click += (EventHandler)((s, e) => raised.Add("click"));
                    tool.Drag += (EventHandler)((s, e) => raised.Add("drag"));
                    tool.Dragged += (EventHandler)((s, e) => raised.Add("dragged"));
                    // A recreate keeps one subscription to the display's events.
                    tool.Text = "renamed";
                    f.Notify(15, (IntPtr)0);
                    f.Notify(16, (IntPtr)0);
                    f.Notify(17, (IntPtr)0);
                    // lParam 1 names another overlay id, so this click must not reach the tool.
                    f.Notify(15, (IntPtr)1);
                    Assert.Equal(new[] { "click", "drag", "dragged" }, raised);
                }
            });
        }

        /// <summary>
        /// Handles 0 to 7 are the top-left, top, top-right, left, right, bottom-left, bottom and
        /// bottom-right points. Rect's numbers are left, top, right and bottom, so the box is
        /// (10,10) to (60,40), and each drag target lies near its handle.
        /// </summary>
        [Theory]
        [InlineData(0, 5, 8)]
        [InlineData(1, 35, 4)]
        [InlineData(2, 70, 8)]
        [InlineData(3, 2, 25)]
        [InlineData(4, 70, 25)]
        [InlineData(5, 5, 45)]
        [InlineData(6, 35, 45)]
        [InlineData(7, 70, 45)]
        public void RectToolStaysARectangleWhileOneHandleIsDragged(int handle, int x, int y)
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    var tool = new RectTool(new Rect(10, 10, 60, 40));
                    f.Display.Overlays.Add(tool);
                    Drag(f, handle, new Point(x, y), true);
                    var v = tool.Vertices;
                    Assert.Equal(new Point(x, y), v[handle]);
                    Assert.Equal((v[0].Y, v[0].Y), (v[1].Y, v[2].Y));
                    Assert.Equal((v[5].Y, v[5].Y), (v[6].Y, v[7].Y));
                    Assert.Equal((v[0].X, v[0].X), (v[3].X, v[5].X));
                    Assert.Equal((v[2].X, v[2].X), (v[4].X, v[7].X));
                    // Midpoints use integer division. For example, handle 0 dragged to (5,8) gives
                    // a top middle x of (5+60)/2 = 32 and a left middle y of (8+40)/2 = 24.
                    Assert.Equal(((v[0].X + v[2].X) / 2, (v[0].Y + v[5].Y) / 2), (v[1].X, v[3].Y));
                    // The renderer keeps what the tool made of the drag.
                    Renderer.DisplayObjectPosition(f.Native, 0, 5, out var x5, out var y5);
                    // Vertex 5 is read back from the renderer to check that it holds the adjusted
                    // shape and not just the raw drag.
                    Assert.Equal(v[5], new Point(x5, y5));
                }
            });
        }

        [Fact]
        public void RectToolIsMirroredWhenADragEndsPastTheOppositeCorner()
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    var tool = new RectTool(new Rect(10, 10, 60, 40));
                    f.Display.Overlays.Add(tool);
                    // While the drag is in progress, vertex 7 follows the mouse past the top-left
                    // corner.
                    Drag(f, 7, new Point(5, 4), true);
                    Assert.Equal(new Point(5, 4), tool.Vertices[7]);
                    // On release the rectangle is normalised: the dragged point becomes the new
                    // top-left, and the old top-left (10,10) becomes the bottom-right.
                    Drag(f, 7, new Point(5, 4), false);
                    Assert.Equal(new Point(5, 4), tool.Vertices[0]);
                    Assert.Equal(new Point(10, 10), tool.Vertices[7]);
                    Assert.Equal(new Rect(5, 4, 10, 10), tool.Rect);
                }
            });
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        public void ClassicAreaToolKeepsItsCornersOrthogonal(int handle)
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    var tool = new ClassicTool();
                    // Not painted before the drag, the tool takes the vertices it was made with as the reference.
                    f.Display.ManualOverlayRefresh = true;
                    f.Display.Overlays.Add(tool);
                    // Handle 0 is moved by (5,2), which shifts the whole area. Handle 1 turns the
                    // first axis to point straight down, and handle 2 turns the second axis to
                    // point right.
                    Drag(f, handle, new[] { new Point(15, 12), new Point(10, 30), new Point(20, 10) }[handle], true);
                    var expected = new[]
                    {
                        new[] { new Point(15, 12), new Point(35, 12), new Point(15, 22) },
                        // P1 turned to (10,30): P2 turns with it and keeps its length of 10.
                        new[] { new Point(10, 10), new Point(10, 30), new Point(20, 10) },
                        new[] { new Point(10, 10), new Point(10, 30), new Point(20, 10) },
                    }[handle];
                    Assert.Equal(expected, tool.Vertices.Take(3).ToArray());
                    // A side handle dropped on the first corner has no direction; the other corner stays.
                    if (handle > 0)
                    {
                        Drag(f, handle, expected[0], true);
                        // For handle 1 the untouched corner is index 2, and for handle 2 it is
                        // index 1.
                        Assert.Equal(expected[3 - handle], tool.Vertices[3 - handle]);
                    }
                }
            });
        }

        [Theory]
        [InlineData(HandleStyle.Box)]
        [InlineData(HandleStyle.Cross)]
        [InlineData(HandleStyle.RotatedCross)]
        [InlineData(HandleStyle.Dot)]
        [InlineData(HandleStyle.None)]
        public void RectToolPaintsItsOutlineAndHandles(HandleStyle style)
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    var tool = new RectTool(new Rect(10, 10, 60, 40)) { DragHandleStyle = style };
                    f.Display.Overlays.Add(tool);
                    f.Display.Refresh();
                    Ui.Pump();
                    // Image points go through ImageToClient because the display can map image
                    // pixels to other client positions.
                    var corner = f.Display.ImageToClient(new Point(10, 10));
                    var edge = f.Display.ImageToClient(new Point(20, 10));
                    // (20,10) lies on the top edge away from any handle, so it shows the red
                    // outline.
                    Assert.Equal(Color.Red.ToArgb(), ScreenPixel(f, edge).ToArgb());
                    // With HandleStyle.None no handle is drawn, so the corner shows the red
                    // outline instead of the yellow handle.
                    Assert.Equal((style == HandleStyle.None ? Color.Red : Color.Yellow).ToArgb(), ScreenPixel(f, corner).ToArgb());
                }
            });
        }

        [Fact]
        public void DragHandleSizeMustNotBeNegative()
        {
            Ui.Run(() =>
            {
                var tool = new LineTool();
                tool.DragHandleSize = 0;
                // Zero is accepted, but -1 throws and leaves the previous value of 0 in place.
                Assert.Throws<ArgumentOutOfRangeException>(() => tool.DragHandleSize = -1);
                Assert.Equal(0, tool.DragHandleSize);
            });
        }
    }
}
