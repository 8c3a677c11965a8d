/*
 * View model for the project information dialog. It takes an editable ProjectState snapshot of the
 * view's project and schedule, and exposes its fields as bound properties that raise change
 * notifications. It also supplies localized item lists for the combo boxes. Edits stay in that
 * snapshot until ExcuteApplyCommand checks the working-time editor and runs a ChangeProjectCommand
 * with the view's current state and the edited one. The Editor setter must be called before
 * applying, because applying reads _editor, and CanBeClosed dismisses open drop-downs before it
 * lets the dialog close.
 */
using C1.GanttView;
using BELVIVAN.Core;
using BELVIVAN.DateTimeEditors;
using BELVIVAN.Input;
using BELVIVAN.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BELVIVAN.GanttView
{
	internal class ProjectInfoDialogViewModel : GanttViewDialogViewModel
	{
		#region Fields

		/// <summary>
		/// Bound to the day-off checkboxes and created in the constructor; each run receives the
		/// clicked CheckBox itself.
		/// </summary>
		private GanttViewCommand updataNoWorkingDay;
		/// <summary>
		/// Null until the Editor setter runs; ExcuteApplyCommand dereferences it.
		/// </summary>
		private WorkingTimeEditor _editor;
		/// <summary>
		/// Pending edits; the project changes only when ExcuteApplyCommand hands this object to
		/// ChangeProjectCommand.
		/// </summary>
		private ProjectState currentState;
		private int tabSelectIndex;

		#endregion Fields

		#region Public Properties

		/// <summary>
		/// True only when scheduling from the project start date; ProjectScheduleFrom raises change
		/// notifications for this flag and FinishDateIsEnable.
		/// </summary>
		public bool StartDateIsEnable
		{
			get { return currentState.ScheduleFrom.Equals(ScheduleFrom.ProjectStartDate); }
		}

		public bool FinishDateIsEnable
		{
			get { return currentState.ScheduleFrom.Equals(ScheduleFrom.ProjectFinishDate); }
		}

		/// <summary>
		/// DaysOff is a flag set, and a day counts as off when its bit is set; for example, with
		/// DaysOff = Saturday | Sunday, IsMonday is false and IsSaturday is true.
		/// </summary>
		public bool IsMonday
		{
			get { return (WeekDays.Monday & currentState.DaysOff).Equals(WeekDays.Monday); }
		}

		public bool IsTuesday
		{
			get { return (WeekDays.Tuesday & currentState.DaysOff).Equals(WeekDays.Tuesday); }
		}

		public bool IsWednesday
		{
			get { return (WeekDays.Wednesday & currentState.DaysOff).Equals(WeekDays.Wednesday); }
		}

		public bool IsThursday
		{
			get { return (WeekDays.Thursday & currentState.DaysOff).Equals(WeekDays.Thursday); }
		}

		public bool IsFriday
		{
			get { return (WeekDays.Friday & currentState.DaysOff).Equals(WeekDays.Friday); }
		}

		public bool IsSaturday
		{
			get { return (WeekDays.Saturday & currentState.DaysOff).Equals(WeekDays.Saturday); }
		}

		public bool IsSunday
		{
			get { return (WeekDays.Sunday & currentState.DaysOff).Equals(WeekDays.Sunday); }
		}

		/// <summary>
		/// The setter writes straight into the pending state with no range check.
		/// </summary>
		public double HoursPerDay
		{
			get
			{
				return currentState.HoursPerDay;
			}
			set
			{
				currentState.HoursPerDay = value;
				RaisePropertyChanged("HoursPerDay");
			}
		}

		public double HoursPerWeek
		{
			get
			{
				return currentState.HoursPerWeek;
			}
			set
			{
				currentState.HoursPerWeek = value;
				RaisePropertyChanged("HoursPerWeek");
			}
		}
		/// <summary>
		/// Raises a notification only on a real change; ExcuteApplyCommand sets it to 0 when
		/// working-time validation fails.
		/// </summary>
		public int TabSelectedIndex
		{
			get
			{
				return tabSelectIndex;
			}
			set
			{
				if (tabSelectIndex != value)
				{
					tabSelectIndex = value;
					RaisePropertyChanged("TabSelectedIndex");
				}
			}
		}

		public int DaysPerMonth
		{
			get
			{
				return currentState.DaysPerMonth;
			}
			set
			{
				currentState.DaysPerMonth = value;
				RaisePropertyChanged("DaysPerMonth");
			}
		}
		#region Calendars

		/// <summary>
		/// Seeded in the constructor from the schedule's chart date format.
		/// </summary>
		public string ChartDateFormat
		{
			get
			{
				return currentState.ChartDateFormat;
			}
			set
			{
				currentState.ChartDateFormat = value;
				RaisePropertyChanged("ChartDateFormat");
			}
		}

		public string GridDateFormat
		{
			get
			{
				return currentState.GridDateFormat;
			}
			set
			{
				currentState.GridDateFormat = value;
				RaisePropertyChanged("GridDateFormat");
			}
		}
		#endregion
		#region Duration Properties

		/// <summary>
		/// The getter reads the mask from the project itself, falling back to the localized
		/// (Default) text when that is null. The setter stores the choice in the pending state and
		/// maps the (Default) text back to null. The other mask properties follow the same pattern
		/// for their units.
		/// </summary>
		public string MinutesMask
		{
			get
			{
				return view.Project.GetDurationUnitMask(DurationUnits.Minutes) ?? C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "Text_DurationMaskDefault", "(Default)", null);
			}
			set
			{
				currentState.DurationUnitMasks[DurationUnits.Minutes] = (value == C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "Text_DurationMaskDefault", "(Default)", null)) ? null : value;
			}
		}

		public string HoursMask
		{
			get
			{
				return view.Project.GetDurationUnitMask(DurationUnits.Hours) ?? C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "Text_DurationMaskDefault", "(Default)", null);
			}
			set
			{
				currentState.DurationUnitMasks[DurationUnits.Hours] = (value == C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "Text_DurationMaskDefault", "(Default)", null)) ? null : value;
			}
		}

		public string DaysMask
		{
			get
			{
				return view.Project.GetDurationUnitMask(DurationUnits.Days) ?? C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "Text_DurationMaskDefault", "(Default)", null);
			}
			set
			{
				currentState.DurationUnitMasks[DurationUnits.Days] = (value == C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "Text_DurationMaskDefault", "(Default)", null)) ? null : value;
			}
		}

		public string WeeksMask
		{
			get
			{
				return view.Project.GetDurationUnitMask(DurationUnits.Weeks) ?? C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "Text_DurationMaskDefault", "(Default)", null);
			}
			set
			{
				currentState.DurationUnitMasks[DurationUnits.Weeks] = (value == C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "Text_DurationMaskDefault", "(Default)", null)) ? null : value;
			}
		}

		public string MonthsMask
		{
			get
			{
				return view.Project.GetDurationUnitMask(DurationUnits.Months) ?? C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "Text_DurationMaskDefault", "(Default)", null);
			}
			set
			{
				currentState.DurationUnitMasks[DurationUnits.Months] = (value == C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "Text_DurationMaskDefault", "(Default)", null)) ? null : value;
			}
		}

		/// <summary>
		/// Replace turns a backslash followed by n in the localized text into a real line break;
		/// the built-in fallback already holds real newlines.
		/// </summary>
		public string DurationFormatExplain
		{
			get
			{
				return C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "Text_DurationFomat", "Format strings:\n M - months\n  w - weeks\n  d - days\n  h - hours\n  m - minutes\n  s - seconds\nBy default all values are formatted with zero leading. If format string begins with underscore (e.g. _m) value is formatted with space leading.", null).Replace("\\n", "\n");
			}
		}

		#endregion

		#region DateTime Properties

		public DateTime ProjectStartDate
		{
			get
			{
				return currentState.StartDate;
			}
			set
			{
				currentState.StartDate = value;
				RaisePropertyChanged("ProjectStartDate");
			}
		}

		public DateTime ProjectFinishDate
		{
			get
			{
				return currentState.FinishDate;
			}
			set
			{
				currentState.FinishDate = value;
				RaisePropertyChanged("ProjectFinishDate");
			}
		}

		/// <summary>
		/// Also raises notifications for both enable flags, so the start and finish date inputs
		/// update whenever the scheduling mode changes.
		/// </summary>
		public ScheduleFrom ProjectScheduleFrom
		{
			get
			{
				return currentState.ScheduleFrom;
			}
			set
			{
				currentState.ScheduleFrom = value;
				RaisePropertyChanged("StartDateIsEnable");
				RaisePropertyChanged("FinishDateIsEnable");
				RaisePropertyChanged("ProjectScheduleFrom");
			}
		}

		public DayofWeek FristDayOfWeek
		{
			get
			{
				return currentState.FirstDayOfWeek;
			}
			set
			{
				currentState.FirstDayOfWeek = value;
				RaisePropertyChanged("FristDayOfWeek");
			}
		}

		public FirstMonthOfFY MonthOfFY
		{
			get
			{
				return currentState.FirstMonthOfFY;
			}
			set
			{
				currentState.FirstMonthOfFY = value;
				RaisePropertyChanged("MonthOfFY");
			}
		}

		public bool UseStartingYear
		{
			get
			{
				return currentState.UseStartingYearForFY;
			}
			set
			{
				currentState.UseStartingYearForFY = value;
				RaisePropertyChanged("UseStartingYear");
			}
		}

		#endregion
		#region Working Time

		/// <summary>
		/// Write-only; gives the editor the pending state's DefaultWorkingTimes object, so the
		/// working times the editor checks on apply are the ones this state carries.
		/// </summary>
		public WorkingTimeEditor Editor
		{
			set
			{
				_editor = value;
				_editor.WorkingTimes = currentState.DefaultWorkingTimes;
			}
		}

		/// <summary>
		/// Exposes the day-off command created in the constructor.
		/// </summary>
		public GanttViewCommand UpdataNoWorkingDayCommand
		{
			get
			{
				return updataNoWorkingDay;
			}
		}

		#endregion Working Time
		#region Items

		/// <summary>
		/// Despite the name, the items carry DayofWeek values, Sunday first. Each getter here
		/// builds a fresh list on every read.
		/// </summary>
		public List<GanttViewEnumItem> WeekDaysData
		{
			get { return CreateEnumItems(typeof(WeekDays)); }
		}

		public List<GanttViewEnumItem> ScheduleFromData
		{
			get { return CreateEnumItems(typeof(ScheduleFrom)); }
		}

		public List<GanttViewEnumItem> MonthData
		{
			get { return CreateEnumItems(typeof(FirstMonthOfFY)); }
		}

		/// <summary>
		/// The first item is the localized (Default) text, which the mask setters map to null.
		/// </summary>
		public List<string> MinutesFormatItems
		{
			get
			{
				return CreateFormatValueItems(DurationUnits.Minutes);
			}
		}

		public List<string> HoursFormatItems
		{
			get
			{
				return CreateFormatValueItems(DurationUnits.Hours);
			}
		}

		public List<string> DaysFormatItems
		{
			get
			{
				return CreateFormatValueItems(DurationUnits.Days);
			}
		}

		public List<string> WeeksFormatItems
		{
			get
			{
				return CreateFormatValueItems(DurationUnits.Weeks);
			}
		}

		public List<string> MonthsFormatItems
		{
			get
			{
				return CreateFormatValueItems(DurationUnits.Months);
			}
		}
		#endregion Items
		#endregion

		#region Ctor

		/// <summary>
		/// The state must exist before the property setters below run, because each setter writes
		/// into it. Those setters then overwrite the state's dates with the view's start and finish
		/// dates, and its formats with the schedule's chart and grid formats.
		/// </summary>
		public ProjectInfoDialogViewModel(RenvaLin ganttView): base(ganttView)
		{
			tabSelectIndex = 0;
			this.currentState = new ProjectState(view.Project, view.Schedule);
			this.updataNoWorkingDay = new GanttViewCommand(new Action<object>(OnUpdataNoWorkingDay));
			this.ProjectStartDate = view.StartDate;
			this.ProjectFinishDate = view.FinishDate;
			this.ChartDateFormat = view.Schedule.GetChartDateFormat();
			this.GridDateFormat = view.Schedule.GetGridDateFormat();

			// When no first day of the week is set, it is taken from the view's culture.
			if(currentState.FirstDayOfWeek.Equals(DayofWeek.Default))
			{
				int firstDayOfWeek = (int)(view.CultureInfo.DateTimeFormat.FirstDayOfWeek);
				// Shifts the culture value down by one, wrapping Sunday to the end: a culture
				// value of 1 (Monday) becomes 0, and 0 (Sunday) becomes 6, before the cast to
				// DayofWeek.
				firstDayOfWeek = ((firstDayOfWeek - 1) < 0) ? 6 : firstDayOfWeek - 1;
				this.currentState.FirstDayOfWeek = (DayofWeek)firstDayOfWeek;
			}
		}
		#endregion
		#region Methods

		#region Command permorm methods

		/// <summary>
		/// The CheckBox's Name picks the WeekDays bit. Checking ORs the bit into a copy of DaysOff;
		/// unchecking XORs it, which clears a bit that was set. A name not listed leaves the copy
		/// unchanged.
		/// </summary>
		private void OnUpdataNoWorkingDay(object checkbox)
		{
			bool isChecked = (checkbox as CheckBox).IsChecked.Value;
			WeekDays result = currentState.DaysOff;

			switch ((checkbox as CheckBox).Name)
			{
				case ("IsMonday"):
					result = isChecked ? result | WeekDays.Monday : result ^ WeekDays.Monday;
					break;
				case ("IsTuesday"):
					result = isChecked ? result | WeekDays.Tuesday : result ^ WeekDays.Tuesday;
					break;
				case ("IsWednesday"):
					result = isChecked ? result | WeekDays.Wednesday : result ^ WeekDays.Wednesday;
					break;
				case ("IsThursday"):
					result = isChecked ? result | WeekDays.Thursday : result ^ WeekDays.Thursday;
					break;
				case ("IsFriday"):
					result = isChecked ? result | WeekDays.Friday : result ^ WeekDays.Friday;
					break;
				case ("IsSaturday"):
					result = isChecked ? result | WeekDays.Saturday : result ^ WeekDays.Saturday;
					break;
				case ("IsSunday"):
					result = isChecked ? result | WeekDays.Sunday : result ^ WeekDays.Sunday;
					break;
			}

			// A result with every day off is refused: the checkbox is unchecked, a warning is
			// shown, and DaysOff keeps its old value. For example, with six days already off,
			// checking the seventh lands here.
			if (result.Equals(WeekDays.Everyday))
			{
				(checkbox as CheckBox).IsChecked = false;
				MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "Error_NoWorkingDayError", "You must have at least one working day in the project.", null),
					"GanttView", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
			else
				currentState.DaysOff = result;
		}

		#endregion
		/// <summary>
		/// Builds the mask choices for one unit: (Default) first, then two unit-specific masks. For
		/// example, Hours gives (Default), _hh:mm and _hh hrs mm min. A unit not in the switch gets
		/// only (Default).
		/// </summary>
		private List<string> CreateFormatValueItems(DurationUnits units)
		{
			List<string> collection = new List<string>();
			collection.Add(C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "Text_DurationMaskDefault", "(Default)", null));

			switch (units)
			{
				case DurationUnits.Minutes:
					collection.Add(C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "MaskValue_Mins1", "_mm:ss", null));
					collection.Add(C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "MaskValue_Mins2", "_mm min ss sec", null));
					break;
				case DurationUnits.Hours:
					collection.Add(C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "MaskValue_Hours1", "_hh:mm", null));
					collection.Add(C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "MaskValue_Hours2", "_hh hrs mm min", null));
					break;
				case DurationUnits.Days:
					collection.Add(C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "MaskValue_Days1", "__d-hh", null));
					collection.Add(C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "MaskValue_Days2", "__d-hh:mm", null));
					break;
				case DurationUnits.Weeks:
					collection.Add(C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "MaskValue_Weeks1", "_ww-d", null));
					collection.Add(C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "MaskValue_Weeks2", "_ww-d-hh", null));
					break;
				case DurationUnits.Months:
					collection.Add(C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "MaskValue_Months1", "_MM-_d", null));
					collection.Add(C1Localizer.GetString("BELVIVAN.GanttView", "ProjectInfoDialog", "MaskValue_Months2", "_MM-_d-hh", null));
					break;
			}

			return collection;
		}

		/// <summary>
		/// Matches on the type's simple Name, so any other type returns an empty list. The WeekDays
		/// branch yields seven items and the FirstMonthOfFY branch twelve, in calendar order.
		/// </summary>
		private List<GanttViewEnumItem> CreateEnumItems(Type enumType)
		{
			List<GanttViewEnumItem> wkds = new List<GanttViewEnumItem>();

			switch (enumType.Name)
			{
				case "ScheduleFrom":
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ScheduleFrom_ProjectStartDate", "Project Start Date", null),
						Value = ScheduleFrom.ProjectStartDate
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ScheduleFrom_ProjectFinishDate", "Project Finish Date", null),
						Value = ScheduleFrom.ProjectFinishDate
					});
					break;
				case "WeekDays":
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekDays_Sunday", "Sunday", null),
						Value = DayofWeek.Sunday
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekDays_Monday", "Monday", null),
						Value = DayofWeek.Monday
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekDays_Tuesday", "Tuesday", null),
						Value = DayofWeek.Tuesday
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekDays_Wednesday", "Wednesday", null),
						Value = DayofWeek.Wednesday
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekDays_Thursday", "Thursday", null),
						Value = DayofWeek.Thursday
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekDays_Friday", "Friday", null),
						Value = DayofWeek.Friday
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekDays_Saturday", "Saturday", null),
						Value = DayofWeek.Saturday
					});
					break;
				case "FirstMonthOfFY":
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FirstMonthOfFY_January", "January", null),
						Value = FirstMonthOfFY.January
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FirstMonthOfFY_February", "February", null),
						Value = FirstMonthOfFY.February
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FirstMonthOfFY_March", "March", null),
						Value = FirstMonthOfFY.March
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FirstMonthOfFY_April", "April", null),
						Value = FirstMonthOfFY.April
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FirstMonthOfFY_May", "May", null),
						Value = FirstMonthOfFY.May
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FirstMonthOfFY_June", "June", null),
						Value = FirstMonthOfFY.June
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FirstMonthOfFY_July", "July", null),
						Value = FirstMonthOfFY.July
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FirstMonthOfFY_August", "August", null),
						Value = FirstMonthOfFY.August
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FirstMonthOfFY_September", "September", null),
						Value = FirstMonthOfFY.September
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FirstMonthOfFY_October", "October", null),
						Value = FirstMonthOfFY.October
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FirstMonthOfFY_November", "November", null),
						Value = FirstMonthOfFY.November
					});
					wkds.Add(new GanttViewEnumItem()
					{
						Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FirstMonthOfFY_December", "December", null),
						Value = FirstMonthOfFY.December
					});
					break;
			}

			return wkds;
		}

		/// <summary>
		/// Applies only when the editor's working times pass CheckWorkingTimes and are not all
		/// empty. Otherwise the dialog stays open and the first tab is selected.
		/// </summary>
		internal override void ExcuteApplyCommand(object dialog)
		{
			if(_editor.CheckWorkingTimes() && !_editor.CheckIsAllEmptyWorkingTimes())
			{
				// Snapshots the view's current project and schedule just before the change, so the
				// command receives both the old and the edited state.
				ProjectState oldState = new ProjectState(view.Project, view.Schedule);
				new ChangeProjectCommand(view, oldState, this.currentState).Execute();
				CloseCommand.Execute(dialog);
			}
			else
			{
				TabSelectedIndex = 0;
			}
		}
		/// <summary>
		/// The dialog must be a ProjectInfoOptions. The first open date picker drop-down, or
		/// failing that the first open combo box drop-down, is closed and false is returned, so
		/// each close request dismisses one drop-down. The method returns true only when none are
		/// open.
		/// </summary>
		internal override bool CanBeClosed(UserControl dialog)
		{
			IEnumerable<C1DatePicker> datePickers = (dialog as ProjectInfoOptions).GetChildren<C1DatePicker>()
				.Where(datePicker => datePicker.IsDropDownOpen);
			IEnumerable<C1ComboBox> c1ComBoxs = (dialog as ProjectInfoOptions).GetChildren<C1ComboBox>()
				.Where(comBox => comBox.IsDropDownOpen);

			foreach (C1DatePicker item in datePickers)
			{
				item.IsDropDownOpen = false;
				return false;
			}

			foreach (C1ComboBox item in c1ComBoxs)
			{
				item.IsDropDownOpen = false;
				return false;
			}

			return true;
		}
		#endregion Methods
	}
}
