using System.Linq;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents a collection of <see cref="ChartDataValue"/> elements.
    /// </summary>
    public class ChartDataValuesCollection : ChartObjectCollection<ChartDataValue>
    {
        /// <summary>
        /// Adding goes straight through InternalAdd with no extra setup, so a value read from a
        /// file keeps its stored name and expression.
        /// </summary>
        internal override void SerializeAdd(object obj)
        {
            var dataValue = (ChartDataValue)obj;
            this.InternalAdd(dataValue);
        }

        internal override void OnInsertComplete(int index, ChartDataValue dataValue)
        {
            // A data value can belong to only one collection at a time; adding one that still has
            // an owner throws.
            if (dataValue.Parent != null)
                throw new System.ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "DataValue"));
            base.OnInsertComplete(index, dataValue);
            dataValue.Parent = this;
        }

        /// <summary>
        /// Hooks OnRemove rather than OnRemoveComplete, so the owner is cleared while the removal
        /// is still in progress.
        /// </summary>
        internal override void OnRemove(int index, ChartDataValue dataValue)
        {
            base.OnRemove(index, dataValue);
            dataValue.Parent = null;
        }

        internal override void OnClear()
        {
            base.OnClear();
            // Runs after base.OnClear; this only reaches the items if they are still enumerable at
            // that point.
            foreach (ChartDataValue item in this)
                item.Parent = null;
        }

        /// <summary>Appends the specified <see cref="ChartDataValue"/> to the collection.</summary>
        /// <param name="dataValue">The data value to add.</param>
        public void Add(ChartDataValue dataValue) { this.InternalAdd(dataValue); }

        /// <summary>Creates a new <see cref="ChartDataValue"/> with the specified valueExpression and adds it to the collection.</summary>
        /// <param name="valueExpression">The value expression of the data value.</param>
        public ChartDataValue AddNewValue(string valueExpression)
        {
            // The expression is set before adding, so its change notification fires while Parent
            // is still null.
            var dataValue = new ChartDataValue() { ValueExpression = valueExpression };
            this.Add(dataValue);
            return dataValue;
        }

        /// <summary>Creates a new <see cref="ChartDataValue"/> and adds it to the collection.</summary>
        public ChartDataValue AddNewValue()
        {
            var dataValue = new ChartDataValue();
            this.Add(dataValue);
            return dataValue;
        }

        /// <summary>Removes the data value at the specified index from the collection.</summary>
        /// <param name="index">The index location of the data value to remove.</param>
        public void RemoveAt(int index) { this.InternalRemoveAt(index); }

        /// <summary>Removes the specified <see cref="ChartDataValue"/> from the collection.</summary>
        /// <param name="dataValue">The data value to remove from the collection.</param>
        public void Remove(ChartDataValue dataValue)
        {
            int i = this.IndexOf(dataValue);
            if (i >= 0) this.RemoveAt(i);
        }

        /// <summary>Removes all <see cref="ChartDataValue"/> elements from the collection.</summary>
        public void Clear() { this.InternalClear(); }
    }
}
