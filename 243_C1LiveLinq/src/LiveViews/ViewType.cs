/*
 * Distinguishes two view kinds, List and Set. List comes first, so it is the default value of any
 * uninitialized ViewType field.
 */
using System.Collections.Generic;
using C1.LiveLinq.Expressions;
using System.Linq.Expressions;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.LiveViews.Aggregation;
using SmartAssembly.Attributes;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.LiveViews.Transformation;

namespace C1.LiveLinq.LiveViews
{
	internal enum ViewType
	{
		List,
		Set
	}
}
