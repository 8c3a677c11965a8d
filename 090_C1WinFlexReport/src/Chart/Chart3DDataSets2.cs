using C1.Win.Document.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents the dataset of the custom Chart3D.
    /// </summary>
    public class Chart3DDataSetPoint : ChartObject
    {
        /// <summary>
        /// This key is written to and read from report files, so changing its spelling breaks
        /// loading of existing reports.
        /// </summary>
        private const string c_SeriesCollection = "SeriesCollectionn";

        internal class PropsTable : C1PropsTable<Chart3DDataSetPoint>
        {
            public PropsTable()
            {
                RegisterProp(c_SeriesCollection, (w, o) =>
                {
                    if (o.ShouldSerializeSeriesCollection())
                    {
                        // Series are written only when at least one exists; an empty collection is
                        // read back as empty.
                        w.WriteCollection(c_SeriesCollection, o._seriesList, false, false);
                    }
                }, (r, o) =>
                {
                    // Loaded series are added to the existing collection, which is not cleared
                    // first.
                    r.ReadCollection(o._seriesList as System.Collections.IList, null);
                });
            }
        }
        static readonly PropsTable s_PropsTable = new PropsTable();

        private Chart3DPointSeriesCollection _seriesList;

        /// <summary>
        /// Initializes a new instance of the <see cref="Chart3DDataSetPoint"/> class.
        /// </summary>
        public Chart3DDataSetPoint()
        {
            Init();
        }

        private void Init()
        {
            _seriesList = new Chart3DPointSeriesCollection(this);
            // Any add, remove or clear of series is reported as a change of the whole
            // SeriesCollection.
            _seriesList.CollectionChanged += (s, e) =>
            {
                OnPropertyChanged(c_SeriesCollection);
            };
        }
        /// <summary>
        /// Gets a <see cref="Chart3DPointSeriesCollection"/> that contains
        /// all the point series objects to be rendered in the 3D chart.
        /// </summary>
        [C1Description("Chart3DDataSetPoint.SeriesCollection", "The collection of point series.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public Chart3DPointSeriesCollection SeriesCollection
        {
            get
            {
                return _seriesList;
            }
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeSeriesCollection()
        {
            return _seriesList != null && _seriesList.Count > 0;
        }
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault
                    && !ShouldSerializeSeriesCollection();
            }
        }
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            Chart3DDataSetPoint dp = source as Chart3DDataSetPoint;
            if (dp == null)
                return;
            // Copies the series into this dataset's own collection, so the source keeps its
            // series.
            _seriesList.AssignFrom(dp._seriesList);
        }
        internal bool HasUnboundData()
        {
            return _seriesList.Count > 0;
        }


        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
    }

    /// <summary>
    /// Represents a collection of <see cref="Chart3DPointSeries"/> objects.
    /// </summary>
    public class Chart3DPointSeriesCollection : ChartObjectCollection<Chart3DPointSeries>
    {
        private readonly Chart3DDataSetPoint _parent;
        /// <summary>
        /// Set while loading from a file so that series keep their saved labels and are not given
        /// generated names.
        /// </summary>
        private bool _onSerializeAdd = false;

        internal Chart3DPointSeriesCollection(Chart3DDataSetPoint parent)
        {
            _parent = parent;
        }

        internal Chart3DDataSetPoint Parent
        {
            get
            {
                return _parent;
            }
        }
        private void InitSeries(Chart3DPointSeries series)
        {
            if (_onSerializeAdd)
                return;
            // Only unlabeled series get a generated name; an explicit empty string is kept as it
            // is.
            if (series.Label == null)
                series.Label = GetUniqueName();
        }
        private string GetUniqueName()
        {
            // Labels are compared by hash code, so a label whose hash matches a candidate also
            // rules that candidate out and the next number is tried.
            var exists = (from series in this where series.Label != null select series.Label.GetHashCode()).ToList();
            int i=0;
            while (true)
            {
                // Candidates are Series0, Series1 and so on; the first unused one is returned.
                string val = "Series" + i.ToString();
                if (!exists.Contains(val.GetHashCode()))
                {
                    return val;
                }
                i++;
            }
        }
        /// <summary>
        /// The flag is reset after the add; if the add throws, it stays set and later adds skip
        /// naming.
        /// </summary>
        internal override void SerializeAdd(object obj)
        {
            _onSerializeAdd = true;
            Chart3DPointSeries series = (Chart3DPointSeries)obj;
            InternalAdd(series);
            _onSerializeAdd = false;
        }
        internal override void OnInsertComplete(int index, Chart3DPointSeries series)
        {
            // A series can belong to one collection only; it must be removed from the old one
            // before it is added here.
            if (series.Parent != null)
                throw new ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "Series"));
            base.OnInsertComplete(index, series);
            series.Parent = this;
            // Naming runs after the Parent is set, so the new series is already in this collection
            // when existing labels are gathered.
            InitSeries(series);
        }
        internal override void OnRemoveComplete(int index, Chart3DPointSeries series)
        {
            base.OnRemoveComplete(index, series);
            series.Parent = null;
        }

        internal override void OnClear()
        {
            base.OnClear();
            // Runs after the base clear, so the loop only reaches series still enumerable at that
            // point.
            foreach (Chart3DPointSeries series in this)
            {
                series.Parent = null;
            }
        }

        /// <summary>
        /// Adds the rendered object to the end of the object collection.
        /// </summary>
        /// <param name="series">The <see cref="Chart3DPointSeries"/> object to be added to the end of the collection.</param> 
        /// <exception cref="ArgumentException">Argument can't belong to other object</exception>
        public void Add(Chart3DPointSeries series)
        {
            InternalAdd(series);
        }

        /// <summary>
        /// Adds a new <see cref="Chart3DPointSeries"/> object.
        /// </summary>
        /// <returns>The <see cref="Chart3DPointSeries"/> object added.</returns>
        public Chart3DPointSeries AddNewSeries()
        {
            Chart3DPointSeries o = new Chart3DPointSeries();
            Add(o);
            return o;
        }

        /// <summary>
        /// Removes a <see cref="Chart3DPointSeries"/> from the object collection at the specified index.
        /// </summary>
        /// <param name="index">The index of the object to remove.</param>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes a <see cref="Chart3DPointSeries"/> from the collection.
        /// </summary>
        /// <param name="series">The object to remove from the collection.</param>
        public void Remove(Chart3DPointSeries series)
        {
            int index = IndexOf(series);
            if (index >= 0)
                RemoveAt(index);
        }

        /// <summary>
        /// Removes all items from the object collection.
        /// </summary>
        public void Clear()
        {
            InternalClear();
        }

    }
}
