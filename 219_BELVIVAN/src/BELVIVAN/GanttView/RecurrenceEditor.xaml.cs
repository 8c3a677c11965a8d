/*
 * Hosts the recurrence editing view: it sets a RecurrcenceDialogViewModel over the given pattern
 * as its data context and merges a supplied theme dictionary into its root resources.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.GanttView;

namespace BELVIVAN.GanttView
{
	/// <summary>
	/// Interaction logic for RecurrenceEditor.xaml
	/// </summary>
	public partial class RecurrenceEditor : UserControl, IThemeDialogContent
	{
		private RecurrenceEditor()
		{
			InitializeComponent();
		}
		internal RecurrenceEditor(RenvaLin ganttView, RecurrencePattern recurrence)
			: this()
		{
			// The view model edits the passed pattern itself, so the caller's object changes
			// directly.
			this.DataContext = new RecurrcenceDialogViewModel(ganttView, recurrence);            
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
