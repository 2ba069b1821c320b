//////////////////////////////////////////////////////////////////////////////////////////////////
//
// CVB -  Common Vision Blox - ImageProcessing
//
// File Name   :  Display.cs
//
// General Description		: User control class for the display control.
//
// Purpose of the module		: Main Display Control / .NET Wrapper
//
//////////////////////////////////////////////////////////////////////////////////////////////////

namespace Evtetix.Cvb.Forms.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Windows.Forms;

    using Properties;
    using Runtime.InteropServices;
    using Image = Evtetix.Cvb.Image;

    /// <summary>
    /// Main Display Control for Cvb .NET
    /// </summary>
    [ToolboxBitmap(typeof (Display), "Display.bmp")]
    [DesignTimeVisible(true)]
    [ToolboxItem(true)]
    public class Display : UserControl
    {
        private const int StatusLineExtent = 20;

        private const bool DirectDrawDefault = false;
        private const BevelStyle BevelStyleDefault = BevelStyle.Both;
        private const CoordinateDisplayStyle CoordinateStyleDefault = CoordinateDisplayStyle.None;
        private const StatusLineStyle StatusLineStyleDefault = StatusLineStyle.Auto;
        private const MouseWheelMode MouseWheelModeDefault = MouseWheelMode.Zoom;
        private const double GainDefault = 1.0;
        private const int OffsetDefault = 0;

        public static readonly Overlays.OverlayDictionary InstalledOverlays = new Overlays.OverlayDictionary();

        /// <summary>
        /// Captures zoom factor and centre so they can be reapplied later, for example after
        /// swapping images. Restore does nothing if the display is gone or has no image.
        /// </summary>
        public class ZoomState
        {
            private readonly Display disp_;
            private Point zoomCenter_;
            private readonly double zoomFactor_;
            
            public ZoomState(Display disp)
            {
                this.disp_ = disp;
                this.zoomCenter_ = this.disp_.ZoomCenter;
                this.zoomFactor_ = this.disp_.ZoomFactor;
            }

            public void Restore()
            {
                if (this.disp_ == null)
                    return;

                if (this.disp_.IsDisposed)
                    return;

                if (this.disp_.Image == null)
                    return;

                // A factor of 0 means no image was attached when the state was captured, so the
                // zoom is left alone.
                if (this.zoomFactor_ != 0)
                    this.disp_.ZoomFactor = this.zoomFactor_;

                // The centre is restored only when the saved zoom is not the fitted panorama view
                // and the saved centre is strictly positive. A captured (-1,-1) for "no image" is
                // therefore never applied, and neither is a centre on row or column 0.
                if (this.zoomFactor_ != this.disp_.PanoramaZoomFactor && this.zoomCenter_.X > 0 && this.zoomCenter_.Y > 0)
                    this.disp_.ZoomCenter = this.zoomCenter_;
            }
        }

        private bool redrawSuppressed_;
        private readonly Overlays.OverlayList overlays_;
        private LeftMouseButtonPaintMode paintMode_;
        private MouseWheelMode mouseWheelMode_ = MouseWheelModeDefault;
        private bool showRuler_;
        private bool showScrollbars_;
        private bool showImageSize_;
        private bool showZoomFactor_;
        private bool showCursorPosition_;
        private bool showGrayValue_;
        private CoordinateDisplayStyle coordinateDisplayStyle_ = CoordinateStyleDefault;
        private string statusLineText_ = string.Empty;
        private StatusLineStyle statusLine_ = StatusLineStyleDefault;
        private Area2D selectedArea2D_;
        private double gain_ = GainDefault;
        private BevelStyle bevels_ = BevelStyleDefault;
        private RightMouseButtonMode rightButtonMode_;
        private LeftMouseButtonMode leftButtonMode_;
        private int offset_;
        private Image image_;
        private Point dragStartLocation_ = Point.Empty;
        private Point dragLocationNow_ = Point.Empty;
        private bool dragFlag_;

        internal SafeCvbObjectHandle handle_;

        /// <summary>
        /// Default constructor
        /// </summary>
        public Display()
        {
            this.overlays_ = new Overlays.OverlayList(this);
            this.InitializeComponent();

            // Opaque plus UserPaint with AllPaintingInWmPaint off lets the native display do all
            // painting, without WinForms erasing the background first.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, false);
            this.SetStyle(ControlStyles.ContainerControl, false);
            this.SetStyle(ControlStyles.Opaque, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            IntPtr disp;
            // A zero handle from CreateDisplay is reported as out of memory.
            DisplayLib.CreateDisplay(out disp);
            if (disp == IntPtr.Zero)
                throw new OutOfMemoryException();

            this.handle_ = new SafeCvbObjectHandle(disp);
            // Reading Handle here forces the window to be created, so the native display can bind
            // to it and post its update message to it.
            Trace.Assert(DisplayLib.SetDisplayWindow(this.handle_.NativeHandle, this.Handle), Messages.ImplementationError);
            Trace.Assert(DisplayLib.SetDisplayUpdateMessage(this.handle_.NativeHandle, (int)DisplayWin32Message.WM_UPDATE), Messages.ImplementationError);

            // ApplyDefaults runs after the native handle exists, because every setter it calls
            // forwards to the native display.
            this.ApplyDefaults();
        }

        private void ApplyDefaults()
        {
            DisplayLib.SetDisplayDirectDraw(this.handle_.NativeHandle, DirectDrawDefault);
            this.Bevels = BevelStyleDefault;
            // Pushes the current BackColor to the native display once. Passing null is fine
            // because the base handler only raises the event.
            this.OnBackColorChanged(null);
            this.Gain = GainDefault;
            this.RestrictZoomPositions = true;
            this.ShowScrollbars = true;
            this.HighBitScaleMode = HighBitScaleMode.AutoScale;
            this.LeftMouseButtonBehaviour = LeftMouseButtonMode.Pan;
            this.RedrawOnPixelContentChanged = true;
        }

        /// <summary>
        /// Clean-up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the native display even on finalizer-driven disposal, and skips a handle
            // that is already invalid.
            if (!(this.handle_ == null || this.handle_.IsInvalid))
                this.handle_.Dispose();

            // An attached image must no longer reach the disposed control.
            if (disposing && this.image_ != null)
                this.image_.PixelContentChanged -= this.Image_PixelContentChanged;

            if (disposing && (this.components != null))
                this.components.Dispose();

            base.Dispose(disposing);
        }

        #region Properties

        /// <summary>
        /// if supported, mouse wheel scrolling can either zoom (ManualZoom) or trigger stepping through the acquisition buffers
        /// </summary>
        [Category("Display")]
        [DefaultValue(MouseWheelModeDefault)]
        [Description("Specifies how mouse wheel movements are being interpreted by the display.")]
        public MouseWheelMode MouseWheelMode
        {
            get => this.mouseWheelMode_;
            set
            {
                // The wheel mode is purely managed state and is read in HandleMouseWheel; no
                // native call is needed.
                if (value == this.mouseWheelMode_)
                    return;

                this.mouseWheelMode_ = value;
            }
        }

        /// <summary>
        /// Test if an image with a high bit resolution is completely visible: 
        /// AutoScale : display image in a 8bit range, values above 255 are set to 255. 
        /// Clip: display image in a 8bit range, values above 255 are clipped and rolled 
        /// with AND FF
        /// </summary>
        [Category("Display")]
        [DefaultValue(HighBitScaleMode.AutoScale)]
        [Description("Specifies the treatment of images > 8 bits per pixel.")]
        public HighBitScaleMode HighBitScaleMode
        {
            get
            {
                int val;
                DisplayLib.GetDisplayHighBitMode(this.handle_.NativeHandle, out val);
                return (HighBitScaleMode)val;
            }
            set
            {
                DisplayLib.SetDisplayHighBitMode(this.handle_.NativeHandle, (int)value);
            }
        }
        
        /// <summary>
        /// With this option it is possible to allow the user to suppress the window paint, update, 
        /// and erase message. This option is very useful when a user wants to add a lot of display 
        /// objects. If this option is not in use then for every added display object the user interface is 
        /// repainted and that takes too much time. It is useful to use the CDispSuppressPaint- functions 
        /// in the constructor of the display. If this option is enabled then the user has to update the 
        /// user interface very frequent otherwise the result is not nice.
        /// </summary>
        [Browsable(false)]
        public bool SuppressPaint
        {
            get => this.redrawSuppressed_;
            set
            {
                if (value == this.redrawSuppressed_)
                    return;

                this.redrawSuppressed_ = value;

                // WM_SETREDRAW with 0 stops the window from repainting until it is re-enabled with
                // 1. Repeated sets of the same value are ignored so the messages stay paired.
                if (this.redrawSuppressed_)
                    User32Lib.SendMessage(this.Handle, Win32Message.WM_SETREDRAW, 0, 0);
                else
                    User32Lib.SendMessage(this.Handle, Win32Message.WM_SETREDRAW, 1, 0);
            }
        }

        /// <summary>
        /// Get a reference to the displays internal <see cref="Evtetix.Cvb.Forms.Overlays.OverlayList"/>.
        /// The Overlay list provides access to all overlays that have been added to the cvDisplay by the user or programmatically
        /// </summary>
        [Browsable(false)]
        public Overlays.OverlayList Overlays => this.overlays_;

        /// <summary>
        /// If <see langword="true" />, enable the usage of DirectDraw functionality to paint the displays contents.
        /// </summary>
        [Category("Display")]
        [DefaultValue(DirectDrawDefault)]
        [Description("Specifies whether DirectDraw or GDI functionality should be used to paint the display. Depending on hardware or driver versions switching the paint functions may yield performance benefits.")]
        public bool UseDirectDraw
        {
            get
            {
                bool val;

                DisplayLib.GetDisplayDirectDraw(this.handle_.NativeHandle, out val);
                return val;
            }
            set => DisplayLib.SetDisplayDirectDraw(this.handle_.NativeHandle, value);
        }

        /// <summary>
        /// if set to true, painting of the display contents is synchronized to the monitor's VSync signal
        /// </summary>
        [Category("Display")]
        [DefaultValue(false)]
        [Description("Enable or disable the VSync mode. VSync mode enabled means that painting of the display contents is synchronized to the Monitor's VSync signal. This helps suppress display artifacts that may appear if the ratio of  your camera's speed and the display rate is unfavorable. However, VSync mode will also reduce the maximum achievable frame rate. CAUTION! Setting this property on more than one Display per UI thread will deadlock your application!")]
        public bool VSync
        {
            get => DisplayLib.GetDisplaySyncRefreshToMonitor(this.handle_.NativeHandle);
            set => DisplayLib.SetDisplaySyncRefreshToMonitor(this.handle_.NativeHandle, value);
        }

        /// <summary>
        /// if set to true, the cvDisplay will not refresh its contents
        /// </summary>
        [Category("Display")]
        [DefaultValue(false)]
        [Description("Enable or disable the manual overlay refresh mode. Take care because with Manual overlay refresh mode you may experience strange display behaviour if you do not refresh your display often enough. Manual display refresh mode however yields better performance when adding or removing lots of display objects.")]
        public bool ManualOverlayRefresh
        {
            get
            {
                bool val;
                DisplayLib.GetManualDisplayRefresh(this.handle_.NativeHandle, out val);
                return val;
            }
            set
            {
                // The previous state is read first, so a switch from manual back to automatic
                // refresh repaints once to catch up on changes made meanwhile.
                bool val = this.ManualOverlayRefresh;
                DisplayLib.SetManualDisplayRefresh(this.handle_.NativeHandle, value);
                if (val && !value) this.Refresh();
            }
        }

        /// <summary>
        /// In some cases it is useful not to scale the image to the maximum of the available control 
        /// size. This function allows the user to scale the image to a certain percentage of the 
        /// cvDisplay client rect. 
        /// </summary>
        public const double ClientRectUsageMin = 0.1;

        /// <summary>
        /// In some cases it is useful not to scale the image to the maximum of the available control 
        /// size. This function allows the user to scale the image to a certain percentage of the 
        /// cvDisplay client rect. 
        /// </summary>
        public const double ClientRectUsageMax = 1.0;

        /// <summary>
        /// Proportion of the control's client area that is used for painting the image 
        /// (between <see cref="ClientRectUsageMin"/> and <see cref="ClientRectUsageMax"/>).
        /// </summary>
        [Category("Display")]
        [DefaultValue(0.95)]
        [Description("Define the proportion of the control's client area to be used for painting the Cvb images.")]
        public double ClientRectUsage
        {
            get
            {
                int percent;
                DisplayLib.GetDisplayRectPercentage(this.handle_.NativeHandle, out percent);
                // The native value is the nearest whole percentage, a half rounded down, so 0.955 is
                // stored as 95 and reads back as 0.95.
                return percent / 100.0;
            }
            set
            {
                // Values outside 0.1 to 1.0 are rejected before anything is sent to the native
                // display.
                if (value > ClientRectUsageMax || value < ClientRectUsageMin)
                    throw new ArgumentOutOfRangeException(string.Format(Messages.ValueOutOfRange, ClientRectUsageMin.ToString("F2"), value.ToString("F2"), ClientRectUsageMax.ToString("F2")));

                DisplayLib.SetDisplayRectPercentage(this.handle_.NativeHandle, ToPercentage(value));
            }
        }

        /// <summary>The nearest whole percentage of a factor, a half rounded down.</summary>
        private static int ToPercentage(double factor)
        {
            return (int)Math.Ceiling(factor * 100 - 0.5);
        }
        
        /// <summary>
        /// This parameter decides if the setting or the clearing of overlay pixels takes place when using 
        /// SetOverlayMask or ModifyOverlayMask with the mouse. 
        /// </summary>
        [Category("Display")]
        [DefaultValue(LeftMouseButtonPaintMode.SetOverlayMask)]
        [Description("Toggling setting/erasing the overlay pixels when in one of the left button drawing modes.")]
        public LeftMouseButtonPaintMode PaintMode
        {
            get => this.paintMode_;
            set
            {
                if (this.paintMode_ == value)
                    return;

                this.paintMode_ = value;
                // The native drawing colour flag is true only in erase mode.
                DisplayLib.SetDisplayDrawingColor(this.handle_.NativeHandle, this.paintMode_ == LeftMouseButtonPaintMode.EraseOverlayMask);
            }
        }

        /// <summary>
        /// Toggle the painting of the image coordinate system tripod.
        /// </summary>
        [Category("Display")]
        [DefaultValue(CoordinateStyleDefault)]
        [Description("Controls the way the coordinate system is being displayed when Left button mode is in 'DefineOrigin'.")]
        public CoordinateDisplayStyle CoordinateDisplayStyle
        {
            get => this.coordinateDisplayStyle_;
            set
            {
                if (value == this.coordinateDisplayStyle_)
                    return;

                this.coordinateDisplayStyle_ = value;

                if (this.coordinateDisplayStyle_ == CoordinateDisplayStyle.None)
                {
                    DisplayLib.DisplayImageCoordinates(this.handle_.NativeHandle, false);
                }
                else
                {
                    DisplayLib.DisplayImageCoordinates(this.handle_.NativeHandle, true);
                    DisplayLib.SetCoordDisplayStyle(this.handle_.NativeHandle, (int) this.coordinateDisplayStyle_);
                }
            }
        }

        /// <summary>
        /// Toggle the display of horizontal and vertical display ruler.
        /// </summary>
        [Category("Display")]
        [DefaultValue(false)]
        [Description("Toggle the display of horizontal and vertical display ruler.")]
        public bool ShowRuler
        {
            get => this.showRuler_;
            set
            {
                if (this.showRuler_ == value)
                    return;

                this.showRuler_ = value;
                DisplayLib.SetDisplayRuler(this.handle_.NativeHandle, this.showRuler_);
            }
        }


        /// <summary>
        /// Zoom factor used in panorama mode
        /// </summary>
        [Category("Zoom")]
        [Description("The zoom factor that will be used in Panorama mode.")]
        public double PanoramaZoomFactor
        {
            get { 
                // Without a live image the panorama factor is reported as 0. ZoomState and the
                // wheel table rely on this.
                if (( Image == null) || (Image.IsDisposed))
                    return 0;
                double panoramaZoom; 

                DisplayLib.GetDisplayPanoramaZoomFactor(this.handle_.NativeHandle, out panoramaZoom);

                return panoramaZoom;
            }
        }


        /// <summary>
        /// Zoom center in image coordinates
        /// </summary>
        [Category("Zoom")]
        [Description("Zoom center position.")]
        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point ZoomCenter
        {
            get
            {
                // Without a live image the centre is reported as (-1,-1).
                if ((Image == null) || (Image.IsDisposed))
                    return new Point(-1,-1);

                int x; int y; double z;
                DisplayLib.GetDisplayZoomFactor(this.handle_.NativeHandle, out x, out y, out z);
                return new Point(x, y);
            }
            set
            {
                var current = this.ZoomCenter;
                if (value == current)
                    return;

                // The centre must lie within [0, Width) × [0, Height). This setter requires an
                // image, because Image is dereferenced for the bounds check.
                if (value.X < 0)
                    throw new ArgumentOutOfRangeException(string.Format(Messages.OutsideImage, "ZoomCenter", value, Image.Size));
                if (value.X >= Image.Width)
                    throw new ArgumentOutOfRangeException(string.Format(Messages.OutsideImage, "ZoomCenter", value, Image.Size));
                if (value.Y < 0)
                    throw new ArgumentOutOfRangeException(string.Format(Messages.OutsideImage, "ZoomCenter", value, Image.Size));
                if (value.Y >= Image.Height)
                    throw new ArgumentOutOfRangeException(string.Format(Messages.OutsideImage, "ZoomCenter", value, Image.Size));

                // Keeps the current zoom factor and moves only the centre.
                DisplayLib.SetDisplayZoomFactor(this.handle_.NativeHandle, value.X, value.Y, this.ZoomFactor);
            }
        }

        /// <summary>
        /// Zoom factor
        /// </summary>
        [Category("Zoom")]
        [ReadOnly(true)]
        [Description("Zoom factor")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double ZoomFactor
        {
            get
            {
                // 0 means there is no live image; a real zoom factor is never 0.
                if ((Image == null) || (Image.IsDisposed))
                    return 0;

                int x; int y; double z;
                DisplayLib.GetDisplayZoomFactor(this.handle_.NativeHandle, out x, out y, out z);
                return z;
            }

            set
            {
                // The setter requires a live image and throws instead of passing a zoom to the
                // native display with nothing attached.
                if (this.Image == null)
                    throw new NullReferenceException();

                if (this.Image.IsDisposed)
                    throw new ObjectDisposedException(string.Format(Messages.GenericObjectDisposed, typeof(Image).Name));

                if (value == this.ZoomFactor)
                    return;

                // Keeps the current centre and changes only the factor.
                DisplayLib.SetDisplayZoomFactor(this.handle_.NativeHandle, this.ZoomCenter.X, this.ZoomCenter.Y, value);
            }
        }
        
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Automatically repaint if the Image PixelContentChanged event was raised.")]
        public bool RedrawOnPixelContentChanged
        {
            get; set;
        }

        private void Image_PixelContentChanged(object sender, RectEventArgs e)
        {
            // The event may be raised on a worker thread, so the repaint is posted to the UI
            // thread. BeginInvoke requires the window handle to exist.
            if (this.RedrawOnPixelContentChanged)
                this.BeginInvoke(new Action(this.Refresh));
        }

        [Category("Zoom")]
        [DefaultValue(true)]
        [Description("Restrict zoom position to prevent border clutter in displays.")]
        public bool RestrictZoomPositions
        {
            get
            {
                // Both accessors check for disposal because the native handle is released in
                // Dispose.
                if (this.IsDisposed)
                    throw new ObjectDisposedException(this.GetType().Name);

                bool restricted;
                DisplayLib.GetDisplayRestrictZoomPositions(this.handle_.NativeHandle, out restricted);
                return restricted;
            }
            set
            {
                if (this.IsDisposed)
                    throw new ObjectDisposedException(this.GetType().Name);

                DisplayLib.SetDisplayRestrictZoomPositions(this.handle_.NativeHandle, value);
                // The restriction changes where the visible area may sit, so the display is
                // repainted at once.
                this.Refresh();
            }
        }

        /// <summary>
        /// Toggle the display of scroll bars when in zoomed mode.
        /// </summary>
        [Category("Display")]
        [DefaultValue(true)]
        [Description("Toggle the display of scroll bars when in zoomed mode.")]
        public bool ShowScrollbars
        {
            get => this.showScrollbars_;
            set
            {
                if (this.showScrollbars_ == value)
                    return;

                this.showScrollbars_ = value;
                DisplayLib.SetDisplayScrollBars(this.handle_.NativeHandle, this.showScrollbars_);
            }
        }

        /// <summary>
        /// Toggle the display of the size of the current image in the display status line.
        /// </summary>
        [Category("Status Line")]
        [DefaultValue(false)]
        [Description("Set to true to display the size of the current image in the display status line.")]
        public bool ShowImageSize
        {
            get => this.showImageSize_;
            set
            {
                if (this.showImageSize_ == value)
                    return;

                this.showImageSize_ = value;
                this.HandleStatusLine();
            }
        }

        /// <summary>
        /// Toggle the display of the current zoom factor in the display status line.
        /// </summary>
        [Category("Status Line")]
        [DefaultValue(false)]
        [Description("Set to true to display the current zoom factor in the display status line.")]
        public bool ShowZoomFactor
        {
            get => this.showZoomFactor_;
            set
            {
                if (this.showZoomFactor_ == value)
                    return;

                this.showZoomFactor_ = value;
                this.HandleStatusLine();
            }
        }

        /// <summary>
        /// Toggle the display of the current cursor position in the display status line.
        /// </summary>
        [Category("Status Line")]
        [DefaultValue(false)]
        [Description("Set to true to display the current cursor position (in image coordinates) in the display status line.")]
        public bool ShowCursorPosition
        {
            get => this.showCursorPosition_;
            set
            {
                if (this.showCursorPosition_ == value)
                    return;

                this.showCursorPosition_ = value;
                this.HandleStatusLine();
            }
        }

        /// <summary>
        /// Toggle the display of the gray value of the pixel currently under the mouse in the display status line.
        /// </summary>
        [Category("Status Line")]
        [DefaultValue(false)]
        [Description("Set to true to display the gray value of the pixel currently under the mouse in the display status line.")]

        public bool ShowGrayValue
        {
            get => this.showGrayValue_;
            set
            {
                if (this.showGrayValue_ == value)
                    return;

                this.showGrayValue_ = value;
                this.HandleStatusLine();
            }
        }

        /// <summary>
        /// Any text to be displayed in the status line.
        /// </summary>
        [Category("Status Line")]
        [DefaultValue("")]
        [Description("User-definable text to be displayed in the display's status line")]
        public string StatusLineText
        {
            get => this.statusLineText_;
            set
            {
                if (this.statusLineText_ == value)
                    return;

                this.statusLineText_ = value;
                this.HandleStatusLine();
            }
        }

        /// <summary>
        /// Status line style with several options like auto, move, empty, etc. 
        /// </summary>
        [Category("Status Line")]
        [DefaultValue(StatusLineStyleDefault)]
        [Description("Select the way the Display uses its status line (Show, Hide, Auto, MouseOver).")]
        public StatusLineStyle StatusLine
        {
            get => this.statusLine_;
            set
            {
                if (this.statusLine_ == value)
                    return;

                this.statusLine_ = value;
                this.HandleStatusLine();
            }
        }

        [Category("Display")]
        [Description("Currently selected area of interest in image coordinates.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Area2D SelectedArea2D
        {
            get
            {
                if (this.Image == null)
                    return Area2D.Empty;

                if (this.Image.IsDisposed)
                    throw new ObjectDisposedException(string.Format(Messages.GenericObjectDisposed, typeof(Image).Name));

                // The selection is stored in pixel coordinates and converted to image coordinates
                // on read.
                return this.Image.PixelToImageCoordinates(this.selectedArea2D_);
            }

            set
            {
                // The setter requires an image. Only the first corner is checked against the image
                // bounds; the others may lie outside.
                var area = this.Image.ImageToPixelCoordinates(value);
                if (!new Rect(Point2D.Empty, Image.Size).Contains(area.P0))
                    throw new ArgumentOutOfRangeException(string.Format(Messages.OutsideImage, "Area2D.P0", area.P0, Image.Size));

                this.selectedArea2D_ = area;
                this.SelectedArea_Updated();
            }
        }

        [Category("Display")]
        [Description("Currently selected area of interest in pixel coordinates.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rect SelectedRectangle
        {
            // Returns the bounding box of the stored pixel-coordinate selection, with no
            // conversion to image coordinates.
            get => this.selectedArea2D_.GetBoundingRect();
            set => this.SelectedArea2D = new Area2D(value);
        }

        /// <summary>
        /// Select the behaviour of the display when using the right mouse button
        /// </summary>
        [Category("Display")]
        [DefaultValue(RightMouseButtonMode.None)]
        [Description("Reaction of the Display control to right mouse button interaction.")]
        public RightMouseButtonMode RightMouseButtonBehaviour
        {
            get => this.rightButtonMode_;
            set
            {
                if (value == this.rightButtonMode_)
                    return;

                this.rightButtonMode_ = value;
                // Native zooming on the right button is enabled only in Zoom mode and disabled for
                // every other mode.
                DisplayLib.EnableDisplayZoom(this.handle_.NativeHandle, this.rightButtonMode_ == RightMouseButtonMode.Zoom);
            }
        }

        /// <summary>
        /// Select the behaviour of the display when using the left mouse button
        /// </summary>
        [Browsable(true)]
        [Category("Display")]
        [DefaultValue(LeftMouseButtonMode.Pan)]
        [Description("Reaction of the Display control to left mouse button interaction.")]
        public LeftMouseButtonMode LeftMouseButtonBehaviour
        {
            get => this.leftButtonMode_;
            set
            {
                if (this.leftButtonMode_ == value)
                    return;

                this.leftButtonMode_ = value;
                DisplayLib.SetDisplayLButtonAction(this.handle_.NativeHandle, (int) this.leftButtonMode_);
                // When switching into an AOI-defining mode, the stored selection is pushed to the
                // native display so the frame appears right away.
                switch (this.leftButtonMode_)
                {
                    case LeftMouseButtonMode.DefineRectAoi:
                    case LeftMouseButtonMode.DefineArea2DAoi:
                        this.SelectedArea_Updated();
                        break;
                }
            }
        }

        /// <summary>
        /// Specifies a gain factor that will be applied to the pixel data while painting.
        /// </summary>
        [Browsable(true)]
        [Category("Display")]
        [DefaultValue(GainDefault)]
        [Description("Gain factor to be applied when displaying the image. The gain factor will not affect the actual image data, only the appearance of the image in the Cvb display.")]
        public double Gain
        {
            get => this.gain_;
            set
            {
                this.gain_ = value;
                // Gain and offset are always sent together, so the native display gets both
                // current values.
                DisplayLib.SetDisplayGainOffset(this.handle_.NativeHandle, this.gain_, this.offset_);
            }
        }

        /// <summary>
        /// Specifies an offset that will be applied to the pixel data while painting.
        /// </summary>
        [Browsable(true)]
        [Category("Display")]
        [DefaultValue(OffsetDefault)]
        [Description("Offset to be applied when displaying the image. The offset will not affect the actual image data, only the appearance of the image in the Cvb display.")]
        public int Offset
        {
            get => this.offset_;
            set
            {
                this.offset_ = value;
                DisplayLib.SetDisplayGainOffset(this.handle_.NativeHandle, this.gain_, this.offset_);
            }
        }


        /// <summary>
        /// Specifies the bevel(s) to be painted around the display
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue(BevelStyleDefault)]
        [Description("Modify the bevels that are painted around the display")]
        public BevelStyle Bevels
        {
            get => this.bevels_;
            set
            {
                this.bevels_ = value;
                // Both maps to both bevel flags, None to neither.
                var outer = ((this.bevels_ == BevelStyle.Outer) || (this.bevels_ == BevelStyle.Both));
                var inner = ((this.bevels_ == BevelStyle.Inner) || (this.bevels_ == BevelStyle.Both));
                DisplayLib.SetDisplayBevels(this.handle_.NativeHandle, inner, outer);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Get or set the <see cref="Evtetix.Cvb.Image"/> that is currently being displayed
        /// </summary>
        [Browsable(false)]
        public Image Image
        {
            get => this.image_;
            set
            {
                // The client-rect usage is read before the new image is attached and written back
                // afterwards, so attaching an image never resets it.
                var factor = this.ClientRectUsage;

                if (value == this.image_)
                    return;

                if (value == null)
                {
                    DisplayLib.SetDisplayImage(this.handle_.NativeHandle, IntPtr.Zero);
                }
                else
                {
                    DisplayLib.SetDisplayImage(this.handle_.NativeHandle, value.Handle);
                }

                DisplayLib.SetDisplayRectPercentage(this.handle_.NativeHandle, ToPercentage(factor));

                // Unsubscribes from the old image before replacing it, so a detached image can no
                // longer trigger repaints of this control.
                if (this.image_ != null)
                    this.image_.PixelContentChanged -= this.Image_PixelContentChanged;

                this.image_ = value;

                if (this.image_ != null)
                {
                    try
                    {
                        // Selecting the whole image may throw, for example when the image has no
                        // pixels. The failure is swallowed so that attaching the image still
                        // succeeds.
                        this.SelectedArea2D = new Area2D(new Rect(Point2D.Empty, this.image_.Size));
                    }
                    // ReSharper disable EmptyGeneralCatchClause
                    catch
                    // ReSharper restore EmptyGeneralCatchClause
                    {}
                    
                    value.PixelContentChanged += this.Image_PixelContentChanged;
                }
                else
                    this.selectedArea2D_ = Area2D.Empty;

                // sync the mousewheel controls current zoom level to the panorama factor
                this.mouseWheelZoomController_.CalculateZoomFactorTable(this.PanoramaZoomFactor);
            }
        }
        
        #endregion

        /// <summary>
        /// Converts a point in client coordinates (relative to the Display's client area) into image coordinates 
        /// according to the current Display settings (offset and zoom). In case a <see cref="DisplayCoordinateSystem">coordinate system</see> 
        /// is defined, the point will be transformed to the desired coordinate system.
        /// </summary>
        /// <returns>Point in image pixel coordinates; or in a <see cref="DisplayCoordinateSystem">coordinate system</see>, if enabled</returns>
        public Point ClientToImage(Point pt)
        {
            int x;
            int y;
            DisplayLib.DisplayClientToImage(this.handle_.NativeHandle, pt.X, pt.Y, out x, out y);
            return new Point(x, y);
        }

        /// <summary>
        /// Converts a point in image coordinates into client coordinates (relative to the Display's client area) 
        /// according to the current Display settings (offset and zoom). In case a <see cref="DisplayCoordinateSystem">coordinate system</see> 
        /// is defined, It is assumed the point is given in this coordinate system and will be transformed accordingly.
        /// </summary>
        public Point ImageToClient(Point pt)
        {
            int x;
            int y;
            DisplayLib.DisplayImageToClient(this.handle_.NativeHandle, pt.X, pt.Y, out x, out y);
            return new Point(x, y);
        }

        #region WndProc and event dispatching

        private static Point LParamToPoint(IntPtr lParam)
        {
            // Splits LParam into the low word as X and the high word as Y, both signed, as screen
            // points left of or above the primary monitor are negative. LParam is read as 64 bits,
            // where such a point does not fit an int, and the high word is shifted arithmetically
            // after masking. Example: 0x00C80064 gives (100, 200).
            return new Point((short) (lParam.ToInt64() & 0xFFFF), (((int) lParam.ToInt64()) & unchecked((int) 0xFFFF0000)) >> 16);
        }

        private void HandleMouseWheel(Point pos, short delta, short keyState)
        {
            // bail out if the mouse is not inside the client area
            if (User32Lib.WindowHandleFromPoint(pos) != this.Handle)
                return;

            switch (this.MouseWheelMode)
            {
                case MouseWheelMode.None: // Nothing to do
                    break;
                case MouseWheelMode.Zoom: // pass along the event and let native display handle zoom
                    this.HandleMouseWheelZoom(pos, delta, (keyState & (int) MouseKeyStateMasks.MK_CONTROL) != 0);
                    break;
            }
        }

        private enum ZoomDirection
        {
            In,
            Out
        }

        /// <summary>
        /// Holds a descending table of wheel zoom factors. It runs from ZOOMFACTORMAX down in steps
        /// of 2^(1/3), about 1.26, and always ends with the current panorama factor. Without an
        /// image only the single value 1 is stored.
        /// </summary>
        private class MouseWheelZoomController
        {
            private const double ZOOMFACTORMAX = 64.0;
            private const double ZOOMSTEPSPEROCTAVE = 3.0;

            /// <summary>
            /// One table step is a third of an octave, 2^(1/3) ≈ 1.2599, so three steps double or
            /// halve the zoom.
            /// </summary>
            private static readonly double ZOOMFACTORSTEP = Math.Pow(2.0, 1.0/ZOOMSTEPSPEROCTAVE);
            /// <summary>
            /// Half a step in log scale, 2^(1/6) ≈ 1.1225. Neighbours closer than this ratio count
            /// as too near to be separate steps.
            /// </summary>
            private static readonly double ZOOMFACTORSTEPMIN = Math.Pow(2.0, 1.0/(ZOOMSTEPSPEROCTAVE*2.0));

            private double[] zoomFactors_;

            // generates the list of zoom steps according to the factors provided by
            // ZOOMFACTORMAX and ZOOMSTEPSPEROCTAVE

            public MouseWheelZoomController()
            {
                this.CalculateZoomFactorTable(0.0);
            }

            public void CalculateZoomFactorTable(double panoramaZoomFactor)
            {
                var values = new List<double>();

                if (panoramaZoomFactor <= 0.0)
                    values.Add(1);
                else
                {
                    var fac = ZOOMFACTORMAX;
                    do
                    {
                        values.Add(fac);
                        fac = fac/ZOOMFACTORSTEP;
                        // Rounds each factor to four decimal places, with a small upward nudge
                        // before rounding. This keeps repeated division from drifting, so equality
                        // tests against table entries stay stable. Example: 64/1.2599 = 50.7968.
                        fac = Math.Round(fac * 10000 + 0.05) / 10000;
                    } while (fac > panoramaZoomFactor);

                    // remove values from table if they are to close to the panorama zoom
                    // (less than 1/2 step)
                    var lastZoomStep = values[values.Count - 1]/ZOOMFACTORSTEPMIN;
                    // Drops the last regular step when the panorama factor lies within half a step
                    // below it. Example: if the last step is 1.0 and the panorama factor is 0.95,
                    // then 0.95 ≥ 1.0/1.1225 is true and 1.0 is removed. A panorama factor of 0.85
                    // is below 0.891, so 1.0 would be kept.
                    if (panoramaZoomFactor >= lastZoomStep)
                        values.RemoveAt(values.Count - 1);

                    // The panorama factor is always the last, smallest entry. Callers compare
                    // Last() against it to detect a stale table.
                    values.Add(panoramaZoomFactor);
                }

                this.zoomFactors_ = values.ToArray();
            }

            public double GetNextWheelZoomFactor(ZoomDirection direction, double currentZoomFactor)
            {
                return this.GetNextWheelZoomFactor(direction, currentZoomFactor, -1);
            }

            public double GetNextWheelZoomFactor(ZoomDirection direction, double currentZoomFactor, double panoramaZoom)
            {
                // Rebuilds the table only when a positive panorama factor is given and differs
                // from the stored last entry. The two-argument overload passes -1 and never
                // triggers this.
                if (panoramaZoom > 0 && this.zoomFactors_.Last() != panoramaZoom)
                    this.CalculateZoomFactorTable(panoramaZoom);

                var newZoom = currentZoomFactor;
                switch (direction)
                {
                    case ZoomDirection.In:
                        // The table is descending, so the last entry larger than the current
                        // factor is the nearest step up. LastOrDefault returns 0 when there is
                        // none, so 0 means already at the top, and the current factor is returned
                        // unchanged.
                        newZoom = this.zoomFactors_.LastOrDefault(x => x > currentZoomFactor);
                        if (newZoom == 0.0)
                            return currentZoomFactor;

                        break;
                    case ZoomDirection.Out:
                        // The first entry smaller than the current factor is the nearest step
                        // down. 0 means nothing is below it, so the zoom stays where it is.
                        newZoom = this.zoomFactors_.FirstOrDefault(x => x < currentZoomFactor);
                        if (newZoom == 0.0)
                            return currentZoomFactor;

                        break;
                }

                // check if the steps are near each other
                // if they are near enough, make a double step
                if (Math.Max(currentZoomFactor, newZoom)/Math.Min(currentZoomFactor, newZoom) < ZOOMFACTORSTEPMIN)
                    switch (direction)
                    {
                        case ZoomDirection.In:
                            if (newZoom < this.zoomFactors_[0])
                                newZoom *= ZOOMFACTORSTEP;

                            break;
                        case ZoomDirection.Out:
                            if (newZoom > this.zoomFactors_[this.zoomFactors_.Length - 1])
                                newZoom /= ZOOMFACTORSTEP;
                            break;
                        default:

                            break;
                    }

                return newZoom;
            }
        }

        private readonly MouseWheelZoomController mouseWheelZoomController_ = new MouseWheelZoomController();

        private void HandleMouseWheelZoom(Point pos, int delta, bool slow)
        {
            var direction = delta > 0 ? ZoomDirection.In : ZoomDirection.Out;

            // Passing the current panorama factor rebuilds the step table when the window or image
            // has changed since the table was last computed.
            var toZoom = this.mouseWheelZoomController_.GetNextWheelZoomFactor(direction, this.ZoomFactor, this.PanoramaZoomFactor);
            if (!slow)
            {
                // one wheel click means two zoom steps
                toZoom = this.mouseWheelZoomController_.GetNextWheelZoomFactor(direction, toZoom);
                toZoom = this.mouseWheelZoomController_.GetNextWheelZoomFactor(direction, toZoom);
            }
            // Any step at or below the panorama factor is sent as -1. The native display treats
            // that as "fit to panorama", so zooming out never goes past the fitted view.
            if (toZoom <= this.PanoramaZoomFactor)
                toZoom = -1; // pass -1 to DisplayLib if zooming of will be performed - this will cause
                             // a automatic zoom to panorama display

            pos = this.PointToClient(pos);
            int x, y;
            DisplayLib.DisplayClientToImage(this.handle_.NativeHandle, pos.X, pos.Y, out x, out y);

            DisplayLib.SetDisplayZoomFactor(this.handle_.NativeHandle, x, y, toZoom);
        }

        [Flags]
        private enum DisplayStatusLineStyle
        {
            Empty = (1 << 0),
            ImgSize = (1 << 1),
            Scale = (1 << 2),
            CursorPos = (1 << 3),
            GrayValue = (1 << 4)
        }

        private void HandleStatusLine()
        {
            this.HandleStatusLine(false);
        }

        private void HandleStatusLine(bool MouseOnStatusLine)
        {
            // Builds the native status-bar flag set from the four Show* properties. The Empty bit
            // is what actually makes the line visible.
            var statusBarParam = (DisplayStatusLineStyle)0;
            statusBarParam |= (this.showImageSize_ ? DisplayStatusLineStyle.ImgSize : 0);
            statusBarParam |= (this.showZoomFactor_ ? DisplayStatusLineStyle.Scale : 0);
            statusBarParam |= (this.showCursorPosition_ ? DisplayStatusLineStyle.CursorPos : 0);
            statusBarParam |= (this.showGrayValue_ ? DisplayStatusLineStyle.GrayValue : 0);

            // A leading space is always added, so the user string is never empty here. In Auto
            // style the line is therefore always shown.
            var user = " " + this.statusLineText_;

            switch (this.statusLine_)
            {
                case StatusLineStyle.Hide:
                    // Hide clears all flags and the user text, whatever the Show* properties say.
                    statusBarParam = (DisplayStatusLineStyle)0;
                    user = string.Empty;
                    break;
                case StatusLineStyle.Auto:
                    if (user != null && user != string.Empty)
                        statusBarParam |= DisplayStatusLineStyle.Empty;
                    break;
                case StatusLineStyle.Show:
                    statusBarParam |= DisplayStatusLineStyle.Empty;
                    break;
                case StatusLineStyle.MouseOver:
                    // In MouseOver style the line is cleared unless the caller reports the cursor
                    // is over the status line. The parameterless overload always passes false.
                    if (MouseOnStatusLine)
                        statusBarParam |= DisplayStatusLineStyle.Empty;
                    else
                    {
                        statusBarParam = (DisplayStatusLineStyle)0;
                        user = string.Empty;
                    }
                    break;
            }

            DisplayLib.SetDisplayStatusBar(this.handle_.NativeHandle, (int) statusBarParam);
            DisplayLib.SetDisplayUserStatus(this.handle_.NativeHandle, user);
        }

        private void SelectedArea_Updated()
        {
            // Without a live image there is nothing to convert, so the native selection is left
            // unchanged.
            if (this.Image == null || this.Image.IsDisposed)
                return;

            switch (this.LeftMouseButtonBehaviour)
            {
                case LeftMouseButtonMode.DefineRectAoi:
                    // In rectangle mode the native display receives only the bounding rectangle of
                    // the stored area, converted to image coordinates. In Area2D mode it receives
                    // the full parallelogram.
                    DisplayLib.SetDisplaySelectArea(this.handle_.NativeHandle, new Area2D(this.Image.PixelToImageCoordinates(this.selectedArea2D_).GetBoundingRect()));
                    break;
                case LeftMouseButtonMode.DefineArea2DAoi:
                    DisplayLib.SetDisplaySelectArea(this.handle_.NativeHandle, this.Image.PixelToImageCoordinates(this.selectedArea2D_));
                    break;
            }
        }

        internal int GetNextDisplayObjectID()
        {
            // The ID pool is not synchronised, so it may only be used on the thread that owns the
            // control.
            if (this.InvokeRequired)
                throw new InvalidOperationException(string.Format(Messages.ThreadContext, typeof(Display).Name));

            // IDs are taken from a stack that always holds at least one entry. When the last free
            // ID is popped, the next higher one is pushed, so IDs handed back are reused first and
            // fresh IDs count up from 0.
            var id = this.availableOverlayIDs_.Pop();
            if (this.availableOverlayIDs_.Count == 0)
                this.availableOverlayIDs_.Push(id + 1);

            return id;
        }

        internal void HandBackDisplayObjectID(int id)
        {
            if (this.InvokeRequired)
                throw new InvalidOperationException(string.Format(Messages.ThreadContext, typeof(Display).Name));

            // Returned IDs go on top of the stack and are reused first. Returning the same ID
            // twice would let it be given out twice.
            this.availableOverlayIDs_.Push(id);
        }

        internal static int ColorToInt(Color col)
        {
            // Packs the colour as 0x00BBGGRR, the Win32 COLORREF layout. Example: pure red
            // (255,0,0) becomes 0x0000FF.
            return col.R | (col.G << 8) | (col.B << 16);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            DisplayLib.SetDisplayBackColor(this.handle_.NativeHandle, ColorToInt(this.BackColor));
        }

        /// <summary>
        /// Event that will be raised when the coordinate system has been changed by clicking into the display.
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("Event that will be fired when the coordinate system has been changed by clicking into the display.")]
        public event EventHandler<EventArgs> CoordinateSystemChanged;

        /// <summary>
        /// Event that will be raised when the coordinate system has been left-clicked.
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("Event that will be fired when the coordinate system has been left-clicked.")]
        public event EventHandler<EventArgs> CoordinateSystemClicked;

        /// <summary>
        /// Event that will be raised when the overlay mask has just changed.
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("Event that will be fired whenever the user has modified the overlay information of the image via mouse-painting.")]
        public event EventHandler<EventArgs> OverlayMaskChanged;

        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("will be raised when the user finished dragging in rubber mode")]
        public event EventHandler<RubberMeasurementEventArgs> RubberDragged;

        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("will be raised when the user drags with the left mouse button down on the display to perform measurements (if LeftButtonMode is set accordingly)")]
        public event EventHandler<RubberMeasurementEventArgs> RubberDrag;

        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("will be raised when the Rectangular AOI changed and the user still holds down the left mouse button")]
        public event EventHandler<RectDragEventArgs> RectAoiDrag;

        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("will be raised when the Rectangular AOI changed and the user no longer holds down the left mouse button")]
        public event EventHandler<RectDragEventArgs> RectAoiDragged;

        /// <summary>
        /// will be raised when the Parallelogram AOI changed and the user still holds down the left mouse button
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("will be raised when the Parallelogram AOI changed and the user still holds down the left mouse button")]
        public event EventHandler<Area2DDragEventArgs> Area2DAoiDrag;

        /// <summary>
        /// Event that will be raised when the Parallelogram AOI changed and the user no longer holds down the left mouse button
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("will be raised when the Parallelogram AOI changed and the user no longer holds down the left mouse button")]
        public event EventHandler<Area2DDragEventArgs> Area2DAoiDragged;

        /// <summary>
        /// Event that will be raised when the a display label has been clicked.
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("Event that will be raised when the a display label has been clicked.")]
        public event EventHandler<LabelEventArgs> LabelClicked;

        /// <summary>
        /// Event that will be raised while a display label is being dragged.
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("Event that will be raised while a display label is being dragged.")]
        public event EventHandler<LabelEventArgs> LabelDrag;

        /// <summary>
        /// Event that will be raised when a display label is no longer being dragged.
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("Event that will be raised when a display label is no longer being dragged.")]
        public event EventHandler<LabelEventArgs> LabelDragged;
        
        /// <summary>
        /// Event that will be raised when the a display label has been clicked.
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("Event that will be raised when the a display label has been clicked.")]
        public event EventHandler<OverlayPluginEventArgs> OverlayPluginClicked;

        /// <summary>
        /// Event that will be raised while a display overlay is being dragged.
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("Event that will be raised while a display overlay is being dragged.")]
        public event EventHandler<OverlayPluginEventArgs> OverlayPluginDrag;

        /// <summary>
        /// Event that will be raised when a display overlay is no longer being dragged.
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("Event that will be raised when a display overlay is no longer being dragged.")]
        public event EventHandler<OverlayPluginEventArgs> OverlayPluginDragged;

        /// <summary>
        /// Event that will be raised when the a display label has been clicked.
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("Event that will be raised when the a display label has been clicked.")]
        public event EventHandler<UserOverlayEventArgs> UserOverlayClicked;

        /// <summary>
        /// Event that will be raised while a display overlay is being dragged.
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("Event that will be raised while a display overlay is being dragged.")]
        public event EventHandler<UserOverlayEventArgs> UserOverlayDrag;

        /// <summary>
        /// Event that will be raised when a display overlay is no longer being dragged.
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("Event that will be raised when a display overlay is no longer being dragged.")]
        public event EventHandler<UserOverlayEventArgs> UserOverlayDragged;

        /// <summary>
        /// Event that will be raised when the display's status line has been updated.
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("Event that will be raised when the display's status line has been updated.")]
        public event EventHandler<StatusLineUpdatedEventArgs> StatusLineUpdated;

        /// <summary>
        /// Event that will be raised when the the mouse cursor is located over a display label.
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("Event that will be raised when the the mouse cursor is located over a display label.")]
        public event EventHandler<LabelEventArgs> LabelMouseOver;

        /// <summary>
        /// Event that will be raised when the the mouse cursor is located over an overlay plugin.
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("Event that will be raised when the the mouse cursor is located over an overlay plugin.")]
        public event EventHandler<OverlayPluginMouseOverEventArgs> OverlayPluginMouseOver;

        /// <summary>
        /// Event that will be raised when the the mouse cursor is located over an user overlay.
        /// </summary>
        [Category("Display Interaction")]
        [Browsable(true)]
        [Description("Event that will be raised when the the mouse cursor is located over an user overlay.")]
        public event EventHandler<UserOverlayMouseOverEventArgs> UserOverlayMouseOver;

        [StructLayout(LayoutKind.Sequential)]
        private struct MouseOverData
        {
            public int ID;
            public int DragHandle;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RubberData
        {
            public int x0;
            public int y0;
            public int x1;
            public int y1;
            public double distance;
            public double angle;
        }

        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        protected override void WndProc(ref Message m)
        {
            var forwardMessageToDisplay = false;

            switch ((Win32Message)m.Msg)
            {
                case Win32Message.WM_MOUSEMOVE:
                    this.dragLocationNow_ = LParamToPoint(m.LParam);
                    // In MouseOver style the status line is shown only while the cursor is within
                    // StatusLineExtent pixels of the bottom edge. Example: with a height of 146, Y
                    // ≥ 126 counts as on the line.
                    if (this.statusLine_ == StatusLineStyle.MouseOver)
                    {
                        var onStatusLine = false;
                        if (this.Height - this.dragLocationNow_.Y <= StatusLineExtent )
                            onStatusLine = true;

                        this.HandleStatusLine(onStatusLine);
                    }
                    forwardMessageToDisplay = true;
                    break;

                case Win32Message.WM_LBUTTONDOWN:
                    this.dragStartLocation_ = LParamToPoint(m.LParam);
                    forwardMessageToDisplay = true;
                    break;

                case Win32Message.WM_SIZE: // any change in window size will also change pan area
                    // sync the mousewheel controls current zoom level to the panorama factor
                    this.mouseWheelZoomController_.CalculateZoomFactorTable(this.PanoramaZoomFactor);
                    forwardMessageToDisplay = true;
                    break;

                case Win32Message.WM_PAINT:
                case Win32Message.WM_TIMER:
                case Win32Message.WM_HSCROLL:
                case Win32Message.WM_VSCROLL:
                case Win32Message.WM_LBUTTONUP:
                case Win32Message.WM_RBUTTONDOWN:
                case Win32Message.WM_RBUTTONUP:
                    forwardMessageToDisplay = true;
                    break;

                case Win32Message.WM_MOUSEWHEEL:
                    // WM_MOUSEWHEEL packs the wheel delta in the high word of WParam and the key
                    // state in the low word; both are cast to short so a negative delta (wheel
                    // turned towards the user) keeps its sign. The message is handled here only
                    // and never forwarded to the native display.
                    this.HandleMouseWheel(LParamToPoint(m.LParam), (short) ((m.WParam.ToInt64() & 0xFFFF0000) >> 16), (short) (m.WParam.ToInt64() & 0xFFFF));
                    break;

                case (Win32Message)DisplayWin32Message.WM_UPDATE:
                    this.WndProcDisplay(ref m);
                    // The update message comes from the native display itself. Forwarding it back
                    // would feed it its own notification.
                    forwardMessageToDisplay = false; // already forwarded by ourselves
                    break;
                
            }

            // Once the native handle is released, nothing more is forwarded; base processing still
            // runs.
            if (this.handle_.IsInvalid)
                forwardMessageToDisplay = false;

            if (forwardMessageToDisplay)
                DisplayLib.DisplayMessageHandler(this.handle_.NativeHandle, m.Msg, m.WParam, m.LParam);
            
            base.WndProc(ref m);
        }

        private enum DisplayWParam
        {
            MeasurementRubberDrag = 2, // position of a rubber measurement changed, but user still holds the mouse button down
            MeasurementRubberDragged = 3, // position of a rubber measurement changed, the user released the mouse button
            RectAoiDrag = 4, // AOI of a rectangular aoi display changed, the user still holds the mouse button down
            RectAoiDragged = 5, // AOI of a rectangular aoi display changed, the user released the mouse button
            Area2DAoiDrag = 6, // AOI of a parallelogram aoi display changed, the user still holds the mouse button down
            Area2DAoiDragged = 7, // AOI of a parallelogram aoi display changed, the user released the mouse button
            CoordinateSystemChanged = 9, // origin of the image coordiantre system has changed
            CoordinateSystemClicked = 10, // user left-clicked on the canvas when coordinate system handling is active
            OverlayMaskChanged = 11, // overlay mask was changed by painting
            LabelClicked = 12, // user left-clicked on a label
            LabelDrag = 13, // user is dragging a label
            LabelDragged = 14, // user has finished dragging a label
            UserObjectClicked = 15, // user object was clicked (ID in lparam)
            UserObjectDrag = 16, // user is dragging an object
            UserObjectDragged = 17, // user has finished dragging an object
            StatusLineUpdated = 19, // status bar has been updated
            LabelMouseOver = 20, // mouse is hovering over a label
            UserObjectMouseOver = 21, // mouse is hovering over an user object
        }

        private enum DisplayWin32Message
        {
            WM_UPDATE = 0x507
        }

        private readonly Stack<int> availableOverlayIDs_ = new Stack<int>(new[] {0});
        
        /// <summary>
        /// Message Pump for the Display
        /// </summary>
        protected virtual void WndProcDisplay(ref Message m)
        {
            // Only the private update message raised by the native display is decoded here. Every
            // other message is ignored.
            if (m.Msg != (int) DisplayWin32Message.WM_UPDATE)
                return;

            // In rubber band mode the native display reports the end of a drag as an Area2D drag.
            // It is remapped here so the switch below treats it as a finished rubber measurement.
            if (this.LeftMouseButtonBehaviour == LeftMouseButtonMode.RubberBand &&
                m.WParam == (IntPtr) DisplayWParam.Area2DAoiDrag)
                m.WParam = (IntPtr) DisplayWParam.MeasurementRubberDragged;

            switch ((int) m.WParam)
            {
                default:
                    return;
                case (int) DisplayWParam.RectAoiDrag:
                    this.UpdateAoi();
                    if (this.LeftMouseButtonBehaviour == LeftMouseButtonMode.DefineRectAoi)
                        this.OnRectAoiDrag(new RectDragEventArgs(this.SelectedRectangle));
                    break;
                case (int) DisplayWParam.RectAoiDragged:
                    this.UpdateAoi();
                    this.OnRectangleAoiDragged(new RectDragEventArgs(this.SelectedRectangle));
                    break;
                case (int) DisplayWParam.Area2DAoiDrag:
                    //message is sent when rubber mode is used
                    this.UpdateAoi();
                    this.OnArea2DAoiDrag(new Area2DDragEventArgs(this.SelectedArea2D));
                    break;
                case (int) DisplayWParam.Area2DAoiDragged:
                    this.UpdateAoi();
                    this.OnArea2DAoiDragged(new Area2DDragEventArgs(this.SelectedArea2D));
                    break;
                case (int) DisplayWParam.MeasurementRubberDrag:
                    if (this.LeftMouseButtonBehaviour != LeftMouseButtonMode.RubberBand)
                        break;

                    this.OnRubberDrag(this.GetRubberData(m.LParam));
                    break;
                case (int) DisplayWParam.MeasurementRubberDragged:
                    this.OnRubberDragged(this.GetRubberData(m.LParam));
                    break;
                case (int) DisplayWParam.LabelClicked:
                    this.OnLabelClicked((int) m.LParam);
                    break;
                case (int) DisplayWParam.LabelDrag:
                    this.OnLabelDrag((int) m.LParam);
                    break;
                case (int) DisplayWParam.LabelDragged:
                    // A release without an earlier drag message means the label was only clicked.
                    // dragFlag_ is set by the drag handlers and cleared by the dragged handlers.
                    if (this.dragFlag_)
                        this.OnLabelDragged((int) m.LParam);
                    else
                        this.OnLabelClicked((int) m.LParam);
                    break;
                case (int) DisplayWParam.UserObjectClicked:
                    this.OnOverlayClicked((int) m.LParam);
                    break;
                case (int) DisplayWParam.UserObjectDrag:
                    this.OnOverlayDrag((int) m.LParam);
                    break;
                case (int) DisplayWParam.UserObjectDragged:
                    if (this.dragFlag_)
                        this.OnOverlayDragged((int) m.LParam);
                    else
                        this.OnOverlayClicked((int) m.LParam);
                    break;
                case (int) DisplayWParam.OverlayMaskChanged:
                    // Mask-changed notifications are only raised when a live image with an overlay
                    // mask is attached.
                    if (this.Image == null || this.Image.IsDisposed || !this.Image.HasOverlayMask)
                        break;

                    this.OnOverlayMaskChanged(new EventArgs());
                    break;
                case (int) DisplayWParam.CoordinateSystemChanged:
                    this.OnCoordinateSystemChanged(new EventArgs());
                    break;
                case (int) DisplayWParam.CoordinateSystemClicked:
                    this.OnCoordinateSystemClicked(new EventArgs());
                    break;
                case (int) DisplayWParam.StatusLineUpdated:
                    this.OnStatusLineUpdated(m.LParam);
                    break;
                case (int) DisplayWParam.LabelMouseOver:
                    // Mouse-over notifications are suppressed while a label or overlay is being
                    // dragged.
                    if (!this.dragFlag_)
                        this.OnLabelMouseOver(this.GetMouseOverData(m.LParam));
                    break;
                case (int) DisplayWParam.UserObjectMouseOver:
                    if (!this.dragFlag_)
                        this.OnOverlayMouseOver(this.GetMouseOverData(m.LParam));
                    break;
            }
        }

        private void UpdateAoi()
        {
            Area2D area;
            DisplayLib.GetDisplaySelectArea(this.handle_.NativeHandle, out area);
            // UpdateAoi dereferences Image and so requires an image to be attached when an AOI
            // message arrives.
            this.selectedArea2D_ = this.Image.ImageToPixelCoordinates(area);
            if (this.LeftMouseButtonBehaviour != LeftMouseButtonMode.DefineRectAoi)
                return;
            // In rectangle mode the second and third corners returned by the native selection are
            // swapped before being stored. Every other mode keeps the order as returned.
            var p1 = this.selectedArea2D_.P1;
            this.selectedArea2D_.P1 = this.selectedArea2D_.P2;
            this.selectedArea2D_.P2 = p1;
        }

        private RubberMeasurementEventArgs GetRubberData(IntPtr lParam)
        {
            unsafe
            {
                // LParam points to a native RubberData block that is laid out sequentially. It is
                // read at once, while the message is being handled, and copied into managed event
                // arguments.
                var rubberData = (RubberData*) lParam;
                return new RubberMeasurementEventArgs(new Point(rubberData->x0, rubberData->y0), new Point(rubberData->x1, rubberData->y1), rubberData->distance, rubberData->angle);
            }
        }

        private MouseOverData GetMouseOverData(IntPtr lParam)
        {
            unsafe
            {
                // Copies the native MouseOverData block by value so that nothing keeps pointing
                // into the message memory.
                return *((MouseOverData*) lParam);
            }
        }

        private void OnLabelMouseOver(MouseOverData data)
        {
            var displayLabel = this.overlays_.GetByID(data.ID) as Overlays.DisplayLabel;
            Trace.Assert(displayLabel != null, Messages.ImplementationError);
            this.OnLabelMouseOver(new LabelEventArgs(displayLabel));
        }

        protected virtual void OnLabelMouseOver(LabelEventArgs args)
        {
            LabelMouseOver?.Invoke(this, args);
        }

        private void OnOverlayMouseOver(MouseOverData data)
        {
            int numVertices;
            DisplayLib.GetDisplayUserObjectNumVertices(this.handle_.NativeHandle, data.ID, out numVertices);
            // A drag handle index at or beyond the object's vertex count (for objects with more
            // than one vertex) is reported as -1, meaning no handle.
            if (numVertices > 1 && data.DragHandle >= numVertices)
                data.DragHandle = -1;

            var overlay = this.overlays_.GetByID(data.ID);
            if (overlay is Overlays.OverlayPluginBase)
            {
                var plugin = overlay as Overlays.OverlayPluginBase;
                this.OnOverlayPluginMouseOver(new OverlayPluginMouseOverEventArgs(plugin, data.DragHandle));
                return;
            }

            if (overlay is Overlays.UserOverlay)
            {
                this.OnUserOverlayMouseOver(new UserOverlayMouseOverEventArgs(overlay as Overlays.UserOverlay, data.DragHandle));
                return;
            }

            // should leave the if cascade either through the UserObject cast or by returning
            Trace.Assert(overlay != null, Messages.ImplementationError);
        }

        protected virtual void OnOverlayPluginMouseOver(OverlayPluginMouseOverEventArgs args)
        {
            OverlayPluginMouseOver?.Invoke(this, args);
        }

        protected virtual void OnUserOverlayMouseOver(UserOverlayMouseOverEventArgs args)
        {
            UserOverlayMouseOver?.Invoke(this, args);
        }

        private void OnStatusLineUpdated(IntPtr lParam)
        {
            unsafe
            {
                // LParam points to a zero-terminated UTF-16 string owned by the native display. It
                // is copied into a managed string during the message.
                var status = new string((char*) lParam);
                this.OnStatusLineUpdated(new StatusLineUpdatedEventArgs(status));
            }
        }

        protected virtual void OnStatusLineUpdated(StatusLineUpdatedEventArgs args)
        {
            StatusLineUpdated?.Invoke(this, args);
        }

        protected virtual void OnArea2DAoiDrag(Area2DDragEventArgs args)
        {
            Area2DAoiDrag?.Invoke(this, args);
        }

        protected virtual void OnArea2DAoiDragged(Area2DDragEventArgs args)
        {
            Area2DAoiDragged?.Invoke(this, args);
        }

        protected virtual void OnRectAoiDrag(RectDragEventArgs args)
        {
            RectAoiDrag?.Invoke(this, args);
        }

        protected virtual void OnRectangleAoiDragged(RectDragEventArgs args)
        {
            RectAoiDragged?.Invoke(this, args);
        }

        private void OnOverlayClicked(int overlayID)
        {
            // Skips the overlay lookup entirely when no click handler is attached.
            if (OverlayPluginClicked == null && UserOverlayClicked == null)
                return;
            var overlay = this.overlays_.GetByID(overlayID);
            if (overlay is Overlays.OverlayPluginBase)
            {
                this.OnOverlayPluginClicked(new OverlayPluginEventArgs(overlay as Overlays.OverlayPluginBase));
                return;
            }

            if (overlay is Overlays.UserOverlay)
            {
                this.OnUserOverlayClicked(new UserOverlayEventArgs(overlay as Overlays.UserOverlay));
                return;
            }

            Trace.Assert(overlay != null, Messages.ImplementationError);
        }

        protected virtual void OnOverlayPluginClicked(OverlayPluginEventArgs args)
        {
            OverlayPluginClicked?.Invoke(this, args);
        }

        protected virtual void OnUserOverlayClicked(UserOverlayEventArgs args)
        {
            UserOverlayClicked?.Invoke(this, args);
        }

        private void OnOverlayDrag(int overlayID)
        {
            dragFlag_ = true;
            var overlay = this.overlays_.GetByID(overlayID);
            if (overlay is Overlays.OverlayPluginBase)
            {
                var plugin = overlay as Overlays.OverlayPluginBase;
                // The plugin's vertices are refreshed from the native object before handlers see
                // it, so they read the position after the drag.
                plugin.UpdateVertices();
                this.OnOverlayPluginDrag(new OverlayPluginEventArgs(plugin));
                return;
            }

            if (overlay is Overlays.UserOverlay)
            {
                this.OnUserOverlayDrag(new UserOverlayEventArgs(overlay as Overlays.UserOverlay));
                return;
            }

            Trace.Assert(overlay != null, Messages.ImplementationError);
        }

        protected virtual void OnOverlayPluginDrag(OverlayPluginEventArgs args)
        {
            OverlayPluginDrag?.Invoke(this, args);
        }

        protected virtual void OnUserOverlayDrag(UserOverlayEventArgs args)
        {
            UserOverlayDrag?.Invoke(this, args);
        }

        private void OnOverlayDragged(int overlayID)
        {
            dragFlag_ = false;
            var overlay = this.overlays_.GetByID(overlayID);
            if (overlay is Overlays.OverlayPluginBase)
            {
                var plugin = overlay as Overlays.OverlayPluginBase;
                plugin.UpdateVertices();
                this.OnOverlayPluginDragged(new OverlayPluginEventArgs(plugin));
                return;
            }

            if (overlay is Overlays.UserOverlay)
            {
                this.OnUserOverlayDragged(new UserOverlayEventArgs(overlay as Overlays.UserOverlay));
                return;
            }

            Trace.Assert(overlay != null, Messages.ImplementationError);
        }

        protected virtual void OnOverlayPluginDragged(OverlayPluginEventArgs args)
        {
            OverlayPluginDragged?.Invoke(this, args);
        }

        protected virtual void OnUserOverlayDragged(UserOverlayEventArgs args)
        {
            UserOverlayDragged?.Invoke(this, args);
        }

        private void OnLabelClicked(int labelID)
        {
            if (LabelClicked == null)
                return;

            var displayLabel = this.overlays_.GetByID(labelID) as Overlays.DisplayLabel;
            Trace.Assert(displayLabel != null, Messages.ImplementationError);
            this.OnLabelClicked(new LabelEventArgs(displayLabel));
        }

        protected virtual void OnLabelClicked(LabelEventArgs args)
        {
            LabelClicked?.Invoke(this, args);
        }

        private void OnLabelDrag(int labelID)
        {
            dragFlag_ = true;
            var displayLabel = this.overlays_.GetByID(labelID) as Overlays.DisplayLabel;
            // Reads Location only for its side effect in the getter, which brings the stored
            // position in step with the renderer whether or not a handler is attached.
            _ = displayLabel.Location;
            if (LabelDrag == null)
                return;
            this.OnLabelDrag(new LabelEventArgs(displayLabel));
        }

        protected virtual void OnLabelDrag(LabelEventArgs args)
        {
            LabelDrag?.Invoke(this, args);
        }

        private void OnLabelDragged(int labelID)
        {
            dragFlag_ = false;
            var displayLabel = this.overlays_.GetByID(labelID) as Overlays.DisplayLabel;
            Trace.Assert(displayLabel != null, Messages.ImplementationError);
            _ = displayLabel.Location;
            if (LabelDragged == null)
                return;

            this.OnLabelDragged(new LabelEventArgs(displayLabel));
        }

        protected virtual void OnLabelDragged(LabelEventArgs args)
        {
            LabelDragged?.Invoke(this, args);
        }

        private void OnRubberDrag(RubberMeasurementEventArgs args)
        {
            if (RubberDrag == null)
                return;
            this.OnRubberMeasurement(args);
        }

        private void OnRubberDragged(RubberMeasurementEventArgs args)
        {
            if (RubberDragged == null)
                return;
            this.OnRubberMeasurementFinished(args);
        }

        protected virtual void OnRubberMeasurement(RubberMeasurementEventArgs args)
        {
            RubberDrag?.Invoke(this, args);
        }

        protected virtual void OnRubberMeasurementFinished(RubberMeasurementEventArgs args)
        {
            RubberDragged?.Invoke(this, args);
        }

        protected virtual void OnOverlayMaskChanged(EventArgs args)
        {
            OverlayMaskChanged?.Invoke(this, args);
        }

        protected virtual void OnCoordinateSystemClicked(EventArgs args)
        {
            CoordinateSystemClicked?.Invoke(this, args);
        }

        protected virtual void OnCoordinateSystemChanged(EventArgs args)
        {
            CoordinateSystemChanged?.Invoke(this, args);
        }
        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private Container components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CVDisplay
            // 
            this.AutoScaleDimensions = new SizeF(6.0F, 13.0F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "CVDisplay";
            this.Size = new Size(133, 146);
            this.ResumeLayout(false);
        }

        #endregion
    }


}
