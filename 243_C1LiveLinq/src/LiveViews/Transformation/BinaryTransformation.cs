/*
 * Wraps a two-argument result selector (outer, inner) so a live view can compute, recompute and
 * update result rows. The constructor extends the expression's types, then resolves it into
 * property bindings whose source lambdas take both arguments, and each binding records which
 * argument it reads. Result rows keep the outer and inner items in ArgItem1 and ArgItem2, which
 * Retransform reads back to rerun the selector. Inverse delegates and reference-preservation flags
 * are computed on first use and cached in fields, and MemberwiseClone copies those cached values
 * into clones.
 */
using System;
using System.Linq.Expressions;
using C1.LiveLinq.Diagnostics;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.LiveViews.Transformation
{
    internal class BinaryTransformation<TOuter, TInner, TResult> : Transformation<TResult>, IBinaryTransformation<TOuter, TInner, TResult>, IBinaryTransformation<TResult>
    {
        public Function<TOuter, TInner, TResult> Function { get; private set; }

        protected override LambdaExpression GetFunction()
        {
            return Function.Expression;
        }

        public Func<TOuter, TInner, TResult> AsDelegate()
        {
            return Function.AsDelegate();
        }

        /// <summary>
        /// Keeps the selector as passed in, before type extension, because the error message in
        /// Transform quotes it.
        /// </summary>
        private Function<TOuter, TInner, TResult> _originalFunction;

        /// <summary>
        /// Relies on ArgItem1 holding the outer item; any other value makes the cast throw.
        /// </summary>
        protected TOuter GetOuterItem(ViewRow<TResult> resultRow)
        {
            return (TOuter)resultRow.ArgItem1;
        }

        protected TInner GetInnerItem(ViewRow<TResult> resultRow)
        {
            return (TInner)resultRow.ArgItem2;
        }

        public BinaryTransformation(Function<TOuter, TInner, TResult> function, IViewResultInfo outerInfo, IViewResultInfo innerInfo)
        {
            _originalFunction = function;
            // The lambda reassigns the captured function parameter, so the assignment to Function
            // below stores the extended selector.
            SecurityExtensions.WithMemberAccessCheck(() =>
            {
                LambdaExpression newFunctionExpression = ViewItemEnhancement.ExtendTypes(function.Expression);
                // A new Function is built only when ExtendTypes returned a different tree;
                // otherwise the passed instance is kept.
                if (!ReferenceEquals(newFunctionExpression, function.Expression))
                    function = new Function<TOuter, TInner, TResult>(newFunctionExpression);
                // Bindings are resolved from the extended expression, not the original one.
                _bindings = new Resolver().Resolve(function.Expression);
            });
            this.Function = function;
            _ = _bindings;
            // Source infos are kept for GetSourceInfo and for clones with another selector; the
            // shared second-parameter instance passes null for both.
            _outerInfo = outerInfo;
            _innerInfo = innerInfo;
        }

        public TResult Transform(TOuter outer, TInner inner)
        {
            try
            {
                // Any exception from the selector is rethrown as an InvalidOperationException that
                // quotes the original selector and keeps the thrown exception as its inner
                // exception.
                return Function.Invoke(outer, inner);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException(EMCommon.Exception_InResultSelectorWithBody.InvariantFormat(_originalFunction), ex);
            }
        }

        /// <summary>
        /// Outer edits use the outer reference-preservation flag; ordinal and isModification pass
        /// through unchanged.
        /// </summary>
        public bool UpdateRowAfterOuterEdit(ViewRow<TResult> row, int ordinal, bool isModification)
        {
            return UpdateRow(row, PreservesRefToOuterArg, ordinal, isModification);
        }

        public bool UpdateRowAfterInnerEdit(ViewRow<TResult> row, int ordinal, bool isModification)
        {
            return UpdateRow(row, PreservesRefToInnerArg, ordinal, isModification);
        }

        /// <summary>
        /// Goes through Transform, so a failing selector gets the same exception wrapping.
        /// </summary>
        public override TResult Retransform(ViewRow<TResult> row)
        {
            return Transform(GetOuterItem(row), GetInnerItem(row));
        }

        #region Inversion support
        public Func<TResult, TOuter> InversedOuterFunc
        {
            get
            {
                // The inited flag, not a null check, guards the work: a selector that can't be
                // inverted leaves the delegate null, and the flag stops InvertParameter1 from
                // running again on each access.
                if (!_inversedOuterFuncInited)
                {
                    var reverseSourceFunction = Function.InvertParameter1();
                    if (reverseSourceFunction != null)
                        _inversedOuterFunc = reverseSourceFunction.AsDelegate();
                    _inversedOuterFuncInited = true;
                }
                return _inversedOuterFunc;
            }
        }

        public Func<TResult, TInner> InversedInnerFunc
        {
            get
            {
                // Same lazy scheme as the outer inverse, using the second parameter; the result
                // may be null.
                if (!_inversedInnerFuncInited)
                {
                    var reverseSourceFunction = Function.InvertParameter2();
                    if (reverseSourceFunction != null)
                        _inversedInnerFunc = reverseSourceFunction.AsDelegate();
                    _inversedInnerFuncInited = true;
                }
                return _inversedInnerFunc;
            }
        }
        #endregion

        public new BinaryTransformation<TOuter, TInner, TResult> Clone()
        {
            // The copy is shallow, so the clone shares Function, the bindings and any cached
            // inverses and flags; only Owner is reset to null.
            var clone = this.MemberwiseClone() as BinaryTransformation<TOuter, TInner, TResult>;
            clone.Owner = null;
            return clone;
        }

        public BinaryTransformation<TOuter, TInner, TResult2> Clone<TResult2>(Function<TOuter, TInner, TResult2> function)
        {
            // Only the two source infos carry over; the constructor resolves bindings and caches
            // afresh for the new selector.
            return new BinaryTransformation<TOuter, TInner, TResult2>(function, _outerInfo, _innerInfo);
        }

        protected bool DependsOnOnlyOuter(PropertyBinding pb)
        {
            // The cast requires pb to be a BinaryPropertyBinding; any other PropertyBinding throws
            // InvalidCastException.
            return ((BinaryPropertyBinding)pb).DependsOnlyOnOuter;
        }

        protected bool DependsOnOnlyInner(PropertyBinding pb)
        {
            return ((BinaryPropertyBinding)pb).DependsOnlyOnInner;
        }

        protected override IViewResultInfo GetSourceInfo(int paramOrdinal)
        {
            // 0 is the outer side and 1 the inner, matching DependParamOrdinal; any other ordinal,
            // including -1 for mixed dependence, gets null.
            switch (paramOrdinal)
            {
                case 0: return _outerInfo;
                case 1: return _innerInfo;
                default: return null;
            }
        }


        internal readonly IViewResultInfo _outerInfo;
        internal readonly IViewResultInfo _innerInfo;

        private class Resolver : PropertyBindingResolver<TOuter, TInner>
        {
            protected override PropertyBinding CreateBinding(LambdaExpression targetFunction, LambdaExpression sourceFunction, PropertyPath sourceProperty)
            {
                sourceFunction = PrepareSourceFunc(targetFunction, sourceFunction);
                // BinaryPropertyBinding<> is the nested generic, so it is closed over the
                // enclosing class's three type parameters plus TValue: the source lambda's two
                // parameter types, the target's parameter type and the target body's type.
                return ReflectionExtensions.CreateInstance<BinaryPropertyBinding>(
                         typeof(BinaryPropertyBinding<>).MakeGenericType(
                                sourceFunction.Parameters[0].Type
                              , sourceFunction.Parameters[1].Type
                              , targetFunction.Parameters[0].Type
                              , targetFunction.Body.Type)
                         , targetFunction
                         , sourceFunction
                         , sourceProperty);
            }

            protected override LambdaExpression CreateIdentitySourceFunction(int paramOrdinal)
            {
                // The identity lambdas return the outer or the inner argument; other ordinals get
                // null.
                if (paramOrdinal == 0) return IdentityFunction<TOuter, TInner>.Lambda1;
                if (paramOrdinal == 1) return IdentityFunction<TOuter, TInner>.Lambda2;
                return null;
            }
        };

        #region Nested type: BinaryPropertyBinding

        /// <summary>
        /// Pairs a target accessor on the result with a source lambda over (outer, inner) that
        /// yields the same value.
        /// </summary>
        internal class BinaryPropertyBinding<TValue> : BinaryPropertyBinding
        {
            readonly Function<TResult, TValue> _targetFunc;
            readonly Function<TOuter, TInner, TValue> _sourceFunction;

            public override LambdaExpression TargetFunction
            {
                get { return _targetFunc.Expression; }
            }

            public override LambdaExpression SourceFunction
            {
                get { return _sourceFunction.Expression; }
            }

            /// <summary>
            /// Each `as` cast yields null unless the lambda has exactly the Func&lt;TResult,
            /// TValue&gt; or Func&lt;TOuter, TInner, TValue&gt; type.
            /// </summary>
            public BinaryPropertyBinding(LambdaExpression targetFunc, LambdaExpression sourceFunction, PropertyPath sourceProperty)
                : this(Lambda.ToFunc<TResult, TValue>(targetFunc as Expression<Func<TResult, TValue>>), Lambda.ToFunc<TOuter, TInner, TValue>(sourceFunction as Expression<Func<TOuter, TInner, TValue>>), sourceProperty)
            {
            }

            public BinaryPropertyBinding(Function<TResult, TValue> targetFunc, Function<TOuter, TInner, TValue> sourceFunction, PropertyPath sourceProperty)
            {
                this._sourceFunction = sourceFunction;
                // Dependence is found by searching the body for each parameter; for (o, i) =>
                // o.Name only DependsOnOuter becomes true.
                DependsOnOuter = _sourceFunction.Body.Contains(_sourceFunction.Parameter1);
                DependsOnInner = _sourceFunction.Body.Contains(_sourceFunction.Parameter2);
                // An explicit source property wins; otherwise a path is derived only when the body
                // reads exactly one argument, so mixed or constant bodies leave SourceProperty
                // unset.
                if (sourceProperty != null)
                    SourceProperty = sourceProperty;
                else if (DependsOnOuter && !DependsOnInner)
                    SourceProperty = PropertyPath.From(_sourceFunction.Body, _sourceFunction.Parameter1);
                else if (DependsOnInner && !DependsOnOuter)
                    SourceProperty = PropertyPath.From(_sourceFunction.Body, _sourceFunction.Parameter2);
                _targetFunc = targetFunc;
            }

            public override bool DoesTargetReturnSourceItem(bool allowConversion)
            {
                // If the body reads outer, only returning outer counts, even when inner is also
                // read; inner is checked only for bodies that don't read outer.
                if (DependsOnOuter)
                    return _sourceFunction.ReturnsParameter1(allowConversion);
                return DependsOnInner && _sourceFunction.ReturnsParameter2(allowConversion);
            }

            public override object InvokeSourceFunction(ViewRow arg)
            {
                var outer = (TOuter)arg.ArgItem1;
                var inner = (TInner)arg.ArgItem2;
                return _sourceFunction.Invoke(outer, inner);
            }
        }

        #endregion

        #region IUpdateableTransformation implementation...

        /// <summary>
        /// Indicates whether the target of this transformation returns
        /// same plainl reference as the transformations' source.
        /// </summary>
        public bool PreservesRefToOuterArg
        {
            get
            {
                // Computed once through DoesResultPreserveArgRef with ordinal 0 and then cached;
                // the setter can preset or override the cached value.
                if (!_preservesRefToOuterArg.HasValue)
                    _preservesRefToOuterArg = DoesResultPreserveArgRef(0);
                return _preservesRefToOuterArg.Value;
            }
            set {
                _preservesRefToOuterArg = value;
            }
        }

        /// <summary>
        /// Indicates whether the target of this transformation returns
        /// same plainl reference as the transformations' source.
        /// </summary>
        public bool PreservesRefToInnerArg
        {
            get
            {
                // Same caching as the outer flag, using ordinal 1.
                if (!_preservesRefToInnerArg.HasValue)
                    _preservesRefToInnerArg = DoesResultPreserveArgRef(1);
                return _preservesRefToInnerArg.Value;
            }
            set => _preservesRefToInnerArg = value;
        }

        public override bool IsResultPreservesArgRef
        {
            // Because || short-circuits, the inner flag is computed only when the outer flag is
            // false.
            get { return PreservesRefToOuterArg || PreservesRefToInnerArg; }
        }



        /// <summary>
        /// Creates an array or source property objects (<see cref="UpdaterProperty"/>) 
        /// linked to corresponding transformation properties (<see cref="UpdaterPropertyAttribute"/>).
        /// </summary>
        /// <param name="targetProperties">Target properties.</param>
        public UpdaterProperty[] CreateSourceProperties(UpdaterProperty[] targetProperties, UpdateSide updateSide)
        {
            // Maps the edited side to a parameter ordinal (outer 0, inner 1, else -1); the
            // predicate accepts only that ordinal.
            int updatableParam;
            switch (updateSide)
            {
                case UpdateSide.Outer: updatableParam = 0; break;
                case UpdateSide.Inner: updatableParam = 1; break;
                default: updatableParam = -1; break;
            }
            IsUpdateTargetDelegate isUpdateTarget = po => po == updatableParam;
            return CreateSourceProperties(targetProperties, isUpdateTarget);
        }

        public void InitUpdaterProperties(IUpdaterPropertyInitializer baseInitializer, UpdateSide updateSide, UpdaterProperty[] properties)
        {
            // Source properties are derived and passed to the base initializer first, and the
            // target properties are initialized afterward.
            var sourceProps = this.CreateSourceProperties(properties, updateSide);
            baseInitializer.Init(sourceProps);
            InitUpdaterProperties(properties);
        }
        #endregion

        #region Private variables...

        /// <summary>
        /// A null delegate with its flag set means the parameter can't be inverted.
        /// </summary>
        Func<TResult, TOuter> _inversedOuterFunc;
        bool _inversedOuterFuncInited;
        Func<TResult, TInner> _inversedInnerFunc;
        bool _inversedInnerFuncInited;

        /// <summary>
        /// Null means not computed yet; filled by the getters or set directly through the setters.
        /// </summary>
        bool? _preservesRefToOuterArg;
        bool? _preservesRefToInnerArg;
        #endregion

    }
}
