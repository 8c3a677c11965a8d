/*
 * Hosts the calendar manager dialog: the control's data context is a view model built from the
 * passed view and calendar collection, and a theme supplied by the dialog is merged into the root
 * element's resources, with null themes ignored.
 */
using C1;
using BELVIVAN;
using BELVIVAN.Core;
using BELVIVAN.Input;
using BELVIVAN.Localization;
using System.Windows;
using System.Windows.Controls;
using C1.GanttView;

namespace BELVIVAN.GanttView
{
	/// <summary>
    /// Interaction logic for ManagerCalendarsEditor.xaml
    /// </summary>
    public partial class ManagerCalendarsEditor : UserControl, IThemeDialogContent
    {
        private ManagerCalendarsEditor()
        {
            InitializeComponent();
        }
        internal ManagerCalendarsEditor(RenvaLin ganttView, CustomCalendarCollection customerCalendars)
            : this()
        {
            this.DataContext = new ManagerCalendarsDialogViewModel(ganttView, customerCalendars);
        }

        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
        {
            if (theme != null)
                Root.Resources.MergedDictionaries.Add(theme);
        }
    }
}
