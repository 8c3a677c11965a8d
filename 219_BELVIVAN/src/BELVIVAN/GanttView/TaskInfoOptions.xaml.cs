/*
 * Hosts task info options whose bindings are served by a TaskInfoDialogViewModel built from the
 * given RenvaLin and edit mode, and which accepts a dialog theme.
 */
using BELVIVAN.Core;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Interaction logic for TaskInfoOptions.xaml
    /// </summary>
    public partial class TaskInfoOptions : UserControl, IThemeDialogContent
    {
        /// <summary>
        /// Chaining to the private constructor runs InitializeComponent before DataContext is
        /// assigned.
        /// </summary>
        internal TaskInfoOptions(RenvaLin ganttView, EditTaskMode editMode) : this()
        {
            this.DataContext = new TaskInfoDialogViewModel(ganttView, editMode);
        }

        private TaskInfoOptions()
        {
            InitializeComponent();
        }

        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
        {
            // A null theme leaves the root resources unchanged.
            if (theme != null)
            {
                this.Root.Resources.MergedDictionaries.Add(theme);
            }
        }
    }
}
