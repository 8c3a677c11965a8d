namespace C1.Util.Localization
{
  using System;
  using System.ComponentModel;
  using System.Globalization;

  /// <summary>
  /// Converter of an options object shown expanded in a property grid (the preview pane's ViewState, part 026): its
  /// properties' descriptions are localized through their C1Description attributes; the object itself shows no text
  /// of its own on its collapsed row.
  /// </summary>
  internal class C1GlobalizedExpandableObjectConverter : ExpandableObjectConverter
  {
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string) && value != null)
        return string.Empty;
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
