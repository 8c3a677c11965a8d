/*
 * Presents the rows of the OLAP engine's table view as a sortable ICollectionView with no
 * filtering or grouping. The rows are copied into a private list, and every change to the DataView
 * or to the sort descriptions calls Refresh, which rebuilds that list, sorts it and raises a
 * Reset. Rows that the engine reports as totals are never moved: only the runs of other rows
 * between them are sorted. DeferRefresh suspends rebuilds through a counter until each returned
 * handle is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;

namespace C1.Olap
{
    internal class C1OlapCollectionView : ICollectionView
    {
        #region ** fields

        private C1OlapEngine        _olap;
        private DataView            _view;
        /// <summary>
        /// Sorted copy of the view's rows; enumeration, SourceCollection, Contains and CurrentItem
        /// all read this list, not the DataView.
        /// </summary>
        private List<DataRowView>   _list = new List<DataRowView>();
        private SortDescriptionCollection _sdc = new SortDescriptionCollection();
        /// <summary>
        /// Current position, starting at 0; it is never clamped, so it can point before or past the
        /// list.
        /// </summary>
        private int                 _current;
        /// <summary>
        /// Number of DeferRefresh handles not yet disposed; Refresh does nothing while this is
        /// above zero.
        /// </summary>
        private int                 _updating;

        #endregion

        #region ** ctor

        internal C1OlapCollectionView(C1OlapEngine olap)
        {
            _olap = olap;
            _view = olap.OlapTable.DefaultView;
            // The list is filled once here, before the change handlers below are attached.
            Refresh();
            // Each change in the engine's table view rebuilds the whole list and re-sorts it. Every
            // change, reset or not, is reported as a reset.
            _view.ListChanged += (s, e) => { Refresh(); };
            ((INotifyCollectionChanged)_sdc).CollectionChanged += SortDescriptors_CollectionChanged;
        }

        void _view_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }
        // Rebind the view if the sort descriptors collection changed.
        void SortDescriptors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        #endregion

        #region ** object model

        // track the source collection
        public IEnumerable SourceCollection
        {
            get { return _list; }
        }

        // track the sort descriptors
        public SortDescriptionCollection SortDescriptions
        {
            get { return _sdc; }
        }
        bool ICollectionView.Contains(object item)
        {
            return _list.Contains(item as DataRowView);
        }

        // add support for ICollectionView elements
        public bool CanFilter { get { return false; } }
        public bool CanGroup { get { return false; } }
        public bool CanSort { get { return true; } }
        public object CurrentItem 
        { 
            get 
            {
                // Out-of-range positions yield null, e.g. -1, or 3 in a list of 3 rows.
                return (_current > -1 && _current < _list.Count)
                    ? _list[_current]
                    : null;
            }
        }
        public int CurrentPosition
        {
            get { return _current; }
            // Any value is accepted, even out of range, unless a CurrentChanging handler cancels;
            // setting the current value raises no events.
            set
            {
                if (_current != value)
                {
                    var cc = new CurrentChangingEventArgs();
                    OnCurrentChanging(cc);
                    if (!cc.Cancel)
                    {
                        _current = value;
                        OnCurrentChanged(EventArgs.Empty);
                    }
                }
            }
        }
        public event CurrentChangingEventHandler CurrentChanging;
        protected virtual void OnCurrentChanging(CurrentChangingEventArgs e)
        {
            if (CurrentChanging != null) CurrentChanging(this, e);
        }
        public event EventHandler CurrentChanged;
        protected virtual void OnCurrentChanged(EventArgs e)
        {
            if (CurrentChanged != null) CurrentChanged(this, e);
        }
        public bool IsCurrentAfterLast
        {
            get { return _current >= _list.Count; }
        }
        public bool IsCurrentBeforeFirst
        {
            // An empty list counts as before-first even while the position is still 0.
            get { return _current < 0 || _list.Count == 0; }
        }
        public bool MoveCurrentTo(object item)
        {
            throw new NotSupportedException();
        }
        public bool MoveCurrentToFirst()
        {
            CurrentPosition = 0;
            return true;
        }
        public bool MoveCurrentToLast()
        {
            // On an empty list this sets the position to -1.
            CurrentPosition = _list.Count - 1;
            return true;
        }
        public bool MoveCurrentToNext()
        {
            CurrentPosition++;
            // Reports whether the new position is in range, e.g. with 3 rows at position 2 it
            // moves to 3 and returns false.
            return _current >= 0 && _current < _list.Count;
        }
        public bool MoveCurrentToPosition(int position)
        {
            CurrentPosition = position;
            return true;
        }
        public bool MoveCurrentToPrevious()
        {
            CurrentPosition--;
            return true;
        }
        public bool IsEmpty
        {
            get { return _list == null || _list.Count == 0; }
        }

        // perform initial sort, populate view
        public void Refresh()
        {
            // A rebuild copies the view's rows in the DataView's own order, then reorders them in
            // place by the sort descriptions.
            if (_updating <= 0)
            {
                _list.Clear();
                foreach (DataRowView drv in _view)
                {
                    _list.Add(drv);
                }
                ApplySort();
                if (CollectionChanged != null)
                    CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        // hold off refresh notifications till the update is complete
        public IDisposable DeferRefresh()
        {
            // Calls may nest; each increments the counter, and a rebuild happens only after every
            // handle has been disposed.
            _updating++;
            return new HoldRefresh(this);
        }
        private void RestoreRefresh()
        {
            _updating--;
            // Refresh rebuilds here only when this decrement brings the counter back to zero.
            Refresh();
        }
        private class HoldRefresh : IDisposable
        {
            C1OlapCollectionView _view;
            public HoldRefresh(C1OlapCollectionView view)
            {
                _view = view;
            }
            public void Dispose()
            {
                _view.RestoreRefresh();
            }
        }

        // not supported
        Predicate<object> ICollectionView.Filter 
        { 
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }
        ObservableCollection<GroupDescription> ICollectionView.GroupDescriptions
        {
            get { throw new NotSupportedException(); }
        }
        ReadOnlyObservableCollection<object> ICollectionView.Groups
        {
            get { return null; }
        }
        CultureInfo ICollectionView.Culture
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        #endregion

        #region ** INotifyCollectionChanged implementation
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        #endregion

        #region ** IEnumerable implementation
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }
        #endregion

        #region ** implementation

        // apply current sort descriptors to items in this view
        private void ApplySort()
        {
            // With no sort descriptions the list keeps the DataView's order.
            if (_sdc.Count > 0)
            {
                if (_list.Count > 0)
                {
                    // Property descriptors are resolved from the first row only, as every row of
                    // one DataView exposes the same properties.
                    var comparer = new DataRowViewComparer(_sdc, _list[0]);
                    // The keys of this dictionary are the DataRows of total rows; those rows stay
                    // at their list positions.
                    var rows = _olap.GetTotalRows();
                    if (rows != null && rows.Count > 0)
                    {
                        // sort the ranges that are not locked, leave the locked ranges where they are
                        for (int start = 0, end = 0; GetRange(start, out start, out end, rows); start = end + 1)
                            _list.Sort(start, end - start + 1, comparer);
                    }
                    else
                    {
                        // no locked ranges, sort everything
                        _list.Sort(comparer);
                    }
                }
            }
        }

        // find next unlocked range within start..number of items
        private bool GetRange(int start, out int rs, out int re, Dictionary<DataRow,bool> lockedRows)
        {
            // Skips total rows from start to find the first other row, then extends the range
            // until the next row is a total or the list ends; returns false when no such row
            // remains.
            int count = _list.Count;
            rs = re = start;
            while (rs < count)
            {
                if (!lockedRows.ContainsKey(Extender.GetRow(_list[rs])))
                {
                    re = rs;
                    while (re < count)
                    {
                        // Checking re first stops _list[re + 1] from reading past the end.
                        if (re == count - 1 || lockedRows.ContainsKey(Extender.GetRow(_list[re + 1]))) 
                            return true;
                        re++;
                    }
                }
                rs++;
            }
            return false;
        }

        // comparer: compares DataRowViews based on a collection of SortDescriptions
        class DataRowViewComparer : IComparer<DataRowView>
        {
            List<ComparerInfo> _lci = new List<ComparerInfo>();
            struct ComparerInfo
            {
                public PropertyDescriptor PropertyDescriptor;
                public ListSortDirection Direction;
            }
            /// <summary>
            /// Builds one key per sort description, in order; a description whose name matches no
            /// property is dropped, so it does not affect the sort.
            /// </summary>
            public DataRowViewComparer(SortDescriptionCollection sdc, ICustomTypeDescriptor ctd)
            {
                foreach (var sd in sdc)
                {
                    var ci = new ComparerInfo();
                    foreach (PropertyDescriptor pd in ctd.GetProperties())
                    {
                        // brackets or no brackets shouldn't matter
                        var propertyName = sd.PropertyName;
                        // For example "[Sales]" becomes "Sales" before it is matched against the
                        // property names.
                        propertyName = propertyName.Replace("]", string.Empty);
                        propertyName = propertyName.Replace("[", string.Empty);
                        if (pd.Name == propertyName)
                        {
                            ci.PropertyDescriptor = pd;
                            break;
                        }
                    }
                    if (ci.PropertyDescriptor != null)
                    {
                        ci.Direction = sd.Direction;
                        _lci.Add(ci);
                    }
                }
            }
            /// <summary>
            /// Keys are tried in order and the first unequal pair decides; when all keys tie the
            /// result is 0, and List.Sort is unstable, so tied rows may swap.
            /// </summary>
            int IComparer<DataRowView>.Compare(DataRowView x, DataRowView y)
            {
                // compare based on sort descriptors
                foreach (var ci in _lci)
                {
                    var vx = ci.PropertyDescriptor.GetValue(x);
                    var vy = ci.PropertyDescriptor.GetValue(y);
                    // Missing values compare as the double 0.0.
                    if (vx == DBNull.Value || vx == null) vx = 0.0;
                    if (vy == DBNull.Value || vy == null) vy = 0.0;
                    var cf = ((IComparable)vx).CompareTo(vy);
                    if (cf != 0)
                    {
                        // Descending order negates the comparison of this key.
                        return (ci.Direction == ListSortDirection.Ascending) ? cf : -cf;
                    }
                }
                return 0;
            }
        }

        #endregion
    }
    /// <summary>
    /// GetRow hands back the row's underlying DataRow, which GetRange uses as the key into the
    /// total-rows dictionary.
    /// </summary>
    internal static class Extender
    {
        public static DataRow GetRow(this DataRowView drv)
        {
            return drv.Row;
        }
    }
}
