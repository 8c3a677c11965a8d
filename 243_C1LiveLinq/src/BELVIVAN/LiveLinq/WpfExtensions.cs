using System.Linq;
using System.Linq.Expressions;
using System.Collections.Specialized;
using System.Collections.ObjectModel;

using C1.LiveLinq;
using C1.LiveLinq.Collections;
using C1.LiveLinq.Collections.Adapters;
using C1.LiveLinq.LiveViews;

namespace BELVIVAN.LiveLinq
{
	/// <summary>
	/// Provides helper methods for WPF types.
	/// </summary>
	public static class WpfExtensions
	{
		/// <summary>
		/// Overloads without an order argument use this, so a view does not keep the source
		/// collection's order unless the caller asks for it.
		/// </summary>
		private const ViewOrder DefaultViewOrder = ViewOrder.NotPreserved;
		
		/// <summary>
		/// Returns an <see cref="IndexedObservableCollection&lt;T&gt;"/> corresponding to source.
		/// </summary>
		/// <typeparam name="T">The type of elements of the input collection.</typeparam>
		/// <param name="source">An <see cref="INotifyCollectionChanged"/> to create an IndexedObservableCollection from.</param>
		/// <returns>An <see cref="IndexedCollection&lt;T&gt;"/> that allows for indexing views over the input collection.</returns>
		public static IndexedCollection<T> ToIndexed<T>(this INotifyCollectionChanged source)
		{
            return new IndexedObservableCollection<T>(source);
		}
		/// <summary>
		/// Returns an <see cref="IndexedObservableCollection&lt;T&gt;"/> corresponding to source.
		/// </summary>
		/// <typeparam name="T">The type of elements of the input collection.</typeparam>
		/// <param name="source">A <see cref="ObservableCollection&lt;T&gt;"/> to create an IndexedObservableCollection from.</param>
		/// <returns>An <see cref="IndexedCollection&lt;T&gt;"/> that allows for indexing views over the input collection.</returns>
		public static IndexedCollection<T> ToIndexed<T>(this ObservableCollection<T> source)
		{
			// The cast selects the INotifyCollectionChanged overload; without it overload
			// resolution would pick this method again and recurse forever.
			return ToIndexed<T>((INotifyCollectionChanged)source);
		}
		
		/// <summary>
		/// Returns a <see cref="View&lt;T&gt;" /> that corresponds to the observable collection.
		/// 
		/// Allows filtering, sorting, projecting and other operations to be performed on its "live" data.
		/// </summary>
		/// <typeparam name="T">The type of elements of the input collection.</typeparam>
		/// <param name="source">An <see cref="INotifyCollectionChanged"/> to create a View from in a pseudo-observable sequence of events (<see cref="Change&lt;T&gt;"/>).</param>
		/// <returns>A <see cref="View&lt;T&gt;"/> object which supports LINQ-like operations.</returns>
		public static View<T> AsLive<T>(this INotifyCollectionChanged source)
		{
			// Forwards with DefaultViewOrder, so views from this overload do not keep source
			// order.
			return AsLive<T>(source, DefaultViewOrder);
		}
		/// <summary>
		/// Returns a <see cref="View&lt;T&gt;" /> that corresponds to the observable collection.
		/// 
		/// Allows filtering, sorting, projecting and other operations to be performed on its "live" data.
		/// </summary>
		/// <typeparam name="T">The type of elements of the input collection.</typeparam>
		/// <param name="source">An <see cref="INotifyCollectionChanged"/> to create a View from in a pseudo-observable sequence of events (<see cref="Change&lt;T&gt;"/>).</param>
		/// <param name="order">The View behavior in respect to the original collection order.</param>
		/// <returns>A <see cref="View&lt;T&gt;"/> object which supports LINQ-like operations.</returns>
		public static View<T> AsLive<T>(this INotifyCollectionChanged source, ViewOrder order)
		{
			IObservableSource<T> viewSource;
			
			// Sources that are also lists, generic or not, go through the list-aware adapter; any
			// other notifier gets the general adapter. Both receive the same null second argument.
			if ((source is System.Collections.IList) || (source is System.Collections.Generic.IList<T>))
				viewSource = new NotifyCollectionChangedToObservableAdapter<T>(source, null);
			else
				viewSource = new ObservableAdapter<T>(source, null);

			// The order is applied after adapting, so both adapter branches handle ordering the
			// same way.
			return viewSource.AsLive(order);
		}
		
		/// <summary>
		/// Returns a <see cref="View&lt;T&gt;" /> that corresponds to the observable collection.
		/// 
		/// Allows filtering, sorting, projecting and other operations to be performed on its "live" data.
		/// </summary>
		/// <typeparam name="T">The type of elements of the input collection.</typeparam>
		/// <param name="source">An ObservableCollection&lt;T&gt; to create a View from in a pseudo-observable sequence of events (<see cref="Change&lt;T&gt;"/>).</param>
		/// <returns>A <see cref="View&lt;T&gt;"/> object which supports LINQ-like operations.</returns>
		public static View<T> AsLive<T>(this ObservableCollection<T> source)
		{
			return AsLive<T>(source, DefaultViewOrder);
		}
		/// <summary>
		/// Returns a <see cref="View&lt;T&gt;" /> that corresponds to the observable collection.
		/// 
		/// Allows filtering, sorting, projecting and other operations to be performed on its "live" data.
		/// </summary>
		/// <typeparam name="T">The type of elements of the input collection.</typeparam>
		/// <param name="source">An ObservableCollection&lt;T&gt; to create a View from in a pseudo-observable sequence of events (<see cref="Change&lt;T&gt;"/>).</param>
		/// <param name="order">The View behavior in respect to the original collection order.</param>
		/// <returns>A <see cref="View&lt;T&gt;"/> object which supports LINQ-like operations.</returns>
		public static View<T> AsLive<T>(this ObservableCollection<T> source, ViewOrder order)
		{
			// The cast routes to the INotifyCollectionChanged overload, which picks the adapter;
			// calling without it would bind back to this method.
			return AsLive<T>((INotifyCollectionChanged)source, order);
		}

		/// <summary>
		/// Returns a <see cref="View&lt;T&gt;" /> that corresponds to the observable collection.
		/// 
		/// Allows filtering, sorting, projecting and other operations to be performed on its "live" data.
		/// </summary>
		/// <typeparam name="T">The type of elements of the input collection.</typeparam>
		/// <param name="source">An ReadOnlyObservableCollection&lt;T&gt; to create a View from in a pseudo-observable sequence of events (<see cref="Change&lt;T&gt;"/>).</param>
		/// <returns>A <see cref="View&lt;T&gt;"/> object which supports LINQ-like operations.</returns>
		public static View<T> AsLive<T>(this ReadOnlyObservableCollection<T> source)
		{
			// Goes through the INotifyCollectionChanged overload, so DefaultViewOrder applies as
			// it does for ObservableCollection sources.
			return AsLive<T>((INotifyCollectionChanged)source);
		}
		/// <summary>
		/// Returns a <see cref="View&lt;T&gt;" /> that corresponds to the observable collection.
		/// 
		/// Allows filtering, sorting, projecting and other operations to be performed on its "live" data.
		/// </summary>
		/// <typeparam name="T">The type of elements of the input collection.</typeparam>
		/// <param name="source">An ReadOnlyObservableCollection&lt;T&gt; to create a View from in a pseudo-observable sequence of events (<see cref="Change&lt;T&gt;"/>).</param>
		/// <param name="order">The View behavior in respect to the original collection order.</param>
		/// <returns>A <see cref="View&lt;T&gt;"/> object which supports LINQ-like operations.</returns>
		public static View<T> AsLive<T>(this ReadOnlyObservableCollection<T> source, ViewOrder order)
		{
			// The cast is needed to reach the adapter-selecting overload instead of recursing
			// here.
			return AsLive<T>((INotifyCollectionChanged)source, order);
		}
	}
}
