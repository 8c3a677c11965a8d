using System.Linq;
using System.Collections.Generic;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents a collection of <see cref="ChartUnboundDataSeries"/> elements.
    /// </summary>
    public class ChartUnboundDataSeriesCollection : ChartObjectCollection<ChartUnboundDataSeries>
    {
        private readonly Chart2DData _parent; // Readonly
        private bool _onSerializeAdd; // Temp (During serialization)
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartUnboundDataSeriesCollection"/> class.
        /// </summary>
        /// <param name="parent">The chart data that owns the collection.</param>
        internal ChartUnboundDataSeriesCollection(Chart2DData parent) { _parent = parent; }

        internal Chart2DData Parent { get { return _parent; } }

        /// <summary>
        /// Gives a series added outside deserialization a default label when it has none; a label
        /// already set is kept.
        /// </summary>
        private void InitSeries(ChartUnboundDataSeries series)
        {
            // Labels read from a file must stay as stored, so no default name is assigned while
            // SerializeAdd is adding.
            if (_onSerializeAdd) return; // When Deserializing(XML,Report,RDL), do nothing.

            if (series.Label == null)
            {
                series.Label = GetUniqueName();
            }
        }

        /// <summary>
        /// Tries "Series0", "Series1", ... and returns the first whose hash code matches no
        /// existing label. With labels "Series0" and "Series2" present, the result is "Series1".
        /// </summary>
        private string GetUniqueName()
        {
            // Only hash codes are compared, so a candidate is also skipped when a different label
            // happens to share its hash code.
            List<int> labelCodes = this.Where(series => series.Label != null).Select(series => series.Label.GetHashCode()).ToList();

            int i = 0;
            string label;
            while (true)
            {
                label = "Series" + i;
                if (!labelCodes.Contains(label.GetHashCode())) return label;
                i++;
            }
        }

        internal override void SerializeAdd(object obj)
        {
            // The flag is only set for the duration of InternalAdd, so InitSeries sees it during
            // the insert callbacks.
            _onSerializeAdd = true; // Set
            ChartUnboundDataSeries series = (ChartUnboundDataSeries)obj;
            this.InternalAdd(series);
            // If InternalAdd throws, this line is not reached and the flag stays set, so later
            // adds would not get default labels either.
            _onSerializeAdd = false; // Reset
        }

        internal override void OnInsertComplete(int index, ChartUnboundDataSeries series)
        {
            // A series belongs to at most one collection; it must be removed from its old owner
            // before being added here.
            if (series.Parent != null)
                throw new System.ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "Series"));
            base.OnInsertComplete(index, series);
            // Parent is set before InitSeries so the series already has its owner and label style
            // base when it is named.
            series.Parent = this;
            this.InitSeries(series);
        }

        internal override void OnRemoveComplete(int index, ChartUnboundDataSeries series)
        {
            base.OnRemoveComplete(index, series);
            series.Parent = null;
        }

        internal override void OnClear()
        {
            base.OnClear();
            // Runs after base.OnClear; this only reaches the series if the items are still
            // enumerable at that point.
            foreach (var series in this)
                series.Parent = null;
        }

        /// <summary>Appends the specified <see cref="ChartUnboundDataSeries"/> to the collection.</summary>
        /// <param name="series">The series to add.</param>
        public void Add(ChartUnboundDataSeries series) { this.InternalAdd(series); }

        /// <summary>Creates a new <see cref="ChartUnboundDataSeries"/> and adds it to the collection.</summary>
        public ChartUnboundDataSeries AddNewSeries()
        {
            var series = new ChartUnboundDataSeries();
            this.Add(series);
            return series;
        }

        /// <summary>Removes the series at the specified index from the collection.</summary>
        /// <param name="index">The index location of the series to remove.</param>
        public void RemoveAt(int index) { this.InternalRemoveAt(index); }

        /// <summary>Removes the specified series from the collection.</summary>
        /// <param name="series">The series to remove from the collection.</param>
        public void Remove(ChartUnboundDataSeries series)
        {
            int i = this.IndexOf(series);
            if (i >= 0) this.RemoveAt(i);
        }
        /// <summary>Removes all <see cref="ChartUnboundDataSeries"/> elements from the collection.</summary>
        public void Clear() { this.InternalClear(); }
    }
}
