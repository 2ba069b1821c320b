using System;
using Evtetix.Cvb.Forms.Controls;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>
    /// Defines a collection of overlays that can be attached to a <see cref="Display"/> object.
    /// </summary>
    /// <example>
    /// <code>
    /// // Add controls to the main form
    /// imgDisplay = new Display();
    /// imgDisplay.Dock = DockStyle.Fill;
    /// this.Controls.Add(imgDisplay);
    /// 
    /// // Add overlay and label
    /// imgDisplay.Overlays.Add(new DisplayRectangle("Text", new Point(10, 10), new Point(20, 20)));
    /// imgDisplay.Labels.Add(new DisplayLabel("Text at (20, 50)", new Point(20, 50)));
    /// </code>
    /// </example>
    /// <remarks>
    /// See also <see cref="Display.Overlays"/>.
    /// </remarks>
    public class OverlayList :
        // Uses DisplayObjectList<OverlayBase> for implementation defaults
        DisplayObjectList<OverlayBase>
    {
        /// <summary>
        /// Initializes a collection of <see cref="OverlayBase"/> object to
        /// be displayed on the specified CVB Forms display object.
        /// </summary>
        /// <param name="parent">Parent CVB Forms display object.</param>
        internal OverlayList(Display parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Removes all overlays currently listed in this collection.
        /// </summary>
        protected internal override void ClearAll_Impl()
        {
            // remove labels first
            DisplayLib.RemoveDisplayLabels(Parent.handle_.NativeHandle);
            // remove overlays
            DisplayLib.RemoveDisplayObjects(Parent.handle_.NativeHandle);
        }

        /// <summary>
        /// Removes all overlays of the specified type currently listed in this collection.
        /// </summary>
        /// <typeparam name="TObj">Type of overlays to remove.</typeparam>
        public void Clear<TObj>()
            where TObj : OverlayBase
        {
            // must remove labels externally
            if (typeof(TObj) == typeof(DisplayLabel))
                DisplayLib.RemoveDisplayLabels(Parent.handle_.NativeHandle);

            // remove specified objects that are child-members of the list
            for (int i = Count - 1; i >= 0; --i)
                if (this[i] is TObj)
                    RemoveAt(i);
        }
    }
}
