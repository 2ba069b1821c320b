using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Evtetix.Cvb.Aux.Overlays;
using Evtetix.Cvb.Forms.Controls;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>
    /// Defines a base class for more complex overlay plugins. Extended plugins require data provided in addition to
    /// the overlay's geometric information.
    /// </summary>
    /// <typeparam name="TData">Structure defining the plugin data.</typeparam>
    /// <remarks>
    /// Primarily intended for inheritance by specific overlays like pen style overlays etc.
    /// </remarks>
    public abstract class ExtendedOverlayPluginBase<TData> : OverlayPluginBase
        where TData : struct
    {
        /// <summary>
        /// Contains additional data to be used for overlay creation.
        /// </summary>
        protected TData opiData_;

        /// <summary>
        /// Creates the specific plugin data containing any relevant overlay configuration data like pen width etc.
        /// </summary>
        /// <returns>Plugin data used for overayl plugin creation.</returns>
        protected abstract TData CreatePluginData();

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
        protected ExtendedOverlayPluginBase(string text,
                                            bool canDrag,
                                            Color color,
                                            bool xorPaint,
                                            bool filled,
                                            Point[] vertices,
                                            OverlayPluginInfo info,
                                            object tag)
            : base(text, canDrag, color, xorPaint, filled, vertices, info, tag)
        {
        }

        /// <summary>
        /// Creates new wrapping object for this overlay and registers it with the underlying
        /// overlay management mechanisms.
        /// </summary>
        protected override OverlayPluginWrapper CreateOverlayWrapper()
        {
            // convert structure to pointer
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(opiData_));
            // fDeleteOld must be false because AllocHGlobal returns uninitialised memory.
            // Destroying "old" contents there would free whatever pointers the garbage bytes
            // happen to form.
            Marshal.StructureToPtr(opiData_, ptr, false);

            // build new wrapping object used to access the internals of the overlay and its
            // visual properties
            OverlayPluginWrapper o = new OverlayPluginWrapper(opiInfo_.Guid, Parent.handle_.NativeHandle, Text,
                                               IsDragable, XORPainting, DisplayID, Display.ColorToInt(Color), Filled,
                                               vertices_, ptr);

            // free unmanaged memory again
            Marshal.DestroyStructure(ptr, typeof(TData));
            // The block exists only while the wrapper constructor runs, so nothing may keep ptr
            // after this point. DestroyStructure releases memory owned by marshalled fields before
            // FreeHGlobal releases the block itself.
            Marshal.FreeHGlobal(ptr);

            return o;
        }

        /// <summary>
        /// Recreates the actual overlay when the extended plugin's data has changed.
        /// </summary>
        protected virtual void OpiDataPropertyChanged()
        {
            // This overload always recreates the native overlay.
            OpiDataPropertyChanged(false);
        }

        /// <summary>
        /// Recreates the actual overlay when the extended plugin's data has changed.
        /// </summary>
        /// <param name="skipDestroyAndCreate">Specifies whether or not to skip overlay destruction and creation.</param>
        protected virtual void OpiDataPropertyChanged(bool skipDestroyAndCreate)
        {
            // recreate plugin data
            opiData_ = CreatePluginData();

            // Constructors pass true. opiData_ must still be built, but no display is attached yet
            // to recreate the overlay on.
            if (skipDestroyAndCreate) return;
            // immediately recreate the overlay
            DestroyAndCreatePropertyChanged();
        }
    }
}
