/*
 * Hosts the project info dialog: it loads its XAML, creates a ProjectInfoDialogViewModel for the
 * given view, hands it this control's Editor element, and makes it the data context.
 */
using BELVIVAN.Core;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// ProjectInfoOptions.xaml 的交互逻辑
    /// </summary>
    public partial class ProjectInfoOptions : UserControl, IThemeDialogContent
    {
        private ProjectInfoOptions()
        {
            InitializeComponent();
        }

		internal ProjectInfoOptions(RenvaLin ganttView) : this()
		{
            var viewModel = new ProjectInfoDialogViewModel(ganttView);
            viewModel.Editor = this.Editor;
            this.DataContext = viewModel;
        }

        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
        {
            // A null theme leaves the resources unchanged; each call with a theme adds another
            // merged dictionary.
            if (theme != null)
            {
                this.Root.Resources.MergedDictionaries.Add(theme);
            }
        }
    }
}
