using System.Collections.ObjectModel;
using System.Windows;

namespace C1.Data.DataSource
{
	/// <summary>
	/// Represents an observable collection of <see cref="DependencyObject"/> elements that does not accept null items.
	/// </summary>
	/// <typeparam name="T">The type of the elements.</typeparam>
    public class DependencyObjectCollection<T> : ObservableCollection<T> where T : DependencyObject
    {
		/// <summary>
		/// Inserts an item at the specified index.
		/// </summary>
        protected override void InsertItem(int index, T item)
        {
			// Rejects null on both insert and replace, so neither Add nor the indexer can store a
			// null item.
			Argument.NotNull(item, "item");
			base.InsertItem(index, item);
        }

		/// <summary>
		/// Replaces the item at the specified index with the specified item.
		/// </summary>
        protected override void SetItem(int index, T item)
        {
			Argument.NotNull(item, "item");
			base.SetItem(index, item);
        }
    }
}
