using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace C1.Win.Input.Validation
{
	/// <summary>
	/// Represents a collection of <see cref="ValueInterval"/> items.
	/// </summary>
	[ListBindable(false)]
	public class ValueIntervalCollection : Collection<ValueInterval>
	{
		/// <summary>
		/// All items share this holder and item type, so their bounds are converted with the same
		/// culture and type.
		/// </summary>
		private readonly IPostValidationHolder _holder;
		private Type _itemType;
		/// <summary>
		/// Creates a <see cref="ValueIntervalCollection"/>.
		/// </summary>
		/// <param name="holder">The <see cref="IPostValidationHolder"/>.</param>
		/// <param name="itemType">The collection item type.</param>
		internal ValueIntervalCollection(IPostValidationHolder holder, Type itemType)
		{
			_holder = holder;
			_itemType = itemType;
		}
		/// <summary>
		/// Inserts an element into the <see cref="T:System.Collections.ObjectModel.Collection`1"/> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which <paramref name="item"/> should be inserted.</param>
		/// <param name="item">The <see cref="ValueInterval"/> object to insert.</param>
		protected override void InsertItem(int index, ValueInterval item)
		{
			// The holder must be assigned before DataType, because the DataType setter reads the
			// holder's culture when the type changes.
			item.SetHolder(_holder);
			item.DataType = _itemType;
			base.InsertItem(index, item);
		}
		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="item">The new value for the element at the specified index. The value can be null for reference types.</param>
		protected override void SetItem(int index, ValueInterval item)
		{
			item.SetHolder(_holder);
			item.DataType = _itemType;
			base.SetItem(index, item);
		}
		/// <summary>
		/// Adds a range of <see cref="ValueInterval"/> objects.
		/// </summary>
		/// <param name="c">An array of <see cref="ValueInterval"/> items to add.</param>
		public void AddRange(ValueInterval[] c)
		{
			// Adding to Items directly bypasses InsertItem, so the holder and type are assigned
			// here instead.
			foreach (ValueInterval interval in c)
			{
				interval.SetHolder(_holder);
				interval.DataType = _itemType;
				Items.Add(interval);
			}
		}
		/// <summary>
		/// Converts the bounds of every existing item to the new type.
		/// </summary>
		internal void SetNewItemType(Type itemType)
		{
			_itemType = itemType;
			foreach (ValueInterval interval in Items)
				interval.DataType = itemType;
		}
	}
}
