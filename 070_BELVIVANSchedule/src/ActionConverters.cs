/*
 * Converts between an enum value and a bool, so a bound flag reports whether the source matches
 * the member named in the converter parameter and, when set to true, writes that member back.
 * SelectedEnumMemberConverterBase holds the comparison and the parameter parsing, and its two
 * subclasses only fix exact or flag matching and expose a shared Default instance.
 * EnsureEnumMemberConverter accepts a list of members instead of one. The static ConvertParam of
 * the base class is also reused by DoubleArithmeticOperationMultiConverter to read its operation.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BELVIVAN.Calendar;

namespace BELVIVAN.Schedule
{
  #region SelectedEnumMemberConverterBase

  [ValueConversion(typeof(Enum), typeof(bool))]
  public abstract class SelectedEnumMemberConverterBase : IValueConverter
  {
    /// <summary>
    /// Set once by the subclass constructor; true switches Convert from equality to a subset test
    /// on the bit values.
    /// </summary>
    private bool _isFlag;

    protected SelectedEnumMemberConverterBase(bool isFlag)
    {
      _isFlag = isFlag;
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var enumValue = value as Enum;

      if(enumValue == null)
      {
        return false; // This will occur on loose binding.
      }

      var currentValue = (long)System.Convert.ChangeType(enumValue, typeof(long), culture);

      var parameterValue = SelectedEnumMemberConverterBase.ConvertParam(enumValue.GetType(), parameter);

      if(_isFlag)
      {
        // cheap but functional check whether parameterValue is a subset of currentValue
        var arg = (long)System.Convert.ChangeType(parameterValue, typeof(long), culture);
        
        // Example: source 6 and parameter 2 give 6 & 2 = 2, so true; parameter 3 gives 2, so
        // false. A parameter of 0 matches every source.
        return (currentValue & arg) == arg;
      }
      else
      {
        // Enum.Equals also compares the type, so a parameter enum of a different type never
        // matches.
        return parameterValue.Equals(enumValue);
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The cast requires a bool; false returns BindingUtils.DoNothing, so a false target never
      // changes the source.
      return ((bool)value) ? ConvertParam(targetType, parameter) : BindingUtils.DoNothing;
    }

    /// <summary>
    /// Takes an enum instance as is or a string of member names; any other parameter, including
    /// null, throws ArgumentException. Parsing is case-sensitive and an unknown name throws from
    /// Enum.Parse.
    /// </summary>
    internal static Enum ConvertParam(Type enumType, object parameter)
    {
      var enumValue = parameter as Enum;
      if (enumValue == null)
      {
        var stringValue = parameter as string;
        if (stringValue == null)
        {
          throw new ArgumentException("parameter");
        }
        // Enum.Parse also accepts comma-separated names and combines them, which suits flag mode.
        enumValue = (Enum)Enum.Parse(enumType, stringValue.Trim(), false);
      }
      return enumValue;
    }
  }

  #endregion

  #region SelectedEnumMemberConverter

  public class SelectedEnumMemberConverter : SelectedEnumMemberConverterBase
  {
    public SelectedEnumMemberConverter()
      : base(false)
    {
    }

    public static readonly SelectedEnumMemberConverter Default = new SelectedEnumMemberConverter();
  }

  #endregion

  #region SelectedEnumMemberFlagConverter

  public class SelectedEnumMemberFlagConverter : SelectedEnumMemberConverterBase
  {
    public SelectedEnumMemberFlagConverter()
      : base(true)
    {
    }

    public static readonly SelectedEnumMemberFlagConverter Default = new SelectedEnumMemberFlagConverter();
  }

  #endregion

  #region EnsureEnumMemberConverter

  [ValueConversion(typeof(Enum), typeof(bool))]
  public class EnsureEnumMemberConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var enumValue = value as Enum;

      if (enumValue == null)
      {
        return false; // This will occur on loose binding.
      }

      // Example: parameter "Day;Week" and source Week gives true, since any listed member matches.
      var parameterValue = ConvertParam(enumValue.GetType(), parameter);

      foreach(var memberValue in parameterValue)
      {
        if(enumValue.Equals(memberValue))
        {
          return true;
        }
      }

      return false;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      object returnValue = BindingUtils.DoNothing;

      if((bool)value)
      {
        var parameterValue = ConvertParam(targetType, parameter);

        if(parameterValue.Length > 0)
        {
          // Only the first listed member is written back, so with "Day;Week" a true target sets
          // Day.
          returnValue = parameterValue[0];
        }
      }

      return returnValue;
    }

    internal static Enum[] ConvertParam(Type enumType, object parameter)
    {
      var returnValue = Array.Empty<Enum>();

      var stringValue = parameter as string;

      // When DataValueUtils.EmptyOrSpaceString accepts the string, an empty array results, so
      // Convert yields false and ConvertBack yields DoNothing.
      if(DataValueUtils.EmptyOrSpaceString(stringValue))
      {
        return returnValue;
      }

      // Semicolons and commas both separate names; an empty entry such as in "Day;;Week" reaches
      // Enum.Parse and makes it throw.
      var memberNames = stringValue.Split(';', ',');

      if(memberNames.Length == 0)
      {
        return returnValue;
      }

      returnValue = new Enum[memberNames.Length];

      for(int i = 0, ii = memberNames.Length; i < ii; i++)
      {
        returnValue[i] = (Enum)Enum.Parse(enumType, memberNames[i], false);
      }

      return returnValue;
    }

    public static readonly EnsureEnumMemberConverter Default = new EnsureEnumMemberConverter();
  }

  #endregion
}
