/*
 * Wraps a one-argument selector used by live views. It optionally rewrites the lambda through
 * ViewItemEnhancement.ExtendTypes, resolves its property bindings, and evaluates it, reporting
 * errors against the selector as given. The inverse function and the reference-preservation result
 * are computed on first use and cached. The nested Resolver builds a UnaryPropertyBinding per
 * binding, which evaluates its source function on a row. ResultBinding just exposes a lambda as a
 * binding's source function.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews.SelectMany;

namespace C1.LiveLinq.LiveViews.Transformation
{
	// used to extend types of closures in Select methods
	internal sealed class UnaryTransformation<TSource, TResult> : Transformation<TResult>, IUnaryTransformation
	{
		/// <summary>
		/// Kept as passed in, before any type extension; used for the error message in Transform.
		/// </summary>
		private Function<TSource, TResult> _originalFunction;
		private readonly IViewResultInfo _sourceInfo;

		/// <summary>
		/// A separate flag lets a null inverse be cached as well, so Invert runs at most once per
		/// instance.
		/// </summary>
		private bool _invertedFuncComputed;
		private Func<TResult, TSource> _invertedFunc;

        /// <summary>
        /// Null until IsResultPreservesArgRef first computes it.
        /// </summary>
        private bool? _isResultPreservesArgRef;

		public Function<TSource, TResult> Function { get; private set; }

		protected sealed override LambdaExpression GetFunction()
		{
			return Function.Expression;
		}

		public Func<TSource, TResult> AsDelegate()
		{
			return Function.AsDelegate();
		}

		Type IUnaryTransformation.ResultType
		{
			get { return typeof(TResult); }
		}

		protected sealed override IViewResultInfo GetSourceInfo(int paramOrdinal)
		{
			return _sourceInfo;
		}

		public UnaryTransformation(Function<TSource, TResult> function, IViewResultInfo sourceInfo, bool enhanceTypes = true)
		{
			_originalFunction = function;

			SecurityExtensions.WithMemberAccessCheck(() =>
			{
				// The extended expression replaces the function only when ExtendTypes returns a
				// different expression; bindings are resolved from whichever function is kept.
				if (enhanceTypes)
				{
					var expr = LiveViews.ViewItemEnhancement.ExtendTypes(function.Expression);
                    if (expr != function.Expression)
						function = new Function<TSource, TResult>(expr);
				}

				_bindings = new Resolver().Resolve(function.Expression);
			});

			Function = function;
			_sourceInfo = sourceInfo;
		}

		public TResult Transform(TSource source)
		{
			// Any exception from the selector is rethrown as InvalidOperationException naming the
			// original function, with the caught exception as inner exception.
			try
			{
				return Function.Invoke(source);
			}
			catch (Exception e)
			{
				throw new InvalidOperationException(StringExtensions.InvariantFormat(EMCommon.Exception_InResultSelectorWithBody, _originalFunction), e);
			}
		}

		public Func<TResult, TSource> InvertedFunc
		{
			get
			{
				if (!_invertedFuncComputed)
				{
					_invertedFunc = (Func<TResult, TSource>)(Lambda<Func<TResult, TSource>>)Function.Invert();
					_invertedFuncComputed = true;
				}

				return _invertedFunc;
			}
		}

		public bool UpdateRow(ViewRow<TResult> row, int ordinal, bool isModification)
		{
			return UpdateRow(row, IsResultPreservesArgRef, ordinal, isModification);
		}

		public override TResult Retransform(ViewRow<TResult> row)
		{
			// The row must be a UnaryRow of these types; otherwise the cast throws
			// InvalidCastException.
			var urow = (UnaryRow<TSource, TResult>)row;
			return Transform(urow.SourceItem);
		}

		public UnaryTransformation<TSource, TResult> Clone()
		{
			// MemberwiseClone shares the function, source info and cached values with the
			// original; Owner is cleared so the copy is not bound to the original's view.
			var res = (UnaryTransformation<TSource, TResult>)MemberwiseClone();
			res.Owner = null;
			return res;
		}

		public UnaryTransformation<TSource, TResult2> Clone<TResult2>(Function<TSource, TResult2> func, bool enhanceTypes = true)
		{
			// Builds a new instance for another result type: type extension and binding resolution
			// run again, and only the source info is carried over.
			return new UnaryTransformation<TSource, TResult2>(func, _sourceInfo, enhanceTypes);
		}

		public bool IsIdentityTransformation
		{
			get { return Function.IsIdentityFunction(); }
		}

		public override string ToString()
		{
			return Function.ToString();
		}

        public override bool IsResultPreservesArgRef
        {
            get
            {
                return _isResultPreservesArgRef ?? (_isResultPreservesArgRef = DoesResultPreserveArgRef(0)).Value;
            }
        }

		public UpdaterProperty[] CreateSourceProperties(UpdaterProperty[] targetProperties)
		{
			return CreateSourceProperties(targetProperties, x => true);
		}

		public void InitUpdaterProperties(IUpdaterPropertyInitializer baseUpdaterFactory, UpdaterProperty[] properties)
		{
			// Source properties are derived from the targets and given to the base factory before
			// this transformation's own properties are initialized.
			var srcProps = CreateSourceProperties(properties);
			baseUpdaterFactory.Init(srcProps);
			InitUpdaterProperties(properties);
		}

        internal sealed class Resolver : PropertyBindingResolver<TSource, TSource>
        {
            protected override PropertyBinding CreateBinding(LambdaExpression targetFunction, LambdaExpression sourceFunction, PropertyPath sourceProperty)
            {
                // The binding is closed over the source parameter type as TSource, the target
                // parameter type as TResult and the target body type as TValue, then created by
                // reflection through the lambda-taking constructor.
                sourceFunction = PrepareSourceFunc(targetFunction, sourceFunction);
                var resType = typeof(UnaryTransformation<,>.UnaryPropertyBinding<>).MakeGenericType(sourceFunction.Parameters[0].Type, targetFunction.Parameters[0].Type, targetFunction.Body.Type);
                return ReflectionExtensions.CreateInstance<PropertyBinding>(resType, targetFunction, sourceFunction, sourceProperty);
            }

            protected override LambdaExpression CreateIdentitySourceFunction(int paramOrdinal)
            {
                return IdentityFunction<TSource>.Lambda;
            }
        }

        internal sealed class UnaryPropertyBinding<TValue> : PropertyBinding
        {
            private readonly Function<TSource, TValue> _sourceFunction;
            private readonly Function<TResult, TValue> _targetFunction;

            public override LambdaExpression SourceFunction
            {
                get
                {
                    return _sourceFunction.Expression;
                }
            }

            public override int DependParamOrdinal
            {
                get
                {
                    // Always 0, because a unary source function has a single parameter.
                    return 0;
                }
            }

            public override LambdaExpression TargetFunction
            {
                get
                {
                    return _targetFunction.Expression;
                }
            }

            public UnaryPropertyBinding(Function<TResult, TValue> targetFunc, Function<TSource, TValue> sourceFunction, PropertyPath sourceProperty)
            {
                _sourceFunction = sourceFunction;
                // Without an explicit path, one is derived from the source function's body and
                // parameter.
                SourceProperty = sourceProperty ?? PropertyPath.From(sourceFunction.Body, sourceFunction.Parameter);
                _targetFunction = targetFunc;
            }

            public UnaryPropertyBinding(LambdaExpression targetFunc, LambdaExpression sourceFunction, PropertyPath sourceProperty)
                : this(
                    Lambda.ToFunc((Expression<Func<TResult, TValue>>)targetFunc),
                    Lambda.ToFunc((Expression<Func<TSource, TValue>>)sourceFunction),
                    sourceProperty)
            {
            }

            public override bool DoesTargetReturnSourceItem(bool allowConversion)
            {
                return _sourceFunction.IsIdentityFunction(allowConversion);
            }

            public override object InvokeSourceFunction(ViewRow arg)
            {
                // A UnaryRow supplies its source item directly, without exception wrapping. Other
                // rows supply the expansion source's ValueInternal, or else ArgItem1, cast to
                // TSource. Any failure there, including a bad cast, becomes a
                // TargetInvocationException naming the source function.
                var urow = arg as UnaryRow<TSource, TResult>;
                if (urow != null)
                    return _sourceFunction.Invoke(urow.SourceItem);
                var erow = arg as IExpansionResultRow;
                object arg2 = erow == null ? arg.ArgItem1 : erow.Source.ValueInternal;
                try
                {
                    return _sourceFunction.Invoke((TSource)arg2);
                }
                catch (Exception e)
                {
                    throw new TargetInvocationException(StringExtensions.InvariantFormat(EMCommon.Exception_InResultSelectorWithBody, _sourceFunction.Expression), e);
                }
            }
        }
    }

	/// <summary>
	/// Binding whose source function is a fixed lambda.
	/// </summary>
	internal class ResultBinding : ExpressionBinding
	{
		private LambdaExpression _expression;

		public ResultBinding(LambdaExpression expression)
		{
			_expression = expression;
		}

		public override LambdaExpression SourceFunction
		{
			get { return _expression; }
		}
	}
}
