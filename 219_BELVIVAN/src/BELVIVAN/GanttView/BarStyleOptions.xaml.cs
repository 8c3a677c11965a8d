/*
 * Code-behind for a bar style options panel hosted in a themed dialog. The internal constructor
 * binds a BarStyleDialogViewModel built from the view and the deadline flag, and a non-null dialog
 * theme is merged into Root's resources.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// BarStyleOptions.xaml 的交互逻辑
    /// </summary>
    public partial class BarStyleOptions : UserControl, IThemeDialogContent
    {
        private BarStyleOptions()
        {
            InitializeComponent();
        }

        internal BarStyleOptions(RenvaLin ganttView, bool deadline = false)
            : this()
        {
            DataContext = new BarStyleDialogViewModel(ganttView, deadline);
        }

        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
        {
            if (theme != null)
            {
                Root.Resources.MergedDictionaries.Add(theme);
            }
        }
    }
}
