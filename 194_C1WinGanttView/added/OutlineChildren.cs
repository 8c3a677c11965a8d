// The WinForms edition's copy of 219_BELVIVAN/src/C1/GanttView/OutlineChildren.cs (no part of this edition holds it),
// in the namespace its callers here use.
using System;
using System.Collections.ObjectModel;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Represent collection of tasks childe of summary one.
	/// </summary>
	internal class OutlineChildren : Collection<BaseTask>
	{
		/// <summary>
		/// Occurs when operation with list changes it state.
		/// </summary>
		public EventHandler ListChanged;
		/// <summary>
		/// Raises the <see cref="ListChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnListChanged(EventArgs e)
		{
			// Every insert, remove, set or clear raises one event with no details about what
			// changed.
			if (ListChanged != null)
				ListChanged(this, e);
		}
		private void RaiseListChanged()
		{
			OnListChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		protected override void ClearItems()
		{
			// The event fires after the base change, so handlers see the updated contents.
			base.ClearItems();
			RaiseListChanged();
		}
		/// <summary>
		/// Inserts an element into the collection at the specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="item"></param>
		protected override void InsertItem(int index, BaseTask item)
		{
			base.InsertItem(index, item);
			RaiseListChanged();
		}
		/// <summary>
		/// Removes the element at the specified index of the collection.
		/// </summary>
		/// <param name="index"></param>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			RaiseListChanged();
		}
		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="item"></param>
		protected override void SetItem(int index, BaseTask item)
		{
			base.SetItem(index, item);
			RaiseListChanged();
		}

	}
}
