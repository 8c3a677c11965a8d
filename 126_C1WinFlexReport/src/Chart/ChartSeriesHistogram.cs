/*
 * Holds five histogram settings for a chart series: display type, how intervals are created,
 * interval count, start and width. Each setter does nothing on an equal value and otherwise stores
 * it and raises OnPropertyChanged with the name constant, which is also the serialization key.
 * IsDefault combines the base check with comparisons against the c_Def constants, and AssignFrom
 * copies the base properties before the histogram fields. One static PropsTable, shared by all
 * instances, maps each name to a writer that is given the matching default and a reader that sets
 * the field.
 */
using System.ComponentModel;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents <see cref="ChartObject"/> that defines histogram properties.
	/// </summary>
	public class ChartSeriesHistogram : ChartObject
	{
		#region Property names

		private const string c_DisplayType = "DisplayType";
		private const string c_IntervalCreationMethod = "IntervalCreationMethod";
		private const string c_IntervalNumber = "IntervalNumber";
		private const string c_IntervalStart = "IntervalStart";
		private const string c_IntervalWidth = "IntervalWidth";
		#endregion

		#region Default values

		/// <summary>
		/// These defaults feed IsDefault and the writers, while the field initializers and
		/// DefaultValue attributes repeat the same values as literals, so changing a default means
		/// keeping all three in step.
		/// </summary>
		private const ChartHistogramDisplayType c_DefDisplayType = ChartHistogramDisplayType.Histogram;
		private const ChartHistogramIntervalMethod c_DefIntervalCreationMethod = ChartHistogramIntervalMethod.Automatic;
		private const int c_DefIntervalNumber = 7;
		private const double c_DefIntervalStart = 0;
		private const double c_DefIntervalWidth = 1;

		#endregion

		#region Fields

		private ChartHistogramDisplayType _displayType = ChartHistogramDisplayType.Histogram;
		private ChartHistogramIntervalMethod _intervalCreationMethod = ChartHistogramIntervalMethod.Automatic;
		private int _intervalNumber = 7;
		/// <summary>
		/// No initializer, so it starts at 0, matching c_DefIntervalStart.
		/// </summary>
		private double _intervalStart;
		private double _intervalWidth = 1;

		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the method used to display the frequency data.
		/// </summary>
		[C1Description("ChartSeriesHistogram.DisplayType", "The method used to display the frequency data.")]
		[DefaultValue(ChartHistogramDisplayType.Histogram)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartHistogramDisplayType DisplayType
		{
			get => _displayType;
			set
			{
				// Because of this check, assigning the current value raises no notification; for
				// the double properties a NaN never compares equal, so assigning NaN again still
				// notifies.
				if (_displayType == value)
					return;
				_displayType = value;
				OnPropertyChanged(c_DisplayType);
			}
		}

		/// <summary>
		/// Gets or sets the method used to specify the histogram intervals.
		/// </summary>
		[C1Description("ChartSeriesHistogram.IntervalCreationMethod", "The method used to specify the histogram intervals.")]
		[DefaultValue(ChartHistogramIntervalMethod.Automatic)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartHistogramIntervalMethod IntervalCreationMethod
		{
			get => _intervalCreationMethod;
			set
			{
				if (_intervalCreationMethod == value)
					return;
				_intervalCreationMethod = value;
				OnPropertyChanged(c_IntervalCreationMethod);
			}
		}

		/// <summary>
		/// Gets or sets the number of intervals in the histogram.
		/// </summary>
		[C1Description("ChartSeriesHistogram.IntervalNumber", "The number of intervals in the histogram.")]
		[DefaultValue(7)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int IntervalNumber
		{
			get => _intervalNumber;
			set
			{
				// No range check is made, so 0 or a negative count is stored as given.
				if (_intervalNumber == value)
					return;
				_intervalNumber = value;
				OnPropertyChanged(c_IntervalNumber);
			}
		}

		/// <summary>
		/// Gets or sets the numeric value of the beginning of the first interval.
		/// </summary>
		[C1Description("ChartSeriesHistogram.IntervalStart", "The numeric value of the beginning of the first interval.")]
		[DefaultValue(0d)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double IntervalStart
		{
			get => _intervalStart;
			set
			{
				if (_intervalStart == value)
					return;
				_intervalStart = value;
				OnPropertyChanged(c_IntervalStart);
			}
		}

		/// <summary>
		/// Gets or sets the numeric value of the width of each interval.
		/// </summary>
		[C1Description("ChartSeriesHistogram.IntervalWidth", "The numeric value of the width of each interval.")]
		[DefaultValue(1d)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double IntervalWidth
		{
			get => _intervalWidth;
			set
			{
				if (_intervalWidth == value)
					return;
				_intervalWidth = value;
				OnPropertyChanged(c_IntervalWidth);
			}
		}

		/// <summary>
		/// Any single difference makes this false; for example, setting IntervalNumber from 7 to 10
		/// makes IsDefault false even if everything else is unchanged.
		/// </summary>
		internal override bool IsDefault => base.IsDefault
			&& _displayType == c_DefDisplayType
			&& _intervalCreationMethod == c_DefIntervalCreationMethod
			&& _intervalNumber == c_DefIntervalNumber
			&& _intervalStart == c_DefIntervalStart
			&& _intervalWidth == c_DefIntervalWidth;
		#endregion

		/// <summary>
		/// Copies all properties of specified <see cref="ChartObject"/> to this object.
		/// </summary>
		/// <param name="source"><see cref="ChartObject"/> to copy properties from.</param>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			// A source of another ChartObject type contributes only the base properties copied
			// above.
			if (!(source is ChartSeriesHistogram src))
				return;

			// Fields are assigned directly rather than through the setters, so copying raises no
			// PropertyChanged for these values.
			_displayType = src._displayType;
			_intervalCreationMethod = src._intervalCreationMethod;
			_intervalNumber = src._intervalNumber;
			_intervalStart = src._intervalStart;
			_intervalWidth = src._intervalWidth;
		}

		internal override IC1PropsTable GetPropsTable() => s_PropsTable;

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<ChartSeriesHistogram>
		{
			public PropsTable()
			{
				// Each reader assigns the field directly, so loading values also bypasses the
				// setters and their change notifications.
				RegisterProp(c_DisplayType,
					(w, o) => w.WriteEnum(c_DisplayType, o._displayType, c_DefDisplayType),
					(r, o) => o._displayType = r.ReadEnum<ChartHistogramDisplayType>());

				RegisterProp(c_IntervalCreationMethod,
					(w, o) => w.WriteEnum(c_IntervalCreationMethod, o._intervalCreationMethod, c_DefIntervalCreationMethod),
					(r, o) => o._intervalCreationMethod = r.ReadEnum<ChartHistogramIntervalMethod>());

				RegisterProp(c_IntervalNumber,
					(w, o) => w.WriteInt(c_IntervalNumber, o._intervalNumber, c_DefIntervalNumber),
					(r, o) => o._intervalNumber = r.ReadInt());

				RegisterProp(c_IntervalStart,
					(w, o) => w.WriteDouble(c_IntervalStart, o._intervalStart, c_DefIntervalStart),
					(r, o) => o._intervalStart = r.ReadDouble());

				RegisterProp(c_IntervalWidth,
					(w, o) => w.WriteDouble(c_IntervalWidth, o._intervalWidth, c_DefIntervalWidth),
					(r, o) => o._intervalWidth = r.ReadDouble());
			}
		}
	}
}
