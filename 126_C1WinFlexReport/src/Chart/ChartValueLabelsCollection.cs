using C1.Win.FlexReport;
using System;
using System.Linq;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Collection of <see cref="ChartValueLabel"/> objects.
	/// </summary>
	public class ChartValueLabelsCollection : ChartObjectCollection<ChartValueLabel>
	{
		/// <summary>
		/// During loading, items go through InternalAdd just as Add does, so the ownership check in
		/// OnInsertComplete applies to loaded labels too.
		/// </summary>
		internal override void SerializeAdd(object obj)
		{
			ChartValueLabel label = (ChartValueLabel)obj;
			InternalAdd(label);
		}

		/// <summary>
		/// A label can belong to only one collection. Adding a label that already has a parent
		/// throws before the parent is set, so the label stays with its first owner.
		/// </summary>
		internal override void OnInsertComplete(int index, ChartValueLabel label)
		{
			if (label.Parent != null)
				throw new ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "Chart3DValueLabel"));

			base.OnInsertComplete(index, label);
			label.Parent = this;
		}
		
		internal override void OnRemove(int index, ChartValueLabel label)
		{
			base.OnRemove(index, label);
			label.Parent = null;
		}

		/// <summary>
		/// The labels are still enumerated after base.OnClear so that each one loses its parent and
		/// can be added to another collection again.
		/// </summary>
		internal override void OnClear()
		{
			base.OnClear();
			foreach (ChartValueLabel label in this)
				label.Parent = null;
		}

		/// <summary>
		/// Adds a <see cref="ChartValueLabel"/> with defined position, text value, and appearance.
		/// </summary>
		/// <param name="label">The <see cref="ChartValueLabel"/> to add.</param>
		public void Add(ChartValueLabel label)
		{
			InternalAdd(label);
		}

		/// <summary>
		/// Creates and adds new <see cref="ChartValueLabel"/> object.
		/// </summary>
		/// <returns>New <see cref="ChartValueLabel"/> object.</returns>
		public ChartValueLabel AddNewLabel()
		{
			ChartValueLabel label = new ChartValueLabel();
			Add(label);
			return label;
		}

		/// <summary>
		/// Removes a <see cref="ChartValueLabel"/> from a specified index.
		/// </summary>
		/// <param name="index">The specified index in the collection.</param>
		public void RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		/// <summary>
		/// Removes a specified <see cref="ChartValueLabel"/> from the collection.
		/// </summary>
		/// <param name="label">The <see cref="ChartValueLabel"/> to remove.</param>
		public void Remove(ChartValueLabel label)
		{
			int index = IndexOf(label);
			if(index >= 0)
				RemoveAt(index);
		}

		/// <summary>
		/// Removes all <see cref="ChartValueLabel"/> from the collection.
		/// </summary>
		public void Clear()
		{
			InternalClear();
		}
	}
}
