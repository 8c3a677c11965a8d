/*
 * Converts boxed values to a requested type, reporting a failure either as a returned exception or
 * as a thrown one. ConvertToType and the short TryConvertToType both end in the five-argument
 * overload. That overload tries these steps in order: null and DBNull handling, an already
 * matching or derived type, a TimeSpan special case, the source type's converter, the target
 * type's converter, and finally Convert.ChangeType.
 */
using System;
using System.Globalization;
using System.ComponentModel;

namespace BELVIVAN.Schedule
{
  internal static class DataValueUtils
  {
    /// <summary>
    /// True for null, empty or whitespace-only text, so "  " counts as empty because it trims to
    /// "".
    /// </summary>
    internal static bool EmptyOrSpaceString(string s)
    {
      return string.IsNullOrEmpty(s) || string.IsNullOrEmpty(s.Trim());
    }

    internal static void ConvertToType(ref object value, Type type, CultureInfo cultureInfo)
    {
      Exception ex = TryConvertToType(ref value, type, cultureInfo);
      if (ex != null)
      {
        throw ex;
      }
    }

    internal static Exception TryConvertToType(ref object value, Type type, CultureInfo cultureInfo)
    {
      // These defaults turn null into DBNull and leave DBNull as it is.
      return TryConvertToType(ref value, type, cultureInfo, true, false);
    }

    internal static Exception TryConvertToType(ref object value, Type type, CultureInfo cultureInfo, bool nullToDbNull, bool dbNullToNull)
    {
      Exception ex = null;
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
        Type sourceType = value.GetType();
        if (sourceType == type || sourceType.IsSubclassOf(type))
        {
          return null;
        }

        TypeConverter tc;

        if (type == typeof(TimeSpan))
        {
          if (sourceType == typeof(string))
          {
            value = TimeSpan.Parse((string)value);
            return null;
          }
          // A non-string value is read as a tick count, so 600000000 becomes one minute. If it
          // can't be read as a long, the value stays unchanged and no exception is returned.
          try
          {
            Convert.ToInt64(value, CultureInfo.InvariantCulture);
            value = TimeSpan.FromTicks(Convert.ToInt64(value, CultureInfo.InvariantCulture));
          }
          catch { }
          return null;
        }

        //try to convert using value's type converter
        tc = TypeDescriptor.GetConverter(sourceType);
        if (tc != null)
        {
          if (tc.CanConvertTo(type))
          {
            value = tc.ConvertTo(null, cultureInfo, value, type);
            return null;
          }
        }
        //try to convert using type converter of wanted type
        tc = TypeDescriptor.GetConverter(type);
        if (tc != null)
        {
          if (tc.CanConvertFrom(sourceType))
          {
            value = tc.ConvertFrom(null, cultureInfo, value);
            return null;
          }
        }
        // Finally, see if the the value is a convertible value.
        if (value is IConvertible)
        {
          value = Convert.ChangeType(value, type, cultureInfo);
        }
      }
      catch (Exception except)
      {
        ex = except;
      }
      // Null means success, which includes the case where no converter applied and the value was
      // left as it was.
      return ex;
    }
  }
}
