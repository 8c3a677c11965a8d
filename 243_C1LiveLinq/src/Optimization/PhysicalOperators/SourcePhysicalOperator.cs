/*
 * Wraps a logical operator as a physical one: enumeration goes straight to the source with no
 * predicate, and index lookups search the source's index collection.
 */
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing.Search;
using C1.LiveLinq.Optimization.LogicalOperators;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace C1.LiveLinq.Optimization.PhysicalOperators
{

	internal sealed class SourcePhysicalOperator<T> : PhysicalOperator<T>
	{
		private readonly LogicalOperator<T> _source;

		public override Function<T, bool> Predicate => null;

		public SourcePhysicalOperator(LogicalOperator<T> source)
		{
			_source = source;
		}

		public override IEnumerator<T> GetEnumerator()
		{
			return _source.GetEnumerator();
		}

		protected override IndexSource<T> FindIndexCore(LambdaExpression keySelector, bool shouldBe)
		{
			var index = _source.Indexes.Find(keySelector);
			// Marks whether the index already existed. An index created here can then be told
			// apart and freed later.
			var useExisting = index != null;
			// A missing index is added only when the caller asks for one and the collection allows
			// adding.
			if (index == null && shouldBe && _source.Indexes.CanAdd)
			{
				index = _source.Indexes.Add(keySelector);
			}
			if (index == null)
			{
				// When no index is found or created, IndexSource.Empty is returned.
				return IndexSource<T>.Empty;
			}
			else
			{
				return new IndexSource<T>(() => index, index.Definition, _source, !useExisting, _source.Indexes);
			}
		}
	}
}
