/*
 * Instantiates a DataTemplate's content; the generic overload returns null when the root element
 * is not of type T.
 */
using Microsoft.UI.Xaml;

namespace C1.WinUI.Core
{
    internal static class DataTemplateEx
    {
        public static DependencyObject CreateContent(this DataTemplate dataTemplate)
        {
            return dataTemplate.LoadContent();
        }

        public static T CreateContent<T>(this DataTemplate dataTemplate) where T : DependencyObject
        {
            return CreateContent(dataTemplate) as T;
        }
    }
}
