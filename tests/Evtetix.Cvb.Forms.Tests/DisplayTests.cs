/*
 * These tests drive a Display hosted in a DisplayForm. They read back from the renderer each
 * setting and the status text that the display passed on, by name through the form's native
 * handle. Zoom factor, zoom centre and image/client coordinate mapping are checked with worked
 * numbers for a 200 x 150 client area. Raw window messages sent through f.Send cover the mouse
 * wheel and mouse moves. Renderer notifications sent through f.Notify, by number, must raise the
 * matching display events; which event a number raises can depend on the left mouse button mode.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Overlays;
using Xunit;

namespace Evtetix.Cvb.Forms.Tests
{
    public class DisplayTests
    {
        /// <summary>
        /// Sequential layout keeps the four corner integers and the two doubles in this order when
        /// the struct is passed as a notification payload to f.Notify.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RubberData
        {
            public int x0, y0, x1, y1;
            public double distance, angle;
        }

        /// <summary>
        /// Setting values come back as double, so both integer flags and fractional values such as
        /// Gain can be compared with it.
        /// </summary>
        private static double Setting(DisplayForm f, string name) => Renderer.GetDisplaySettingStandIn(f.Native, name);

        /// <summary>
        /// The renderer's status text is a pointer to a UTF-16 string, which is read here as a .NET
        /// string.
        /// </summary>
        private static string StatusText(DisplayForm f) => Marshal.PtrToStringUni(Renderer.GetDisplayStatusTextStandIn(f.Native));

        [Fact]
        public void ShowingAnImageAttachesItSelectsItAndRedrawsOnChange()
        {
            Ui.Run(() =>
            {
                using (var first = new Image(100, 50))
                using (var second = new Image(40, 30))
                using (var f = new DisplayForm())
                {
                    // The overlay has one vertex at image point (10, 10). Its Paint handler
                    // records where that vertex lands in client coordinates, so the check after
                    // pumping compares it with ImageToClient.
                    var overlay = new UserOverlay("user", false, false, Color.Red, false, new[] { new Point(10, 10) }, null);
                    var painted = Point.Empty;
                    overlay.Paint += (s, e) => painted = e.GetClientVertices()[0];
                    f.Display.Overlays.Add(overlay);
                    // ClientRectUsage is set before any image is attached, and it still reads 0.58
                    // afterwards, so attaching an image doesn't reset it.
                    f.Display.ClientRectUsage = 0.58;
                    f.Display.Image = first;
                    Assert.Equal(0.58, f.Display.ClientRectUsage);
                    Assert.Equal(new Rect(0, 0, 100, 50), f.Display.SelectedRectangle);
                    // 1.16 is 0.58 × 200 client pixels / 100 image pixels, the narrower fit. The
                    // height alone would allow 0.58 × 150 / 50 = 1.74.
                    Assert.Equal(1.16, f.Display.ZoomFactor, 3);
                    // The renderer repaints on a new image, so the overlay is painted at its place on it.
                    Ui.Pump();
                    Assert.Equal(f.Display.ImageToClient(new Point(10, 10)), painted);

                    var paints = 0;
                    f.Display.Paint += (s, e) => ++paints;
                    // A change to the attached image's pixels has to cause a repaint; the paint
                    // counter starts after the first pump, so only this change is counted.
                    first.NotifyPixelContentChanged();
                    Ui.Pump();
                    Assert.True(paints > 0);

                    f.Display.Image = second;
                    Ui.Pump();
                    paints = 0;
                    // After the display has switched to the second image, changes to the first one
                    // must cause no paint at all.
                    first.NotifyPixelContentChanged();
                    Ui.Pump();
                    Assert.Equal(0, paints);
                    Assert.Equal(new Rect(0, 0, 40, 30), f.Display.SelectedRectangle);

                    // With no image the display reports the empty values: zoom 0, an empty area
                    // and centre (-1, -1).
                    f.Display.Image = null;
                    Assert.Equal(0, f.Display.ZoomFactor);
                    Assert.Equal(Area2D.Empty, f.Display.SelectedArea2D);
                    Assert.Equal(new Point(-1, -1), f.Display.ZoomCenter);

                    // A display disposed with its image attached no longer hears from it.
                    f.Display.Image = second;
                    f.Display.Dispose();
                    second.NotifyPixelContentChanged();
                }
            });
        }

        [Fact]
        public void ZoomFactorCentreAndCoordinatesFollowEachOther()
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    Assert.Equal(1.9, f.Display.PanoramaZoomFactor, 3);
                    Assert.Equal(new Point(50, 25), f.Display.ZoomCenter);
                    // At the panorama zoom of 1.9 (0.95 × 200 / 100) the image centre (50, 25)
                    // sits at client (100, 75). Image (0, 0) therefore maps to 100 − 50 × 1.9 = 5
                    // and 75 − 25 × 1.9 = 27.5, which is rounded to 28.
                    Assert.Equal(new Point(5, 28), f.Display.ImageToClient(new Point(0, 0)));

                    // Without the restriction the centre (10, 20) is kept as given; with it, the
                    // centre would be pushed inwards, as the next test shows.
                    f.Display.RestrictZoomPositions = false;
                    f.Display.ZoomFactor = 4;
                    f.Display.ZoomCenter = new Point(10, 20);
                    Assert.Equal(4, f.Display.ZoomFactor);
                    Assert.Equal(new Point(10, 20), f.Display.ZoomCenter);
                    var client = f.Display.ImageToClient(new Point(12, 21));
                    // 100 + (12 − 10) × 4 = 108 and 75 + (21 − 20) × 4 = 79. ClientToImage then
                    // has to give the original point back.
                    Assert.Equal(new Point(108, 79), client);
                    Assert.Equal(new Point(12, 21), f.Display.ClientToImage(client));

                    // ZoomState records the current factor and centre; Restore puts back those
                    // values, whatever has been set in between.
                    var state = new Display.ZoomState(f.Display);
                    f.Display.ZoomFactor = 8;
                    f.Display.ZoomCenter = new Point(60, 30);
                    state.Restore();
                    Assert.Equal(4, f.Display.ZoomFactor);
                    Assert.Equal(new Point(10, 20), f.Display.ZoomCenter);
                }
            });
        }

        [Fact]
        public void ZoomCentreOutsideTheImageAndZoomWithoutImageAreRefused()
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm())
                {
                    // Without an image, setting ZoomFactor throws NullReferenceException.
                    Assert.Throws<NullReferenceException>(() => f.Display.ZoomFactor = 2);
                    f.Display.Image = image;
                    // Each point lies one pixel outside one edge, so valid centres run from 0 to
                    // width − 1 and from 0 to height − 1; (99, 49), the last pixel, is accepted.
                    foreach (var p in new[] { new Point(-1, 5), new Point(100, 5), new Point(5, -1), new Point(5, 50) })
                        Assert.Throws<ArgumentOutOfRangeException>(() => f.Display.ZoomCenter = p);
                    f.Display.ZoomCenter = new Point(99, 49);
                }
            });
        }

        [Fact]
        public void RestrictedZoomPositionsKeepTheViewInsideTheImage()
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    Assert.True(f.Display.RestrictZoomPositions);
                    f.Display.ZoomFactor = 4;
                    f.Display.ZoomCenter = new Point(1, 1);
                    // 200 x 150 client pixels at zoom 4 show 50 x 37.5 image pixels.
                    Assert.Equal(new Point(25, 19), f.Display.ZoomCenter);
                }
            });
        }

        /// <summary>
        /// Sends a mouse-wheel message (0x020A) as if over client point (100, 75), the display's
        /// centre. The wheel delta goes in the high word of WParam, and 0x0008 in the low word
        /// marks the Ctrl key.
        /// </summary>
        private static void Wheel(DisplayForm f, int delta, bool control)
        {
            var screen = f.Display.PointToScreen(new Point(100, 75));
            var wParam = (IntPtr)((delta << 16) | (control ? 0x0008 : 0));
            // The point's two words as Windows packs them, which a 64-bit LParam holds unsigned.
            f.Send(0x020A, wParam, (IntPtr)(long)(uint)((screen.Y << 16) | (screen.X & 0xFFFF)));
        }

        [Fact]
        public void MouseWheelZoomsInStepsAndZoomingOutEndsAtThePanorama()
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    // From the panorama (1.9) one click takes two steps of 2^(1/3) above the next table entry.
                    Wheel(f, 120, false);
                    Assert.Equal(4.0, f.Display.ZoomFactor, 3);
                    Wheel(f, 120, true);
                    // A Ctrl click is one step: 4 × 2^(1/3) = 5.0397, and a Ctrl click down
                    // returns to 4.
                    Assert.Equal(5.0397, f.Display.ZoomFactor, 3);
                    Wheel(f, -120, true);
                    Assert.Equal(4.0, f.Display.ZoomFactor, 3);
                    Wheel(f, -120, false);
                    // Two plain clicks down from 4 stop at the panorama factor instead of going
                    // below it.
                    Wheel(f, -120, false);
                    Assert.Equal(f.Display.PanoramaZoomFactor, f.Display.ZoomFactor);

                    // A panorama (1.7) more than half a step below the next entry (2) keeps that entry.
                    f.Display.ClientRectUsage = 0.85;
                    Wheel(f, 120, true);
                    Assert.Equal(2.0, f.Display.ZoomFactor, 3);

                    // A display on a monitor left of and above the primary one has negative screen points.
                    f.Form.Location = new Point(-150, -100);
                    Ui.Pump();
                    // With the form at negative screen coordinates, the packed point holds
                    // negative words. The step still lands at 2 × 2^(1/3) = 2.5198, so the point
                    // is still found on the display.
                    Wheel(f, 120, true);
                    Assert.Equal(2.5198, f.Display.ZoomFactor, 3);

                    f.Display.ZoomFactor = 64;
                    Wheel(f, 120, false);
                    // At 64 a wheel click up leaves the factor unchanged.
                    Assert.Equal(64, f.Display.ZoomFactor);

                    // With MouseWheelMode.None, wheel messages no longer change the zoom.
                    f.Display.MouseWheelMode = MouseWheelMode.None;
                    f.Display.ZoomFactor = 4;
                    Wheel(f, 120, false);
                    Assert.Equal(4, f.Display.ZoomFactor);
                }
            });
        }

        [Fact]
        public void SettingsReachTheRenderer()
        {
            Ui.Run(() =>
            {
                using (var f = new DisplayForm())
                {
                    var d = f.Display;
                    d.Gain = 2.5;
                    d.Offset = 7;
                    Assert.Equal(2.5, Setting(f, "Gain"));
                    Assert.Equal(7, Setting(f, "Offset"));
                    d.Bevels = BevelStyle.Inner;
                    Assert.Equal(1, Setting(f, "BevelInner"));
                    Assert.Equal(0, Setting(f, "BevelOuter"));
                    d.BackColor = Color.FromArgb(1, 2, 3);
                    // Color.FromArgb(1, 2, 3) reaches the renderer as 0x030201: red in the low
                    // byte, then green, then blue.
                    Assert.Equal(0x030201, Setting(f, "BackColor"));
                    d.HighBitScaleMode = HighBitScaleMode.Clip;
                    Assert.Equal(HighBitScaleMode.Clip, d.HighBitScaleMode);
                    d.UseDirectDraw = true;
                    Assert.True(d.UseDirectDraw);
                    d.VSync = true;
                    Assert.True(d.VSync);
                    d.ShowScrollbars = false;
                    Assert.Equal(0, Setting(f, "ScrollBars"));
                    d.ShowRuler = true;
                    Assert.Equal(1, Setting(f, "Ruler"));
                    d.CoordinateDisplayStyle = CoordinateDisplayStyle.Crosshair;
                    // Any coordinate style other than None sets ShowCoords to 1 and passes the
                    // style's number as CoordStyle; None clears ShowCoords.
                    Assert.Equal(1, Setting(f, "ShowCoords"));
                    Assert.Equal((int)CoordinateDisplayStyle.Crosshair, Setting(f, "CoordStyle"));
                    d.CoordinateDisplayStyle = CoordinateDisplayStyle.None;
                    Assert.Equal(0, Setting(f, "ShowCoords"));
                    d.PaintMode = LeftMouseButtonPaintMode.EraseOverlayMask;
                    Assert.Equal(1, Setting(f, "EraseColor"));
                    d.ManualOverlayRefresh = true;
                    Assert.True(d.ManualOverlayRefresh);
                    d.LeftMouseButtonBehaviour = LeftMouseButtonMode.RubberBand;
                    Assert.Equal((int)LeftMouseButtonMode.RubberBand, Setting(f, "LButtonAction"));
                    d.RightMouseButtonBehaviour = RightMouseButtonMode.Zoom;
                    Assert.Equal(1, Setting(f, "ZoomEnabled"));
                    d.SuppressPaint = true;
                    Assert.True(d.SuppressPaint);
                    d.ClientRectUsage = 0.955;
                    // 0.955 comes back as 0.95, not as the value assigned.
                    Assert.Equal(0.95, d.ClientRectUsage);
                    // 1.01 and 0.09 are refused. The values 0.58, 0.85 and 0.95 used in the other
                    // tests are accepted.
                    Assert.Throws<ArgumentOutOfRangeException>(() => d.ClientRectUsage = 1.01);
                    Assert.Throws<ArgumentOutOfRangeException>(() => d.ClientRectUsage = 0.09);
                }
            });
        }

        [Fact]
        public void StatusLineReachesTheRendererAndItsUpdateIsRaised()
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    f.Display.StatusLine = StatusLineStyle.Show;
                    f.Display.ShowImageSize = true;
                    f.Display.StatusLineText = "hello";
                    // Show with only the image size item on gives style 3.
                    Assert.Equal(3, Setting(f, "StatusStyle"));
                    // The image size and the user's text are joined with three spaces.
                    Assert.Equal("100 x 50   hello", StatusText(f));

                    string raised = null;
                    f.Display.StatusLineUpdated += (s, e) => raised = e.StatusLineText;
                    // Notification 19 carrying the renderer's status text pointer raises
                    // StatusLineUpdated with that text.
                    f.Notify(19, Renderer.GetDisplayStatusTextStandIn(f.Native));
                    Assert.Equal("100 x 50   hello", raised);
                }
            });
        }

        [Fact]
        public void StatusLineStylesGiveTheirFlags()
        {
            Ui.Run(() =>
            {
                using (var f = new DisplayForm())
                {
                    f.Display.ShowZoomFactor = true;
                    f.Display.ShowCursorPosition = true;
                    f.Display.ShowGrayValue = true;
                    f.Display.StatusLine = StatusLineStyle.Hide;
                    Assert.Equal(0, Setting(f, "StatusStyle"));
                    f.Display.StatusLine = StatusLineStyle.Auto;
                    Assert.Equal(1 | 4 | 8 | 16, Setting(f, "StatusStyle"));
                    f.Display.StatusLine = StatusLineStyle.MouseOver;
                    // In MouseOver mode no status flags are set until the mouse is near the bottom
                    // edge.
                    Assert.Equal(0, Setting(f, "StatusStyle"));

                    // Sends a mouse-move message (0x0200), with x = 10 in the low word of LParam
                    // and y in the high word.
                    void Move(int y) => f.Send(0x0200, IntPtr.Zero, (IntPtr)((y << 16) | 10));
                    Move(f.Display.Height - 20);
                    Assert.Equal(1 | 4 | 8 | 16, Setting(f, "StatusStyle"));
                    // The bar shows at Height − 20 and hides one pixel higher, so the hover band
                    // is the bottom 20 rows.
                    Move(f.Display.Height - 21);
                    Assert.Equal(0, Setting(f, "StatusStyle"));
                }
            });
        }

        [Fact]
        public void SelectedAreaIsCheckedAndPushedInAoiModes()
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    var area = new Area2D(new Point2Dd(10, 10), new Point2Dd(30, 15), new Point2Dd(5, 40));
                    // A first point at x = 100 equals the image width, which is outside the image,
                    // so the area is refused.
                    Assert.Throws<ArgumentOutOfRangeException>(() => f.Display.SelectedArea2D = new Area2D(new Point2Dd(100, 10), area.P1, area.P2));
                    f.Display.SelectedArea2D = area;
                    Assert.Equal(area, f.Display.SelectedArea2D);
                    // The parallelogram's fourth corner is P1 + P2 − P0 = (25, 45). Across all
                    // four corners x runs from 5 to 30 and y from 10 to 45, which gives Rect(5,
                    // 10, 30, 45).
                    Assert.Equal(new Rect(5, 10, 30, 45), f.Display.SelectedRectangle);

                    Area2D dragged = Area2D.Empty;
                    f.Display.Area2DAoiDrag += (s, e) => dragged = e.Area2D;
                    f.Display.LeftMouseButtonBehaviour = LeftMouseButtonMode.DefineArea2DAoi;
                    // In DefineArea2DAoi mode, notification 6 raises Area2DAoiDrag with the
                    // current selected area.
                    f.Notify(6, IntPtr.Zero);
                    Assert.Equal(area, dragged);

                    Rect rect = default(Rect);
                    f.Display.RectAoiDragged += (s, e) => rect = e.Rect;
                    f.Display.LeftMouseButtonBehaviour = LeftMouseButtonMode.DefineRectAoi;
                    // In DefineRectAoi mode, notification 5 raises RectAoiDragged with the
                    // bounding rectangle of that area.
                    f.Notify(5, IntPtr.Zero);
                    Assert.Equal(new Rect(5, 10, 30, 45), rect);
                }
            });
        }

        [Fact]
        public void RubberBandNotificationsCarryTheRubberData()
        {
            Ui.Run(() =>
            {
                using (var image = new Image(100, 50))
                using (var f = new DisplayForm(image))
                {
                    RubberMeasurementEventArgs drag = null, dragged = null;
                    f.Display.RubberDrag += (s, e) => drag = e;
                    f.Display.RubberDragged += (s, e) => dragged = e;
                    // The corners differ by (3, 4), giving a distance of 5. The angle of 90 is in
                    // degrees and comes out as π/2 radians.
                    var data = new RubberData { x0 = 1, y0 = 2, x1 = 4, y1 = 6, distance = 5, angle = 90 };

                    f.Notify(2, data);
                    // Outside rubber-band mode, notification 2 raises no RubberDrag.
                    Assert.Null(drag);
                    f.Display.LeftMouseButtonBehaviour = LeftMouseButtonMode.RubberBand;
                    f.Notify(2, data);
                    Assert.Equal(new Point(1, 2), drag.StartPoint);
                    // In rubber-band mode the renderer's Area2D drag (6) is the end of a measurement.
                    f.Notify(6, data);
                    Assert.Equal(new Point(4, 6), dragged.EndPoint);
                    Assert.Equal(5, dragged.Distance);
                    Assert.Equal(Math.PI / 2, dragged.Angle.Rad, 9);
                }
            });
        }

        [Fact]
        public void CoordinateSystemNotificationsRaiseTheirEvents()
        {
            Ui.Run(() =>
            {
                using (var f = new DisplayForm())
                {
                    var raised = "";
                    f.Display.CoordinateSystemChanged += (s, e) => raised += "changed ";
                    f.Display.CoordinateSystemClicked += (s, e) => raised += "clicked";
                    // Notification 9 raises CoordinateSystemChanged and 10 raises
                    // CoordinateSystemClicked, in that order.
                    f.Notify(9, IntPtr.Zero);
                    f.Notify(10, IntPtr.Zero);
                    Assert.Equal("changed clicked", raised);
                }
            });
        }
    }
}
