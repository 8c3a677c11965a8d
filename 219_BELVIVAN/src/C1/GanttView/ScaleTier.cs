/*
 * Holds the settings of one timescale tier and tells the owning RenvaLin view what to refresh
 * whenever a setter actually changes a value. Save writes the settings as attributes of one XML
 * element with each property's default value. Load reads them back through the same property
 * setters and the same defaults, so loaded values are clamped and trigger refreshes like assigned
 * ones. GetPos, PosToDateTime and CountDays turn dates into integer division positions and back,
 * and count days across a range of positions. They work from Units and, for year-based units, from
 * the fiscal-year settings of the view's Schedule. UpdateFromTierSetting copies a
 * ScaleTierSettings object into the tier through the setters.
 */
using System;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    /// <summary>
    /// Represents a tier of the timescale.
    /// </summary>
    public class ScaleTier
    {
        /// <summary>
        /// Owning view, set once by the constructor; every setter calls back into it, and the
        /// culture, schedule and fiscal formatting are read from it, so it must not be null.
        /// </summary>
        private BELVIVAN.GanttView.RenvaLin _view;
        private ScaleLabelAlignment _align;
        private ScaleLabelInstant _instant;
        private bool _useFiscalYear;
        private bool _visible;
        
        /// <summary>
        /// These starting values match the DefaultValue attributes and the defaults given to Save
        /// and Load, so a change to one has to be made in all three places.
        /// </summary>
        private TimescaleUnits _units = TimescaleUnits.Days;
        private int _count = 1;
        private string _format = string.Empty;
        /// <summary>
        /// The starting width of 24 lies inside the 5 to 500 range that the MinWidth setter
        /// enforces.
        /// </summary>
        private double _minWidth = 24;

        internal ScaleTier(BELVIVAN.GanttView.RenvaLin view)
        {
            _view = view;
        }

        /// <summary>
        /// The caller chooses the element name, so several tiers can be saved under different
        /// names; the attribute names here must stay equal to those read in Load.
        /// </summary>
        internal void Save(System.Xml.XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            XmlUtil.WriteEnum(writer, "units", this.Units, TimescaleUnits.Days);
            XmlUtil.Write(writer, "count", this.Count, 1);
            XmlUtil.Write(writer, "useFiscalYear", this.UseFiscalYear, false);
            XmlUtil.Write(writer, "format", this.Format, string.Empty);
            XmlUtil.WriteEnum(writer, "instant", this.Instant, ScaleLabelInstant.Start);
            XmlUtil.WriteEnum(writer, "align", this.Align, ScaleLabelAlignment.Left);
            XmlUtil.Write(writer, "minWidth", this.MinWidth, 24.0);
            XmlUtil.Write(writer, "visible", this.Visible, false);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Units, Count and MinWidth are assigned before Visible, so their setters decide whether
        /// to mark the zoom factor dirty from the visibility the tier had before loading.
        /// </summary>
        internal void Load(System.Xml.XmlNode node)
        {
            this.Units = XmlUtil.ReadEnum(node, "units", TimescaleUnits.Days);
            this.Count = XmlUtil.Read(node, "count", 1);
            this.UseFiscalYear = XmlUtil.Read(node, "useFiscalYear", false);
            this.Format = XmlUtil.Read(node, "format", string.Empty);
            this.Instant = XmlUtil.ReadEnum(node, "instant", ScaleLabelInstant.Start);
            this.Align = XmlUtil.ReadEnum(node, "align", ScaleLabelAlignment.Left);
            this.MinWidth = XmlUtil.Read(node, "minWidth", 24.0);
            this.Visible = XmlUtil.Read(node, "visible", false);
        }

        /// <summary>
        /// Specifies the units for a timescale.
        /// </summary>
        [C1.Schedule.Localization.C1Description("ScaleTier.Units", "Specifies the units for a timescale.")]
        [System.ComponentModel.DefaultValue(TimescaleUnits.Days)]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [System.ComponentModel.Localizable(true)]
        public TimescaleUnits Units
        {
            get
            {
                return _units;
            }
            set
            {
                // The equality guard keeps repeated assignments of the same value from
                // invalidating the header again.
                if (_units != value)
                {
                    _units = value;
                    // Units is the only setter that passes true to InvalidateHeader; all other
                    // header-affecting setters pass false.
                    _view.InvalidateHeader(true);
                    // Units, Count and MinWidth are the only setters that mark the zoom factor
                    // dirty, and only while the tier is visible or the view is in design mode.
                    if ((_visible || _view.IsDesignMode))
                        _view.MarkZoomFactorAsDirty();
                }
            }
        }

        /// <summary>
        /// Specifies the number of units in a scale division.
        /// </summary>
        [C1.Schedule.Localization.C1Description("ScaleTier.Count", "Specifies the number of units in a scale division.")]
        [System.ComponentModel.DefaultValue((Int32)1)]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [System.ComponentModel.Localizable(true)]
        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                // Count has a lower bound of 1 and no upper bound, so 0 or -5 are stored as 1.
                if (value < 1)
                    value = 1;
                if (_count != value)
                {
                    _count = value;
                    _view.InvalidateHeader(false);
                    if ((_visible || _view.IsDesignMode))
                        _view.MarkZoomFactorAsDirty();
                }
            }
        }

        /// <summary>
        /// Indicates if the fiscal year should be used instead of the calendar year.
        /// </summary>
        [C1.Schedule.Localization.C1Description("ScaleTier.UseFiscalYear", "Indicates if the fiscal year should be used instead of the calendar year.")]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Localizable(true)]
        public bool UseFiscalYear
        {
            get
            {
                return _useFiscalYear;
            }
            set
            {
                if (_useFiscalYear != value)
                {
                    _useFiscalYear = value;
                    _view.InvalidateHeader(false);
                }
            }
        }

        /// <summary>
        /// Specifies the format string for the scale labels.
        /// </summary>
        [C1.Schedule.Localization.C1Description("ScaleTier.Format", "Specifies the format string for the scale labels.")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Localizable(true)]
        public string Format
        {
            get
            {
                return _format;
            }
            set
            {
                // Null is stored as an empty string, so _format is never null and
                // FormatValue(DateTime) can read its Length.
                if (value == null)
                    value = string.Empty;
                if (_format != value)
                {
                    _format = value;
                    _view.InvalidateHeader(false);
                }
            }
        }

        /// <summary>
        /// Specifies the point in time to be displayed as a scale label.
        /// </summary>
        [C1.Schedule.Localization.C1Description("ScaleTier.Instant", "Specifies the point in time to be displayed as a scale label.")]
        [System.ComponentModel.DefaultValue(ScaleLabelInstant.Start)]
        [System.ComponentModel.Localizable(true)]
        public ScaleLabelInstant Instant
        {
            get
            {
                return _instant;
            }
            set
            {
                if (_instant != value)
                {
                    _instant = value;
                    _view.InvalidateHeader(false);
                }
            }
        }

        /// <summary>
        /// Specifies the horizontal alignment of the scale labels.
        /// </summary>
        [C1.Schedule.Localization.C1Description("ScaleTier.Align", "Specifies the horizontal alignment of the scale labels.")]
        [System.ComponentModel.DefaultValue(ScaleLabelAlignment.Left)]
        [System.ComponentModel.Localizable(true)]
        public ScaleLabelAlignment Align
        {
            get
            {
                return _align;
            }
            set
            {
                if (_align != value)
                {
                    _align = value;
                    _view.InvalidateHeader(false);
                }
            }
        }

        /// <summary>
        /// Specifies the minimal width of the scale division.
        /// </summary>
        [C1.Schedule.Localization.C1Description("ScaleTier.MinWidth", "Specifies the minimal width of the scale division.")]
        [System.ComponentModel.DefaultValue((Double)24)]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [System.ComponentModel.Localizable(true)]
        public double MinWidth
        {
            get
            {
                return _minWidth;
            }
            set
            {
                // The width is clamped to the range 5 to 500: 3 becomes 5, 800 becomes 500, and 24
                // is kept.
                if (value < 5)
                    value = 5;
                else if (value > 500)
                    value = 500;
                if (_minWidth != value)
                {
                    _minWidth = value;
                    _view.InvalidateHeader(false);
                    if ((_visible || _view.IsDesignMode))
                        _view.MarkZoomFactorAsDirty();
                }
            }
        }

        /// <summary>
        /// Indicates whether the tier is visible.
        /// </summary>
        [C1.Schedule.Localization.C1Description("ScaleTier.Visible", "Indicates whether the tier is visible.")]
        [System.ComponentModel.DefaultValue(false)]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    // A visibility change only recomputes the header height; it does not
                    // invalidate the header or mark the zoom factor dirty.
                    _view.UpdateHeaderHeight();
                }
            }
        }

        /// <summary>
        /// An empty format gives an empty label without calling the formatter.
        /// </summary>
        internal string FormatValue(DateTime value)
        {
            if (_format.Length > 0)
                return this.FormatValue(value, _format);
            return string.Empty;
        }

        /// <summary>
        /// Converts the specified value using the specified format string.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <param name="format">The format string to use.</param>
        /// <returns>The converted value.</returns>	
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string FormatValue(DateTime value, string format)
		{
			// Calendar formatting uses the view's CultureInfo; with fiscal years the view's own
			// FormatDateTime produces the text instead.
			if (!_useFiscalYear)
				return Util.FormatDateTime(value, format, _view.CultureInfo);
			return _view.FormatDateTime(value, format);
		}

        /// <summary>
        /// Maps a date to a position number for the tier's units, so positions of consecutive
        /// divisions differ by one. For Months, 15 March 2024 gives 2024*12 + 2 = 24290. For
        /// ThirdsOfMonths, days 1–10, 11–20 and 21+ give 0, 1 and 2, so the same date gives 24290*3
        /// + 1 = 72871.
        /// </summary>
        internal int GetPos(DateTime dt)
        {
            int m = 0;
            if (_units == TimescaleUnits.Months)
            {
                m = dt.Year * 12 + dt.Month - 1;
            }
            else if (_units == TimescaleUnits.ThirdsOfMonths)
            {
                m = dt.Day;
                m = m <= 10 ? 0 : m <= 20 ? 1 : 2;
                m = m + (dt.Year * 12 + dt.Month - 1) * 3;
            }
            else
            {
                // Without fiscal years the year starts in January and the starting-year flag is
                // true, which gives plain calendar years.
                FirstMonthOfFY firstMonthOfFY = FirstMonthOfFY.January;
                bool useStartingYearForFY = true;
				if (_useFiscalYear)
				{
					var schedule = _view.Schedule;
					firstMonthOfFY = schedule.FirstMonthOfFY;
					useStartingYearForFY = schedule.UseStartingYearForFY;
				}
                // Any unit other than Months, ThirdsOfMonths, Quarters and HalfYears, Days
                // included, returns just this year number.
                m = Util.GetYear(dt, firstMonthOfFY, useStartingYearForFY);
                // The year is multiplied by 4 or 2 and the part of the year is added;
                // PosToDateTime recovers the part with m & 3 or m & 1, which inverts this only
                // when GetQuarter returns 0 to 3 and GetHalfOfYear returns 0 or 1.
                if (_units == TimescaleUnits.Quarters)
                    m = (m << 2) + Util.GetQuarter(dt, firstMonthOfFY);
                else if (_units == TimescaleUnits.HalfYears)
                    m = (m << 1) + Util.GetHalfOfYear(dt, firstMonthOfFY);
            }
            return m;
        }

        /// <summary>
        /// Inverse of GetPos, giving the first day of the division. Months: 24290 gives year 2024,
        /// month 24290 % 12 + 1 = 3, that is 1 March 2024. Thirds: 72871 / 36 = 2024, 72871 / 3 %
        /// 12 + 1 = 3, and 72871 % 3 * 10 + 1 = 11, that is 11 March 2024, the start of the third
        /// that holds 15 March.
        /// </summary>
        internal DateTime PosToDateTime(int m)
        {
            if (_units == TimescaleUnits.Months)
            {
                return new DateTime(m / 12, (m % 12) + 1, 1);
            }
            else if (_units == TimescaleUnits.ThirdsOfMonths)
            {
                return new DateTime(m / 36, m / 3 % 12 + 1, m % 3 * 10 + 1);
            }
            else
            {
                FirstMonthOfFY firstMonthOfFY = FirstMonthOfFY.January;
                bool useStartingYearForFY = true;
				if (_useFiscalYear)
				{
					var schedule = _view.Schedule;
					firstMonthOfFY = schedule.FirstMonthOfFY;
					useStartingYearForFY = schedule.UseStartingYearForFY;
				}
                switch (_units)
                {
                    case TimescaleUnits.Quarters:
                        // The quarter's starting month offset is (m & 3) * 3, that is 0, 3, 6 or 9
                        // months into the year chosen by the fiscal settings.
                        return Util.PosToDate(m >> 2, (m & 3) * 3, firstMonthOfFY, useStartingYearForFY);
                    case TimescaleUnits.HalfYears:
                        return Util.PosToDate(m >> 1, (m & 1) * 6, firstMonthOfFY, useStartingYearForFY);
                    case TimescaleUnits.Years:
                        return Util.PosToDate(m, 0, firstMonthOfFY, useStartingYearForFY);
                }
            }

            // Days and every other unit not handled above give DateTime.MinValue.
            return DateTime.MinValue;
        }

        /// <summary>
        /// Counts the days in positions m0 (inclusive) to m1 (exclusive); when m0 &gt;= m1, and for
        /// units not handled below such as Days, the result is 0.
        /// </summary>
        internal int CountDays(int m0, int m1)
        {
            int num = 0;
            if (_units == TimescaleUnits.Months)
            {
                while (m0 < m1)
                {
                    num = num + DateTime.DaysInMonth((m0 / 12), (m0 % 12) + 1);
                    
                    m0++;
                }
            }
            else if (_units == TimescaleUnits.ThirdsOfMonths)
            {
                while (m0 < m1)
                {
                    // The first two thirds of a month always have 10 days and the last third has
                    // the rest; for February 2024 the last third has 29 - 20 = 9 days.
                    if (m0 % 3 == 2)
                    {
                        num += DateTime.DaysInMonth(m0 / 36, m0 / 3 % 12 + 1) - 20;
                    }
                    else
                    {
                        num += 10;
                    }
                    m0++;
                }
            }
            else
            {
                FirstMonthOfFY firstMonthOfFY = FirstMonthOfFY.January;
                bool useStartingYearForFY = true;
				if (_useFiscalYear)
				{
					var schedule = _view.Schedule;
					firstMonthOfFY = schedule.FirstMonthOfFY;
					useStartingYearForFY = schedule.UseStartingYearForFY;
				}
                switch (_units)
                {
                    case TimescaleUnits.Quarters:
                        while (m0 < m1)
                        {
                            // Sums the three months of the quarter, starting at month offset (m0 &
                            // 3) * 3, with Util.DaysInMonth so that fiscal months are counted
                            // correctly.
                            int sm = (m0 & 3) * 3;
                            int m;
                            for (m = sm; m < sm + 3; m++)
                            {
                                num = num + Util.DaysInMonth((m0 >> 2), m, firstMonthOfFY, useStartingYearForFY);
                            }
                            m0++;
                        }
                        break;
                    case TimescaleUnits.HalfYears:
                        while (m0 < m1)
                        {
                            int sm = (m0 & 1) * 6;
                            for (int m = sm; m < sm + 6; m++)
                            {
                                num += Util.DaysInMonth((m0 >> 1), m, firstMonthOfFY, useStartingYearForFY);
                            }
                            m0++;
                        }
                        break;
                    case TimescaleUnits.Years:
                        while (m0 < m1)
                        {
                            for (int m = 0; m < 12; m++)
                            {
                                num += Util.DaysInMonth(m0, m, firstMonthOfFY, useStartingYearForFY);
                            }
                            m0++;
                        }
                        break;
                }
            }
            return num;
        }

        /// <summary>
        /// Visible is assigned first, so the following Units, Count and MinWidth setters already
        /// see the new visibility when they decide whether to mark the zoom factor dirty.
        /// </summary>
        internal void UpdateFromTierSetting(ScaleTierSettings settings)
        {
            Visible = settings.Visible;
            Units = settings.Units;
            Count = settings.Count;
            MinWidth = settings.MinWidth;
            UseFiscalYear = settings.UseFiscalYear;
            Instant = settings.Instant;
            Align = settings.Align;
            Format = settings.Format;
        }
    }
}
