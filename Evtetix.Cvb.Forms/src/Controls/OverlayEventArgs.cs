using System;
using Evtetix.Cvb.Forms.Overlays;

namespace Evtetix.Cvb.Forms.Controls
{
    /// <summary>
    /// Args for <see cref="OverlayPluginBase"/>.
    /// </summary>
    public class OverlayEventArgs : EventArgs
    {
        /// <summary>
        /// System.Object referring to the overlay.
        /// </summary>
        protected OverlayBase overlay_;

        /// <summary>
        /// Initializes a new instance of the <see cref="OverlayEventArgs"/> class.
        /// </summary>
        /// <param name="overlay">Object referring to the overlay.</param>
        protected OverlayEventArgs(OverlayBase overlay)
        {
            // The constructor is protected, so only subclasses that fix the overlay type can
            // create these args.
            overlay_ = overlay;
        }
    }

    /// <summary>
    /// Event args for overlay plugins.
    /// </summary>
    public class OverlayPluginEventArgs : OverlayEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OverlayPluginEventArgs"/> class.
        /// </summary>
        /// <param name="overlay">Object referring to the overlay.</param>
        public OverlayPluginEventArgs(Overlays.OverlayPluginBase overlay) : base(overlay)
        {
        }

        /// <summary>
        /// <see cref="Overlays.OverlayPluginBase"/> object.
        /// </summary>
        public Overlays.OverlayPluginBase Overlay
        {
            get
            {
                // The "as" cast returns null if a subclass stores an overlay that is not an
                // OverlayPluginBase in the protected field.
                return overlay_ as Overlays.OverlayPluginBase;
            }
        }
    }

    /// <summary>
    /// Event args for overlay plugins.
    /// </summary>
    public class UserOverlayEventArgs : OverlayEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserOverlayEventArgs"/> class.
        /// </summary>
        /// <param name="overlay">Object referring to the overlay.</param>
        public UserOverlayEventArgs(UserOverlay overlay)
            : base(overlay)
        {
        }

        /// <summary>
        /// <see cref="UserOverlay"/> object.
        /// </summary>
        public UserOverlay Overlay
        {
            get
            {
                // Returns null rather than throwing if the protected field holds an overlay that
                // is not a UserOverlay.
                return overlay_ as UserOverlay;
            }
        }
    }

    /// <summary>
    /// Overlay plugin mouseover event.
    /// </summary>
    public class OverlayPluginMouseOverEventArgs : OverlayPluginEventArgs
    {
        private readonly int vertex_;

        /// <summary>
        /// Initializes a new instance of the <see cref="OverlayPluginMouseOverEventArgs"/> class.
        /// </summary>
        /// <param name="overlay">Object referring to the overlay.</param>
        /// <param name="dragHandle">Vertex nr. of polygon.</param>
        public OverlayPluginMouseOverEventArgs(Overlays.OverlayPluginBase overlay, int dragHandle)
            : base(overlay)
        {
            // Stored as given without a range check, so handlers must validate the index against
            // the overlay's vertices.
            vertex_ = dragHandle;
        }

        /// <summary>
        /// Gets vertex nr. of polygon.
        /// </summary>
        public int Vertex
        {
            get
            {
                return vertex_;
            }
        }
    }

    /// <summary>
    /// User overlay mouseover event.
    /// </summary>
    public class UserOverlayMouseOverEventArgs : UserOverlayEventArgs
    {
        private readonly int vertex_;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserOverlayMouseOverEventArgs"/> class.
        /// </summary>
        /// <param name="overlay">Object referring to the overlay.</param>
        /// <param name="dragHandle">Vertex nr. of polygon.</param>
        public UserOverlayMouseOverEventArgs(UserOverlay overlay, int dragHandle)
            : base(overlay)
        {
            // Same contract as the plugin variant: the drag-handle index is passed through
            // unchecked.
            vertex_ = dragHandle;
        }

        /// <summary>
        /// Gets vertex nr. of polygon.
        /// </summary>
        public int Vertex
        {
            get
            {
                return vertex_;
            }
        }
    }
}
