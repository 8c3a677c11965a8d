/*
 * Builds exceptions for callers to throw, filling resource message templates with
 * invariant-culture formatting of the offending item or key selector.
 */
using System;
using System.Linq.Expressions;
using C1.LiveLinq.Indexing;

namespace C1.LiveLinq
{
	internal static class ExceptionBuilder
	{
		internal static Exception ItemIsNotAdded(object item)
		{
			return new InvalidOperationException(EMCommon.ObservableSource_ItemWasNotAdded.InvariantFormat(item));
		}

		/// <summary>
		/// The key selector expression itself is formatted into the message.
		/// </summary>
		internal static ArgumentException CreateDuplicateIndexException(LambdaExpression keySelector)
		{
			return new ArgumentException(EMIndexing.IndexCollection_DuplicateKeySelector.InvariantFormat(keySelector));
		}
	}
}
