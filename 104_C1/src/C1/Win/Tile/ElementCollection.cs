using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.Win.Tile
{
	/// <summary>
	/// Represents a collection of element objects.
	/// </summary>
	public class ElementCollection : Collection<BaseElement>
	{
		IElementCollectionOwner _owner;

		internal ElementCollection(IElementCollectionOwner owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Clears the collection.
		/// </summary>
		/// <param name="dispose">If true, disposes the elements.</param>
		public void Clear(bool dispose)
		{
			// When dispose is false and the list is empty, base.Clear still runs ClearItems, which
			// then does nothing.
			if (dispose)
			{
				int count = this.Count;

				if (count > 0)
				{
					BaseElement[] items = new BaseElement[count];
					// The items are copied out first so they are disposed only after they have
					// left the collection and their owner links are cleared.
					this.Items.CopyTo(items, 0);
					base.Clear();

					for (int i = 0; i < count; i++)
					{
						items[i].Dispose();
					}

					return;
				}
			}
			else
			{
				base.Clear();
			}
		}

		#region Overrides.

		/// <summary>
		/// Inserts an element into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted. The index is zero-based. Use 0 (zero) to insert the element at the beginning of the collection.</param>
		/// <param name="element">The element to insert.</param>
		protected override void InsertItem(int index, BaseElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			// The owner is set only after the insert succeeds, so a bad index leaves the element
			// without an owner.
			base.InsertItem(index, element);
			element.Owner = _owner;
			_owner.Invalidate();
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted. The index is zero-based. Use 0 (zero) to replace the element at the beginning of the collection.</param>
		/// <param name="element">The element that replaces the collection element at the specified index.</param>
		protected override void SetItem(int index, BaseElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			BaseElement current = this.Items[index];

			// Setting the same element again does nothing, so its owner is not cleared and then
			// set again.
			if (element != current)
			{
				current.Owner = null;

				base.SetItem(index, element);
				element.Owner = _owner;
				_owner.Invalidate();
			}
		}

		/// <summary>
		/// Removes the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to be removed.</param>
		protected override void RemoveItem(int index)
		{
			BaseElement current = this.Items[index];

			base.RemoveItem(index);
			current.Owner = null;
			_owner.Invalidate();
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		protected override void ClearItems()
		{
			int count = this.Items.Count;

			if (count > 0)
			{
				BaseElement[] items = new BaseElement[count];
				this.Items.CopyTo(items, 0);

				// The list is emptied before owners are cleared; the copy keeps the elements so
				// each one can still be detached.
				base.ClearItems();

				for (int i = 0; i < count; i++)
				{
					items[i].Owner = null;
				}

				_owner.Invalidate();
			}
		}

		#endregion
	}
}
