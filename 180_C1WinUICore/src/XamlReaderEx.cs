/*
 * Parses a XAML string with XamlReader.Load and casts the root object to T, throwing on a
 * mismatch.
 */
using Microsoft.UI.Xaml.Markup;

namespace C1.WinUI.Core
{
    internal static class XamlReaderEx
    {
        internal static T Parse<T>(string strXaml) where T : class
        {
            return (T)XamlReader.Load(strXaml);
        }
    }
}
