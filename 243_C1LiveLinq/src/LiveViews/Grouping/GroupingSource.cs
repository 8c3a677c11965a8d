/*
 * Declares the contracts between a grouping view and its groups. A group holds source rows and
 * exposes them, transformed, as the elements of a grouping keyed by TKey, with internal add,
 * remove, edit and clear operations. The grouping view selects keys and supplies the source, the
 * element transformation and the property descriptors. It also drives rebuild, maintenance and
 * initialization.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Optimization.LogicalOperators;
using System.Linq.Expressions;
using C1.LiveLinq.Optimization.PhysicalOperators;
using C1.LiveLinq.LiveViews.SetOperators;
using C1.LiveLinq.Listeners;

namespace C1.LiveLinq.LiveViews.Grouping
{
	internal interface IGroupImpl
	{
		ViewImpl Owner { get; }
		int Count { get; }
	}

	/// <summary>
	/// A group is fed ViewRow&lt;TSource&gt; but enumerates ViewRow&lt;TElement&gt;; GetSource maps
	/// an element row back to its source row.
	/// </summary>
	internal interface IGroupImpl<TSource, TKey, TElement> : IGrouping<TKey, ViewRow<TElement>>, IGroupImpl
	{
		void OnSourceRowEdited(ViewRow<TSource> row, bool itemReplaced, TSource oldItem);
		void AddInternal(ViewRow<TSource> row, bool raiseEvents);
		/// <summary>
		/// Removal receives the old item along with the row and reports through its bool result.
		/// </summary>
		bool RemoveInternal(ViewRow<TSource> row, TSource oldItem);
		void ClearInternal();
		bool ContainsInternal(ViewRow<TSource> row);

		bool IsRemoving { get; set; }
		IEnumerable<ViewRow<TSource>> SourceRows { get; }

		bool Removed { get; set; }
		/// <summary>
		/// Row is the group's own row in the outer view, typed over the GroupView wrapper.
		/// </summary>
		ViewRow<GroupView<TKey, TElement>> Row { get; set; }
		GroupView<TKey, TElement> Wrapper { get; }

		void RaiseReset();
		bool EnsureInitialized(bool build);
		IEnumerable<ViewRow> AsRowSequence();

		ViewRow<TSource> GetSource(ViewRow<TElement> element);
	}

	internal interface IGroupingView<TSource, TKey, TElement>
	{
		ViewArgument<TSource> Source { get; }

		TKey SelectKey(TSource item);
		ListenerTracker Listeners { get; }

		void ResetSourceLogs();
		UnaryTransformation<TSource, TElement> ElementTransformation { get; }
		ViewRowPropertyDescriptorCollection ElementRowProperties { get; }

		bool IsDeletedStateAvailable { get; }
		PropertyDescriptorCollection ElementProperties { get; }

		void RebuildRecursive();
		bool Maintain(bool force);
		void Rebuild();
		bool EnsureInitialized(bool build);
		void OnExpectedToBeLoaded();

		ViewRowPropertyDescriptor SourceKeyProperty { get; set; }
	}
}
