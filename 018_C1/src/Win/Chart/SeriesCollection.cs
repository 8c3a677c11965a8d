using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

using C1.Chart;

#nullable enable

namespace C1.Win.Chart
{
	/// <summary>
	/// Represents a <see cref="Series"/> collection which provides notifications when items get added, removed, or when the whole list is refreshed.
	/// </summary>
	[ListBindable(false)]
	public class SeriesCollection : ObservableCollection<Series>
	{
		private IList<ISeries>? _list;

		/// <summary>
		/// Clears collection items.
		/// </summary>
		protected override void ClearItems()
		{
			foreach (Series item in this)
			{
				item.Dispose();
			}
			base.ClearItems();
		}

		/// <summary>
		/// Removes the item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			// Disposes before removal while the item is still reachable by index.
			this[index].Dispose();
			base.RemoveItem(index);
		}

		/// <summary>
		/// Called when collection is changed.
		/// </summary>
		/// <param name="e">Event arguments that represent the changes on collection.</param>
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			// The series list may be changed; drop the snapshot before handlers read List
			_list = null;
			base.OnCollectionChanged(e);
		}

		/// <summary>
		/// Gets the list of series.
		/// </summary>
		public IList<ISeries> List
		{
			get
			{
				// The list is a snapshot taken on first read and reused until the collection
				// changes.
				_list ??= this.ToList<ISeries>();
				return _list;
			}
		}
	}
}
