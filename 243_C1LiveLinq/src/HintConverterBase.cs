/*
 * Base for hint converters: Convert is left to subclasses. FixVariableSetting strips an outer
 * conversion, lets FixVariableSettingCore rewrite the inner expression, then reapplies the
 * conversion. FixVariableSettingHelper makes a hint call's action argument a constant.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Reflection;

using C1.LiveLinq.Expressions;
using C1.LiveLinq.Optimization;

namespace C1.LiveLinq
{
    internal abstract class HintConverterBase : IHintConverter
    {
        public abstract IndexingHint Convert(ref Expression expression);
        public Expression FixVariableSetting(Expression expression)
        {
            var typeConversion = new TypeConversionEncapsulation(ref expression);
            expression = FixVariableSettingCore(expression);
            return typeConversion.Restore(expression);
        }

        protected virtual Expression FixVariableSettingCore(Expression expression)
        {
            return expression;
        }


        protected static Exception Unexpected(Expression expression)
        {
            return new QueryOptimizationException(EMOptimization.HintConverter_UnexpectedExpression.InvariantFormat(expression));
        }

        // Replaces a variable hint action argument with an appropriate constant.
        protected static Expression FixVariableSettingHelper(MethodCallExpression call, MethodInfo fullMethod)
        {
            // The call counts as the full overload when its method, or that method's generic
            // definition, equals fullMethod.
            bool IGoUseZeroIndexedMethodIfPossible =
                (call.Method.IsGenericMethod ? call.Method.GetGenericMethodDefinition() : call.Method) == fullMethod;
            
            if (IGoUseZeroIndexedMethodIfPossible)
            {
                var lastArgument = call.Arguments[call.Arguments.Count - 1];
                // A constant action needs no rewrite, so the same call instance is returned.
                if (lastArgument.NodeType == ExpressionType.Constant) return call;

                var arguments = call.Arguments.ToArray();
                // The variable action is evaluated now, so its current value is frozen into the
                // tree.
                arguments[arguments.Length - 1] = Expression.Constant(lastArgument.Eval<IndexingHintAction>());
                return Expression.Call(call.Method, arguments);
            }
            else
            {
                // A shorter overload gets Hints.DefaultAction appended and is retargeted to
                // fullMethod with the call's generic arguments. For example, Indexed(x) with one
                // argument becomes Indexed(x, DefaultAction) with two, using whatever
                // DefaultAction is at rewrite time.
                var arguments = new Expression[call.Arguments.Count + 1];
                call.Arguments.CopyTo(arguments, 0);
                arguments[call.Arguments.Count] = Expression.Constant(Hints.DefaultAction);                 
                var method = fullMethod;
                if (method.IsGenericMethodDefinition)
                    method = method.MakeGenericMethod(call.Method.GetGenericArguments());
                return Expression.Call(method, arguments);
            }                            
        }        
    }
}
