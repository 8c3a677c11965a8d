/*
 * Shows a dialog for a task's project limit. The constructor gives the view, the task and the
 * start and finish dates to a ProjectLimitDialogViewModel as its DataContext.
 */
using C1.GanttView;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BELVIVAN.GanttView
{
    [SuppressMessage("SpellChecker", "CS1591:XML-Comment missing for publicly visible type or member")]
    public partial class ProjectLimitEditor : UserControl, IThemeDialogContent
    {
        private ProjectLimitEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the private constructor so the XAML tree is loaded before the DataContext is
        /// set.
        /// </summary>
        internal ProjectLimitEditor(RenvaLin view, BaseTask task, DateTime start, DateTime finish)
            : this()
        {
            DataContext = new ProjectLimitDialogViewModel(view, task, start, finish);
        }

        void IThemeDialogContent.OnApplyDialogTheme(System.Windows.ResourceDictionary theme)
        {
            if (theme != null)
            {
                Root.Resources.MergedDictionaries.Add(theme);
            }
        }
    }
}
