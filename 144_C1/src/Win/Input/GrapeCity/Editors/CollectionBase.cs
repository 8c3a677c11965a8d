/*
 * Wraps the framework's non-generic CollectionBase so that it holds only items of type T. It
 * raises CollectionChanging before and CollectionChanged after each add, insert, set, remove or
 * clear, and it can be locked to refuse changes. Single-item changes pass through the base class's
 * OnInsert, OnSet, OnRemove and OnClear hooks. Bulk adds go through InnerAddRange, which checks
 * every item, raises one changing event for the whole array, appends the items and then raises one
 * changed event, undoing the append if that last step throws. The Find methods scan by index, keep
 * only items of a subtype TTarget, and apply a predicate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using C1.Framework;
using C1.Win.Input.GrapeCity.Resources;

namespace C1.Win.Input.GrapeCity.Editors
{
    #region CollectionBase<T>

    /// <summary>
    /// ListBindable(false) keeps the collection from being offered as a data-binding list, and
    /// MergableProperty(false) stops a property grid from merging it across several selected
    /// objects.
    /// </summary>
    [ListBindable(false), MergableProperty(false)]
    internal class CollectionBase<T> : System.Collections.CollectionBase              
    {
        /// <summary>
        /// Set by Lock and cleared by Unlock; while it is set, OnValidate rejects every item passed
        /// to it and OnClear refuses to clear.
        /// </summary>
        bool _isLocked;
         #region Ctor

        public CollectionBase()
        {
        }

        /// <summary>
        /// Copies another collection's items in through AddRange, so they are checked and the
        /// change events fire for this instance.
        /// </summary>
        public CollectionBase(CollectionBase<T> value)
        {
            AddRange(value);
        }

        public CollectionBase(T[] value)
        {
            AddRange(value);
        }

        #endregion
       
        #region Items
        public T this[int index]
        {
            get
            {
                // The unchecked cast holds because OnValidate admits only T items into the list.
                return (T)List[index];
            }
            set
            {
                // Assignment goes through the base list, which runs OnValidate, OnSet and
                // OnSetComplete, so a Refresh changing/changed pair is raised for the new value.
                List[index] = value;
            }
        }

        internal bool IsLocked
        {
            get { return _isLocked; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Fires before the list is touched, so an exception from a handler leaves the collection
        /// unchanged.
        /// </summary>
        public event CollectionChangeEventHandler CollectionChanging; 
        /// <summary>
        /// Fires after the change; during a bulk add, an exception from a handler removes the
        /// appended range again.
        /// </summary>
        public event CollectionChangeEventHandler CollectionChanged;
        #endregion

        #region Collection public methods

        public int Add(T value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Each AddRange overload copies its items into an object array so that all three share
        /// InnerAddRange's checks and its single pair of events; a null argument throws
        /// ArgumentNullException.
        /// </summary>
        public virtual void AddRange(T[] value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
          
            object[] items = new object[value.Length];

            for(int i=0; i < value.Length; i++)
                items[i] = value[i];

            InnerAddRange(items);
        }

        public void AddRange(IList<T> value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            object[] items = new object[value.Count];

            for (int i = 0; i < value.Count; i++)
                items[i] = value[i];

            InnerAddRange(items);
        }

        public void AddRange(CollectionBase<T> value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            object[] items = new object[value.Count];

            for (int i = 0; i < value.Count; i++)
                items[i] = value[i];

            InnerAddRange(items);
        }

        public bool Contains(T value)
        {
            return List.Contains(value);
        }

        public void CopyTo(T[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public int IndexOf(T value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, T value)
        {
            List.Insert(index, value);
        }

        public void Remove(T value)
        {
            List.Remove(value);
        }
        #endregion

        #region Collection protected methods
        protected void InnerAddRange(object[] value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            int insertIndex;

            // Every item is checked before anything is appended, so one null item, one item of the
            // wrong type, or a locked collection leaves the list unchanged.
            for (int i = 0; i < value.Length; i++)
                OnValidate(value[i]);

            OnAddRange(value);

            // Records where the range will start: with 3 items present and 2 added, insertIndex is
            // 3 and a rollback removes indexes 3 and 4.
            insertIndex = InnerList.Count;

            InnerList.AddRange(value);

            try
            {
                OnAddRangeComplete(value);
            }
            catch
            {
                // An exception occurred after an AddRange.  Cleanup
                // by removing the inserted range from the collection.
                InnerList.RemoveRange(insertIndex, Math.Max(0, InnerList.Count - insertIndex));
                throw;
            }
        }


        /// <summary>
        /// Bulk events carry the whole object array as their element, while single-item events
        /// carry the one item, so handlers can receive either form.
        /// </summary>
        protected virtual void OnAddRange(object[] value)
        {
            OnCollectionChanging(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
        }

        protected virtual void OnAddRangeComplete(object[] value)
        {
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
        }

        protected override void OnInsert(int index, object value)
        {
            // The changing event is raised ahead of the base hook, so handlers see the list before
            // the insert.
            OnCollectionChanging(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
            base.OnInsert(index, value);
        }

        protected override void OnRemove(int index, object value)
        {
            OnCollectionChanging(new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
            base.OnRemove(index, value);
        }

        protected override void OnSet(int index, object oldValue, object newValue)
        {
            // A replacement is reported as Refresh with only the new value; the old value is not
            // passed to handlers.
            OnCollectionChanging(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, newValue));
            base.OnSet(index, oldValue, newValue);
        }

        protected override void OnClear()
        {
            // Clear does not pass through OnValidate, so the lock needs its own check here.
            if (IsLocked)
                throw new InvalidOperationException(SR<Strings>.GetString("CollectionEx.OnClear"));
            // Clearing is reported as Refresh with a null element, because no single item is
            // involved.
            OnCollectionChanging(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
            base.OnClear();
        }

        protected override void OnInsertComplete(int index, object value)
        {
            // The base completion hook runs first, then handlers are told of the finished change.
            base.OnInsertComplete(index, value);
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, newValue));
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
        }


        ///<summary>
        ///Raises the CollectionChanging event.
        ///</summary> 
        ///<remarks>
        ///The CollectionChanging event occurs before any change to the contents of the collection.
        ///</remarks>
        protected virtual void OnCollectionChanging(CollectionChangeEventArgs e)
        {
            // The null check skips raising when no handler is attached.
            if (CollectionChanging != null)
                CollectionChanging(this, e);
        }

        ///<summary>
        ///Raises the CollectionChanged event.
        ///</summary> 
        ///<remarks>
        ///The CollectionChanged event occurs after any change to the collection.
        ///</remarks>
        protected virtual void OnCollectionChanged(CollectionChangeEventArgs e)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, e);
        }

        protected override void OnValidate(object value)
        {
            // Checks run in order: lock, then null, then type; a locked collection throws
            // InvalidOperationException even for a valid item.
            if (IsLocked)
                throw new InvalidOperationException(SR<Strings>.GetString("CollectionEx.OnValidate"));

            if (value == null)
                throw new ArgumentNullException("value");

            // Subtypes of T pass this test, which is what lets the Find methods filter by TTarget.
            if (!(value is T))
                throw new ArgumentException(SR<Strings>.GetString("ArgumentException.ValueShouldBe", typeof(T).Name));
        }
        #endregion

        /// <summary>
        /// Lock and Unlock only toggle a flag with no count, so one Unlock releases any number of
        /// earlier Lock calls.
        /// </summary>
        internal void Lock()
        {
            _isLocked = true;
        }

        internal void Unlock()
        {
            _isLocked = false;
        }

        #region IList<T> like methods

        /// <summary>
        /// Accepts every element, so the parameterless Find overloads match purely on whether an
        /// item is a TTarget.
        /// </summary>
        public bool DefaultPredicate<TTarget>(TTarget element) where TTarget : T
        {
            return true;
        }

        public bool Exists<TTarget>() where TTarget : T
        {
            return FindIndex<TTarget>() != -1;
        }

        public bool Exists<TTarget>(Predicate<TTarget> match) where TTarget : T
        {
            return FindIndex<TTarget>(match) != -1;
        }

        public TTarget Find<TTarget>() where TTarget : T
        {
            return Find<TTarget>(DefaultPredicate);
        }

        public TTarget Find<TTarget>(Predicate<TTarget> match) where TTarget : T
        {
            if (match == null)
                throw new ArgumentNullException("match");

            for (int i = 0; i < Count; i++)
            {
                // Items that are not TTarget are skipped before the predicate sees them.
                if (this[i] is TTarget && match((TTarget)this[i]))
                    return (TTarget)this[i];
            }

            // When nothing matches, the result is default(TTarget), which is null for reference
            // types.
            return default(TTarget);
        }

        public List<TTarget> FindAll<TTarget>() where TTarget : T
        {
            return FindAll<TTarget>(DefaultPredicate);
        }

        public List<TTarget> FindAll<TTarget>(Predicate<TTarget> match) where TTarget : T
        {
            if (match == null)
                throw new ArgumentNullException("match");

            List<TTarget> list = new List<TTarget>();

            for (int i = 0; i < Count; i++)
            {
                if (this[i] is TTarget && match((TTarget)this[i]))
                    list.Add((TTarget)this[i]);
            }

            return list;
        }

        public TTarget FindLast<TTarget>() where TTarget : T
        {
            return FindLast<TTarget>(DefaultPredicate);
        }

        public TTarget FindLast<TTarget>(Predicate<TTarget> match) where TTarget : T
        {
            if (match == null)
                throw new ArgumentNullException("match");

            for (int i = Count - 1; i >= 0; i--)
            {
                if (this[i] is TTarget && match((TTarget)this[i]))
                    return (TTarget)this[i];
            }

            return default(TTarget);
        }

        public int FindIndex<TTarget>() where TTarget : T
        {
            return FindIndex<TTarget>(0, Count, DefaultPredicate);
        }

        public int FindIndex<TTarget>(Predicate<TTarget> match) where TTarget : T
        {
            return FindIndex(0, Count, match);
        }

        public int FindIndex<TTarget>(int startIndex, Predicate<TTarget> match) where TTarget : T
        {
            // Searches from startIndex to the end of the list.
            return FindIndex(startIndex, Count - startIndex, match);
        }

        public int FindIndex<TTarget>(int startIndex, int count, Predicate<TTarget> match) where TTarget : T
        {
            if (match == null)
                throw new ArgumentNullException("match");

            if (count < 0)
                throw new ArgumentOutOfRangeException("count", SR<Strings>.GetString("ArgumentOutOfRangeException.InvalidLowBoundArgument", "count", count.ToString(CultureInfo.CurrentCulture), 0));

            // An empty window, or one lying wholly before 0 or at or past Count, returns -1
            // without scanning; a negative startIndex is clipped rather than rejected.
            if (count == 0 || startIndex >= Count || (startIndex + count - 1) < 0)
                return -1;

            // The window is clipped to the list: with Count 5, startIndex -2 and count 4, the
            // window -2..1 becomes 0..1; startIndex 3 with count 10 stops at 4.
            int lowBound = (startIndex < 0) ? 0 : startIndex;
            int highBound = ((startIndex + count - 1) >= Count) ? Count - 1 : (startIndex + count - 1);

            for (int i = lowBound; i <= highBound; i++)
            {
                if (this[i] is TTarget && match((TTarget)this[i]))
                    return i;
            }
            
            return -1;
        }

        public int FindLastIndex<TTarget>() where TTarget : T
        {
            // Starts at the last index and covers the whole list backward; on an empty list
            // startIndex is -1, so the result is -1.
            return FindLastIndex<TTarget>(Count - 1, Count, DefaultPredicate);
        }

        public int FindLastIndex<TTarget>(Predicate<TTarget> match) where TTarget : T
        {
            return FindLastIndex(Count - 1, Count, match);
        }

        public int FindLastIndex<TTarget>(int startIndex, Predicate<TTarget> match) where TTarget : T
        {
            // A count of startIndex + 1 covers everything from startIndex back to 0.
            return FindLastIndex(startIndex, startIndex + 1, match);
        }

        public int FindLastIndex<TTarget>(int startIndex, int count, Predicate<TTarget> match) where TTarget : T
        {
            if (match == null)
                throw new ArgumentNullException("match");

            if (count < 0)
                throw new ArgumentOutOfRangeException("count", SR<Strings>.GetString("ArgumentOutOfRangeException.InvalidLowBoundArgument", "count", count.ToString(CultureInfo.CurrentCulture), 0));

            // The window runs backward from startIndex down to startIndex - count + 1; it is empty
            // when startIndex is negative or the whole window lies at or past Count.
            if (count == 0 || startIndex < 0 || (startIndex - count + 1) >= Count)
                return -1;

            // With Count 5, startIndex 7 and count 4, the window 4..7 is clipped to 4..4, so only
            // index 4 is tested.
            int lowBound = ((startIndex - count + 1) < 0) ? 0 : (startIndex - count + 1);
            int highBound = (startIndex >= Count) ? Count - 1 : startIndex;

            for (int i = highBound; i >= lowBound; i--)
            {
                if (this[i] is TTarget && match((TTarget)this[i]))
                    return i;
            }
            return -1;
        }

        #endregion
    }

    #endregion
}
