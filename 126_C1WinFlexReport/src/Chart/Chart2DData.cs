/*
 * Keeps the extra data settings of a two-variable chart on top of ChartData: a series width
 * percentage and a collection of series that are not bound to data. A change to either one raises
 * OnPropertyChanged with the property's name. This includes any CollectionChanged event from the
 * unbound series list. Saving and loading go through a nested props table that adds these two
 * entries to the ones the ChartData table already registers. IsDefault and AssignFrom extend their
 * base versions with the same two settings.
 */
using System.ComponentModel;
using SB = System.Text.StringBuilder;
using SW = System.IO.StringWriter;
using ST = System.Text;
using C1.Win.Interop;
using C1.Chart;
using C1.Win.FlexChart;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using SmartAssembly.Attributes;
using System.Linq;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Contains all chart data information. Only used for two-variable charts.
    /// </summary>
    public class Chart2DData : ChartData
	{
		private const string c_SeriesWidth = "SeriesWidth";
		private const string c_UnboundSeriesList = "UnboundSeriesList";

		private const int c_DefSeriesWidth = 100;

		private ChartUnboundDataSeriesCollection _unboundSeriesList;
		private int _seriesWidth = c_DefSeriesWidth;

		/// <summary>
		/// The group parent reaches ChartData as a plain object. Init runs after the base
		/// constructor, so the base collections already exist when the unbound list is created.
		/// </summary>
		internal Chart2DData(ChartField chart, Chart2DGroup parent) : base(chart, parent)
		{
			Init();
		}

		private void Init()
		{
			_unboundSeriesList = new ChartUnboundDataSeriesCollection(this);
			_unboundSeriesList.CollectionChanged += (sender, e) => OnPropertyChanged(c_UnboundSeriesList);
		}

		/// <summary>
		/// Because this derives from ChartData.PropsTable&lt;T&gt;, the base constructor first
		/// registers Hole, IsForEachRecord, ColorMode and the three base collections, and this
		/// constructor then appends the two 2D entries.
		/// </summary>
		private class PropsTable : PropsTable<Chart2DData>
		{
			public PropsTable()
			{
				RegisterProp(c_SeriesWidth, (w, o) =>
				{
					w.WriteInt(c_SeriesWidth, o._seriesWidth, c_DefSeriesWidth);
				},
				(r, o) =>
				{
					// The value goes straight into the field, so loading raises no SeriesWidth
					// change notification.
					o._seriesWidth = r.ReadInt();
				});
				RegisterProp(c_UnboundSeriesList, (w, o) =>
				{
					if (o.ShouldSerializeUnboundSeriesList())
						w.WriteCollection(c_UnboundSeriesList, o._unboundSeriesList, false, false, false, true);
				},
				(r, o) =>
				{
					// Reads into the existing collection rather than replacing it, so the
					// CollectionChanged handler attached in Init stays in place.
					r.ReadCollection(o._unboundSeriesList);
				});
			}
		}

		#region Properties
		private static readonly PropsTable s_PropsTable = new PropsTable();

		/// <summary>
		/// Gets or sets the percentage of the full width to be drawn of each series of 3D effect charts.
		/// </summary>
		/// <remarks>Valid percentage width must be between 10 and 100, and default value is 100.</remarks>
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All), DefaultValue(c_DefSeriesWidth),
		 C1Description("Chart2DData.SeriesWidth", "The percentage of the full width to be drawn of each series of 3D effect charts. Valid values are from 10 to 100.")]
		public int SeriesWidth
		{
			get { return _seriesWidth; }
			set
			{
				if (_seriesWidth == value)
					return;
				_seriesWidth = value;
				OnPropertyChanged(c_SeriesWidth);
			}
		}

		/// <summary>
		/// Gets the collection of <see cref="ChartUnboundDataSeries"/> which provides series that are not bound to data.
		/// </summary>
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All), 
		 C1Description("Chart2DData.UnboundSeriesList", "The collection of unbound series.")]
		public ChartUnboundDataSeriesCollection UnboundSeriesList
		{
			get { return _unboundSeriesList; }
		}
		[DoNotObfuscate]
		private bool ShouldSerializeUnboundSeriesList() { return _unboundSeriesList != null && _unboundSeriesList.Count > 0; }
		#endregion

		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault
					&& _seriesWidth == c_DefSeriesWidth
					&& !ShouldSerializeUnboundSeriesList();
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			// If the source is not a Chart2DData, only the ChartData part is copied.
			Chart2DData src = source as Chart2DData;
			if (src == null)
				return;
			_seriesWidth = src._seriesWidth;
			_unboundSeriesList.AssignFrom(src._unboundSeriesList);
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
    }
}
