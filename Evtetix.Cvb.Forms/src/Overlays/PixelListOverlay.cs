using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Evtetix.Cvb.Aux.Overlays;
using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Overlays.PluginData;
using Evtetix.Cvb.Forms.Properties;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>
    /// Overlay consisting of a number of absolutely positioned pixels. This overlay can be used to
    /// highlight arbitrary parts of images not easily filled by a <see cref="FloodFillOverlay"/>.
    /// </summary>
    /// <remarks>This overlay actually uses pen properties as does <see cref="PenStyleOverlayPluginBase"/>, however,
    /// it does not derive from that class.</remarks>
    public class PixelListOverlay : 
            // Implements basic OverlayBase behavior
            ExtendedOverlayPluginBase<PixelListPlugInData>,
            // supports list behavior
            ICollection<Point>
    {
        // Native CVB pixel list object
        private IntPtr pl_;
        // allows recreating pixel list when it is cleared
        private IntPtr plBackup_;

        // dashstyle of overlay
        private DashStyle dashStyle_;

        // width of this overlay
        private int penWidth_ = 1;

        /// <summary>
        /// Creates a new pixel overlay using the Microsoft Color class for overlay painting.
        /// </summary>
        /// <param name="text">Text used to identify this overlay.</param>
        /// <param name="canDrag">Specifies whether overlay actions can be performed interactively.</param>
        /// <param name="color">Color to use to painting this overlay.</param>
        /// <param name="penWidth">Pen width to be used for overlay line drawings. Can't be less than 1.</param>
        /// <param name="dashStyle">Pen style to be used for overlay line drawing.</param>
        /// <param name="pixels">Set of Microsoft Point instances defining overlay pixel's absolute positions.</param>
        /// <param name="tag">User-defined metadata value.</param>
        /// <remarks>
        /// Valid values for the dash style are "Solid", "Dash", "Dot", "DashDot" and "DashDotDot". "Custom" dash styles aren't supported
        /// presently. Note that the dash style setting only has an effect if the pen width is 1, otherwise a solid brush is used.
        /// </remarks>
        /// <seealso cref="Color"/>
        /// <seealso cref="Point"/>
        public PixelListOverlay(string text, bool canDrag, Color color, int penWidth, DashStyle dashStyle,
                               IEnumerable<Point> pixels, object tag)
            : base(text, 
                   canDrag, 
                   color, 
                   false, 
                   false, 
                   new Point[0], 
                   Display.InstalledOverlays["PixelList"], 
                   tag)
        {
            // create empty pixel lists
            plBackup_ = ImgLib.CreatePixelList(2);
            // always keep a reference so the native list won't clear the pointer
            ImgLib.AddPixel(plBackup_, new double[] {-1, -1});

            // copy over pixel list
            CollectionToPixelList(pixels, ref pl_);

            // take over supported pen settings
            if (penWidth > 0)
                penWidth_ = penWidth;
            // Unlike PenStyleOverlayPluginBase, invalid pen settings are ignored rather than
            // rejected. Width 0 keeps 1, and Custom keeps the field default, Solid.
            if (dashStyle != DashStyle.Custom)
                dashStyle_ = dashStyle;

            // set properties
            OpiDataPropertyChanged(true);
        }

        /// <summary>
        /// Creates a new pixel overlay.
        /// </summary>
        /// <param name="text">Text used to identify this overlay.</param>
        /// <param name="canDrag">Specifies whether overlay actions can be performed interactively.</param>
        /// <param name="color">Color to use to painting this overlay.</param>
        /// <param name="penWidth">Pen width to be used for overlay line drawings. Can't be less than 1.</param>
        /// <param name="dashStyle">Pen style to be used for overlay line drawing.</param>
        /// <param name="pixels">Set of Microsoft Point instances defining overlay pixel's absolute positions.</param>
        /// <seealso cref="Color"/>
        /// <seealso cref="Point"/>
        public PixelListOverlay(string text, bool canDrag, Color color, int penWidth, DashStyle dashStyle,
                               IEnumerable<Point> pixels)
            : this(text, canDrag, color, penWidth, dashStyle, pixels, null)
        {
        }

        /// <summary>
        /// Ensures resource cleanup.
        /// </summary>
        ~PixelListOverlay()
        {
            // release objects if required
            if (pl_ != IntPtr.Zero)
                ImgLib.ReleaseObject(ref pl_);
            // The native lists are released only here. The class has no Dispose, so they live
            // until the finalizer runs.
            if (plBackup_ != IntPtr.Zero)
                ImgLib.ReleaseObject(ref plBackup_);
        }

        /// <summary>
        /// Clones this overlay.
        /// </summary>
        /// <seealso cref="OverlayPluginBase.Clone"/>
        public override OverlayPluginBase Clone()
        {
            // Passes this as the pixel source, so the clone takes the positions currently read
            // from the display, not the creation-time list. Tag is not carried over.
            return new PixelListOverlay(Text, IsDragable, Color, penWidth_, dashStyle_, this);
        }

        #region ICollection<Point> Members
        /// <summary>
        /// Adds a new pixel to this overlay. Expensive call that uses a temporary array and
        /// feeds it to the framework and thus should not be used in time-critical parts of the apps.
        /// </summary>
        /// <param name="pixel">Absolute position of pixel to add.</param>
        public void Add(Point pixel)
        {
            // get current list
            Point[] temp = new Point[Count+1];
            // The whole native list is rebuilt. Adding to n pixels costs n display reads, n+1
            // native adds and a full overlay recreation.
            CopyTo(temp, 0);
            // set new pixel
            temp[Count] = pixel;
            // recreate list
            CollectionToPixelList(temp, ref pl_);

            // check for display update
            OpiDataPropertyChanged();
        }

        /// <summary>
        /// Clears the whole collection of showed pixels.
        /// </summary>
        public void Clear()
        {
            // clear list
            ImgLib.RemoveAllPixels(pl_);

            // notify display
            OpiDataPropertyChanged();
        }

        /// <summary>
        /// Determines if this overlay contains a point defined by the specified absolute position.
        /// </summary>
        /// <param name="pixel">Position for which overlay pixels are searched.</param>
        /// <returns>Returns true if the given <paramref name="pixel"/> is part of the overlay.</returns>
        public bool Contains(Point pixel)
        {
            // search forward
            for (int i = 0; i < Count; ++i)
                if (this[i] == pixel)
                    return true;
            // nothing found
            return false;
        }

        /// <summary>
        /// Copies this overlay's properties to another array. This method expects that the
        /// arrayIndex parameter is a valid index into the target <paramref name="array"/>, otherwise
        /// an index or argument out of range exception will be raised.
        /// </summary>
        /// <param name="array">Overlay entries are moved to this array.</param>
        /// <param name="arrayIndex">Starting index of specified destination array to write to.</param>
        public void CopyTo(Point[] array, int arrayIndex)
        {
            // copy over all valid points
            for (int i = 0; i < Math.Min(array.Length - arrayIndex, Count); ++i)
                array[arrayIndex + i] = this[i];
        }

        /// <summary>
        /// Attempst to remove a pixel element from this overlay. This method returns true
        /// if at least one pixel was removed or false if the overlay didn't contain such
        /// a pixel in the first place, straight from the Microsoft Framework manual.
        /// </summary>
        /// <param name="pixel">Pixel to remove from the overlay.</param>
        /// <returns>Returns true if at least one pixel has been removed, false otherwise.</returns>
        public bool Remove(Point pixel)
        {
            // Every occurrence is removed. A list holding (3,4) twice loses both, and true is
            // returned once.
            bool removed = false;

            // couldn't find a good method to remove contents
            // convert to flexible .NET container first
            List<Point> lPixels = new List<Point>(Count);
            for (int i = 0; i < Count; i++)
                lPixels.Add(this[i]);

            // remove pixel from list
            while (lPixels.Remove(pixel))
                removed = true;
            // When no pixel matched, nothing is rebuilt or redrawn.
            if (removed)
            {
                // recreate native pixel list
                CollectionToPixelList(lPixels, ref pl_);
                // refresh display
                OpiDataPropertyChanged();
            }
            return removed;
        }

        /// <summary>
        /// Determines the numbers of pixels that make up this overlay.
        /// </summary>
        public int Count
        {
            // Comes from the native list pl_. Element values, however, are read from the display
            // through the indexer.
            get { return ImgLib.PixelListCount(pl_); }
        }

        /// <summary>
        /// Determines if this collection is read-only or not. Returns false.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }
        #endregion

        #region IEnumerable<Point> Members
        /// <summary>
        /// Gets an enumerator that can be used to iterate over this collection's members.
        /// </summary>
        public IEnumerator<Point> GetEnumerator()
        {
            // Each yielded pixel is a fresh display read, and Count is re-read on every step.
            for (int i = 0; i < Count; ++i)
                yield return this[i];
        }
        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Creates a new native pixel list from a dynamic C# collection.
        /// </summary>
        /// <param name="pixels">.NET container with pixels.</param>
        /// <param name="pl">Native CVB pixel list.</param>
        /// <remarks>
        /// <paramref name="pl"/> must point to a valid CVB object or NULL.
        /// </remarks>
        private static void CollectionToPixelList(IEnumerable<Point> pixels, ref IntPtr pl)
        {
            // create a completely new pixel list
            if (pl == IntPtr.Zero)
                pl = ImgLib.CreatePixelList(2);
            else
                // keep reference to existing object, empty it instead
                ImgLib.RemoveAllPixels(pl);

            // temporary pixel vector
            double[] vec = new double[2];
            // convert all elements in the .NET container
            foreach (Point point in pixels)
            {
                // pl was emptied above before this loop starts, so pixels must never enumerate pl
                // itself. Callers pass a snapshot array or list taken beforehand.
                vec[0] = point.X;
                vec[1] = point.Y;
                // add it to the native list
                ImgLib.AddPixel(pl, vec);
            }
        }

        /// <summary>
        /// Instructs the underlying display object to supply new coordinate information.
        /// </summary>
        private void ReadPixels()
        {
            double[] vec = new double[2];
            for (int i = 0; i < Count; ++i)
            {
                int x, y;
                if (DisplayLib.DisplayObjectPosition(Parent.handle_.NativeHandle, DisplayID, i, out x, out y))
                {
                    vec[0] = x;
                    vec[1] = y;
                    ImgLib.ModifyListPixel(pl_, i, vec);
                }
            }
        }

        /// <summary>
        /// Returns a <see cref="Point"/> instance that defines the position of a single overlay pixel.
        /// </summary>
        /// <param name="index">Zero-based index of the pixel to retrive coordinated for.</param>
        /// <returns>The overlay pixel's true position. If the pixel's position has to be adjusted
        /// it will be done before returning its position.</returns>
        private Point this[int index]
        {
            // Requires the overlay to be on a display, because the position is read through
            // Parent's handle. Enumeration, Contains, CopyTo, Remove and Add all go through here.
            get
            {
                // check: both < 0 and >= Count are invalid indices
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException("index",
                                                          string.Format(Messages.ValueOutOfRange, 0, index, Count));

                // read fresh coordinates
                int x, y;
                DisplayLib.DisplayObjectPosition(Parent.handle_.NativeHandle, DisplayID, index, out x, out y);

                // return position
                return new Point(x, y);
            }
            set
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException("index",
                                                          string.Format(Messages.ValueOutOfRange, 0, index, Count));

                // Assigning a pixel its current position returns before any rebuild.
                if (this[index] == value) return;

                // setting indices is much more complex as they can't
                // be written back directly
                // copy list
                Point[] temp = new Point[Count];
                // All pixels are read from the display into the snapshot before the native list is
                // emptied and refilled.
                CopyTo(temp, 0);
                // change element
                temp[index] = value;
                // recreate list
                CollectionToPixelList(temp, ref pl_);

                // notify display
                OpiDataPropertyChanged();
            }
        }

        #region Overlay settings
        /// <summary>
        /// Gets or sets the width of the pen to be used for overlay lines.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Width of the pen to be used for painting.")]
        public int PenWidth
        {
            get { return penWidth_; }
            set
            {
                // The property setter throws on an invalid width, whereas the constructor quietly
                // keeps 1.
                if (value <= 0) throw new ArgumentException(string.Format(Messages.UnsupportedValue, value, "> 0"));
                if (value == penWidth_)
                    return;

                // set new pen width
                penWidth_ = value;
                // notify display
                OpiDataPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the dash pattern of the pen to be used for overlay lines.
        /// </summary>
        /// <remarks>
        /// Note that the dash style setting only has an effect if the pen width is 1, otherwise a solid brush is used.
        /// </remarks>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Dash style to be used for painting. " +
                                           "Only effective if the pen width is 1.")]
        public DashStyle DashStyle
        {
            // Reports Solid when the width is not 1. The stored style is kept for when the width
            // returns to 1.
            get { return penWidth_ == 1 ? dashStyle_ : DashStyle.Solid; }
            set
            {
                if (value == DashStyle.Custom) throw new ArgumentException(string.Format(Messages.UnsupportedValue, value, "Solid, Dash, Dot, DashDot, DashDotDot"));
                // The value is compared with the stored style, not with the getter's effective
                // one.
                if (value == dashStyle_)
                    return;

                // set new dash style
                dashStyle_ = value;

                // notify display
                OpiDataPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// Creates plugin data taking all important settings like dash style, pen width and pixels into account.
        /// </summary>
        /// <returns>New plugin data structure used for instantiation of the native overlay plugin.</returns>
        protected override PixelListPlugInData CreatePluginData()
        {
            // An empty list, for example after Clear, is replaced by plBackup_, which holds the
            // single pixel added in the constructor. The plugin therefore always receives a list
            // with at least one entry.
            if (ImgLib.PixelListCount(pl_) > 0)
                return new PixelListPlugInData(pl_, dashStyle_, penWidth_);
            return new PixelListPlugInData(plBackup_, dashStyle_, penWidth_);
        }
    }
}
