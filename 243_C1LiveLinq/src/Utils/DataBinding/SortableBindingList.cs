/*
 * A BindingList that supports sorting by a single property. ApplySortCore records the property and
 * direction, sorts the underlying Items in place with a comparer built from the descriptor, then
 * raises a Reset. RemoveSortCore only clears the recorded property, so the items keep their sorted
 * order while IsSorted turns false.
 */
using System.Collections.Generic;
using System.ComponentModel;
using C1.LiveLinq.Metadata;

namespace C1.LiveLinq.Utils.DataBinding
{
    internal class SortableBindingList<T> : BindingList<T>
    {
        private PropertyDescriptor _sortProperty;
        private ListSortDirection _sortDirection;

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return _sortDirection; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _sortProperty; }
        }

        protected override bool IsSortedCore
        {
            get { return _sortProperty != null; }
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            _sortProperty = prop;
            _sortDirection = direction;
            // Items of different types are compared by their type names.
            IComparer<T> comparer = prop.CreateItemComparer<T>(direction == ListSortDirection.Ascending, PropertyDescriptorExtensions.DifferentTypeComparison.CompareTypeNames);
            Algorithms.QuickSort(Items, comparer);
            // A single Reset notification tells bound controls to reload everything, since the
            // sort may have moved any item.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            _sortProperty = null;
        }
    }
}
