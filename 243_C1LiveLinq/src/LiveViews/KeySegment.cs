/*
 * Wraps one key selector so callers can extract an item's key as an object, test an item against a
 * boxed key, and make sure a matching index or subindex exists in a given collection.
 */
using System.Collections.Generic;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq.LiveViews
{
	class KeySegment<T, TKey> : IKeySegment<T>
	{
		public readonly Function<T, TKey> Selector;
		System.Linq.Expressions.LambdaExpression IKeySegment<T>.Selector { get { return Selector.Expression; } }

		public KeySegment(Function<T, TKey> keySelector)
		{
			Selector = keySelector;
		}

		public object SelectKey(T item)
		{
			return Selector.Invoke(item);
		}

		public bool KeyEquals(T item, object key)
		{
			// The boxed key is cast back to TKey before comparing, so a key of another type
			// throws.
			return EqualityComparer<TKey>.Default.Equals((TKey)key, Selector.Invoke(item));
		}

		public Subindex<T> EnforceSubindexPresence(SubindexCollection<T> subindexes)
		{
			return subindexes.Add(Selector);
		}

		public Index<T> EnforceIndexPresence(IndexCollection<T> indexes)
		{
			return indexes.Add(Selector);
		}
	}
}
