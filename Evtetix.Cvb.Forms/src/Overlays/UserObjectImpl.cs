/*
 * Gives UserOverlay a concrete UserObjectBase to create when it connects to a display, passing
 * every constructor argument unchanged to the base.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Evtetix.Cvb.Aux.Overlays;

namespace Evtetix.Cvb.Forms.Overlays
{
    class UserObjectImpl : UserObjectBase
    {
        /// <summary>
        /// Internal, so only code in this assembly, such as UserOverlay.Overlay_ConnectedToDisplay,
        /// can construct it.
        /// </summary>
        internal UserObjectImpl(IntPtr display, string text, bool canDrag, bool xorPaint, int ID, bool addCenterVertex, Point[] vertices, Cursor[] cursors) : base(display, text, canDrag, xorPaint, ID, addCenterVertex, vertices, cursors) { }
    }
}
