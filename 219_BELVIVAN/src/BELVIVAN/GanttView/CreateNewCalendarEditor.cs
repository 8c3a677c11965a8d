/*
 * Provides the dialog content for adding a calendar. The control binds to a view model that either
 * starts a blank calendar or copies one picked from the existing collection, and proposes the
 * first unused numbered default name. On apply, the view model adds the calendar to the
 * collection, asks the owning dialog's view model to refresh its calendar list, and then closes. A
 * close request is refused while a combo box drop-down is open, so the first request only
 * collapses it.
 */
using C1;
using BELVIVAN;
using BELVIVAN.Core;
using BELVIVAN.Input;
using BELVIVAN.Localization;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using C1.GanttView;

namespace BELVIVAN.GanttView
{
	/// <summary>
    /// Interaction logic for CreateNewCalendarEditor.xaml
    /// </summary>
    public partial class CreateNewCalendarEditor : UserControl, IThemeDialogContent
    {
        private CreateNewCalendarEditor()
        {
            InitializeComponent();
        }
        internal CreateNewCalendarEditor(CustomCalendarCollection customerCalendars)
            : this()
        {
            this.DataContext = new NewCalendarDialogViewModel(customerCalendars);
            // The selector has nothing to offer when the collection is empty, so it stays disabled
            // and the view model starts in create-blank mode.
            this.CalendarSelector.IsEnabled = CalendarSelector.IsEnabled = customerCalendars.Count > 0;
        }
          
        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
        {
            if (theme != null)
                Root.Resources.MergedDictionaries.Add(theme);  
        }
    }
    internal class NewCalendarDialogViewModel : GanttViewDialogViewModel
    {
        CustomCalendarCollection calendarItems;
        bool createNewCalendar;
        string calendarName;
        /// <summary>
        /// Static so the static predicate IsNewCalendarNameExisted can read the candidate name; the
        /// value is shared by all instances.
        /// </summary>
        static string targetName;
        CustomCalendar currentCalendar;
        public bool CreateNewCalendar
        {
            get
            {
                return createNewCalendar;
            }
            set
            {
                createNewCalendar = value;
                RaisePropertyChanged("CreateNewCalendar");
            }
        }
        public string CalendarName
        {
            get
            {
                return calendarName;
            }
            set
            {
                calendarName = value;
                RaisePropertyChanged("CalendarName");
            }
        }
        public CustomCalendarCollection CalendarItemsSource
        {
            get
            {
                return calendarItems;
            }
        }
        public CustomCalendar CurrentCalendar
        {
            get
            {
                return currentCalendar;
            }
            set
            {
                currentCalendar = value;
                RaisePropertyChanged("CurrentCalendar");
            }
        }
        NewCalendarDialogViewModel(RenvaLin ganttView) : base(ganttView) { }
        public NewCalendarDialogViewModel(CustomCalendarCollection calendars)
            : base(null)
        {
            calendarItems = calendars;
            // An empty collection leaves nothing to copy, so blank creation is forced; otherwise
            // copying the first calendar is the default.
            createNewCalendar = calendars.Count < 1;
            // Must come after the assignment above, because the name generator reads
            // createNewCalendar to skip the search.
            calendarName = GenerateNewCalendarName();
            if(createNewCalendar != true)
            {
                currentCalendar = calendarItems[0];
            }
        }
        private string GenerateNewCalendarName()
        {
            var calendarDefaultName = C1Localizer.GetString("BELVIVAN.GanttView","WorkingTimeDialog","Text_CalendarDefaultName","Calendar {0}");
            if(createNewCalendar)
            {
               return string.Format(calendarDefaultName, 1); 
            }
            var index = 1;
            // Tries indexes 1, 2, 3 in turn; with calendars named "Calendar 1" and "Calendar 2"
            // and the default format, the loop ends at index 3.
            while(true)
            {
                targetName = string.Format(calendarDefaultName, index);
                try
                {
                    // Enumerable.First throws when no calendar has the candidate name, and
                    // catching that exception is what ends the loop with targetName holding the
                    // free name.
                    calendarItems.First(IsNewCalendarNameExisted);
                    index ++;
                }
                catch(Exception)
                {
                    break;
                }
            }
            return targetName;
        }
        static bool IsNewCalendarNameExisted(CustomCalendar calendar)
        {
            return calendar.Name.Equals(targetName);
        }
        /// <summary>
        /// Walks up from the editor to its dialog window and refreshes the calendars of that
        /// window's owner, either the working-time options dialog or the calendar manager dialog,
        /// so the owner's list shows the added calendar.
        /// </summary>
        private void UpdataOwnerCalendars(object dialog)
        {
            var dialogWindow = (DialogWindow)VTreeHelper.GetParentOfType(dialog as CreateNewCalendarEditor, typeof(DialogWindow));           
            if((dialogWindow.Owner as DialogWindow).Content is WorkingTimeOptions)
            {
                ((((dialogWindow.Owner as DialogWindow).Content as WorkingTimeOptions).DataContext) as WorkingTimeDialogViewModel).UpdataCalendars();
            }
            else
            {
                ((((dialogWindow.Owner as DialogWindow).Content as ManagerCalendarsEditor).DataContext) as ManagerCalendarsDialogViewModel).UpdataCurrentCalendars();
            }
        }
        /// <summary>
        /// Either a blank calendar or a clone of the selected one gets the edited name, so the
        /// source calendar stays unchanged. The owner is refreshed only after the add so it sees
        /// the new entry, and the dialog closes last.
        /// </summary>
        internal override void ExcuteApplyCommand(object dialog)
        {
            CustomCalendar newCalendar = null;
            if(createNewCalendar)
            {
                newCalendar = new CustomCalendar();
            }
            else
            {
                newCalendar = (((ICloneable)currentCalendar).Clone() as CustomCalendar);
            }
            newCalendar.Name = calendarName;
            calendarItems.Add(newCalendar);
            this.UpdataOwnerCalendars(dialog);
            
            this.CloseCommand.Execute(dialog);
        }
        internal override bool CanBeClosed(UserControl dialog)
        {
            // Only the first open drop-down found is collapsed before returning false, which
            // cancels this close request; a later request with no drop-down open returns true.
            foreach (var item in ViewEx.GetChildren<C1ComboBox>(dialog as CreateNewCalendarEditor).Where((C1ComboBox comboBox) => { return comboBox.IsDropDownOpen; }))
            {
                item.IsDropDownOpen = false;
                return false;//check before close
            }
            return true;
        }
    }
}
