/*
 * Holds the data settings of a chart field: a hole value, a per-record flag, a color mode, and
 * three owned collections for category groups, series groups and series values. Each setter and
 * each CollectionChanged event raises OnPropertyChanged under the property's name. Saving and
 * loading use a generic props table of writer and reader pairs keyed by those same names, which
 * derived data classes extend. IsDefault and AssignFrom cover the same settings, while the chart
 * and parent given to the constructor stay fixed.
 */
using System;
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
    /// Contains all chart data information.
    /// </summary>
    public class ChartData : ChartObject
	{
		private const string c_Hole = "Hole";
		private const string c_IsForEachRecord = "IsForEachRecord";
		private const string c_ColorMode = "ColorMode";
		private const string c_CategoryGroups = "CategoryGroups";
		private const string c_SeriesGroups = "SeriesGroups";
		private const string c_SeriesValues = "SeriesValues";

		/// <summary>
		/// Double.MaxValue is the default hole value: the Hole writer receives it as its default,
		/// and IsDefault compares against it.
		/// </summary>
		private const double c_DefHole = Double.MaxValue;
		private const Boolean c_DefIsForEachRecord = false;
		private const ChartColorMode c_DefColorMode = ChartColorMode.Default;

		private Boolean _isForEachRecord = c_DefIsForEachRecord;
		private ChartColorMode _colorMode = ChartColorMode.Default;
		private ChartDataGroupsCollection _categoryGroups;
		private ChartDataGroupsCollection _seriesGroups;
		private ChartDataSeriesCollection _seriesValues;
		private double _hole = c_DefHole;
		private ChartField _chart;
		private object _parent;

		internal ChartData(ChartField chart, object parent)
		{
			_chart = chart;
			_parent = parent;
			Init();
		}

		/// <summary>
		/// The flag passed to each groups collection sets the prefix for generated names. With a
		/// chart named Chart1, unnamed category groups get the first free name of
		/// Chart1_CategoryGroup0, Chart1_CategoryGroup1 and so on, while series groups get
		/// Chart1_SeriesGroup0 and onward.
		/// </summary>
		private void Init()
		{
			_categoryGroups = new ChartDataGroupsCollection(this, true);
			_seriesGroups = new ChartDataGroupsCollection(this, false);
			_seriesValues = new ChartDataSeriesCollection(this);

			_categoryGroups.CollectionChanged += (sender, e) => OnPropertyChanged(c_CategoryGroups);
			_seriesGroups.CollectionChanged += (sender, e) => OnPropertyChanged(c_SeriesGroups);
			_seriesValues.CollectionChanged += (sender, e) => OnPropertyChanged(c_SeriesValues);
		}

		/// <summary>
		/// The group collections read Chart.Name from here when they name a new group, so a null
		/// chart would make adding an unnamed group throw.
		/// </summary>
		internal ChartField Chart { get { return _chart; } }

		internal object Parent { get { return _parent; } }

		/// <summary>
		/// Generic so that derived tables such as the Chart2DData one can build on these
		/// registrations. The lambdas can reach ChartData's private fields because the table is
		/// nested in ChartData and T is constrained to it.
		/// </summary>
		internal class PropsTable<T> : C1PropsTable<T> where T : ChartData
		{
			public PropsTable()
			{
				RegisterProp(c_Hole, (w, o) =>
				{
					w.WriteDouble(c_Hole, o._hole, c_DefHole);
				},
				(r, o) =>
				{
					// Every reader in this table sets the field directly, so loading raises no
					// change notifications.
					o._hole = r.ReadDouble();
				});
				RegisterProp(c_IsForEachRecord, (w, o) =>
				{
					w.WriteBool(c_IsForEachRecord, o._isForEachRecord, c_DefIsForEachRecord);
				},
				(r, o) =>
				{
					o._isForEachRecord = r.ReadBool();
				});
				RegisterProp(c_ColorMode, (w, o) =>
				{
					w.WriteEnum(c_ColorMode, o._colorMode, c_DefColorMode);
				},
				(r, o) =>
				{
					o._colorMode = r.ReadEnum<ChartColorMode>();
				});
				// Each collection is written only when it is non-empty. It is read into the
				// existing instance, so the handlers attached in Init stay in place.
				RegisterProp(c_CategoryGroups, (w, o) =>
				{
					if (o.ShouldSerializeCategoryGroups())
						w.WriteCollection(c_CategoryGroups, o._categoryGroups, false, false, false, true);
				},
				(r, o) =>
				{
					r.ReadCollection(o._categoryGroups);
				});
				RegisterProp(c_SeriesGroups, (w, o) =>
				{
					if (o.ShouldSerializeSeriesGroups())
						w.WriteCollection(c_SeriesGroups, o._seriesGroups, false, false, false, true);
				},
				(r, o) =>
				{
					r.ReadCollection(o._seriesGroups);
				});
				RegisterProp(c_SeriesValues, (w, o) =>
				{
					if (o.ShouldSerializeSeriesValues())
						w.WriteCollection(c_SeriesValues, o._seriesValues, false, false, false, true);
				},
				(r, o) =>
				{
					r.ReadCollection(o._seriesValues);
				});
			}
		}

		#region Properties
		/// <summary>
		/// One table instance is shared by every plain ChartData object; Chart2DData returns its
		/// own table instead.
		/// </summary>
		private static readonly PropsTable<ChartData> s_PropsTable = new PropsTable<ChartData>();

		/// <summary>
		/// A value for data holes. Data holes are used as placeholders for data points that indicate data is normally
		/// present but not in this case.
		/// </summary>
		[C1Description("ChartData.Hole", "The data hole value. Data holes are used as placeholders for data points that indicate data is normally present but not in this case.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All), DefaultValue(c_DefHole)]
		public double Hole
		{
			get { return _hole; }
			set
			{
				// Because this compares with ==, NaN never equals itself: setting NaN again raises
				// a notification every time, and IsDefault is false for it.
				if (_hole == value)
					return;
				_hole = value;
				OnPropertyChanged(c_Hole);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to select data by each record.
		/// This property is <b>False</b> by default.
		/// </summary>
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All), DefaultValue(c_DefIsForEachRecord),
		C1Description("ChartData.IsForEachRecord", "Indicates whether the data is selected by each record.")]
		public Boolean IsForEachRecord
		{
			get { return _isForEachRecord; }
			set
			{
				if (_isForEachRecord == value)
					return;
				_isForEachRecord = value;
				OnPropertyChanged(c_IsForEachRecord);
			}
		}

		/// <summary>
		/// How to color each category and series.
		/// This property is <see cref="ChartColorMode.Default"/> by default.
		/// </summary>
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All), DefaultValue(c_DefColorMode),
		C1Description("ChartData.ColorMode", "The mode for setting the color of each category and series.")]
		public ChartColorMode ColorMode
		{
			get { return _colorMode; }
			set
			{
				if (_colorMode == value)
					return;
				_colorMode = value;
				OnPropertyChanged(c_ColorMode);
			}
		}

		/// <summary>
		/// Gets the collection of category groups which provide labels for X-axis.
		/// If <see cref="CategoryGroups"/> has no groups, then all records are in one group.
		/// </summary>
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All),
		 C1Description("ChartData.CategoryGroups", "The collection of category groups which provide labels for X-Axis. Empty groups all records in one group.")]
		public ChartDataGroupsCollection CategoryGroups { get { return _categoryGroups; } }
		/// <summary>
		/// No null check is needed here because Init creates all three collections in the
		/// constructor. ComponentModel finds each ShouldSerialize method by name, so the name must
		/// keep matching its property.
		/// </summary>
		[DoNotObfuscate]
		private bool ShouldSerializeCategoryGroups() { return _categoryGroups.Count > 0; }

		/// <summary>
		/// Gets the collection of optional series groups.
		/// </summary>
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All),
		 C1Description("ChartData.SeriesGroups", "The collection of optional series group for extra levels of data.")]
		public ChartDataGroupsCollection SeriesGroups { get { return _seriesGroups; } }
		[DoNotObfuscate]
		private bool ShouldSerializeSeriesGroups() { return _seriesGroups.Count > 0; }

		/// <summary>
		/// Gets the collection of series values which define the template of each series.
		/// </summary>
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All),
		 C1Description("ChartData.SeriesValues", "The collection of series values which define the template of each series.")]
		public ChartDataSeriesCollection SeriesValues { get { return _seriesValues; } }
		[DoNotObfuscate]
		private bool ShouldSerializeSeriesValues() { return _seriesValues.Count > 0; }
		#endregion

		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault
					&& _hole == c_DefHole
					&& _isForEachRecord == c_DefIsForEachRecord
					&& _colorMode == c_DefColorMode
					&& !ShouldSerializeCategoryGroups()
					&& !ShouldSerializeSeriesGroups()
					&& !ShouldSerializeSeriesValues();
			}
		}

		/// <summary>
		/// If the source is not a ChartData, only the ChartObject part is copied. Scalar fields are
		/// set directly without notification, and collection contents are copied into the existing
		/// instances. The chart and parent are left unchanged, so the copy stays attached to its
		/// own chart.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			ChartData src = source as ChartData;
			if (src == null)
				return;
			_hole = src._hole;
			_isForEachRecord = src._isForEachRecord;
			_colorMode = src._colorMode;
			_categoryGroups.AssignFrom(src._categoryGroups);
			_seriesGroups.AssignFrom(src._seriesGroups);
			_seriesValues.AssignFrom(src._seriesValues);
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
    }
}
