/*
 * Tests the GenApiGrid control by hosting it on a shown form and pumping messages, then checking
 * which nodes of a small NodeMap it lists, how its selection behaves and which settings reach the
 * native grid. Map builds seven nodes of mixed kinds and visibilities, and GridForm owns the form
 * and grid and reads the native grid's state back through reflection and CVGGGetStateStandIn.
 * Every test runs its body inside Ui.Run. The native state can only be read once the form has been
 * shown and pumped.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.GenApi;
using Xunit;

namespace Evtetix.Cvb.Forms.Tests
{
    public class GenApiGridTests
    {
        [DllImport("CVGenApiGrid")]
        private static extern int CVGGGetStateStandIn(IntPtr grid, out int polling, out int splitter, out int width, out int height);

        /// <summary>
        /// Seven nodes in map order. As the tests expect, only Width and Height are listed at the
        /// default maximum visibility. Gain and Debug appear only once the maximum is raised. Root,
        /// Device and Secret are never listed, even though Root and Device are Beginner nodes.
        /// </summary>
        private static NodeMap Map() => new NodeMap(new Node[]
        {
            new CategoryNode("Root", Visibility.Beginner),
            new Node("Width", Visibility.Beginner),
            new Node("Gain", Visibility.Expert),
            new PortNode("Device", Visibility.Beginner),
            new Node("Debug", Visibility.Guru),
            new Node("Secret", Visibility.Invisible),
            new Node("Height", Visibility.Beginner),
        });

        /// <summary>
        /// Owns a 300 by 200 form with the grid at its top-left corner, sized 200 by 150. Disposing
        /// it disposes the form, and WinForms disposes the grid with it as a child control.
        /// </summary>
        private sealed class GridForm : IDisposable
        {
            public readonly Form Form = new Form { ClientSize = new Size(300, 200) };
            public readonly GenApiGrid Grid = new GenApiGrid { Location = Point.Empty, Size = new Size(200, 150) };

            public GridForm(NodeMap map = null)
            {
                // The map is set before the grid joins the form, so the grid has to carry it over
                // when it is created on Show.
                Grid.NodeMap = map;
                Form.Controls.Add(Grid);
                Form.Show();
                // Lets the messages queued by Show be handled, so the grid is fully created before
                // a test reads its state.
                Ui.Pump();
            }

            /// <summary>
            /// Polling flag, splitter position and size as the native grid sees them, not as the
            /// managed control reports them. This lets a test tell whether a setting really got
            /// through.
            /// </summary>
            public (int Polling, int Splitter, int Width, int Height) State
            {
                get
                {
                    // Reaches into the private _nativeGrid field and its GridHandle property. If
                    // either is renamed, GetField or GetProperty returns null and this reader
                    // fails with a NullReferenceException rather than a compile error.
                    var native = typeof(GenApiGrid).GetField("_nativeGrid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Grid);
                    var handle = (IntPtr)native.GetType().GetProperty("GridHandle").GetValue(native);
                    CVGGGetStateStandIn(handle, out var polling, out var splitter, out var width, out var height);
                    return (polling, splitter, width, height);
                }
            }

            public void Dispose() => Form.Dispose();
        }

        /// <summary>
        /// Names of the listed nodes in display order, so that lists can be compared as arrays.
        /// </summary>
        private static string[] Names(GenApiGrid grid) => grid.VisibleItems.Select(n => n.Name).ToArray();

        [Fact]
        public void VisibleItemsFollowNodeMapAndMaxVisibility()
        {
            Ui.Run(() =>
            {
                using (var map = Map())
                using (var f = new GridForm(map))
                {
                    // The default visibility lists only Width and Height, keeping the map's order.
                    Assert.Equal(new[] { "Width", "Height" }, Names(f.Grid));
                    f.Grid.MaxVisibility = MaxVisibility.Guru;
                    Assert.Equal(new[] { "Width", "Gain", "Debug", "Height" }, Names(f.Grid));
                    // The listed items are the map's own node objects.
                    Assert.Same(map["Gain"], f.Grid.VisibleItems[1]);
                    // Clearing the map empties the list, and a new map replaces the list entirely.
                    f.Grid.NodeMap = null;
                    Assert.Empty(f.Grid.VisibleItems);
                    using (var other = new NodeMap(new[] { new Node("Exposure", Visibility.Beginner) }))
                    {
                        f.Grid.NodeMap = other;
                        Assert.Equal(new[] { "Exposure" }, Names(f.Grid));
                    }
                }
            });
        }

        [Fact]
        public void SelectionIsKeptAndAnnounced()
        {
            Ui.Run(() =>
            {
                using (var map = Map())
                using (var f = new GridForm(map))
                {
                    var changes = 0;
                    f.Grid.SelectionChanged += (s, e) => ++changes;
                    // In the default list [Width, Height], index 1 is Height.
                    f.Grid.SelectedIndex = 1;
                    Assert.Equal("Height", f.Grid.SelectedItem.Name);
                    f.Grid.SelectedItem = map["Width"];
                    Assert.Equal(0, f.Grid.SelectedIndex);
                    // Each of the two successful changes above raised SelectionChanged once.
                    Assert.Equal(2, changes);
                    // Gain is in the map but hidden at the default visibility, so selecting it is
                    // out of range. The failed set raises no event, since the count only reaches 3
                    // after the null below.
                    Assert.Throws<ArgumentOutOfRangeException>(() => f.Grid.SelectedItem = map["Gain"]);
                    f.Grid.SelectedItem = null;
                    Assert.Equal(-1, f.Grid.SelectedIndex);
                    Assert.Null(f.Grid.SelectedItem);
                    Assert.Equal(3, changes);
                }
            });
        }

        [Fact]
        public void SettingsSizeAndSplitterReachTheGrid()
        {
            Ui.Run(() =>
            {
                using (var map = Map())
                using (var f = new GridForm(map))
                {
                    var line = TextRenderer.MeasureText("Mq", f.Grid.Font).Height;
                    // Right after showing, polling reads 1, the size is 200 by 150, and the
                    // splitter sits four text lines above the bottom. For example, with a 13-pixel
                    // line the splitter is at 150 - 4 * 13 = 98.
                    Assert.Equal((1, 150 - 4 * line, 200, 150), f.State);
                    f.Grid.PollingEnabled = false;
                    f.Grid.Size = new Size(120, 90);
                    Ui.Pump();
                    // After the resize and a pump, polling reads 0 and the size is 120 by 90. The
                    // splitter is not checked here.
                    Assert.Equal((0, 120, 90), (f.State.Polling, f.State.Width, f.State.Height));

                    map.Dispose();
                    // A disposed map is refused when assigned.
                    Assert.Throws<ObjectDisposedException>(() => f.Grid.NodeMap = map);

                    // Once its window is gone the grid keeps settings to itself.
                    f.Form.Dispose();
                    // Without a native grid these setters must not throw, and the selection reads
                    // as none.
                    f.Grid.MaxVisibility = MaxVisibility.Guru;
                    f.Grid.PollingEnabled = true;
                    Assert.Equal(-1, f.Grid.SelectedIndex);
                }
            });
        }

        [Fact]
        public void GridThatIsNotRealisedKeepsItsSettingsUntilItIs()
        {
            Ui.Run(() =>
            {
                using (var map = Map())
                {
                    // All settings are given before the grid has a parent or a window.
                    var grid = new GenApiGrid { NodeMap = map, MaxVisibility = MaxVisibility.Expert, PollingEnabled = false };
                    // Until it is realised the grid lists nothing and has no selection. Setting -1
                    // is accepted, but any real index is an invalid operation.
                    Assert.Empty(grid.VisibleItems);
                    Assert.Equal(-1, grid.SelectedIndex);
                    grid.SelectedIndex = -1;
                    Assert.Throws<InvalidOperationException>(() => grid.SelectedIndex = 0);

                    using (var f = new GridForm())
                    {
                        f.Form.Controls.Add(grid);
                        Ui.Pump();
                        // Once the grid is added and pumped, the stored Expert visibility applies:
                        // Width, Gain and Height, with Debug still hidden.
                        Assert.Equal(new[] { "Width", "Gain", "Height" }, Names(grid));
                        // Polling stays off as it was set before realisation.
                        Assert.False(grid.PollingEnabled);
                    }
                }
            });
        }
    }
}
