using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Provides a generic collection that supports data-sorting binding for Windows Forms, and notifies listeners 
    /// when items get added, removed or changed.
    /// </summary>
    /// <remarks>
    /// This class extends <see cref="BindingList{T}"/> class by providing sorting capabilities through the
    /// <see cref="IBindingListView"/> interface when an appropriate DataGridView is displaying it.
    /// </remarks>
    /// <typeparam name="T">Type of elements to store in the list.</typeparam>
    public class SortableBindingList<T> : BindingList<T>, IBindingListView where T : class
    {
        //======================================================================================================
        #region ** fields

        private ListSortDescriptionCollection _sortDescriptions;
        /// <summary>
        /// Set while the list is being sorted and the Reset event is raised; ApplySort does not
        /// sort again during that time.
        /// </summary>
        private bool _sorting;
        /// <summary>
        /// Each item's position before the current sort, used as the final tie-break.
        /// </summary>
        private IDictionary<T, int> _dctStable;

        #endregion

        //======================================================================================================
        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the SortableBindingList class.
        /// </summary>
        public SortableBindingList()
        { }

        /// <summary>
        /// Initializes a new instance of the SortableBindingList class with the specified list.
        /// </summary>
        /// <param name="list">List to wrap in a SortableBindingList.</param>
        public SortableBindingList(IList<T> list)
            : base(list)
        { }

        #endregion

        //======================================================================================================
        #region ** IBindingListView implementation

        bool IBindingListView.SupportsFiltering
        {
            // Filtering is not supported, and the Filter members throw NotSupportedException.
            get { return false; }
        }

        string IBindingListView.Filter
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        void IBindingListView.RemoveFilter()
        {
            throw new NotSupportedException();
        }

        #endregion

        //======================================================================================================
        #region ** generic IBindingList implementation

        /// <summary>
        /// Gets a value that indicates whether a <see cref="BindingList{T}"/> supports sorting.
        /// </summary>
        /// <value>Returns <b>true</b> which is indicates that this list supports sorting.</value>
        protected override bool SupportsSortingCore { get { return true; } }

        /// <summary>
        /// Gets a value indicating whether the list has been made using <see cref="ApplySortCore"/> method.
        /// </summary>
        protected override bool IsSortedCore { get { return _sortDescriptions != null && _sortDescriptions.Count > 0; } }

        /// <summary>
        /// Gets the sorting direction applied with <see cref="ApplySortCore"/> method.
        /// </summary>
        protected override ListSortDirection SortDirectionCore
        {
            get
            {
                return IsSortedCore ? _sortDescriptions[0].SortDirection : ListSortDirection.Ascending;
            }
        }

        /// <summary>
        /// Gets the <see cref="PropertyDescriptor"/> that represents the value 
        /// for performing the sorting operation applied with <see cref="ApplySortCore"/> method.
        /// </summary>
        protected override PropertyDescriptor SortPropertyCore
        {
            get
            {
                return IsSortedCore ? _sortDescriptions[0].PropertyDescriptor : null;
            }
        }

        /// <summary>
        /// Removes any sort applied using <see cref="ApplySortCore"/>.
        /// </summary>
        protected override void RemoveSortCore()
        {
            _sortDescriptions = null;
        }

        /// <summary>
        /// Sorts the items if overridden in a derived class.
        /// </summary>
        /// <param name="prop">The <see cref="PropertyDescriptor"/> that represents the value for performing 
        /// the sorting operation.</param>
        /// <param name="direction">One of the <see cref="ListSortDirection"/> values.</param>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // A single-property sort goes through the multi-property path, so it gets the same
            // stable tie-breaking.
            var sorts = new[]{
                new ListSortDescription(prop,direction)
            };
            ApplySort(new ListSortDescriptionCollection(sorts));
        }

        #endregion

        //======================================================================================================
        #region ** advanced sorting **necessary for each grid-library **

        /// <summary>
        /// Gets a value indicating whether the source supports advanced sorting.
        /// </summary>
        /// <value>This value is always set to <b>true</b>.</value>
        public bool SupportsAdvancedSorting
        {
            get { return true; }
        }

        /// <summary>
        /// Applies the sorting to the bound source based on direction for multiple properties (columns).
        /// </summary>
        /// <param name="sorts">The properties to sort on and how to apply the sort.</param>
        public void ApplySort(ListSortDescriptionCollection sorts)
        {
            _sortDescriptions = sorts;
            // Sorting only happens when the inner list is a List<T>. Otherwise the descriptions
            // are stored and the order is unchanged.
            var items = this.Items as List<T>;
            if (items != null && !_sorting)
            {
                // remember original order
                _dctStable = new Dictionary<T, int>();
                for (int i = 0; i < items.Count; i++)
                {
                    // Items are dictionary keys, so an item present more than once (by Equals)
                    // keeps only its last index.
                    if (items[i] != null) _dctStable[items[i]] = i;
                }

                // sort the items, notify any listeners
                _sorting = true;
                // List<T>.Sort is not stable on its own; the index tie-break in Compare gives a
                // stable result.
                items.Sort(Compare);
                this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
                _sorting = false;
            }
        }

        /// <summary>
        /// Gets the collection of sort descriptions currently applied to the data source.
        /// </summary>
        public ListSortDescriptionCollection SortDescriptions
        {
            get { return _sortDescriptions; }
        }

        /// <summary>
        /// Compares two objects based on the sort descriptions and the original order.
        /// </summary>
        private int Compare(T lhs, T rhs)
        {
            // Descriptions are applied in order. The first non-zero result decides, with its sign
            // flipped for Descending.
            foreach (ListSortDescription sort in _sortDescriptions)
            {
                int cmp = Compare(sort, lhs, rhs);
                if (cmp != 0)
                {
                    if (sort.SortDirection == ListSortDirection.Descending)
                    {
                        cmp = -cmp;
                    }
                    return cmp;
                }
            }
            // A tie on every property falls back to the original position. Example: items that
            // were at 3 and 7 give -4, so the one from 3 stays first.
            return (lhs == null ? -1 : _dctStable[lhs]) - (rhs == null ? -1 : _dctStable[rhs]);
        }

        /// <summary>
        /// Compares two objects based on a single sort description.
        /// </summary>
        private int Compare(ListSortDescription sort, T lhs, T rhs)
        {
            // In ascending order, null items and null property values come before non-null ones;
            // two nulls compare equal.
            var lv = lhs == null ? null : sort.PropertyDescriptor.GetValue(lhs);
            var rv = rhs == null ? null : sort.PropertyDescriptor.GetValue(rhs);
            if (lv == null)
            {
                return rv == null ? 0 : -1;
            }
            if (rv == null)
            {
                return 1;
            }
            if (lv is IComparable)
            {
                return ((IComparable)lv).CompareTo(rv);
            }
            if (lv.Equals(rv))
            {
                return 0;
            }
            // Values that are neither IComparable nor Equal are ordered by their ToString text,
            // using string.CompareTo, which is culture-sensitive.
            return lv.ToString().CompareTo(rv.ToString());
        }
        #endregion
    }
}
