using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Overlays.PluginData;
using Evtetix.Cvb.Forms.Properties;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>A user overlay.</summary>
    /// <remarks>See also: <see cref="Evtetix.Cvb.Overlays.User(string, bool, bool, Color, bool, Point[], Cursor[])">StandardOverlayPlugins.User</see>.</remarks>
    public class UserOverlay : OverlayBase
    {
        private readonly bool addCenterVertex_;
        /// <summary>
        /// A copy of the caller's array, so later changes to that array do not reach the overlay.
        /// </summary>
        private readonly Cursor[] cursors_;

        /// <summary>
        /// Replaced with the vertices reported by each paint event, so this follows user dragging.
        /// </summary>
        private Point[] vertices_;
        private bool xorPaint_;

        private UserObjectImpl impl_;

        /// <summary>Constructor.</summary>
        /// <param name="text">Text to display.</param>
        /// <param name="canDrag">Whether the overlay can be dragged.</param>
        /// <param name="xorPaint">Whether to use XOR mode for painting.</param>
        /// <param name="color">Color of the overlay.</param>
        /// <param name="addCenterVertex">Add a center vertex automatically.</param>
        /// <param name="vertices">The vertices of the user object.</param>
        /// <param name="cursors">
        /// Replacement cursors.
        /// 
        /// The number of cursors must equal the count of vertices in order to have a 
        /// different cursor for each user object vertex. One or more cursors may 
        /// be <see langword="null"/>. One is required to be non-<see langword="null"/>. 
        /// If the center vertex is added by passing true to the 
        /// addCenterVertex parameter, then there should be one more cursor than the 
        /// amount of vertices passed to the vertices array, however may leave the 
        /// center vertex cursor as <see langword="null"/>.
        /// 
        /// Basic System.Windows.Forms cursors may be used, however for all but one 
        /// object vertex, it should only be used if 'Scale vertices with 
        /// DPI' option and <see cref="ScaleOverlayVertices" /> property are 
        /// both enabled. Otherwise reference to <see cref="VertexCursor"/> is also 
        /// acceptable as long as previously a Cvb.Overlay 
        /// <see cref="VertexCursorsPlugin"/> was loaded.
        /// </param>
        public UserOverlay(string text, bool canDrag, bool xorPaint, Color color, bool addCenterVertex, Point[] vertices, Cursor[] cursors) : this(text, canDrag, xorPaint, color, addCenterVertex, vertices, cursors, null)
        {
        }

        /// <summary>Constructor.</summary>
        /// <param name="text">Text to display.</param>
        /// <param name="canDrag">Whether the overlay can be dragged.</param>
        /// <param name="xorPaint">Whether to use XOR mode for painting.</param>
        /// <param name="color">Color of the overlay.</param>
        /// <param name="addCenterVertex">Add a center vertex automatically.</param>
        /// <param name="vertices">The vertices of the user object.</param>
        /// <param name="cursors">
        /// Replacement cursors.
        /// 
        /// The number of cursors must equal the count of vertices in order to have a 
        /// different cursor for each user object vertex. One or more cursors may 
        /// be <see langword="null"/>. One is required to be non-<see langword="null"/>. 
        /// If the center vertex is added by passing true to the 
        /// addCenterVertex parameter, then there should be one more cursor than the 
        /// amount of vertices passed to the vertices array, however may leave the 
        /// center vertex cursor as <see langword="null"/>.
        /// 
        /// Basic System.Windows.Forms cursors may be used, however for all but one 
        /// object vertex, it should only be used if 'Scale vertices with 
        /// DPI' option and <see cref="ScaleOverlayVertices" /> property are 
        /// both enabled. Otherwise reference to <see cref="VertexCursor"/> is also 
        /// acceptable as long as previously a Cvb.Overlay 
        /// <see cref="VertexCursorsPlugin"/> was loaded.
        /// </param>
        /// <param name="tag">User defined data for overlay.</param>
        public UserOverlay(string text, bool canDrag, bool xorPaint, Color color, bool addCenterVertex, Point[] vertices, Cursor[] cursors, object tag) : base(text, canDrag, color, tag)
        {
            xorPaint_ = xorPaint;
            vertices_ = vertices;
            addCenterVertex_ = addCenterVertex;
            if (cursors != null)
                cursors_ = (Cursor[])cursors.Clone();
            else
                cursors_ = null;
        }

        /// <summary>
        /// The copy constructor takes the stored vertices, the center vertex flag and the cursors,
        /// whether or not the source is connected to a display.
        /// </summary>
        public UserOverlay(UserOverlay obj) : base(obj.Text, obj.IsDragable, obj.Color, obj.Tag)
        {
            vertices_ = obj.vertices_;
            xorPaint_ = obj.XORPaint;
            addCenterVertex_ = obj.addCenterVertex_;
            cursors_ = (Cursor[])obj.cursors_?.Clone();
        }

        /// <summary>Called by the display after connecting the overlay.</summary>
        /// <remarks>This method is called by the display after connecting the overlay</remarks>
        protected internal override void Overlay_ConnectedToDisplay()
        {
            // A display whose handle is invalid cannot host the native user object.
            if (Parent.handle_.IsInvalid)
                throw new ObjectDisposedException(string.Format(Messages.GenericObjectDisposed, typeof(Display).Name));

            // The native object is created only on connection, so it never exists while the
            // overlay is detached.
            impl_ = new UserObjectImpl(Parent.handle_.NativeHandle, Text, IsDragable, XORPaint, DisplayID, addCenterVertex_, Vertices, cursors_);
            // Paint events from the native object keep vertices_ in step and are forwarded to this
            // overlay's Paint event.
            impl_.Paint += UserPaintHandler;
            
            if (!Parent.ManualOverlayRefresh)
                Parent.Refresh();
        }

        /// <summary>Called by the display when disconnecting the overlay.</summary>
        /// <remarks>This method is called by the display when disconnecting the overlay</remarks>
        protected internal override void Overlay_DisconnectedFromDisplay(bool handBackID)
        {
            if (Parent.handle_.IsInvalid)
                throw new ObjectDisposedException(string.Format(Messages.GenericObjectDisposed, typeof(Display).Name));

            // Disposed before the ID is handed back, so the display does not reuse an ID still
            // held by a live object.
            impl_.Dispose();
            impl_ = null;

            if (handBackID)
                Parent.HandBackDisplayObjectID(DisplayID);
        }

        /// <summary>The vertices of the user object.</summary>
        /// <value>The vertices, or null if the overlay is not connected to a display.</value>
        [Category("Appearance"), Description("Position of the display label relative to the top right corner of the image.")]
        public Point[] Vertices
        {
            get
            {
                // Reports null while detached even though vertices are stored.
                if (Parent == null)
                    return null;

                return vertices_;
            }
        }

        /// <summary>Use XOR painting mode for drawing the overlay or not.</summary>
        /// <value>true or false.</value>
        [Category("Appearance"), Description("Use or don't use XOR mode for painting.")]
        public bool XORPaint
        {
            get { return xorPaint_; }
            set
            {
                if (value == xorPaint_)
                    return;

                xorPaint_ = value;

                // XOR mode is fixed when the native object is created, so a change needs it
                // recreated.
                DestroyAndCreatePropertyChanged();
            }
        }

        /// <summary>Color of the overlay.</summary>
        /// <value>The color of the overlay.</value>
        /// <exception cref="ObjectDisposedException">Overlay has been destroyed.</exception>
        [Category("Appearance"), Description("Color of the overlay.")]
        public override Color Color
        {
            get { return color_; }
            // Only the field is set: the native object and the display are not updated.
            set { color_ = value; }
        }

        private void UserPaintHandler(object sender, Evtetix.Cvb.Aux.Overlays.PaintEventArgs e)
        {
            // The previous vertices are kept so a drag can be compared point by point.
            var oldVertices = vertices_;
            vertices_ = e.Vertices;
            var movedIndex = -1;
            if (e.Dragging)
            {
                // During a drag the vertex count must stay the same, or the index comparison below
                // is meaningless.
                Trace.Assert(oldVertices.Length == vertices_.Length);
                for (var i = 0; i < vertices_.Length; i++)
                {
                    if (vertices_[i] != oldVertices[i])
                    {
                        movedIndex = i;
                        break;
                    }
                }
                // If the vertex after the first changed one also moved, the whole shape moved
                // through the center vertex, which is reported as index Length. Example: 5
                // vertices, both 2 and 3 changed, gives movedIndex 5.
                if (movedIndex > -1 && movedIndex < vertices_.Length - 1)
                    if (vertices_[movedIndex + 1] != oldVertices[movedIndex + 1])   // center vertex is always updated first!
                        movedIndex = vertices_.Length;
            }

            // movedIndex is -1 when not dragging or when no vertex changed.
            OnPaint(new UserOverlayPaintEventArgs(e, movedIndex));
        }

        protected virtual void OnPaint(UserOverlayPaintEventArgs args)
        {
            // Copied read of the event, so removing the last handler during the check cannot cause
            // a null call.
            Paint?.Invoke(this, args);
        }

        /// <summary>Event for painting the overlay.</summary>
        public event EventHandler<UserOverlayPaintEventArgs> Paint;
    }
}
