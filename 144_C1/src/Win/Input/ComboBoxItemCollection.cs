namespace C1.Win.Input
{
#pragma warning disable
	using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.Linq;
	using System.Windows.Forms;
	using C1.Win.Input.Localization;

	/// <summary>
	/// Represents a collection of items in the <see cref="IComboBox"/> control.
	/// </summary>
	/// <remarks>
	/// You can use the ComboBoxItemCollection class witch is associated with the <see cref="IComboBox.Items"/> member of the <see cref="IComboBox"/> class to add and remove
	/// items from a combo box. You can also use this class in code to work with the items collection after setting the control's properties,
	/// such as determining the number of items. Use the Add and AddRange methods to add items to the combo box. Use the Count property to determine the number of items
	/// (both the selected and unselected items) in a combo box. Use the RemoveAt and Clear methods to remove items from a combo box.
	/// The collection can't be changed in bound mode.
	/// </remarks>
	/// <seealso cref="ComboBoxItem"/>
	/// <seealso cref="TokenCollection"/>
    public class ComboBoxItemCollection : ObservableCollection<ComboBoxItem>, IComboBoxCollectionExtended
	{
		private readonly IComboBox _owner;
		/// <summary>
		/// Every item that enters the collection through insert or replace is given this owner, so
		/// its ImageList and bound-mode checks follow this control.
		/// </summary>
		internal ComboBoxItemCollection(IComboBox owner) => _owner = owner;

		/// <summary>
		/// While set, every change to the collection and to item values throws ArgumentException.
		/// </summary>
		internal bool IsBoundMode { get; set; }

		/// <summary>
		/// Replaces the specified item.
		/// </summary>
		/// <param name="index">The index of item to be replaced.</param>
		/// <param name="item">The new value for the item at the specified index.</param>
		/// <exception cref="ArgumentException">If collection works in bound mode.</exception>
		protected override void SetItem(int index, ComboBoxItem item)
		{
			if (IsBoundMode)
				throw new ArgumentException(Strings.ExceptionMessages.CantChangeComboboxItemsCollection);
			// The owner is set before the base call, so collection-changed handlers already see
			// the item attached.
			item.SetOwner(_owner);
			base.SetItem(index, item);
		}

		/// <summary>
		/// Inserts the specified item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which ComboBoxItem should be inserted.</param>
		/// <param name="item">The item to be inserted.</param>
		/// <exception cref="ArgumentException">If collection works in bound mode.</exception>
		protected override void InsertItem(int index, ComboBoxItem item)
		{
			if (IsBoundMode)
				throw new ArgumentException(Strings.ExceptionMessages.CantChangeComboboxItemsCollection);
			item.SetOwner(_owner);
			base.InsertItem(index, item);
		}

		/// <summary>
		/// Removes all items from collection.
		/// </summary>
		/// <exception cref="ArgumentException">If collection works in bound mode.</exception>
		protected override void ClearItems()
		{
			if (IsBoundMode)
				throw new ArgumentException(Strings.ExceptionMessages.CantChangeComboboxItemsCollection);
			// Owners are detached first so that removed items no longer report bound mode or an
			// ImageList.
			foreach (ComboBoxItem item in Items)
			{
				item.SetOwner(null);
			}
			base.ClearItems();
		}

		/// <summary>
		/// Removes the item-collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		/// <exception cref="ArgumentException">If collection works in bound mode.</exception>
		protected override void RemoveItem(int index)
		{
			if (IsBoundMode)
				throw new ArgumentException(Strings.ExceptionMessages.CantChangeComboboxItemsCollection);
			// Detached before removal while the index still points at the item.
			Items[index].SetOwner(null);
			base.RemoveItem(index);
		}

		/// <summary>
		/// Adds an item with the specified text as its <see cref="ComboBoxItem.Value"/> to the combo box.
		/// </summary>
		/// <param name="value">The text associated with the item.</param>
		/// <returns>The position into which the new item was inserted.</returns>
		public int Add(string value)
		{
			// Goes through InsertItem, so in bound mode this throws the same exception as
			// AddRange.
			return AddValue(value);
		}

		/// <summary>
		/// Adds the items in the specified collection to the end of the combo box.
		/// </summary>
		/// <param name="values">A collection containing the items to add to the combo box.</param>
		/// <remarks>
		/// <para>This method allows to specify the collection of items to add to the combo box. The items are added to the end of the list in the order that they are listed in the items parameter.</para>
		/// </remarks>
		/// <exception cref="ArgumentException">If collection works in bound mode.</exception>
		public void AddRange(IEnumerable<string> values)
		{
			if (IsBoundMode)
				throw new ArgumentException(Strings.ExceptionMessages.CantChangeComboboxItemsCollection);

			// Items are added to the inner list directly, skipping InsertItem, so only one Add
			// notification is raised for the whole batch; an empty input raises none.
			var list = new List<ComboBoxItem>();
			foreach (string item in values)
			{
				// The owner is set by the constructor because InsertItem is skipped here.
				var box = new ComboBoxItem(_owner)
				{
					Value = item
				};
				list.Add(box);
				Items.Add(box);
			}
			if (list.Count > 0)
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Add, list));
		}

		/// <summary>
		/// Inserts an item into the combo box at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the item should be inserted.</param>
		/// <param name="value">The text to insert.</param>
		public void Insert(int index, string value) => InsertValue(index, value);

		/// <summary>
		/// Adds an indicated <see cref="ComboBoxItem.Value"/> to the combo box.
		/// </summary>
		public int AddValue(object? value)
		{
			// No owner is passed; InsertItem sets it when base.Add runs.
			var item = new ComboBoxItem
			{
				Value = value
			};
			base.Add(item);
			// IndexOf finds the first equal item; a new instance is found at the position it was
			// just added.
			return IndexOf(item);
		}

		/// <summary>
		/// Adds the items in the specified collection to the end of the combo box.
		/// </summary>
		/// <param name="values">A collection containing the items to add to the combo box.</param>
		public void AddRangeValues(IEnumerable<object?> values)
		{
			if (IsBoundMode)
				throw new ArgumentException(Strings.ExceptionMessages.CantChangeComboboxItemsCollection);

			var list = new List<ComboBoxItem>();
			foreach (var item in values)
			{
				var box = new ComboBoxItem(_owner)
				{
					Value = item
				};
				list.Add(box);
				Items.Add(box);
			}
			if (list.Count > 0)
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Add, list));
		}

		/// <summary>
		/// Inserts an indicated <see cref="ComboBoxItem.Value"/> into the combo box at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the item should be inserted.</param>
		/// <param name="value">The value to insert.</param>
		public void InsertValue(int index, object? value) => Insert(index, new ComboBoxItem
		{
			Value = value
		});

		/// <summary>
		/// Inserts the items into the combo box at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the item should be inserted.</param>
		/// <param name="values">The values to insert.</param>
		public void InsertRangeValues(int index, IEnumerable<object?> values)
		{
			if (IsBoundMode)
				throw new ArgumentException(Strings.ExceptionMessages.CantChangeComboboxItemsCollection);

			var list = new List<ComboBoxItem>();
			// The starting index is kept for the notification because index moves forward as each
			// item is inserted.
			int startIndex = index;
			foreach (object? item in values)
			{
				var box = new ComboBoxItem(_owner)
				{
					Value = item
				};
				list.Add(box);
				// Each value goes in after the one before, so the input order is kept, e.g. values
				// a, b at index 2 end up at positions 2 and 3.
				Items.Insert(index, box);
				index++;
			}
			if (list.Count > 0)
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Add, list, startIndex));
		}

		/// <summary>
		/// Removes indicated <see cref="ComboBoxItem.Value"/> from the combo box.
		/// </summary>
		/// <remarks>
		/// Removes the first value matching.
		/// </remarks>
		public void RemoveAtValue(object? value)
		{
			// Matches by reference or by Equals on the item's value, so a null value matches the
			// first item whose value is null.
			ComboBoxItem? item = Items.FirstOrDefault(x => x.Value == value || (x.Value is not null && x.Value.Equals(value)));
			if (item is not null)
				Remove(item);
		}

		/// <summary>
		/// Removes a number of items starting at the specified index.
		/// </summary>
		/// <param name="index">The zero-based starting index of the item to remove.</param>
		/// <param name="count">The number of items to remove.</param>
		/// <exception cref="ArgumentException">If collection works in bound mode.</exception>
		public void RemoveRange(int index, int count)
		{
			if (IsBoundMode)
				throw new ArgumentException(Strings.ExceptionMessages.CantChangeComboboxItemsCollection);

			var list = new List<ComboBoxItem>();
			// Removing at the same index each time takes the next item forward; if fewer than
			// count items follow index, an out-of-range exception is thrown after some items are
			// already gone.
			for (int i = 0; i < count; i++)
			{
				list.Add(Items[index]);
				Items[index].SetOwner(null);
				Items.RemoveAt(index);
			}
			if (list.Count > 0)
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Remove, list));
		}
	}
}
