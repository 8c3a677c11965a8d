using System;
using C1.Util.Localization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents the collection of labels for the axes in chart.
	/// </summary>
    public class ChartValueLabelsCollection : ChartObjectCollection<ChartValueLabel>
	{
		internal override void SerializeAdd(object obj)
		{
			// During loading every item must be a ChartValueLabel; the cast throws for any other
			// type.
			var label = (ChartValueLabel)obj;
			this.InternalAdd(label);
		}

		internal override void OnInsertComplete(int index, ChartValueLabel label)
		{
			// A label may belong to only one collection. Adding a label that is already owned,
			// including one already in this list, throws instead of moving it.
			if (label.Parent != null)
			{
				throw new ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "Chart3DValueLabel"));
			}

			base.OnInsertComplete(index, label);
			// The parent is set after the base insert has completed, so a rejected label keeps no
			// owner.
			label.Parent = this;
		}

		internal override void OnRemove(int index, ChartValueLabel label)
		{
			base.OnRemove(index, label);
			// Clearing the parent lets a removed label be added again elsewhere.
			label.Parent = null;
		}

		internal override void OnClear()
		{
			base.OnClear();
			foreach (ChartValueLabel label in this)
			{
				label.Parent = null;
			}
		}

		/// <summary>
		/// Appends a specific element to the end of the collection.
		/// </summary>
		/// <param name="label">Label to add.</param>
		public void Add(ChartValueLabel label)
		{
			this.InternalAdd(label);
		}

		/// <summary>
		/// Creates new label, adds it to the collection and returns it.
		/// </summary>
		/// <returns>Newly created label.</returns>
		public ChartValueLabel AddNewLabel()
		{
			ChartValueLabel result = new ChartValueLabel();
			this.Add(result);
			return result;
		}

		/// <summary>
		/// Removes the item at the specified index from the collection.
		/// </summary>
		/// <param name="index">Index of the item to remove.</param>
		public void RemoveAt(int index)
		{
			this.InternalRemoveAt(index);
		}

		/// <summary>
		/// Removes the specific label from the collection.
		/// </summary>
		/// <param name="label">Label to remove.</param>
		public void Remove(ChartValueLabel label)
		{
			// Removing a label that is not in the collection does nothing.
			int index = this.IndexOf(label);
			if (index >= 0)
			{
				this.RemoveAt(index);
			}
		}

		/// <summary>
		/// Removes all labels from the collection.
		/// </summary>
		public void Clear()
		{
			this.InternalClear();
		}
	}
}
