/*
 * Backs a dialog for editing a list of custom calendars on cloned copies, so edits reach the
 * caller's collection only on apply. The constructor clones each incoming calendar into
 * calendarItems, which is exposed as CalendarItemsSource. The move, add and remove commands change
 * that working list. Move and remove take the list box as their parameter so the selection can
 * follow the moved or neighbouring item. Selection state lives in selectedIndex and
 * selectedCalendar, and setting SelectedIndex also enables or disables the move commands. Apply
 * clears the original collection, refills it with fresh clones, refreshes the owning working-time
 * dialog and closes.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using C1.GanttView;
using BELVIVAN;
using BELVIVAN.Core;

namespace BELVIVAN.GanttView
{
	class ManagerCalendarsDialogViewModel : GanttViewDialogViewModel
	{
		/// <summary>
		/// Position of the selection in calendarItems; the SelectedIndex setter keeps it at 0 or
		/// above, and the name setter uses it to put a renamed calendar back in place.
		/// </summary>
		private int selectedIndex = 0;
		private GanttViewCommand moveUp;
		private GanttViewCommand moveDown;
		private GanttViewCommand add;
		private GanttViewCommand remove;
		/// <summary>
		/// The caller's collection, whose contents are replaced only when apply runs.
		/// </summary>
		private CustomCalendarCollection preCalendars;
		/// <summary>
		/// Working copies that the dialog edits and the list shows.
		/// </summary>
		private C1.GanttView.CustomCalendarCollection calendarItems;
		private C1.GanttView.CustomCalendar selectedCalendar;

		#region public

		public GanttViewCommand MoveUpCommand
		{
			get
			{
				return moveUp;
			}
		}
		public GanttViewCommand MoveDownCommand
		{
			get
			{
				return moveDown;
			}
		}
		public GanttViewCommand AddCommand
		{
			get
			{
				return add;
			}
		}
		public GanttViewCommand RemoveCommand
		{
			get
			{
				return remove;
			}
		}
		public C1.GanttView.CustomCalendarCollection CalendarItemsSource
		{
			get
			{
				return calendarItems;
			}
		}
		public C1.GanttView.CustomCalendar SelectedCalendar
		{
			get
			{
				return selectedCalendar;
			}
			// Also raises SelectedCalendarName because that property reads its value from the
			// selected calendar.
			set
			{
				selectedCalendar = value;
				base.RaisePropertyChanged("SelectedCalendarName");
				base.RaisePropertyChanged("SelectedCalendar");
			}
		}

		public string SelectedCalendarName
		{
			set 
			{
				selectedCalendar.Name = value;
				// Removing and reinserting at selectedIndex makes the collection report a change
				// so the list shows the new name, while the calendar keeps its position; renaming
				// the item at index 2 leaves it at index 2.
				calendarItems.Remove(selectedCalendar);
				calendarItems.Insert(selectedIndex, selectedCalendar);
				RaisePropertyChanged("CalendarItemsSource");
				RaisePropertyChanged("SelectedCalendarName");
			}
			get
			{
				if (selectedCalendar != null)
				{
					return selectedCalendar.Name;
				}
				else
				{
					return null;
				}
			}
		}
		public int SelectedIndex
		{
			set
			{
				// Negative values, such as -1 when a list has no selection, are clamped to 0. With
				// 3 calendars, index 0 disables move up, index 2 disables move down and index 1
				// enables both.
				selectedIndex = value < 0 ? 0 : value;
				moveUp.CanExecute = selectedIndex > 0;
				moveDown.CanExecute = selectedIndex < calendarItems.Count - 1;
				base.RaisePropertyChanged("SelectColumnIndex");
			}
			get
			{
				return selectedIndex;
			}
		}
		public ManagerCalendarsDialogViewModel(RenvaLin ganttView, C1.GanttView.CustomCalendarCollection calendars)
			: base(ganttView)
		{
			// Only the reference is kept; the dialog edits clones, so closing without apply leaves
			// these calendars unchanged.
			preCalendars = calendars;
			calendarItems = new CustomCalendarCollection(ganttView.Schedule);
			foreach (CustomCalendar calendar in calendars)
			{
				calendarItems.Add(calendar.Clone() as CustomCalendar);
			}
			moveUp = new GanttViewCommand(ExcuteMoveUpCommand);
			moveDown = new GanttViewCommand(ExcuteMoveDownCommand);
			add = new GanttViewCommand(ExcuteAddCommand);
			remove = new GanttViewCommand(ExcuteRemoveCommand);

			// Item 0 is selected when the incoming collection holds at least one calendar.
			this.SelectedCalendar = calendarItems.Count > 0 ? calendarItems[0] : null;
			// Set after the commands are created because this setter writes their CanExecute.
			this.SelectedIndex = 0;
		}

		/// <summary>
		/// Moves the selected calendar up one place by removing it and reinserting it at index - 1,
		/// then selects it in the passed list box so the selection follows. The command is enabled
		/// only when the index is above 0.
		/// </summary>
		private void ExcuteMoveUpCommand(object listbox)
		{
			int index = SelectedIndex;
			C1.GanttView.CustomCalendar curCalendar = calendarItems[index];
			calendarItems.RemoveAt(index);
			calendarItems.Insert(index - 1, curCalendar);
			(listbox as System.Windows.Controls.ListBox).SelectedItem = curCalendar;
		}
		/// <summary>
		/// Mirror of move up, reinserting at index + 1; the command is enabled only below the last
		/// index.
		/// </summary>
		private void ExcuteMoveDownCommand(object listbox)
		{
			int index = SelectedIndex;
			C1.GanttView.CustomCalendar curCalendar = calendarItems[index];
			calendarItems.RemoveAt(index);
			calendarItems.Insert(index + 1, curCalendar);
			(listbox as System.Windows.Controls.ListBox).SelectedItem = curCalendar;
		}
		/// <summary>
		/// Opens a nested 320 by 260 dialog with a localized title, hosting a
		/// CreateNewCalendarEditor that works on the same calendarItems collection.
		/// </summary>
		private void ExcuteAddCommand(object dialog)
		{
			view.CreateDialog(BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_CreateNewCalendar", "Create New Calendar"), new Size(320, 260), dialog as ManagerCalendarsEditor, new CreateNewCalendarEditor(calendarItems));
		}

		private void ExcuteRemoveCommand(object listbox)
		{
			if (calendarItems.Count == 0)
			{
				return;
			}
			// The next selection is the item above the removed one, or the first item when index 0
			// is removed. Removing index 2 selects the new index 1; removing index 0 selects the
			// new index 0.
			int selectIndex = selectedIndex - 1 < 0 ? 0 : selectedIndex - 1;
			calendarItems.RemoveAt(selectedIndex);
			(listbox as System.Windows.Controls.ListBox).SelectedItem = calendarItems.Count > 0 ? calendarItems[selectIndex] : null;
			base.RaisePropertyChanged("CalendarItemsSource");
		}

		/// <summary>
		/// Refreshes the list and selects the last calendar in the collection, or clears the
		/// selection when the collection is empty.
		/// </summary>
		internal void UpdataCurrentCalendars()
		{
			RaisePropertyChanged("CalendarItemsSource");

			SelectedCalendar = calendarItems.Count > 0 ? calendarItems[calendarItems.Count-1] : null;
		}

		/// <summary>
		/// Walks from the editor up to its DialogWindow, then to that window's owner, whose content
		/// is the WorkingTimeOptions, and asks that window's view model to reload its calendars.
		/// </summary>
		private void UpdataOwnerCalendars(object dialog)
		{
			DialogWindow parentWindow = VTreeHelper.GetParentOfType(dialog as ManagerCalendarsEditor, typeof(DialogWindow)) as DialogWindow;
			DialogWindow ownerWindow = parentWindow.Owner as DialogWindow;
			WorkingTimeOptions parentContent = ownerWindow.Content as WorkingTimeOptions;
			 (parentContent.DataContext as WorkingTimeDialogViewModel).UpdataCalendars();
		}
		internal override void ExcuteApplyCommand(object dialog)
		{
			// Clones again on apply so the caller's collection and the dialog's working copies do
			// not share calendar objects.
			preCalendars.Clear();
			foreach (C1.GanttView.CustomCalendar calendar in calendarItems)
			{
				preCalendars.Add(calendar.Clone() as C1.GanttView.CustomCalendar);
			}
			UpdataOwnerCalendars(dialog);
			CloseCommand.Execute(dialog);
		}
		#endregion public
	}
}
