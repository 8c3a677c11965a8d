/*
 * Sorting and filtering state shared by data-bindable list wrappers. Sorting keeps one comparer:
 * setting it sorts the wrapped list's items in place between BeginSort and EndSort, and a null
 * comparer means unsorted. The filtering members let everything through, and subclasses override
 * them to add a filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.LiveLinq.Comparers;
using C1.LiveLinq.Metadata;

namespace C1.LiveLinq
{
	class BindingHelper<T>
	{
		// list we are wrapping
		public IDataBindableList<T> List
		{
			get;
			private set;
		}

		// number of items in the list
		public int Count
		{
			get
			{
				return this.List.Count;
			}
		}

		protected BindingHelper(IDataBindableList<T> list)
		{
			this.List = list;
		}

		#region Sorting

		/// <summary>
		/// Builds an item comparer from a sort-key selector and direction; values of differing
		/// types are compared with the CompareTypeNames option.
		/// </summary>
		internal static IComparer<T> CreateComparer(Func<T, object> sortKeySelector, Type sortKeyType, ListSortDirection direction)
		{
			return PropertyDescriptorExtensions.CreateItemComparer<T>(
				sortKeySelector,
				sortKeyType,
				direction == ListSortDirection.Ascending,
				PropertyDescriptorExtensions.DifferentTypeComparison.CompareTypeNames);
		}
		
		/// <summary>
		/// No sub-comparers yields null, which ApplySort treats as unsorted; a single one is used
		/// as is; several are combined into a composite comparer.
		/// </summary>
		protected IComparer<T> BuildComparer(IEnumerable<IComparer<T>> subComparers)
		{
			var a = subComparers.ToArray();
			if (a.Length == 0)
				return null;
			if (a.Length == 1)
				return a.First();
			return new ComparerExtensions.CompositeComparer<T>(a);
		}

		public void Resort()
		{
			if (this.SortItemComparer != null)
				this.ApplySort(this.SortItemComparer);
		}

		// sorts the list using the given comparer.
		internal void ApplySort(IComparer<T> sortItemComparer)
		{
			// A null comparer only clears the sort state; the items keep their current order.
			if (sortItemComparer == null)
			{
				this.SortItemComparer = null;
				return;
			}

			// The finally block makes sure EndSort runs even if a comparer throws partway through
			// the sort.
			this.List.BeginSort();
			try
			{
				this.SortItemComparer = sortItemComparer;
				this.List.Items.QuickSort(this.SortItemComparer);
			}
			finally
			{
				this.List.EndSort();
			}
		}

		public IComparer<T> SortItemComparer
		{
			get;
			protected set;
		}

		// whether the list is sorted
		public bool IsSorted
		{
			get
			{
				return this.SortItemComparer != null;
			}
		}

		#endregion

		#region Filtering

		public virtual bool IsFiltered
		{
			get
			{
				return false;
			}
		}

		public virtual bool SupportsFiltering
		{
			get
			{
				return false;
			}
		}

		public virtual bool PassesFilter(T item)
		{
			return true;
		}

		public virtual void RemoveFilter()
		{
		}

		#endregion
	}
}
