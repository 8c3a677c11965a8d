/*
 * Holds the settings of one timescale tier in a Gantt view's header and maps dates to integer
 * division positions and back. Each setter normalizes its input, ignores unchanged values, and on
 * a real change calls back into the owning view: most settings invalidate the header, and Units,
 * Count and MinWidth also mark the zoom factor dirty when the tier is visible or the view is in
 * design mode. Visible changes only update the header height. Save and Load use matching
 * per-setting defaults. GetPos, PosToDateTime and CountDays share one position numbering per unit,
 * so dates, positions and day spans convert consistently.
 */
using System;
using System.ComponentModel;
using C1.Win.GanttView.Localization;
using System.Drawing.Design;
using System.Xml;

namespace C1.Win.GanttView
{
    public class ScaleTier
    {
        /// <summary>
        /// Owning view. The setters dereference it, and it supplies the culture and the fiscal-year
        /// settings, so it must not be null.
        /// </summary>
        private RenvaLin _view;

        private TimescaleUnits _units = TimescaleUnits.Days;
        /// <summary>
        /// The Count setter keeps this at 1 or more.
        /// </summary>
        private int _count = 1;
        private bool _useFiscalYear;
        private ScaleLabelAlignment _align;
        private ScaleLabelInstant _instant;
        private bool _visible;
        private string _format = string.Empty;
        /// <summary>
        /// The MinWidth setter keeps this within 5..500. The value 18 is also the default that Save
        /// and Load use.
        /// </summary>
        private int _minWidth = 18;

        internal ScaleTier(RenvaLin view)
        {
            _view = view;
        }

        /// <summary>
        /// Writes one element whose name the caller chooses. Each setting is passed with the same
        /// default that Load falls back to, so the two stay symmetric.
        /// </summary>
        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            XmlUtil.WriteEnum<TimescaleUnits>(writer, "units", Units, TimescaleUnits.Days);
            XmlUtil.Write(writer, "count", Count, 1);
            XmlUtil.Write(writer, "useFiscalYear", UseFiscalYear, false);
            XmlUtil.Write(writer, "format", Format, string.Empty);
            XmlUtil.WriteEnum<ScaleLabelInstant>(writer, "instant", Instant, ScaleLabelInstant.Start);
            XmlUtil.WriteEnum<ScaleLabelAlignment>(writer, "align", Align, ScaleLabelAlignment.Left);
            XmlUtil.Write(writer, "minWidth", MinWidth, 18);
            XmlUtil.Write(writer, "visible", Visible, false);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Assigns through the properties rather than the fields, so loaded values are clamped and
        /// trigger view notifications. Visible is assigned last, so the zoom checks in Units, Count
        /// and MinWidth see the tier's previous visibility.
        /// </summary>
        internal void Load(XmlNode node)
        {
            Units = XmlUtil.ReadEnum<TimescaleUnits>(node, "units", TimescaleUnits.Days);
            Count = XmlUtil.Read(node, "count", 1);
            UseFiscalYear = XmlUtil.Read(node, "useFiscalYear", false);
            Format = XmlUtil.Read(node, "format", string.Empty);
            Instant = XmlUtil.ReadEnum<ScaleLabelInstant>(node, "instant", ScaleLabelInstant.Start);
            Align = XmlUtil.ReadEnum<ScaleLabelAlignment>(node, "align", ScaleLabelAlignment.Left);
            MinWidth = XmlUtil.Read(node, "minWidth", 18);
            Visible = XmlUtil.Read(node, "visible", false);
        }

        [
        C1Description("ScaleTier.Units", "Specifies the units for a timescale."),        
        RefreshProperties(RefreshProperties.All),
        DefaultValue(TimescaleUnits.Days),
        Localizable(true)
        ]
        public TimescaleUnits Units
        {
            get
            {
                return _units;
            }
            set
            {
                if ((_units != value))
                {
                    _units = value;
                    // Units is the only setting that passes true to InvalidateHeader. The others
                    // pass false.
                    _view.InvalidateHeader(true);
                    
                    // Hidden tiers outside design mode skip marking the zoom factor dirty.
                    if (_visible || _view.IsDesignMode)
                    {
                        _view.MarkZoomFactorAsDirty();
                    }
                }
            }
        }

        [
         C1Description("ScaleTier.Count", "Specifies the number of units in a scale division."),
         RefreshProperties(RefreshProperties.All),
         DefaultValue(1),
         Localizable(true)
        ]
        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                // Values below 1 become 1, so 0 or -3 both store 1. The equality check runs after
                // clamping, so setting 0 while Count is already 1 does nothing.
                if (value < 1)
                    value = 1;
                if (_count != value)
                {
                    _count = value;
                    _view.InvalidateHeader(false);

                    if (_visible || _view.IsDesignMode)
                    {
                        _view.MarkZoomFactorAsDirty();
                    }                    
                }
            }
        }

        [
        C1Description("ScaleTier.UseFiscalYear", "Indicates if the fiscal year should be used instead of the calendar year."),        
        DefaultValue(false),
        Localizable(true)
        ]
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

        [        
        C1Description("ScaleTier.Format", "Specifies the format string for the scale labels."),
        DefaultValue(""),
        Localizable(true),
        Editor("C1.Win.GanttView.Design.TimescaleFormatEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))
        ]
        public string Format
        {
            get
            {
                return _format;
            }
            set
            {
                // Null becomes empty, so _format is never null and FormatValue(DateTime) can read
                // its Length safely.
                if (value == null)
                    value = string.Empty;

                if (_format != value)
                {
                    _format = value;
                    _view.InvalidateHeader(false);
                }
            }
        }


        [        
        C1Description("ScaleTier.Instant", "Specifies the point in time to be displayed as a scale label."),
        DefaultValue(ScaleLabelInstant.Start),
        Localizable(true)
        ]
        public ScaleLabelInstant Instant
        {
            get
            {
                return _instant;
            }
            set
            {
                if ((_instant != value))
                {
                    _instant = value;
                    _view.InvalidateHeader(false);
                }
            }
        }

        [        
        C1Description("ScaleTier.Align", "Specifies the horizontal alignment of the scale labels."),
        DefaultValue(ScaleLabelAlignment.Left),
        Localizable(true)
        ]
        public ScaleLabelAlignment Align
        {
            get
            {
                return _align;
            }
            set
            {
                if ((_align != value))
                {
                    _align = value;
                    _view.InvalidateHeader(false);
                }
            }
        }

        [        
        C1Description("ScaleTier.MinWidth", "Specifies the minimal width of the scale division."),
        DefaultValue(18),
        RefreshProperties(RefreshProperties.All),
        Localizable(true)
        ]
        public int MinWidth
        {
            get
            {
                return _minWidth;
            }
            set
            {
                // Clamped before comparing, so 2 stores 5 and 900 stores 500.
                if (value < 5)
                    value = 5;
                else if (value > 500)
                    value = 500;
                if (_minWidth != value)
                {
                    _minWidth = value;
                    _view.InvalidateHeader(false);

                    if (_visible || _view.IsDesignMode)
                        _view.MarkZoomFactorAsDirty();
                }
            }
        }

        [
        C1Description("ScaleTier.Visible", "Indicates whether the tier is visible."),        
        DefaultValue(false)
        ]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                // Unlike the other settings, visibility only changes the header height. It neither
                // invalidates the header nor marks the zoom factor dirty.
                if (_visible != value)
                {
                    _visible = value;
                    _view.UpdateHeaderHeight();
                }
            }
        }

        /// <summary>
        /// With an empty format the label is empty, rather than formatting with an empty pattern.
        /// </summary>
        internal string FormatValue(DateTime value)
        {
            if (_format.Length > 0)
                return FormatValue(value, _format);
            return string.Empty;
        }

        [
         EditorBrowsable(EditorBrowsableState.Never)
        ]
        public string FormatValue(DateTime value, string format)
        {
            // Calendar years format through Util with the view's culture. Fiscal years delegate to
            // the view, which holds the fiscal settings.
            if (!_useFiscalYear)
            {
                return Util.FormatDateTime(value, format, _view.CultureInfo);
            }

            return _view.FormatDateTime(value, format);
        }

        /// <summary>
        /// Returns a division index that grows with dt. For Months it is year*12 + month-1, so
        /// March 2024 gives 24290. For ThirdsOfMonths it is that month index times 3 plus the
        /// third, so 25 March 2024 gives 72872. Quarters and HalfYears build on the (fiscal) year.
        /// Years, and any other unit, return the year alone.
        /// </summary>
        internal int GetPos(DateTime dt)
        {
            int pos = 0;
            if (_units == TimescaleUnits.Months)
            {
                pos = dt.Year * 12 + dt.Month - 1;
            }
            else if (_units == TimescaleUnits.ThirdsOfMonths)
            {
                int day = dt.Day;
                // Days 1–10, 11–20 and 21 onward map to 0, 1 and 2, so the last third spans 8 to
                // 11 days.
                pos = day <= 10 ? 0 : day <= 20 ? 1 : 2;
                pos += (dt.Year * 12 + dt.Month - 1) * 3;
            }
            else
            {
                // Calendar defaults passed to the Util helpers when UseFiscalYear is off.
                FirstMonthOfFY fmfy = FirstMonthOfFY.January;
                bool useStartingYearForFY = true;
                if (_useFiscalYear)
                {
                    Schedule  item = _view.Schedule;
                    fmfy = item.FirstMonthOfFY;
                    useStartingYearForFY = item.UseStartingYearForFY;
                }

                pos = Util.GetYear(dt, fmfy, useStartingYearForFY);
                if (_units == TimescaleUnits.Quarters)
                {
                    // Shifting left by 2 multiplies the year by 4, so each year owns four
                    // consecutive positions. PosToDateTime splits them back with >>2 and &3.
                    pos = (pos << 2) + Util.GetQuarter(dt, fmfy);
                }
                else if (_units == TimescaleUnits.HalfYears)
                {
                    pos = (pos << 1) + Util.GetHalfOfYear(dt, fmfy);
                }
            }
            return pos;
        }

        /// <summary>
        /// Inverse of GetPos, returning the first day of the division. Month 24290 gives 24290/12 =
        /// 2024 and 24290%12+1 = 3, so 1 March 2024. Third 72872 gives year 2024, month
        /// 72872/3%12+1 = 3 and day 2*10+1 = 21.
        /// </summary>
        internal DateTime PosToDateTime(int m)
        {
            if (_units == TimescaleUnits.Months)
            {
                return new DateTime(m / 12, m % 12 + 1, 1);
            }
            else if (_units == TimescaleUnits.ThirdsOfMonths)
            {
                return new DateTime(m / 36, m / 3 % 12 + 1, m % 3 * 10 + 1);
            }
            else
            {
                FirstMonthOfFY fmfy = FirstMonthOfFY.January;
                bool useStartingYearForFY = true;
                if (_useFiscalYear)
                {
                    Schedule  item = _view.Schedule;
                    fmfy = item.FirstMonthOfFY;
                    useStartingYearForFY = item.UseStartingYearForFY;
                }

                switch (_units)
                {
                    case TimescaleUnits.Quarters:
                        // (m & 3) * 3 gives the quarter's month offset 0, 3, 6 or 9 within the
                        // year. HalfYears uses offsets 0 and 6 the same way.
                        return Util.PosToDate(m >> 2, (m & 3) * 3, fmfy, useStartingYearForFY);
                    case TimescaleUnits.HalfYears:
                        return Util.PosToDate(m >> 1, (m & 1) * 6, fmfy, useStartingYearForFY);
                    case TimescaleUnits.Years:
                        return Util.PosToDate(m, 0, fmfy, useStartingYearForFY);
                }
                // Units other than Months, ThirdsOfMonths, Quarters, HalfYears and Years reach
                // this line.
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Sums the days in positions m0 up to but not including m1, using GetPos numbering. An
        /// empty or reversed range returns 0. Units without a case here also return 0.
        /// </summary>
        internal int CountDays(int m0, int m1)
        {
            int sum = 0;
            if (_units == TimescaleUnits.Months)
            {
                for (; m0 < m1; m0++)
                {
                    sum += DateTime.DaysInMonth(m0 / 12, m0 % 12 + 1);
                }
            }
            else if (_units == TimescaleUnits.ThirdsOfMonths)
            {
                for (; m0 < m1; m0++)
                {
                    // The first two thirds always count 10 days. The last third counts the month
                    // length minus 20, so February 2024 gives 29 - 20 = 9.
                    if (m0 % 3 == 2)
                        sum += DateTime.DaysInMonth(m0 / 36, m0 / 3 % 12 + 1) - 20;
                    else
                        sum += 10;
                }
            }
            else
            {
                FirstMonthOfFY fmfy = FirstMonthOfFY.January;
                bool useStartingYearForFY = true;
                if (_useFiscalYear)
                {
                    Schedule  item = _view.Schedule;
                    fmfy = item.FirstMonthOfFY;
                    useStartingYearForFY = item.UseStartingYearForFY;
                }

                switch (_units)
                {
                    case TimescaleUnits.Quarters:
                        while (m0 < m1)
                        {
                            // Walks the three month offsets of the quarter within its year and
                            // asks Util for each month's length under the fiscal settings.
                            int m = (m0 & 3) * 3;
                            for (int i = m; i < m + 3; i++)
                                sum += Util.DaysInMonth(m0 >> 2, i, fmfy, useStartingYearForFY);
                            m0++;
                        }
                        break;
                    case TimescaleUnits.HalfYears:
                        while (m0 < m1)
                        {
                            int m = (m0 & 1) * 6;
                            for (int i = m; i < m + 6; i++)
                                sum += Util.DaysInMonth(m0 >> 1, i, fmfy, useStartingYearForFY);
                            m0++;
                        }
                        break;
                    case TimescaleUnits.Years:
                        while (m0 < m1)
                        {
                            for (int i = 0; i < 12; i++)
                                sum += Util.DaysInMonth(m0, i, fmfy, useStartingYearForFY);
                            m0++;
                        }
                        break;
                }
            }
            return sum;
        }


        /// <summary>
        /// Copies every setting through the setters, so clamping and view notifications apply.
        /// Visible is set first here, unlike in Load, so the zoom checks see the new visibility.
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
