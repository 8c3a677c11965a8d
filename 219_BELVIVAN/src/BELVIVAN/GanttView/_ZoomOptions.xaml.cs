/*
 * Drives a zoom dialog that picks how much time the Gantt chart shows and applies the choice
 * through zoom commands. On construction the view model measures how many whole days fit in the
 * chart, reads the units of the lowest visible timescale tier, and preselects a preset mode when
 * the day count is near one week, two weeks, one month or three months. Seven IsX flags share the
 * single zoomMode field as a radio group, while Number and CurrentUnits edit a custom duration
 * stored in days and switch the mode to Custom. Apply runs the command for the chosen mode,
 * validates a custom duration first, and closes the dialog unless that validation fails.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using C1.GanttView;
using BELVIVAN.Core;
using System.Linq;
using BELVIVAN.Input;
using BELVIVAN.Localization;
using System;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Interaction logic for ZoomOptions.xaml
    /// </summary>
    public partial class ZoomOptions : UserControl, IThemeDialogContent
    {
        private ZoomOptions() {
            InitializeComponent();
        }

        /// <summary>
        /// The view model is bound as DataContext; it reads the chart size and timescale once, at
        /// construction.
        /// </summary>
        internal ZoomOptions(RenvaLin ganttView) : this() {
            DataContext = new ZoomDialogViewModel(ganttView);
        }

        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme) {
            // A null theme is skipped; otherwise it is merged into Root's resources.
            if (theme != null) {
                Root.Resources.MergedDictionaries.Add(theme);
            }
        }
    }

    internal class ZoomDialogViewModel : GanttViewDialogViewModel
    {
        /// <summary>
        /// Set only by the reset command and cleared by any later write to Number or CurrentUnits;
        /// while true, Apply in Custom mode runs the reset zoom instead of a duration zoom.
        /// </summary>
        private bool isReset = false;
		
		#region Private Fields
        // zoom
        private int days;
        /// <summary>
        /// Chart client width captured once in the constructor and reused by the reset command.
        /// </summary>
        private double viewWidth;
        /// <summary>
        /// Backing state for all seven IsX flags; since each getter compares against this one
        /// value, exactly one flag reads true at a time.
        /// </summary>
        private ZoomDialogSelectMode zoomMode;
        private TimescaleUnits currentUnits;
        private GanttViewCommand reset;
        #endregion

        #region Public Properties
        public bool IsWeek {
            // Writing true selects this mode; writing false leaves zoomMode unchanged, so a false
            // write never clears the selection. All seven flags are raised because selecting one
            // mode can flip any of the others.
            get => zoomMode.Equals(ZoomDialogSelectMode.OneWeek);
            set{
                zoomMode = value ? ZoomDialogSelectMode.OneWeek : zoomMode;
                RaisePropertyChanged("IsWeek");
                RaisePropertyChanged("IsWeeks");
                RaisePropertyChanged("IsMonth");
                RaisePropertyChanged("IsMonths");
                RaisePropertyChanged("IsSelected");
                RaisePropertyChanged("IsEntrie");
                RaisePropertyChanged("IsCustom");
            }
        }
        
        public bool IsWeeks {
            get => zoomMode.Equals(ZoomDialogSelectMode.TwoWeeks);
            set {
                zoomMode = value ? ZoomDialogSelectMode.TwoWeeks : zoomMode;
                RaisePropertyChanged("IsWeek");
                RaisePropertyChanged("IsWeeks");
                RaisePropertyChanged("IsMonth");
                RaisePropertyChanged("IsMonths");
                RaisePropertyChanged("IsSelected");
                RaisePropertyChanged("IsEntrie");
                RaisePropertyChanged("IsCustom");
            }

        }
        
        public bool IsMonth {
            get => zoomMode.Equals(ZoomDialogSelectMode.OneMonth);
            set {
                zoomMode = value ? ZoomDialogSelectMode.OneMonth : zoomMode;
                RaisePropertyChanged("IsWeek");
                RaisePropertyChanged("IsWeeks");
                RaisePropertyChanged("IsMonth");
                RaisePropertyChanged("IsMonths");
                RaisePropertyChanged("IsSelected");
                RaisePropertyChanged("IsEntrie");
                RaisePropertyChanged("IsCustom");
            }
        }
        
        public bool IsMonths {
            get => zoomMode.Equals(ZoomDialogSelectMode.ThreeMonths);
            set {
                zoomMode = value ? ZoomDialogSelectMode.ThreeMonths : zoomMode;
                RaisePropertyChanged("IsWeek");
                RaisePropertyChanged("IsWeeks");
                RaisePropertyChanged("IsMonth");
                RaisePropertyChanged("IsMonths");
                RaisePropertyChanged("IsSelected");
                RaisePropertyChanged("IsEntrie");
                RaisePropertyChanged("IsCustom");
            }
        }
        
        public bool IsSelected {
            // On apply this mode runs ZoomSelectedTaskCommand.
            get => zoomMode.Equals(ZoomDialogSelectMode.Selected);
            set {
                zoomMode = value ? ZoomDialogSelectMode.Selected : zoomMode;
                RaisePropertyChanged("IsWeek");
                RaisePropertyChanged("IsWeeks");
                RaisePropertyChanged("IsMonth");
                RaisePropertyChanged("IsMonths");
                RaisePropertyChanged("IsSelected");
                RaisePropertyChanged("IsEntrie");
                RaisePropertyChanged("IsCustom");
            }
        }
        
        public bool IsEntrie {
            // On apply this mode runs ZoomEntireProjectCommand.
            get => zoomMode.Equals(ZoomDialogSelectMode.Entrie);
            set {
                zoomMode = value ? ZoomDialogSelectMode.Entrie : zoomMode;
                RaisePropertyChanged("IsWeek");
                RaisePropertyChanged("IsWeeks");
                RaisePropertyChanged("IsMonth");
                RaisePropertyChanged("IsMonths");
                RaisePropertyChanged("IsSelected");
                RaisePropertyChanged("IsEntrie");
                RaisePropertyChanged("IsCustom");
            }
        }
        
        public bool IsCustom {
            // Custom is also selected by writes to Number and CurrentUnits and by the reset
            // command.
            get => zoomMode.Equals(ZoomDialogSelectMode.Custom);
            set {
                zoomMode = value ? ZoomDialogSelectMode.Custom : zoomMode;
                RaisePropertyChanged("IsWeek");
                RaisePropertyChanged("IsWeeks");
                RaisePropertyChanged("IsMonth");
                RaisePropertyChanged("IsMonths");
                RaisePropertyChanged("IsSelected");
                RaisePropertyChanged("IsEntrie");
                RaisePropertyChanged("IsCustom");
            }
        }
        
        public double Number {
            // Converts the stored days into the current units with integer division before
            // widening to double, so 20 days in Weeks reads 2; units without a case read the raw
            // day count.
            get => currentUnits switch
                {
                    TimescaleUnits.Years => days / 366,
                    TimescaleUnits.HalfYears => days / 183,
                    TimescaleUnits.Quarters => days / 91,
                    TimescaleUnits.Months => days / 31,
                    TimescaleUnits.ThirdsOfMonths => days / 10,
                    TimescaleUnits.Weeks => days / 7,
                    _ => days,
                };
            set{
                // The cast applies to value before the multiply, so the fraction is dropped first:
                // 2.7 in Weeks stores 2 * 7 = 14 days.
                switch(currentUnits){
                    case TimescaleUnits.Years:
                        days = (int) value * 366;
                        break;
                    case TimescaleUnits.HalfYears:
                        days = (int) value * 183;
                        break;
                    case TimescaleUnits.Quarters:
                        days = (int) value * 91;
                        break;
                    case TimescaleUnits.Months:
                        days = (int) value * 31;
                        break;
                    case TimescaleUnits.ThirdsOfMonths:
                        days = (int) value * 10;
                        break;
                    case TimescaleUnits.Weeks:
                        days = (int)value * 7;
                        break;
                    default:
                        days = (int) value;
                        break;
                }
                // Editing the number switches to Custom mode and cancels a pending reset, so Apply
                // will zoom to this duration.
                IsCustom = true;
                isReset = false;
                RaisePropertyChanged("Number");
            }
        }
        
        public TimescaleUnits CurrentUnits {
            get => currentUnits;
            set{
                // Only a real change counts. Switching units keeps days as stored, so Number is
                // raised because the same days now read differently, e.g. 28 days read 4 in Weeks
                // and 0 in Months.
                if(currentUnits != value){
                    currentUnits = value;
                    IsCustom = true;
                    isReset = false;
                    RaisePropertyChanged("CurrentUnits");
                    RaisePropertyChanged("Number");
                }
            }
        }
        
        /// <summary>
        /// If reset command is a custom command, it should be a default initial session goal. 
        /// </summary>
        public GanttViewCommand ResetCommand {
            get => reset;
        }

        /// <summary>
        /// Zoom user control needs the unit types as item source.
        /// </summary>
        public List<GanttViewEnumItem> ItemsSource {
            // A new list is built on every read.
            get => CreateUnitsItems();
        } 
		#endregion

		#region Ctor
        public ZoomDialogViewModel(RenvaLin ganttView) : base(ganttView) {
            // Get visible dayWidths (ViewWidth / DayWidth)
            viewWidth = view.Chart.ClientSize.Width;
            // Whole days that fit in the visible width, e.g. a chart 700 wide with DayWidth 50
            // gives 14.
            days = (int)Math.Floor(viewWidth / view.Chart.DayWidth);

            InitCustomDuration(days);
            // With whole days the ranges mean: 7 is one week, 12 to 16 two weeks, 27 to 34 one
            // month and 85 to 97 three months; 14 selects TwoWeeks, while a value such as 20
            // starts in Custom.
            if (days > 6 && days < 8) {
                zoomMode = ZoomDialogSelectMode.OneWeek;
            } else if (days > 11 && days < 17) {
                zoomMode = ZoomDialogSelectMode.TwoWeeks;
            } else if (days > 26 && days < 35) {
                zoomMode = ZoomDialogSelectMode.OneMonth;
            } else if (days > 84 && days < 98) {
                zoomMode = ZoomDialogSelectMode.ThreeMonths;
            } else {
                zoomMode = ZoomDialogSelectMode.Custom;
            }
            // This command is what ResetCommand exposes.
            reset = new GanttViewCommand(ExcuteResetCommand);
        }
        #endregion
        
		#region Initialization

        /// <summary>
        /// Initialize custom components with current visible dayWidths.
        /// </summary>
        private void InitCustomDuration(int days) {
            // Units come from the lowest visible timescale tier, and Number reads and writes days
            // in these units.
            currentUnits = view.Timescale.GetLowestVisibleTier().Units;

            // Get dayWidths (view -> chart -> lowest visible tier -> dayWidths)
            switch(currentUnits){
                case TimescaleUnits.Years:
                    days /= 366;
                    break;
                case TimescaleUnits.HalfYears:
                    days /= 183;
                    break;
                case TimescaleUnits.Quarters:
                    days /= 91;
                    break;
                case TimescaleUnits.Months:
                    days /= 31;
                    break;
                case TimescaleUnits.ThirdsOfMonths:
                    days /= 10;
                    break;
                case TimescaleUnits.Weeks:
                    days /= 7;
                    break;
                default:
                    // Any unit without a case above is replaced by Days.
                    currentUnits = TimescaleUnits.Days;
                    break;
            }
        }
        #endregion

		#region Execute
        /// <summary>
        /// Reset ganttview as default time unit that is days, so that it fit the view to fill all the chart ui.
        /// Customzie similar as the zoom, so that to notify user interface.
        /// </summary>
        private void ExcuteResetCommand()
        {
            // Default as Days Mode.
            double unitWidth = Util.GetUnitWidthFromFormat(Util.GetDefaultFormat(TimescaleUnits.Days, TierLayer.Bottom, view.CultureInfo), view, view.CultureInfo);
            // Number of whole days that fit the stored width at the default bottom-tier Days unit
            // width.
            days = (int)Math.Floor(viewWidth / unitWidth);
            CurrentUnits = TimescaleUnits.Days;
            Number = days;
            IsCustom = true;
            // Set last because the CurrentUnits and Number setters above each clear isReset; with
            // Days units, Number stores the day count unchanged.
            isReset = true;
        }

        /// <summary>
        /// Create unit items used in ZoomOptions dialog.
        /// </summary>
        private List<GanttViewEnumItem> CreateUnitsItems() =>
            new List<GanttViewEnumItem>(){
                new GanttViewEnumItem(){
                    // The dropdown lists units from Days up to Years; each name falls back to the
                    // English text when no localized entry exists.
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TimeScaleUnits_Days", "Day(s)"),
                    Value = TimescaleUnits.Days
                },
                new GanttViewEnumItem(){
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TimeScaleUnits_Weeks", "Week(s)"),
                    Value = TimescaleUnits.Weeks
                },
                new GanttViewEnumItem(){
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TimeScaleUnits_ThirdsOfMonths", "ThirdsOfMonths(s)"),
                    Value = TimescaleUnits.ThirdsOfMonths
                },
                new GanttViewEnumItem(){
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TimeScaleUnits_Months", "Month(s)"),
                    Value = TimescaleUnits.Months
                },
                new GanttViewEnumItem(){
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TimeScaleUnits_Quarters", "Quarter(s)"),
                    Value = TimescaleUnits.Quarters
                },
                new GanttViewEnumItem(){
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TimeScaleUnits_HalfYears", "HalfYear(s)"),
                    Value = TimescaleUnits.HalfYears
                },
                new GanttViewEnumItem(){
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TimeScaleUnits_Years", "Year(s)"),
                    Value = TimescaleUnits.Years
                }
            };

        private void InvokeZoomToDurationCommand(TimescaleUnits units, int count) {
            // The command is built and executed at once against the view; nothing is kept
            // afterwards.
            var command = new ZoomToDurationCommand(view, units, count);
            command.Execute();
        }
        private void InvokeResetZoomCommand() {
            var command = new ResetZoomCommand(view);
            command.Execute();
        }
        #endregion
        
		#region Override
        /// <summary>
        /// Apply to the ganttview, validate users custom options.
        /// </summary>
        internal override void ExcuteApplyCommand(object dialog)
        { 
            // Preset modes map to fixed durations: OneWeek to 1 in Weeks, TwoWeeks to 2 in Weeks,
            // OneMonth to 1 in Months, ThreeMonths to 3 in Months.
            switch (zoomMode){
                case ZoomDialogSelectMode.OneWeek:
                    InvokeZoomToDurationCommand(TimescaleUnits.Weeks, 1);
                    break;
                case ZoomDialogSelectMode.TwoWeeks:
                    InvokeZoomToDurationCommand(TimescaleUnits.Weeks, 2);
                    break;
                case ZoomDialogSelectMode.OneMonth:
                    InvokeZoomToDurationCommand(TimescaleUnits.Months, 1);
                    break;
                case ZoomDialogSelectMode.ThreeMonths:
                    InvokeZoomToDurationCommand(TimescaleUnits.Months, 3);
                    break;
                case ZoomDialogSelectMode.Selected:
                    var command = new ZoomSelectedTaskCommand(view);
                    command.Execute();
                    break;
                case ZoomDialogSelectMode.Entrie:
                    var command2 = new ZoomEntireProjectCommand(view);
                    command2.Execute();
                    break;
                case ZoomDialogSelectMode.Custom:
                // After a reset with no later edit, the view's reset zoom runs instead of a
                // duration zoom.
                if (isReset) {
                    InvokeResetZoomCommand();
                } else {
                            var num = (int)Number;
                            // A zero or negative number becomes TimeSpan.Zero, which then fails
                            // the lower bound check.
                            var tsTarget = num > 0 ? Util.TsToTimeSpan(CurrentUnits, (int)Number) : TimeSpan.Zero;
                            // Durations under 1 day or over 23790 days show a warning and return
                            // without closing, so the user can correct the value; 0 in any unit
                            // always fails here.
                            if (tsTarget.TotalDays < 1d || tsTarget.TotalDays > 23790d) {
                                MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "ZoomDialog", "Erro_CustomTimeError", "The custom zoom number is not valid. Type a duration between 1 Day and 65 Years as a positive, whole number."),
                                    C1Localizer.GetString("Resources", "Title_Zoom", "Zoom"), MessageBoxButton.OK, MessageBoxImage.Warning);
                                return;
                            }
                            InvokeZoomToDurationCommand(CurrentUnits, num);
                }
                    break;
            }
            // Reached for every mode except a rejected custom duration.
            CloseCommand.Execute(dialog);
        }

        /// <summary>
        /// If a combo box is still expanded, just close its dropdown list, but not the dialog.
        /// </summary>
        /// <returns>True, to call ExcuteApplyCommand; False, not to call.</returns>
        internal override bool CanBeClosed(UserControl dialog)
        {
            // Only the first open dropdown is handled: it is closed and false is returned at once,
            // so the dialog stays open; with no dropdown open the result is true.
            foreach (C1ComboBox comboBox in (dialog as ZoomOptions).GetChildren<C1ComboBox>().Where(comboBox => comboBox.IsDropDownOpen))
            {
                comboBox.IsDropDownOpen = false;
                return false; // Only close the combobox dropdown, but not the dialog.
            }
            return true;
        }
		#endregion
    }
}
