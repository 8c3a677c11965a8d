using System;
using System.Globalization;
using System.Windows.Data;

namespace BELVIVAN.Schedule
{
  #region AddValueConverter

  /// <summary>
  /// Adds or subtracts a delta to/from the source of the <see cref="IValueConverter.Convert"/> method or the
  /// target of the <see cref="IValueConverter.ConvertBack"/> method. The source and target are expected
  /// to be convertible to <see cref="Int32"/>.
  /// </summary>
  public abstract class AddValueConverter : IValueConverter
  {
    /// <summary>
    /// Always overwritten by the constructor, so the initial 1 never takes effect.
    /// </summary>
    private int _delta = 1;

    /// <summary>
    /// Initializes a new instance of the <see cref="AddValueConverter"/> class with the specified delta.
    /// </summary>
    /// <param name="delta">Specifies by that much to change the value passed to the Convert and ConvertBack methods.</param>
    protected AddValueConverter(int delta)
    {
      _delta = delta;
    }

    #region IValueConverter

    /// <summary>
    /// Adds the delta to the value if it is convertible to Int32, otherwise returns value.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="targetType">This parameter is ignored.</param>
    /// <param name="parameter">This parameter is ignored.</param>
    /// <param name="culture">The culture used to convert the value to Int32.</param>
    /// <returns>
    /// The converted value.
    /// </returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The delta is fixed per instance, so every binding sharing Default shifts by the same
      // amount.
      return ConvertValue(value, _delta, culture);
    }

    /// <summary>
    /// Subtracts the delta from the value if it is convertible to Int32, otherwise returns value.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="targetType">This parameter is ignored.</param>
    /// <param name="parameter">This parameter is ignored.</param>
    /// <param name="culture">The culture used to convert the value to Int32.</param>
    /// <returns>
    /// The converted value.
    /// </returns>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Negating the delta lets ConvertBack undo Convert. A value of 5 with delta 1 becomes 6, and
      // 6 goes back to 5.
      return ConvertValue(value, -_delta, culture);
    }

    #endregion

    private static object ConvertValue(object value, int delta, CultureInfo culture)
    {
      // Null and non-IConvertible values pass through unchanged.
      var convertible = value as IConvertible;

      if (convertible != null)
      {
        // ToInt32 throws for text that is not a number or is out of range, and the sum wraps
        // around at the Int32 limits without a check.
        return convertible.ToInt32(culture) + delta;
      }

      return value;
    }
  }
  #endregion

  #region IncrementConverter

  /// <summary>
  /// Adds 1 to the value passed to the <see cref="IValueConverter.Convert"/> method and subtracts
  /// 1 from the value passed to the <see cref="IValueConverter.ConvertBack"/> method. The value is
  /// an Int32.
  /// </summary>
  public class IncrementConverter : AddValueConverter
  {
    /// <summary>
    /// A shared instance of this <see cref="IValueConverter"/> implementation.
    /// </summary>
    public static readonly IncrementConverter Default = new IncrementConverter();

    /// <summary>
    /// Initializes a new instance of the <see cref="IncrementConverter"/> class.
    /// </summary>
    public IncrementConverter()
      : base(1)
    {
    }
  }
  #endregion

  #region DecrementConverter

  /// <summary>
  /// Subtracts 1 from the value passed to the <see cref="IValueConverter.Convert"/> method and adds
  /// 1 to the value passed to the <see cref="IValueConverter.ConvertBack"/> method. The value is
  /// an Int32.
  /// </summary>
  public class DecrementConverter : AddValueConverter
  {
    /// <summary>
    /// A shared instance of this <see cref="IValueConverter"/> implementation.
    /// </summary>
    public static readonly DecrementConverter Default = new DecrementConverter();

    /// <summary>
    /// Initializes a new instance of the <see cref="DecrementConverter"/> class.
    /// </summary>
    public DecrementConverter()
      : base(-1)
    {
    }
  }

  #endregion
}
