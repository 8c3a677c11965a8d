/*
 * Lets dialog content apply a WPF ResourceDictionary of theme resources.
 */
using System.Windows;

namespace BELVIVAN.GanttView
{
    interface IThemeDialogContent
    {
        void OnApplyDialogTheme(ResourceDictionary theme);
    }
}
