using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Threading;
using C1.Core;
using C1.DataCollection;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents combined collection of data collection rows and row details rows.
    /// </summary>
    internal class RowDetailsDataCollection : C1WrapDataCollection<GridRow>, IDetailsProviderCollection
    {
        private System.Func<GridRow, GridRow> _createDetails;
        private C1DynamicList<GridRow> _detailRows;

        /// <summary>
        /// Initializes a new instance of the <see cref="RowDetailsDataCollection"/> class.
        /// </summary>
        /// <param name="source">The source data collection.</param>
        /// <param name="createDetails">Implements "create row details" function.</param>
        public RowDetailsDataCollection(IReadOnlyList<GridBoundRow> source, System.Func<GridRow, GridRow> createDetails) : base(source)
        {
            // One lazily filled slot per source row. A null slot means the details row has not
            // been created yet.
            _detailRows = new C1DynamicList<GridRow>(source.Count, 1000);
            _createDetails = createDetails;
        }

        /// <summary>
        /// Gets the number of rows in the collection.
        /// </summary>
        /// <value>
        /// The number of rows in the collection.
        /// </value>
        public override int Count
        {
            get
            {
                // Without a details factory this is a plain pass-through. With one, every source
                // row is followed by its details row, so 5 records give 10 rows.
                if (_createDetails == null)
                {
                    return base.Count;
                }
                return base.Count * 2;
            }
        }

        /// <summary>
        /// Gets the item at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>
        /// Instance of <see cref="GridRow" />.
        /// </returns>
        public override GridRow this[int index]
        {
            get
            {
                if (_createDetails == null)
                {
                    return base[index];
                }

                // Even indexes are data rows and odd indexes are details rows. For example, index
                // 7 is the details of source row 3, which is the same as 7 / 2.
                if (index % 2 == 0)
                {
                    return base[index / 2];
                }

                int detailRowIndex = (index - 1) / 2;
                var item = _detailRows[detailRowIndex];
                if (item == null)
                {
                    // Details rows are created on first access and cached, so the factory runs at
                    // most once per slot until that slot is cleared.
                    item = _createDetails(base[index / 2]);
                    _detailRows[detailRowIndex] = item;
                }
                return item;
            }
        }

        void IDetailsProviderCollection.SetCreateDetails(System.Func<GridRow, GridRow> createDetails)
        {
            _createDetails = createDetails;
            _detailRows = new C1DynamicList<GridRow>(System.Linq.Enumerable.Count(System.Linq.Enumerable.Cast<object>(this.Source)), 1000);
            // Setting or clearing the factory changes the count and every index, so listeners must
            // rebuild fully.
            OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Checks weather specified rows can be moved.
        /// </summary>
        /// <param name="fromIndex">Index of the first item to be moved.</param>
        /// <param name="toIndex">The destination index of the first item in the moved items.</param>
        public override bool CanMove(int fromIndex, int toIndex)
        {
            if (_createDetails == null)
            {
                return base.CanMove(fromIndex, toIndex);
            }

            // Only data rows, at even indexes, can move. Both indexes are halved to source
            // positions, so a details row always travels with its record.
            return fromIndex % 2 == 0 &&
                base.CanMove(fromIndex / 2, toIndex / 2);
        }

        /// <summary>
        /// Checks weather specified rows can be reordered.
        /// </summary>
        /// <param name="fromIndex">Index of the first item to be reordered.</param>
        /// <param name="count">The number of items to reorder.</param>
        /// <param name="toIndex">The destination index of the first item.</param>
        public override bool CanMoveRange(int fromIndex, int count, int toIndex)
        {
            // A contiguous range would mix data and details rows, so range moves are refused
            // whenever details are shown.
            return _createDetails == null && base.CanMoveRange(fromIndex, count, toIndex);
        }

        /// <summary>
        /// Move rows from one index to another.
        /// </summary>
        /// <param name="fromIndex">Index of the first item to be moved.</param>
        /// <param name="toIndex">The destination index of the first item in the moved items.</param>
        public override Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken = default)
        {
            if (_createDetails == null)
            {
                return base.MoveAsync(fromIndex, toIndex, cancellationToken);
            }

            return base.MoveAsync(fromIndex / 2, toIndex / 2, cancellationToken);
        }

        /// <summary>
        /// Handles the Source's CollectionChanged event of the C1WrapDataCollection control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_createDetails == null)
            {
                base.OnSourceCollectionChanged(sender, e);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    using (var defferal = e.GetDeferral())
                    {
                        // Keeps the cache aligned with the source before listeners read the new
                        // rows. The inserted slots are empty, so details are created on demand.
                        _detailRows.InsertRange(e.NewStartingIndex, e.NewItems!.Count);
                        // Each source change is reported at doubled positions covering both the
                        // data row and its details row. For example, adding 2 items at source
                        // index 3 reports 4 rows at index 6.
                        var newItems = new C1DelegateList<GridRow>(
                            () => e.NewItems!.Count * 2,
                            index => this[e.NewStartingIndex * 2 + index]);
                        var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItems, e.NewStartingIndex * 2);
                        OnCollectionChanged(sender, args);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    using (var defferal = e.GetDeferral())
                    {
                        _detailRows.RemoveRange(e.OldStartingIndex, e.OldItems!.Count);
                        var oldItems = new C1DelegateList<GridRow>(
                            () => e.OldItems!.Count * 2,
                            index => this[e.OldStartingIndex * 2 + index]);
                        var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, oldItems, e.OldStartingIndex * 2);
                        OnCollectionChanged(sender, args);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    using (var defferal = e.GetDeferral())
                    {
                        // For a same-sized replace, the slots stay in place and are only cleared,
                        // so new details are built for the replaced records.
                        if (e.OldItems!.Count == e.NewItems!.Count)
                        {
                            _detailRows.ClearRange(e.OldStartingIndex, e.OldItems.Count);
                        }
                        else
                        {
                            _detailRows.RemoveRange(e.OldStartingIndex, e.OldItems!.Count);
                            _detailRows.InsertRange(e.NewStartingIndex, e.NewItems!.Count);
                        }
                        var newItems = new C1DelegateList<GridRow>(
                            () => e.NewItems!.Count * 2,
                            index => this[e.NewStartingIndex * 2 + index]);
                        var oldItems = new C1DelegateList<GridRow>(
                            () => e.OldItems!.Count * 2,
                            index => this[e.OldStartingIndex * 2 + index]);
                        var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItems, oldItems, e.NewStartingIndex * 2);
                        OnCollectionChanged(sender, args);
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    using (var defferal = e.GetDeferral())
                    {
                        _detailRows.MoveRange(e.OldStartingIndex, e.NewStartingIndex, e.OldItems!.Count);
                        var newItems = new C1DelegateList<GridRow>(
                            () => e.NewItems!.Count * 2,
                            index => this[e.NewStartingIndex * 2 + index]);
                        var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, newItems, e.NewStartingIndex * 2, e.OldStartingIndex * 2);
                        OnCollectionChanged(sender, args);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    using (var defferal = e.GetDeferral())
                    {
                        // Any cached details are dropped and the slots are resized to the new
                        // source count.
                        _detailRows = new C1DynamicList<GridRow>(System.Linq.Enumerable.Count(System.Linq.Enumerable.Cast<object>(this.Source)), 1000);
                        var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                        OnCollectionChanged(sender, args);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
