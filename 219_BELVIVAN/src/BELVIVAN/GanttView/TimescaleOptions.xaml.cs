/*
 * Hosts the timescale options dialog. The constructor binds a TimescaleDialogViewModel built from
 * the gantt view, and the theme hook merges a non-null resource dictionary into Root's resources
 * so the dialog's controls pick up the theme.
 */
using C1.GanttView;
using BELVIVAN.ColorPicker;
using BELVIVAN.Core;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Dialog used to set the timescale options.
    /// </summary>
    public partial class TimescaleOptions : UserControl, IThemeDialogContent
    {
        private TimescaleOptions()
        {
            this.InitializeComponent();
        }

        internal TimescaleOptions(RenvaLin ganttView)
            : this()
        {
            this.DataContext = new TimescaleDialogViewModel(ganttView);
        }

        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
        {
            if (theme != null)
                this.Root.Resources.MergedDictionaries.Add(theme);
        }
    }
}
