using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
    #region #CommonShapeCollection
    /// <summary>
    /// Represents a collection of <see cref="CommonShape"/> objects.
    /// </summary>
    [ListBindable(false)]
    public class CommonShapeCollection : CommonItemCollection
    {
        #region ** constructor
        internal CommonShapeCollection(IGaugeElementOwner owner)
            : base(owner)
        {
        }
        #endregion

        #region ** properties
        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        public CommonShape this[int index]
        {
            // Get reads InnerList directly; set goes through List so validation runs.
            get { return (CommonShape)InnerList[index]; }
            set { List[index] = value; }
        }
        /// <summary>
        /// Gets the element with the specified name.
        /// </summary>
        public CommonShape this[string name]
        {
            get
            {
                // Returns null rather than throwing when no shape has the name.
                int index = IndexOf(name);
                if (index >= 0)
                    return (CommonShape)InnerList[index];
                return null;
            }
        }
        #endregion

        #region ** public methods
        /// <summary>
        /// Determines whether a specified element is in the collection.
        /// </summary>
        /// <param name="item">A specified element.</param>
        /// <returns>true if the item is found in the collection; otherwise, false.</returns>
        public bool Contains(CommonShape item)
        {
            return InnerList.Contains(item);
        }
        /// <summary>
        /// Gets the zero-based index of the specified item in the collection.
        /// </summary>
        /// <param name="item">The item to locate in the collection.</param>
        public int IndexOf(CommonShape item)
        {
            return InnerList.IndexOf(item);
        }
        /// <summary>
        /// Adds an element to the collection.
        /// </summary>
        /// <param name="item">The element to add.</param>
        /// <returns>The zero-based index of the newly added element.</returns>
        public int Add(CommonShape item)
        {
            return List.Add(item);
        }
        /// <summary>
        /// Adds an array of elements to the collection.
        /// </summary>
        /// <param name="items">An array of elements to add.</param>
        public void AddRange(CommonShape[] items)
        {
            // Writes to InnerList directly, so ownership is set here per item and the owner
            // redraws once after the batch. A failing item leaves earlier ones added.
            ArrayList list = InnerList;
            foreach (CommonShape item in items)
            {
                OnValidate(item);
                list.Add(item);
                SetItemOwner(item);
            }

            OwnerInner.Redraw(true);
        }
        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The element to insert.</param>
        public void Insert(int index, CommonShape item)
        {
            List.Insert(index, item);
        }
        /// <summary>
        /// Removes the first occurrence of an element from the collection.
        /// </summary>
        /// <param name="item">The element to remove from the collection.</param>
        public void Remove(CommonShape item)
        {
            List.Remove(item);
        }
        #endregion

        #region ** protected methods
        /// <summary>
        /// Overrides the <see cref="OnValidate"/> method when specified element is inserted.
        /// This will validate whether the specified element can be inserted to the collection.
        /// </summary>
        /// <param name="value">The element to be inserted.</param>
        protected override void OnValidate(object value)
        {
            // validate the item to be inserted.
            if (!(value is CommonShape))
                GaugeUtil.ThrowWrongValueType("CommonShape");
        }
        #endregion

    };
    #endregion

    #region #CommonColorMapCollection
    /// <summary>
    /// Represents a collection of <see cref="CommonColorMap"/> objects.
    /// </summary>
    [ListBindable(false)]
    public class CommonColorMapCollection : CommonItemCollection
    {
        #region ** constructor
        internal CommonColorMapCollection(IGaugeElementOwner owner) : base(owner)
        {
        }
        #endregion

        #region ** properties
        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        public CommonColorMap this[int index]
        {
            get { return (CommonColorMap)InnerList[index]; }
            set { List[index] = value; }
        }
        /// <summary>
        /// Gets the element with the specified name.
        /// </summary>
        public CommonColorMap this[string name]
        {
            get
            {
                int index = IndexOf(name);
                if (index >= 0)
                    return (CommonColorMap)InnerList[index];
                return null;
            }
        }
        #endregion

        #region ** private methods
        /// <summary>
        /// Returns the first color map with the tag, or null.
        /// </summary>
        internal CommonColorMap SearchByViewTag(long viewTag)
        {
            foreach (CommonColorMap map in InnerList)
            {
                if (map.ViewTag == viewTag)
                    return map;
            }

            return null;
        }
        #endregion

        #region ** public methods
        /// <summary>
        /// Determines whether a specified element is in the collection.
        /// </summary>
        /// <param name="item">A specified element.</param>
        /// <returns>true if the item is found in the collection; otherwise, false.</returns>
        public bool Contains(CommonColorMap item)
        {
            return InnerList.Contains(item);
        }
        /// <summary>
        /// Gets the zero-based index of the specified item in the collection.
        /// </summary>
        /// <param name="item">The item to locate in the collection.</param>
        public int IndexOf(CommonColorMap item)
        {
            return InnerList.IndexOf(item);
        }
        /// <summary>
        /// Adds an element to the collection.
        /// </summary>
        /// <param name="item">The element to add.</param>
        /// <returns>The zero-based index of the newly added element.</returns>
        public int Add(CommonColorMap item)
        {
            return List.Add(item);
        }
        /// <summary>
        /// Adds an array of elements to the collection.
        /// </summary>
        /// <param name="items">An array of elements to add.</param>
        public void AddRange(CommonColorMap[] items)
        {
            // Items are added to InnerList directly, so ownership is set here per item and the
            // owner redraws once after the batch.
            ArrayList list = InnerList;
            foreach (CommonColorMap item in items)
            {
                OnValidate(item);
                list.Add(item);
                SetItemOwner(item);
            }

            OwnerInner.Redraw(true);
        }
        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The element to insert.</param>
        public void Insert(int index, CommonColorMap item)
        {
            List.Insert(index, item);
        }
        /// <summary>
        /// Removes the first occurrence of an element from the collection.
        /// </summary>
        /// <param name="item">The element to remove from the collection.</param>
        public void Remove(CommonColorMap item)
        {
            List.Remove(item);
        }
        #endregion

        #region ** protected methods
        /// <summary>
        /// Overrides the <see cref="OnValidate"/> method when specified element is inserted.
        /// This will validate whether the specified element can be inserted to the collection.
        /// </summary>
        /// <param name="value">The element to be inserted.</param>
        protected override void OnValidate(object value)
        {
            // validate the item to be inserted.
            if (!(value is CommonColorMap))
                GaugeUtil.ThrowWrongValueType("CommonColorMap");
        }
        #endregion
    };
    #endregion

    #region #CommonImageMapCollection
    /// <summary>
    /// Represents a collection of <see cref="CommonImageMap"/> objects.
    /// </summary>
    [ListBindable(false)]
    public class CommonImageMapCollection : CommonItemCollection
    {
        #region ** constructor
        internal CommonImageMapCollection(IGaugeElementOwner owner) : base(owner)
        {
        }
        #endregion

        #region ** properties
        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        public CommonImageMap this[int index]
        {
            get { return (CommonImageMap)InnerList[index]; }
            set { List[index] = value; }
        }
        /// <summary>
        /// Gets the element with the specified name.
        /// </summary>
        public CommonImageMap this[string name]
        {
            get
            {
                int index = IndexOf(name);
                if (index >= 0)
                    return (CommonImageMap)InnerList[index];
                return null;
            }
        }
        #endregion

        #region ** private methods
        /// <summary>
        /// Returns the first image map with the tag, or null.
        /// </summary>
        internal CommonImageMap SearchByViewTag(long viewTag)
        {
            foreach (CommonImageMap map in InnerList)
            {
                if (map.ViewTag == viewTag)
                    return map;
            }

            return null;
        }
        #endregion

        #region ** public methods
        /// <summary>
        /// Determines whether a specified element is in the collection.
        /// </summary>
        /// <param name="item">A specified element.</param>
        /// <returns>true if the item is found in the collection; otherwise, false.</returns>
        public bool Contains(CommonImageMap item)
        {
            return InnerList.Contains(item);
        }
        /// <summary>
        /// Gets the zero-based index of the specified item in the collection.
        /// </summary>
        /// <param name="item">The item to locate in the collection.</param>
        public int IndexOf(CommonImageMap item)
        {
            return InnerList.IndexOf(item);
        }
        /// <summary>
        /// Adds an element to the collection.
        /// </summary>
        /// <param name="item">The element to add.</param>
        /// <returns>The zero-based index of the newly added element.</returns>
        public int Add(CommonImageMap item)
        {
            return List.Add(item);
        }
        /// <summary>
        /// Adds an array of elements to the collection.
        /// </summary>
        /// <param name="items">An array of elements to add.</param>
        public void AddRange(CommonImageMap[] items)
        {
            ArrayList list = InnerList;
            foreach (CommonImageMap item in items)
            {
                OnValidate(item);
                list.Add(item);
                SetItemOwner(item);
            }

            OwnerInner.Redraw(true);
        }
        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The element to insert.</param>
        public void Insert(int index, CommonImageMap item)
        {
            List.Insert(index, item);
        }
        /// <summary>
        /// Removes the first occurrence of an element from the collection.
        /// </summary>
        /// <param name="item">The element to remove from the collection.</param>
        public void Remove(CommonImageMap item)
        {
            List.Remove(item);
        }
        #endregion

        #region ** protected methods
        /// <summary>
        /// Overrides the <see cref="OnValidate"/> method when specified element is inserted.
        /// This will validate whether the specified element can be inserted to the collection.
        /// </summary>
        /// <param name="value">The element to be inserted.</param>
        protected override void OnValidate(object value)
        {
            // validate the item to be inserted.
            if (!(value is CommonImageMap))
                GaugeUtil.ThrowWrongValueType("CommonImageMap");
        }
        #endregion
    };
    #endregion

    #region #DecoratorCollection
    /// <summary>
    /// Represents a collection of <see cref="C1GaugeDecorator"/> objects.
    /// </summary>
    [ListBindable(false)]
    public class DecoratorCollection : CollectionBase
    {
        #region ** fields
        // not serializable
        // reference to the gauge that contains this decorator collection
        private C1GaugeBase _owner;
        #endregion

        #region ** constructor
        internal DecoratorCollection(C1GaugeBase owner)
        {
            _owner = owner;
        }
        #endregion

        #region ** properties
        internal C1GaugeBase Gauge
        {
            get { return _owner; }
        }
        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        public C1GaugeDecorator this[int index]
        {
            // Get reads InnerList directly; set goes through List so the owner swap and redraw
            // run.
            get { return (C1GaugeDecorator)InnerList[index]; }
            set { List[index] = value; }
        }
        /// <summary>
        /// Gets the element with the specified name.
        /// </summary>
        public C1GaugeDecorator this[string name]
        {
            get
            {
                // Returns null rather than throwing when no decorator has the name.
                int index = IndexOf(name);
                if (index >= 0)
                    return (C1GaugeDecorator)InnerList[index];
                return null;
            }
        }
        #endregion

        #region ** private methods
        /// <summary>
        /// Linear scan that returns the first match, or null.
        /// </summary>
        internal C1GaugeDecorator SearchByViewTag(long viewTag)
        {
            foreach (C1GaugeDecorator dec in InnerList)
            {
                if (dec.ViewTag == viewTag)
                    return dec;
            }

            return null;
        }
        #endregion

        #region ** public methods
        /// <summary>
        /// Determines whether a specified element is in the collection.
        /// </summary>
        /// <param name="decorator">A specified element.</param>
        /// <returns>true if the item is found in the collection; otherwise, false.</returns>
        public bool Contains(C1GaugeDecorator decorator)
        {
            return InnerList.Contains(decorator);
        }
        /// <summary>
        /// Determines whether a specified element is in the collection.
        /// </summary>
        /// <param name="name">The name of the element to locate in the collection.</param>
        /// <returns>true if the item is found in the collection; otherwise, false.</returns>
        public bool Contains(string name)
        {
            // A null or empty name never matches, even an item whose Name is empty. string.Equals
            // compares ordinally and case-sensitively.
            if (!string.IsNullOrEmpty(name))
            {
                ArrayList list = InnerList;
                for (int i = 0; i < list.Count; i++)
                {
                    if (string.Equals(name, ((C1GaugeDecorator)list[i]).Name))
                        return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Gets the zero-based index of the specified item in the collection.
        /// </summary>
        /// <param name="decorator">The item to locate in the collection.</param>
        public int IndexOf(C1GaugeDecorator decorator)
        {
            return InnerList.IndexOf(decorator);
        }
        /// <summary>
        /// Gets the zero-based index of the item identified in the collection by the given name.
        /// </summary>
        /// <param name="name">The name of the element to locate in the collection.</param>
        public int IndexOf(string name)
        {
            // With duplicate names the first match wins; -1 means no match or a null or empty
            // name.
            if (!string.IsNullOrEmpty(name))
            {
                ArrayList list = InnerList;
                for (int i = 0; i < list.Count; i++)
                {
                    if (string.Equals(name, ((C1GaugeDecorator)list[i]).Name))
                        return i;
                }
            }

            return -1;
        }
        /// <summary>
        /// Adds an element to the collection.
        /// </summary>
        /// <param name="decorator">The element to add.</param>
        /// <returns>The zero-based index of the newly added element.</returns>
        public int Add(C1GaugeDecorator decorator)
        {
            return List.Add(decorator);
        }
        /// <summary>
        /// Adds an array of elements to the collection.
        /// </summary>
        /// <param name="decorators">An array of elements to add.</param>
        public void AddRange(C1GaugeDecorator[] decorators)
        {
            // Bypasses the CollectionBase hooks by writing to InnerList, so validation and
            // ownership are done here and the gauge redraws once for the whole batch. A failing
            // item leaves the earlier ones added and owned and skips the redraw.
            ArrayList list = InnerList;
            foreach (C1GaugeDecorator item in decorators)
            {
                OnValidate(item);
                list.Add(item);
                SetItemOwner(item);
            }

            _owner.Redraw(true);
        }
        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="decorator">The element to insert.</param>
        public void Insert(int index, C1GaugeDecorator decorator)
        {
            List.Insert(index, decorator);
        }
        /// <summary>
        /// Removes the first occurrence of an element from the collection.
        /// </summary>
        /// <param name="decorator">The element to remove from the collection.</param>
        public void Remove(C1GaugeDecorator decorator)
        {
            // CollectionBase throws ArgumentException if the decorator is not in the collection.
            List.Remove(decorator);
        }
        /// <summary>
        /// Removes all of the elements from the collection and disposes them.
        /// </summary>
        public void ClearAndDispose()
        {
            // An empty collection returns at once, with no clear and no redraw.
            if (Count > 0)
            {
                // The copy is needed because Clear empties InnerList. Disposing after Clear means
                // each decorator has already lost its owner, and the gauge has redrawn without it,
                // before Dispose runs.
                ArrayList objects = (ArrayList)InnerList.Clone();
                Clear();

                for (int i = 0; i < objects.Count; i++)
                {
                    ((C1GaugeDecorator)objects[i]).Dispose();
                }
            }
        }
        /// <summary>
        /// Moves an element in the specified direction in the collection.
        /// </summary>
        /// <param name="fromIndex">The current index of the element to move.</param>
        /// <param name="toIndex">The new index of the element.</param>
        public void Move(int fromIndex, int toIndex)
        {
            // toIndex is an index into the final order, because the item is removed before it is
            // reinserted. Example: [A, B, C] with Move(0, 2) gives [B, C, A]. fromIndex is always
            // range-checked; toIndex only when it differs, so Move(i, i) does nothing for any
            // valid i.
            ArrayList list = InnerList;
            if (fromIndex < 0 || fromIndex >= list.Count)
            {
                throw new ArgumentOutOfRangeException("fromIndex");
            }
            if (fromIndex != toIndex)
            {
                if (toIndex < 0 || toIndex >= list.Count)
                {
                    throw new ArgumentOutOfRangeException("toIndex");
                }
                C1GaugeDecorator dec = (C1GaugeDecorator)list[fromIndex];
                list.RemoveAt(fromIndex);
                list.Insert(toIndex, dec);
                // InnerList is changed directly, so ownership stays as it was and no collection
                // hook fires; only the moved item is asked to redraw.
                dec.Redraw();
            }
        }
        #endregion

        #region ** protected methods
        /// <summary>
        /// If SetItemOwner throws because the decorator already has an owner, CollectionBase
        /// removes it again and the exception reaches the caller. This is what keeps a decorator
        /// from being in two gauges, or twice in one.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            SetItemOwner(value);
            _owner.Redraw(true);
        }
        protected override void OnRemoveComplete(int index, object value)
        {
            ClearItemOwner(value);
            _owner.Redraw(true);
        }
        /// <summary>
        /// The old owner is cleared first, so putting the same decorator back into its own slot
        /// passes the already-owned check. If the new decorator is owned elsewhere, SetItemOwner
        /// throws and CollectionBase restores the old value in the slot.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ClearItemOwner(oldValue);
            SetItemOwner(newValue);
            _owner.Redraw(true);
        }
        /// <summary>
        /// Runs before CollectionBase empties InnerList, so every item is still there to have its
        /// owner cleared. The single redraw happens in OnClearComplete.
        /// </summary>
        protected override void OnClear()
        {
            ArrayList list = InnerList;
            for (int i = 0; i < list.Count; i++)
            {
                ClearItemOwner(list[i]);
            }
        }
        protected override void OnClearComplete()
        {
            _owner.Redraw(true);
        }
        /// <summary>
        /// A null value fails the type test as well, so null is refused with the same error as a
        /// wrong type.
        /// </summary>
        protected override void OnValidate(object value)
        {
            // validate the new decorator to be inserted.
            if (!(value is C1GaugeDecorator))
                GaugeUtil.ThrowNotDerivedFrom("C1GaugeDecorator");
        }
        #endregion

        #region ** private methods
        private void ClearItemOwner(object value)
        {
            C1GaugeDecorator item = (C1GaugeDecorator)value;
            item.SetOwner(null);
        }
        /// <summary>
        /// Any non-null Owner is refused, including this gauge, so a decorator already in this
        /// collection cannot be added again.
        /// </summary>
        private void SetItemOwner(object value)
        {
            // validate the new decorator to be inserted.
            C1GaugeDecorator item = (C1GaugeDecorator)value;
            if (item.Owner != null)
            {
                GaugeUtil.ThrowAlreadyAdded("C1GaugeDecorator");
            }

            item.SetOwner(_owner);
        }
        #endregion
    };
    #endregion

    #region #GaugeCollection
    /// <summary>
    /// Represents a collection of <see cref="C1GaugeBase"/> objects.
    /// </summary>
    [ListBindable(false)]
    public class GaugeCollection : CollectionBase
    {
        #region ** fields
        // not serializable
        // reference to the gauge container that contains this gauge collection
        private GaugeContainer _owner;
        #endregion

        #region ** constructor
        internal GaugeCollection(GaugeContainer owner) 
        {
            _owner = owner;
        }
        #endregion

        #region ** properties
        internal GaugeContainer GaugeContainer
        {
            get { return _owner; }
        }
        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        public C1GaugeBase this[int index]
        {
            get { return (C1GaugeBase)InnerList[index]; }
            set { List[index] = value; }
        }
        /// <summary>
        /// Gets the element with the specified name.
        /// </summary>
        public C1GaugeBase this[string name]
        {
            get
            {
                int index = IndexOf(name);
                if (index >= 0)
                    return (C1GaugeBase)InnerList[index];
                return null;
            }
        }
        #endregion

        #region ** private methods
        /// <summary>
        /// Linear scan that returns the first gauge with the tag, or null.
        /// </summary>
        internal C1GaugeBase SearchByViewTag(long viewTag)
        {
            foreach (C1GaugeBase gauge in InnerList)
            {
                if (gauge.ViewTag == viewTag)
                    return gauge;
            }

            return null;
        }
        #endregion

        #region ** public methods
        /// <summary>
        /// Determines whether a specified element is in the collection.
        /// </summary>
        /// <param name="gauge">A specified element.</param>
        /// <returns>true if the item is found in the collection; otherwise, false.</returns>
        public bool Contains(C1GaugeBase gauge)
        {
            return InnerList.Contains(gauge);
        }
        /// <summary>
        /// Determines whether a specified element is in the collection.
        /// </summary>
        /// <param name="name">The name of the element to locate in the collection.</param>
        /// <returns>true if the item is found in the collection; otherwise, false.</returns>
        public bool Contains(string name)
        {
            // A null or empty name never matches; the comparison is ordinal and case-sensitive.
            if (!string.IsNullOrEmpty(name))
            {
                ArrayList list = InnerList;
                for (int i = 0; i < list.Count; i++)
                {
                    if (string.Equals(name, ((C1GaugeBase)list[i]).Name))
                        return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Gets the zero-based index of the specified item in the collection.
        /// </summary>
        /// <param name="gauge">The item to locate in the collection.</param>
        public int IndexOf(C1GaugeBase gauge)
        {
            return InnerList.IndexOf(gauge);
        }
        /// <summary>
        /// Gets the zero-based index of the item identified in the collection by the given name.
        /// </summary>
        /// <param name="name">The name of the element to locate in the collection.</param>
        public int IndexOf(string name)
        {
            // Returns the first gauge with the name, or -1.
            if (!string.IsNullOrEmpty(name))
            {
                ArrayList list = InnerList;
                for (int i = 0; i < list.Count; i++)
                {
                    if (string.Equals(name, ((C1GaugeBase)list[i]).Name))
                        return i;
                }
            }

            return -1;
        }
        /// <summary>
        /// Adds an element to the collection.
        /// </summary>
        /// <param name="gauge">The element to add.</param>
        /// <returns>The zero-based index of the newly added element.</returns>
        public int Add(C1GaugeBase gauge)
        {
            return List.Add(gauge);
        }
        /// <summary>
        /// Adds an array of elements to the collection.
        /// </summary>
        /// <param name="gauges">An array of elements to add.</param>
        public void AddRange(C1GaugeBase[] gauges)
        {
            // Hooks are bypassed, so SetGaugeOwner runs here for each gauge, including the siting
            // step, and the container redraws once at the end.
            ArrayList list = InnerList;
            foreach (C1GaugeBase item in gauges)
            {
                OnValidate(item);
                list.Add(item);
                SetGaugeOwner(item);
            }

            _owner.Redraw(true);
        }
        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="gauge">The element to insert.</param>
        public void Insert(int index, C1GaugeBase gauge)
        {
            List.Insert(index, gauge);
        }
        /// <summary>
        /// Removes the first occurrence of an element from the collection.
        /// </summary>
        /// <param name="gauge">The element to remove from the collection.</param>
        public void Remove(C1GaugeBase gauge)
        {
            List.Remove(gauge);
        }
        /// <summary>
        /// Removes all of the elements from the collection and disposes them.
        /// </summary>
        public void ClearAndDispose()
        {
            if (Count > 0)
            {
                // The copy survives Clear. Each gauge's GaugeContainer is already null, and the
                // container has redrawn, before the gauge is disposed.
                ArrayList objects = (ArrayList)InnerList.Clone();
                Clear();

                for (int i = 0; i < objects.Count; i++)
                {
                    ((C1GaugeBase)objects[i]).Dispose();
                }
            }
        }
        /// <summary>
        /// Moves an element in the specified direction in the collection.
        /// </summary>
        /// <param name="fromIndex">The current index of the element to move.</param>
        /// <param name="toIndex">The new index of the element.</param>
        public void Move(int fromIndex, int toIndex)
        {
            // Same reorder rule as the other collections: Move(0, 2) on [A, B, C] gives [B, C, A].
            // Only the moved gauge redraws.
            ArrayList list = InnerList;
            if (fromIndex < 0 || fromIndex >= list.Count)
            {
                throw new ArgumentOutOfRangeException("fromIndex");
            }
            if (fromIndex != toIndex)
            {
                if (toIndex < 0 || toIndex >= list.Count)
                {
                    throw new ArgumentOutOfRangeException("toIndex");
                }
                C1GaugeBase gauge = (C1GaugeBase)list[fromIndex];
                list.RemoveAt(fromIndex);
                list.Insert(toIndex, gauge);
                gauge.Redraw(true);
            }
        }
        #endregion

        #region ** protected methods
        /// <summary>
        /// If SetGaugeOwner throws, CollectionBase takes the gauge back out of the list, so Add and
        /// Insert leave the collection unchanged.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            SetGaugeOwner(value);
            _owner.Redraw(true);
        }
        protected override void OnRemoveComplete(int index, object value)
        {
            ClearGaugeOwner(value);
            _owner.Redraw(true);
        }
        /// <summary>
        /// Clearing before setting lets the same gauge be assigned back into its own slot. If the
        /// new gauge is in another container, the throw makes CollectionBase restore the old value
        /// in the slot.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ClearGaugeOwner(oldValue);
            SetGaugeOwner(newValue);
            _owner.Redraw(true);
        }
        /// <summary>
        /// Runs while InnerList still holds the gauges; the one redraw follows in OnClearComplete.
        /// </summary>
        protected override void OnClear()
        {
            ArrayList list = InnerList;
            for (int i = 0; i < list.Count; i++)
            {
                ClearGaugeOwner(list[i]);
            }
        }
        protected override void OnClearComplete()
        {
            _owner.Redraw(true);
        }
        protected override void OnValidate(object value)
        {
            // validate the new gauge to be inserted.
            if (!(value is C1GaugeBase))
                GaugeUtil.ThrowNotDerivedFrom("C1GaugeBase");
        }
        #endregion

        #region ** private methods
        private void ClearGaugeOwner(object value)
        {
            C1GaugeBase gauge = (C1GaugeBase)value;
            gauge.GaugeContainer = null;
        }
        /// <summary>
        /// A gauge already in any container, this one included, is refused, so a gauge cannot be
        /// added twice.
        /// </summary>
        private void SetGaugeOwner(object value)
        {
            // validate the new gauge to be inserted.
            C1GaugeBase gauge = (C1GaugeBase)value;
            if (gauge.GaugeContainer != null)
            {
                throw new ApplicationException(Strings.Common.GaugeAlreadyAdded);
            }

            gauge.GaugeContainer = _owner;

            // Create a component.
            if (gauge.Site == null && !_owner.Initializing)
            {
                // A gauge is sited only if it has no Site yet and the container is not
                // initializing. With no IContainer, the gauge is owned but not sited. A name made
                // unique against the container keeps IContainer.Add from rejecting a duplicate
                // component name.
                IContainer container = _owner.Container;
                if (container != null)
                {
                    // Create the name for the gauge.
                    // StoredName only refers to the name set in the designer.
                    container.Add(gauge, GaugeUtil.CreateUniqueName(container, gauge.StoredName));
                }
            }
        }
        #endregion
    };
    #endregion

    #region #PointerCollection
    /// <summary>
    /// Represents a collection of <see cref="C1GaugePointer"/> objects.
    /// </summary>
    [ListBindable(false)]
    public class PointerCollection : CollectionBase
    {
        #region ** fields
        // not serializable
        // reference to the gauge that contains this pointer collection
        private C1GaugeBase _owner;
        #endregion

        #region ** constructor
        internal PointerCollection(C1GaugeBase owner)
        {
            _owner = owner;
        }
        #endregion

        #region ** properties
        internal C1GaugeBase Gauge
        {
            get { return _owner; }
        }
        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        public C1GaugePointer this[int index]
        {
            get { return (C1GaugePointer)InnerList[index]; }
            set { List[index] = value; }
        }
        /// <summary>
        /// Gets the element with the specified name.
        /// </summary>
        public C1GaugePointer this[string name]
        {
            get
            {
                int index = IndexOf(name);
                if (index >= 0)
                    return (C1GaugePointer)InnerList[index];
                return null;
            }
        }
        #endregion

        #region ** private methods
        /// <summary>
        /// Returns the first pointer with the tag, or null.
        /// </summary>
        internal C1GaugePointer SearchByViewTag(long viewTag)
        {
            foreach (C1GaugePointer ptr in InnerList)
            {
                if (ptr.ViewTag == viewTag)
                    return ptr;
            }

            return null;
        }
        #endregion

        #region ** public methods
        /// <summary>
        /// Determines whether a specified element is in the collection.
        /// </summary>
        /// <param name="pointer">A specified element.</param>
        /// <returns>true if the item is found in the collection; otherwise, false.</returns>
        public bool Contains(C1GaugePointer pointer)
        {
            return InnerList.Contains(pointer);
        }
        /// <summary>
        /// Determines whether a specified element is in the collection.
        /// </summary>
        /// <param name="name">The name of the element to locate in the collection.</param>
        /// <returns>true if the item is found in the collection; otherwise, false.</returns>
        public bool Contains(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                ArrayList list = InnerList;
                for (int i = 0; i < list.Count; i++)
                {
                    if (string.Equals(name, ((C1GaugePointer)list[i]).Name))
                        return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Gets the zero-based index of the specified item in the collection.
        /// </summary>
        /// <param name="pointer">The item to locate in the collection.</param>
        public int IndexOf(C1GaugePointer pointer)
        {
            return InnerList.IndexOf(pointer);
        }
        /// <summary>
        /// Gets the zero-based index of the item identified in the collection by the given name.
        /// </summary>
        /// <param name="name">The name of the element to locate in the collection.</param>
        public int IndexOf(string name)
        {
            // Null or empty names never match; the first pointer with the name wins.
            if (!string.IsNullOrEmpty(name))
            {
                ArrayList list = InnerList;
                for (int i = 0; i < list.Count; i++)
                {
                    if (string.Equals(name, ((C1GaugePointer)list[i]).Name))
                        return i;
                }
            }

            return -1;
        }
        /// <summary>
        /// Adds an element to the collection.
        /// </summary>
        /// <param name="pointer">The element to add.</param>
        /// <returns>The zero-based index of the newly added element.</returns>
        public int Add(C1GaugePointer pointer)
        {
            return List.Add(pointer);
        }
        /// <summary>
        /// Adds an array of elements to the collection.
        /// </summary>
        /// <param name="pointers">An array of elements to add.</param>
        public void AddRange(C1GaugePointer[] pointers)
        {
            // Ownership is set here because writing to InnerList skips the hooks; one redraw
            // covers the batch.
            ArrayList list = InnerList;
            foreach (C1GaugePointer item in pointers)
            {
                OnValidate(item);
                list.Add(item);
                SetItemOwner(item);
            }

            _owner.Redraw(true);
        }
        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="pointer">The element to insert.</param>
        public void Insert(int index, C1GaugePointer pointer)
        {
            List.Insert(index, pointer);
        }
        /// <summary>
        /// Removes the first occurrence of an element from the collection.
        /// </summary>
        /// <param name="pointer">The element to remove from the collection.</param>
        public void Remove(C1GaugePointer pointer)
        {
            List.Remove(pointer);
        }
        /// <summary>
        /// Removes all of the elements from the collection and disposes them.
        /// </summary>
        public void ClearAndDispose()
        {
            if (Count > 0)
            {
                // Pointers are disposed only after Clear has detached them and the gauge has
                // redrawn.
                ArrayList objects = (ArrayList)InnerList.Clone();
                Clear();

                for (int i = 0; i < objects.Count; i++)
                {
                    ((C1GaugePointer)objects[i]).Dispose();
                }
            }
        }
        /// <summary>
        /// Moves an element in the specified direction in the collection.
        /// </summary>
        /// <param name="fromIndex">The current index of the element to move.</param>
        /// <param name="toIndex">The new index of the element.</param>
        public void Move(int fromIndex, int toIndex)
        {
            // toIndex is an index into the final order; only the moved pointer redraws, and its
            // owner is unchanged.
            ArrayList list = InnerList;
            if (fromIndex < 0 || fromIndex >= list.Count)
            {
                throw new ArgumentOutOfRangeException("fromIndex");
            }
            if (fromIndex != toIndex)
            {
                if (toIndex < 0 || toIndex >= list.Count)
                {
                    throw new ArgumentOutOfRangeException("toIndex");
                }
                C1GaugePointer ptr = (C1GaugePointer)list[fromIndex];
                list.RemoveAt(fromIndex);
                list.Insert(toIndex, ptr);
                ptr.Redraw();
            }
        }
        #endregion

        #region ** protected methods
        /// <summary>
        /// A throw from SetItemOwner makes CollectionBase remove the pointer again, so it is never
        /// left in two gauges.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            SetItemOwner(value);
            _owner.Redraw(false);
        }
        protected override void OnRemoveComplete(int index, object value)
        {
            ClearItemOwner(value);
            _owner.Redraw(false);
        }
        /// <summary>
        /// Clearing first lets a pointer be put back into its own slot. A pointer owned elsewhere
        /// throws, and CollectionBase restores the old slot value.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ClearItemOwner(oldValue);
            SetItemOwner(newValue);
            _owner.Redraw(false);
        }
        /// <summary>
        /// Owners are cleared before InnerList is emptied; the redraw happens once in
        /// OnClearComplete.
        /// </summary>
        protected override void OnClear()
        {
            ArrayList list = InnerList;
            for (int i = 0; i < list.Count; i++)
            {
                ClearItemOwner(list[i]);
            }
        }
        protected override void OnClearComplete()
        {
            _owner.Redraw(false);
        }
        protected override void OnValidate(object value)
        {
            if (!(value is C1GaugePointer))
                GaugeUtil.ThrowNotDerivedFrom("C1GaugePointer");
        }
        #endregion

        #region ** private methods
        private void ClearItemOwner(object value)
        {
            C1GaugePointer item = (C1GaugePointer)value;
            item.SetOwner(null);
        }
        /// <summary>
        /// Any existing owner, this gauge included, is refused, so the same pointer cannot be added
        /// twice.
        /// </summary>
        private void SetItemOwner(object value)
        {
            C1GaugePointer item = (C1GaugePointer)value;
            if (item.Owner != null)
            {
                throw new ApplicationException(Strings.Common.PointerAlreadyUsed);
            }

            item.SetOwner(_owner);
        }
        #endregion
    };
    #endregion

    #region #ShapeCollection
    /// <summary>
    /// Represents a collection of <see cref="C1GaugeBaseShape"/> objects.
    /// </summary>
    [ListBindable(false)]
    public class ShapeCollection : CollectionBase, IRenderableItem
    {
        #region ** fields
        // not serializable
        // reference to the element that contains this item collection
        private IFaceCoverOwner _owner;
        #endregion

        #region ** constructor
        internal ShapeCollection(IFaceCoverOwner owner)
        {
            _owner = owner;
        }
        #endregion

        #region ** IRenderableItem
        /// <summary>
        /// The shadow flag is not used here; the owner draws the whole collection as the face cover
        /// in one call.
        /// </summary>
        void IRenderableItem.Render(Graphics g, bool shadow)
        {
            _owner.DrawFaceCover(g, this);
        }
        bool IRenderableItem.HasShadow()
        {
            // shadow is handled by individual shapes.
            // return false so that the top level enumeration routine will know
            // not to draw anything about shadow for shape collections.
            return false;
        }
        #endregion

        #region ** properties
        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        public C1GaugeBaseShape this[int index]
        {
            get { return (C1GaugeBaseShape)InnerList[index]; }
            set { List[index] = value; }
        }
        /// <summary>
        /// Gets the element with the specified name.
        /// </summary>
        public C1GaugeBaseShape this[string name]
        {
            get
            {
                int index = IndexOf(name);
                if (index >= 0)
                    return (C1GaugeBaseShape)InnerList[index];
                return null;
            }
        }
        #endregion

        #region ** public methods
        /// <summary>
        /// Determines whether a specified element is in the collection.
        /// </summary>
        /// <param name="item">A specified element.</param>
        /// <returns>true if the item is found in the collection; otherwise, false.</returns>
        public bool Contains(C1GaugeBaseShape item)
        {
            return InnerList.Contains(item);
        }
        /// <summary>
        /// Determines whether a specified element is in the collection.
        /// </summary>
        /// <param name="name">The name of the element to locate in the collection.</param>
        /// <returns>true if the item is found in the collection; otherwise, false.</returns>
        public bool Contains(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                ArrayList list = InnerList;
                for (int i = 0; i < list.Count; i++)
                {
                    if (string.Equals(name, ((C1GaugeBaseShape)list[i]).Name))
                        return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Gets the zero-based index of the specified item in the collection.
        /// </summary>
        /// <param name="item">The item to locate in the collection.</param>
        public int IndexOf(C1GaugeBaseShape item)
        {
            return InnerList.IndexOf(item);
        }
        /// <summary>
        /// Gets the zero-based index of the item identified in the collection by the given name.
        /// </summary>
        /// <param name="name">The name of the element to locate in the collection.</param>
        public int IndexOf(string name)
        {
            // Null or empty names never match; with duplicates the first index is returned.
            if (!string.IsNullOrEmpty(name))
            {
                ArrayList list = InnerList;
                for (int i = 0; i < list.Count; i++)
                {
                    if (string.Equals(name, ((C1GaugeBaseShape)list[i]).Name))
                        return i;
                }
            }

            return -1;
        }
        /// <summary>
        /// Adds an element to the collection.
        /// </summary>
        /// <param name="item">The element to add.</param>
        /// <returns>The zero-based index of the newly added element.</returns>
        public int Add(C1GaugeBaseShape item)
        {
            return List.Add(item);
        }
        /// <summary>
        /// Adds an array of elements to the collection.
        /// </summary>
        /// <param name="items">An array of elements to add.</param>
        public void AddRange(C1GaugeBaseShape[] items)
        {
            // Hooks are bypassed, so validation and ownership happen per shape here and the owner
            // redraws once.
            ArrayList list = InnerList;
            foreach (C1GaugeBaseShape item in items)
            {
                OnValidate(item);
                list.Add(item);
                SetShapeOwner(item);
            }

            _owner.Redraw(true);
        }
        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The element to insert.</param>
        public void Insert(int index, C1GaugeBaseShape item)
        {
            List.Insert(index, item);
        }
        /// <summary>
        /// Removes the first occurrence of an element from the collection.
        /// </summary>
        /// <param name="item">The element to remove from the collection.</param>
        public void Remove(C1GaugeBaseShape item)
        {
            List.Remove(item);
        }
        /// <summary>
        /// Removes all of the elements from the collection and disposes them.
        /// </summary>
        public void ClearAndDispose()
        {
            if (Count > 0)
            {
                // Shapes are disposed after Clear, so they are already detached from the owner.
                ArrayList objects = (ArrayList)InnerList.Clone();
                Clear();

                for (int i = 0; i < objects.Count; i++)
                {
                    ((C1GaugeBaseShape)objects[i]).Dispose();
                }
            }
        }
        /// <summary>
        /// Moves an element in the specified direction in the collection.
        /// </summary>
        /// <param name="fromIndex">The current index of the element to move.</param>
        /// <param name="toIndex">The new index of the element.</param>
        public void Move(int fromIndex, int toIndex)
        {
            // toIndex is an index into the final order; only the moved shape redraws.
            ArrayList list = InnerList;
            if (fromIndex < 0 || fromIndex >= list.Count)
            {
                throw new ArgumentOutOfRangeException("fromIndex");
            }
            if (fromIndex != toIndex)
            {
                if (toIndex < 0 || toIndex >= list.Count)
                {
                    throw new ArgumentOutOfRangeException("toIndex");
                }
                C1GaugeBaseShape item = (C1GaugeBaseShape)list[fromIndex];
                list.RemoveAt(fromIndex);
                list.Insert(toIndex, item);
                item.Redraw();
            }
        }
        #endregion

        #region ** protected methods
        /// <summary>
        /// If the shape already has an owner, SetShapeOwner throws and CollectionBase removes it
        /// again.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            SetShapeOwner(value);
            _owner.Redraw(true);
        }
        protected override void OnRemoveComplete(int index, object value)
        {
            ClearShapeOwner(value);
            _owner.Redraw(true);
        }
        /// <summary>
        /// Clearing first lets a shape be reassigned to its own slot. A shape owned elsewhere
        /// throws, and CollectionBase restores the old value.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ClearShapeOwner(oldValue);
            SetShapeOwner(newValue);
            _owner.Redraw(true);
        }
        /// <summary>
        /// Owners are cleared while the shapes are still in InnerList; the single redraw follows in
        /// OnClearComplete.
        /// </summary>
        protected override void OnClear()
        {
            ArrayList list = InnerList;
            for (int i = 0; i < list.Count; i++)
            {
                ClearShapeOwner(list[i]);
            }
        }
        protected override void OnClearComplete()
        {
            _owner.Redraw(true);
        }
        protected override void OnValidate(object value)
        {
            // validate the new shape to be inserted.
            if (!(value is C1GaugeBaseShape))
                GaugeUtil.ThrowNotDerivedFrom("C1GaugeBaseShape");
        }
        #endregion

        #region ** private methods
        private void ClearShapeOwner(object value)
        {
            C1GaugeBaseShape shape = (C1GaugeBaseShape)value;
            shape.OwnerInner = null;
        }
        /// <summary>
        /// Any existing owner is refused, which also blocks adding a shape twice to this
        /// collection.
        /// </summary>
        private void SetShapeOwner(object value)
        {
            // validate the new shape to be inserted.
            C1GaugeBaseShape shape = (C1GaugeBaseShape)value;
            if (shape.OwnerInner != null)
            {
                GaugeUtil.ThrowAlreadyAdded("C1GaugeBaseShape");
            }

            shape.OwnerInner = _owner;
        }
        #endregion
    };
    #endregion

    #region #ValueColorCollection
    /// <summary>
    /// Represents a collection of <see cref="C1GaugeValueColor"/> objects.
    /// </summary>
    [ListBindable(false)]
    public class ValueColorCollection : CollectionBase, IComparer<C1GaugeValueColor>
    {
        #region ** fields
        // not serializable
        // reference to the element that contains this value color collection
        private IGaugeElementOwner _owner;
        /// <summary>
        /// Reused by GetItemList instead of allocating a new list per call; its contents belong to
        /// the latest call.
        /// </summary>
        private List<C1GaugeValueColor> _itemList = new List<C1GaugeValueColor>();
        #endregion

        #region ** constructor
        internal ValueColorCollection(IGaugeElementOwner owner)
        {
            _owner = owner;
        }
        #endregion

        #region ** properties
        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        public C1GaugeValueColor this[int index]
        {
            // Get reads InnerList directly. Set goes through List, so validation, the owner swap
            // and the redraw all run. An index out of range throws ArgumentOutOfRangeException.
            get { return (C1GaugeValueColor)InnerList[index]; }
            set { List[index] = value; }
        }
        #endregion

        #region ** private methods
        /// <summary>
        /// Linear scan that returns the first item with the tag, or null when none matches.
        /// </summary>
        internal C1GaugeValueColor SearchByViewTag(long viewTag)
        {
            foreach (C1GaugeValueColor vc in InnerList)
            {
                if (vc.ViewTag == viewTag)
                    return vc;
            }

            return null;
        }
        #endregion

        #region ** public methods
        /// <summary>
        /// Determines whether a specified element is in the collection.
        /// </summary>
        /// <param name="item">A specified element.</param>
        /// <returns>true if the item is found in the collection; otherwise, false.</returns>
        public bool Contains(C1GaugeValueColor item)
        {
            return InnerList.Contains(item);
        }
        /// <summary>
        /// Gets the zero-based index of the specified item in the collection.
        /// </summary>
        /// <param name="item">The item to locate in the collection.</param>
        public int IndexOf(C1GaugeValueColor item)
        {
            return InnerList.IndexOf(item);
        }
        /// <summary>
        /// Adds an element to the collection.
        /// </summary>
        /// <param name="item">The element to add.</param>
        /// <returns>The zero-based index of the newly added element.</returns>
        public int Add(C1GaugeValueColor item)
        {
            return List.Add(item);
        }
        /// <summary>
        /// Adds an array of elements to the collection.
        /// </summary>
        /// <param name="items">An array of elements to add.</param>
        public void AddRange(C1GaugeValueColor[] items)
        {
            // Writes to InnerList directly, so the CollectionBase hooks do not run; validation and
            // ownership are done here per item. The owner redraws once after the batch. If an item
            // fails, the items before it stay added and owned and the final redraw does not run.
            // An empty array adds nothing but still redraws.
            ArrayList list = InnerList;
            foreach (C1GaugeValueColor item in items)
            {
                OnValidate(item);
                list.Add(item);
                SetItemOwner(item);
            }

            _owner.Redraw(true);
        }
        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The element to insert.</param>
        public void Insert(int index, C1GaugeValueColor item)
        {
            List.Insert(index, item);
        }
        /// <summary>
        /// Removes the first occurrence of an element from the collection.
        /// </summary>
        /// <param name="item">The element to remove from the collection.</param>
        public void Remove(C1GaugeValueColor item)
        {
            // CollectionBase throws ArgumentException when the item is not in the collection;
            // otherwise OnRemoveComplete clears its owner.
            List.Remove(item);
        }
        /// <summary>
        /// Moves an element in the specified direction in the collection.
        /// </summary>
        /// <param name="fromIndex">The current index of the element to move.</param>
        /// <param name="toIndex">The new index of the element.</param>
        public void Move(int fromIndex, int toIndex)
        {
            // Moving a value color changes the Position the next GetItemList assigns, and so which
            // of two equal values sorts first.
            ArrayList list = InnerList;
            if (fromIndex < 0 || fromIndex >= list.Count)
            {
                throw new ArgumentOutOfRangeException("fromIndex");
            }
            if (fromIndex != toIndex)
            {
                if (toIndex < 0 || toIndex >= list.Count)
                {
                    throw new ArgumentOutOfRangeException("toIndex");
                }
                C1GaugeValueColor color = (C1GaugeValueColor)list[fromIndex];
                list.RemoveAt(fromIndex);
                list.Insert(toIndex, color);
                color.Redraw();
            }
        }
        #endregion

        #region ** protected methods
        /// <summary>
        /// The owner is set only after the item is in the list. If the item already has an owner,
        /// including this collection, SetItemOwner throws and CollectionBase removes the item
        /// again, so the same value color cannot appear twice.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            SetItemOwner(value);
            _owner.Redraw(true);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ClearItemOwner(value);
            _owner.Redraw(true);
        }

        /// <summary>
        /// The old owner is cleared before the new one is set, so assigning an item back into its
        /// own slot passes the already-owned check. If the new item is owned elsewhere,
        /// SetItemOwner throws and CollectionBase puts the old value back in the slot.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ClearItemOwner(oldValue);
            SetItemOwner(newValue);
            _owner.Redraw(true);
        }

        /// <summary>
        /// CollectionBase calls this before emptying InnerList, so owners are cleared while the
        /// items are still reachable. The redraw waits for OnClearComplete, so a clear redraws only
        /// once.
        /// </summary>
        protected override void OnClear()
        {
            ArrayList list = InnerList;
            for (int i = 0; i < list.Count; i++)
            {
                ClearItemOwner(list[i]);
            }
        }

        protected override void OnClearComplete()
        {
            _owner.Redraw(true);
        }
        protected override void OnValidate(object value)
        {
            // validate the new value color to be inserted.
            if (!(value is C1GaugeValueColor))
                GaugeUtil.ThrowNotDerivedFrom("C1GaugeValueColor");
        }
        #endregion

        #region ** private methods
        private void ClearItemOwner(object value)
        {
            C1GaugeValueColor vc = (C1GaugeValueColor)value;
            vc.OwnerInner = null;
        }
        /// <summary>
        /// Any existing owner is refused, which also blocks adding the same item twice to this
        /// collection.
        /// </summary>
        private void SetItemOwner(object value)
        {
            // validate the new value color to be inserted.
            C1GaugeValueColor vc = (C1GaugeValueColor)value;
            if (vc.OwnerInner != null)
            {
                GaugeUtil.ThrowAlreadyAdded("C1GaugeValueColor");
            }

            vc.OwnerInner = _owner;
        }
        /// <summary>
        /// True when any item takes its value from a pointer (Value is NaN and PointerIndex is zero
        /// or more). This is the same condition GetItemList uses to read a pointer value.
        /// </summary>
        internal bool ContainsBoundColors()
        {
            foreach (C1GaugeValueColor item in InnerList)
            {
                if (item.PointerIndex >= 0 && Double.IsNaN(item.Value))
                    return true;
            }

            return false;
        }
        #endregion

        #region ** interface implementations
        /// <summary>
        /// Orders by InnerValue, then by Position. The subtraction cannot overflow because
        /// GetItemList sets each Position to a list index between zero and Count - 1. GetItemList
        /// drops NaN values before sorting, so when neither comparison holds the values are equal.
        /// </summary>
        int IComparer<C1GaugeValueColor>.Compare(C1GaugeValueColor x, C1GaugeValueColor y)
        {
            if (x.InnerValue < y.InnerValue)
            {
                return -1;
            }
            else if (x.InnerValue > y.InnerValue)
            {
                return 1;
            }
            else
            {
                return x.Position - y.Position;
            }
        }
        #endregion

        #region ** internal methods
        /// <summary>
        /// Rebuilds the shared _itemList on every call, so the returned list is valid only until
        /// the next call and callers must not hold on to it. An item with a fixed Value uses that
        /// value. An item whose Value is NaN and whose PointerIndex is zero or more uses the
        /// current value of that pointer. Items with neither, or whose pointer value is NaN, are
        /// left out.
        /// </summary>
        internal List<C1GaugeValueColor> GetItemList(C1GaugeDecorator decorator)
        {
            _itemList.Clear();
            // The decorator's owning gauge is only dereferenced when an item is pointer-bound.
            C1GaugeBase gauge = decorator.Owner;
            ArrayList list = InnerList;
            for (int i = 0; i < list.Count; i++)
            {
                C1GaugeValueColor color = (C1GaugeValueColor)list[i];
                // Position records collection order before sorting so the comparer can break ties
                // by it. Example: Values 50, NaN bound to a pointer reading 20, and 50 get
                // Positions 0, 1 and 2, and sort as 20 (1), 50 (0), 50 (2).
                color.Position = i;
                if (!Double.IsNaN(color.Value))
                {
                    color.InnerValue = color.Value;
                    _itemList.Add(color);
                }
                else if (color.PointerIndex >= 0)
                {
                    // InnerValue is overwritten on each call, so for a pointer-bound item it holds
                    // the pointer value from the latest GetItemList only.
                    color.InnerValue = gauge.GetPointerValue(color.PointerIndex, decorator.ShouldIgnoreSweepTime());
                    if (!Double.IsNaN(color.InnerValue))
                        _itemList.Add(color);
                }
            }
            // List<T>.Sort is not stable on its own; the Position tie-break in Compare keeps equal
            // values in collection order.
            _itemList.Sort(this);
            return _itemList;
        }
        #endregion

    }               
    #endregion
}
