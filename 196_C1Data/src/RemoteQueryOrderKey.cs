using System;
using System.Linq.Expressions;
using C1.LiveLinq;
using C1.LiveLinq.Expressions;

namespace C1.Data
{
	/// <summary>
	/// A sort key that selects a comparable key value for a given element
	/// to use during sort comparisons.
	/// </summary>
	/// <typeparam name="T">
	/// The type of element that may be sorted by this sort order key.
	/// </typeparam>
	/// <typeparam name="TKey">
	/// The type of comparable key which is selected for a given element.
	/// </typeparam>
	internal class RemoteQueryOrderKey<T, TKey> : OrderKey<T, TKey>, IRemoteQueryOrderKey<T>, IKeyComponent<T>, IKeyComponent
	{
		/// <summary>
		/// Creates an instance of a OrderKey(of T, TKey) with the given key selector and
		/// sort order.
		/// 
		/// The expression given as a key selector must be an instance of the function type
		/// <code>Func(of T, TKey)</code>, that is, a lambda expression with
		/// one parameter of type <code>T</code> (or assignable/upcastable to <code>T</code>),
		/// returning type <code>TKey</code>.  The type of <code>TKey</code> must implement
		/// the <code>System.IComparable(of TKey)</code> interface.
		/// </summary>
		public RemoteQueryOrderKey(LambdaExpression keySelector, bool ascending)
			: this(new Function<T, TKey>(keySelector), ascending)
		{
		}

		/// <summary>
		/// Creates an instance of a OrderKey(of T, TKey) with the given key selector and
		/// sort order.
		/// 
		/// The expression given as a key selector must be an instance of the function type
		/// <code>Func(of T, TKey)</code>, that is, a lambda expression with
		/// one parameter of type <code>T</code> (or assignable/upcastable to <code>T</code>),
		/// returning type <code>TKey</code>.  The type of <code>TKey</code> must implement
		/// the <code>System.IComparable(of TKey)</code> interface.
		/// </summary>
		public RemoteQueryOrderKey(Function<T, TKey> keySelector, bool ascending)
			: base(keySelector, ascending)
		{
		}

		/// <summary>
		/// useThenBy is false only for the first key in a sequence, so this key either replaces or
		/// extends the query's existing ordering.
		/// </summary>
		public IRemoteQuery<T> OrderBy(IRemoteQuery<T> query, bool useThenBy)
		{
			return query.OrderBy(KeySelectorFunc.Expression, Ascending, useThenBy);
		}
	}
}
