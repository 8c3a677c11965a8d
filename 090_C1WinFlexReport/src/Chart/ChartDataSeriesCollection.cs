/*
 * Owns the ChartDataSeries of one ChartData and makes sure each series belongs to at most one
 * collection. The insert hook rejects a series whose Parent is already set, then sets Parent to
 * this collection and gives a series with a null Label a generated "SeriesN" name. Generated names
 * are not assigned while a series is being deserialized. The remove and clear hooks reset Parent
 * to null. The public Add, Remove and Clear methods delegate to the base Internal methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.FlexReport.Design;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents a collection of <see cref="ChartDataSeries"/> objects in a report chart.
    /// </summary>
    [Editor(typeof(ChartDataSeriesCollectionEditor), typeof(UITypeEditor))]
    public class ChartDataSeriesCollection : ChartObjectCollection<ChartDataSeries>
    {
        private readonly ChartData _parent;
        /// <summary>
        /// This flag is true only inside SerializeAdd; while it is set, InitSeries leaves labels
        /// exactly as they were read.
        /// </summary>
        private bool _onSerializeAdd;

        internal ChartDataSeriesCollection(ChartData parent)
        {
            _parent = parent;
        }

        internal ChartData Parent
        {
            get
            {
                return _parent;
            }
        }

        private void InitSeries(ChartDataSeries series)
        {
            if (_onSerializeAdd)
                return;
            if (series.Label == null)
                series.Label = GetUniqueName();
        }

        private string GetUniqueName()
        {
            // Only hash codes of non-null labels are compared. The loop tries "Series0", "Series1"
            // and so on and returns the first whose hash is not taken; for example, with existing
            // labels Series0 and Series2 it returns Series1.
            List<int> hashSet = this.Where(series => series.Label != null).Select(series => series.Label.GetHashCode()).ToList();
            for (int i = 0; ; i++)
            {
                string name = "Series" + i.ToString();
                if (!hashSet.Contains(name.GetHashCode()))
                    return name;
            }
        }

        internal override void SerializeAdd(object obj)
        {
            _onSerializeAdd = true;
            ChartDataSeries item = (ChartDataSeries)obj;
            InternalAdd(item);
            _onSerializeAdd = false;
        }

        internal override void OnInsertComplete(int index, ChartDataSeries series)
        {
            // The ownership check runs before anything else, so adding a series that already
            // belongs to a collection throws ArgumentException and the series is not attached.
            if (series.Parent != null)
                throw new ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "Series"));
            base.OnInsertComplete(index, series);
            series.Parent = this;
            InitSeries(series);
        }

        internal override void OnRemoveComplete(int index, ChartDataSeries series)
        {
            base.OnRemoveComplete(index, series);
            // Clearing Parent allows a removed series to be added to another collection without
            // hitting the ownership exception.
            series.Parent = null;
        }

        internal override void OnClear()
        {
            base.OnClear();
            // Each series that is still enumerated has its Parent reset, so it can be added to
            // another collection afterwards.
            foreach (ChartDataSeries chartSeries in this)
                chartSeries.Parent = null;
        }

        /// <summary>
        /// Adds a new <see cref="ChartDataSeries"/> object to the collection in the last position.
        /// </summary>
        public void Add(ChartDataSeries series)
        {
            InternalAdd(series);
        }

        /// <summary>
        /// Adds a new <see cref="Chart.ChartDataSeries"/> object to the collection in the last position.
        /// </summary>
        /// <returns>A new <see cref="ChartDataSeries"/> object.</returns>
        public ChartDataSeries AddNewSeries()
        {
            // Going through Add gives the new series this collection as its Parent and, if its
            // Label is null, a generated name.
            ChartDataSeries series = new ChartDataSeries();
            Add(series);
            return series;
        }

        /// <summary>
        /// Removes the <see cref="Chart.ChartDataSeries"/> at specified index from the collection.
        /// </summary>
        /// <param name="index">Position to delete the <see cref="ChartDataSeries"/>.</param>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes specified <see cref="Chart.ChartDataSeries"/> from the collection.
        /// </summary>
        /// <param name="series">The <see cref="ChartDataSeries"/> to remove.</param>
        public void Remove(ChartDataSeries series)
        {
            int index = IndexOf(series);
            // A series that is not in the collection has a negative index and is silently ignored.
            if (index >= 0)
                RemoveAt(index);
        }

        /// <summary>
        /// Removes all of the elements from the collection.
        /// </summary>
        public void Clear()
        {
            InternalClear();
        }
    }
}
