// Written for the build: the grouping operator of indexed queries (IndexedQueryExtensions.GroupBy and the
// grouping live view name it; no part holds it). A key is made of components (one per member of a
// composite key new { A, B }, or the whole key); components with an order make the groups come in that
// key order, others leave them in the order of their first items.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.Optimization.LogicalOperators
{
    internal sealed class Grouping<TSource, TKey, TElement> : UnaryOperator<IGrouping<TKey, TElement>, TSource>, IGrouping
    {
        private readonly IKeyComponent[] _keys;
        private readonly LambdaExpression _keyBuilder;
        private readonly Function<TSource, TElement> _elementSelector;
        private Func<TSource, TKey> _keySelector;

        private Grouping(LogicalOperator<TSource> source, IEnumerable<IKeyComponent> keys, LambdaExpression keyBuilder, Function<TSource, TElement> elementSelector)
            : base(OperatorType.Grouping, source)
        {
            Argument.NotNull(keys, "keys");
            Argument.NotNull(keyBuilder, "keyBuilder");
            Argument.NotNull(elementSelector, "elementSelector");
            _keys = keys.ToArray();
            _keyBuilder = keyBuilder;
            _elementSelector = elementSelector;
        }

        /// <summary>
        /// The grouping of source by keySelector: a key built as an anonymous type is split into one
        /// component per member, any other key is a single component.
        /// </summary>
        public static Grouping<TSource, TKey, TElement> CreateFromCompositeKey(LogicalOperator<TSource> source, Function<TSource, TKey> keySelector, Function<TSource, TElement> elementSelector)
        {
            Argument.NotNull(keySelector, "keySelector");
            var parameter = keySelector.Parameter;
            var body = keySelector.Body as NewExpression;
            if (body != null && body.Members != null && body.Arguments.Count > 0 && typeof(TKey).IsAnonymous())
            {
                var keys = new IKeyComponent[body.Arguments.Count];
                var values = new ParameterExpression[body.Arguments.Count];
                for (int i = 0; i < keys.Length; i++)
                {
                    keys[i] = CreateKeyComponent(Expression.Lambda(body.Arguments[i], parameter), C1.LiveLinq.Order.Unordered);
                    values[i] = Expression.Parameter(body.Arguments[i].Type, "k" + i);
                }
                var builder = Expression.Lambda(Expression.New(body.Constructor, values, body.Members), values);
                return new Grouping<TSource, TKey, TElement>(source, keys, builder, elementSelector);
            }
            var key = Expression.Parameter(typeof(TKey), "k");
            return new Grouping<TSource, TKey, TElement>(source,
                new IKeyComponent[] { new KeyComponent<TKey>(keySelector, C1.LiveLinq.Order.Unordered) },
                Expression.Lambda(key, key), elementSelector);
        }

        private static IKeyComponent CreateKeyComponent(LambdaExpression keySelector, Order order)
        {
            var type = typeof(KeyComponent<>).MakeGenericType(typeof(TSource), typeof(TKey), typeof(TElement), keySelector.Body.Type);
            return (IKeyComponent)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new object[] { keySelector, order }, null);
        }

        /// <summary>One component of a grouping key, with the order the groups take by it.</summary>
        internal sealed class KeyComponent<TComponent> : IKeyComponent<TSource>
        {
            private readonly Function<TSource, TComponent> _selector;

            public KeyComponent(Function<TSource, TComponent> keySelector, Order order)
            {
                Argument.NotNull(keySelector, "keySelector");
                _selector = keySelector;
                Order = order;
            }

            internal KeyComponent(LambdaExpression keySelector, Order order)
                : this(new Function<TSource, TComponent>(keySelector), order)
            {
            }

            public LambdaExpression KeySelector
            {
                get { return _selector.Expression; }
            }

            public Order Order { get; private set; }

            public IKeyComponent Clone(LambdaExpression keySelector, Order order)
            {
                return CreateKeyComponent(keySelector, order);
            }

            /// <summary>The order key of this component, or null when it has no order.</summary>
            public object ToOrderKey()
            {
                return Order == C1.LiveLinq.Order.Unordered ? null : new OrderKey<TSource, TComponent>(_selector, Order == C1.LiveLinq.Order.Ascending);
            }

            public IOrderedEnumerable<TSource> OrderBy(IEnumerable<TSource> source)
            {
                return Order == C1.LiveLinq.Order.Descending ? source.OrderByDescending(_selector.AsDelegate()) : source.OrderBy(_selector.AsDelegate());
            }

            public IOrderedEnumerable<TSource> ThenBy(IOrderedEnumerable<TSource> source)
            {
                return Order == C1.LiveLinq.Order.Descending ? source.ThenByDescending(_selector.AsDelegate()) : source.ThenBy(_selector.AsDelegate());
            }
        }

        public IList<IKeyComponent> Keys
        {
            get { return _keys; }
        }

        public LambdaExpression KeyBuilder
        {
            get { return _keyBuilder; }
        }

        public LambdaExpression ElementSelector
        {
            get { return _elementSelector.Expression; }
        }

        /// <summary>The key of an item: the key builder applied to the values of the components.</summary>
        private Func<TSource, TKey> KeySelectorDelegate
        {
            get
            {
                if (_keySelector == null)
                {
                    var item = Expression.Parameter(typeof(TSource), "x");
                    var components = _keys.Select(k => Lambda.ExtractBody(k.KeySelector, item)).ToArray();
                    var body = Lambda.ExtractBody(_keyBuilder, components);
                    _keySelector = Expression.Lambda<Func<TSource, TKey>>(body.EnsureType(typeof(TKey)), item).Compile();
                }
                return _keySelector;
            }
        }

        public IGrouping Clone(IOperator source, IEnumerable<IKeyComponent> keys, LambdaExpression keyBuilder)
        {
            return new Grouping<TSource, TKey, TElement>((LogicalOperator<TSource>)source, keys, keyBuilder, _elementSelector);
        }

        protected override LogicalOperator<IGrouping<TKey, TElement>> Clone(LogicalOperator<TSource> newSource)
        {
            return new Grouping<TSource, TKey, TElement>(newSource, _keys, _keyBuilder, _elementSelector);
        }

        public override IEnumerator<IGrouping<TKey, TElement>> GetEnumerator()
        {
            IEnumerable<TSource> items = Source;
            IOrderedEnumerable<TSource> ordered = null;
            foreach (var key in _keys.OfType<IKeyComponent<TSource>>().Where(k => k.Order != C1.LiveLinq.Order.Unordered))
                ordered = ordered == null ? key.OrderBy(items) : key.ThenBy(ordered);
            // Enumerable.GroupBy keeps the order of each group's first item, so sorted items give sorted groups.
            return (ordered ?? items).GroupBy(KeySelectorDelegate, _elementSelector.AsDelegate()).GetEnumerator();
        }

        public override ResultOrder<IGrouping<TKey, TElement>> Order
        {
            get { return null; }
        }
    }
}
