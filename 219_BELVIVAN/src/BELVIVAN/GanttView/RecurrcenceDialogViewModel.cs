/*
 * View model for the recurrence dialog, editing a RecurrencePattern in place rather than a copy.
 * Each day property reads or changes one flag in the pattern's WeekDays. IsAllDay maps the whole
 * set to a tri-state value, so a change on either side raises notifications for the other. Apply
 * tells the owning working-time dialog to refresh its recurrence button text and then closes.
 * Closing is refused while any combo box in the editor has its drop-down open; that drop-down is
 * closed instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using C1.GanttView;
using BELVIVAN.Core;
using BELVIVAN.Input;

namespace BELVIVAN.GanttView
{
	internal class RecurrcenceDialogViewModel : GanttViewDialogViewModel
	{
		/// <summary>
		/// The pattern passed by the caller; changes are written straight into it, so they stay
		/// even if apply is never run.
		/// </summary>
		private C1.GanttView.RecurrencePattern _pattern;
		public C1.GanttView.RecurrencePattern CurrentRecurrentPattern
		{
			get
			{
				return _pattern;
			}
		}
		/// <summary>
		/// Tri-state: true when WeekDays equals Everyday, false when it equals NotSpecified, and
		/// null for any other combination, so Monday plus Friday gives null.
		/// </summary>
		public Boolean? IsAllDay
		{
			set
			{
				// A null value leaves the days as they are and only raises IsAllDay again.
				if (value.HasValue)
				{
					if (value.Value)
					{
						_pattern.WeekDays = WeekDays.Everyday;
					}
					else
					{
						_pattern.WeekDays = WeekDays.NotSpecified;
					}

					// Any day flag may have changed, so all seven day properties are refreshed.
					RaisePropertyChanged("IsMonday");
					RaisePropertyChanged("IsTuesday");
					RaisePropertyChanged("IsWednesday");
					RaisePropertyChanged("IsThursday");
					RaisePropertyChanged("IsFriday");
					RaisePropertyChanged("IsSaturday");
					RaisePropertyChanged("IsSunday");
				}
				RaisePropertyChanged("IsAllDay");
			}
			get
			{
				switch (_pattern.WeekDays)
				{
					case WeekDays.NotSpecified:
						return false;
					case WeekDays.Everyday:
						return true;
				}
				return null;
			}
		}
		/// <summary>
		/// Each day property follows the same scheme: setting true ORs its flag in, setting false
		/// XORs the flag, and both raise the day and IsAllDay because the tri-state value depends
		/// on the whole set.
		/// </summary>
		public bool IsMonday
		{
			set
			{
				if (value)
				{
					_pattern.WeekDays |= WeekDays.Monday;
				}
				else
				{
					_pattern.WeekDays ^= WeekDays.Monday;
				}
				RaisePropertyChanged("IsMonday");
				RaisePropertyChanged("IsAllDay");
			}
			get
			{
				// Masks WeekDays with the day's flag and compares the result with the flag; for
				// Monday plus Friday, Monday reads true and Tuesday reads false.
				return (WeekDays.Monday & _pattern.WeekDays).Equals(WeekDays.Monday);
			}
		}
		public bool IsTuesday
		{
			set
			{
				if (value)
				{
					_pattern.WeekDays |= WeekDays.Tuesday;
				}
				else
				{
					_pattern.WeekDays ^= WeekDays.Tuesday;
				}
				RaisePropertyChanged("IsTuesday");
				RaisePropertyChanged("IsAllDay");
			}
			get
			{
				return (WeekDays.Tuesday & _pattern.WeekDays).Equals(WeekDays.Tuesday);
			}
		}
		public bool IsWednesday
		{
			set
			{
				if (value)
				{
					_pattern.WeekDays |= WeekDays.Wednesday;
				}
				else
				{
					_pattern.WeekDays ^= WeekDays.Wednesday;
				}
				RaisePropertyChanged("IsWednesday");
				RaisePropertyChanged("IsAllDay");
			}
			get
			{
				return (WeekDays.Wednesday & _pattern.WeekDays).Equals(WeekDays.Wednesday);
			}
		}
		public bool IsThursday
		{
			set
			{
				if (value)
				{
					_pattern.WeekDays |= WeekDays.Thursday;
				}
				else
				{
					_pattern.WeekDays ^= WeekDays.Thursday;
				}
				RaisePropertyChanged("IsThursday");
				RaisePropertyChanged("IsAllDay");
			}
			get
			{
				return (WeekDays.Thursday & _pattern.WeekDays).Equals(WeekDays.Thursday);
			}
		}
		public bool IsFriday
		{
			set
			{
				if (value)
				{
					_pattern.WeekDays |= WeekDays.Friday;
				}
				else
				{
					_pattern.WeekDays ^= WeekDays.Friday;
				}
				RaisePropertyChanged("IsFriday");
				RaisePropertyChanged("IsAllDay");
			}
			get
			{
				return (WeekDays.Friday & _pattern.WeekDays).Equals(WeekDays.Friday);
			}
		}
		public bool IsSaturday
		{
			set
			{
				if (value)
				{
					_pattern.WeekDays |= WeekDays.Saturday;
				}
				else
				{
					_pattern.WeekDays ^= WeekDays.Saturday;
				}
				RaisePropertyChanged("IsSaturday");
				RaisePropertyChanged("IsAllDay");
			}
			get
			{
				return (WeekDays.Saturday & _pattern.WeekDays).Equals(WeekDays.Saturday);
			}
		}
		
		public bool IsSunday
		{
			set
			{
				if (value)
				{
					_pattern.WeekDays |= WeekDays.Sunday;
				}
				else
				{
					_pattern.WeekDays ^= WeekDays.Sunday;
				}
				RaisePropertyChanged("IsSunday");
				RaisePropertyChanged("IsAllDay");
			}
			get
			{
				return (WeekDays.Sunday & _pattern.WeekDays).Equals(WeekDays.Sunday);
			}
		}

		/// <summary>
		/// Builds a fresh list on every read.
		/// </summary>
		public List<GanttViewEnumItem> WeekOfMonthItemsSource
		{
			get
			{
				return CreateWeekOfMonthItems();
			}
		}

		public RecurrcenceDialogViewModel(RenvaLin ganttView, RecurrencePattern pattern)
			: base(ganttView)
		{
			_pattern = pattern;
		}

		/// <summary>
		/// The first entry has an empty name so NotSpecified appears blank; the rest are localized
		/// names from First to Last.
		/// </summary>
		private List<GanttViewEnumItem> CreateWeekOfMonthItems()
		{
			List<GanttViewEnumItem> items = new List<GanttViewEnumItem>();
			items.Add(new GanttViewEnumItem() { Name = "", Value = WeekOfMonth.NotSpecified });
			items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekOfMonth_First", "First"), Value = WeekOfMonth.First });
			items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekOfMonth_Second", "Second"), Value = WeekOfMonth.Second });
			items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekOfMonth_Third", "Third"), Value = WeekOfMonth.Third });
			items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekOfMonth_Fourth", "Fourth"), Value = WeekOfMonth.Fourth });
			items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekOfMonth_Last", "Last"), Value = WeekOfMonth.Last });
			return items;
		}

		/// <summary>
		/// Walks from the editor to its DialogWindow and then to that window's owner, whose content
		/// is the WorkingTimeOptions, and raises RecurrencePatternButtonContent on its view model
		/// so the button reflects the edited pattern.
		/// </summary>
		internal override void ExcuteApplyCommand(object dialog)
		{
			DialogWindow parentWindow = VTreeHelper.GetParentOfType((dialog as RecurrenceEditor), typeof(DialogWindow)) as DialogWindow;
			DialogWindow ownerWindow = parentWindow.Owner as DialogWindow;
			WorkingTimeOptions parentContent = ownerWindow.Content as WorkingTimeOptions;
			(parentContent.DataContext as WorkingTimeDialogViewModel).RaisePropertyChanged("RecurrencePatternButtonContent");
			CloseCommand.Execute(dialog);
		}

		internal override bool CanBeClosed(System.Windows.Controls.UserControl dialog)
		{
			RecurrenceEditor recurrenceEditor = dialog as RecurrenceEditor;
			if (recurrenceEditor != null)
			{
				// Returns false after closing the first open drop-down found, so a close request
				// first dismisses a drop-down and only a later request closes the dialog; with
				// none open it returns true.
				Func<C1ComboBox, bool> filter = (comboBox) => comboBox.IsDropDownOpen;
				foreach (C1ComboBox comboBox in recurrenceEditor.GetChildren<C1ComboBox>().Where(filter))
				{
					comboBox.IsDropDownOpen = false;
					return false;
				}
				return true;
			}	
			else
			{
				// Content other than a RecurrenceEditor falls back to the base rule.
				return base.CanBeClosed(dialog);
			}
		}
	}
}
