/*
 * Gives an expansion result row access to the source view row it derives from.
 */
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews.Grouping;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Optimization.LogicalOperators;
using System.Linq.Expressions;
using C1.LiveLinq.Metadata;

namespace C1.LiveLinq.LiveViews.SelectMany
{
	internal interface IExpansionResultRow
	{
		ViewRow Source { get; }
	}
}
