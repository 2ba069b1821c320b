using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Evtetix.Cvb.Forms.Overlays.PluginData;
using Evtetix.Cvb.Forms.Properties;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>
    /// Defines a base class for overlay plugins defining additional pen related settings.
    /// </summary>
    /// <remarks>
    /// Primarily intended for inheritance by specific overlays like lines, polygons etc.
    /// </remarks>
    public abstract class PenStyleOverlayPluginBase : ExtendedOverlayPluginBase<PenStylePlugInData>
    {
        // dashstyle of overlay
        private DashStyle dashStyle_;

        // width of this overlay
        private int penWidth_ = 1;

        /// <summary>
        /// Constructor that initializes basic overlay settings.
        /// </summary>
        /// <param name="text">Text of the overlay.</param>
        /// <param name="canDrag">Specifies whether the overlay may be moved around or not.</param>
        /// <param name="color">Color to be used for painting the overlay.</param>
        /// <param name="xorPaint">Specifies whether the overlay is painted using XOR mode or not.</param>
        /// <param name="filled">Specifies whether the overlay is filled or not.</param>
        /// <param name="vertices">Vertices defining this overlay. Should contain either of the following: the
        /// required minimum number of vertices or the maximum number of vertices as specified by the plugin.</param>
        /// <param name="info">Information specifying the plugin to be used for creation.</param>
        /// <param name="tag">Arbitrary object that can be metadata for the overlay.</param>
        protected PenStyleOverlayPluginBase(string text,
            bool canDrag,
            Color color,
            bool xorPaint,
            bool filled,
            Point[] vertices,
            OverlayPluginInfo info,
            object tag)
            : base(text, canDrag, color, xorPaint, filled, vertices, info, tag)
        {
        }

        /// <summary>
        /// Constructor that initializes basic overlay settings.
        /// </summary>
        /// <param name="text">Text of the overlay.</param>
        /// <param name="canDrag">Specifies whether the overlay may be moved around or not.</param>
        /// <param name="color">Color to be used for painting the overlay.</param>
        /// <param name="xorPaint">Specifies whether the overlay is painted using XOR mode or not.</param>
        /// <param name="filled">Specifies whether the overlay is filled or not.</param>
        /// <param name="vertices">Vertices defining this overlay. Should contain either of the following: the
        /// required minimum number of vertices or the maximum number of vertices as specified by the plugin.</param>
        /// <param name="info">Information specifying the plugin to be used for creation.</param>
        /// <param name="dashStyle">Defines the pen's dash style.</param>
        /// <param name="penWidth">Defines the pen's width.</param>
        /// <param name="tag">Arbitrary object that can be metadata for the overlay.</param>
        /// <remarks>
        /// Valid values for the dash style are "Solid", "Dash", "Dot", "DashDot" and "DashDotDot". "Custom" dash styles aren't supported
        /// presently. Note that the dash style setting only has an effect if the pen width is 1, otherwise a solid brush is used.
        /// </remarks>
        protected PenStyleOverlayPluginBase(string text,
            bool canDrag,
            Color color,
            bool xorPaint,
            bool filled,
            Point[] vertices,
            OverlayPluginInfo info,
            DashStyle dashStyle,
            int penWidth, 
            object tag)
            : base(text, canDrag, color, xorPaint, filled, vertices, info, tag)
        {
            // check parameters
            if(penWidth <= 0) throw new ArgumentException(string.Format(Messages.UnsupportedValue, penWidth, "> 0"));
            // DashStyle has six members, so rejecting Custom leaves exactly the five listed in the
            // message.
            if(dashStyle == DashStyle.Custom) throw new ArgumentException(string.Format(Messages.UnsupportedValue, dashStyle ,"Solid, Dash, Dot, DashDot, DashDotDot"));

            // initialize parameters
            dashStyle_ = dashStyle;
            penWidth_ = penWidth;
            // Fills opiData_ from the checked values without recreating, since no display is
            // attached during construction.
            OpiDataPropertyChanged(true);
        }

        /// <summary>
        /// Gets or sets the width of the pen used to render this overlay.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Width of the pen to be used for painting.")]
        public int PenWidth
        {
            get { return penWidth_; }
            set
            {
                // The check runs before the same-value shortcut, so 0 or a negative width always
                // throws.
                if(value <= 0) throw new ArgumentException(string.Format(Messages.UnsupportedValue, value, "> 0"));
                if (value == penWidth_)
                    return;

                penWidth_ = value;
                OpiDataPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the dash style of the pen used to render
        /// this overlay.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Dash style to be used for painting. " +
                                           "Only effective if the pen width is 1.")]
        public DashStyle DashStyle
        {
            // Reports Solid whenever the width is not 1 but keeps the stored style. For example,
            // width 3 with Dash stored reads Solid, and reads Dash again once the width is set
            // back to 1.
            get { return penWidth_ == 1 ? dashStyle_ : DashStyle.Solid; }
            set
            {
                if (value == DashStyle.Custom) throw new ArgumentException(string.Format(Messages.UnsupportedValue, value, "Solid, Dash, Dot, DashDot, DashDotDot"));
                // The value is compared with the stored style, not with the getter. At width 3
                // with Dash stored, assigning Solid changes the stored style and recreates the
                // overlay, although the getter reads Solid before and after.
                if (value == dashStyle_) return;

                dashStyle_ = value;
                OpiDataPropertyChanged();
            }
        }

        /// <summary>
        /// Creates plugin data taking all important settings like dash style and pen width into account.
        /// </summary>
        /// <returns>New plugin data structure used for instantiation of the native overlay plugin.</returns>
        protected override PenStylePlugInData CreatePluginData()
        {
            // Passes the stored style even when the width is not 1.
            return new PenStylePlugInData(dashStyle_, penWidth_);
        }
    }
}
