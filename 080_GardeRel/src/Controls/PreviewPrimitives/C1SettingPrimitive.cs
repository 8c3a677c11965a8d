/*
 * Lets a user edit the display settings of up to four preview primitives (a flex grid, a true DB
 * grid, a schedule and a chart) from one outbar with a page for each. The host assigns primitives
 * through the C1FlexGrid, C1TrueDBGrid, C1Schedule and C1Chart properties. Each assignment calls
 * UpdateProperties, which enables or disables the editors and copies the primitive's current
 * values into them between BeginUpdate and EndUpdate. When the user changes an editor, its handler
 * returns early while UpdateLocked is true. Otherwise it writes the value to the primitive and
 * raises PropertiesChanged. View buttons are toolbar commands whose UserData string is parsed into
 * the matching view enum, both when their pressed state is queried and when they are clicked.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using C1.Win.Localization;
using C1.Win.GaldaZo;
using C1.Win.CalviNix;
using C1.Win.C1FlexGrid;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1Schedule;
using C1.Win.C1Themes;

namespace GardeRel.Controls.PreviewPrimitives
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public partial class C1SettingPrimitive : PreviewPrimitiveUserControl
    {
        /// <summary>
        /// Defaults for the four page-visibility flags; the same constants feed the field
        /// initialisers and the DefaultValue attributes, so the designer does not serialize a
        /// property that is still true.
        /// </summary>
        private const bool c_DefShowC1FlexGridSettings = true;
        private const bool c_DefShowC1TrueDBGridSettings = true;
        private const bool c_DefShowC1ScheduleSettings = true;
        private const bool c_DefShowC1ChartSettings = true;

        /// <summary>
        /// The primitives being edited; any of them may be null, and UpdateProperties disables that
        /// page's editors while it is.
        /// </summary>
        private C1FlexGridPrimitive _c1FlexGrid;
        private C1TrueDBGridPrimitive _c1TrueDBGrid;
        private C1SchedulePrimitive _c1Schedule;
        private C1ChartPrimitive _c1Chart;

        private bool _showC1FlexGridSettings = c_DefShowC1FlexGridSettings;
        private bool _showC1TrueDBGridSettings = c_DefShowC1TrueDBGridSettings;
        private bool _showC1ScheduleSettings = c_DefShowC1ScheduleSettings;
        private bool _showC1ChartSettings = c_DefShowC1ChartSettings;

        /// <summary>
        /// Backing delegate for PropertiesChanged; it stays null until someone subscribes.
        /// </summary>
        private EventHandler _propertiesChanged;

        /// <summary>
        /// InitializeComponent must run first because it creates the commands that the
        /// subscriptions below attach to.
        /// </summary>
        public C1SettingPrimitive()
        {
            InitializeComponent();

            // localize control
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(C1SettingPrimitive));

            // All three flex grid view commands share one state-query handler and one click
            // handler; the handlers tell them apart by the command's UserData string.
            ccCFGViewNormal.CommandStateQuery += new CommandStateQueryEventHandler(C1FlexGridViewCommandStateQuery);
            ccCFGViewNormal.Click += new ClickEventHandler(C1FlexGridViewCommandClick);
            ccCFGViewTree.CommandStateQuery += new CommandStateQueryEventHandler(C1FlexGridViewCommandStateQuery);
            ccCFGViewTree.Click += new ClickEventHandler(C1FlexGridViewCommandClick);
            ccCFGViewSubtotals.CommandStateQuery += new CommandStateQueryEventHandler(C1FlexGridViewCommandStateQuery);
            ccCFGViewSubtotals.Click += new ClickEventHandler(C1FlexGridViewCommandClick);
            
            // The six true DB grid view commands share handlers in the same way, each carrying a
            // DataViewEnum name in UserData (for example "GroupBy").
            ccCTDBGViewNormal.CommandStateQuery += new CommandStateQueryEventHandler(C1TrueDBGridViewCommandStateQuery);
            ccCTDBGViewNormal.Click += new ClickEventHandler(C1TrueDBGridViewCommandClick);
            ccCTDBGViewForm.CommandStateQuery += new CommandStateQueryEventHandler(C1TrueDBGridViewCommandStateQuery);
            ccCTDBGViewForm.Click += new ClickEventHandler(C1TrueDBGridViewCommandClick);
            ccCTDBGViewGroupBy.CommandStateQuery += new CommandStateQueryEventHandler(C1TrueDBGridViewCommandStateQuery);
            ccCTDBGViewGroupBy.Click += new ClickEventHandler(C1TrueDBGridViewCommandClick);
            ccCTDBGViewHierarchical.CommandStateQuery += new CommandStateQueryEventHandler(C1TrueDBGridViewCommandStateQuery);
            ccCTDBGViewHierarchical.Click += new ClickEventHandler(C1TrueDBGridViewCommandClick);
            ccCTDBGViewInverted.CommandStateQuery += new CommandStateQueryEventHandler(C1TrueDBGridViewCommandStateQuery);
            ccCTDBGViewInverted.Click += new ClickEventHandler(C1TrueDBGridViewCommandClick);
            ccCTDBGViewMultipleLines.CommandStateQuery += new CommandStateQueryEventHandler(C1TrueDBGridViewCommandStateQuery);
            ccCTDBGViewMultipleLines.Click += new ClickEventHandler(C1TrueDBGridViewCommandClick);

            // The five schedule view commands carry ScheduleViewEnum names in UserData, such as
            // "WorkWeekView".
            ccCSViewDay.CommandStateQuery += new CommandStateQueryEventHandler(C1ScheduleViewCommandStateQuery);
            ccCSViewDay.Click += new ClickEventHandler(C1ScheduleViewCommandClick);
            ccCSViewMonth.CommandStateQuery += new CommandStateQueryEventHandler(C1ScheduleViewCommandStateQuery);
            ccCSViewMonth.Click += new ClickEventHandler(C1ScheduleViewCommandClick);
            ccCSViewTimeLine.CommandStateQuery += new CommandStateQueryEventHandler(C1ScheduleViewCommandStateQuery);
            ccCSViewTimeLine.Click += new ClickEventHandler(C1ScheduleViewCommandClick);
            ccCSViewWeek.CommandStateQuery += new CommandStateQueryEventHandler(C1ScheduleViewCommandStateQuery);
            ccCSViewWeek.Click += new ClickEventHandler(C1ScheduleViewCommandClick);
            ccCSViewWorkWeek.CommandStateQuery += new CommandStateQueryEventHandler(C1ScheduleViewCommandStateQuery);
            ccCSViewWorkWeek.Click += new ClickEventHandler(C1ScheduleViewCommandClick);
        }

        #region Page/Tab event handlers
        /// <summary>
        /// Runs whenever the command holder asks a command for its state, so the flex grid toolbar
        /// acts like a radio group that mirrors the grid's current ViewMode.
        /// </summary>
        private void C1FlexGridViewCommandStateQuery(object sender, CommandStateQueryEventArgs e)
        {
            // For the Tree command, UserData "Tree" parses to ViewModeEnum.Tree. Enum.Parse throws
            // ArgumentException if a UserData string names no member, and this parse runs even
            // when no grid is attached.
            C1FlexGridPrimitive.ViewModeEnum viewMode = (C1FlexGridPrimitive.ViewModeEnum)Enum.Parse(
                typeof(C1FlexGridPrimitive.ViewModeEnum), (string)((CalviNix)sender).UserData);
            // With no grid attached, every view command is disabled and shown unpressed; otherwise
            // only the command whose parsed mode equals ViewMode is pressed.
            e.Enabled = _c1FlexGrid != null;
            e.Pressed = _c1FlexGrid != null && _c1FlexGrid.ViewMode == viewMode;
        }

        /// <summary>
        /// Applies the clicked view to the grid and raises PropertiesChanged. It does not check for
        /// null itself, because the state query above leaves the command disabled while no grid is
        /// attached.
        /// </summary>
        private void C1FlexGridViewCommandClick(object sender, ClickEventArgs e)
        {
            C1FlexGridPrimitive.ViewModeEnum viewMode = (C1FlexGridPrimitive.ViewModeEnum)Enum.Parse(
                typeof(C1FlexGridPrimitive.ViewModeEnum), (string)((CalviNix)sender).UserData);
            _c1FlexGrid.ViewMode = viewMode;
            OnPropertiesChanged();
        }

        /// <summary>
        /// Same pattern as the flex grid state query, comparing the parsed value against the true
        /// DB grid's DataView.
        /// </summary>
        private void C1TrueDBGridViewCommandStateQuery(object sender, CommandStateQueryEventArgs e)
        {
            DataViewEnum dataView = (DataViewEnum)Enum.Parse(
                typeof(DataViewEnum), (string)((CalviNix)sender).UserData);
            e.Enabled = _c1TrueDBGrid != null;
            e.Pressed = _c1TrueDBGrid != null && _c1TrueDBGrid.DataView == dataView;
        }

        /// <summary>
        /// Sets the true DB grid's DataView from the clicked command's UserData; for example,
        /// "Inverted" becomes DataViewEnum.Inverted.
        /// </summary>
        private void C1TrueDBGridViewCommandClick(object sender, ClickEventArgs e)
        {
            DataViewEnum dataView = (DataViewEnum)Enum.Parse(
                typeof(DataViewEnum), (string)((CalviNix)sender).UserData);
            _c1TrueDBGrid.DataView = dataView;
            OnPropertiesChanged();
        }

        /// <summary>
        /// Same pattern for the schedule, comparing the parsed ScheduleViewEnum against the
        /// schedule's ViewType.
        /// </summary>
        private void C1ScheduleViewCommandStateQuery(object sender, CommandStateQueryEventArgs e)
        {
            ScheduleViewEnum viewType = (ScheduleViewEnum)Enum.Parse(
                typeof(ScheduleViewEnum), (string)((CalviNix)sender).UserData);
            e.Enabled = _c1Schedule != null;
            e.Pressed = _c1Schedule != null && _c1Schedule.ViewType == viewType;
        }

        /// <summary>
        /// Switches the schedule's ViewType; for example, "MonthView" becomes
        /// ScheduleViewEnum.MonthView.
        /// </summary>
        private void C1ScheduleViewCommandClick(object sender, ClickEventArgs e)
        {
            ScheduleViewEnum viewType = (ScheduleViewEnum)Enum.Parse(
                typeof(ScheduleViewEnum), (string)((CalviNix)sender).UserData);
            _c1Schedule.ViewType = viewType;
            OnPropertiesChanged();
        }
        #endregion

        /// <summary>
        /// Rebuilds a split button's drop-down with one item per enum member. Each item shows the
        /// member name as its text and keeps the boxed enum value in Tag, which the
        /// DropDownItemClicked handlers cast back.
        /// </summary>
        private void FillItems(C1SplitButton btn, Type enumType)
        {
            // GetValues and GetNames return members in the same order, so index i pairs each name
            // with its own value.
            Array array = Enum.GetValues(enumType);
            var names = Enum.GetNames(enumType);
            // Clearing first means a repeated call does not duplicate items, including the
            // placeholder item added by the designer.
            btn.Items.Clear();
            for (int i = 0; i < array.Length; i++)
            {
                DropDownItem item = new DropDownItem();
                item.Text = names[i];
                item.Tag = array.GetValue(i);
                btn.Items.Add(item);
            }
        }
        /// <summary>
        /// The combo box overload delegates to the control's SetItemsDataSource, which lists the
        /// enum's values; UpdateProperties then selects one by assigning an enum value to
        /// SelectedItem.
        /// </summary>
        private void FillItems(C1ComboBox cbx, Type enumType)
        {
            cbx.SetItemsDataSource(enumType, "");
        }

        /// <summary>
        /// Raised after every edit that reaches a primitive, so the host can react; it does nothing
        /// when there are no subscribers.
        /// </summary>
        protected virtual void OnPropertiesChanged()
        {
            if (_propertiesChanged != null)
            {
                _propertiesChanged(this, EventArgs.Empty);
            }
        }

        #region public

        /// <summary>
        /// Fills the enum lists only at load time and then resynchronises. A primitive assigned
        /// before load has already run UpdateProperties, before the combos had any items to select.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The split buttons list the flex grid's SelectionModeEnum and FocusRectEnum members,
            // replacing the designer's placeholder items.
            FillItems(csbSelectionMode, typeof(C1.Win.C1FlexGrid.SelectionModeEnum));
            FillItems(csbFocusRect, typeof(C1.Win.C1FlexGrid.FocusRectEnum));

            FillItems(ccbCHView2D, typeof(ChartView2D));
            FillItems(ccbCHView3D, typeof(ChartView3D));

            // Must come after the fills, so that SelectedItem on the chart combos can match an
            // existing item.
            UpdateProperties();
        }

        /// <summary>
        /// Hides or shows the flex grid page of the outbar.
        /// </summary>
        [DefaultValue(c_DefShowC1FlexGridSettings)]
        public bool ShowC1FlexGridSettings
        {
            get { return _showC1FlexGridSettings; }
            set
            {
                // Assigning the current value does nothing; otherwise the flag and the page's
                // Visible change together.
                if (_showC1FlexGridSettings == value)
                {
                    return;
                }
                _showC1FlexGridSettings = value;
                copC1FlexGrid.Visible = _showC1FlexGridSettings;
            }
        }

        /// <summary>
        /// Same pattern as ShowC1FlexGridSettings, for the true DB grid page.
        /// </summary>
        [DefaultValue(c_DefShowC1TrueDBGridSettings)]
        public bool ShowC1TrueDBGridSettings
        {
            get { return _showC1TrueDBGridSettings; }
            set
            {
                if (_showC1TrueDBGridSettings == value)
                {
                    return;
                }
                _showC1TrueDBGridSettings = value;
                copC1TrueDBGrid.Visible = _showC1TrueDBGridSettings;
            }
        }

        /// <summary>
        /// Same pattern, for the schedule page.
        /// </summary>
        [DefaultValue(c_DefShowC1ScheduleSettings)]
        public bool ShowC1ScheduleSettings
        {
            get { return _showC1ScheduleSettings; }
            set
            {
                if (_showC1ScheduleSettings == value)
                {
                    return;
                }
                _showC1ScheduleSettings = value;
                copC1Schedule.Visible = _showC1ScheduleSettings;
            }
        }

        /// <summary>
        /// Same pattern, for the chart page.
        /// </summary>
        [DefaultValue(c_DefShowC1ChartSettings)]
        public bool ShowC1ChartSettings
        {
            get { return _showC1ChartSettings; }
            set
            {
                if (_showC1ChartSettings == value)
                {
                    return;
                }
                _showC1ChartSettings = value;
                copC1Chart.Visible = _showC1ChartSettings;
            }
        }

        /// <summary>
        /// Runtime-only property: hidden from the property grid and never written by the designer.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1FlexGridPrimitive C1FlexGrid
        {
            get { return _c1FlexGrid; }
            set
            {
                // Reference comparison; reassigning the same grid skips the full refresh.
                if (_c1FlexGrid == value)
                {
                    return;
                }
                _c1FlexGrid = value;
                // Refreshes the whole panel, not only the flex grid page, which also requeries
                // every toolbar command.
                UpdateProperties();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1TrueDBGridPrimitive C1TrueDBGrid
        {
            get { return _c1TrueDBGrid; }
            set
            {
                if (_c1TrueDBGrid == value)
                {
                    return;
                }
                _c1TrueDBGrid = value;
                UpdateProperties();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1SchedulePrimitive C1Schedule
        {
            get { return _c1Schedule; }
            set
            {
                if (_c1Schedule == value)
                {
                    return;
                }
                _c1Schedule = value;
                UpdateProperties();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1ChartPrimitive C1Chart
        {
            get { return _c1Chart; }
            set
            {
                if (_c1Chart == value)
                {
                    return;
                }
                _c1Chart = value;
                UpdateProperties();
            }
        }

        /// <summary>
        /// The page getters expose the outbar pages so the host can, for example, compare them with
        /// SelectedPage.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1.Win.CalviNix.C1OutPage C1FlexGridPage
        {
            get { return copC1FlexGrid; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1.Win.CalviNix.C1OutPage C1TrueDBGridPage
        {
            get { return copC1TrueDBGrid; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1.Win.CalviNix.C1OutPage C1SchedulePage
        {
            get { return copC1Schedule; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1.Win.CalviNix.C1OutPage C1ChartPage
        {
            get { return copC1Chart; }
        }

        /// <summary>
        /// Reads and writes go straight to the outbar; this control stores no selection of its own.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1.Win.CalviNix.C1OutPage SelectedPage
        {
            get { return cobMain.SelectedPage; }
            set { cobMain.SelectedPage = value; }
        }

        /// <summary>
        /// Calls the base implementation first, then passes the theme to the outbar, each toolbar
        /// and each editor one by one. Any editor added to the designer file has to be added here
        /// as well to follow theme changes.
        /// </summary>
        public override void ApplyTheme(C1Theme theme)
        {
            base.ApplyTheme(theme);

            cobMain.ThemeChanged(theme);

            //FlexGrid
            ctbC1FlexGrid.ThemeChanged(theme);
            csbSelectionMode.ThemeChanged(theme);
            c1Label2.ThemeChanged(theme);
            cneFixedRowCount.ThemeChanged(theme);
            cneFixedColCount.ThemeChanged(theme);
            c1Label1.ThemeChanged(theme);
            c1Label3.ThemeChanged(theme);
            c1Label4.ThemeChanged(theme);
            csbFocusRect.ThemeChanged(theme);
            ccbShowCursor.ThemeChanged(theme);

            //TrueDBGrid
            ctbC1TrueDBGridView.ThemeChanged(theme);
            ccbCTDBGShowCaption.ThemeChanged(theme);

            //Schedule
            ctbC1ScheduleView.ThemeChanged(theme);
            ccbCSOffice2003WeekView.ThemeChanged(theme);
            ccbCSShowWeekTabs.ThemeChanged(theme);
            ccbCSEnableGrouping.ThemeChanged(theme);

            //Chart
            ccbCTDBGShowFilterBar.ThemeChanged(theme);
            ccbCTDBGAlternatingRows.ThemeChanged(theme);
            ccbCHVertical.ThemeChanged(theme);
            lblCHView2D.ThemeChanged(theme);
            ccbCHView2D.ThemeChanged(theme);
            ccbCHHeaderVisible2D.ThemeChanged(theme);
            ccbCHFooterVisible2D.ThemeChanged(theme);
            ccbCHLegendVisible2D.ThemeChanged(theme);
            ccbCHGridMinorVisible2D.ThemeChanged(theme);
            lblCHView3D.ThemeChanged(theme);
            ccbCHView3D.ThemeChanged(theme);
            ccbCHHeaderVisible3D.ThemeChanged(theme);
            ccbCHFooterVisible3D.ThemeChanged(theme);
            ccbCHLegendVisible3D.ThemeChanged(theme);
        }

        #endregion public

        #region privates

        /// <summary>
        /// Brings every editor in line with the attached primitives: enabling comes first for each
        /// page, then values only when that page's primitive is present. A detached page therefore
        /// keeps its last values but greys them out.
        /// </summary>
        public void UpdateProperties()
        {
            // Paired with EndUpdate at the end. The editor handlers return while UpdateLocked is
            // true, so values set here are not written back to the primitives.
            BeginUpdate();

            // Each flex grid editor is usable only while a grid is attached.
            cneFixedColCount.Enabled = _c1FlexGrid != null;
            cneFixedRowCount.Enabled = _c1FlexGrid != null;
            csbSelectionMode.Enabled = _c1FlexGrid != null;
            csbFocusRect.Enabled = _c1FlexGrid != null;
            ccbShowCursor.Enabled = _c1FlexGrid != null;

            if (_c1FlexGrid != null)
            {
                // The split buttons show the current enum value as text; for example,
                // SelectionMode ListBox shows "ListBox".
                csbSelectionMode.Text = _c1FlexGrid.SelectionMode.ToString();
                csbFocusRect.Text = _c1FlexGrid.FocusRect.ToString();
                // The value is set before the validation interval is replaced, and the interval is
                // rebuilt on every refresh so it follows the current grid size.
                cneFixedColCount.Value = _c1FlexGrid.FrozenColCount;
                cneFixedColCount.PostValidation.Intervals.Clear();
                // Limits the frozen-column editor to 0 through the grid's column count; for a grid
                // with 5 columns the interval is 0 to 5.
                cneFixedColCount.PostValidation.Intervals.Add(new ValueInterval(0, _c1FlexGrid.Grid.Cols.Count, true, true));
                cneFixedRowCount.Value = _c1FlexGrid.FrozenRowCount;
                cneFixedRowCount.PostValidation.Intervals.Clear();
                // Frozen rows are bounded the same way, by the grid's row count.
                cneFixedRowCount.PostValidation.Intervals.Add(new ValueInterval(0, _c1FlexGrid.Grid.Rows.Count, true, true));
                ccbShowCursor.Checked = _c1FlexGrid.ShowCursor;
            }

            // The true DB grid checkboxes follow the same enable-then-fill pattern.
            ccbCTDBGShowCaption.Enabled = _c1TrueDBGrid != null;
            ccbCTDBGShowFilterBar.Enabled = _c1TrueDBGrid != null;
            ccbCTDBGAlternatingRows.Enabled = _c1TrueDBGrid != null;

            if (_c1TrueDBGrid != null)
            {
                // Marks the Normal command pressed for a Normal view; the StateQuery loop below
                // then recomputes the pressed state of every command.
                ccCTDBGViewNormal.Pressed = _c1TrueDBGrid.DataView == DataViewEnum.Normal;
                ccbCTDBGShowCaption.Checked = _c1TrueDBGrid.ShowCaption;
                ccbCTDBGShowFilterBar.Checked = _c1TrueDBGrid.ShowFilterBar;
                ccbCTDBGAlternatingRows.Checked = _c1TrueDBGrid.AlternatingRows;
            }

            // The schedule checkboxes follow the same enable-then-fill pattern.
            ccbCSEnableGrouping.Enabled = _c1Schedule != null;
            ccbCSOffice2003WeekView.Enabled = _c1Schedule != null;
            ccbCSShowWeekTabs.Enabled = _c1Schedule != null;

            if (_c1Schedule != null)
            {
                ccbCSEnableGrouping.Checked = _c1Schedule.EnableGrouping;
                ccbCSOffice2003WeekView.Checked = _c1Schedule.Office2003WeekView;
                ccbCSShowWeekTabs.Checked = _c1Schedule.ShowWeekTabs;
            }

            // All chart editors, including the labels, depend on a chart being attached.
            ccbCHVertical.Enabled = _c1Chart != null;
            lblCHView2D.Enabled = _c1Chart != null;
            ccbCHView2D.Enabled = _c1Chart != null;
            ccbCHHeaderVisible2D.Enabled = _c1Chart != null;
            ccbCHFooterVisible2D.Enabled = _c1Chart != null;
            ccbCHLegendVisible2D.Enabled = _c1Chart != null;
            ccbCHGridMinorVisible2D.Enabled = _c1Chart != null;
            lblCHView3D.Enabled = _c1Chart != null;
            ccbCHView3D.Enabled = _c1Chart != null;
            ccbCHHeaderVisible3D.Enabled = _c1Chart != null;
            ccbCHFooterVisible3D.Enabled = _c1Chart != null;
            ccbCHLegendVisible3D.Enabled = _c1Chart != null;

            if (_c1Chart != null)
            {
                ccbCHVertical.Checked = _c1Chart.SideBySide;

                // Requires the combo to be filled already, which OnLoad takes care of before its
                // own call.
                ccbCHView2D.SelectedItem = _c1Chart.View2D;
                ccbCHHeaderVisible2D.Checked = _c1Chart.HeaderVisible2D;
                ccbCHFooterVisible2D.Checked = _c1Chart.FooterVisible2D;
                ccbCHLegendVisible2D.Checked = _c1Chart.LegendVisible2D;
                ccbCHGridMinorVisible2D.Checked = _c1Chart.MinorGridVisible2D;

                ccbCHView3D.SelectedItem = _c1Chart.View3D;
                ccbCHHeaderVisible3D.Checked = _c1Chart.HeaderVisible3D;
                ccbCHFooterVisible3D.Checked = _c1Chart.FooterVisible3D;
                ccbCHLegendVisible3D.Checked = _c1Chart.LegendVisible3D;
            }

            // Asks every command in the holder to requery its state. This reruns the three view
            // state-query handlers, so Enabled and Pressed on all toolbars match the newly
            // attached primitives.
            foreach (CalviNix cmd in cchMain.Commands)
            {
                cmd.StateQuery();
            }

            EndUpdate();
        }

        /// <summary>
        /// Forwards subscriptions straight to the outbar's SelectedPageChanged, so the sender
        /// subscribers receive is the outbar.
        /// </summary>
        public event EventHandler SelectedPageChanged
        {
            add { cobMain.SelectedPageChanged += value; }
            remove { cobMain.SelectedPageChanged -= value; }
        }

        /// <summary>
        /// Custom accessors over _propertiesChanged so OnPropertiesChanged can raise it.
        /// </summary>
        public event EventHandler PropertiesChanged
        {
            add { _propertiesChanged += value; }
            remove { _propertiesChanged -= value; }
        }

        #region event handlers
        /// <summary>
        /// Ignored while UpdateLocked is true; otherwise copies the editor value to the grid's
        /// frozen column count.
        /// </summary>
        private void cneFixedColCount_ValueChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            // Value is a boxed decimal, so it is unboxed to decimal before conversion to int. A
            // value of 2.0 becomes 2, and any fraction is truncated toward zero.
            _c1FlexGrid.FrozenColCount = (int)(decimal)cneFixedColCount.Value;
            OnPropertiesChanged();
        }

        private void cneFixedRowCount_ValueChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            // Same conversion as for frozen columns, applied to FrozenRowCount.
            _c1FlexGrid.FrozenRowCount = (int)(decimal)cneFixedRowCount.Value;
            OnPropertiesChanged();
        }

        /// <summary>
        /// Shows the chosen item's text on the button and applies the enum value that FillItems
        /// stored in the item's Tag. Unlike the other editor handlers, this one has no UpdateLocked
        /// check.
        /// </summary>
        private void csbSelectionMode_DropDownItemClicked(object sender, DropDownItemClickedEventArgs e)
        {
            ((C1SplitButton)sender).Text = e.ClickedItem.Text;
            // The unboxing cast works because Tag holds a SelectionModeEnum value taken from
            // Enum.GetValues.
            _c1FlexGrid.SelectionMode = (C1.Win.C1FlexGrid.SelectionModeEnum)e.ClickedItem.Tag;
            OnPropertiesChanged();
        }

        /// <summary>
        /// Same pattern as the selection-mode button, applied to FocusRect.
        /// </summary>
        private void csbFocusRect_DropDownItemClicked(object sender, DropDownItemClickedEventArgs e)
        {
            ((C1SplitButton)sender).Text = e.ClickedItem.Text;
            // Tag holds a FocusRectEnum value, so this cast matches the items FillItems created.
            _c1FlexGrid.FocusRect = (C1.Win.C1FlexGrid.FocusRectEnum)e.ClickedItem.Tag;
            OnPropertiesChanged();
        }

        /// <summary>
        /// Pushes the checkbox state to the grid's ShowCursor unless a refresh is in progress.
        /// </summary>
        private void ccbShowCursor_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            _c1FlexGrid.ShowCursor = ccbShowCursor.Checked;
            OnPropertiesChanged();
        }

        /// <summary>
        /// The true DB grid checkbox handlers each copy one Checked state to the matching grid
        /// property and then raise PropertiesChanged.
        /// </summary>
        private void ccbCTDBGShowCaption_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            _c1TrueDBGrid.ShowCaption = ccbCTDBGShowCaption.Checked;
            OnPropertiesChanged();
        }

        private void ccbCTDBGShowFilterBar_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            _c1TrueDBGrid.ShowFilterBar = ccbCTDBGShowFilterBar.Checked;
            OnPropertiesChanged();
        }

        /// <summary>
        /// Handles the "Use Odd/Even row styles" checkbox and sets AlternatingRows on the true DB
        /// grid.
        /// </summary>
        private void cbAlternatingRows_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            _c1TrueDBGrid.AlternatingRows = ccbCTDBGAlternatingRows.Checked;
            OnPropertiesChanged();
        }

        /// <summary>
        /// The schedule checkbox handlers follow the same guarded copy-and-notify pattern.
        /// </summary>
        private void ccbCSEnableGrouping_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            _c1Schedule.EnableGrouping = ccbCSEnableGrouping.Checked;
            OnPropertiesChanged();
        }

        private void ccbCSOffice2003WeekView_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            _c1Schedule.Office2003WeekView = ccbCSOffice2003WeekView.Checked;
            OnPropertiesChanged();
        }

        private void ccbCSShowWeekTabs_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            _c1Schedule.ShowWeekTabs = ccbCSShowWeekTabs.Checked;
            OnPropertiesChanged();
        }


        /// <summary>
        /// The chart checkbox handlers map each box to one chart property. This box, labelled "Show
        /// charts side by side", drives SideBySide.
        /// </summary>
        private void ccbCHVertical_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            _c1Chart.SideBySide = ccbCHVertical.Checked;
            OnPropertiesChanged();
        }

        /// <summary>
        /// The 2D and 3D groups each have their own header, footer and legend boxes, and each box
        /// writes only its own chart property.
        /// </summary>
        private void ccbCHHeaderVisible2D_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            _c1Chart.HeaderVisible2D = ccbCHHeaderVisible2D.Checked;
            OnPropertiesChanged();
        }

        private void ccbCHFooterVisible2D_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            _c1Chart.FooterVisible2D = ccbCHFooterVisible2D.Checked;
            OnPropertiesChanged();
        }

        private void ccbCHLegendVisible2D_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            _c1Chart.LegendVisible2D = ccbCHLegendVisible2D.Checked;
            OnPropertiesChanged();
        }

        private void ccbCHGridMinorVisible2D_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            // The minor grid checkbox is enabled in UpdateProperties only while a chart is
            // attached, like the other chart controls.
            _c1Chart.MinorGridVisible2D = ccbCHGridMinorVisible2D.Checked;
            OnPropertiesChanged();
        }

        private void ccbCHHeaderVisible3D_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            _c1Chart.HeaderVisible3D = ccbCHHeaderVisible3D.Checked;
            OnPropertiesChanged();
        }

        private void ccbCHFooterVisible3D_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            _c1Chart.FooterVisible3D = ccbCHFooterVisible3D.Checked;
            OnPropertiesChanged();
        }

        private void ccbCHLegendVisible3D_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            _c1Chart.LegendVisible3D = ccbCHLegendVisible3D.Checked;
            OnPropertiesChanged();
        }

        /// <summary>
        /// Handles selection changes in the 2D view combo, ignoring changes made by
        /// UpdateProperties.
        /// </summary>
        private void ccbCHView2D_SelectedItemChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            // SelectedItem holds a boxed ChartView2D from the enum-based item source, so the cast
            // unboxes it directly.
            _c1Chart.View2D = (ChartView2D)ccbCHView2D.SelectedItem;
            OnPropertiesChanged();
        }

        /// <summary>
        /// The 3D counterpart of the 2D view handler, writing the chart's View3D.
        /// </summary>
        private void ccbCHView3D_SelectedItemChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            _c1Chart.View3D = (ChartView3D)ccbCHView3D.SelectedItem;
            OnPropertiesChanged();
        }
        #endregion event handlers

        #endregion privates
    }
}
