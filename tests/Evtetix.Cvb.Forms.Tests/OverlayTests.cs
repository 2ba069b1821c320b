/*
 * Tests the display's overlay plugins against the renderer: adding, changing, cloning, dragging
 * and removing overlays, reuse of ids in the overlay list, labels, the registry-backed dictionary
 * of installed plugins, pen rules and change detection. Each test builds a 100 by 50 Image and a
 * DisplayForm around it, adds overlays to f.Display.Overlays, and inspects the renderer through
 * f.Native with Renderer calls that address objects by id and vertex index. User actions are
 * imitated by moving vertices on the renderer directly and sending notifications with f.Notify, so
 * the order of those calls matters. AllOverlays feeds one factory per overlay type to the two
 * theories.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Overlays;
using Microsoft.Win32;
using Xunit;

namespace Evtetix.Cvb.Forms.Tests
{
    public class OverlayTests
    {
        /// <summary>
        /// Shared by both bitmap overlays in every theory case.
        /// </summary>
        private static readonly Bitmap Bitmap = new Bitmap(4, 4);

        /// <summary>
        /// Each case is a factory rather than an overlay because ImageOverlay needs the Image that
        /// a test creates inside Ui.Run; the other factories ignore their argument. There are
        /// nineteen factories, and every call builds a new overlay, so each case starts fresh. All
        /// coloured overlays use red.
        /// </summary>
        public static IEnumerable<object[]> AllOverlays()
        {
            var red = Color.Red;
            var overlays = new Func<Image, OverlayPluginBase>[]
            {
                i => new ArcOverlay("arc", true, red, false, new Point(20, 20), new Point(30, 20), new Point(20, 30), 1, DashStyle.Solid, true),
                i => new Area2DOverlay("area", true, red, false, new Area2D(new Rect(5, 5, 20, 20))),
                i => new BitmapOverlay("bitmap", true, new Point(5, 5), new Size(4, 4), Bitmap),
                i => new CircleOverlay("circle", true, red, false, false, new Point(20, 20), 5.0, null),
                i => new CompassOverlay("compass", true, red, false, new Point(20, 20), 10, Angle.FromRadians(0, false), 2, 3, 1, 8, true, NeedleMode.Fixed, true),
                i => new CrossHairOverlay("cross", true, red, false, new Point(20, 20), new Size(5, 5), null),
                i => new FixedSizeBitmapOverlay("fixbitmap", true, new Point(5, 5), Bitmap),
                i => new FixedSizeEllipseOverlay("ellipse", true, red, false, false, new Point(20, 20), new Size(4, 3), null),
                i => new ImageOverlay("image", true, new Point(5, 5), new Size(10, 10), i),
                i => new LineOverlay("line", true, red, false, new Point(1, 2), new Point(30, 40), null),
                i => new PixelListOverlay("pixels", true, red, 1, DashStyle.Solid, new[] { new Point(1, 1), new Point(2, 3) }, null),
                i => new PolyLineOverlay("poly", true, red, 1, DashStyle.Solid, new[] { new Point(1, 1), new Point(9, 3), new Point(4, 8) }),
                i => new RectOverlay("rect", true, red, false, false, new Rect(5, 5, 20, 15)),
                i => new RotatedCrossHairOverlay("rcross", true, red, false, new Point(20, 20), new Size(5, 5)),
                i => new RotatedRectangleOverlay("rrect", true, red, false, false, new Point(20, 20), 10, 5, Angle.FromRadians(0.5, false)),
                i => new SmartRectOverlay("smart", true, red, false, false, new Rect(5, 5, 20, 15)),
                i => new CircularTargetOverlay("ctarget", true, red, false, new Point(20, 20), 1, DashStyle.Solid, 3, 4, 5),
                i => new RectangularTargetOverlay("rtarget", true, red, false, new Point(20, 20), 1, DashStyle.Solid, 3, 4, 5, 2),
                i => new TextOverlay("text", true, red, new Point(20, 20), new Font(FontFamily.GenericSansSerif, 10), true, 0.0),
            };
            // MemberData expects one argument array per case, so each factory is wrapped alone.
            return overlays.Select(o => new object[] { o });
        }

        /// <summary>
        /// True when the renderer holds a user object with this id, and gives its vertex count. In
        /// these tests the first overlay added to a fresh display gets id 0.
        /// </summary>
        private static bool OnRenderer(DisplayForm f, int id, out int vertices) => Renderer.GetDisplayUserObjectNumVertices(f.Native, id, out vertices);

        [Theory]
        [MemberData(nameof(AllOverlays))]
        public void OverlayIsCreatedChangedClonedDraggedAndRemoved(Func<Image, OverlayPluginBase> create)
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    var overlay = create(image);
                    f.Display.Overlays.Add(overlay);
                    // Adding sets the parent to the display, and removing clears it again further
                    // down.
                    Assert.Same(f.Display, overlay.Parent);
                    Assert.True(OnRenderer(f, 0, out var vertices));
                    // Every object has its vertices on the renderer; the pixel list's are its pixels.
                    Assert.InRange(vertices, Math.Max(1, Display.InstalledOverlays[overlay.Name].DefinitionVertices), 8);

                    // A changed property recreates the object on the renderer from the overlay's own vertices.
                    Renderer.MoveDisplayObjectVertexStandIn(f.Native, 0, 0, 77, 33, false);
                    // Every factory draws in red, so blue is a real change that triggers the
                    // recreate. An equal colour would not recreate, as
                    // SameValueDoesNotRecreateTheOverlay shows.
                    overlay.Color = Color.Blue;
                    // Reads vertex 0 of object 0 back after the change.
                    Renderer.DisplayObjectPosition(f.Native, 0, 0, out var x, out var y);
                    Assert.NotEqual(new Point(77, 33), new Point(x, y));

                    // A clone has the same concrete type as the original but belongs to no
                    // display.
                    var clone = overlay.Clone();
                    Assert.IsType(overlay.GetType(), clone);
                    Assert.Null(clone.Parent);

                    // Records the raised events in order.
                    var raised = new List<string>();
                    f.Display.OverlayPluginClicked += (s, e) => raised.Add("clicked " + e.Overlay.Name);
                    f.Display.OverlayPluginDrag += (s, e) => raised.Add("drag");
                    f.Display.OverlayPluginDragged += (s, e) => raised.Add("dragged");
                    f.Display.OverlayPluginMouseOver += (s, e) => raised.Add("over " + e.Vertex);
                    // Moves vertex 0 of object 0 to 12,13 with the flag true. Four notifications
                    // for object 0 follow, the last carrying a MouseOverData on handle 0.
                    Renderer.MoveDisplayObjectVertexStandIn(f.Native, 0, 0, 12, 13, true);
                    f.Notify(16, (IntPtr)0);
                    f.Notify(17, (IntPtr)0);
                    f.Notify(15, (IntPtr)0);
                    f.Notify(21, new MouseOverData { ID = 0, DragHandle = 0 });
                    // The test expects one event per notification, in the order sent. The click
                    // names the overlay and the mouse-over reports vertex 0.
                    Assert.Equal(new[] { "drag", "dragged", "clicked " + overlay.Name, "over 0" }, raised);

                    // Remove reports success, detaches the overlay and deletes its object from the
                    // renderer.
                    Assert.True(f.Display.Overlays.Remove(overlay));
                    Assert.Null(overlay.Parent);
                    Assert.False(OnRenderer(f, 0, out _));
                }
            });
        }

        /// <summary>
        /// Returns a value of the same type that differs from the given one, or null for a type it
        /// cannot vary, which the caller skips. For example, Point(20,20) becomes (23,22),
        /// Size(5,5) becomes (8,7), an int 10 becomes 13, and DashStyle.Solid becomes Dot.
        /// </summary>
        private static object OtherValue(object value)
        {
            switch (value)
            {
                case int i: return i + 3;
                case bool b: return !b;
                case double d: return d + 3;
                case string t: return t + "!";
                case Point p: return new Point(p.X + 3, p.Y + 2);
                case Size z: return new Size(z.Width + 3, z.Height + 2);
                // Every factory uses red, so blue is always a change here.
                case Color c: return Color.Blue;
                case DashStyle d: return d == DashStyle.Dot ? DashStyle.Dash : DashStyle.Dot;
                case NeedleMode m: return m == NeedleMode.Fixed ? NeedleMode.SnapBack : NeedleMode.Fixed;
                case Angle a: return Angle.FromRadians(a.Rad + 0.25, false);
                case Rect r: return new Rect(r.Left + 1, r.Top + 1, r.Right + 3, r.Bottom + 2);
                // A fixed area that differs from the factory's area built on Rect(5,5,20,20).
                case Area2D a: return new Area2D(new Rect(2, 3, 20, 30));
                // Other values, such as fonts, images and null references, come back as null and
                // are skipped.
                default: return null;
            }
        }

        [Theory]
        [MemberData(nameof(AllOverlays))]
        public void EveryPropertyChangeKeepsTheOverlayOnTheDisplay(Func<Image, OverlayPluginBase> create)
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    var overlay = create(image);
                    f.Display.Overlays.Add(overlay);
                    // Only public properties with a public setter are changed, and Tag is left
                    // out.
                    foreach (var property in overlay.GetType().GetProperties().Where(p => p.CanWrite && p.GetSetMethod() != null && p.Name != "Tag"))
                    {
                        var value = OtherValue(property.GetValue(overlay));
                        if (value == null) continue;
                        try
                        {
                            // PropertyInfo.SetValue wraps whatever the setter throws in a
                            // TargetInvocationException, so the filter inspects the inner
                            // exception. Any other failure fails the test.
                            property.SetValue(overlay, value);
                        }
                        catch (System.Reflection.TargetInvocationException e) when (e.InnerException is NotSupportedException)
                        {
                            // A property that the overlay does not support, such as a bitmap's colour.
                        }
                        // Whether the set worked or was refused, object 0 must still be on the
                        // renderer. The property name is the failure message.
                        Assert.True(OnRenderer(f, 0, out _), property.Name);
                    }
                }
            });
        }

        [Fact]
        public void DragRefreshesTheVerticesFromTheRenderer()
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    var line = new LineOverlay("line", true, Color.Red, false, new Point(1, 2), new Point(30, 40), null);
                    f.Display.Overlays.Add(line);
                    // Moves vertex 1 of the line, its end, to 50,45 with the flag true. After the
                    // notification for object 0, the line takes its End from the renderer.
                    Renderer.MoveDisplayObjectVertexStandIn(f.Native, 0, 1, 50, 45, true);
                    f.Notify(16, (IntPtr)0);
                    Assert.Equal(new Point(50, 45), line.End);
                    Renderer.MoveDisplayObjectVertexStandIn(f.Native, 0, 0, 3, 4, false);
                    // A release without a drag before it is a click, which leaves the vertices alone.
                    f.Notify(17, (IntPtr)0);
                    f.Notify(17, (IntPtr)0);
                    Assert.Equal(new Point(3, 4), line.Start);
                }
            });
        }

        [Fact]
        public void GeometryPropertiesMoveTheVerticesOnTheRenderer()
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    // Centre 20,20, radius 10 and angle 0, with the remaining arguments as given.
                    var compass = new CompassOverlay("compass", true, Color.Red, false, new Point(20, 20), 10, Angle.FromRadians(0, false), 2, 3, 1, 8, true, NeedleMode.Fixed, true);
                    f.Display.Overlays.Add(compass);
                    // After the quarter turn, vertex 1 is asserted at 20,30: 10 pixels, the
                    // radius, straight below the centre 20,20.
                    compass.Angle = Angle.FromRadians(Math.PI / 2, false);
                    // The angle reads back within six decimal places.
                    Assert.Equal(Math.PI / 2, compass.Angle.Rad, 6);
                    Renderer.DisplayObjectPosition(f.Native, 0, 1, out var x, out var y);
                    Assert.Equal(new Point(20, 30), new Point(x, y));

                    // An area given by three points. On the renderer, vertex 0 is its first point.
                    var area = new Area2DOverlay("area", true, Color.Red, false, new Area2D(new Point2Dd(10, 12), new Point2Dd(50, 12), new Point2Dd(10, 40)));
                    f.Display.Overlays.Add(area);
                    // Replacing the area moves renderer vertex 0 of object 1 to the new first
                    // point, 20,22.
                    area.Area2D = new Area2D(new Point2Dd(20, 22), new Point2Dd(60, 22), new Point2Dd(20, 50));
                    Renderer.DisplayObjectPosition(f.Native, 1, 0, out x, out y);
                    Assert.Equal(new Point(20, 22), new Point(x, y));
                    // A corner dragged by the user is part of the area, and of its clone.
                    Renderer.MoveDisplayObjectVertexStandIn(f.Native, 1, 2, 25, 45, true);
                    // The notification carries id 1, the area's id as the second overlay on this
                    // display.
                    f.Notify(16, (IntPtr)1);
                    // Only the third point changes, to the dragged position 25,45.
                    var dragged = new Area2D(new Point2Dd(20, 22), new Point2Dd(60, 22), new Point2Dd(25, 45));
                    Assert.Equal(dragged, area.Area2D);
                    Assert.Equal(dragged, ((Area2DOverlay)area.Clone()).Area2D);

                    // This overlay is never added. It only checks that a null image is refused and
                    // the old image is kept.
                    var overlay = new ImageOverlay("image", true, new Point(5, 5), new Size(10, 10), image);
                    Assert.Throws<ArgumentNullException>(() => overlay.Image = null);
                    Assert.Same(image, overlay.Image);

                    // A text moved before it is on a display is shown where it was moved to.
                    var text = new TextOverlay("text", true, Color.Red, new Point(20, 20), new Font(FontFamily.GenericSansSerif, 10), true, 0.0);
                    text.Location = new Point(30, 25);
                    f.Display.Overlays.Add(text);
                    // Id 2, because the text is the third object on this display.
                    Renderer.DisplayObjectPosition(f.Native, 2, 0, out x, out y);
                    Assert.Equal(new Point(30, 25), new Point(x, y));
                }
            });
        }

        [Fact]
        public void MouseOverBeyondTheVerticesReportsNoHandle()
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    f.Display.Overlays.Add(new LineOverlay("line", true, Color.Red, false, new Point(1, 2), new Point(30, 40), null));
                    // Starts at 0, so a -1 can only come from the event.
                    var handle = 0;
                    f.Display.OverlayPluginMouseOver += (s, e) => handle = e.Vertex;
                    // The line has only vertices 0 and 1, so handle 2 is beyond them and the event
                    // reports -1.
                    f.Notify(21, new MouseOverData { ID = 0, DragHandle = 2 });
                    Assert.Equal(-1, handle);
                }
            });
        }

        [Fact]
        public void OverlayListHandsOutAndReusesIdsAndClears()
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                using (var other = new DisplayForm(image))
                {
                    // Overlays a and b become objects 0 and 1 on this display's renderer.
                    var list = f.Display.Overlays;
                    var a = new LineOverlay("a", true, Color.Red, false, new Point(1, 1), new Point(2, 2), null);
                    var b = new RectOverlay("b", true, Color.Red, false, false, new Rect(1, 1, 5, 5));
                    var label = new DisplayLabel("label", true, Color.Red, new Point(3, 4));
                    list.Add(a);
                    list.Add(b);
                    list.Add(label);
                    Assert.Equal(3, list.Count);

                    // Removing a frees id 0 on the renderer.
                    list.Remove(a);
                    Assert.False(OnRenderer(f, 0, out _));
                    var c = new LineOverlay("c", true, Color.Red, false, new Point(7, 8), new Point(9, 9), null);
                    // The new line c takes the freed id 0, as its start point 7,8 read at vertex 0
                    // shows.
                    list.Add(c);
                    Renderer.DisplayObjectPosition(f.Native, 0, 0, out var x, out var y);
                    Assert.Equal(new Point(7, 8), new Point(x, y));

                    // Adding c to another display moves it there: it leaves this list, and its
                    // object 0 disappears from this renderer.
                    other.Display.Overlays.Add(c);
                    Assert.DoesNotContain(c, list);
                    Assert.Contains(c, other.Display.Overlays);
                    Assert.False(OnRenderer(f, 0, out _));

                    // Clear<DisplayLabel> removes only the label and leaves b. Plain Clear then
                    // removes b, and its object 1 is gone from the renderer.
                    list.Clear<DisplayLabel>();
                    Assert.Equal(new OverlayBase[] { b }, list.ToArray());
                    list.Clear();
                    Assert.Empty(list);
                    Assert.False(OnRenderer(f, 1, out _));
                }
            });
        }

        [Fact]
        public void LabelIsPlacedAndRaisesItsEvents()
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    var label = new DisplayLabel("label", true, Color.Red, new Point(3, 4));
                    // The copy constructor keeps the location.
                    Assert.Equal(new Point(3, 4), new DisplayLabel(label).Location);
                    f.Display.Overlays.Add(label);
                    Assert.Equal(new Point(3, 4), label.Location);
                    label.Location = new Point(8, 9);
                    Assert.Equal(new Point(8, 9), label.Location);

                    // The renderer holds the label where a user dragged it; with nobody listening the
                    // drag still takes the new position, so a recreate keeps it there.
                    Renderer.RemoveDisplayLabel(f.Native, 0);
                    // Re-adds label 0 directly on the renderer at 65,45, without the managed label
                    // knowing about it.
                    Renderer.AddDisplayLabelW(f.Native, "label", true, 255, 0, 65, 45);
                    f.Notify(13, (IntPtr)0);
                    f.Notify(14, (IntPtr)0);
                    // Changing the text recreates the label, which must keep the dragged position.
                    label.Text = "moved";
                    Assert.Equal(new Point(65, 45), label.Location);

                    var raised = new List<string>();
                    f.Display.LabelClicked += (s, e) => raised.Add("clicked " + e.Label.Text);
                    f.Display.LabelDrag += (s, e) => raised.Add("drag");
                    f.Display.LabelDragged += (s, e) => raised.Add("dragged");
                    f.Display.LabelMouseOver += (s, e) => raised.Add("over");
                    // Traced against the list below: the first notification gives a click and the
                    // next starts a drag. The mouse-over during the drag stays silent, and the
                    // first release ends the drag. The second release, with no drag before it, is
                    // another click, and the last mouse-over is reported.
                    f.Notify(12, (IntPtr)0);
                    f.Notify(13, (IntPtr)0);
                    f.Notify(20, new MouseOverData { ID = 0 });
                    f.Notify(14, (IntPtr)0);
                    f.Notify(14, (IntPtr)0);
                    f.Notify(20, new MouseOverData { ID = 0 });
                    // Mouse-over is quiet while dragging; a release without a drag is a click.
                    Assert.Equal(new[] { "clicked moved", "drag", "dragged", "clicked moved", "over" }, raised);
                }
            });
        }

        [Fact]
        public void DictionaryListsTheRegisteredPluginsAndIsReadOnly()
        {
            Ui.Run(() =>
            {
                var plugins = Display.InstalledOverlays;
                // The test expects 18 registered plugins, and SmartRectangle defines eight
                // vertices.
                Assert.Equal(18, plugins.Count);
                Assert.Equal(8, plugins["SmartRectangle"].DefinitionVertices);
    #pragma warning disable xUnit2017 // the dictionary's own Contains is what is tested
            Assert.True(plugins.Contains(new KeyValuePair<string, OverlayPluginInfo>("Line", plugins["Line"])));
#pragma warning restore xUnit2017
                Assert.True(plugins.IsReadOnly);
                // Every member that writes throws NotSupportedException.
                Assert.Throws<NotSupportedException>(() => plugins.Add("x", OverlayPluginInfo.Empty));
                Assert.Throws<NotSupportedException>(() => plugins["Line"] = OverlayPluginInfo.Empty);
                Assert.Throws<NotSupportedException>(() => plugins.Remove("Line"));
                // There are 19 slots. Copying the 18 entries from index 1 fills them exactly; from
                // index 2 they would run one past the end, which throws ArgumentException.
                var copy = new KeyValuePair<string, OverlayPluginInfo>[19];
                plugins.CopyTo(copy, 1);
                Assert.Throws<ArgumentException>(() => plugins.CopyTo(copy, 2));
            });
        }

        [Fact]
        public void DictionarySkipsMalformedEntries()
        {
            Ui.Run(() =>
            {
                // The previous value is kept so it can be restored. The folder is new and unique,
                // so no other test's keys are seen.
                var old = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
                var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "registry-" + Guid.NewGuid());
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", dir);
                // The variable is set before this second AppDomain is created. The callback runs
                // in that domain and passes its result back as domain data, since it returns
                // nothing.
                var domain = AppDomain.CreateDomain("registry", null, AppDomain.CurrentDomain.SetupInformation);
                try
                {
                    domain.DoCallBack(RegisterMalformedAndRead);
                    // Only the well-formed entry is listed.
                    Assert.Equal("Good", domain.GetData("keys"));
                }
                finally
                {
                    // Runs even when the assertion fails, so the variable is restored and the
                    // temporary folder removed.
                    AppDomain.Unload(domain);
                    Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", old);
                    System.IO.Directory.Delete(dir, true);
                }
            });
        }

        /// <summary>
        /// Runs in the second domain. It writes one good plugin and four kinds of broken entry
        /// under the overlay dictionary's key, then builds a new OverlayDictionary and stores its
        /// sorted keys, joined by commas, as domain data.
        /// </summary>
        private static void RegisterMalformedAndRead()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(OverlayPluginSetup.KeyPathOfOverlayDictionary()))
            {
                // Writes a value named after the plugin whose data is the given string. Unless
                // subkey is null, it also creates that subkey with DisplayName and NumVertices.
                void Plugin(string value, string subkey, string name, object vertices)
                {
                    key.SetValue(name, value);
                    if (subkey == null) return;
                    using (var p = key.CreateSubKey(subkey))
                    {
                        p.SetValue("DisplayName", name);
                        p.SetValue("NumVertices", vertices);
                    }
                }
                var good = Guid.NewGuid().ToString("B");
                // The only complete entry: a GUID value, a matching subkey and an integer vertex
                // count.
                Plugin(good, good, "Good", 2);
                // The value names a subkey that is never created.
                Plugin(Guid.NewGuid().ToString("B"), null, "NoSubkey", 2);
                var text = Guid.NewGuid().ToString("B");
                // NumVertices is stored as a string instead of an integer.
                Plugin(text, text, "TextCount", "2");
                // Both the value and the subkey name are not a GUID.
                Plugin("no guid", "no guid", "BadGuid", 2);
                // A value whose data is a number rather than text.
                key.SetValue("NotText", 5, RegistryValueKind.DWord);
            }
            AppDomain.CurrentDomain.SetData("keys", string.Join(",", new OverlayDictionary().Keys.OrderBy(k => k)));
        }

        [Fact]
        public void PenRulesAreEnforced()
        {
            Ui.Run(() =>
            {
                // A width of 0 and DashStyle.Custom are both refused, in the constructor and in
                // the setters.
                Assert.Throws<ArgumentException>(() => new LineOverlay("l", true, Color.Red, false, Point.Empty, new Point(1, 1), DashStyle.Solid, 0, null));
                Assert.Throws<ArgumentException>(() => new LineOverlay("l", true, Color.Red, false, Point.Empty, new Point(1, 1), DashStyle.Custom, 1, null));
                var poly = new PolyLineOverlay("p", true, Color.Red, 1, DashStyle.Solid, new[] { Point.Empty });
                Assert.Throws<ArgumentException>(() => poly.PenWidth = -1);
                Assert.Throws<ArgumentException>(() => poly.DashStyle = DashStyle.Custom);
            });
        }

        [Fact]
        public void SameValueDoesNotRecreateTheOverlay()
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    var rect = new RectOverlay("r", true, Color.Red, false, false, new Rect(5, 5, 20, 15));
                    f.Display.Overlays.Add(rect);
                    // Moving vertex 0 away from the rect's corner reveals whether a recreate
                    // happens, because a recreate puts it back.
                    Renderer.MoveDisplayObjectVertexStandIn(f.Native, 0, 0, 77, 33, false);
                    // Each setter receives a value equal to the rect's current one, so the vertex
                    // stays at 77,33.
                    rect.Color = Color.Red;
                    rect.Text = "r";
                    rect.Filled = false;
                    rect.IsDragable = true;
                    Renderer.DisplayObjectPosition(f.Native, 0, 0, out var x, out var y);
                    Assert.Equal(new Point(77, 33), new Point(x, y));
                    // A real change recreates the object, which puts vertex 0 back at the rect's
                    // corner, 5,5.
                    rect.Filled = true;
                    Renderer.DisplayObjectPosition(f.Native, 0, 0, out x, out y);
                    Assert.Equal(new Point(5, 5), new Point(x, y));
                }
            });
        }
    }
}
