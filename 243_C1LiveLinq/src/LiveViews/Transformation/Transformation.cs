/*
 * Analyzes a view's one- or two-parameter lambda to learn how each property of the result is
 * derived from the arguments, then uses that analysis to keep view rows current and to describe
 * their properties. The nested resolver walks the lambda body. A bare member path read from a
 * parameter becomes a PropertyChain. Constructor and member-init expressions are descended while a
 * stack of target members is kept, and each leaf is recorded as a PropertyBinding in a
 * PropertyBindingMap. With bindings in place, UpdateRow first tries to copy recomputed values into
 * the existing item, and calls Retransform and replaces the item only when that fails. The same
 * map answers which source properties can be written back, whether results keep references to
 * arguments, and which property descriptors an item exposes and in what order; chains and
 * pass-through bindings are delegated to the source's IViewResultInfo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using C1.LiveLinq;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.LiveViews.Transformation
{
    /// <summary>
    /// Base for transformations that produce TResult items; a null _bindings means the function
    /// could not be resolved, and most queries then fall back to null, false or empty answers.
    /// </summary>
    [DebuggerDisplay("{Function}")]
    internal abstract class Transformation<TResult> : IViewResultInfo, IArgRefPreservation
    {
        /// <summary>
        /// Gates every Trace.WriteLineIf call below; it is read once per closed generic type.
        /// </summary>
        private static readonly bool Tracing = Trace.IsEnabledFor(typeof(Transformation<>));
        
        /// <summary>
        /// Recomputes the item for a row from scratch; UpdateRow uses it only when the row cannot
        /// be maintained through its bindings.
        /// </summary>
        public abstract TResult Retransform(ViewRow<TResult> row);

        public abstract bool IsResultPreservesArgRef { get; }


        /// <summary>
        /// The bool returned by each visit means the visited expression could be fully described by
        /// bindings, so any false aborts resolution. Subclasses supply how bindings and identity
        /// source functions are built.
        /// </summary>
        internal abstract class PropertyBindingResolver<TParam1, TParam2> : ExpressionVisitor<bool>
        {

            /// <summary>
            /// Members from the result root down to the member being visited; VisitNew and
            /// VisitBindings push and pop in try/finally so the stack stays balanced on early
            /// returns.
            /// </summary>
            private readonly LinkedList<MemberInfo> _returnPath = new LinkedList<MemberInfo>();
            /// <summary>
            /// Source property remembered per source function, compared structurally with
            /// parameters matched by position, so lambdas differing only in parameter names share
            /// an entry; Resolve does not clear it.
            /// </summary>
            private readonly Dictionary<LambdaExpression, PropertyPath> _sourceProperties =
                new Dictionary<LambdaExpression, PropertyPath>(new ExpressionEqualityComparer(ExpressionComparisonOptions.ParametersByIndex));

            public IPropertyProvider Param1PropertiesProvider { get; set; }
            public IPropertyProvider Param2PropertiesProvider { get; set; }

            private ParameterExpression _param1;
            private ParameterExpression _param2;
            private PropertyBindingMap _bindings;

            /// <summary>
            /// Returns the map when the whole body could be bound, otherwise null. For example, x
            /// =&gt; new { P = x } reaches VisitParameter with the path [P] and yields one identity
            /// binding for P.
            /// </summary>
            public PropertyBindingMap Resolve(LambdaExpression function)
            {
                _param1 = function.Parameters[0];
                // A null second parameter later selects the one-parameter identity lambda and
                // one-parameter source functions.
                _param2 = function.Parameters.Count == 2 ? function.Parameters[1] : null;
                _bindings = new PropertyBindingMap();
                try
                {

                    // The chain check runs first so a plain member path short-circuits; stripping
                    // the outer conversion lets a cast around a new or member-init still be
                    // visited.
                    var idenBind = ReadPropertyChain(function) || Visit(function.Body.StripConversion());
                    return idenBind ? _bindings : null;
                }
                finally
                {
                    // The finished map stays with the caller; clearing the field and the path
                    // leaves the resolver ready for another call.
                    _bindings = null;
                    _returnPath.Clear();
                }
            }

            /// <summary>
            /// Only the first binding seen for a given source function records its source property,
            /// so later duplicates keep the earlier path.
            /// </summary>
            private void AddBinding(PropertyBinding binding)
            {
                _bindings.Add(binding);
                if (binding.SourceProperty != null)
                {
                    var key = binding.SourceFunction.RemoveResultConversion();
                    PropertyPath existing;
                    if (!_sourceProperties.TryGetValue(key, out existing))
                        _sourceProperties.Add(key, binding.SourceProperty);
                }
            }

            /// <summary>
            /// When no entry exists, prop stays null and the binding is created without a source
            /// property.
            /// </summary>
            protected PropertyBinding CreateBinding(LambdaExpression targetFunc, LambdaExpression sourceFunc)
            {
                PropertyPath prop;
                _sourceProperties.TryGetValue(sourceFunc.RemoveResultConversion(), out prop);
                return CreateBinding(targetFunc, sourceFunc, prop);
            }

            protected abstract PropertyBinding CreateBinding(LambdaExpression targetFunction, LambdaExpression sourceFunc, PropertyPath sourceProperty);
            protected abstract LambdaExpression CreateIdentitySourceFunction(int paramOrdinal);

            /// <summary>
            /// Helper for subclasses: retypes the source function so that it returns the type of
            /// the target function's body.
            /// </summary>
            protected static LambdaExpression PrepareSourceFunc(LambdaExpression targetFunc, LambdaExpression sourceFunction)
            {
                return sourceFunction.MakeReturnType(targetFunc.Body.Type);
            }

            private bool ReadPropertyChain(LambdaExpression function)
            {
                ParameterExpression paramX;
                // A null path means the body is not a readable member path from a parameter, so
                // resolution continues with the visitor.
                var path = PropertyPath.From(function.Body, true, out paramX);
                if (path == null)
                    return false;
                
                // Any root other than the first parameter is taken as ordinal 1.
                var bindParamOrdinal = (paramX == _param1) ? 0 : 1;
                _bindings.PropertyChain = new PropertyChain(bindParamOrdinal, path);
                return true;
            }

            /// <summary>
            /// Fallback for expressions without a specific visit: the whole subexpression, wrapped
            /// as a lambda over the original parameters, becomes the source of the member at the
            /// current path. At the root the path is empty, so such a body fails resolution.
            /// </summary>
            protected override bool DefaultVisit(Expression exp)
            {
                var returnPathFunc = GetReturnPathFunction();
                if (returnPathFunc == null)
                    return false;

                var identFunc = _param2 == null
                                            ? Lambda.Function(exp, _param1)
                                            : Lambda.Function(exp, _param1, _param2);

                AddBinding(CreateBinding(returnPathFunc, identFunc));
                return true;
            }

            /// <summary>
            /// The result type goes through the generic overload; every other type uses the
            /// Type-based lookup.
            /// </summary>
            private static PropertyDescriptorCollection GetProperties(Type type)
            {
                return type == typeof (TResult) ? TypeInfo.GetProperties<TResult>() : TypeInfo.GetProperties(type);
            }

            protected override bool VisitParameter(ParameterExpression exp)
            {
                // A parameter of a nested lambda is not one of the function's own parameters and
                // cannot be bound.
                if (exp != _param1 && exp != _param2)
                    return false;
                var returnPathFunc = GetReturnPathFunction();
                if (returnPathFunc == null)
                    return false;
                // With two parameters, any parameter that is not the first must be the second, so
                // it gets Lambda2.
                var identFunc = (_param2 != null) 
                                        ? (exp != _param1) 
                                            ? IdentityFunction<TParam1, TParam2>.Lambda2
                                            : IdentityFunction<TParam1, TParam2>.Lambda1
                                        : IdentityFunction<TParam1>.Lambda;
                AddBinding(CreateBinding(returnPathFunc, identFunc));
                return true;
            }

            /// <summary>
            /// Builds x =&gt; x.M1.M2... from the current path, with x typed as the first member's
            /// declaring type. When a member is declared on a type the current body is not
            /// assignable to, a Convert is inserted; for example, a path [P, Q] where Q is declared
            /// on a subtype of P's type gives x =&gt; ((Subtype)x.P).Q.
            /// </summary>
            private LambdaExpression GetReturnPathFunction()
            {
                if (_returnPath.Count == 0)
                    return null;
                var param = Expression.Parameter(_returnPath.First.Value.DeclaringType, "x");
                var body = (Expression)param;
                foreach (var mInfo in _returnPath)
                {
                    if (!mInfo.DeclaringType.IsAssignableFrom(body.Type))
                        body = Expression.Convert(body, mInfo.DeclaringType);
                    body = Expression.MakeMemberAccess(body, mInfo.Normalize());
                }
                return Expression.Lambda(body, param);
            }

            protected override bool VisitNew(NewExpression nex)
            {
                // Without member information, constructor arguments cannot be paired with target
                // properties.
                if (nex.Members == null)
                    return false;
                for (int i = 0; i < nex.Members.Count; i++)
                {
                    // Arguments[i] initializes Members[i], so each argument is visited with its
                    // member pushed; the first argument that cannot be bound stops the loop.
                    _returnPath.AddLast(nex.Members[i]);
                    try
                    {
                        if (!Visit(nex.Arguments[i].StripConversion()))
                            return false;
                    }
                    finally
                    {
                        _returnPath.RemoveLast();
                    }
                }
                return true;
            }

            /// <summary>
            /// With a single parameter, a direct containment check is enough; with two, the
            /// expanded tree is searched for either parameter.
            /// </summary>
            private bool ContainsAtLeastOneOfParameters(Expression expression)
            {
                if (_param2 == null)
                    return expression.Contains(_param1);
            
                return expression.Expand().Any(x => x == _param1 || x == _param2);
            }

            protected override bool VisitMemberInit(MemberInitExpression exp)
            {
                // The non-short-circuit | makes the base visit run even when the bindings already
                // succeeded; either part succeeding counts as success.
                return VisitBindings(exp.Bindings, exp.NewExpression.Type) | base.VisitMemberInit(exp);
            }

            /// <summary>
            /// Collection initializers fail resolution. Nested initializers such as Prop = { A =
            /// ... } recurse with the member's value type. Plain assignments push the member and
            /// visit the assigned value.
            /// </summary>
            private bool VisitBindings(IEnumerable<MemberBinding> bindings, Type ownerType)
            {
                var props = GetProperties(ownerType);
                foreach (var b in bindings)
                {
                    if (b.BindingType == MemberBindingType.ListBinding)
                        return false;
                    if (b.BindingType == MemberBindingType.MemberBinding)
                    {
                        var mb = b as MemberMemberBinding;
                        if (VisitBindings(mb.Bindings, mb.Member.GetValueType()))
                            continue;
                        return false;
                    }
                    var ma = b as MemberAssignment;
                    _returnPath.AddLast(ma.Member);
                    try
                    {
                        if (!Visit(ma.Expression.StripConversion()))
                            return false;
                    }
                    finally
                    {
                        _returnPath.RemoveLast();
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Describes a result that is a member path read from one parameter; an empty Path means
        /// the result is the argument itself.
        /// </summary>
        internal class PropertyChain
        {
            internal readonly int ParamOrdinal;
            internal readonly PropertyPath Path;

            public PropertyChain(int paramOrdinal, PropertyPath path)
            {
                ParamOrdinal = paramOrdinal;
                Path = path;
            }
        }

        /// <summary>
        /// Bindings keyed by target property name, with an optional chain used instead of bindings.
        /// </summary>
        internal class PropertyBindingMap : Dictionary<string, PropertyBinding>
        {
            public void Add(PropertyBinding binding)
            {
                // The ordinal is taken before insertion, so bindings are numbered 0, 1, 2 in the
                // order they were added; this numbering later drives property ordering.
                binding.UserPropertyOrdinal = Count;
                this[binding.TargetProperty.Name] = binding;
            }
            public PropertyChain PropertyChain { get; set; }
            public bool IsPropertyChain
            {
                get { return PropertyChain != null; }
            }

            /// <summary>
            /// Returns the first binding whose target is a prefix of the requested path; for
            /// example, a binding for P answers a request for P.X.
            /// </summary>
            internal bool TryGetValue(PropertyPath targetProperty, out PropertyBinding binding)
            {
                binding = null;
                foreach (var b in Values)
                {
                    if (targetProperty.StartsWith(b.TargetProperty))
                    {
                        binding = b;
                        return true;
                    }
                }
                return false;
            }

            internal PropertyBinding TryFind(PropertyPath targetProperty)
            {
                PropertyBinding p;
                TryGetValue(targetProperty, out p);
                return p;
            }
        }

        /// <summary>
        /// Deduplicates source properties by path and parameter ordinal, so several target
        /// properties fed by the same source share one SourcePropertyInfo.
        /// </summary>
        private class SourcePropertyMap : Dictionary<SourcePropertyMap.PathAndParam, SourcePropertyInfo>
        {
            public struct PathAndParam
            {
                public PropertyPath Path;
                public int ParameterOrdinal;
                public bool Equals(PathAndParam other)
                {
                    return Equals(other.Path, Path) && other.ParameterOrdinal == ParameterOrdinal;
                }
                public override bool Equals(object obj)
                {
                    if (ReferenceEquals(null, obj)) return false;
                    if (obj.GetType() != typeof (PathAndParam)) return false;
                    return Equals((PathAndParam) obj);
                }
                public override int GetHashCode()
                {
                    // Combines the two fields; unchecked lets the multiplication wrap instead of
                    // throwing on overflow.
                    unchecked
                    {
                        return ((Path != null ? Path.GetHashCode() : 0)*397)
                               ^ ParameterOrdinal;
                    }
                }
            }

            public bool TryGetValue(int paramOrdinal, PropertyPath path, out SourcePropertyInfo property)
            {
                var key = new PathAndParam {ParameterOrdinal = paramOrdinal, Path = path};
                return TryGetValue(key, out property);
            }

            public void Add(int paramOrdinal, PropertyPath path, SourcePropertyInfo property)
            {
                var key = new PathAndParam { ParameterOrdinal = paramOrdinal, Path = path };
                Add(key, property);
            }
        }

        /// <summary>
        /// Null when the function could not be resolved; checked throughout before use.
        /// </summary>
        internal PropertyBindingMap _bindings;

        protected abstract IViewResultInfo GetSourceInfo(int paramOrdinal);

        /// <summary>
        /// Anonymous-type properties cannot be set, so TryMaintainRow never tries to update such
        /// items in place.
        /// </summary>
        private readonly bool _resultIsAnonymous = typeof (TResult).IsAnonymous();
        private ViewImpl<TResult> _owner;

        /// <summary>
        /// To suppress raising OnModified event. 
        /// We need it sometimes, for example if we are returning a table itself (t => t) and want to replace table with another.
        /// </summary>
        internal int _suppressRaiseModified;

        /// <summary>
        /// Throws if bindings are unresolved; callers in this class only reach it when bindings
        /// exist.
        /// </summary>
        internal IEnumerable<PropertyBinding> EnumerateBindings()
        {
            return _bindings.Values;
        }

        public ExpressionBinding GetBindingByTargetPropertyName(string propertyName)
        {
            // Linear search, but there should be never many bindings.
            return _bindings.Values.FirstOrDefault(p => p.TargetProperty.Name == propertyName);
        }

        /// <summary>
        /// For a chain, the request goes to the source with the chain path extended; for example, a
        /// chain A with target B asks the source for A.B. A null target means the whole result and
        /// yields a ResultBinding over the function.
        /// </summary>
        public ExpressionBinding GetBindingOf(PropertyPath targetProperty)
        {
            if (_bindings == null)
                return null;
            if (_bindings.IsPropertyChain)
            {
                var chainSource = GetSourceInfo(_bindings.PropertyChain.ParamOrdinal);
                if (chainSource == null)
                    return null;
                var path = _bindings.PropertyChain.Path;
                if (targetProperty != null)
                    path = path.AddLast(targetProperty);
                return chainSource.GetBindingOf(path);
            }
            return (targetProperty == null) 
                ? new ResultBinding(Function)
                : _bindings.TryFind(targetProperty);
        }

        public LambdaExpression Function
        {
            get { return GetFunction(); }
        }

        protected abstract LambdaExpression GetFunction();

        /// <summary>
        /// OnOwnerChanged is raised only when the owner actually changes.
        /// </summary>
        public ViewImpl<TResult> Owner
        {
            get { return _owner; }
            set
            {
                if (_owner == value)
                    return;
                _owner = value;
                OnOwnerChanged();
            }
        }

        protected virtual void OnOwnerChanged()
        {
        }

        /// <summary>
        /// Gets a value that determines whether the transformation
        /// can be maintained without reevaluating the transformation function. </summary>
        public bool AreBindingsResolved
        {
            get { return _bindings != null; }
        }


        /// <summary>
        /// Dereferences _bindings directly, so callers must first make sure bindings are resolved.
        /// </summary>
        public bool IsPropertyChain
        {
            get { return _bindings.IsPropertyChain; }
        }

        internal PropertyChain AsPropertyChain
        {
            get
            {
                return _bindings.PropertyChain;
            }
        }

        /// <summary>
        /// Tries to update the row item in place.
        /// </summary>
        /// <param name="stateIsChanged">Out: Indicates the state of item is changed and need to raise Modify change type.</param>
        /// <returns>Indicates the row item has been updated without meintaining.</returns>
        protected bool TryMaintainRow(ViewRow<TResult> row, int ordinal, out bool stateIsChanged)
        {
            // False tells UpdateRow to recompute the whole item instead of maintaining it in
            // place.
            stateIsChanged = false;
            var item = row.Item;
            if (typeof (TResult).IsValueType || _resultIsAnonymous || _bindings == null || item == null)
                return false;
            // Each binding is re-evaluated against the row and compared with the current property
            // value, and only differing values are written.
            foreach (var binding in _bindings.Values)
            {
                var newValue = binding.InvokeSourceFunction(row);
                var oldValue = binding.TargetProperty.AsProperty().GetValue(item);
                if (!Equals(newValue, oldValue))
                {
                    // A read-only target cannot take the new value, so maintenance stops here and
                    // the item is replaced instead.
                    if (binding.TargetProperty.IsReadOnly)
                        return false;
                    
                    stateIsChanged = true;
                    
                    Trace.WriteLineIf(Tracing, "New value for {0}: {1}", binding.TargetProperty.Name, newValue);
                    binding.TargetProperty.AsProperty().SetValue(item, newValue);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false only when recomputation produced the same argument item and the result
        /// holds no reference to the changed argument. The _isUpdating counter marks the row as
        /// updating for the duration and is restored in finally.
        /// </summary>
        protected bool UpdateRow(ViewRow<TResult> row, bool resultHasRefToChangedArg, int ordinal, bool isModification)
        {
            row._isUpdating++;
            try
            {
                Trace.WriteLineIf(Tracing, "Row maintenance: " + row);

                // Most probably it has been unpinned during its source was changing.
                if (row.IsUnpinning || (resultHasRefToChangedArg & isModification && _suppressRaiseModified == 0))
                    // If we return row argument as a whole, we should always raise Modify event
                    // even if we maintain row by its bindings. Because properties of the row argument
                    // itself may be changed (but not its sub properties).
                    Owner.OnChanged(row, RowChangeType.Modify, ordinal);

                bool stateIsChanged;
                // Chain results are never maintained property by property; they always go through
                // Retransform.
                if (_bindings != null && !IsPropertyChain && TryMaintainRow(row, ordinal, out stateIsChanged))
                {
                    // Modify is raised when a value was written, or when the result references the
                    // changed argument even though no value changed.
                    if (stateIsChanged | resultHasRefToChangedArg)
                        Owner.OnChanged(row, RowChangeType.Modify, ordinal);
                    Trace.WriteLineIf(Tracing, "Row has been maintained: " + row);
                    return true;
                }

                // Reached when bindings are missing, the result is a chain, or in-place
                // maintenance was not possible.
                var newItem = Retransform(row);

                // We return an argument item 
                if (!resultHasRefToChangedArg && row.ItemIs(newItem))
                    return false;

                Trace.WriteLineIf(Tracing, "Replacing item: {0} -> {1}", row.Item, newItem);
                Trace.IncrementIndent();
                var oldItem = row.Item;
                // The old item is kept so OnReplaced can report both values.
                row.Item = newItem; // No need to check type of the value, it's already reevaluated.
                Owner.OnReplaced(row, oldItem, ordinal);
                Trace.DecrementIndent();
                Trace.WriteLineIf(Tracing, "Row item has been reevaluated: " + row.Item);
                return true;
            }
            finally
            {
                row._isUpdating--;
            }
        }

        protected void InitUpdaterProperties(UpdaterProperty[] properties)
        {
            foreach (var p in properties)
            {
                // A property stays updatable when its source property can be updated or, having no
                // source, when it is stored in the view and its descriptor is writable; every
                // other property is made not updatable.
                if (!(p.SourceProperty != null ? p.SourceProperty.CanBeUpdated : p.IsViewStored && !p.Descriptor.IsReadOnly))
                    p.MakeNotUpdatable();
            }
        }

        protected delegate bool IsUpdateTargetDelegate(int sourcePropertyParamOrdinal);

        /// <summary>Unresolved updater properties don't have a SourceProperty</summary>
        protected UpdaterProperty[] CreateSourceProperties(UpdaterProperty[] targetProperties, IsUpdateTargetDelegate isUpdateTarget)
        {
            if (_bindings == null)
                return EmptyArray<UpdaterProperty>.Instance;
            if (_bindings.IsPropertyChain)
                return CreatePropertyChainSourceProperties(targetProperties, isUpdateTarget);
            return CreateBoundSourceProperties(targetProperties, isUpdateTarget);
        }

        /// <summary>
        /// Every target property maps onto the chain's path on the single chain parameter; for
        /// example, chain A.B with target C gives source A.B.C. The result is empty when that
        /// parameter cannot be written to.
        /// </summary>
        private UpdaterProperty[] CreatePropertyChainSourceProperties(UpdaterProperty[] targetProperties, IsUpdateTargetDelegate isUpdateTarget)
        {
            // As function (x, n) => x.a.b.C, we want to find ParameterExpression of the path chain, ignoring any possibly added parameters
            // in the function.
            var pexp = Function.Body.Expand(x => x.NodeType != ExpressionType.Lambda).OfType<ParameterExpression>().Single();
            var ordinal = Function.Parameters.IndexOf(pexp);
            // Check whether the chain parameter can be written to 
            if (!isUpdateTarget(ordinal))
                return EmptyArray<UpdaterProperty>.Instance;

            var sources = new UpdaterProperty[targetProperties.Length];
            for (var i = 0; i < targetProperties.Length; i++)
            {
                var prop = targetProperties[i];
                prop.SourceProperty = sources[i] = new UpdaterProperty(prop.Path.AddFirst(_bindings.PropertyChain.Path));
            }
            return sources;
        }

        /// <summary>
        /// Prefix match over the bindings; the out length tells how much of the target path the
        /// binding covers, and 0 when nothing matches.
        /// </summary>
        private PropertyBinding FindBinding(PropertyPath targetPropertyPath, out int targetPropertyLength)
        {
            foreach (var b in EnumerateBindings())
            {
                var tp = b.TargetProperty;
                if (targetPropertyPath.StartsWith(tp))
                {
                    targetPropertyLength = tp.Length;
                    return b;
                }
            }
            targetPropertyLength = 0;
            return null;
        }

        /// <summary>
        /// Links each target property to its binding and source, dedupes sources by dependency
        /// ordinal and path, and returns only the sources whose parameter can be written to.
        /// </summary>
        private UpdaterProperty[] CreateBoundSourceProperties(IEnumerable<UpdaterProperty> targetProperties, IsUpdateTargetDelegate isUpdateTarget)
        {
            var sources = new SourcePropertyMap();
            foreach (var targetProperty in targetProperties)
            {
                int targetPropLength;
                targetProperty.Binding = FindBinding(targetProperty.Path, out targetPropLength);
                if (targetProperty.Binding == null)
                {
                    // Check whether target Row will have this property simply because it has a sub property binded to it by some binding.
                    if (EnumerateBindings().Any(b => b.TargetProperty.StartsWith(targetProperty.Path)))
                        targetProperty.MakeNotViewStored();
                    continue;
                }
                var sourceProp = ResolveSourceProperty(targetProperty, targetPropLength);
                if (sourceProp != null)
                {
                    // Check whether the target parameter of source property is writeable
                    sourceProp.IsUpdateTarget = isUpdateTarget(sourceProp.ParameterOrdinal);

                    SourcePropertyInfo existingSource;
                    // Reusing the first instance makes every target that maps to the same source
                    // share one IsUpdateTarget flag and one Property.
                    if (sources.TryGetValue(targetProperty.Binding.DependParamOrdinal, sourceProp.Path, out existingSource))
                        sourceProp = existingSource;
                    else
                        sources.Add(targetProperty.Binding.DependParamOrdinal, sourceProp.Path, sourceProp);
                    targetProperty.SourceProperty = sourceProp.Property;
                }
                // Targets with no resolvable source or a read-only parameter cannot be written
                // back.
                if (sourceProp == null || !sourceProp.IsUpdateTarget)
                    targetProperty.MakeNotUpdatable();
            }
            return sources.Values.Where(p => p.IsUpdateTarget).Select(p => p.Property).ToArray();
        }

        /// <summary>
        /// Maps a target path to a source path. For a binding P sourced from A, target P.Q gives
        /// A.Q. For an identity binding P covering a length of 1, target P.Q gives Q. Any other
        /// case gives null.
        /// </summary>
        private static SourcePropertyInfo ResolveSourceProperty(UpdaterProperty targetProperty, int targetPropertyLength)
        {
            if (targetProperty.Binding == null)
                return null;

            PropertyPath sp = null;
            if (targetProperty.Binding.SourceProperty != null)
            {
                sp = targetProperty.Binding.SourceProperty;
                var descendantProp = targetProperty.Path.RemoveFirst(targetProperty.Binding.TargetProperty.Length);
                if (descendantProp.Length > 0)
                    sp = sp.AddLast(descendantProp);
            }
            else if (targetProperty.Binding.DoesTargetPropertyReturnSourceItem() &&
                        targetProperty.Path.Length != targetPropertyLength)
            {
                sp = targetProperty.Path.RemoveFirst(targetPropertyLength);
            }

            return (sp != null) 
                ? new SourcePropertyInfo(sp, targetProperty.Binding.DependParamOrdinal) 
                : null;
        }

        /// <summary>
        /// Forward search: a binding target below the property means the property contains that
        /// binding. Backward search: a property below a binding target asks the binding's source
        /// about the remaining path.
        /// </summary>
        public bool DoesResultPreserveArgRef(PropertyPath property)
        {
            if (_bindings == null)
                return false;
            if (_bindings.IsPropertyChain)
            {
                var chainSource = GetSourceInfo(_bindings.PropertyChain.ParamOrdinal);
                return chainSource != null && chainSource.DoesResultPreserveArgRef(_bindings.PropertyChain.Path.AddLast(property));
            }
            foreach (var binding in EnumerateBindings())
            {
                var targetProperty = binding.TargetProperty;

                // Forward search
                if (targetProperty.StartsWith(property))
                    return DoesPreserveArgRef(binding);
            
                // Backward search
                if (property.StartsWith(targetProperty))
                {

                    var targetPropertyProperty = property.RemoveFirst(binding.TargetProperty.Length);

                    var argPreservation = GetArgRefPreservation(binding);
                    if (argPreservation != null && argPreservation.DoesResultPreserveArgRef(targetPropertyProperty))
                        return true;

                }
            }
            return false;
        }


        /// <summary>
        /// Determines whether this result holds a reference to an argument with the specified ordinal. 
        /// </summary>
        public bool DoesResultPreserveArgRef(int argOrdinal)
        {
            if (_bindings == null)
                return false;
            // A chain only references the argument it reads from; an empty chain path is the
            // argument itself.
            if (_bindings.IsPropertyChain)
            {
                if (_bindings.PropertyChain.ParamOrdinal != argOrdinal) 
                    return false;
                if (_bindings.PropertyChain.Path.Length == 0)
                    return true;
                var chainSource = GetSourceInfo(argOrdinal);
                return chainSource != null && chainSource.DoesResultPreserveArgRef(_bindings.PropertyChain.Path);
            }

            // Without a chain, the result references the argument when any binding depending on it
            // preserves a reference.
            return _bindings.Values.Where(b => b.DependParamOrdinal == argOrdinal).Any(DoesPreserveArgRef);
        }

        /// <summary>
        /// With a source property, the source decides. Otherwise only an identity binding
        /// qualifies: a reference-typed target holds the argument directly, while a value-typed
        /// target needs the source to preserve references itself.
        /// </summary>
        public bool DoesPreserveArgRef(PropertyBinding binding)
        {
            var argPreservation = GetArgRefPreservation(binding);
            if (binding.SourceProperty != null)
                return argPreservation != null && argPreservation.DoesResultPreserveArgRef(binding.SourceProperty);
            // b[x] => x; - true, if value type, we are creating new instance of ref type; otherwise only if source stores value/ref type
            return binding.DoesTargetPropertyReturnSourceItem() && (!binding.TargetProperty.PropertyType.IsValueType || (argPreservation != null && argPreservation.IsResultPreservesArgRef));
        }

        protected IArgRefPreservation GetArgRefPreservation(PropertyBinding binding)
        {
            return GetSourceInfo(binding.DependParamOrdinal);
        }

        /// <summary>
        /// Unbound properties sort last because their ordinal becomes Int32.MaxValue.
        /// </summary>
        public PropertyDescriptorCollection SortProperties(PropertyDescriptorCollection props)
        {
            return new PropertyDescriptorCollection(props.Cast<PropertyDescriptor>().OrderBy(p => GetUserOrdinalForOrderBy(PropertyPath.From(p)))
                                                                                .ToArray());
        }

        public int? GetUserOrdinal(PropertyPath path)
        {
            // Falls back to a top-level name lookup when the path search finds nothing.
            var binding = GetBindingOf(path) ?? GetBindingByTargetPropertyName(path.Name);
            return (binding != null) ? binding.UserPropertyOrdinal : null;
        }

        private int GetUserOrdinalForOrderBy(PropertyPath path)
        {
            return GetUserOrdinal(path) ?? Int32.MaxValue;
        }

        internal static PropertyDescriptorCollection FallbackCreateItemPropertiesOf(PropertyPath nonEmptyPath)
        {
            return TypeInfo.GetProperties(nonEmptyPath.PropertyType);
        }

        /// <summary>
        /// Builds the descriptors for an item or sub-path, delegating to the source where the path
        /// passes through a chain or a pass-through binding, and otherwise using the bound or
        /// extended types.
        /// </summary>
        public PropertyDescriptorCollection CreateItemPropertiesOf(PropertyPath path)
        {
            if (_bindings != null)
            {
                // Chain May be a chain of R.q.q.q.q, so at least q members should be literaly specified in the item dot-syntax.
                // If chain is directly a chain: a => a.b.c, we should not continue here, and delegate to FallbackCreateItemPropertiesOf.
                if (_bindings.IsPropertyChain)
                {
                    var chain = _bindings.PropertyChain;
                    var chainSource = GetSourceInfo(chain.ParamOrdinal);
                    if (chainSource != null)
                        return chainSource.CreateItemPropertiesOf(chain.Path.AddLast(path));
                }
                else
                {
                    // At the root, an extended item type is used when the result function returns
                    // an IViewRowItem, with properties ordered by binding order.
                    if (path.Length == 0)
                        return SortProperties(TypeInfo.GetProperties(GetExtendedType() ?? typeof(TResult)));

                    var binding = GetBindingOf(path) as PropertyBinding;
                    if (binding != null)
                    {
                        if (binding.SourceProperty != null || binding.DoesTargetPropertyReturnSourceItem())
                        {
                            // (x, i) => x[i]  OR  x => x.P
                            var source = GetSourceInfo(binding.DependParamOrdinal);
                            if (source != null)
                            {
                                // The part of the path beyond the binding target goes on to the
                                // source, prefixed with the source property when there is one; for
                                // example, binding P from A with path P.Q asks the source for A.Q.
                                var subPath = path.RemoveFirst(binding.TargetProperty.Length);
                                if (binding.SourceProperty != null) 
                                    subPath = binding.SourceProperty.AddLast(subPath);
                                return source.CreateItemPropertiesOf(subPath);

                            }
                        }
                        // Only a path that names the bound property exactly can use its extended
                        // type.
                        if (path.Length == binding.TargetProperty.Length)
                        {
                            var ty = GetExtendedType(binding);
                            if (ty != null)
                                return new PropertyDescriptorCollection(TypeInfo.GetProperties(ty)
                                                                                .Cast<PropertyDescriptor>()
                                                                                .OrderBy(
                                                                                            p =>
                                                                                            GetUserOrdinalForOrderBy(
                                                                                                binding.TargetProperty.AddLast(p)))
                                                                                .ToArray());
                        }
                    }
                }
            }

            // There was no bindings
            return path.Length == 0
                       ? TypeInfo.GetProperties<TResult>()
                       : FallbackCreateItemPropertiesOf(path);
        }

        public PropertyDescriptorCollection CreateItemProperties()
        {
            return CreateItemPropertiesOf(PropertyPath.Empty);
        }

        public Type GetExtendedType()
        {
            return GetExtendedType(GetBindingOf(null));
        }

        /// <summary>
        /// A binding whose stripped source body returns an IViewRowItem type yields that type;
        /// otherwise the result is null.
        /// </summary>
        public Type GetExtendedType(ExpressionBinding binding)
        {
            if (binding != null)
            {
                var function = (Expression) binding.SourceFunction.Body.StripConversion();
                if (typeof (IViewRowItem).IsAssignableFrom(function.Type))
                    return function.Type;
            }
            return null;
        }
    }

}
