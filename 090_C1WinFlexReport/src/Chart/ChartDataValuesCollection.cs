using System;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents a collection of <see cref="ChartDataValue"/>.
	/// </summary>
	public class ChartDataValuesCollection : ChartObjectCollection<ChartDataValue>
	{
		/// <summary>
		/// Unlike the series collection, loading takes no special path here, because data values
		/// get no generated default.
		/// </summary>
		internal override void SerializeAdd(object obj)
		{
			var dataValue = (ChartDataValue)obj;
			InternalAdd(dataValue);
		}

		internal override void OnInsertComplete(int index, ChartDataValue dataValue)
		{
			// A value already owned by another collection is rejected; it must be removed from
			// there first.
			if (dataValue.Parent != null)
			{
				throw new ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "DataValue"));
			}
			base.OnInsertComplete(index, dataValue);
			dataValue.Parent = this;
		}

		/// <summary>
		/// This hooks OnRemove, not OnRemoveComplete as the series collection does, so the parent
		/// is cleared during removal.
		/// </summary>
		internal override void OnRemove(int index, ChartDataValue dataValue)
		{
			base.OnRemove(index, dataValue);
			dataValue.Parent = null;
		}

		internal override void OnClear()
		{
			base.OnClear();
			// The parents are cleared after base.OnClear runs.
			foreach (ChartDataValue series in this)
			{
				series.Parent = null;
			}
		}

		/// <summary>
		/// Adds the specified item to the collection.
		/// </summary>
		/// <param name="dataValue">The <see cref="ChartDataValue"/> to add to the collection</param>
		public void Add(ChartDataValue dataValue)
		{
			InternalAdd(dataValue);
		}

		/// <summary>
		/// Creates a new <see cref="ChartDataValue"/> within this 
		/// collection with specified value expression.
		/// </summary>
		/// <param name="valueExpression">
		/// The value expression of <see cref="ChartDataValue"/>.
		/// </param>
		/// <returns>
		/// Returns a new <see cref="ChartDataValue"/> within this collection.
		/// </returns>
		public ChartDataValue AddNewValue(string valueExpression)
		{
			var dataValue =
				new ChartDataValue
				{
					ValueExpression = valueExpression
				};
			Add(dataValue);
			return dataValue;
		}

		/// <summary>
		/// Creates a new <see cref="ChartDataValue"/> within this collection.
		/// </summary>
		/// <returns>
		/// Returns a new <see cref="ChartDataValue"/> within this collection.
		/// </returns>
		public ChartDataValue AddNewValue()
		{
			var dataValue = new ChartDataValue();
			Add(dataValue);
			return dataValue;
		}

		/// <summary>
		/// Removes the <see cref="ChartDataValue"/> at the specified index from the 
		/// collection.
		/// </summary>
		/// <param name="index">
		/// The index of the <see cref="ChartDataValue"/> to remove.
		/// </param>
		public void RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		/// <summary>
		/// Removes the specified item from the collection.
		/// </summary>
		/// <param name="dataValue">The <see cref="ChartDataValue"/> to delete.</param>
		public void Remove(ChartDataValue dataValue)
		{
			var index = IndexOf(dataValue);
			if (index >= 0)
			{
				RemoveAt(index);
			}
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		public void Clear()
		{
			InternalClear();
		}
	}
}
