namespace C1.Win.FlexReport
{
	using System;
	using C1.Win.Document;

	/// <summary>
	/// Represents a collection of <see cref="ParagraphItem"/> objects.
	/// </summary>
	public class ParagraphItemCollection : ReportObjectList<ParagraphItem>
	{
		private ParagraphField _owner;

		/// <summary>
		/// Initializes a new instance of <see cref="ParagraphItemCollection"/> class. 
		/// </summary>
		/// <param name="owner">The owner of collection.</param>
		internal ParagraphItemCollection(ParagraphField owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Each item is detached before the list is cleared so that none keeps its font parented to
		/// this field.
		/// </summary>
		internal override void ClearInt()
		{
			foreach (ParagraphItem item in Items)
			{
				item.Owner = null;
			}
			Items.Clear();
		}

		internal override void AddInt(ParagraphItem item)
		{
			// Setting Owner also parents the item's font to the field's font, as
			// ParagraphText.Owner shows.
			item.Owner = _owner;
			Items.Add(item);
		}

		internal override void RemoveAtInt(int index)
		{
			Items[index].Owner = null;
			Items.RemoveAt(index);
		}

		internal override void MoveInt(int index, int newIndex)
		{
			MoveItem(index, newIndex);
		}

		internal override void InternalAdd(ParagraphItem item)
		{
			// An item can belong to only one field; adding an item that is already owned throws
			// rather than moving it.
			if (item.Owner != null)
			{
				throw new Exception(Strings.ParagraphItemAlreadyHasParentParagraphField);
			}
			base.InternalAdd(item);
		}

		/// <summary>
		/// Create and Add <see cref="ParagraphText"/> object with specfied text to the collection.
		/// </summary>
		/// <param name="text">Text to add.</param>
		/// <returns><see cref="ParagraphText"/> object being added.</returns>
		public ParagraphText Add(string text)
		{
			var item = new ParagraphText();
			// The text is set before InternalAdd, so a failed add leaves an item that was never
			// attached.
			item.Text.Value = text;
			InternalAdd(item);
			return item;
		}

		/// <summary>
		/// Adds the specified object to the end of the collection.
		/// </summary>
		/// <param name="item">The <see cref="ParagraphItem"/> to add to the collection.</param>
		public void Add(ParagraphItem item)
		{
			InternalAdd(item);
		}

		/// <summary>
		/// Removes the item at the specified index of the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		public void RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the <see cref="ParagraphItemCollection"/>.
		/// </summary>
		/// <param name="item">The object to remove from the <see cref="ParagraphItemCollection"/></param>
		public void Remove(ParagraphItem item)
		{
			int ind = this.IndexOf(item);
			if (ind >= 0)
			{
				InternalRemoveAt(ind);
			}
		}

		/// <summary>
		/// Removes all items from the <see cref="ParagraphItemCollection"/>
		/// </summary>
		public void Clear()
		{
			ClearInt();
		}

		/// <summary>
		/// Gets a <see cref="C1FlexReport"/> object this collection belongs to.
		/// </summary>
		public override C1FlexReport Report
		{
			get
			{
				if (_owner != null)
				{
					return _owner.ParentReport;
				}
				return null;
			}
		}
	}
}
