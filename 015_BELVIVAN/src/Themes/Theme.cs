using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace BELVIVAN.Themes
{
    /// <summary>
    /// A content control that carries one theme's resources: the XAML resource dictionary read
    /// from the stream is its single merged dictionary, so its content is styled by it.
    /// </summary>
    public class Theme : ContentControl
    {
        /// <summary>
        /// Whether the theme restyles the standard WPF controls; when false, their implicit styles
        /// are left out and those controls keep the system look.
        /// </summary>
        protected virtual bool RequiresMSThemeOverride => true;

        protected Theme(Stream themeResourceStream)
        {
            var data = ResourceParser.ParseXaml(themeResourceStream, RequiresMSThemeOverride);
            Resources.MergedDictionaries.Add((ResourceDictionary)XamlReader.Parse(data));
        }
    }
}
