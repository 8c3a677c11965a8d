using Microsoft.Linq.Expressions;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Indexing.Search;
using System.Linq.Expressions;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.Optimization.LogicalOperators;
using IExpressionProvider = C1.LiveLinq.Metadata.IExpressionProvider;
using C1.LiveLinq.Optimization.PhysicalOperators;

namespace C1.LiveLinq.LiveViews
{
}
