using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Overlays.PluginData;
using Evtetix.Cvb.Forms.Properties;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>A polyline overlay.</summary>
    /// <remarks>See also: <see cref="Evtetix.Cvb.Overlays.PolyLine(string, int, Color, DashStyle, int, Point[])">StandardOverlays.PolyLine</see>.</remarks>
    public class PolyLineOverlay : ExtendedOverlayPluginBase<PolyLinePlugInData>, ICollection<Point>
    {
        /// <summary>
        /// Stored value; the DashStyle getter reports Solid whenever the pen width is not 1, but
        /// plugin data always receives this raw value.
        /// </summary>
        private DashStyle dashStyle_;
        private int penWidth_ = 1;

        /// <summary>Constructor.</summary>
        /// <param name="text">Text to display.</param>
        /// <param name="canDrag">Whether the overlay can be dragged by the user.</param>
        /// <param name="color">Color of the overlay.</param>
        /// <param name="penWidth">PenWidth.</param>
        /// <param name="dashStyle">DashStyle.</param>
        /// <param name="pixels">Points of the overlay.</param>
        /// <param name="tag">User defined data for overlay.</param>
        public PolyLineOverlay(string text, bool canDrag, Color color, int penWidth, DashStyle dashStyle, Point[] pixels, object tag) : base(text, canDrag, color, false, false, pixels, Display.InstalledOverlays["PolyLine"], tag)
        {
            // Fields are set after the base constructor has run, so the forced
            // OpiDataPropertyChanged below is needed for the plugin data to pick up the pen width
            // and dash style.
            penWidth_ = penWidth;
            dashStyle_ = dashStyle;
            OpiDataPropertyChanged(true);
        }

        /// <summary>Constructor.</summary>
        /// <param name="text">Text to display.</param>
        /// <param name="canDrag">Whether the overlay can be dragged by the user.</param>
        /// <param name="color">Color of the overlay.</param>
        /// <param name="penWidth">PenWidth.</param>
        /// <param name="dashStyle">DashStyle.</param>
        /// <param name="pixels">Points of the overlay.</param>
        public PolyLineOverlay(string text, bool canDrag, Color color, int penWidth, DashStyle dashStyle, Point[] pixels) : this(text, canDrag, color, penWidth, dashStyle, pixels, null)
        {
        }

        /// <summary>Create a new copy of this overlay.</summary>
        /// <remarks>Every derived class must implement this method.</remarks>
        /// <returns>The new copy.</returns>
        public override OverlayPluginBase Clone()
        {
            // The copy gets no tag, and takes the stored dash style rather than the DashStyle
            // getter, so a non-solid style survives a width other than 1.
            return new PolyLineOverlay(Text, IsDragable, Color, penWidth_, dashStyle_, vertices_);
        }

        /// <summary>Adds a point at the end of the overlay.</summary>
        /// <param name="pixel">Point to add.</param>
        public void Add(Point pixel)
        {
            // The vertex array is replaced, never resized in place; code holding the previous
            // array keeps the old points.
            var old = vertices_;
            vertices_ = new Point[old.Length + 1];

            for (var i = 0; i < old.Length; i++)
                vertices_[i] = old[i];

            vertices_[old.Length] = pixel;

            // The vertex count is part of the plugin data, so a change of count needs the overlay
            // element destroyed and recreated rather than a property update.
            DestroyAndCreatePropertyChanged();
        }

        /// <summary>Clears the overlay.</summary>
        public void Clear()
        {
            // An empty overlay is allowed; Count becomes 0 and enumeration yields nothing.
            vertices_ = new Point[0];
            DestroyAndCreatePropertyChanged();
        }

        /// <summary>Checks whether the given point is part of the overlay.</summary>
        /// <param name="pixel">Point to check.</param>
        /// <returns>true if the given point is part of the overlay, false otherwise.</returns>
        /// <remarks>"Point" is not really point, but a complete pixel, as seen on the screen.</remarks>
        public bool Contains(Point pixel)
        {
            for (var i = 0; i < Count; i++)
            {
                if (this[i] == pixel)
                    return true;
            }

            return false;
        }

        /// <summary>Copies the points of the overlay to an array.</summary>
        /// <param name="array">Array to be copied to.</param>
        /// <param name="arrayIndex">The array index (zero based) at which to start copying the points.</param>
        /// <remarks>"Point" is not really point, but a complete pixel, as seen on the screen.</remarks>
        public void CopyTo(Point[] array, int arrayIndex)
        {
            // Copies at most the room left after arrayIndex, so a short target array is filled
            // partly rather than rejected. Example: array length 5, arrayIndex 3, Count 4 copies 2
            // points.
            for (var i = 0; i < Math.Min(array.Length - arrayIndex, Count); i++)
                array[arrayIndex + i] = this[i];
        }

        /// <summary>Removes all occurences of the given point in the overlay.</summary>
        /// <param name="pixel">Point to remove.</param>
        /// <returns>true if successful, false otherwise.</returns>
        /// <remarks>"Point" is not really point, but a complete pixel, as seen on the screen.</remarks>
        public bool Remove(Point pixel)
        {
            // The first pass counts matches so the new array can be sized exactly; duplicates are
            // all removed, not just the first.
            var countRemove = 0;
            foreach (var v in this)
            {
                if (v.X == pixel.X && v.Y == pixel.Y)
                    ++countRemove;
            }

            // Nothing matched, so no array is replaced and no redraw is triggered.
            if (countRemove == 0)
                return false;

            var old = vertices_;
            // Example: 5 vertices with the point present twice gives a new array of 3.
            vertices_ = new Point[old.Length - countRemove];

            var index = 0;
            foreach (var v in old)
            {
                if (v.X != pixel.X || v.Y != pixel.Y)
                    vertices_[index++] = v;
            }

            // Removing points changes the vertex count, which needs the element recreated.
            DestroyAndCreatePropertyChanged();
            return true;
        }

        /// <summary>The number of points in the overlay.</summary>
        /// <remarks>Required by ICollection.</remarks>
        public int Count
        {
            get { return vertices_.Length; }
        }

        /// <summary>Whether the overlay is read only.</summary>
        /// <remarks>Required by ICollection.</remarks>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>Gets the points enumerated.</summary>
        /// <remarks>Required by IEnumerable.</remarks>
        /// <returns>Enumeration of points.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>Gets the points enumerated.</summary>
        /// <remarks>Required by IEnumerable.</remarks>
        /// <returns>Enumeration of points.</returns>
        public IEnumerator<Point> GetEnumerator()
        {
            for (var i = 0; i < Count; i++)
                yield return this[i];
        }

        /// <summary>
        /// Private indexer; bounds are checked here so the getter and setter throw
        /// ArgumentOutOfRangeException instead of IndexOutOfRangeException.
        /// </summary>
        private Point this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index), string.Format(Messages.ValueOutOfRange, 0, index, Count));

                return vertices_[index];
            }
            set
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index), string.Format(Messages.ValueOutOfRange, 0, index, Count));

                // Assigning an unchanged point skips the costly destroy and recreate.
                if (this[index] == value)
                    return;

                vertices_[index] = value;

                DestroyAndCreatePropertyChanged();
            }
        }

        /// <summary>Width of the pen to be used for painting.</summary>
        /// <remarks>Dash style is only applicable, if <see cref="PenWidth"/> = 1.</remarks>
        [Category("Appearance"), Description("Width of the pen to be used for painting.")]
        public int PenWidth
        {
            get { return penWidth_; }
            set
            {
                // Zero and negative widths are rejected before the equality check, so even a
                // repeated invalid value throws.
                if (value <= 0)
                    throw new ArgumentException(string.Format(Messages.UnsupportedValue, value, "> 0"));

                if (value == penWidth_)
                    return;

                penWidth_ = value;

                OpiDataPropertyChanged();
            }
        }

        /// <summary>Dash style to be used for painting.</summary>
        /// <value>Dashstyle of the overlay.</value>
        /// <remarks>Only effective if <see cref="PenWidth"/> = 1.</remarks>
        [Category("Appearance"), Description("Dash style to be used for painting. Only effective if the pen width is 1.")]
        public DashStyle DashStyle
        {
            // Dashes only apply to a 1 pixel pen; wider pens always report Solid while the chosen
            // style stays stored for a later return to width 1.
            get { return penWidth_ == 1 ? dashStyle_ : DashStyle.Solid; }
            set
            {
                // Custom needs a user dash pattern that this overlay cannot carry, so it is
                // refused.
                if (value == DashStyle.Custom)
                    throw new ArgumentException(string.Format(Messages.UnsupportedValue, value, "Solid, Dash, Dot, DashDot, DashDotDot"));

                if (value == dashStyle_)
                    return;

                dashStyle_ = value;

                OpiDataPropertyChanged();
            }
        }

        protected override PolyLinePlugInData CreatePluginData()
        {
            // The vertex count travels with the plugin data, which is why point changes recreate
            // the element.
            return new PolyLinePlugInData(dashStyle_, penWidth_, vertices_.Length);
        }
    }
}
