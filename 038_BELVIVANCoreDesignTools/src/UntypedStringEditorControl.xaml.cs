/*
 * A property editor that shows a value as editable text through the UntypedStringEditorTemplate
 * resource, with two converters for its bindings. One turns null, a string or a list of strings
 * into text. The other reports whether the value is anything else. ConvertBack returns the text it
 * receives unchanged, so a list shown as a comma-joined string comes back as that string, not a
 * list.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;

namespace BELVIVAN.Core.DesignTools
{
  public class UntypedStringEditor : PropertyValueEditor
  {
    public UntypedStringEditor()
    {
      InlineEditorTemplate = DesignResources.GetResources()["UntypedStringEditorTemplate"] as System.Windows.DataTemplate;
    }
  }

  public partial class UntypedStringEditorControl : UserControl
  {
    public UntypedStringEditorControl()
    {
      InitializeComponent();

    }
  }

  public class UntypedStringConverter : IValueConverter
  {
    public static readonly UntypedStringConverter Default = new UntypedStringConverter();
    #region IValueConverter
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (value == null)
      {
        return "";
      }
      if (value is string)
      {
        return value;
      }
      if (value is List<string>)
      {
        // Example: a list holding "a" and "b" is shown as "a,b".
        return string.Join(",", (value as List<string>).ToArray());
      }
      return "<non-string value>";
    }

    object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return value;
    }
    #endregion
  }

  public class IsNonStringSourceConverter : IValueConverter
  {
    public static readonly IsNonStringSourceConverter Default = new IsNonStringSourceConverter();
    #region IValueConverter
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return value != null && 
        ! (value is string) && ! (value is List<string>);
    }

    object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // DoNothing leaves the source untouched, since a true/false flag cannot be turned back into
      // a value.
      return Binding.DoNothing;
    }
    #endregion
  }
}
