/*
 * Combines a key segment with item comparison and ordering-key behaviour, and exposes the key
 * comparer and the sort direction as a bool.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Optimization.PhysicalOperators;
using C1.LiveLinq.LiveViews.Transformation;
using System.Collections;

namespace C1.LiveLinq.LiveViews.Ordering
{
	internal interface IOrderingKeySegment<T> : IKeySegment<T>, IComparer<T>, IKeyComponent<T>
	{
		IComparer<object> KeyComparer { get; }
		bool Ascending { get; }
	}
}
