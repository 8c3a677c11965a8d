// Written for the build: an expression visitor that computes a value per node (the hint reader and the
// property-binding resolver derive from it; no part holds it). Each node kind goes to its Visit method;
// a kind the derived visitor does not handle goes to DefaultVisit.
using System.Linq.Expressions;

namespace C1.LiveLinq.Expressions
{
    internal abstract class ExpressionVisitor<TResult>
    {
        public virtual TResult Visit(Expression exp)
        {
            if (exp == null)
                return DefaultVisit(null);

            switch (exp.NodeType)
            {
                case ExpressionType.Negate:
                case ExpressionType.NegateChecked:
                case ExpressionType.Not:
                case ExpressionType.Convert:
                case ExpressionType.ConvertChecked:
                case ExpressionType.ArrayLength:
                case ExpressionType.Quote:
                case ExpressionType.TypeAs:
                case ExpressionType.UnaryPlus:
                    return VisitUnary((UnaryExpression)exp);
                case ExpressionType.Add:
                case ExpressionType.AddChecked:
                case ExpressionType.Subtract:
                case ExpressionType.SubtractChecked:
                case ExpressionType.Multiply:
                case ExpressionType.MultiplyChecked:
                case ExpressionType.Divide:
                case ExpressionType.Modulo:
                case ExpressionType.Power:
                case ExpressionType.And:
                case ExpressionType.AndAlso:
                case ExpressionType.Or:
                case ExpressionType.OrElse:
                case ExpressionType.LessThan:
                case ExpressionType.LessThanOrEqual:
                case ExpressionType.GreaterThan:
                case ExpressionType.GreaterThanOrEqual:
                case ExpressionType.Equal:
                case ExpressionType.NotEqual:
                case ExpressionType.Coalesce:
                case ExpressionType.ArrayIndex:
                case ExpressionType.RightShift:
                case ExpressionType.LeftShift:
                case ExpressionType.ExclusiveOr:
                    return VisitBinary((BinaryExpression)exp);
                case ExpressionType.TypeIs:
                    return VisitTypeIs((TypeBinaryExpression)exp);
                case ExpressionType.Conditional:
                    return VisitConditional((ConditionalExpression)exp);
                case ExpressionType.Constant:
                    return VisitConstant((ConstantExpression)exp);
                case ExpressionType.Parameter:
                    return VisitParameter((ParameterExpression)exp);
                case ExpressionType.MemberAccess:
                    return VisitMemberAccess((MemberExpression)exp);
                case ExpressionType.Call:
                    return VisitMethodCall((MethodCallExpression)exp);
                case ExpressionType.Lambda:
                    return VisitLambda((LambdaExpression)exp);
                case ExpressionType.New:
                    return VisitNew((NewExpression)exp);
                case ExpressionType.NewArrayInit:
                case ExpressionType.NewArrayBounds:
                    return VisitNewArray((NewArrayExpression)exp);
                case ExpressionType.Invoke:
                    return VisitInvocation((InvocationExpression)exp);
                case ExpressionType.MemberInit:
                    return VisitMemberInit((MemberInitExpression)exp);
                case ExpressionType.ListInit:
                    return VisitListInit((ListInitExpression)exp);
                default:
                    return DefaultVisit(exp);
            }
        }

        protected abstract TResult DefaultVisit(Expression exp);

        protected virtual TResult VisitUnary(UnaryExpression exp) { return DefaultVisit(exp); }
        protected virtual TResult VisitBinary(BinaryExpression exp) { return DefaultVisit(exp); }
        protected virtual TResult VisitTypeIs(TypeBinaryExpression exp) { return DefaultVisit(exp); }
        protected virtual TResult VisitConditional(ConditionalExpression exp) { return DefaultVisit(exp); }
        protected virtual TResult VisitConstant(ConstantExpression exp) { return DefaultVisit(exp); }
        protected virtual TResult VisitParameter(ParameterExpression exp) { return DefaultVisit(exp); }
        protected virtual TResult VisitMemberAccess(MemberExpression exp) { return DefaultVisit(exp); }
        protected virtual TResult VisitMethodCall(MethodCallExpression exp) { return DefaultVisit(exp); }
        protected virtual TResult VisitLambda(LambdaExpression exp) { return DefaultVisit(exp); }
        protected virtual TResult VisitNew(NewExpression nex) { return DefaultVisit(nex); }
        protected virtual TResult VisitNewArray(NewArrayExpression exp) { return DefaultVisit(exp); }
        protected virtual TResult VisitInvocation(InvocationExpression exp) { return DefaultVisit(exp); }
        protected virtual TResult VisitMemberInit(MemberInitExpression exp) { return DefaultVisit(exp); }
        protected virtual TResult VisitListInit(ListInitExpression exp) { return DefaultVisit(exp); }
    }
}
