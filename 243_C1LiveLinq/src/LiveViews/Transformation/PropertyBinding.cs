/*
 * Bases for expression bindings: a source lambda with an optional source property path, and a
 * target lambda on the result whose property path is resolved lazily. ToString renders a binding
 * as "Target = source" for diagnostics.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.LiveViews.Transformation
{
    internal abstract class ExpressionBinding
    {
        public abstract LambdaExpression SourceFunction { get; }

        public PropertyPath SourceProperty { get; protected set; }

        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            BuildString(result);
            return result.ToString();
        }

        protected virtual void BuildString(StringBuilder builder)
        {
            if (SourceProperty != null)
            {
                builder.Append(SourceProperty);
            }
            else
            {
                builder.Append("(");
                // When the body is one of the lambda's own parameters, an identity such as x => x,
                // it prints "(.)"; any other body prints the whole lambda in parentheses.
                if (SourceFunction.Parameters.Contains(SourceFunction.Body as ParameterExpression))
                    builder.Append('.');
                else
                    builder.Append(SourceFunction);
                builder.Append(")");
            }
        }

        public int? UserPropertyOrdinal { get; set; }
    }

    internal abstract class PropertyBinding : ExpressionBinding
    {
        public abstract LambdaExpression TargetFunction { get; }

        private PropertyPath _targetProperty;

        public PropertyPath TargetProperty
        {
            get
            {
                if (_targetProperty == null)
                {
                    // The path is cached only after a successful lookup; a failed lookup leaves
                    // the field null and throws, so each later access retries and throws again.
                    _targetProperty = PropertyPath.From(TargetFunction.Body, TargetFunction.Parameters[0]);
                    if (_targetProperty == null)
                    {
                        // The message names the first member access found in the expanded target
                        // with its declaring type; if there is none, the whole target lambda is
                        // quoted.
                        MemberExpression mex = TargetFunction.Expand().OfType<MemberExpression>().FirstOrDefault();
                        throw new MemberAccessException(mex != null && mex.Member.DeclaringType != null 
                            ? EMLiveViews.Meta_MemberInTypeIsNotAccessble.InvariantFormat(mex.Member.Name, mex.Member.DeclaringType.FullName)
                            : EMLiveViews.Meta_MemberIsNotAccessble.InvariantFormat(TargetFunction));
                    }
                }
                return _targetProperty;
            }
        }

        public abstract int DependParamOrdinal { get; }
        public abstract bool DoesTargetReturnSourceItem(bool allowConversion);

        protected override void BuildString(StringBuilder builder)
        {
            builder.Append(TargetProperty.Name).Append(" = ");
            base.BuildString(builder);
        }

        /// <summary>
        /// Same check as DoesTargetReturnSourceItem, with conversions allowed.
        /// </summary>
        public bool DoesTargetPropertyReturnSourceItem()
        {
            return DoesTargetReturnSourceItem(true);
        }

        public abstract object InvokeSourceFunction(ViewRow arg);
    }
}
