// Written from its callers in part 244 (the viewer's parameter section for a list of allowed values): the event that
// tells the drop-down has opened or closed, and the combo box's items read as its C1ComboBoxItem elements (the
// section fills the list with C1ComboBoxItems and reads each one's Tag). The items stay WPF's ItemCollection (other
// parts add plain items to it); ComboBoxItemsCollection is a view of it.
using System;
using System.Collections;
using System.Windows.Controls;
using BELVIVAN.Core;

namespace BELVIVAN.Input
{
    public partial class C1ComboBox
    {
        /// <summary>
        /// Occurs when the drop-down opens or closes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsDropDownOpenChanged;

        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
            IsDropDownOpenChanged?.Invoke(this, new PropertyChangedEventArgs<bool> { OldValue = false, NewValue = true });
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            IsDropDownOpenChanged?.Invoke(this, new PropertyChangedEventArgs<bool> { OldValue = true, NewValue = false });
        }
    }

    /// <summary>
    /// The items of a <see cref="C1ComboBox"/> read as its <see cref="C1ComboBoxItem"/> elements.
    /// </summary>
    public class ComboBoxItemsCollection : IEnumerable
    {
        private readonly ItemCollection _items;

        private ComboBoxItemsCollection(ItemCollection items)
        {
            _items = items;
        }

        /// <summary>
        /// Gives the view of a combo box's items.
        /// </summary>
        public static implicit operator ComboBoxItemsCollection(ItemCollection items)
        {
            return items == null ? null : new ComboBoxItemsCollection(items);
        }

        /// <summary>
        /// Gets the number of items.
        /// </summary>
        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Gets the item at the index as a <see cref="C1ComboBoxItem"/> (null for an item of another kind).
        /// </summary>
        public C1ComboBoxItem this[int index]
        {
            get { return _items[index] as C1ComboBoxItem; }
        }

        /// <summary>
        /// Adds an item at the end of the list.
        /// </summary>
        public void Add(C1ComboBoxItem item)
        {
            _items.Add(item);
        }

        /// <summary>
        /// Inserts an item at the index.
        /// </summary>
        public void Insert(int index, C1ComboBoxItem item)
        {
            _items.Insert(index, item);
        }

        /// <summary>
        /// Removes every item.
        /// </summary>
        public void Clear()
        {
            _items.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return ((IEnumerable)_items).GetEnumerator();
        }
    }
}
