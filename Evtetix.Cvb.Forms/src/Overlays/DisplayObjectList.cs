using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Evtetix.Cvb.Forms.Controls;
using Evtetix.Cvb.Forms.Properties;

namespace Evtetix.Cvb.Forms.Overlays
{
    /// <summary>
    /// Lists display objects like labels and overlays.
    /// </summary>
    /// <typeparam name="TObj">Either DisplayLabel or OverlayBase.</typeparam>
    public abstract class DisplayObjectList<TObj> : IList<TObj>
                                                    where TObj : OverlayBase
    {
        /// <summary>
        /// Initializes an empty collection for use with the specified
        /// display.
        /// </summary>
        /// <param name="parent">Display that this overlay is added to.</param>
        internal DisplayObjectList(Display parent)
        {
            // The display is fixed for the list's lifetime. Every object added or inserted is
            // connected to this display.
            parent_ = parent;
            objList_ = new List<TObj>();
        }
        /// <summary>
        /// Objects leave this list only through the ObjectDisconnect event that
        /// OnDisconnectFromDisplay raises. Clear's while loop ends only because each disconnect
        /// removes the head item this way, and Remove and RemoveAt never touch the list directly.
        /// </summary>
        private readonly List<TObj> objList_;
        private readonly Display parent_;

        /// <summary>
        /// Gets a reference to an overlay based on its display ID.
        /// </summary>
        /// <param name="ID">ID of the overlay to search for.</param>
        /// <returns>Found display object or null.</returns>
        internal TObj GetByID(int ID)
        {
            // Linear in Count. Returns null when no listed object carries the ID.
            return objList_.Find(obj => obj.DisplayID == ID);
        }

        /// <summary>
        /// Implements the actual clearing operation when overriden in derived classes.
        /// </summary>
        protected internal abstract void ClearAll_Impl();

        #region IList<TObj> Members

        /// <summary>
        /// Removes all items from this collection.
        /// </summary>
        public void Clear()
        {
            // clear all existing items
            ClearAll_Impl();

            // empty collection list
            while (objList_.Count > 0)
                objList_[0].OnDisconnectFromDisplay();
        }

        /// <summary>
        /// Adds an overlay to the list of overlays. 
        /// </summary>
        /// <param name="dispObject">Overlay to add.</param>
        public void Add(TObj dispObject)
        {
            // check args
            if (dispObject == null) throw new ArgumentNullException();

            // add to list first
            objList_.Add(dispObject);

            // add overlay afterwards
            dispObject.OnConnectToDisplay(parent_);

            // establish connection between object and collection
            dispObject.ObjectDisconnect += DispObjectDisconnect;
        }


        /// <summary>
        /// Removes the specified display object from the collection.
        /// </summary>
        /// <param name="dispObject">Object to remove.</param>
        /// <returns>True if removed, otherwise false.</returns>
        public bool Remove(TObj dispObject)
        {
            // check args
            if (dispObject == null) return false;

            // check parent
            if (dispObject.Parent != Parent)
            {
                // The object belongs to another display or to none. Trace.Assert also reports in
                // release builds, and false is returned without touching the object.
                System.Diagnostics.Trace.Assert(false, Messages.ImplementationError);
                return false;
            }

            // disconnect from display and collection
            dispObject.OnDisconnectFromDisplay();
        
            // success
            return true;
        }

        /// <summary>
        /// Called when a display object is deleted independently of this collection. This method
        /// acts as a notification interface.
        /// </summary>
        /// <param name="obj">Source object that was deleted.</param>
        private void DispObjectDisconnect(OverlayBase obj)
        {
            // ensure that we don't get notified twice
            obj.ObjectDisconnect -= DispObjectDisconnect;

            // remove from list
            objList_.Remove(obj as TObj);
        }

        /// <summary>
        /// The number of overlays in the collection.
        /// </summary>
        public int Count { get { return objList_.Count; } }

        /// <summary>
        /// Returns the overlay at the specified index. You may directly
        /// replace existing overlays with this property.
        /// </summary>
        public TObj this[int index]
        {
            get { return objList_[index]; }
            set
            {
                // safety
                if (value == null)
                    throw new ArgumentNullException();

                // obtain current value
                TObj cur = this[index];

                // no change
                if (value == cur)
                    return;

                // must be connected to Display
                Trace.Assert(cur.Parent == Parent, Messages.ImplementationError);

                // connect new overlay to Display
                value.OnConnectToDisplay(parent_);
                // The handler is attached and the slot overwritten before the old object
                // disconnects. Its event then runs List.Remove(cur), which no longer finds cur at
                // this index, so the new object keeps its position. If the old object were
                // disconnected first, the list would shift and the index would point at the wrong
                // item.
                value.ObjectDisconnect += DispObjectDisconnect;

                // change index
                objList_[index] = value;

                // disconnect old overlay
                cur.OnDisconnectFromDisplay();
            }
        }

        /// <summary>
        /// Gets the <see cref="Display"/> displaying the items in this collection.
        /// </summary>
        internal Display Parent { get { return parent_; } }
        #endregion

        #region IEnumerable<TObj> Members

        /// <summary>
        /// Returns an enumerator that can be used to iterate over this collection.
        /// </summary>
        public IEnumerator<TObj> GetEnumerator()
        {
            // The loop indexes the list and re-reads Count on every step, so removing items during
            // enumeration does not throw as List's own enumerator would. Removing the current item
            // moves the next one into its index, and the loop then passes over it.
            for (int i = 0; i < Count; ++i)
                yield return this[i];
        }
        #endregion

        #region ICollection<TObj> Members
        /// <summary>
        /// Determines if the given item is part of the collection.
        /// </summary>
        /// <param name="item">Item to check for membership.</param>
        /// <returns>Result of the search operation.</returns>
        public bool Contains(TObj item)
        {
            return objList_.Contains(item);
        }

        /// <summary>
        /// Copies the entire collection into the given array, starting at the specified start index
        /// within the destination array.
        /// </summary>
        /// <param name="array">Destination array.</param>
        /// <param name="arrayIndex">Start index within the destination array.</param>
        public void CopyTo(TObj[] array, int arrayIndex)
        {
            if (array == null) throw new ArgumentNullException();
            if (arrayIndex < 0) throw new ArgumentOutOfRangeException();
            // The three checks match List<T>.CopyTo. For example, copying 3 items into an array of
            // length 5 at index 3 needs 6 slots and throws ArgumentException.
            if (arrayIndex + Count > array.Length) throw new ArgumentException();

            // fill array
            for (int i = 0; i < Count; ++i)
                array[arrayIndex + i] = this[i];
        }

        /// <summary>
        /// Determines if the collection is read-only.
        /// </summary>
        /// <remarks>
        /// Always returns false.
        /// </remarks>
        public bool IsReadOnly { get { return false; } }
        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Gets an enumerator that can be used to iterate over this collection.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region IList<TObj> Members
        /// <summary>
        /// Returns the first occurence of the specified item within
        /// this collection.
        /// </summary>
        /// <param name="item">Item to search for.</param>
        /// <returns>Index of item or -1.</returns>
        public int IndexOf(TObj item)
        {
            return objList_.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item into the collection.
        /// </summary>
        /// <param name="index">Index to insert at.</param>
        /// <param name="dispObject">Item to insert.</param>
        public void Insert(int index, TObj dispObject)
        {
            // check args
            if(dispObject == null) throw new ArgumentNullException();

            // add to list first
            objList_.Insert(index, dispObject);

            // add overlay afterwards
            dispObject.OnConnectToDisplay(parent_);

            // establish connection between object and collection
            dispObject.ObjectDisconnect += DispObjectDisconnect;
        }

        /// <summary>
        /// Removes the item at the given index from the collection.
        /// </summary>
        public void RemoveAt(int index)
        {
            // obtain object
            TObj dispObject = this[index];

            // check parent
            if (dispObject.Parent != Parent)
                Trace.Assert(false, Messages.ImplementationError);

            // disconnect from display
            dispObject.OnDisconnectFromDisplay();
        }
        #endregion
    }
}
