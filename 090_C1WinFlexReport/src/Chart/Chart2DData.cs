/*
 * Extends the base chart data settings with a per-series width and a list of unbound series, and
 * both report edits through OnPropertyChanged. IsDefault folds them into the base check.
 * AssignFrom copies them after the base state. A nested props table adds their writer and reader
 * after the entries the base table registers.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using C1.Win.Document.Serialization;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
	/// Represents the configuration of the 2D chart data.
	/// </summary>
    public class Chart2DData : ChartData
	{
		#region Constants & Fields
        private const string c_SeriesWidth = "SeriesWidth";
        private const string c_UnboundSeriesList = "UnboundSeriesList";

        /// <summary>
        /// Default width of 100 percent, used as the field initializer, the DefaultValue, the
        /// IsDefault test and the default passed to the writer.
        /// </summary>
        private const int c_DefSeriesWidth = 100;
        
        private int _seriesWidth = c_DefSeriesWidth;
        private ChartUnboundDataSeriesCollection _unboundSeriesList;
		#endregion

		#region Ctors
        internal Chart2DData(ChartField chart, Chart2DGroup parent)
            : base(chart, parent)
        {
            // Runs after the base constructor has built the category, series-group and
            // series-value collections, so the unbound list is created last.
            Init();
        }

        private void Init()
	    {
            _unboundSeriesList = new ChartUnboundDataSeriesCollection(this);
            _unboundSeriesList.CollectionChanged += (sender, e) => OnPropertyChanged(c_UnboundSeriesList);
        }  
		#endregion

		#region Object Model
		/// <summary>
		/// Gets or sets the percentage of the full width to be drawn of each series of 3D effect charts.
        /// Valid values are from 10 to 100. 
		/// </summary>
		[C1Description("Chart2DData.SeriesWidth", "The percentage of the full width to be drawn of each series of 3D effect charts. Valid values are from 10 to 100.")]
		[DefaultValue(c_DefSeriesWidth)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int SeriesWidth
        {
            get { return _seriesWidth; }
            set
            {
                // Skipping equal values keeps OnPropertyChanged from firing when nothing changed.
                if (_seriesWidth == value)
                    return;
                _seriesWidth = value;
                OnPropertyChanged(c_SeriesWidth);
            }
        }

	    /// <summary>
        /// Gets the collection of unbound series.
		/// </summary>
        [C1Description("Chart2DData.UnboundSeriesList", "The collection of unbound series.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartUnboundDataSeriesCollection UnboundSeriesList
        {
            get { return _unboundSeriesList; }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
	    private bool ShouldSerializeUnboundSeriesList()
        {
            // True only when the list exists and holds at least one series, so an empty list
            // counts as default and is not written.
            return _unboundSeriesList != null && _unboundSeriesList.Count > 0; 
        }
		#endregion

		#region ISupportsInitialize
	    internal override bool IsDefault
	    {
            get 
            { 
                return 
                    base.IsDefault &&
                    _seriesWidth == c_DefSeriesWidth &&
                    !ShouldSerializeUnboundSeriesList();
            }
	    } 
		#endregion

		#region ICloneable

	    /// <summary>
        /// Copies the specified <see cref="ChartObject"/> into this <see cref="ChartObject"/>.
		/// </summary>
        /// <param name="source">A <see cref="ChartObject"/> to copy.</param>
        public override void AssignFrom(ChartObject source)
		{
            base.AssignFrom(source);
			// A source of another ChartObject type has still gone through the base copy above;
			// only the 2D fields below are skipped.
			Chart2DData src = source as Chart2DData;
			if (src == null)
				return;
			
            _seriesWidth = src._seriesWidth;
            // Copies into the existing collection instead of replacing it, which keeps the
            // CollectionChanged subscription made in Init.
            _unboundSeriesList.AssignFrom(src._unboundSeriesList);
		} 
		#endregion

		#region Serialization
	    internal override IC1PropsTable GetPropsTable()
	    {
	        return s_PropsTable;
	    } 

        private class PropsTable : PropsTable<Chart2DData>
        {
            public PropsTable()
            {
                // The base PropsTable constructor registers the ChartData properties first, so
                // these two entries follow Hole, IsForEachRecord, ColorMode and the three
                // collections.
                RegisterProp(c_SeriesWidth, (w, o) => w.WriteInt(c_SeriesWidth, o._seriesWidth, c_DefSeriesWidth),
                            (r, o) => o._seriesWidth = r.ReadInt());

                RegisterProp(c_UnboundSeriesList, (w, o) => { if (o.ShouldSerializeUnboundSeriesList()) { w.WriteCollection(c_UnboundSeriesList, o._unboundSeriesList); } },
                                                (r, o) => r.ReadCollection(o._unboundSeriesList));
            }
        }

        private readonly static PropsTable s_PropsTable = new PropsTable();
        #endregion
    }
}
