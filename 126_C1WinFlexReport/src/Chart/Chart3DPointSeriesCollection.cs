using System.Diagnostics.CodeAnalysis;
using System.Linq;
using C1.Win.C1Document.Serialization;
using System;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents an ordered collection of <see cref="Chart3DPointSeries"/> objects,
    /// typically used with <see cref="Chart3DDataSetPoint"/> class.
    /// </summary>
    public class Chart3DPointSeriesCollection : ChartObjectCollection<Chart3DPointSeries>
    {
        private readonly Chart3DDataSetPoint _parent;

        /// <summary>
        /// Set only while loading so that labels read from the file are not replaced by generated
        /// ones.
        /// </summary>
        private bool _onSerializeAdd;

        internal Chart3DPointSeriesCollection(Chart3DDataSetPoint parent)
        {
            _parent = parent;
        }

        internal Chart3DDataSetPoint Parent
        {
            get { return _parent; }
        }

        private void InitSeries(Chart3DPointSeries series)
        {
            if (_onSerializeAdd) 
                return;
            // Only a null label gets a generated name; an empty string is kept.
            if (series.Label == null)
            {
                series.Label = GetUniqueName();
            }
        }

        private string GetUniqueName()
        {
            // Compares hash codes, not strings, so a label that only shares a hash with "SeriesN"
            // also makes that name be skipped.
            var hashes = this.Where(series => series.Label != null)
                .Select(series => series.Label.GetHashCode()).ToList();
            var index = 0;
            // Ends because only a finite number of labels exist; the first unused "Series0",
            // "Series1", ... is returned.
            while (true)
            {
                var label = "Series" + index;
                if (!hashes.Contains(label.GetHashCode()))
                    return label;
                index++;
            }
        }

        internal override void SerializeAdd(object obj)
        {
            // The flag must be set before the add, since OnInsertComplete calls InitSeries during
            // it.
            _onSerializeAdd = true;
            var series = (Chart3DPointSeries)obj;
            InternalAdd(series);
            _onSerializeAdd = false;
        }

        internal override void OnInsertComplete(int index, Chart3DPointSeries series)
        {
            // A series may belong to one collection only; remove it from the other collection
            // first.
            if (series.Parent != null)
                throw new ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "Series"));
            base.OnInsertComplete(index, series);
            // The parent is set before InitSeries so the series is owned when its label is
            // assigned.
            series.Parent = this;
            InitSeries(series);
        }

        internal override void OnRemoveComplete(int index, Chart3DPointSeries series)
        {
            base.OnRemoveComplete(index, series);
            // Detaching allows the removed series to be added to another collection.
            series.Parent = null;
        }

        internal override void OnClear()
        {
            base.OnClear();
            // Relies on the items still being enumerable after the base clear so each can be
            // detached.
            foreach (var series in this)
            {
                series.Parent = null;
            }
        }

        /// <summary>
        /// Adds a <see cref="Chart3DPointSeries"/> object to the end of the collection.
        /// </summary>
        /// <param name="series">The <see cref="Chart3DPointSeries"/> to be added to the end of the collection.</param>
        public void Add(Chart3DPointSeries series)
        {
            InternalAdd(series);
        }

        /// <summary>
        /// Adds new <see cref="Chart3DPointSeries"/> object to the end of the collection.
        /// </summary>
        public Chart3DPointSeries AddNewSeries()
        {
            var series = new Chart3DPointSeries();
            Add(series);
            return series;
        }

        /// <summary>
        /// Removes the <see cref="Chart3DPointSeries"/> object located at the specified index.
        /// </summary>
        /// <param name="index">The index of the series to be removed.</param>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes the specified <see cref="Chart3DPointSeries"/> from the collection.
        /// </summary>
        /// <param name="series">The <see cref="Chart3DPointSeries"/> to remove from the collection.</param>
        public void Remove(Chart3DPointSeries series)
        {
            var index = IndexOf(series);
            if (index >= 0)
                RemoveAt(index);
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
