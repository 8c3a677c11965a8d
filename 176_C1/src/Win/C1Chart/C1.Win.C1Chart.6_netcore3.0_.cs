/*
 * Holds the histogram interval settings of one chart data series and exposes the series' computed
 * histogram results. Each setter tells the owning series of the change, and ChangeData decides
 * from the interval creation method whether the data must also be recomputed. The ShouldSerialize
 * methods and GetHiddenProperties expose or hide the start, width and count settings according to
 * that method. calculateAutomaticIntervals derives a start and width from the series' Y
 * statistics. Two event argument classes carry a series and its Graphics for drawing events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Win.C1ChartBase;

#nullable enable

namespace C1.Win.C1Chart
{
	#region **intervale
	[TypeConverter(typeof(HiddenPropsTypeConverter))]
	public class ChartHistogram
	{
		private int _intervalNumber = 7;
		private DisplayTypeEnum _displayType;
		private IntervalMethodEnum _intervalCreationMethod;
		private double _intervalStart;
		private double _intervalWidth = 1.0;
		/// <summary>
		/// Owning series; it stays null when the parameterless constructor is used, and the
		/// notifying members then do nothing.
		/// </summary>
		internal ChartDataSeries m_series;

		internal ChartHistogram()
		{
		}

		internal ChartHistogram(ChartDataSeries cds)
		{
			m_series = cds;
		}

		/// <summary>
		/// True only when no interval setting needs serializing and the display type and creation
		/// method are still at their defaults.
		/// </summary>
		internal bool IsDefault => !ShouldSerializeIntervalNumber() && !ShouldSerializeIntervalStart() && !ShouldSerializeIntervalWidth() && _displayType.Equals(DisplayTypeEnum.Histogram) && _intervalCreationMethod.Equals(IntervalMethodEnum.Automatic);

		[DefaultValue(DisplayTypeEnum.Histogram)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the method used to display the frequency data.")]
		[XmlAttribute]
		public DisplayTypeEnum DisplayType
		{
			get
			{
				return _displayType;
			}
			set
			{
				// Only a real change notifies, and no recomputation is requested because the
				// intervals themselves are unchanged.
				if (!_displayType.Equals(value))
				{
					_displayType = value;
					NotifyChanges();
				}
			}
		}

		[DefaultValue(IntervalMethodEnum.Automatic)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Gets or sets the method used to specify the histogram intervals.")]
		[XmlAttribute]
		public IntervalMethodEnum IntervalCreationMethod
		{
			get
			{
				return _intervalCreationMethod;
			}
			set
			{
				_intervalCreationMethod = value;
				NotifyChanges();
				// Code 0 makes ChangeData recompute under every creation method.
				ChangeData(0);
			}
		}

		[DefaultValue(7)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the number of intervals in the histogram.")]
		[XmlAttribute]
		public int IntervalNumber
		{
			get
			{
				return _intervalNumber;
			}
			set
			{
				_intervalNumber = value;
				NotifyChanges();
				ChangeData(1);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeIntervalNumber()
		{
			// Under XDataBoundaries the count is also hidden by GetHiddenProperties, so it is
			// never serialized there.
			if (_intervalCreationMethod.Equals(IntervalMethodEnum.XDataBoundaries))
			{
				return false;
			}
			return !(IntervalNumber == 7);
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the numeric value of the beginning of the first interval.")]
		[XmlAttribute]
		public double IntervalStart
		{
			get
			{
				return _intervalStart;
			}
			set
			{
				_intervalStart = value;
				NotifyChanges();
				ChangeData(2);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeIntervalStart()
		{
			return _intervalCreationMethod.Equals(IntervalMethodEnum.SemiAutomatic);
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the numeric value of the width of the each interval.")]
		[XmlAttribute]
		public double IntervalWidth
		{
			get
			{
				return _intervalWidth;
			}
			set
			{
				_intervalWidth = value;
				NotifyChanges();
				ChangeData(2);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeIntervalWidth()
		{
			return _intervalCreationMethod.Equals(IntervalMethodEnum.SemiAutomatic);
		}

		[C1Description("Gets the numeric count of values less than the first interval.")]
		public double BelowIntervalCount
		{
			get
			{
				if (m_series != null && m_series._isHistogram)
				{
					// Index 0 of the outside counts holds values below the first interval, and
					// index 1 holds values above the last.
					return m_series.m_histogramData.GetOutsideCounts()[0];
				}
				return 0.0;
			}
		}

		[C1Description("Gets the boundary values of each interval used for the histogram.")]
		public double[] IntervalBounds
		{
			get
			{
				if (m_series != null && m_series._isHistogram)
				{
					// A copy is returned, so callers cannot alter the series' stored bounds; the
					// result is null until the series is a histogram.
					return (double[])m_series.m_histogramData.GetIntervalBounds().Clone();
				}
				return null;
			}
		}

		[C1Description("Gets the numeric count of values in each interval.")]
		public double[] IntervalCounts
		{
			get
			{
				if (m_series != null && m_series._isHistogram)
				{
					return (double[])m_series.m_histogramData.GetIntervalCounts().Clone();
				}
				return null;
			}
		}

		[C1Description("Gets the numeric count of values greater than the last interval.")]
		public double AboveIntervalCount
		{
			get
			{
				if (m_series != null && m_series._isHistogram)
				{
					return m_series.m_histogramData.GetOutsideCounts()[1];
				}
				return 0.0;
			}
		}

		/// <summary>
		/// Code 1 comes from IntervalNumber and code 2 from IntervalStart or IntervalWidth. A count
		/// change recomputes under Automatic and SemiAutomatic, while a start or width change
		/// recomputes only under SemiAutomatic, since Automatic reduces 2 only to 1.
		/// </summary>
		private void ChangeData(int maybe)
		{
			if (maybe != 0)
			{
				switch (_intervalCreationMethod)
				{
				case IntervalMethodEnum.XDataBoundaries:
					break;
				case IntervalMethodEnum.Automatic:
					maybe--;
					break;
				case IntervalMethodEnum.SemiAutomatic:
					maybe = 0;
					break;
				}
			}
			if (maybe == 0 && m_series != null)
			{
				m_series.OnDataSeriesChanged(new ChartDataSeriesEventArgs());
			}
		}

		/// <summary>
		/// Requires m_series to be set. Example with 7 intervals, mean 10, deviation 2, minimum 5
		/// and maximum 14: low 3 is raised to 5, high 17 is lowered to 14*8/7 = 16, and the width
		/// is 11/7, about 1.571, before rounding.
		/// </summary>
		internal void calculateAutomaticIntervals(out double start, out double width)
		{
			StatisticalData statistics = m_series.Y.Statistics;
			double mean = statistics.Mean;
			double stdDev = statistics.StdDev;
			double dataMax = statistics.DataMax;
			double dataMin = statistics.DataMin;
			// With no data every statistic is treated as 0, so the equal-bounds step below yields
			// -0.5 to 0.5.
			if (statistics.N == 0)
			{
				mean = (stdDev = (dataMax = (dataMin = 0.0)));
			}
			if (double.IsNaN(stdDev))
			{
				stdDev = 0.0;
			}
			double low = mean - 3.5 * stdDev;
			if (low < dataMin)
			{
				low = dataMin;
			}
			double high = mean + 3.5 * stdDev;
			if (high > dataMax)
			{
				// When the 3.5-sigma bound is above the data maximum, the top is pulled down to
				// the maximum plus one interval's share, never lower than the 3.5-sigma value. For
				// a negative or zero maximum this limit is not above the maximum, so the top is left
				// at the 3.5-sigma value.
				double limit = dataMax * (double)(_intervalNumber + 1) / (double)_intervalNumber;
				if (limit < high && limit > dataMax)
				{
					high = limit;
				}
			}
			// This widens a zero range, such as a constant series with zero deviation, so the
			// width is never zero.
			if (low == high)
			{
				low -= 0.5;
				high += 0.5;
			}
			start = low;
			width = (high - low) / (double)_intervalNumber;
			// Rounding is skipped on a logarithmic X axis. Otherwise each value is rounded to a
			// precision derived from its own magnitude, and any precision outside 0..15 falls back
			// to 0.
			if (!m_series._group._chart._chartarea.AxisX.IsLogarithmic)
			{
				int precision = baseChartUtils.NicePrecision(high - low);
				if (precision < 0 || precision > 15)
				{
					precision = 0;
				}
				start = Math.Round(start, precision);
				precision = baseChartUtils.NicePrecision(width);
				if (precision < 0 || precision > 15)
				{
					precision = 0;
				}
				width = Math.Round(width, precision);
			}
		}

		private void NotifyChanges()
		{
			if (m_series != null)
			{
				m_series.NotifyChanges();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetHiddenProperties()
		{
			string[] result = null;
			// SemiAutomatic falls through the switch and returns null, so no property is hidden.
			switch (_intervalCreationMethod)
			{
			case IntervalMethodEnum.Automatic:
				result = new string[2] { "IntervalStart", "IntervalWidth" };
				break;
			case IntervalMethodEnum.XDataBoundaries:
				result = new string[3] { "IntervalStart", "IntervalWidth", "IntervalNumber" };
				break;
			}
			return result;
		}
	}
	#endregion
}

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Passes the series being drawn and the Graphics surface it is drawn on.
	/// </summary>
	public class PostDrawSeriesEventArgs : EventArgs
	{
		private Graphics _graphics;
		private ChartDataSeries _ds;

		internal PostDrawSeriesEventArgs(ChartDataSeries ds, Graphics g)
		{
			_ds = ds;
			_graphics = g;
		}

		public Graphics Graphics => _graphics;

		public ChartDataSeries Series => _ds;
	}

	public class DrawSeriesEventArgs : PostDrawSeriesEventArgs
	{
		private bool _cancel;

		internal DrawSeriesEventArgs(ChartDataSeries ds, Graphics g)
			: base(ds, g)
		{
		}

		/// <summary>
		/// A flag that handlers can set. This class only stores it; acting on it is left to the
		/// code that raises the event.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return _cancel;
			}
			set
			{
				_cancel = value;
			}
		}
	}
}
