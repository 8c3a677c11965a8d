using System;
using System.Windows.Data;
using BELVIVAN.Calendar;
using C1.Schedule;

namespace BELVIVAN.Schedule
{
  /// <summary>
  /// Convert importance value to boolean value.
  /// </summary>
  [ValueConversion(typeof(ImportanceEnum), typeof(bool))]
  public class ImportanceEnumMemberConverter : IValueConverter
  {
    /// <summary>
    /// Gets the default instance of the <see cref="ImportanceEnumMemberConverter"/>.
    /// </summary>
    public static readonly ImportanceEnumMemberConverter Default = new ImportanceEnumMemberConverter();

    /// <summary>
    /// Converts a value.
    /// </summary>
    /// <param name="value">The value produced by the binding source.</param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter to use.This parameter more then one.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>a converted value. If the method returns null, the valid null value is used.</returns>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      Enum e = value as Enum;
      if (e == null)
      {
        return false;
      }
      // The parameter is parsed against the runtime type of the bound value, so a parameter of
      // "High" matches only when the value is that enum's High member.
      return ConvertParam(value.GetType(), parameter).Equals(e);
    }

    /// <summary>
    /// Converts a value .
    /// </summary>
    /// <param name="value">The value that is produced by the binding target.</param>
    /// <param name="targetType">The type to convert to.</param>
    /// <param name="parameter">The converter parameter to use.This parameter more then one.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>a converted value. If the method returns null, the valid null value is used.
    /// A return value of <see cref="System.Windows.Data.Binding.DoNothing"/> indicates that the binding should not transfer the value.</returns>
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // A null or non-bool value makes this cast throw.
      if ((bool)value)
      {
          // A checked toggle writes back the enum member named by the parameter, parsed against
          // the binding's target type.
          return ConvertParam(targetType, parameter);
      }

      //Low and high enums are exposed by two radio buttons on Appointment Properties page. They are toggles:
      //unchecking one of them means the second will be checked. So instead of not checked enum value is converted to normal.
      string name = parameter is Enum ? parameter.ToString() : parameter as string;
      if (name == "Low" || name == "High")
      {
        return ImportanceEnum.Normal;
      }

      // Unchecked toggles other than Low and High leave the source value untouched.
      return BindingUtils.DoNothing; //ignore unchecked things to make sure that flags of type 'any' are properly handled
    }

    /// <summary>
    /// An Enum parameter is returned as is; a string is trimmed and parsed case-sensitively, so "
    /// High " works but "high" throws.
    /// </summary>
    internal static Enum ConvertParam(Type enumType, object parameter)
    {
      Enum e = parameter as Enum;
      if (e == null)
      {
        string s = parameter as string;
        if (s == null)
        {
          // Any parameter that is neither an Enum nor a string is rejected here.
          throw new ArgumentException("parameter");
        }
        e = (Enum)Enum.Parse(enumType, s.Trim(), false);
      }
      return e;
    }
  }
}
