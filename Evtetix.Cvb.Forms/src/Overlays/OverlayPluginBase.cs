using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Evtetix.Cvb.Aux.Overlays;
using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Properties;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>
    /// Defines the base overlay class handling resources and display I/O.
    /// </summary>
    /// <remarks>
    /// Primarily intended for inheritance by specific overlay plugin types
    /// like PolygonOverlay.
    /// </remarks>
    public abstract class OverlayPluginBase : OverlayBase
    {
        // Overlay as used within the CVB display framework
        private OverlayPluginWrapper opi_;

        // Plugin information
        protected OverlayPluginInfo opiInfo_;

        // defines painting information
        private bool filled_;
        /// <summary>
        /// Both flags are passed to the native side only when a wrapper is created. A change
        /// therefore needs a full recreation.
        /// </summary>
        private bool xorPaint_;

        /// <summary>
        /// Contains a 'copy' of the overlay's vertices from which it was created. Not automatically synchronized with
        /// the overlay's actual vertices. Call UpdateVertices() to do that.
        /// </summary>
        protected Point[] vertices_;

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
        protected OverlayPluginBase(string text,
            bool canDrag,
            Color color,
            bool xorPaint,
            bool filled,
            Point[] vertices,
            OverlayPluginInfo info,
            object tag)
            : base(text, canDrag, color, tag)
        {
            // set properties
            xorPaint_ = xorPaint;
            filled_ = filled;
            opiInfo_ = info;

            // verify instance data
            if (opiInfo_.CompareTo(OverlayPluginInfo.Empty) == 0)
                throw new ArgumentException(string.Format(Messages.InformationMissing, "overlay creation"));
            // DefinitionVertices is a lower bound here, and any extra vertices are stored as well.
            // A plugin registered with 0 vertices accepts any array, even an empty one, which
            // PixelListOverlay relies on when it passes new Point[0].
            if (vertices.Length < opiInfo_.DefinitionVertices)
                throw new ArithmeticException(String.Format(Messages.InsufficientData,
                                                            "creation of overlay object '" + info.Name + "'"));

            // initialize parameters
            vertices_ = new Point[vertices.Length];
            // store vertices
            for (int i = 0; i < vertices.Length; ++i)
                vertices_[i] = vertices[i];
        }

        /// <summary>
        /// Creates a copy of this overlay.
        /// </summary>
        /// <returns>New overlay instance with the same settings.</returns>
        /// <remarks>All derived classes must override this method and provide a new instance of
        /// the overlay that has already been created! The returned overlay will be inserted into
        /// the collection of overlays on a display allowing the complete graphics data tree
        /// to duplicated with a simple method call.</remarks>
        public abstract OverlayPluginBase Clone();

        /// <summary>
        /// Internal method used to create the plugin wrapper object used because CreateOverlayWrapper does not know of all
        /// data that may be needed for overlay plugin creation.
        /// </summary>
        /// <returns>New randomly accessible plugin wrapper container that has already been initialized.</returns>
        protected virtual OverlayPluginWrapper CreateOverlayWrapper()
        {
            // build new wrapping object used to access the internals of the overlay and its
            // visual properties
            return new OverlayPluginWrapper(opiInfo_.Guid, Parent.handle_.NativeHandle, Text,
                                               IsDragable, xorPaint_, DisplayID, Display.ColorToInt(Color),
                                               filled_, vertices_, IntPtr.Zero);
        }

        /// <summary>
        /// Creates a new overlay and registers it with the native CVB interface.
        /// </summary>
        /// <remarks>Callers of this method must make sure any preexisting plugin object gets destroyed.
        /// This can be achived by calling the Overlay_DisconnectedFromDisplay method!</remarks>
        protected internal override void Overlay_ConnectedToDisplay()
        {
            // build new wrapping object used to access the internals of the overlay and its
            // visual properties
            opi_ = CreateOverlayWrapper();
        }

        /// <summary>
        /// Releases the overlay object including its native overlay.
        /// </summary>
        /// <param name="handBackID">If false, the Display object's ID for this
        /// overlay is NOT changed to indicate reuseability.</param>
        protected internal override void Overlay_DisconnectedFromDisplay(bool handBackID)
        {
            // With a disposed display handle the release stops here: the native object is not
            // removed, the ID is not handed back and the wrapper is not disposed. Every caller in
            // OverlayBase swallows this exception.
            if (Parent.handle_.IsInvalid)
                throw new ObjectDisposedException(String.Format(Messages.GenericObjectDisposed,
                                                                typeof (Display).Name));

            // detach overlay from display
            DisplayLib.RemoveDisplayObject(Parent.handle_.NativeHandle, DisplayID);

            // tell display that ID can be reused — only done if the overlay will be used again
            if (handBackID) Parent.HandBackDisplayObjectID(DisplayID);

            // get rid of wrapping object
            opi_.Dispose();
            // The overlay holds no wrapper until Overlay_ConnectedToDisplay assigns a new one.
            opi_ = null;
        }

        /// <summary>
        /// This method synchronizes the local vertices_ array with the vertices of the
        /// overlay previously added with To the display object. As this method usually
        /// generates additional overhead only call it when you really need to.
        /// </summary>
        internal void UpdateVertices()
        {
            // number of minimum vertices required
            int numVertices = opiInfo_.DefinitionVertices;
            // special case: count is dynamically adjustable
            if (numVertices == 0)
                numVertices = vertices_.Length;

            // update vertices
            for (int i = 0; i < numVertices; i++)
            {
                // Only the first DefinitionVertices entries are refreshed. With 4 defining
                // vertices and 6 stored, indices 4 and 5 keep their creation-time values.
                int x, y;
                // A failed read leaves that vertex as it was instead of overwriting it with the
                // out values.
                if (DisplayLib.DisplayObjectPosition(Parent.handle_.NativeHandle, DisplayID, i, out x, out y))
                {
                    // update X,Y if the read out was successfull
                    vertices_[i].X = x;
                    vertices_[i].Y = y;
                }
            }
        }

        /// <summary>
        /// Gets the name of the overlay. Note that this property is read-only.
        /// </summary>
        [Category("Behavior")]
        [Description("Friendly name of the overlay plugin.")]
        public string Name { get { return opiInfo_.Name; } }

        /// <summary>
        /// Gets or sets the fill state of this overlay.
        /// </summary>
        [Category("Appearance")]
        [Description("Specifies whether or not the overlay should be filled.")]
        public virtual bool Filled
        {
            get { return filled_; }
            set
            {
                // Same-value assignments return before the native overlay is recreated.
                // XORPainting follows the same rule.
                if (value == filled_) return;

                // set new property
                filled_ = value;

                // immediately recreate the overlay with the new filled properties
                DestroyAndCreatePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the XOR painting status of this overlay.
        /// </summary>
        /// <remarks>
        /// Set this property to true if this overlay should be drawn inside the display using
        /// the XOR operation, instead of normally copying the overlay pixels on the display. Also,
        /// using XOR mode allows for overlays remaining visible even if they're hidden right under an image.
        /// Note that XOR painting is probably supported only with monochrome images, so its usefullness
        /// might be limited with overlays that may exhibit any number of colors.
        /// </remarks>
        [Category("Appearance")]
        [Description("Specifies whether or not the overlay should be painted using XOR mode.")]
        public virtual bool XORPainting
        {
            get { return xorPaint_; }
            set
            {
                if (value == xorPaint_) return;

                // set new option
                xorPaint_ = value;

                // immediately recreate the overlay with the new XOR option
                DestroyAndCreatePropertyChanged();
            }
        }
    }
}
