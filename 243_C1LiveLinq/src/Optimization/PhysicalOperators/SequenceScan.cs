/*
 * Enumerates a source sequence lazily and yields only the items that pass the predicate; it offers
 * no index, so index lookups always get IndexSource.Empty.
 */
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing.Search;
using C1.LiveLinq.Optimization.LogicalOperators;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace C1.LiveLinq.Optimization.PhysicalOperators
{

	internal sealed class SequenceScan<T> : PhysicalOperator<T>
	{
		public Function<T, bool> _predicate;

		public readonly IEnumerable<T> Source;

		public override Function<T, bool> Predicate => _predicate;

		public SequenceScan(IEnumerable<T> source, Function<T, bool> predicate)
		{
			_predicate = predicate;
			Source = source;
		}

		public override IEnumerator<T> GetEnumerator()
		{
			// Because this is an iterator, this runs on the first MoveNext, so the predicate is
			// turned into a delegate once per enumeration.
			var toUse = _predicate.AsDelegate();
			foreach (var item in Source)
			{
				if (toUse(item))
				{
					yield return item;
				}
			}
		}

		protected override IndexSource<T> FindIndexCore(LambdaExpression keySelector, bool shouldBe)
		{
			return IndexSource<T>.Empty;
		}

		/// <summary>
		/// Only a source that is itself a physical operator is asked to free indexes.
		/// </summary>
		public override void FreeCreatedIndexes() => (this.Source as PhysicalOperator<T>)?.FreeCreatedIndexes();
	}
}
