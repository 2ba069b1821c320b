using System;
using System.Drawing;
using Evtetix.Cvb.Aux.Drawing;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>
    /// Event arguments of <see cref="UserOverlay.Paint"/>: the overlay's vertices in image
    /// coordinates, changes to which are kept by the display, and what is being dragged.
    /// </summary>
    public class UserOverlayPaintEventArgs : EventArgs
    {
        private readonly Evtetix.Cvb.Aux.Overlays.PaintEventArgs args_;

        /// <summary>
        /// movedIndex is -1 when nothing moved, the index of the one vertex that moved, or the
        /// vertex count when the centre vertex moved the whole shape.
        /// </summary>
        public UserOverlayPaintEventArgs(Evtetix.Cvb.Aux.Overlays.PaintEventArgs e, int movedIndex)
        {
            args_ = e;
            DragHandle = movedIndex;
        }

        public Point[] Vertices => args_.Vertices;

        public bool Dragging => args_.Dragging;

        public int DragHandle { get; }

        public DragHandlesInUse DragHandlesInUse
        {
            get
            {
                if (DragHandle < 0)
                    return DragHandlesInUse.None;
                return DragHandle == Vertices.Length ? DragHandlesInUse.All : DragHandlesInUse.One;
            }
        }

        public UnmanagedGraphics UnmanagedGraphics => args_.Graphics;

        /// <summary>
        /// The vertices in client coordinates of the display, following its zoom and scroll
        /// position.
        /// </summary>
        public Point[] GetClientVertices()
        {
            var client = new Point[Vertices.Length];
            for (var i = 0; i < client.Length; ++i)
            {
                int x, y;
                DisplayLib.DisplayImageToClient(args_.Display, Vertices[i].X, Vertices[i].Y, out x, out y);
                client[i] = new Point(x, y);
            }
            return client;
        }
    }
}
