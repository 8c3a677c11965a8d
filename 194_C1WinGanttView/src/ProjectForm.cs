/*
 * A modal dialog for reading and editing a Gantt view's project settings: schedule direction and
 * dates, default working times and days off, calendar options, date formats, fiscal year and
 * duration masks. The constructor builds the controls and fills the fixed lists, and AssignView
 * must then be called to load the current values from the view and clear the change flags. The
 * change handlers only raise flags. On OK, if anything changed, btnOK_Click validates the input,
 * builds old and new ProjectState objects and applies them through a ChangeProjectCommand. Only
 * values whose flags were raised replace the schedule's own values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
  internal class ProjectForm : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.DateTimePicker dtpStartDate;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.DateTimePicker dtpFinishDate;
    private System.Windows.Forms.ComboBox cbScheduleFrom;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.GroupBox groupBox4;
    private System.Windows.Forms.GroupBox groupBox1;
    /// <summary>
    /// The day check boxes are positional, not tied to a fixed weekday: chkDay0 is the culture's
    /// first day of the week, and GetCheckBox turns a weekday number into the right box.
    /// </summary>
    private System.Windows.Forms.CheckBox chkDay6;
    private System.Windows.Forms.CheckBox chkDay5;
    private System.Windows.Forms.CheckBox chkDay4;
    private System.Windows.Forms.CheckBox chkDay3;
    private System.Windows.Forms.CheckBox chkDay2;
    private System.Windows.Forms.CheckBox chkDay1;
    private System.Windows.Forms.CheckBox chkDay0;
    /// <summary>
    /// Edits the default working times; its own Modified flag is checked on OK alongside _modified,
    /// because its edits do not pass through value_Changed.
    /// </summary>
    private WorkingTimesEditor wtEditor;
    private System.Windows.Forms.CheckBox chkAll;
    private System.Windows.Forms.TabControl tabControl1;
    private System.Windows.Forms.TabPage tabPage1;
    private System.Windows.Forms.TabPage tabPage2;
    private System.Windows.Forms.TextBox txtChartDateFormat;
    private System.Windows.Forms.TextBox txtGridDateFormat;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.CheckBox chkUseStartingYear;
    private System.Windows.Forms.ComboBox cbFYStart;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.ComboBox cbWeekStart;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.NumericUpDown numHoursPerDay;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.NumericUpDown numHoursPerWeek;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.NumericUpDown numDaysPerMonth;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label labDateFormatNotes;
    private System.Windows.Forms.TabPage tabPage3;
    private System.Windows.Forms.ComboBox cbMonths;
    private System.Windows.Forms.ComboBox cbWeeks;
    private System.Windows.Forms.ComboBox cbDays;
    private System.Windows.Forms.ComboBox cbHours;
    private System.Windows.Forms.ComboBox cbMins;
    private System.Windows.Forms.Label lblMonths;
    private System.Windows.Forms.Label lblWeeks;
    private System.Windows.Forms.Label lblDays;
    private System.Windows.Forms.Label lblHours;
    private System.Windows.Forms.Label lblMins;
    private System.Windows.Forms.Label lblDurFormats;
    
    /// <summary>
    /// Set by AssignView and read by btnOK_Click and GetDurationUnitMask, so AssignView must run
    /// before the user can press OK.
    /// </summary>
    private RenvaLin _view;
    /// <summary>
    /// The culture's first weekday as a DayOfWeek number (Sunday = 0), stored by AssignView;
    /// GetCheckBox uses it to pick a box.
    /// </summary>
    private int _firstDayOfWeek;
    /// <summary>
    /// Re-entrancy guard shared by Checked_Changed and All_Changed, because each of them sets check
    /// boxes whose CheckedChanged event calls the other.
    /// </summary>
    private bool _inCheckedChanged = false;
    /// <summary>
    /// Each of these three flags means the control was edited after AssignView. On OK the
    /// schedule's current value is kept unless its flag is set.
    /// </summary>
    private bool _gridDateFormatModified;
    private bool _chartDateFormatModified;
    private bool _firstDayOfWeekModified;
    /// <summary>
    /// Set by any edit; when it is false and the working times editor is unchanged, OK closes
    /// without running a command.
    /// </summary>
    private bool _modified;
    private System.ComponentModel.IContainer components = null;

    public ProjectForm()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // Localize also fills the duration mask lists, replacing the items the designer added.
      Localize();

      // project start/finish date
      ComboBox.ObjectCollection items = cbScheduleFrom.Items;
      // The item order is the mapping: index 0 means start date and index 1 means finish date,
      // which AssignView sets from the ScheduleFrom value and btnOK_Click reads back.
      items.Clear();
      items.Add(Strings.Project.ProjectStartDate);
      items.Add(Strings.Project.ProjectFinishDate);

      // weekday names
      items = cbWeekStart.Items;
      // Sunday comes first so that each index equals its DayOfWeek number, which the switches in
      // AssignView and btnOK_Click rely on.
      items.Clear();
      items.Add(Strings.Common.Day_Sunday);
      items.Add(Strings.Common.Day_Monday);
      items.Add(Strings.Common.Day_Tuesday);
      items.Add(Strings.Common.Day_Wednesday);
      items.Add(Strings.Common.Day_Thursday);
      items.Add(Strings.Common.Day_Friday);
      items.Add(Strings.Common.Day_Saturday);

      // month names
      items = cbFYStart.Items;
      // Index 0 is January through index 11 for December, matching the FirstMonthOfFY switches.
      items.Clear();
      items.Add(Strings.Common.Month_January);
      items.Add(Strings.Common.Month_February);
      items.Add(Strings.Common.Month_March);
      items.Add(Strings.Common.Month_April);
      items.Add(Strings.Common.Month_May);
      items.Add(Strings.Common.Month_June);
      items.Add(Strings.Common.Month_July);
      items.Add(Strings.Common.Month_August);
      items.Add(Strings.Common.Month_September);
      items.Add(Strings.Common.Month_October);
      items.Add(Strings.Common.Month_November);
      items.Add(Strings.Common.Month_December);
    }

    /// <summary>
    /// Sets every caption from the localized strings. The day box captions set here are replaced in
    /// AssignView by the culture's day names.
    /// </summary>
    void Localize()
    {
      this.btnCancel.Text = Strings.Common.Cancel;
      this.btnOK.Text = Strings.Common.OK;
      this.label1.Text = Strings.Project.StartDate;
      this.label2.Text = Strings.Project.FinishDate;
      this.label4.Text = Strings.Project.ScheduleFrom;
      this.groupBox2.Text = Strings.Project.ProjectDates;
      this.groupBox4.Text = Strings.Project.DefaultWorkingTimes;
      this.groupBox1.Text = Strings.Project.DefaultDaysOff;
      this.chkAll.Text = Strings.Common.AllDays;
      this.chkDay6.Text = Strings.Common.Day_Saturday;
      this.chkDay5.Text = Strings.Common.Day_Friday;
      this.chkDay4.Text = Strings.Common.Day_Thursday;
      this.chkDay3.Text = Strings.Common.Day_Wednesday;
      this.chkDay2.Text = Strings.Common.Day_Tuesday;
      this.chkDay1.Text = Strings.Common.Day_Monday;
      this.chkDay0.Text = Strings.Common.Day_Sunday;
      this.tabPage1.Text = Strings.Project.Schedule;
      this.tabPage2.Text = Strings.Project.CalendarOptions;
      this.label6.Text = Strings.Project.WeeksStartOn;
      this.label10.Text = Strings.Project.DaysPerMonth;
      this.label8.Text = Strings.Project.HoursPerDay;
      this.label9.Text = Strings.Project.HoursPerWeek;
      this.label3.Text = Strings.Project.GridDateFormat;
      this.label5.Text = Strings.Project.ChartDateFormat;
      this.labDateFormatNotes.Text = Strings.Project.DateFormatNotes;
      this.label7.Text = Strings.Project.FiscalYearStartsIn;
      this.chkUseStartingYear.Text = Strings.Project.UseStartingYear;
      this.Text = Strings.Project.Title;

      this.tabPage3.Text = Strings.Project.DurationFormatsTab;
      this.lblMonths.Text = Strings.Project.LblMonths;
      this.lblWeeks.Text = Strings.Project.LblWeeks;
      this.lblDays.Text = Strings.Project.LblDays;
      this.lblHours.Text = Strings.Project.LblHours;
      this.lblMins.Text = Strings.Project.LblMins;
      this.lblDurFormats.Text = Strings.Project.LblDurFormats;
      
      cbMins.Items.Clear();
      // The first item of each mask list is the default label. SetDurationUnitMask stores that
      // text as null, and GetDurationUnitMask turns null back into it.
      cbMins.Items.Add (Strings.Project.DurationMaskDefault);
      cbMins.Items.Add (Strings.Project.DurationMaskMins1);
      cbMins.Items.Add (Strings.Project.DurationMaskMins2);
      cbHours.Items.Clear();
      cbHours.Items.Add (Strings.Project.DurationMaskDefault);
      cbHours.Items.Add (Strings.Project.DurationMaskHours1);
      cbHours.Items.Add (Strings.Project.DurationMaskHours2);
      cbDays.Items.Clear();
      cbDays.Items.Add (Strings.Project.DurationMaskDefault);
      cbDays.Items.Add (Strings.Project.DurationMaskDays1);
      cbDays.Items.Add (Strings.Project.DurationMaskDays2);
      cbWeeks.Items.Clear();
      cbWeeks.Items.Add (Strings.Project.DurationMaskDefault);
      cbWeeks.Items.Add (Strings.Project.DurationMaskWeeks1);
      cbWeeks.Items.Add (Strings.Project.DurationMaskWeeks2);
      cbMonths.Items.Clear();
      cbMonths.Items.Add (Strings.Project.DurationMaskDefault);
      cbMonths.Items.Add (Strings.Project.DurationMaskMonths1);
      cbMonths.Items.Add (Strings.Project.DurationMaskMonths2);

      }

    #region checkboxes
    System.Windows.Forms.CheckBox GetCheckBox(int day)
    {
      // Turns a DayOfWeek number into an offset from the culture's first day, wrapping negatives.
      // Example: with Monday first (1), Sunday (0) gives -1, then 6, so chkDay6.
      int diff = day - _firstDayOfWeek;
      if (diff < 0) 
        diff += 7;
      switch (diff)
      {
        case 0:
          return chkDay0;
        case 1:
          return chkDay1;
        case 2:
          return chkDay2;
        case 3:
          return chkDay3;
        case 4:
          return chkDay4;
        case 5:
          return chkDay5;
        default:
          // Handles offset 6 and any other value.
          return chkDay6;
      }
    }
    #endregion

    #region assign view
    internal void AssignView(RenvaLin view)
    {
      _view = view;
      // Takes the dialog font from the view, overriding the designer font for the whole form.
      this.Font = _view.GetDialogFont();
      Schedule schedule = view.Schedule;

      var dfi = view.CultureInfo.DateTimeFormat;
      var dayNames = dfi.DayNames;
      var map = new int[7];
      var firstDayOfWeek= (int) dfi.FirstDayOfWeek;
      _firstDayOfWeek = firstDayOfWeek;
      // map[i] is the weekday number of the i-th box. With Monday first: 1,2,3,4,5,6,0, so chkDay6
      // shows Sunday, matching GetCheckBox.
      for (int i = 0; i < 7; i++)
        map[i] = (firstDayOfWeek+i)%7;

      chkDay0.Text = dayNames[map[0]];
      chkDay1.Text = dayNames[map[1]];
      chkDay2.Text = dayNames[map[2]];
      chkDay3.Text = dayNames[map[3]];
      chkDay4.Text = dayNames[map[4]];
      chkDay5.Text = dayNames[map[5]];
      chkDay6.Text = dayNames[map[6]];

      // Both pickers use the schedule's date format in Custom mode.
      var dateFormat = schedule.GetDateFormat();
      // Setting SelectedIndex raises SelectedIndexChanged, which enables the matching date picker.
      // value_Changed is wired to SelectionChangeCommitted, which is raised only by user
      // selection, so it is not triggered here.
      cbScheduleFrom.SelectedIndex = (int)view.ScheduleFrom;
      dtpStartDate.CustomFormat = dateFormat;
      dtpStartDate.Value = view.StartDate;
      dtpFinishDate.CustomFormat = dateFormat;
      dtpFinishDate.Value = view.FinishDate;
      WeekDays daysOff = schedule.DefaultDaysOff;
      // Each flag in DefaultDaysOff checks the box GetCheckBox picks for that weekday, whatever
      // the culture's week order.
      GetCheckBox(0).Checked = (daysOff & WeekDays.Sunday) == WeekDays.Sunday;
      GetCheckBox(1).Checked = (daysOff & WeekDays.Monday) == WeekDays.Monday;
      GetCheckBox(2).Checked = (daysOff & WeekDays.Tuesday) == WeekDays.Tuesday;
      GetCheckBox(3).Checked = (daysOff & WeekDays.Wednesday) == WeekDays.Wednesday;
      GetCheckBox(4).Checked = (daysOff & WeekDays.Thursday) == WeekDays.Thursday;
      GetCheckBox(5).Checked = (daysOff & WeekDays.Friday) == WeekDays.Friday;
      GetCheckBox(6).Checked = (daysOff & WeekDays.Saturday) == WeekDays.Saturday;
      wtEditor.SetWorkingTimes(schedule.DefaultWorkingTimes);

      // Day.Default and any unlisted value fall back to the culture's first day, whose DayOfWeek
      // number is also the list index.
      switch (schedule.FirstDayOfWeek)
      {
        case System.Windows.Forms.Day.Sunday:
          cbWeekStart.SelectedIndex = 0;
          break;
        case System.Windows.Forms.Day.Monday:
          cbWeekStart.SelectedIndex = 1;
          break;
        case System.Windows.Forms.Day.Tuesday:
          cbWeekStart.SelectedIndex = 2;
          break;
        case System.Windows.Forms.Day.Wednesday:
          cbWeekStart.SelectedIndex = 3;
          break;
        case System.Windows.Forms.Day.Thursday:
          cbWeekStart.SelectedIndex = 4;
          break;
        case System.Windows.Forms.Day.Friday:
          cbWeekStart.SelectedIndex = 5;
          break;
        case System.Windows.Forms.Day.Saturday:
          cbWeekStart.SelectedIndex = 6;
          break;

        default:
          cbWeekStart.SelectedIndex = (int)dfi.FirstDayOfWeek;
          break;
      }
      // NumericUpDown.Value throws ArgumentOutOfRangeException when the schedule's value lies
      // outside the control's Minimum and Maximum.
      numDaysPerMonth.Value = schedule.DaysPerMonth;
      numHoursPerDay.Value = Convert.ToDecimal(schedule.HoursPerDay);
      numHoursPerWeek.Value = Convert.ToDecimal(schedule.HoursPerWeek);
      txtGridDateFormat.Text = schedule.GetGridDateFormat();
      txtChartDateFormat.Text = schedule.GetChartDateFormat();
      // There is no default case, so an unmatched value leaves the list selection as it was.
      switch (schedule.FirstMonthOfFY)
      {
        case FirstMonthOfFY.January:
          cbFYStart.SelectedIndex = 0;
          break;
        case FirstMonthOfFY.February:
          cbFYStart.SelectedIndex = 1;
          break;
        case FirstMonthOfFY.March:
          cbFYStart.SelectedIndex = 2;
          break;
        case FirstMonthOfFY.April:
          cbFYStart.SelectedIndex = 3;
          break;
        case FirstMonthOfFY.May:
          cbFYStart.SelectedIndex = 4;
          break;
        case FirstMonthOfFY.June:
          cbFYStart.SelectedIndex = 5;
          break;
        case FirstMonthOfFY.July:
          cbFYStart.SelectedIndex = 6;
          break;
        case FirstMonthOfFY.August:
          cbFYStart.SelectedIndex = 7;
          break;
        case FirstMonthOfFY.September:
          cbFYStart.SelectedIndex = 8;
          break;
        case FirstMonthOfFY.October:
          cbFYStart.SelectedIndex = 9;
          break;
        case FirstMonthOfFY.November:
          cbFYStart.SelectedIndex = 10;
          break;
        case FirstMonthOfFY.December:
          cbFYStart.SelectedIndex = 11;
          break;
      }
      chkUseStartingYear.Checked = schedule.UseStartingYearForFY;
      // Filling the controls above raised the TextChanged and ValueChanged handlers, so the flags
      // are cleared here to count only later user edits.
      _gridDateFormatModified = false;
      _chartDateFormatModified = false;
      _firstDayOfWeekModified = false;
      _modified = false; 
      
      // Setting these texts after the reset raises TextChanged, which calls value_Changed.
      cbMonths.Text = GetDurationUnitMask(DurationUnits.Months);
      cbWeeks.Text = GetDurationUnitMask(DurationUnits.Weeks);
      cbDays.Text = GetDurationUnitMask(DurationUnits.Days);
      cbHours.Text = GetDurationUnitMask(DurationUnits.Hours);
      cbMins.Text = GetDurationUnitMask(DurationUnits.Minutes);
    }

    /// <summary>
    /// A null mask from the project shows as the default label in the list.
    /// </summary>
    string GetDurationUnitMask (DurationUnits unit)
    {
      return _view.Project.GetDurationUnitMask (unit) ?? Strings.Project.DurationMaskDefault;
    }

    void SetDurationUnitMask (ProjectState state, DurationUnits unit, Control ctrl)
    {
      // The default label becomes null, the reverse of GetDurationUnitMask. Dictionary.Add throws
      // on a duplicate key, so each unit may be added only once per state.
      state.DurationUnitMasks.Add (unit, ctrl.Text == Strings.Project.DurationMaskDefault ? null : ctrl.Text);
    }
    #endregion

    private void btnOK_Click(object sender, System.EventArgs e)
    {
      // Moves focus to the OK button, taking it away from whichever editor had it before the
      // values are read.
      this.ActiveControl = btnOK;
      if (_modified || wtEditor.Modified)
      {
        // A failed working times check returns without closing, leaving the dialog open for
        // correction.
        if (!wtEditor.CheckWorkingTimes(Strings.Project.DefaultWorkingTimes))
          return;

        var schedule = _view.Schedule;
        // oldState is captured from the project and schedule before any change, so the command has
        // both states to work with.
        var oldState = new ProjectState(_view.Project, schedule);
        var newState = new ProjectState();
        
        newState.DurationUnitMasks = new System.Collections.Generic.Dictionary<DurationUnits, string>();
        SetDurationUnitMask (newState, DurationUnits.Months, cbMonths);
        SetDurationUnitMask (newState, DurationUnits.Weeks, cbWeeks);
        SetDurationUnitMask (newState, DurationUnits.Days, cbDays);
        SetDurationUnitMask (newState, DurationUnits.Hours, cbHours);
        SetDurationUnitMask (newState, DurationUnits.Minutes, cbMins);
        
        // Only the date that drives scheduling is copied into newState; the other date field is
        // not set.
        if (cbScheduleFrom.SelectedIndex == 1)
        {
          newState.ScheduleFrom = ScheduleFrom.ProjectFinishDate;
          newState.FinishDate = dtpFinishDate.Value;
        }
        else
        {
          newState.ScheduleFrom = ScheduleFrom.ProjectStartDate;
          newState.StartDate = dtpStartDate.Value;
        }
        // Fills the DefaultWorkingTimes object that newState already holds.
        wtEditor.GetWorkingTimes(newState.DefaultWorkingTimes);
        WeekDays daysOff = WeekDays.None;
        if (GetCheckBox(0).Checked)
          daysOff |= WeekDays.Sunday;
        if (GetCheckBox(1).Checked)
          daysOff |= WeekDays.Monday;
        if (GetCheckBox(2).Checked)
          daysOff |= WeekDays.Tuesday;
        if (GetCheckBox(3).Checked)
          daysOff |= WeekDays.Wednesday;
        if (GetCheckBox(4).Checked)
          daysOff |= WeekDays.Thursday;
        if (GetCheckBox(5).Checked)
          daysOff |= WeekDays.Friday;
        if (GetCheckBox(6).Checked)
          daysOff |= WeekDays.Saturday;
        // If the combined days off equal WeekDays.Everyday, a warning is shown and the dialog
        // stays open.
        if (daysOff == WeekDays.Everyday)
        {
          MessageBox.Show(Strings.WorkTime.IncorrectWorkingTimeError, Strings.Project.DefaultDaysOff, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
        newState.DaysOff = daysOff;

        // Keeps the schedule's first weekday unless the user picked one. An index outside 0..6
        // leaves Day.Default.
        newState.FirstDayOfWeek = schedule.FirstDayOfWeek;
        if (_firstDayOfWeekModified)
        {
          System.Windows.Forms.Day firstDayOfWeek = System.Windows.Forms.Day.Default;
          switch (cbWeekStart.SelectedIndex)
          {
            case 0:
              firstDayOfWeek = System.Windows.Forms.Day.Sunday;
              break;
            case 1:
              firstDayOfWeek = System.Windows.Forms.Day.Monday;
              break;
            case 2:
              firstDayOfWeek = System.Windows.Forms.Day.Tuesday;
              break;
            case 3:
              firstDayOfWeek = System.Windows.Forms.Day.Wednesday;
              break;
            case 4:
              firstDayOfWeek = System.Windows.Forms.Day.Thursday;
              break;
            case 5:
              firstDayOfWeek = System.Windows.Forms.Day.Friday;
              break;
            case 6:
              firstDayOfWeek = System.Windows.Forms.Day.Saturday;
              break;

          }
          newState.FirstDayOfWeek = firstDayOfWeek;
        }

        newState.DaysPerMonth = Convert.ToInt32(numDaysPerMonth.Value);
        newState.HoursPerDay = Convert.ToDouble(numHoursPerDay.Value);
        newState.HoursPerWeek = Convert.ToDouble(numHoursPerWeek.Value);
        // Date formats start as the schedule's own values and are replaced by the text box
        // contents only when edited, so an untouched box never overwrites them.
        newState.GridDateFormat = schedule.GridDateFormat;
        newState.ChartDateFormat = schedule.ChartDateFormat;
        if (_gridDateFormatModified)
          newState.GridDateFormat = txtGridDateFormat.Text;
        if (_chartDateFormatModified)
          newState.ChartDateFormat = txtChartDateFormat.Text;

        // Starts from the current fiscal month, so an index outside 0..11 keeps it.
        FirstMonthOfFY firstMonth = schedule.FirstMonthOfFY;
        switch (cbFYStart.SelectedIndex)
        {
          case 0:
            firstMonth = FirstMonthOfFY.January;
            break;
          case 1:
            firstMonth = FirstMonthOfFY.February;
            break;
          case 2:
            firstMonth = FirstMonthOfFY.March;
            break;
          case 3:
            firstMonth = FirstMonthOfFY.April;
            break;
          case 4:
            firstMonth = FirstMonthOfFY.May;
            break;
          case 5:
            firstMonth = FirstMonthOfFY.June;
            break;
          case 6:
            firstMonth = FirstMonthOfFY.July;
            break;
          case 7:
            firstMonth = FirstMonthOfFY.August;
            break;
          case 8:
            firstMonth = FirstMonthOfFY.September;
            break;
          case 9:
            firstMonth = FirstMonthOfFY.October;
            break;
          case 10:
            firstMonth = FirstMonthOfFY.November;
            break;
          case 11:
            firstMonth = FirstMonthOfFY.December;
            break;
        }
        newState.FirstMonthOfFY = firstMonth;
        newState.UseStartingYearForFY = chkUseStartingYear.Checked;

        // All changes go through this one command built from the two states.
        new ChangeProjectCommand(_view, oldState, newState).Execute();
      }
      // The dialog closes here whether or not anything changed. Cancel closes through the button's
      // DialogResult without applying anything.
      this.Close();
    }
    #region event handlers

    /// <summary>
    /// Only the picker for the chosen scheduling direction is editable; index 1 means finish date.
    /// </summary>
    private void cbScheduleFrom_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (cbScheduleFrom.SelectedIndex == 1)
      {
        dtpFinishDate.Enabled = true;
        dtpStartDate.Enabled = false;
      }
      else
      {
        dtpStartDate.Enabled = true;
        dtpFinishDate.Enabled = false;
      }
    }
    /// <summary>
    /// Shared handler for the pickers, numbers, lists and mask texts; it only marks the form as
    /// changed.
    /// </summary>
    private void value_Changed(object sender, EventArgs e)
    {
      _modified = true;
    }
    /// <summary>
    /// Recomputes the "all days" box from the seven day boxes. Example: 2 checked and 5 unchecked
    /// gives Indeterminate; 7 checked gives Checked.
    /// </summary>
    private void Checked_Changed(object sender, System.EventArgs e)
    {
      if (!_inCheckedChanged)
      {
        _inCheckedChanged = true;
        int unchecked_ = 0;
        int checked_ = 0;
        if (chkDay0.Checked)
          checked_++;
        else
          unchecked_++;
        if (chkDay1.Checked)
          checked_++;
        else
          unchecked_++;
        if (chkDay2.Checked)
          checked_++;
        else
          unchecked_++;
        if (chkDay3.Checked)
          checked_++;
        else
          unchecked_++;
        if (chkDay4.Checked)
          checked_++;
        else
          unchecked_++;
        if (chkDay5.Checked)
          checked_++;
        else
          unchecked_++;
        if (chkDay6.Checked)
          checked_++;
        else
          unchecked_++;
        // Setting chkAll.CheckState raises its CheckedChanged event. All_Changed then sees the
        // guard set and does not overwrite the day boxes.
        if (checked_ == 0)
          chkAll.CheckState = System.Windows.Forms.CheckState.Unchecked;
        else if (unchecked_ == 0)
          chkAll.CheckState = System.Windows.Forms.CheckState.Checked;
        else
          chkAll.CheckState = System.Windows.Forms.CheckState.Indeterminate;
        _inCheckedChanged = false;
        _modified = true;
      }
    }

    /// <summary>
    /// Copies the "all days" state to every day box. Each box raises Checked_Changed, but the guard
    /// makes those calls return at once.
    /// </summary>
    private void All_Changed(object sender, System.EventArgs e)
    {
      if (!_inCheckedChanged)
      {
        _inCheckedChanged = true;
        bool isChecked = chkAll.Checked;
        chkDay0.Checked = isChecked;
        chkDay1.Checked = isChecked;
        chkDay2.Checked = isChecked;
        chkDay3.Checked = isChecked;
        chkDay4.Checked = isChecked;
        chkDay5.Checked = isChecked;
        chkDay6.Checked = isChecked;
        _inCheckedChanged = false;
        _modified = true;
      }
    }

    /// <summary>
    /// Wired to SelectionChangeCommitted, so only a user choice sets the flag that makes OK replace
    /// the schedule's first weekday.
    /// </summary>
    private void FirstDayOfWeek_Changed(object sender, EventArgs e)
    {
      _firstDayOfWeekModified = true;
      _modified = true;
    }

    /// <summary>
    /// Assigning the text in AssignView also raises this handler, which is why AssignView clears
    /// the flag afterwards.
    /// </summary>
    private void txtGridDateFormat_TextChanged(object sender, EventArgs e)
    {
      _gridDateFormatModified = true;
      _modified = true;
    }

    private void txtChartDateFormat_TextChanged(object sender, EventArgs e)
    {
      _chartDateFormatModified = true;
      _modified = true;
    }
    #endregion

    #region form code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Disposes the designer component container only on explicit disposal, then lets the base
      // form release the controls.
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
   
    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectForm));
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
      this.label2 = new System.Windows.Forms.Label();
      this.dtpFinishDate = new System.Windows.Forms.DateTimePicker();
      this.cbScheduleFrom = new System.Windows.Forms.ComboBox();
      this.label4 = new System.Windows.Forms.Label();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.groupBox4 = new System.Windows.Forms.GroupBox();
      this.wtEditor = new WorkingTimesEditor();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.chkAll = new System.Windows.Forms.CheckBox();
      this.chkDay6 = new System.Windows.Forms.CheckBox();
      this.chkDay5 = new System.Windows.Forms.CheckBox();
      this.chkDay4 = new System.Windows.Forms.CheckBox();
      this.chkDay3 = new System.Windows.Forms.CheckBox();
      this.chkDay2 = new System.Windows.Forms.CheckBox();
      this.chkDay1 = new System.Windows.Forms.CheckBox();
      this.chkDay0 = new System.Windows.Forms.CheckBox();
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.tabPage1 = new System.Windows.Forms.TabPage();
      this.tabPage2 = new System.Windows.Forms.TabPage();
      this.labDateFormatNotes = new System.Windows.Forms.Label();
      this.txtChartDateFormat = new System.Windows.Forms.TextBox();
      this.numDaysPerMonth = new System.Windows.Forms.NumericUpDown();
      this.txtGridDateFormat = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.label10 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.numHoursPerWeek = new System.Windows.Forms.NumericUpDown();
      this.label9 = new System.Windows.Forms.Label();
      this.numHoursPerDay = new System.Windows.Forms.NumericUpDown();
      this.label8 = new System.Windows.Forms.Label();
      this.chkUseStartingYear = new System.Windows.Forms.CheckBox();
      this.cbFYStart = new System.Windows.Forms.ComboBox();
      this.label7 = new System.Windows.Forms.Label();
      this.cbWeekStart = new System.Windows.Forms.ComboBox();
      this.label6 = new System.Windows.Forms.Label();
      this.tabPage3 = new System.Windows.Forms.TabPage();
      this.lblDurFormats = new System.Windows.Forms.Label();
      this.cbMonths = new System.Windows.Forms.ComboBox();
      this.cbWeeks = new System.Windows.Forms.ComboBox();
      this.cbDays = new System.Windows.Forms.ComboBox();
      this.cbHours = new System.Windows.Forms.ComboBox();
      this.cbMins = new System.Windows.Forms.ComboBox();
      this.lblMonths = new System.Windows.Forms.Label();
      this.lblWeeks = new System.Windows.Forms.Label();
      this.lblDays = new System.Windows.Forms.Label();
      this.lblHours = new System.Windows.Forms.Label();
      this.lblMins = new System.Windows.Forms.Label();
      this.groupBox2.SuspendLayout();
      this.groupBox4.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.tabControl1.SuspendLayout();
      this.tabPage1.SuspendLayout();
      this.tabPage2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numDaysPerMonth)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numHoursPerWeek)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numHoursPerDay)).BeginInit();
      this.tabPage3.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(388, 271);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(64, 22);
      this.btnCancel.TabIndex = 3;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOK
      // 
      this.btnOK.Location = new System.Drawing.Point(388, 243);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(64, 22);
      this.btnOK.TabIndex = 2;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(12, 74);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(58, 13);
      this.label1.TabIndex = 2;
      this.label1.Text = "Start Date:";
      // 
      // dtpStartDate
      // 
      this.dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.dtpStartDate.Location = new System.Drawing.Point(15, 93);
      this.dtpStartDate.Name = "dtpStartDate";
      this.dtpStartDate.Size = new System.Drawing.Size(150, 20);
      this.dtpStartDate.TabIndex = 3;
      this.dtpStartDate.ValueChanged += new System.EventHandler(this.value_Changed);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(12, 119);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(63, 13);
      this.label2.TabIndex = 4;
      this.label2.Text = "Finish Date:";
      // 
      // dtpFinishDate
      // 
      this.dtpFinishDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.dtpFinishDate.Location = new System.Drawing.Point(15, 138);
      this.dtpFinishDate.Name = "dtpFinishDate";
      this.dtpFinishDate.Size = new System.Drawing.Size(150, 20);
      this.dtpFinishDate.TabIndex = 5;
      this.dtpFinishDate.ValueChanged += new System.EventHandler(this.value_Changed);
      // 
      // cbScheduleFrom
      // 
      this.cbScheduleFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbScheduleFrom.FormattingEnabled = true;
      this.cbScheduleFrom.Location = new System.Drawing.Point(15, 38);
      this.cbScheduleFrom.Name = "cbScheduleFrom";
      this.cbScheduleFrom.Size = new System.Drawing.Size(150, 21);
      this.cbScheduleFrom.TabIndex = 1;
      this.cbScheduleFrom.SelectedIndexChanged += new System.EventHandler(this.cbScheduleFrom_SelectedIndexChanged);
      this.cbScheduleFrom.SelectionChangeCommitted += new System.EventHandler(this.value_Changed);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(12, 20);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(81, 13);
      this.label4.TabIndex = 0;
      this.label4.Text = "Schedule From:";
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.label1);
      this.groupBox2.Controls.Add(this.dtpStartDate);
      this.groupBox2.Controls.Add(this.label4);
      this.groupBox2.Controls.Add(this.cbScheduleFrom);
      this.groupBox2.Controls.Add(this.label2);
      this.groupBox2.Controls.Add(this.dtpFinishDate);
      this.groupBox2.Location = new System.Drawing.Point(6, 8);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(178, 169);
      this.groupBox2.TabIndex = 0;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Project Dates";
      // 
      // groupBox4
      // 
      this.groupBox4.Controls.Add(this.wtEditor);
      this.groupBox4.Location = new System.Drawing.Point(193, 8);
      this.groupBox4.Name = "groupBox4";
      this.groupBox4.Size = new System.Drawing.Size(237, 169);
      this.groupBox4.TabIndex = 1;
      this.groupBox4.TabStop = false;
      this.groupBox4.Text = "Default Working Times";
      // 
      // wtEditor
      // 
      this.wtEditor.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.wtEditor.Location = new System.Drawing.Point(14, 19);
      this.wtEditor.Name = "wtEditor";
      this.wtEditor.Size = new System.Drawing.Size(209, 139);
      this.wtEditor.TabIndex = 0;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.chkAll);
      this.groupBox1.Controls.Add(this.chkDay6);
      this.groupBox1.Controls.Add(this.chkDay5);
      this.groupBox1.Controls.Add(this.chkDay4);
      this.groupBox1.Controls.Add(this.chkDay3);
      this.groupBox1.Controls.Add(this.chkDay2);
      this.groupBox1.Controls.Add(this.chkDay1);
      this.groupBox1.Controls.Add(this.chkDay0);
      this.groupBox1.Location = new System.Drawing.Point(10, 224);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(365, 69);
      this.groupBox1.TabIndex = 1;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Default Days Off";
      // 
      // chkAll
      // 
      this.chkAll.AutoSize = true;
      this.chkAll.Location = new System.Drawing.Point(273, 45);
      this.chkAll.Name = "chkAll";
      this.chkAll.Size = new System.Drawing.Size(67, 17);
      this.chkAll.TabIndex = 7;
      this.chkAll.Text = "(all days)";
      this.chkAll.UseVisualStyleBackColor = true;
      this.chkAll.CheckedChanged += new System.EventHandler(this.All_Changed);
      // 
      // chkDay6
      // 
      this.chkDay6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.chkDay6.AutoSize = true;
      this.chkDay6.Location = new System.Drawing.Point(185, 45);
      this.chkDay6.Name = "chkDay6";
      this.chkDay6.Size = new System.Drawing.Size(68, 17);
      this.chkDay6.TabIndex = 6;
      this.chkDay6.Text = "Saturday";
      this.chkDay6.UseVisualStyleBackColor = true;
      this.chkDay6.CheckedChanged += new System.EventHandler(this.Checked_Changed);
      // 
      // chkDay5
      // 
      this.chkDay5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.chkDay5.AutoSize = true;
      this.chkDay5.Location = new System.Drawing.Point(98, 45);
      this.chkDay5.Name = "chkDay5";
      this.chkDay5.Size = new System.Drawing.Size(54, 17);
      this.chkDay5.TabIndex = 5;
      this.chkDay5.Text = "Friday";
      this.chkDay5.UseVisualStyleBackColor = true;
      this.chkDay5.CheckedChanged += new System.EventHandler(this.Checked_Changed);
      // 
      // chkDay4
      // 
      this.chkDay4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.chkDay4.AutoSize = true;
      this.chkDay4.Location = new System.Drawing.Point(10, 45);
      this.chkDay4.Name = "chkDay4";
      this.chkDay4.Size = new System.Drawing.Size(70, 17);
      this.chkDay4.TabIndex = 4;
      this.chkDay4.Text = "Thursday";
      this.chkDay4.UseVisualStyleBackColor = true;
      this.chkDay4.CheckedChanged += new System.EventHandler(this.Checked_Changed);
      // 
      // chkDay3
      // 
      this.chkDay3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.chkDay3.AutoSize = true;
      this.chkDay3.Location = new System.Drawing.Point(273, 23);
      this.chkDay3.Name = "chkDay3";
      this.chkDay3.Size = new System.Drawing.Size(83, 17);
      this.chkDay3.TabIndex = 3;
      this.chkDay3.Text = "Wednesday";
      this.chkDay3.UseVisualStyleBackColor = true;
      this.chkDay3.CheckedChanged += new System.EventHandler(this.Checked_Changed);
      // 
      // chkDay2
      // 
      this.chkDay2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.chkDay2.AutoSize = true;
      this.chkDay2.Location = new System.Drawing.Point(185, 23);
      this.chkDay2.Name = "chkDay2";
      this.chkDay2.Size = new System.Drawing.Size(67, 17);
      this.chkDay2.TabIndex = 2;
      this.chkDay2.Text = "Tuesday";
      this.chkDay2.UseVisualStyleBackColor = true;
      this.chkDay2.CheckedChanged += new System.EventHandler(this.Checked_Changed);
      // 
      // chkDay1
      // 
      this.chkDay1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.chkDay1.AutoSize = true;
      this.chkDay1.Location = new System.Drawing.Point(98, 23);
      this.chkDay1.Name = "chkDay1";
      this.chkDay1.Size = new System.Drawing.Size(64, 17);
      this.chkDay1.TabIndex = 1;
      this.chkDay1.Text = "Monday";
      this.chkDay1.UseVisualStyleBackColor = true;
      this.chkDay1.CheckedChanged += new System.EventHandler(this.Checked_Changed);
      // 
      // chkDay0
      // 
      this.chkDay0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.chkDay0.AutoSize = true;
      this.chkDay0.Location = new System.Drawing.Point(10, 23);
      this.chkDay0.Name = "chkDay0";
      this.chkDay0.Size = new System.Drawing.Size(62, 17);
      this.chkDay0.TabIndex = 0;
      this.chkDay0.Text = "Sunday";
      this.chkDay0.UseVisualStyleBackColor = true;
      this.chkDay0.CheckedChanged += new System.EventHandler(this.Checked_Changed);
      // 
      // tabControl1
      // 
      this.tabControl1.Controls.Add(this.tabPage1);
      this.tabControl1.Controls.Add(this.tabPage2);
      this.tabControl1.Controls.Add(this.tabPage3);
      this.tabControl1.Location = new System.Drawing.Point(10, 10);
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.Size = new System.Drawing.Size(444, 206);
      this.tabControl1.TabIndex = 0;
      // 
      // tabPage1
      // 
      this.tabPage1.Controls.Add(this.groupBox4);
      this.tabPage1.Controls.Add(this.groupBox2);
      this.tabPage1.Location = new System.Drawing.Point(4, 22);
      this.tabPage1.Name = "tabPage1";
      this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
      this.tabPage1.Size = new System.Drawing.Size(436, 180);
      this.tabPage1.TabIndex = 0;
      this.tabPage1.Text = "Schedule";
      this.tabPage1.UseVisualStyleBackColor = true;
      // 
      // tabPage2
      // 
      this.tabPage2.Controls.Add(this.labDateFormatNotes);
      this.tabPage2.Controls.Add(this.txtChartDateFormat);
      this.tabPage2.Controls.Add(this.numDaysPerMonth);
      this.tabPage2.Controls.Add(this.txtGridDateFormat);
      this.tabPage2.Controls.Add(this.label5);
      this.tabPage2.Controls.Add(this.label10);
      this.tabPage2.Controls.Add(this.label3);
      this.tabPage2.Controls.Add(this.numHoursPerWeek);
      this.tabPage2.Controls.Add(this.label9);
      this.tabPage2.Controls.Add(this.numHoursPerDay);
      this.tabPage2.Controls.Add(this.label8);
      this.tabPage2.Controls.Add(this.chkUseStartingYear);
      this.tabPage2.Controls.Add(this.cbFYStart);
      this.tabPage2.Controls.Add(this.label7);
      this.tabPage2.Controls.Add(this.cbWeekStart);
      this.tabPage2.Controls.Add(this.label6);
      this.tabPage2.Location = new System.Drawing.Point(4, 22);
      this.tabPage2.Name = "tabPage2";
      this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
      this.tabPage2.Size = new System.Drawing.Size(436, 180);
      this.tabPage2.TabIndex = 1;
      this.tabPage2.Text = "Calendar Options";
      this.tabPage2.UseVisualStyleBackColor = true;
      // 
      // labDateFormatNotes
      // 
      this.labDateFormatNotes.Location = new System.Drawing.Point(256, 111);
      this.labDateFormatNotes.Name = "labDateFormatNotes";
      this.labDateFormatNotes.Size = new System.Drawing.Size(160, 30);
      this.labDateFormatNotes.TabIndex = 15;
      this.labDateFormatNotes.Text = "*use the standard or custom date format specifiers";
      // 
      // txtChartDateFormat
      // 
      this.txtChartDateFormat.Location = new System.Drawing.Point(259, 88);
      this.txtChartDateFormat.Name = "txtChartDateFormat";
      this.txtChartDateFormat.Size = new System.Drawing.Size(155, 20);
      this.txtChartDateFormat.TabIndex = 11;
      this.txtChartDateFormat.TextChanged += new System.EventHandler(this.txtChartDateFormat_TextChanged);
      // 
      // numDaysPerMonth
      // 
      this.numDaysPerMonth.Location = new System.Drawing.Point(20, 88);
      this.numDaysPerMonth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numDaysPerMonth.Name = "numDaysPerMonth";
      this.numDaysPerMonth.Size = new System.Drawing.Size(92, 20);
      this.numDaysPerMonth.TabIndex = 3;
      this.numDaysPerMonth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.numDaysPerMonth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numDaysPerMonth.ValueChanged += new System.EventHandler(this.value_Changed);
      // 
      // txtGridDateFormat
      // 
      this.txtGridDateFormat.Location = new System.Drawing.Point(259, 32);
      this.txtGridDateFormat.Name = "txtGridDateFormat";
      this.txtGridDateFormat.Size = new System.Drawing.Size(155, 20);
      this.txtGridDateFormat.TabIndex = 9;
      this.txtGridDateFormat.TextChanged += new System.EventHandler(this.txtGridDateFormat_TextChanged);
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(256, 72);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(100, 13);
      this.label5.TabIndex = 10;
      this.label5.Text = "Chart Date Format*:";
      // 
      // label10
      // 
      this.label10.AutoSize = true;
      this.label10.Location = new System.Drawing.Point(17, 72);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(86, 13);
      this.label10.TabIndex = 2;
      this.label10.Text = "Days Per Month:";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(256, 16);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(94, 13);
      this.label3.TabIndex = 8;
      this.label3.Text = "Grid Date Format*:";
      // 
      // numHoursPerWeek
      // 
      this.numHoursPerWeek.DecimalPlaces = 2;
      this.numHoursPerWeek.Location = new System.Drawing.Point(141, 88);
      this.numHoursPerWeek.Maximum = new decimal(new int[] {
            168,
            0,
            0,
            0});
      this.numHoursPerWeek.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
      this.numHoursPerWeek.Name = "numHoursPerWeek";
      this.numHoursPerWeek.Size = new System.Drawing.Size(92, 20);
      this.numHoursPerWeek.TabIndex = 7;
      this.numHoursPerWeek.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.numHoursPerWeek.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
      this.numHoursPerWeek.ValueChanged += new System.EventHandler(this.value_Changed);
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(139, 72);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(89, 13);
      this.label9.TabIndex = 6;
      this.label9.Text = "Hours Per Week:";
      // 
      // numHoursPerDay
      // 
      this.numHoursPerDay.DecimalPlaces = 2;
      this.numHoursPerDay.Location = new System.Drawing.Point(141, 32);
      this.numHoursPerDay.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
      this.numHoursPerDay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
      this.numHoursPerDay.Name = "numHoursPerDay";
      this.numHoursPerDay.Size = new System.Drawing.Size(92, 20);
      this.numHoursPerDay.TabIndex = 5;
      this.numHoursPerDay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.numHoursPerDay.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
      this.numHoursPerDay.ValueChanged += new System.EventHandler(this.value_Changed);
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(139, 16);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(79, 13);
      this.label8.TabIndex = 4;
      this.label8.Text = "Hours Per Day:";
      // 
      // chkUseStartingYear
      // 
      this.chkUseStartingYear.Location = new System.Drawing.Point(129, 147);
      this.chkUseStartingYear.Name = "chkUseStartingYear";
      this.chkUseStartingYear.Size = new System.Drawing.Size(194, 22);
      this.chkUseStartingYear.TabIndex = 14;
      this.chkUseStartingYear.Text = "Use starting year for FY numbering";
      this.chkUseStartingYear.UseVisualStyleBackColor = true;
      this.chkUseStartingYear.CheckedChanged += new System.EventHandler(this.value_Changed);
      // 
      // cbFYStart
      // 
      this.cbFYStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbFYStart.FormattingEnabled = true;
      this.cbFYStart.Location = new System.Drawing.Point(20, 143);
      this.cbFYStart.Name = "cbFYStart";
      this.cbFYStart.Size = new System.Drawing.Size(92, 21);
      this.cbFYStart.TabIndex = 13;
      this.cbFYStart.SelectionChangeCommitted += new System.EventHandler(this.value_Changed);
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(17, 127);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(104, 13);
      this.label7.TabIndex = 12;
      this.label7.Text = "Fiscal Year Starts In:";
      // 
      // cbWeekStart
      // 
      this.cbWeekStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbWeekStart.FormattingEnabled = true;
      this.cbWeekStart.Location = new System.Drawing.Point(20, 32);
      this.cbWeekStart.Name = "cbWeekStart";
      this.cbWeekStart.Size = new System.Drawing.Size(92, 21);
      this.cbWeekStart.TabIndex = 1;
      this.cbWeekStart.SelectionChangeCommitted += new System.EventHandler(this.FirstDayOfWeek_Changed);
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(17, 16);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(86, 13);
      this.label6.TabIndex = 0;
      this.label6.Text = "Weeks Start On:";
      // 
      // tabPage3
      // 
      this.tabPage3.Controls.Add(this.lblDurFormats);
      this.tabPage3.Controls.Add(this.cbMonths);
      this.tabPage3.Controls.Add(this.cbWeeks);
      this.tabPage3.Controls.Add(this.cbDays);
      this.tabPage3.Controls.Add(this.cbHours);
      this.tabPage3.Controls.Add(this.cbMins);
      this.tabPage3.Controls.Add(this.lblMonths);
      this.tabPage3.Controls.Add(this.lblWeeks);
      this.tabPage3.Controls.Add(this.lblDays);
      this.tabPage3.Controls.Add(this.lblHours);
      this.tabPage3.Controls.Add(this.lblMins);
      this.tabPage3.Location = new System.Drawing.Point(4, 22);
      this.tabPage3.Name = "tabPage3";
      this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
      this.tabPage3.Size = new System.Drawing.Size(436, 180);
      this.tabPage3.TabIndex = 2;
      this.tabPage3.Text = "Duration formats";
      this.tabPage3.UseVisualStyleBackColor = true;
      this.tabPage3.TextChanged += new System.EventHandler(this.value_Changed);
      // 
      // lblDurFormats
      // 
      this.lblDurFormats.Location = new System.Drawing.Point(259, 10);
      this.lblDurFormats.Name = "lblDurFormats";
      this.lblDurFormats.Size = new System.Drawing.Size(171, 167);
      this.lblDurFormats.TabIndex = 19;
      this.lblDurFormats.Text = resources.GetString("lblDurFormats.Text");
      // 
      // cbMonths
      // 
      this.cbMonths.FormattingEnabled = true;
      this.cbMonths.Items.AddRange(new object[] {
            "(Default)",
            "_MM-_d",
            "_MM-_d-hh"});
      this.cbMonths.Location = new System.Drawing.Point(94, 134);
      this.cbMonths.Name = "cbMonths";
      this.cbMonths.Size = new System.Drawing.Size(148, 21);
      this.cbMonths.TabIndex = 18;
      this.cbMonths.TextChanged += new System.EventHandler(this.value_Changed);
      // 
      // cbWeeks
      // 
      this.cbWeeks.FormattingEnabled = true;
      this.cbWeeks.Items.AddRange(new object[] {
            "(Default)",
            "_ww-d",
            "_ww-d-hh"});
      this.cbWeeks.Location = new System.Drawing.Point(94, 107);
      this.cbWeeks.Name = "cbWeeks";
      this.cbWeeks.Size = new System.Drawing.Size(148, 21);
      this.cbWeeks.TabIndex = 17;
      this.cbWeeks.TextChanged += new System.EventHandler(this.value_Changed);
      // 
      // cbDays
      // 
      this.cbDays.FormattingEnabled = true;
      this.cbDays.Items.AddRange(new object[] {
            "(Default)",
            "__d-hh",
            "__d-hh:mm"});
      this.cbDays.Location = new System.Drawing.Point(94, 80);
      this.cbDays.Name = "cbDays";
      this.cbDays.Size = new System.Drawing.Size(148, 21);
      this.cbDays.TabIndex = 16;
      this.cbDays.TextChanged += new System.EventHandler(this.value_Changed);
      // 
      // cbHours
      // 
      this.cbHours.FormattingEnabled = true;
      this.cbHours.Items.AddRange(new object[] {
            "(Default)",
            "_hh:mm",
            "_hh hrs mm min"});
      this.cbHours.Location = new System.Drawing.Point(95, 53);
      this.cbHours.Name = "cbHours";
      this.cbHours.Size = new System.Drawing.Size(148, 21);
      this.cbHours.TabIndex = 15;
      this.cbHours.TextChanged += new System.EventHandler(this.value_Changed);
      // 
      // cbMins
      // 
      this.cbMins.FormattingEnabled = true;
      this.cbMins.Items.AddRange(new object[] {
            "(Default)",
            "_mm:ss",
            "_mm min ss sec"});
      this.cbMins.Location = new System.Drawing.Point(94, 26);
      this.cbMins.Name = "cbMins";
      this.cbMins.Size = new System.Drawing.Size(148, 21);
      this.cbMins.TabIndex = 14;
      this.cbMins.TextChanged += new System.EventHandler(this.value_Changed);
      // 
      // lblMonths
      // 
      this.lblMonths.AutoSize = true;
      this.lblMonths.Location = new System.Drawing.Point(18, 137);
      this.lblMonths.Name = "lblMonths";
      this.lblMonths.Size = new System.Drawing.Size(45, 13);
      this.lblMonths.TabIndex = 13;
      this.lblMonths.Text = "Months:";
      // 
      // lblWeeks
      // 
      this.lblWeeks.AutoSize = true;
      this.lblWeeks.Location = new System.Drawing.Point(18, 110);
      this.lblWeeks.Name = "lblWeeks";
      this.lblWeeks.Size = new System.Drawing.Size(44, 13);
      this.lblWeeks.TabIndex = 12;
      this.lblWeeks.Text = "Weeks:";
      // 
      // lblDays
      // 
      this.lblDays.AutoSize = true;
      this.lblDays.Location = new System.Drawing.Point(16, 83);
      this.lblDays.Name = "lblDays";
      this.lblDays.Size = new System.Drawing.Size(34, 13);
      this.lblDays.TabIndex = 11;
      this.lblDays.Text = "Days:";
      // 
      // lblHours
      // 
      this.lblHours.AutoSize = true;
      this.lblHours.Location = new System.Drawing.Point(16, 56);
      this.lblHours.Name = "lblHours";
      this.lblHours.Size = new System.Drawing.Size(38, 13);
      this.lblHours.TabIndex = 10;
      this.lblHours.Text = "Hours:";
      // 
      // lblMins
      // 
      this.lblMins.AutoSize = true;
      this.lblMins.Location = new System.Drawing.Point(15, 29);
      this.lblMins.Name = "lblMins";
      this.lblMins.Size = new System.Drawing.Size(47, 13);
      this.lblMins.TabIndex = 9;
      this.lblMins.Text = "Minutes:";
      // 
      // ProjectForm
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(463, 303);
      this.Controls.Add(this.tabControl1);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ProjectForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Project Information";
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox4.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.tabControl1.ResumeLayout(false);
      this.tabPage1.ResumeLayout(false);
      this.tabPage2.ResumeLayout(false);
      this.tabPage2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numDaysPerMonth)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numHoursPerWeek)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numHoursPerDay)).EndInit();
      this.tabPage3.ResumeLayout(false);
      this.tabPage3.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
    #endregion
  }
}
