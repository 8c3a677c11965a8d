/*
 * Wraps the grid's bound rows so that, once a details factory is set, source row i appears at
 * index 2i with its detail row at 2i + 1. Detail rows are built lazily on first access and cached
 * per source row. Source change notifications are rewritten with doubled indices, and the cache is
 * shifted, cleared or rebuilt first so it stays aligned. With no factory, every member passes
 * straight through to the base.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;
using C1.Core;
using C1.DataCollection;

#nullable enable

namespace C1.WinUI.Grid
{
  internal class RowDetailsDataCollection : C1WrapDataCollection<GridRow>, IDetailsProviderCollection
  {
    /// <summary>
    /// One slot per source row; an empty slot means the detail row has not been created yet.
    /// </summary>
    private C1DynamicList<GridRow>? _detailRows;
    private Func<GridRow, GridRow>? _createDetails;

    public RowDetailsDataCollection(IReadOnlyList<GridBoundRow> source, Func<GridRow, GridRow>? createDetails)
      : base(source)
    {
      _detailRows = new C1DynamicList<GridRow>(source.Count, 1000);
      _createDetails = createDetails;
    }

    /// <summary>
    /// For example, 5 source rows give 10 rows, alternating data and details.
    /// </summary>
    public override int Count => _createDetails == null ? base.Count : base.Count * 2;

    public override GridRow this[int index]
    {
      get
      {
        if (_createDetails == null)
        {
          return base[index];
        }

        // Index 6 maps to source row 3. Index 7 maps to cache slot 3, whose detail row is built
        // from base[7 / 2], which is also source row 3.
        if (index % 2 == 0)
        {
          return base[index / 2];
        }

        var detailsIndex = (index - 1) / 2;
        var row = _detailRows![detailsIndex];
        if (row == null)
        {
          row = _createDetails(base[index / 2]);
          _detailRows[detailsIndex] = row;
        }

        return row;
      }
    }

    void IDetailsProviderCollection.SetCreateDetails(Func<GridRow, GridRow>? createDetails)
    {
      _createDetails = createDetails;
      // Discards rows built by the previous factory, then raises Reset so consumers re-read the
      // count and rows.
      _detailRows = new C1DynamicList<GridRow>(((IReadOnlyList<GridBoundRow>)Source).Count, 1000);
      OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public override bool CanMove(int fromIndex, int toIndex)
    {
      if (_createDetails == null)
      {
        return base.CanMove(fromIndex, toIndex);
      }

      // Detail rows (odd indices) can't be dragged; a data row's move is checked in source terms,
      // so moving index 4 to 8 checks 2 to 4.
      if (fromIndex % 2 != 0)
      {
        return false;
      }

      return base.CanMove(fromIndex / 2, toIndex / 2);
    }

    public override bool CanMoveRange(int fromIndex, int count, int toIndex)
    {
      // Range moves are only allowed when no detail rows are interleaved.
      return _createDetails == null && base.CanMoveRange(fromIndex, count, toIndex);
    }

    public override Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken)
    {
      if (_createDetails == null)
      {
        return base.MoveAsync(fromIndex, toIndex, cancellationToken);
      }

      // Only the source row moves. Its detail follows when the resulting Move notification shifts
      // the cache.
      return base.MoveAsync(fromIndex / 2, toIndex / 2, cancellationToken);
    }

    /// <summary>
    /// Each case updates the cache before raising the event, because the lazy item lists read rows
    /// through the indexer. The deferral is held until the translated event has been raised.
    /// </summary>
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
          using (e.GetDeferral())
          {
            // Opens empty slots so later cached details stay with their rows; adding 2 rows at
            // source index 3 raises an Add of 4 rows at index 6.
            _detailRows!.InsertRange(e.NewStartingIndex, e.NewItems!.Count);

            var changingItems = new C1DelegateList<GridRow>(() => e.NewItems.Count * 2, index => this[e.NewStartingIndex * 2 + index]);
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (IList)changingItems, e.NewStartingIndex * 2);

            OnCollectionChanged(sender, args);
          }

          break;

        case NotifyCollectionChangedAction.Remove:
          using (e.GetDeferral())
          {
            _detailRows!.RemoveRange(e.OldStartingIndex, e.OldItems!.Count);

            var changingItems = new C1DelegateList<GridRow>(() => e.OldItems.Count * 2, index => this[e.OldStartingIndex * 2 + index]);
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, (IList)changingItems, e.OldStartingIndex * 2);

            OnCollectionChanged(sender, args);
          }

          break;

        case NotifyCollectionChangedAction.Replace:
          using (e.GetDeferral())
          {
            // With an equal count the slots stay in place but are emptied, so their details are
            // rebuilt for the new rows.
            if (e.OldItems!.Count == e.NewItems!.Count)
            {
              // When detail rows are resurrected, we need to clear the detail rows that are being unloaded,
              // otherwise all starting with the first would still be cached, pre-loading each detail row.
              _detailRows!.ClearRange(e.OldStartingIndex, e.OldItems!.Count);
            }
            else
            {
              // Differing counts change the slot count: old slots are removed and new empty ones
              // inserted.
              _detailRows!.RemoveRange(e.OldStartingIndex, e.OldItems!.Count);
              _detailRows!.InsertRange(e.NewStartingIndex, e.NewItems!.Count);
            }

            var newItems = new C1DelegateList<GridRow>(() => e.NewItems!.Count * 2, index => this[e.NewStartingIndex * 2 + index]);
            var oldItems = new C1DelegateList<GridRow>(() => e.OldItems!.Count * 2, index => this[e.OldStartingIndex * 2 + index]);
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, (IList)newItems, (IList)oldItems, e.NewStartingIndex * 2);

            OnCollectionChanged(sender, args);
          }

          break;

        case NotifyCollectionChangedAction.Move:
          using (e.GetDeferral())
          {
            // Keeps cached details attached to the rows being moved.
            _detailRows!.MoveRange(e.OldStartingIndex, e.NewStartingIndex, e.OldItems!.Count);

            var changingItems = new C1DelegateList<GridRow>(() => e.NewItems!.Count * 2, index => this[e.NewStartingIndex * 2 + index]);
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, (IList)changingItems, e.NewStartingIndex * 2, e.OldStartingIndex * 2);

            OnCollectionChanged(sender, args);
          }

          break;

        case NotifyCollectionChangedAction.Reset:
          using (e.GetDeferral())
          {
            // The cache is rebuilt at the source's new size, dropping every cached detail row.
            _detailRows = new C1DynamicList<GridRow>(((IReadOnlyList<GridBoundRow>)Source).Count, 1000);

            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            OnCollectionChanged(sender, args);
          }

          break;
      }
    }
  }
}
