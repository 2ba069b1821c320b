using System;
using System.ComponentModel;
using System.Drawing;

using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Overlays.PluginData;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>A text overlay.</summary>
    /// <remarks>See also: <see cref="Evtetix.Cvb.Overlays.Text(string, bool, Color, Point, Font)">StandardOverlays.Text</see>.</remarks>
    public class TextOverlay : ExtendedOverlayPluginBase<TextOutPlugInData>
    {
        /// <summary>
        /// Font, focus marker and rotation live in plugin data; only the location is a vertex.
        /// </summary>
        private Font font_;
        private bool showFocus_;
        private double rotation_;

        /// <summary>Constructor.</summary>
        /// <param name="text">Text to display.</param>
        /// <param name="canDrag">Whether the overlay can be dragged.</param>
        /// <param name="color">Color of the overlay.</param>
        /// <param name="location">Position of the overlay.</param>
        /// <param name="font">Font to use for text.</param>
        /// <param name="showMarker">Whether a "+" is displayed at the focus point.</param>
        /// <param name="rotation">Rotation of the overlay in radians.</param>
        /// <param name="tag">User defined data for overlay.</param>
        public TextOverlay(string text, bool canDrag, Color color, Point location, Font font, bool showMarker, double rotation, object tag) : base(text, canDrag, color, false, false, new[]{ location }, Display.InstalledOverlays["TextOut"], tag)
        {
            font_ = font;
            showFocus_ = showMarker;
            rotation_ = rotation;
            // The fields are set after the base constructor, so the plugin data is forced to
            // refresh with them.
            OpiDataPropertyChanged(true);
        }

        /// <summary>Constructor.</summary>
        /// <param name="text">Text to display.</param>
        /// <param name="canDrag">Whether the overlay can be dragged.</param>
        /// <param name="color">Color of the overlay.</param>
        /// <param name="location">Position of the overlay.</param>
        /// <param name="font">Font to use for text.</param>
        /// <param name="showMarker">Whether a "+" is displayed at the focus point.</param>
        /// <param name="rotation">Rotation of the overlay in radians.</param>
        public TextOverlay(string text, bool canDrag, Color color, Point location, Font font, bool showMarker, double rotation) : this(text, canDrag, color, location, font, showMarker, rotation, null)
        {
        }

        /// <summary>Create a new copy of this overlay.</summary>
        /// <remarks>Every derived class must implement this method.</remarks>
        /// <returns>The new copy.</returns>
        public override OverlayPluginBase Clone()
        {
            // The tag is not copied to the new overlay.
            return new TextOverlay(Text, IsDragable, Color, Location, Font, ShowFocus, Rotation);
        }

        /// <summary>Bitmap overlays cannot be XOR painted.</summary>
        /// <value>true if overlay should be painted in XOR mode, false if normal painting should be used.</value>
        /// <remarks>Assigning true throws an exception.</remarks>
        /// <exception cref="NotSupportedException">If trying to set "XORPainting".</exception>
        [Category("Appearance"), Description("Bitmap overlays cannot be painted using XOR mode.")]
        public bool XORPainting
        {
            // XOR painting is never reported; assigning false is a no-op and only true throws.
            get { return false; }
            set
            {
                if (value)
                    throw new NotSupportedException();
            }
        }

        /// <summary>Text overlays are never filled.</summary>
        /// <value>If true, the overlay is drawn filled.</value>
        /// <remarks>Assigning true throws an exception.</remarks>
        /// <exception cref="NotSupportedException">If trying to set "Filled".</exception>
        [Category("Appearance"), Description("Text overlays are never painted filled.")]
        public bool Filled
        {
            get { return false; }
            set
            {
                if (value)
                    throw new NotSupportedException();
            }
        }

        /// <summary>Position of the text.</summary>
        /// <value>Left top corner of the text.</value>
        [Category("Appearance"), Description("Position of the left top corner of the bitmap.")]
        public Point Location
        {
            get { return vertices_[0]; }
            set
            {
                if (value == vertices_[0])
                    return;

                vertices_[0] = value;
                DestroyAndCreatePropertyChanged();
            }
        }

        /// <summary>Font of the text.</summary>
        /// <value>Font used for the text.</value>
        [Category("Appearance"), Description("Font to be used for the text.")]
        public Font Font
        {
            get { return font_; }
            set
            {
                if (value == font_)
                    return;

                font_ = value;
                OpiDataPropertyChanged();
            }
        }

        /// <summary>Displays the focus point of the overlay or not.</summary>
        /// <value><true/> or <false/>.</value>
        [Category("Appearance"), Description("Show or hide the focus point of the text overlay.")]
        public bool ShowFocus
        {
            get { return showFocus_; }
            set
            {
                if (value == showFocus_)
                    return;

                showFocus_ = value;
                OpiDataPropertyChanged();
            }
        }

        /// <summary>Rotation of the text in radians.</summary>
        /// <value>Rotation of the text in radians.</value>
        [Category("Appearance"), Description("Rotation of the text (in radians).")]
        public double Rotation
        {
            get { return rotation_; }
            set
            {
                // The equality test is against the stored, already wrapped value, so an equivalent
                // angle beyond pi still triggers an update.
                if (value == rotation_)
                    return;

                rotation_ = value;

                // Wraps only from above: 4 becomes about -2.28. Values below -pi are kept as
                // given.
                while (rotation_ > Math.PI)
                    rotation_ = rotation_ - 2.0 * Math.PI;

                OpiDataPropertyChanged();
            }
        }

        /// <summary>Destroy and recreate the overlay OPI element.</summary>
        /// <remarks>Call this method when changing OPI parameters which are no changeble during runtime.</remarks>
        internal protected override void DestroyAndCreatePropertyChanged()
        {
            // The overlay text is part of the plugin data, so a changed Text forces the plugin
            // data to refresh before the element is recreated.
            if (opiData_.Text != Text)
                OpiDataPropertyChanged(true);

            base.DestroyAndCreatePropertyChanged();

            // This overlay refreshes the display itself unless manual refresh is on; an
            // unconnected overlay has no display to refresh.
            if (Parent != null && !Parent.ManualOverlayRefresh)
                Parent.Refresh();
        }

        /// <summary>Called when the overlay is connected to a display.</summary>
        /// <remarks>Refreshes the display unless manual overlay refresh is enabled.</remarks>
        internal protected override void OnConnectToDisplay(Display disp)
        {
            base.OnConnectToDisplay(disp);

            // The base connection must finish first, since Parent is read afterwards.
            if (!Parent.ManualOverlayRefresh)
                Parent.Refresh();
        }

        protected override TextOutPlugInData CreatePluginData()
        {
            // Rotation is passed in radians, already wrapped to at most pi.
            return new TextOutPlugInData(Text, font_, rotation_, showFocus_);
        }
    }
}
