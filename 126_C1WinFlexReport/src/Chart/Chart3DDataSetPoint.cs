using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using C1.Win.C1Document.Serialization;
using SmartAssembly.Attributes;
using System;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Defines a collection of Series objects that allow you to plot chart3d dataset point.
    /// </summary>
    public class Chart3DDataSetPoint : ChartObject
    {
        /// <summary>
        /// This key is both the change notification name and the saved element name, so changing
        /// its spelling would stop older files loading this collection.
        /// </summary>
        private const string c_SeriesCollection = "SeriesCollectionn";

        private Chart3DPointSeriesCollection _seriesList;

        #region Construction

        /// <summary>
        /// Initialize a new instance of the <see cref="Chart3DDataSetPoint"/> class.
        /// </summary>
        public Chart3DDataSetPoint()
        {
            Init();
        }

        private void Init()
        {
            _seriesList = new Chart3DPointSeriesCollection(this);
            // Any add, remove or clear in the series list is raised as a change of this object.
            _seriesList.CollectionChanged += (s, e) => OnPropertyChanged(c_SeriesCollection);
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets the collection of point series of the <see cref="Chart3DDataSetPoint"/> object.
        /// </summary>
        [C1Description("Chart3DDataSetPoint.SeriesCollection", "The collection of point series.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DPointSeriesCollection SeriesCollection
        {
            get
            {
                return _seriesList;
            }
        }

        /// <summary>
        /// A value indicating whether the <see cref="SeriesCollection"/> property should be serialized.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeSeriesCollection()
        {
            // An empty collection is not written and counts as default.
            return _seriesList != null && _seriesList.Count > 0;
        }
        #endregion

        #region Serialization Support

        internal override bool IsDefault
        {
            get
            { 
                return base.IsDefault && !ShouldSerializeSeriesCollection();
            }
        }
        #endregion

        /// <summary>Assigns one instance of the <see cref="Chart3DDataSetPoint" /> class to another. </summary>
        /// <param name="source">The object to be copied.</param>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="source" /> is <see langword="null" />.</exception>
        /// <exception cref="T:System.InvalidCastException">
        ///   <paramref name="source" /> and the target object are two objects that cannot be assigned to each other.</exception>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var dataSet = source as Chart3DDataSetPoint;
            if (dataSet == null)
                return;

            // Copies into the existing collection, so the collection instance and its change
            // subscription are kept.
            _seriesList.AssignFrom(dataSet._seriesList);
        }

        internal bool HasUnboundData()
        {
            return _seriesList.Count > 0;
        }

        #region Serialization support

        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        internal class PropsTable : C1PropsTable<Chart3DDataSetPoint>
        {
            public PropsTable()
            {
                RegisterProp(c_SeriesCollection,
                    (w, o) =>
                    {
                        // Nothing is written when there are no series; reading then leaves the
                        // collection empty.
                        if (o.ShouldSerializeSeriesCollection())
                            w.WriteCollection(c_SeriesCollection, o._seriesList, false, false, false, true);
                    },
                    (r, o) => r.ReadCollection(o._seriesList, null)
                );
            }
        }

        #endregion
    }
}
