namespace Evtetix.Cvb.Forms.Controls
{
    using System;
    using Evtetix.Cvb.Forms.Overlays;

    /// <summary>
    /// Args for <see cref="OverlayPluginBase.DisplayLabelBeingCreated"/>
    /// </summary>
    public class LabelEventArgs : EventArgs
    {
        /// <summary>
        /// The label is kept as the same reference passed in, and nothing in this class replaces
        /// it.
        /// </summary>
        private readonly DisplayLabel label_;

        /// <summary>
        /// Initializes a new instance of the <see cref="LabelEventArgs"/> class.
        /// </summary>
        /// <param name="label">Display label text.</param>
        public LabelEventArgs(DisplayLabel label)
        {
            label_ = label;
        }

        /// <summary>
        /// Gets display label text.
        /// </summary>
        public DisplayLabel Label
        {
            get
            {
                return label_;
            }
        }
    }
}
