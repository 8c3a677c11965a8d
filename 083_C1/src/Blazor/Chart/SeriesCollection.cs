/*
 * Keeps series in an observable collection whose RemoveItem and ClearItems dispose the affected
 * series before the base removal runs. It also exposes its contents as a cached IList<ISeries>,
 * which is built on the first read after any collection change.
 */
using C1.Chart;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace C1.Blazor.Chart
{
    [System.ComponentModel.ListBindable(false)]
    internal class SeriesCollection: ObservableCollection<Series>
    {
        IList<ISeries> _list;

        protected override void ClearItems()
        {
            foreach (Series series in this)
            {
                series.Dispose();
            }
            base.ClearItems();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Dispose();
            base.RemoveItem(index);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Any change invalidates the cached list before handlers run, so a handler reading
            // List gets a new snapshot.
            _list = null;
            base.OnCollectionChanged(e);
        }

        public IList<ISeries> List
        {
            get
            {
                if (_list == null)
                {
                    // Builds a separate list that does not follow later changes; the next change
                    // discards it.
                    _list = this.ToList<ISeries>();
                }
                return _list;
            }
        }
    }
}
