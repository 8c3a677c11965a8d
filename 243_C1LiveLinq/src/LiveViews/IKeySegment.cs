/*
 * Describes one segment of a key: its selector lambda, key extraction and key comparison for an
 * item, and ensuring that a matching index or subindex exists.
 */
using System;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq.LiveViews
{
	internal interface IKeySegment<T>
	{
		LambdaExpression Selector { get; }

		object SelectKey(T item);
		bool KeyEquals(T item, object key);
		Subindex<T> EnforceSubindexPresence(SubindexCollection<T> definition);
		Index<T> EnforceIndexPresence(IndexCollection<T> definition);
	}
}
