/*
 * Captures a snapshot of bar styles for later use. Each BarStylesItem clones one
 * BarStyleCollection into a new collection tagged with an ID, and BarStylesState keeps a list of
 * these items. The view constructor adds one item per task, keyed by task ID, and then one item
 * for the view's own styles. Disposing the state disposes every item, which clears and disposes
 * its cloned styles.
 */
using System;
using System.Collections.Generic;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    /// <summary>
    /// State of all task's bar styles
    /// </summary>
    internal class BarStylesState : IDisposable
    {
        private List<BarStylesItem> _items;
        public List<BarStylesItem> Items
        {
            get { return _items; }
        }

        public BarStylesState()
        {
            _items = new List<BarStylesItem>();
        }

        /// <summary>
        /// Task items come first, in view.Tasks order. The view-level item is appended last and
        /// uses -1 in place of a task ID.
        /// </summary>
        public BarStylesState(RenvaLin view) :
            this()
        {
            foreach (Task task in view.Tasks)
            {
                _items.Add(new BarStylesItem(task.BarStyles, task.ID));
            }
            _items.Add(new BarStylesItem(view.BarStyles, -1));

        }

        public void AddNewBarStylesItem(BarStyleCollection barStyles, int taskID)
        {
            _items.Add(new BarStylesItem(barStyles, taskID));
        }
        /// <summary>
        /// Works like the public overload but also sets the item's Dirty flag, which the public
        /// overload leaves false.
        /// </summary>
        internal void AddNewBarStylesItem(BarStyleCollection barStyles, int taskID, bool dirty)
        {
            _items.Add(new BarStylesItem(barStyles, taskID) {Dirty = dirty});
        }

        public void Dispose()
        {
            int nItemCount = _items.Count;
            if (nItemCount > 0)
            {
                // The items are copied out and the list is cleared before any item is disposed, so
                // Items is already empty while disposal runs.
                BarStylesItem[] items = (BarStylesItem[])Array.CreateInstance(typeof(BarStylesItem), nItemCount);
                _items.CopyTo(items, 0);
                _items.Clear();
                for (int i = 0; i < items.Length; i++)
                {
                    items[i].Dispose();
                }
            }
        }
    }

    internal class BarStylesItem : IDisposable
    {
        private BarStyleCollection _barStyles;
        public BarStyleCollection BarStyles
        {
            get { return _barStyles; }
            set { _barStyles = value; }
        }

        private int _taskID;
        public int TaskID
        {
            get { return _taskID; }
            set { _taskID = value; }
        }
        internal bool Dirty { get; set; }

        /// <summary>
        /// The item owns a new collection filled with clones and never stores the caller's
        /// collection. An empty source gives an empty collection.
        /// </summary>
        public BarStylesItem(BarStyleCollection barStyles, int taskID)
        {
            _barStyles = new BarStyleCollection();
            foreach (BarStyle barStyle in barStyles)
            {
                _barStyles.Add(barStyle.Clone() as BarStyle);
            }
            _taskID = taskID;
        }

        public void Dispose()
        {
            // After Dispose, the BarStyles property returns null.
            _barStyles.ClearAndDispose();
            _barStyles = null;
        }
    }
}
