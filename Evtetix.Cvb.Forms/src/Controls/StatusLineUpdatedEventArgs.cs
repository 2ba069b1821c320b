namespace Evtetix.Cvb.Forms.Controls
{
    using System;

    /// <summary>
    /// Args for <see cref="ImageViewConcept.StatusLineUpdated"/>
    /// </summary>
    public class StatusLineUpdatedEventArgs : EventArgs
    {
        private readonly string newStatus_;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusLineUpdatedEventArgs"/> class.
        /// </summary>
        /// <param name="newStatus">New status line value.</param>
        public StatusLineUpdatedEventArgs(string newStatus)
        {
            // The text is stored as given; null or empty is passed through and nothing here
            // rejects it.
            newStatus_ = newStatus;
        }

        /// <summary>
        /// Gets new status line value.
        /// </summary>
        public string StatusLineText
        {
            get
            {
                return newStatus_;
            }
        }
    }
}
