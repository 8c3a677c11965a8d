/*
 * Keeps an insertion-ordered list of rows created by AddNew that are not yet backed by regular
 * source data, and raises the owning view's Add and Remove events for them. A row leaves the list
 * when it is unpinned, or when its update target becomes detached; each removal is reported only
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.LiveLinq.LiveViews.SelectMany
{
    internal class TempNewRows<T> : IEnumerable<ViewRow<T>>
    {
        #region fields

        protected LinkedList<ViewRow<T>> _rows;
        private ViewImpl<T> _view;

        #endregion

        #region ctors

        public TempNewRows(ViewImpl<T> view)
        {
            _view = view;
            _rows = new LinkedList<ViewRow<T>>();
        }

        #endregion

        #region object model

        public int Count
        {
            get { return _rows.Count; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<ViewRow<T>> GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        public void Add(ViewRow<T> row)
        {
            _rows.AddLast(row);
            // Adding a row marks it as a pending primary row and raises Add on the view. It also
            // subscribes to the row's Unpinning so the row removes itself when unpinned.
            row.MarkAsPendingPrimaryRow();
            _view.OnChanged(row, RowChangeType.Add);
            row.Unpinning += (s, e) => Remove((ViewRow<T>)s);
        }

        public void Remove(ViewRow<T> row)
        {
            // Remove raises an event only if the row was still in the list, so a second removal
            // from another path raises nothing.
            if (_rows.Remove(row))
                _view.OnChanged(row, RowChangeType.Remove);
        }

        public void RemoveRowsWithDetachedSources()
        {
            // The loop iterates over a copy because Remove changes the linked list during the
            // loop.
            foreach (var row in this.ToList())
                if (row.GetUpdateTarget().RowStateInternal == ViewRowState.Detached)
                    Remove(row);
        }

        public void ValidateAnyway()
        {
            foreach (var row in this) { }
        }

        #endregion
    }
}
