using System;
using System.Windows.Data;

namespace BELVIVAN.Schedule.Design
{
    [ValueConversion(typeof(DateTime), typeof(string))]
    public class DateTimeToStringConverter : IValueConverter
    {
        public static readonly DateTimeToStringConverter Default = new DateTimeToStringConverter();

        public DateTimeToStringConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is DateTime))
            {
                return string.Empty;
            }
            DateTime v = (DateTime)value;
            string format = parameter as string;
            return DataValueUtils.EmptyOrSpaceString(format) ? v.ToString(culture) : v.ToString(format, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string format = parameter as string;
            DateTime v;
            if (DataValueUtils.EmptyOrSpaceString(format))
            {
                return !DateTime.TryParse(value as string, culture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out v) ? Binding.DoNothing : v;
            }
            return !DateTime.TryParseExact(value as string, format, culture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out v) ? Binding.DoNothing : v;
        }
    }

    static class DataValueUtils
    {
        internal static bool EmptyOrSpaceString(string s)
        {
            return string.IsNullOrEmpty(s) || string.IsNullOrEmpty(s.Trim());
        }

        internal static void ConvertToType(ref object value, Type type, System.Globalization.CultureInfo cultureInfo)
        {
            Exception ex = TryConvertToType(ref value, type, cultureInfo);
            if (ex != null) throw ex;
        }

        internal static Exception TryConvertToType(ref object value, Type type, System.Globalization.CultureInfo cultureInfo)
        {
            return TryConvertToType(ref value, type, cultureInfo, true, false);
        }

        internal static Exception TryConvertToType(ref object value, Type type, System.Globalization.CultureInfo cultureInfo, bool nullToDbNull, bool dbNullToNull)
        {
            Exception convertEx = null;
            try
            {
                if (value == null)
                {
                    if (nullToDbNull)
                    {
                        value = Convert.DBNull;
                    }
                    return null;
                }

                if (value.Equals(Convert.DBNull))
                {
                    if (dbNullToNull)
                    {
                        value = null;
                    }
                    return null;
                }

                Type currentType = value.GetType();
                if (currentType == type || currentType.IsSubclassOf(type))
                {
                    return null;
                }

                if (type == typeof(TimeSpan))
                {
                    if (currentType == typeof(string))
                    {
                        value = TimeSpan.Parse((string)value);
                        return null;
                    }

                    try
                    {
                        object tsTicks = Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture);
                        value = TimeSpan.FromTicks((long)tsTicks);
                    }
                    catch { }
                    return null;
                }

#if !SILVERLIGHT
                {
                    System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(currentType);
                    if (converter != null && converter.CanConvertTo(type))
                    {
                        value = converter.ConvertTo(null, cultureInfo, value, type);
                        return null;
                    }

                    converter = System.ComponentModel.TypeDescriptor.GetConverter(type);
                    if (converter != null && converter.CanConvertFrom(currentType))
                    {
                        value = converter.ConvertFrom(null, cultureInfo, value);
                        return null;
                    }
                }
#endif

                if (value is IConvertible)
                {
                    value = Convert.ChangeType(value, type, cultureInfo);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                convertEx = ex;
            }
            return convertEx;
        }
    }
}
