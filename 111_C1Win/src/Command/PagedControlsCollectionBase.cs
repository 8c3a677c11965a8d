using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
    /// <summary>
    /// Defines a base class that exposes a collection of controls as a collection of pages, with some additional functionality.
    /// </summary>
    [ListBindable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class PagedControlsCollectionBase : IList
    {
        /// <summary>
        /// Returned by SyncRoot; the collection itself never locks it.
        /// </summary>
        private readonly object _syncRoot = new object();

        private Control _owner;

        /// <summary>
        /// A page that is being moved has left the owner's Controls but still counts as a page at
        /// _movingPageIdx, so page indexes and control indexes can differ by one.
        /// </summary>
        private Control _movingPage = null;

        private int _movingPageIdx = -1;

        private bool _controlsChanging;

        /// <summary>
        /// Initializes a new instance of the PagedControlsCollectionBase class with specified owner control.
        /// </summary>
        /// <param name="owner">owner control</param>
        protected internal PagedControlsCollectionBase(Control owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Begins a batch update of the collection.
        /// </summary>
        protected internal virtual void BeginUpdate()
        {
        }

        /// <summary>
        /// Ends a batch update of the collection.
        /// </summary>
        protected internal virtual void EndUpdate()
        {
        }

        /// <summary>
        /// Sets the control derived from Control to the control collection.
        /// </summary>
        /// <param name="value">Sets the control derived from Control to the control collection.</param>
        /// <param name="index">index of control collection</param>
        protected internal void set_page(Control value, int index)
        {
            // Returns -1 when index names the moving page, which is then replaced without touching
            // Controls.
            int controlsIdx = _getControlsIdx(index);
            if (controlsIdx >= 0)
            {
                _owner.Controls.RemoveAt(controlsIdx);
                _owner.Controls.Add(value);
                // Add appends, so SetChildIndex puts the new control back at the replaced slot.
                _owner.Controls.SetChildIndex(value, controlsIdx);
                NotifyOwnerControlsChanged();
            }
            else
            {
                // Replacing the moving page reports the old one removed and the new one added at
                // the same page index.
                OnPageRemoved(_movingPage, _movingPageIdx);
                _movingPage = value;
                OnPageAdded(value);
            }
        }

        /// <summary>
        /// Gets the control derived from Control in the control collection.
        /// </summary>
        /// <param name="index">Index of control collection</param>
        /// <returns>return Copnvert control derived from Control </returns>
        protected internal Control get_page(int index)
        {
            int controlsIdx;
            return _getPage(index, out controlsIdx);
        }

        /// <summary>
        /// Gets the collection owner - C1DockingTab instance.
        /// </summary>
        protected internal Control Owner
        {
            get
            {
                return _owner;
            }
        }

        #region Page commands state updating code

        /// <summary>
        /// While a controls change is in progress, the moving page counts only once it has left
        /// Controls; this avoids counting it twice.
        /// </summary>
        private bool _hasMovingPage()
        {
            if (_movingPage == null)
                return false;
            return !_controlsChanging
                || !_owner.Controls.Contains(_movingPage);
        }

        /// <summary>
        /// Maps a page index to a Controls index. Example: moving page at 2, page 4 maps to control
        /// 3, page 2 maps to -1.
        /// </summary>
        private int _getControlsIdx(int idx)
        {
            if (_hasMovingPage())
            {
                if (idx == _movingPageIdx)
                    return -1;
                if (idx > _movingPageIdx)
                    idx--;
            }
            return idx;
        }

        /// <summary>
        /// Inverse of _getControlsIdx. Example: moving page at 2, control 3 maps to page 4, control
        /// 1 stays 1; -1 stays -1 only when the moving index is above it.
        /// </summary>
        private int _getPagesIdx(int idx)
        {
            if (_hasMovingPage() && _movingPageIdx >= 0 && idx >= _movingPageIdx)
                idx++;
            return idx;
        }

        /// <summary>
        /// Returns null for an index past the end instead of throwing.
        /// </summary>
        private Control _getPage(int idx, out int controlsIdx)
        {
            controlsIdx = _getControlsIdx(idx);
            if (controlsIdx == -1)
                return _movingPage;
            else if (controlsIdx < _owner.Controls.Count)
                return check_page(_owner.Controls[controlsIdx]);
            else
                return null;
        }

        #endregion //Page commands state updating code

        private void NotifyOwnerControlsChanged()
        {
            if (_owner is IControlsChanged)
                ((IControlsChanged)_owner).ControlsChanged();
        }

        #region Implementation of IList interface

        /// <summary>
        /// Gets a value indicating whether the collection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        object IList.this[int index]
        {
            get
            {
                return get_page(index);
            }
            set
            {
                set_page(check_page(value), index);
            }
        }

        /// <summary>
        /// Removes the specified item from the collection.
        /// </summary>
        /// <param name="value">The item to remove.</param>
        public void Remove(object value)
        {
            // Throws when the item is not a page, unlike IList.Remove's usual silent return.
            int id = ((IList)this).IndexOf(value);
            if (id < 0)
                throw new CalviNixException(Strings.ObjectNotInCollection);
            RemoveAt(id);
        }

        /// <summary>
        /// Determines whether the collection contains the specified item.
        /// </summary>
        /// <param name="value">The item to locate.</param>
        /// <returns>True if the item is in the collection.</returns>
        public bool Contains(object value)
        {
            // The moving page counts as contained even though it is not in Controls.
            return value != null && (value == _movingPage || _owner.Controls.Contains(value as Control));
        }

        /// <summary>
        /// Returns the index of the specified item in the collection.
        /// </summary>
        /// <param name="value">The item to locate.</param>
        /// <returns>The index of the item, or -1 if it is not found.</returns>
        public int IndexOf(object value)
        {
            if (value == null)
                return -1;
            else if (_hasMovingPage() && _movingPage == value)
                return _movingPageIdx;
            else
                return _getPagesIdx(_owner.Controls.IndexOf(value as Control));
        }

        /// <summary>
        /// Gets a value indicating whether the collection has a fixed size.
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Adds an item to the end of the collection.
        /// </summary>
        /// <param name="value">The item to add.</param>
        /// <returns>The index of the added item.</returns>
        public int Add(object value)
        {
            try
            {
                // check_page throws on the wrong type; in design mode the catch shows a message
                // and Add returns -1.
                _owner.Controls.Add(check_page(value));
                NotifyOwnerControlsChanged();
                // The new control is last in Controls, shifted past a moving page that sits
                // earlier.
                return _getPagesIdx(_owner.Controls.Count - 1);
            }
            catch
            {
                if (_owner is C1DockingTab && ((C1DockingTab)_owner).IsDesignMode)
                    MessageBox.Show(Strings.DockingTabInvalidTabPageType);
                else
                    throw;
            }
            return -1;
        }

        /// <summary>
        /// Clears all collection items.
        /// </summary>
        public virtual void Clear()
        {
            BeginUpdate();
            // The moving page is not in Controls, so it is reported removed separately before
            // clearing.
            if (_movingPage != null)
            {
                OnPageRemoved(_movingPage, _movingPageIdx);
                _movingPage = null;
                _movingPageIdx = -1;
            }
            _owner.Controls.Clear();
            NotifyOwnerControlsChanged();
            EndUpdate();
        }

        /// <summary>
        /// Inserts an item into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item.</param>
        /// <param name="value">The item to insert.</param>
        public virtual void Insert(int index, object value)
        {
            try
            {
                Control page = check_page(value);
                // The page is added first so SetChildIndex can place it; an index equal to the old
                // count counts as in range because Count already includes the new page.
                _owner.Controls.Add(page);
                if (index >= 0 && index < _owner.Controls.Count)
                {
                    _owner.Controls.SetChildIndex(page, _getControlsIdx(index));
                    NotifyOwnerControlsChanged();
                }
                else
                {
                    // An out-of-range index undoes the add before throwing, leaving Controls
                    // unchanged.
                    _owner.Controls.Remove(page);
                    NotifyOwnerControlsChanged();
                    throw new ArgumentOutOfRangeException();
                }
            }
            catch
            {
                if (_owner is C1DockingTab && ((C1DockingTab)_owner).IsDesignMode)
                    MessageBox.Show(Strings.DockingTabInvalidTabPageType);
                else
                    throw;
            }
        }

        /// <summary>
        /// Removes the collection item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item.</param>
        public virtual void RemoveAt(int index)
        {
            // Called only for its range effect through _getControlsIdx; the page itself is unused.
            get_page(index);
            // Removing the moving page drops only the tracking fields; it was never in Controls.
            if (index == _movingPageIdx)
            {
                OnPageRemoved(_movingPage, _movingPageIdx);
                _movingPage = null;
                _movingPageIdx = -1;
                return;
            }
            _owner.Controls.RemoveAt(_getControlsIdx(index));
            NotifyOwnerControlsChanged();
        }

        #endregion //Implementation of IList interface

        #region Implementation of ICollection interface

        /// <summary>
        /// Gets a value indicating whether access to the collection is synchronized.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                // The moving page adds one item beyond Controls.
                return _owner.Controls.Count + (_hasMovingPage() ? 1 : 0);
            }
        }

        /// <summary>
        /// Copies all the collection items to the specified array, starting at the specified index.
        /// </summary>
        /// <param name="array">The destination array.</param>
        /// <param name="index">The zero-based index in the destination array at which copying begins.</param>
        public void CopyTo(Array array, int index)
        {
            CopyTo(0, array, index, ((ICollection)this).Count);
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return _syncRoot;
            }
        }

        #endregion //Implementation of ICollection interface

        #region Implementation of IEnumerable interface

        /// <summary>
        /// Return all items in the collection.
        /// </summary>
        /// <returns>IEnumerator of Collection items.</returns>
        public IEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        #endregion //Implementation of IEnumerable interface

        #region public

        /// <summary>
        /// Copies all the control collection items to specified array
        /// </summary>
        /// <param name="array">The destination array.</param>
        public void CopyTo(Array array)
        {
            CopyTo(0, array, 0, ((ICollection)this).Count);
        }

        /// <summary>
        /// Copies the control collection items to specified array
        /// </summary>
        /// <param name="index">The zero-based relative index.</param>
        /// <param name="array">The destination array.</param>
        /// <param name="arrayIndex">The zero-based index in the source array at which copying begins.</param>
        /// <param name="count">The number of control pages to copy</param>
        public void CopyTo(int index, Array array, int arrayIndex, int count)
        {
            // Goes through get_page, so a moving page lands at its page slot in the array.
            for (int i = index; i < index + count; i++)
                array.SetValue(get_page(i), arrayIndex++);
        }

        /// <summary>
        /// Adds a collection elements to the end of the collection.
        /// </summary>
        /// <param name="c">The collection to be added.</param>
        public void AddRange(ICollection c)
        {
            foreach (object o in c)
                ((IList)this).Add(o);
        }

        /// <summary>
        /// Removes collection items in the specified range.
        /// </summary>
        /// <param name="index">The zero-based relative index.</param>
        /// <param name="count">The number of items to remove.</param>
        public void RemoveRange(int index, int count)
        {
            // Removes from the end so earlier indexes stay valid while removing.
            for (int i = index + count - 1; i >= index; i--)
                RemoveAt(i);
        }

        #endregion //public

        #region internal
        /// <summary>
        /// Checks that this value is a control derived from Control.
        /// </summary>
        /// <param name="o">A control to check.</param>
        /// <returns>return control converted to Control</returns>
        protected internal abstract Control check_page(object o);

        /// <summary>
        /// Sets the control collection to the page add method. 
        /// </summary>
        /// <param name="page">A control to add.</param>
        protected internal abstract void OnPageAdded(Control page);

        /// <summary>
        /// Sets the control collection to the page removed method. 
        /// </summary>
        /// <param name="page">A control to remove.</param>
        /// <param name="pageIdx">A control page index. </param>
        protected internal abstract void OnPageRemoved(Control page, int pageIdx);

        /// <summary>
        /// Called around a Controls insert; while _controlsChanging is set a moving page already
        /// back in Controls is no longer counted.
        /// </summary>
        internal void ControlsPageAdding(Control c, bool moving)
        {
            check_page(c);
            _controlsChanging = true;
        }

        /// <summary>
        /// On a move, tracking is cleared before SetChildIndex so the index mapping no longer
        /// shifts for the moving page.
        /// </summary>
        internal void ControlsPageAdded(Control c, bool moving)
        {
            Control newControl = check_page(c);
            _controlsChanging = false;
            if (moving)
            {
                int to = _movingPageIdx;
                _movingPage = null;
                _movingPageIdx = -1;
                // Set twice with a check each time, in case the first call lands off the target.
                if (_owner.Controls.GetChildIndex(newControl) != to)
                    _owner.Controls.SetChildIndex(newControl, to);
                if (_owner.Controls.GetChildIndex(newControl) != to)
                    _owner.Controls.SetChildIndex(newControl, to);
                NotifyOwnerControlsChanged();
            }
            else
                OnPageAdded(newControl);
        }

        /// <summary>
        /// On a move, the page and its old index are remembered so it stays listed while outside
        /// Controls.
        /// </summary>
        internal void ControlsPageRemoving(Control c, int idx, bool moving)
        {
            Control newControl = check_page(c);
            if (moving)
            {
                _movingPage = newControl;
                _movingPageIdx = idx;
            }
            _controlsChanging = true;
        }

        internal void ControlsPageRemoved(Control c, int idx, bool moving)
        {
            _controlsChanging = false;
            // A move reports no removal; the page stays in the collection.
            if (!moving)
                OnPageRemoved(check_page(c), idx);
        }

        #endregion //internal

        #region description of nested type Enumerator.

        /// <summary>
        /// Enumerates collection items.
        /// </summary>
        public class Enumerator : IEnumerator
        {
            private PagedControlsCollectionBase _owner;

            /// <summary>
            /// Starts before the first item; Current at -1 or past Count is not defined by this
            /// class.
            /// </summary>
            private int _idx = -1;


            internal Enumerator(PagedControlsCollectionBase owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Sets the enumerator to its initial position, which is before the first control in the control collection.
            /// </summary>
            public void Reset()
            {
                _idx = -1;
            }

            /// <summary>
            /// gets the current control in the control collection.
            /// </summary>
            public object Current
            {
                get
                {
                    return _owner.get_page(_idx);
                }
            }

            /// <summary>
            /// Advances the enumerator to the next control in the control collection.
            /// </summary>
            /// <returns></returns>
            public bool MoveNext()
            {
                // Count is read each step, so changes during enumeration change how far it runs.
                return ++_idx < _owner.Count;
            }

        }  //end of Enumerator class


        #endregion //end of description of nested type Enumerator.
    }
}
