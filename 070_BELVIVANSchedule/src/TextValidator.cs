using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BELVIVAN.Localization;

namespace BELVIVAN.Schedule
{
  /// <summary>
  /// A ValidationRule that checks whether the text entered in a TextBox is a number in a certain range.
  /// </summary>
  public class NumberStringValidator : ValidationRule
  {
    #region ** properties

    /// <summary>
    /// Gets or sets the text display format to use for the control.
    /// </summary>
    public string Format { get; set; }

    /// <summary>
    /// Minimal value for the validation rule.
    /// </summary>
    public int Min { get; set; }

    /// <summary>
    /// Maximal value for the validation rule.
    /// </summary>
    public int Max { get; set; }

    /// <summary>
    /// Culture used to validate string entries.
    /// </summary>
    public CultureInfo ValidationCulture { get; set; }

    #endregion

    #region ** methods

    /// <summary>
    /// Performs validation checks on a value.
    /// </summary>
    /// <param name="value">The value from the binding target to check.</param>
    /// <param name="cultureInfo">The culture to use in this rule.</param>
    /// <returns>A ValidationResult object.</returns>
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      // An empty string stays 0, so it passes only when 0 lies within Min..Max.
      int number = 0;

      if (ValidationCulture != null)
      {
        // A set ValidationCulture replaces the passed culture, but the parse below uses the
        // current culture either way.
        cultureInfo = ValidationCulture;
      }

      try
      {
        // A non-string value makes this cast throw outside the try block.
        if (((string)value).Length > 0)
        {
          // Overflowing or non-numeric text is caught and reported with the parser's message.
          number = int.Parse((string)value);
        }
      }
      catch(Exception ex)
      {
        return new ValidationResult(false,
          string.Format(C1Localizer.GetString("Exceptions", "InvalidNumber", "Illegal characters or {0}"), ex.Message));
      }

      // Both bounds are inclusive; with both left at 0, only 0 passes.
      if ((number < Min) || (number > Max))
      {
        return new ValidationResult(false, string.Format(C1Localizer.GetString("Exceptions", "NumberIsOutOfRange", "Please enter value in the range: {0}."), Min.ToString() + " - " + Max.ToString()));
      }

      return new ValidationResult(true, null);
    }

    /// <summary>
    /// Provides the value for the <see cref="CultureProperty"/> attached property.
    /// </summary>
    /// <param name="obj">The object for which the value is provided.</param>
    /// <returns>The value of the <see cref="CultureProperty"/> attached property.</returns>
    public static CultureInfo GetCulture(DependencyObject obj)
    {
      return (CultureInfo)obj.GetValue(CultureProperty);
    }

    /// <summary>
    /// Sets the value for the <see cref="CultureProperty"/> attached property.
    /// </summary>
    /// <param name="obj">The object for which the value is provided.</param>
    /// <param name="value">The value of the <see cref="CultureProperty"/> attached property to set.</param>
    public static void SetCulture(DependencyObject obj, CultureInfo value)
    {
      obj.SetValue(CultureProperty, value);
    }

    #endregion

    #region ** dependency properties

    /// <summary>
    /// Identifies the NumberStringValidator.Culture attached property.
    /// </summary>
    public static readonly DependencyProperty CultureProperty =
      DependencyProperty.RegisterAttached("Culture", typeof(CultureInfo), typeof(NumberStringValidator), new UIPropertyMetadata(null, OnAttachedPropertyChanged));
    private static void OnAttachedPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      TextBox tb = obj as TextBox;
      if (null != tb)
      {
        // Validation runs now with the new culture and once more on the next text change, for
        // setups where the binding does not exist yet.
        Validate(tb);
        TextChangedEventHandler handler = null;

        handler = (sender, e1) =>
        {
          // The handler removes itself so it runs only once per property change.
          tb.TextChanged -= handler;
          Validate(tb);
        };

        tb.TextChanged += handler;
      }
    }

    private static void Validate(TextBox tb)
    {
      BindingExpression bindingExpression = tb.GetBindingExpression(TextBox.TextProperty);
      if (null != bindingExpression && null != bindingExpression.ParentBinding)
      {
        NumberStringValidator validator = null;
        // The first NumberStringValidator found is reused; its subclass DayOfMonthValidationRule
        // also matches here.
        foreach (ValidationRule rule in bindingExpression.ParentBinding.ValidationRules)
        {
          if (null != rule)
          {
            validator = rule as NumberStringValidator;
            if (null != validator)
            {
              break;
            }
          }
        }

        if (null == validator)
        {
          // An added default validator spans the whole int range, so it accepts any integer or empty text.
          validator = new NumberStringValidator { Min = int.MinValue, Max = int.MaxValue };

          bindingExpression.ParentBinding.ValidationRules.Add(validator);
        }

        validator.ValidationCulture = (CultureInfo)tb.GetValue(CultureProperty);

        // Reassigning the same text alone would not raise a change, so the text is cleared first;
        // the caret is saved because the clear resets it.
        if (tb.IsLoaded)
        {
          // Hack to force the validation to re-run 
          int caret = tb.CaretIndex;
          var txt = tb.Text;
          tb.Text = "";
          tb.Text = txt;
          tb.CaretIndex = caret;
        }
      }
    }

    #endregion
  }

  /// <summary>
  /// Validates the passed number if it corresponds to the day range of the current month.
  /// </summary>
  public class DayOfMonthValidationRule : NumberStringValidator
  {
    DayOfMonthChecker _month;


    /// <summary>
    /// Gets or sets the current settings for the control.
    /// </summary>
    public DayOfMonthChecker Month
    {
      get { return _month; }
      set { _month = value; }
    }

    /// <summary>
    /// Performs validation checks on a value.
    /// </summary>
    /// <param name="value">The value from the binding target to check.</param>
    /// <param name="cultureInfo">The culture to use in this rule.</param>
    /// <returns>A ValidationResult object.</returns>
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      // Bounds are reset on every call, so values set from markup are overridden.
      Min = 1;
      Max = 31;

      // Month throws if unset; months outside 1..12 keep the 31-day limit.
      switch(Month.Month)
      {
        case 2: // February
          // February allows 29 regardless of year, since no year is known here.
          Max = 29;
          break;
        case 4: // April
        case 6: // June
        case 9: // September
        case 11: // November
          Max = 30;
          break;
        case 1: // January
        case 3: // March
        case 5: // May
        case 7: // July
        case 8: // August
        case 10: // October
        case 12: // December
          break;
      }

      return base.Validate(value, cultureInfo);
    }

  }

  /// <summary>
  /// A DayOfMonthChecker class retrieves current settings for the DayOfMonth control.
  /// </summary>
  public class DayOfMonthChecker : DependencyObject
  {
    #region ** dependency properties

    /// <summary>
    /// Identifies the Month dependency property.
    /// </summary>
    public static readonly DependencyProperty MonthProperty =
      DependencyProperty.Register("Month", typeof(int), typeof(DayOfMonthChecker), new UIPropertyMetadata(1));

    /// <summary>
    /// Gets or sets the month.
    /// </summary>
    public int Month
    {
      get { return (int)GetValue(MonthProperty); }
      set { SetValue(MonthProperty, value); }
    }

    #endregion
  }

  /// <summary>
  /// The static DayOfMonthValidator implement the DayOfMonth validator, checking passed value is number in rights range.
  /// </summary>
  public static class DayOfMonthValidator
  {
    #region ** dependency properties

    /// <summary>
    /// Identifies the DayOfMonthValidator.Month attached dependency property.
    /// </summary>
    public static readonly DependencyProperty MonthProperty =
      DependencyProperty.RegisterAttached("Month", typeof(int), typeof(DayOfMonthValidator), new UIPropertyMetadata(1, OnAttachedPropertyChanged));
    private static void OnAttachedPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      TextBox tb = obj as TextBox;
      if (null != tb)
      {
        Validate(tb);
        TextChangedEventHandler handler = null;

        handler = (sender, e1) =>
        {
          tb.TextChanged -= handler;
          Validate(tb);
        };

        tb.TextChanged += handler;
      }
    }

    /// <summary>
    /// Provides the value for the <see cref="MonthProperty"/> attached property.
    /// </summary>
    /// <param name="obj">The object for which the value is provided.</param>
    /// <returns>The value of the <see cref="MonthProperty"/> attached property.</returns>
    public static int GetMonth(DependencyObject obj)
    {
      return (int)obj.GetValue(MonthProperty);
    }

    /// <summary>
    /// Sets the value of the <see cref="MonthProperty"/> attached property.
    /// </summary>
    /// <param name="obj">The object on which to set the attached property value.</param>
    /// <param name="value">The value to set, of type <c>Int</c>.</param>
    public static void SetMonth(DependencyObject obj, int value)
    {
      obj.SetValue(MonthProperty, value);
    }

    #endregion

    private static void Validate(TextBox tb)
    {
      BindingExpression bindingExpression = tb.GetBindingExpression(TextBox.TextProperty);
      if (null != bindingExpression && null != bindingExpression.ParentBinding)
      {
        DayOfMonthValidationRule validator = null;
        foreach (ValidationRule rule in bindingExpression.ParentBinding.ValidationRules)
        {
          if (null != rule)
          {
            validator = rule as DayOfMonthValidationRule;
            if (null != validator)
            {
              break;
            }
          }
        }

        if (null == validator)
        {
          validator = new DayOfMonthValidationRule();

          bindingExpression.ParentBinding.ValidationRules.Add(validator);
        }

        // A new checker is made on every call, so a checker shared from markup is replaced.
        validator.Month = new DayOfMonthChecker();
        validator.Month.Month = (int)tb.GetValue(MonthProperty);

        if (tb.IsLoaded)
        {
          // Hack to force the validation to re-run 
          int caret = tb.CaretIndex;
          var txt = tb.Text;
          tb.Text = "";
          tb.Text = txt;
          tb.CaretIndex = caret;
        }
      }
    }
  }
}
