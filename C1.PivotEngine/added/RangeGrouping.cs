using System;
using System.Globalization;
using C1.PivotEngine.Internal;

namespace C1.PivotEngine
{
    /// <summary>
    /// The range grouping of a field's values (<see cref="PivotField.Range"/>): numbers in steps, dates by month,
    /// quarter, week or fiscal year, month, quarter and week, strings by their first letter. A row or column field
    /// with an active range gets one row (column) per range rather than per value.
    /// </summary>
    public class RangeInfo : IRangeInfo
    {
        private readonly PivotField _field;
        private RangeType _rangeType = RangeType.Normal;
        private double _numericStep = 50d;
        private int _fiscalYearFirstMonth = 4;
        private int _fiscalYearShift;

        internal RangeInfo(PivotField field)
        {
            _field = field;
        }

        /// <summary>Gets whether the field's values are grouped in ranges.</summary>
        public bool IsActive
        {
            get { return _rangeType != RangeType.Normal; }
        }

        /// <summary>Gets or sets how the values are grouped.</summary>
        public RangeType RangeType
        {
            get { return _rangeType; }
            set { Set(ref _rangeType, value); }
        }

        /// <summary>Gets or sets the width of a numeric range (<see cref="C1.PivotEngine.RangeType.Numeric"/>).</summary>
        public double NumericStep
        {
            get { return _numericStep; }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("value", "The step of a numeric range must be positive.");
                }
                Set(ref _numericStep, value);
            }
        }

        /// <summary>Gets or sets the month (1 to 12) a fiscal year begins with.</summary>
        public int FiscalYearFirstMonth
        {
            get { return _fiscalYearFirstMonth; }
            set
            {
                if (value < 1 || value > 12)
                {
                    throw new ArgumentOutOfRangeException("value", "The first month of a fiscal year is 1 to 12.");
                }
                Set(ref _fiscalYearFirstMonth, value);
            }
        }

        /// <summary>
        /// Gets or sets the number added to a fiscal year's name: 0 names it by the calendar year it begins in, 1 by
        /// the next year, -1 by the year before.
        /// </summary>
        public int FiscalYearShift
        {
            get { return _fiscalYearShift; }
            set { Set(ref _fiscalYearShift, value); }
        }

        void Set<T>(ref T field, T value)
        {
            if (!Equals(field, value))
            {
                field = value;
                if (_field != null)
                {
                    _field.OnPropertyChanged("Range");
                }
            }
        }

        /// <summary>Gets the text of the range a value falls in (the value's text when no range is active).</summary>
        public string GetRange(object value)
        {
            var range = GetRangeValue(value);
            return range == null ? null : range.ToString();
        }

        /// <summary>
        /// Gets the range a value falls in, as a value that sorts the ranges in their order and shows as the range's
        /// text; the value itself where no range is active or the value is not of the range's kind.
        /// </summary>
        internal object GetRangeValue(object value)
        {
            // enum values stay themselves: the key shows them by their names
            if (!IsActive || value == null || value is DBNull || value is Enum)
            {
                return value;
            }
            string format = _field != null ? _field.Format : null;
            if (_rangeType == RangeType.Numeric)
            {
                if (!Types.IsNumeric(value.GetType()))
                {
                    return value;
                }
                double v = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                double low = Math.Floor(v / _numericStep) * _numericStep;
                string text = string.Format(CultureInfo.CurrentCulture, "{0} - {1}",
                    low.ToString(format, CultureInfo.CurrentCulture), (low + _numericStep).ToString(format, CultureInfo.CurrentCulture));
                return new RangeValue(low, text);
            }
            if (_rangeType == RangeType.FirstLetter || _rangeType == RangeType.FirstLetterWithWildcard)
            {
                string s = value.ToString();
                if (s.Length == 0)
                {
                    return new RangeValue(string.Empty, string.Empty);
                }
                if (_rangeType == RangeType.FirstLetter)
                {
                    string letter = s.Substring(0, 1);
                    return new RangeValue(letter, letter);
                }
                string upper = s.Substring(0, 1).ToUpper(CultureInfo.CurrentCulture);
                return new RangeValue(upper, upper + "*");
            }
            if (!(value is DateTime))
            {
                return value;
            }
            var date = (DateTime)value;
            int monthShift = 1 - _fiscalYearFirstMonth;
            switch (_rangeType)
            {
                case RangeType.MonthYear:
                    return new RangeValue(date.Year * 12 + date.Month,
                        new DateTime(date.Year, date.Month, 1).ToString(string.IsNullOrEmpty(format) ? "MMMM yyyy" : format, CultureInfo.CurrentCulture));
                case RangeType.Quarter:
                    return new RangeValue(QuarterOrder(date, 0), GetQuarterRange(date, 0));
                case RangeType.Week:
                    return new RangeValue(WeekOrder(date, 0), GetWeekRange(date, 0));
                case RangeType.FiscalYear:
                    return new RangeValue(FiscalYear(date, _fiscalYearFirstMonth, _fiscalYearShift),
                        GetFiscalYearRange(date, _fiscalYearFirstMonth, _fiscalYearShift, string.IsNullOrEmpty(format) ? "yyyy" : format));
                case RangeType.FiscalMonth:
                    return new RangeValue(FiscalMonth(date, _fiscalYearFirstMonth),
                        GetFiscalMonthRange(date, _fiscalYearFirstMonth, _fiscalYearShift, string.IsNullOrEmpty(format) ? "MM" : format));
                case RangeType.FiscalQuarter:
                    return new RangeValue(QuarterOrder(date, monthShift), GetQuarterRange(date, monthShift));
                case RangeType.FiscalWeek:
                    return new RangeValue(WeekOrder(date, monthShift), GetWeekRange(date, monthShift));
            }
            return value;
        }

        /// <summary>
        /// Gets the text of the quarter a date falls in ("Q2 2024"), counted from the date moved by
        /// <paramref name="monthShift"/> months (a fiscal quarter: minus the months before the fiscal year's first).
        /// </summary>
        public static string GetQuarterRange(object value, int monthShift)
        {
            if (!(value is DateTime))
            {
                return value == null ? string.Empty : value.ToString();
            }
            var date = ((DateTime)value).AddMonths(monthShift);
            return string.Format(CultureInfo.CurrentCulture, "Q{0} {1}", (date.Month - 1) / 3 + 1, date.Year);
        }

        /// <summary>
        /// Gets the text of the week a date falls in ("W05 2024", the culture's week rule), counted from the date moved
        /// by <paramref name="monthShift"/> months.
        /// </summary>
        public static string GetWeekRange(object value, int monthShift)
        {
            if (!(value is DateTime))
            {
                return value == null ? string.Empty : value.ToString();
            }
            var date = ((DateTime)value).AddMonths(monthShift);
            return string.Format(CultureInfo.CurrentCulture, "W{0:00} {1}", Week(date), date.Year);
        }

        /// <summary>
        /// Gets the name of the fiscal year a date falls in: the calendar year the fiscal year begins in, plus
        /// <paramref name="shift"/>, formatted as a year with <paramref name="format"/> ("yyyy" or "yy").
        /// </summary>
        public static string GetFiscalYearRange(object value, int firstMonth, int shift, string format)
        {
            if (!(value is DateTime))
            {
                return value == null ? string.Empty : value.ToString();
            }
            int year = FiscalYear((DateTime)value, firstMonth, shift);
            return new DateTime(Math.Min(Math.Max(year, 1), 9999), 1, 1).ToString(format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gets the number of the fiscal month a date falls in (1 for the fiscal year's first month), as two digits
        /// when <paramref name="format"/> is "MM".
        /// </summary>
        public static string GetFiscalMonthRange(object value, int firstMonth, int shift, string format)
        {
            if (!(value is DateTime))
            {
                return value == null ? string.Empty : value.ToString();
            }
            int month = FiscalMonth((DateTime)value, firstMonth);
            return month.ToString(format == "MM" ? "00" : "0", CultureInfo.CurrentCulture);
        }

        static int FiscalYear(DateTime date, int firstMonth, int shift)
        {
            return (date.Month >= firstMonth ? date.Year : date.Year - 1) + shift;
        }

        static int FiscalMonth(DateTime date, int firstMonth)
        {
            return (date.Month - firstMonth + 12) % 12 + 1;
        }

        static int QuarterOrder(DateTime date, int monthShift)
        {
            date = date.AddMonths(monthShift);
            return date.Year * 4 + (date.Month - 1) / 3;
        }

        static int WeekOrder(DateTime date, int monthShift)
        {
            date = date.AddMonths(monthShift);
            return date.Year * 60 + Week(date);
        }

        static int Week(DateTime date)
        {
            var info = CultureInfo.CurrentCulture.DateTimeFormat;
            return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(date, info.CalendarWeekRule, info.FirstDayOfWeek);
        }
    }

    /// <summary>
    /// A range of a field's values as a key value: sorts by the range's order, shows (and compares equal) as its text.
    /// </summary>
    internal sealed class RangeValue : IComparable, IFormattable
    {
        private readonly IComparable _order;
        private readonly string _text;

        internal RangeValue(IComparable order, string text)
        {
            _order = order;
            _text = text;
        }

        public int CompareTo(object obj)
        {
            var other = obj as RangeValue;
            if (other == null)
            {
                return 1;
            }
            if (_order.GetType() == other._order.GetType())
            {
                return _order.CompareTo(other._order);
            }
            return string.CompareOrdinal(_text, other._text);
        }

        public override bool Equals(object obj)
        {
            var other = obj as RangeValue;
            return other != null && other._text == _text;
        }

        public override int GetHashCode()
        {
            return _text.GetHashCode();
        }

        public override string ToString()
        {
            return _text;
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return _text;
        }
    }

    public partial class PivotField
    {
        private RangeInfo _range;

        /// <summary>
        /// Gets the range grouping of this field's values (not active until its <see cref="RangeInfo.RangeType"/>
        /// is set).
        /// </summary>
        public RangeInfo Range
        {
            get { return _range ?? (_range = new RangeInfo(this)); }
        }

        /// <summary>The value a row or column key holds for a data item: the range the item's value falls in.</summary>
        internal object GetRangeValue(object dataObject)
        {
            var value = GetValue(dataObject);
            return _range == null ? value : _range.GetRangeValue(value);
        }
    }
}
