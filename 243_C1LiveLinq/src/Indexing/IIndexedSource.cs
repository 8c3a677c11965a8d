using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.Linq.Expressions;
using C1.LiveLinq.Indexing.Search;

namespace C1.LiveLinq.Indexing
{
	/// <summary>
	/// Provides access to the indexes of the observable source.
	/// </summary>
	public interface IIndexedSource<T> : IEnumerable<T>
	{
		/// <summary>
		/// Gets a scanner providing access to the indexes of the observable source.
		/// </summary>
		ScannerCollection<T> Indexes { get; }
	}

	/// <summary>
	/// Supplies an integer identity for items; CanBeUsed tells whether those ids may be relied on.
	/// </summary>
	internal interface IItemIdProvider<T>
	{
		int GetItemId(T item);
		bool CanBeUsed { get; }
	}

	/// <summary>
	/// The explicit values 0 and 1 pin the numeric codes of index changes.
	/// </summary>
	internal enum IndexChangeType
	{
		Add = 0, Remove = 1
	}
}
