/*
 * Small value converters for bindings. ChangeSignConverter and ChangeThicknessSignConverter negate
 * in both directions, which works because negating twice restores the value; IsTodayConverter
 * reports whether a DateTime falls on the local current date and never writes back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BELVIVAN.Calendar;

namespace BELVIVAN.Schedule
{
  #region ChangeSignConverter

  /// <summary>
  /// Changes the sign of numeric values.
  /// </summary>
  public class ChangeSignConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return GetConverted(value);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return GetConverted(value);
    }

    public static readonly ChangeSignConverter Default = new ChangeSignConverter();

    /// <summary>
    /// Types are tried in order; anything not listed, such as byte, ulong or a string, passes
    /// through unchanged.
    /// </summary>
    private static object GetConverted(object val)
    {
      if (val == null)
      {
        return val;
      }
      if (val is float)
      {
        return -(float)val;
      }
      if (val is double)
      {
        return -(double)val;
      }
      if (val is short)
      {
        // Unary minus promotes short and ushort to int, so the result is an int, e.g. short 5
        // becomes int -5.
        return -(short)val;
      }
      if (val is int)
      {
        return -(int)val;
      }
      if (val is long)
      {
        return -(long)val;
      }
      if (val is ushort)
      {
        return -(ushort)val;
      }
      if (val is uint)
      {
        // Widening to long first keeps large values exact, e.g. 4000000000 becomes -4000000000
        // instead of wrapping in 32 bits.
        return -(long)(uint)val;
      }
      if (val is decimal)
      {
        return -(decimal)val;
      }

      return val;
    }
  }

  #endregion

  #region ChangeThicknessSignConverter

  /// <summary>
  /// Provides sign changing for variance-typeb bindings of thickness objects.
  /// </summary>
  [ValueConversion(typeof(Thickness), typeof(Thickness))]
  public class ChangeThicknessSignConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return GetConverted(value);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return GetConverted(value);
    }

    public static readonly ChangeThicknessSignConverter Default = new ChangeThicknessSignConverter();

    private static object GetConverted(object val)
    {
      if (val is Thickness)
      {
        var src = (Thickness)val;
        return new Thickness(-src.Left, -src.Top, -src.Right, -src.Bottom);
      }

      // Unlike ChangeSignConverter, an unrecognized value is not passed through;
      // BindingUtils.DoNothing is returned.
      return BindingUtils.DoNothing;
    }
  }

  #endregion

  #region IsTodayConverter

  /// <summary>
  /// Converts <see cref="DateTime"/> to <see cref="bool"/>. Returns <see langword="true" /> if date is equals to Today,
  /// <see langword="false"/> otherwise.
  /// </summary>
  [ValueConversion(typeof(DateTime), typeof(bool))]
  public class IsTodayConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value == null || !(value is DateTime))
      {
        return false;
      }
      DateTime date = (DateTime)value;
      // Only the date part is compared, so any time on today's local date gives true;
      // DateTime.Kind is not taken into account.
      return date.Date == DateTime.Today;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return BindingUtils.DoNothing;
    }

    public static readonly IsTodayConverter Default = new IsTodayConverter();
  }

  #endregion
}
