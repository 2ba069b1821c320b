namespace Evtetix.Cvb.Forms.Controls
{
    using System;

    /// <summary>
    /// Args for <see cref="UserOverlay.RectDragged"/>
    /// </summary>
    public class RectDragEventArgs : EventArgs
    {
        /// <summary>
        /// The value is set only in the constructor and there is no setter, so every handler sees
        /// the rect the event was raised with.
        /// </summary>
        private Rect arg_;

        /// <summary>
        /// Initializes a new instance of the <see cref="RectDragEventArgs"/> class.
        /// </summary>
        /// <param name="arg">New rect value.</param>
        public RectDragEventArgs(Rect arg)
        {
            arg_ = arg;
        }

        /// <summary>
        /// Gets new rect value.
        /// </summary>
        public Rect Rect
        {
            get
            {
                return arg_;
            }
        }
    }
}
