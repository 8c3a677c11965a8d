using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SmartAssembly.Attributes;

namespace C1.LiveLinq
{
	/// <summary>
	/// Collection that caches its enumeration; InvalidateCache must follow source changes or stale
	/// items are returned.
	/// </summary>
	internal interface ICachingEnumerable<T> : ICollection<T>
	{
		void InvalidateCache();
	}

	/// <summary>
	/// Items is the underlying list; BeginSort and EndSort bracket reordering.
	/// </summary>
	internal interface IDataBindableList<T> : IList<T>
	{
		void BeginSort();
		void EndSort();
		IList<T> Items { get; }
		object GetPropertyValue(T item, string propertyName);
	}

	/// <summary>
	/// Convert reads the indexing hint out of an expression, rewriting the expression through the
	/// ref parameter.
	/// </summary>
	internal interface IHintConverter
	{
		IndexingHint Convert(ref Expression expression);
		Expression FixVariableSetting(Expression expression);
	}

	internal interface IItemFactory
	{
		object Create();
	}

	[DoNotObfuscateType]
	[DoNotPruneType]
	internal interface IItemFactoryProvider
	{
		/// <summary>
		/// Supplies a typed item factory per item type.
		/// </summary>
		ItemFactory<T> Provide<T>();
	}

	[DoNotObfuscateType]
	[DoNotPruneType]
	internal interface IKeyComponent
	{
		/// <summary>
		/// One component of an ordering key: a selector plus a direction.
		/// </summary>
		LambdaExpression KeySelector { get; }
		Order Order { get; }
		/// <summary>
		/// Returns a copy with a new selector and order, leaving the original unchanged.
		/// </summary>
		IKeyComponent Clone(LambdaExpression keySelector, Order order);
		object ToOrderKey();
	}

	[DoNotObfuscateType]
	[DoNotPruneType]
	internal interface IKeyComponent<T> : IKeyComponent
	{
		/// <summary>
		/// OrderBy starts a sort; ThenBy adds this key as a secondary sort.
		/// </summary>
		IOrderedEnumerable<T> OrderBy(IEnumerable<T> source);
		IOrderedEnumerable<T> ThenBy(IOrderedEnumerable<T> source);
	}

	internal interface IListAdapter
	{
		object OriginalList { get; }
	}

	/// <summary>
	/// Represents a source of items that notifies about its changes.
	/// </summary>
	public interface IObservableSource<T> : IEnumerable<T>
	{
		/// <summary>
		/// Occurs when the source changes.
		/// </summary>
		event EventHandler<SourceChangeEventArgs<T>> Changed;

		/// <summary>
		/// Enables item ordinals in the source.
		/// </summary>
		void EnableItemOrdinals();

		/// <summary>
		/// Gets a value indicating whether the source supports item ordinals.
		/// </summary>
		bool SupportsItemOrdinals { get; }

		/// <summary>
		/// Gets a value indicating whether the deleted state of items is available.
		/// </summary>
		bool IsDeletedStateAvailable { get; }

		/// <summary>
		/// Gets a function creating a new item.
		/// </summary>
		Func<T> CreateNew { get; }
	}

	/// <summary>
	/// A sequence that reports the order its items come in.
	/// </summary>
	internal interface IOrderedSequence<T> : IEnumerable<T>
	{
		ResultOrder<T> Order { get; }
	}

	internal interface IPropertyPathProvider
	{
		PropertyPath GetPath();
	}

	/// <summary>
	/// Tells whether two objects draw on the same underlying source.
	/// </summary>
	internal interface ISourceProvider
	{
		bool HasSameSourceAs(object other);
	}

	/// <summary>
	/// Represents a transaction.
	/// </summary>
	public interface ITransaction : IDisposable
	{
		/// <summary>
		/// Gets the state of the transaction.
		/// </summary>
		TransactionState State { get; }

		/// <summary>
		/// Opens a scope of the transaction.
		/// </summary>
		IDisposable Scope();

		/// <summary>
		/// Commits the transaction.
		/// </summary>
		void Commit();

		/// <summary>
		/// Rolls back the transaction.
		/// </summary>
		void Rollback();

		/// <summary>
		/// Gets a value indicating whether the transaction has changes.
		/// </summary>
		bool HasChanges { get; }
	}

	/// <summary>
	/// Validates and reports failure by throwing.
	/// </summary>
	internal interface IValidatable
	{
		void Validate();
	}
}
