using System;
using System.ComponentModel;
using System.Drawing;
using Evtetix.Cvb.Forms.Controls;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>
    /// Defines a base class for individual overlay elements.
    /// </summary>
    /// <remarks>
    /// Primarily intended for inheritance by specific overlays like polygons, rectangles etc.
    /// </remarks>
    public abstract class OverlayBase
    {
        // Parent display object
        private Display parent_;

        // Specifies whether or not the overlay may be manually repositioned
        private bool canDrag_;

        // The text associated with this overlay
        private string text_ = String.Empty;

        // ID required for display object communication
        private int displayID_ = -1;

        /// <summary>
        /// Color of this overlay. This field should be directly accessible for inheriting classes.
        /// </summary>
        protected Color color_ = Color.White;

        /// <summary>
        /// Constructor. Initializes the overlay's text and drag property.
        /// </summary>
        /// <param name="text">Text of the overlay.</param>
        /// <param name="canDrag">Specifies whether the overlay may be moved around or not.</param>
        /// <param name="color">Color to be used for painting the overlay.</param>
        /// <param name="tag">Abitrary object that can be used to associate user data with this overlay.</param>
        protected OverlayBase(string text, bool canDrag, Color color, object tag)
        {
            // Construction only records settings. No native overlay exists until
            // OnConnectToDisplay gives this overlay a parent and a display ID.
            text_ = text;
            canDrag_ = canDrag;
            color_ = color;
            // This class never reads Tag; it only carries caller data along with the overlay.
            Tag = tag;
        }

        /// <summary>
        /// Called when the overlay is about to be freed from the underlying
        /// overlay management. This method frees the resources and hands
        /// back the display ID.
        /// </summary>
        /// <param name="handBackID">If false, the display ID will NOT be handed back</param>
        protected internal abstract void Overlay_DisconnectedFromDisplay(bool handBackID);

        /// <summary>
        /// Called when the overlay is connected to an image display.
        /// This method references the required resources and requests 
        /// the display ID.
        /// </summary>
        protected internal abstract void Overlay_ConnectedToDisplay();

        // overlay is deleted. Useful as internal OverlayList uses this event
        internal delegate void ObjectDisconnectHandler(OverlayBase obj);

        // internal event indicating that the overlay is being deleted
        internal event ObjectDisconnectHandler ObjectDisconnect;

        /// <summary>
        /// Initiates both removal and recreation of this overlay.
        /// This method is called inside every property setter that
        /// actually changes the overlay's appearance.
        /// </summary>
        protected internal virtual void DestroyAndCreatePropertyChanged()
        {
            // destroy overlay
            try { Overlay_DisconnectedFromDisplay(false); }
            // NOTE: not handing back the ID of the disconnecting overlay here,
            // because it will be reused a few lines below
            // ReSharper disable EmptyGeneralCatchClause
            catch { }
            // ReSharper restore EmptyGeneralCatchClause

            // re-create overlay
            try { Overlay_ConnectedToDisplay(); }
            // ReSharper disable EmptyGeneralCatchClause
            catch { }
            // ReSharper restore EmptyGeneralCatchClause
        }

        /// <summary>
        /// Called when the overlay is deleted from the display.
        /// This method makes sure that derived classes can override the base
        /// implementation and perform actions when the overlay is being deleted.
        /// </summary>
        protected internal virtual void OnDisconnectFromDisplay()
        {
            // if there's no valid parent we're done
            if (parent_ == null)
                return;
            // fire delete event to anyone who may care
            if (ObjectDisconnect != null)
                ObjectDisconnect(this);

            // release overlay
            try { Overlay_DisconnectedFromDisplay(true); }
            // ReSharper disable EmptyGeneralCatchClause
            catch { }
            // ReSharper restore EmptyGeneralCatchClause

            // unregister from display
            parent_ = null;
            // -1 is the "no ID" marker. The old ID was already handed back through
            // Overlay_DisconnectedFromDisplay(true), so a later OnConnectToDisplay requests a new
            // one from the display.
            displayID_ = -1;
        }

        /// <summary>
        /// Called when the overlay is added to the display. This method
        /// ensures that no overlay is added several times or to several
        /// displays but provides a hook for inheriting classes to override.
        /// </summary>
        /// <param name="disp">Display that this overlay is being added to.</param>
        protected internal virtual void OnConnectToDisplay(Display disp)
        {
            // check argument consistency
            if (disp == null) throw new ArgumentNullException();
            // if overlay is added twice just return
            if (disp == parent_) return;

            // if required, release previous display
            if (parent_ != null)
                OnDisconnectFromDisplay();

            // register with new display
            parent_ = disp;
            // get next overlay ID
            displayID_ = parent_.GetNextDisplayObjectID();

            // create overlay on new display
            try { Overlay_ConnectedToDisplay(); }
            // ReSharper disable EmptyGeneralCatchClause
            catch { }
            // ReSharper restore EmptyGeneralCatchClause
        }
        #region Public methods and properties

        /// <summary>
        /// Gets a reference to the display this overlay has been added to
        /// if it already has been added to a list of type OverlayList, otherwise null.
        /// </summary>
        [Browsable(false)]
        public Display Parent
        {
            // Non-null only between OnConnectToDisplay and OnDisconnectFromDisplay. Members that
            // reach the native display through it assume it is set.
            get { return parent_; }
        }

        /// <summary>
        /// Object that can be used to associate user data with
        /// this overlay.
        /// </summary>
        [Browsable(false)]
        public object Tag { get; set; }

        /// <summary>
        /// Specifies whether an action takes place from within the user interface thread or not. 
        /// In the latter case, usually Invoke/BeginInvoke must be used to prevent problems.
        /// </summary>
        [Category("Behavior")]
        [Description("Specifies whether an action takes place from within the user interface thread " +
                     "or not. In the latter case, usually Invoke/BeginInvoke must be used to prevent problems.")]
        public bool InvokeRequired
        {
            get
            {
                // A detached overlay has no control whose thread matters, so it reports false
                // instead of asking a display.
                if (parent_ == null) return false;
                return parent_.InvokeRequired;
            }
        }

        /// <summary>
        /// Gets or sets the text for this overlay.
        /// </summary>
        [Category("Appearance")]
        [Description("Text of the overlay.")]
        public string Text
        {
            get { return text_; }
            set
            {
                // Same-value assignments skip the destroy-and-create round trip. The comparison
                // happens before null is normalised, so assigning null while the text is empty
                // still recreates the overlay.
                if (text_ == value) return;

                text_ = value;
                // Normalised so that after a set through this property the getter never returns
                // null.
                if (text_ == null)
                    text_ = String.Empty;

                // immediately recreate the overlay with the new text
                DestroyAndCreatePropertyChanged();
            }
        }

        /// <summary>
        /// Only accessible by inheriting classes to obtain the overlay's ID within
        /// the display.
        /// </summary>
        protected internal int DisplayID
        {
            // Valid only while connected. It is -1 before the first connection and again after
            // disconnection.
            get { return displayID_; }
        }

        /// <summary>
        /// Gets or sets the color for this overlay.
        /// </summary>
        [Category("Appearance")]
        [Description("Color of the overlay.")]
        public virtual Color Color
        {
            get { return color_; }
            set
            {
                // System.Drawing.Color equality also compares whether the color is named, so
                // Color.Red and Color.FromArgb(255, 0, 0) count as different here and the overlay
                // is recreated although the pixels look the same.
                if (color_ == value) return;

                // set new color
                color_ = value;

                // immediately recreate the overlay with the new color
                DestroyAndCreatePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the drag flag for this overlay.
        /// Setting this property to 'true' allows the user to drag the overlay on the screen.
        /// </summary>
        [Category("Behavior")]
        [Description("Specifies whether or not the overlay may be moved around.")]
        public bool IsDragable
        {
            get { return canDrag_; }
            set
            {
                // A new drag state takes effect only through the destroy-and-create cycle below,
                // not by updating the native overlay in place.
                if (canDrag_ == value) return;

                // set new state
                canDrag_ = value;

                // immediately recreate the overlay with the new drag state
                DestroyAndCreatePropertyChanged();
            }
        }

        #endregion
    }
}
