/*
 * Arithmetic converters for numeric bindings. DoubleArithmeticOperationMultiConverter folds all
 * bound values left to right with one operation named by the parameter and returns a double;
 * ArithmeticSubtractConverter subtracts the parameter from the value only when the value is
 * larger. Both are one-way: the multi converter returns Binding.DoNothing per target and the
 * single one throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BELVIVAN.Localization;

namespace BELVIVAN.Schedule
{
  #region DoubleArithmeticOperationMultiConverter

  public class DoubleArithmeticOperationMultiConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // A null parameter means Add; otherwise the name or enum value is read through
      // SelectedEnumMemberConverterBase.ConvertParam, which throws for an unknown name.
      ArithmeticOperationEnum operation = parameter == null ? ArithmeticOperationEnum.Add : (ArithmeticOperationEnum)SelectedEnumMemberConverterBase.ConvertParam(typeof(ArithmeticOperationEnum), parameter);
      double sum = 0.0F;
      // Fewer than two values, or an unset first or second value, yields 0; later unset values are
      // not checked here.
      if (values == null || values.Length < 2 || values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
      {
        return sum;
      }
      object val = values[0];
      // A null result from DataValueUtils.TryConvertToType is treated as success, with val then
      // holding a double; any other result counts the value as 0.
      if (DataValueUtils.TryConvertToType(ref val, typeof(double), culture) == null)
        sum = (double)val;
      else
        sum = 0.0F;

      for (int i = 1; i < values.Length; i++)
      {
        val = values[i];
        double x;
        if (DataValueUtils.TryConvertToType(ref val, typeof(double), culture) == null)
          x = (double)val;
        else
          x = 0.0F;

        // Example: values 10, 4, 2 give 4 with Subtract and 1.25 with Divide; dividing by 0
        // follows double rules and gives infinity or NaN without throwing.
        switch (operation)
        {
          case ArithmeticOperationEnum.Add:
            sum += x;
            break;
          case ArithmeticOperationEnum.Divide:
            sum = sum / x;
            break;
          case ArithmeticOperationEnum.Modulus:
            sum = sum % x;
            break;
          case ArithmeticOperationEnum.Multiply:
            sum = sum * x;
            break;
          case ArithmeticOperationEnum.Subtract:
            sum = sum - x;
            break;
        }
      }
      return sum;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      object[] result = new object[targetTypes.Length];
      for (int i = 0; i < result.Length; i++)
      {
        result[i] = Binding.DoNothing;
      }
      return result;
    }

    public static readonly DoubleArithmeticOperationMultiConverter Default = new DoubleArithmeticOperationMultiConverter();
  }

  #endregion

  #region ArithmeticSubtractConverter

  [ValueConversion(typeof(double), typeof(double))]
  public class ArithmeticSubtractConverter : IValueConverter
  {
    /// <summary>
    /// Substracts second (parameter) argument from the first (value).
    /// </summary>
    /// <param name="value">The double-compatible converted value.</param>
    /// <param name="targetType">Is not used.</param>
    /// <param name="parameter">The double-compatible parameter.</param>
    /// <param name="culture">Is not used.</param>
    /// <returns>
    /// Converted value or <see cref="double.NaN"/> when arguments can't be converted 
    /// to double.
    /// </returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      double val = Double.NaN;
      double par = Double.NaN;

      IConvertible convertible = value as IConvertible;
      if (convertible != null)
      {
        // Invariant culture is used regardless of the culture argument, so a string "1.5" always
        // reads with a dot; a null or non-convertible argument stays NaN.
        val = convertible.ToDouble(CultureInfo.InvariantCulture);
      }

      convertible = parameter as IConvertible;
      if (convertible != null)
      {
        par = convertible.ToDouble(CultureInfo.InvariantCulture);
      }

      if (!Double.IsNaN(val) && !Double.IsNaN(par))
      {
        // Example: value 10 and parameter 3 give 7, while value 2 and parameter 3 return 2
        // unchanged; equal values also return the value.
        if (val > par)
        {
          return val - par;
        }
        else
        {
          return val;
        }
      }
      else
      {
        return Double.NaN;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new System.NotSupportedException();
    }

    public static readonly ArithmeticSubtractConverter Default = new ArithmeticSubtractConverter();
  }
  #endregion
}
