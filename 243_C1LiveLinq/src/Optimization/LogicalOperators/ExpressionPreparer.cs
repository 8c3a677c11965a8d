/*
 * Rewrites expressions canonically, first letting any hint converter found for a node fix that
 * node's variable setting.
 */
using System.Linq.Expressions;
using C1.LiveLinq.Indexing.Search;

namespace C1.LiveLinq.Optimization.LogicalOperators
{
  internal class ExpressionPreparer : Expressions.CanonicalExpressionRewriter
  {
    protected override Expression Visit(Expression expr)
    {
      var hintReader = Hints.GetConverter(expr);
      if (hintReader != null)
      {
        expr = hintReader.FixVariableSetting(expr);
      }
      return base.Visit(expr);
    }
  }
}
