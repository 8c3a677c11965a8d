/*
 * Sort and filter logic for a binding-list view over a data-bindable list. Sorts are described by
 * ListSortDescription collections, which are turned into a single item comparer and applied
 * through the base class. Filtering uses a string filter that reads property values through the
 * wrapped list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.LiveLinq.Comparers;
using C1.LiveLinq.Metadata;

namespace C1.LiveLinq
{
	class BindingListViewImpl<T> : BindingHelper<T>
	{
		// the filter object
		private Utils.DataBinding.StringFilter _filter;


		// let derived classes expose the source list with any type
		public new IC1BindingList<T> List
		{
			get
			{
				return (IC1BindingList<T>)base.List;
			}
		}

		public BindingListViewImpl(IDataBindableList<T> list)
			: base(list)
		{
			// The filter reads each property by name from the list, so the filter string's
			// property names must be ones GetPropertyValue understands.
			_filter = new C1.LiveLinq.Utils.DataBinding.StringFilter(( x, pn) => list.GetPropertyValue((T)x, pn));
		}

		#region Sorting

		public ListSortDescriptionCollection SortDescriptions
		{
			get;
			private set;
		}

		/// <summary>
		/// Only a single-column sort maps to one property; with no sort or several sorts this
		/// returns null.
		/// </summary>
		public PropertyDescriptor SortProperty
		{
			get
			{
				if (SortDescriptions == null || SortDescriptions.Count != 1)
					return null;
				return SortDescriptions[0].PropertyDescriptor;
			}
		}

		public ListSortDirection SortDirection
		{
			get
			{
				if (SortDescriptions == null || SortDescriptions.Count != 1)
					return ListSortDirection.Ascending;
				return SortDescriptions[0].SortDirection;
			}
		}

		public void ApplySort(ListSortDescriptionCollection sorts)
		{
			Argument.NotNull(sorts, "sorts");
			// One comparer is built per sort description, in order; an empty collection gives a
			// null comparer, which clears the sort.
			var comparer = this.BuildComparer(
				sorts.Cast<ListSortDescription>().Select(lsd => CreateComparer(x => lsd.PropertyDescriptor.GetValue(x), lsd.PropertyDescriptor.PropertyType, lsd.SortDirection)));
			this.ApplySort(comparer);
			// The descriptions are stored only after the sort has run, so a comparer that throws
			// leaves the previous descriptions in place.
			this.SortDescriptions = sorts;
		}

		public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			Argument.NotNull(property, "property");
			var sds = new[] { new ListSortDescription(property, direction) };
			this.ApplySort(new ListSortDescriptionCollection(sds));
		}

		/// <summary>
		/// Clears the sort state only; the items keep the order the last sort gave them.
		/// </summary>
		public void RemoveSort()
		{
			this.SortDescriptions = null;
			this.SortItemComparer = null;
		}

		#endregion

		#region Filtering

		public override bool SupportsFiltering
		{
			get
			{
				return true;
			}
		}

		public override bool IsFiltered
		{
			get
			{
				return !string.IsNullOrEmpty(this.Filter);
			}
		}

		public string Filter
		{
			get
			{
				return _filter.Filter;
			}
			set
			{
				_filter.Filter = value;
			}
		}

		public override bool PassesFilter(T item)
		{
			return _filter.PassesFilter(item);
		}

		public override void RemoveFilter()
		{
			// An empty filter string turns IsFiltered false.
			this.Filter = string.Empty;
		}

		#endregion

		public int Find(PropertyDescriptor property, object key)
		{
			Argument.NotNull(property, "property");
			// Linear search that compares each item's property value with the key using
			// object.Equals, so a null key matches null values.
			return this.List.LinearSearch(x => object.Equals(property.GetValue(x), key));
		}
	}
}
