namespace Evtetix.Cvb.Forms.Controls
{
    using System;

    /// <summary>
    /// Args for <see cref="UserOverlay.Area2DDragged"/>
    /// </summary>
    public class Area2DDragEventArgs : EventArgs
    {
        /// <summary>
        /// Set only in the constructor and never replaced, so every handler of one event reads the
        /// same area value.
        /// </summary>
        private Area2D arg_;

        /// <summary>
        /// Initializes a new instance of the <see cref="Area2DDragEventArgs"/> class.
        /// </summary>
        /// <param name="arg">New area value.</param>
        public Area2DDragEventArgs(Area2D arg)
        {
            arg_ = arg;
        }

        /// <summary>
        /// Gets new area value.
        /// </summary>
        public Area2D Area2D
        {
            get
            {
                return arg_;
            }
        }
    }
}
