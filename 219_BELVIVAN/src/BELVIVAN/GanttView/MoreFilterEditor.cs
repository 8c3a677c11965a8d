/*
 * Hosts the list of advanced filters for a Gantt view, with a MoreFilterDialogViewModel as its
 * DataContext, and merges a dialog theme into its root resources when one is supplied.
 */
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Interaction logic for MoreFilterEditor.xaml
    /// </summary>
    public partial class MoreFilterEditor : UserControl, IThemeDialogContent
    {
        private MoreFilterEditor()
        {
            InitializeComponent();
        }
        internal MoreFilterEditor(RenvaLin ganttView) : this()
        {
            this.DataContext = new MoreFilterDialogViewModel(ganttView);
        }
        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
        {
            if (theme != null)
            {
                this.Root.Resources.MergedDictionaries.Add(theme);
            }
        }
    }
}
