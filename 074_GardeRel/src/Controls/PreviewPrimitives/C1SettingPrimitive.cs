/*
 * Edits the display options of up to four attached preview primitives: a flex grid, a true DB
 * grid, a schedule and a chart. A caller attaches them through the C1FlexGrid, C1TrueDBGrid,
 * C1Schedule and C1Chart properties. Each new assignment runs UpdateProperties, which enables a
 * primitive's editors only while it is non-null, copies its current values into them and
 * re-queries every view command. User edits flow the other way: most handlers write the editor's
 * value into the primitive, and all of them raise PropertiesChanged. The check-box, numeric and
 * combo handlers return early while UpdateLocked is true.
 */
using C1.Win.Command;
using C1.Win.FlexGrid;
using C1.Win.Schedule;
using C1.Win.TrueDBGrid;
using C1.Win.Input;
using C1.Win.Input.Validation;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GardeRel.Controls.PreviewPrimitives
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public class C1SettingPrimitive : PreviewPrimitiveUserControl
    {
        #region Fileds

        /// <summary>
        /// Each default is used twice: as the initial value of the matching show flag and in that
        /// property's DefaultValue attribute, so the designer treats an unchanged flag as default.
        /// </summary>
        private const bool c_DefShowC1FlexGridSettings  = true;
        private const bool c_DefShowC1TrueDBGridSettings = true;
        private const bool c_DefShowC1ScheduleSettings = true;
        private const bool c_DefShowC1ChartSettings = true;

        /// <summary>
        /// The attached primitives, or null when none is attached. UpdateProperties disables every
        /// editor belonging to a null primitive, and the view-command state queries disable that
        /// primitive's view buttons.
        /// </summary>
        private C1FlexGridPrimitive _c1FlexGrid;
        private C1TrueDBGridPrimitive _c1TrueDBGrid;
        private C1SchedulePrimitive _c1Schedule;
        private C1ChartPrimitive _c1Chart;

        /// <summary>
        /// The show flags start at their defaults. A setter applies a flag to the primitive's
        /// Visible only when that primitive is attached at the time of the change.
        /// </summary>
        private bool _showC1FlexGridSettings = c_DefShowC1FlexGridSettings;
        private bool _showC1TrueDBGridSettings = c_DefShowC1TrueDBGridSettings;
        private bool _showC1ScheduleSettings = c_DefShowC1ScheduleSettings;
        private bool _showC1ChartSettings = c_DefShowC1ChartSettings;


        /// <summary>
        /// Backing delegate for the PropertiesChanged event. It is invoked only through
        /// OnPropertiesChanged.
        /// </summary>
        private EventHandler _propertiesChanged;

        #endregion
        #region constructor

        public C1SettingPrimitive():base()
        {
            // The designer-built controls must exist before the localization call and the event
            // wiring below touch them.
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(C1SettingPrimitive));

            // All three flex grid view commands share one state-query handler and one click
            // handler. Each handler tells the commands apart by the enum member name stored in the
            // command's UserData. The true DB grid and schedule commands below follow the same
            // pattern with their own handler pairs.
            ccCFGViewNormal.CommandStateQuery += new CommandStateQueryEventHandler(C1FlexGridViewCommandStateQuery);
            ccCFGViewNormal.Click += new ClickEventHandler(C1FlexGridViewCommandClick);
            ccCFGViewTree.CommandStateQuery += new CommandStateQueryEventHandler(C1FlexGridViewCommandStateQuery);
            ccCFGViewTree.Click += new ClickEventHandler(C1FlexGridViewCommandClick);
            ccCFGViewSubtotals.CommandStateQuery += new CommandStateQueryEventHandler(C1FlexGridViewCommandStateQuery);
            ccCFGViewSubtotals.Click += new ClickEventHandler(C1FlexGridViewCommandClick);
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
        #endregion

        #region C1 Commands Events
        // C1FlexGrid
        private void C1FlexGridViewCommandStateQuery(object sender, CommandStateQueryEventArgs e)
        {
            // UserData holds an enum member name. For example, ccCFGViewTree carries "Tree", which
            // parses to ViewModeEnum.Tree. A name that is not a member of the enum makes
            // Enum.Parse throw an ArgumentException.
            C1FlexGridPrimitive.ViewModeEnum mode = (C1FlexGridPrimitive.ViewModeEnum)Enum.Parse(typeof(C1FlexGridPrimitive.ViewModeEnum), ((CalviNix)sender).UserData.ToString());
            e.Enabled = (_c1FlexGrid != null);
            // Only the command whose mode equals the grid's current ViewMode shows as pressed, so
            // the three buttons act as one radio group. With no grid attached, none is pressed and
            // all are disabled.
            e.Pressed = (_c1FlexGrid != null) ? (_c1FlexGrid.ViewMode == mode) : false;
        }

        private void C1FlexGridViewCommandClick(object sender, ClickEventArgs e)
        {
            C1FlexGridPrimitive.ViewModeEnum mode = (C1FlexGridPrimitive.ViewModeEnum)Enum.Parse(typeof(C1FlexGridPrimitive.ViewModeEnum), ((CalviNix)sender).UserData.ToString());
            // There is no null check here; the state query above disables these commands whenever
            // no flex grid is attached.
            _c1FlexGrid.ViewMode = mode;

            // Subscribers are notified after the primitive has already taken the new view mode.
            OnPropertiesChanged();
        }

        // C1TrueDBGrid
        private void C1TrueDBGridViewCommandStateQuery(object sender, CommandStateQueryEventArgs e)
        {
            // For example, ccCTDBGViewGroupBy carries "GroupBy", which parses to
            // DataViewEnum.GroupBy. The button is pressed only when it equals the grid's current
            // DataView.
            DataViewEnum mode = (DataViewEnum)Enum.Parse(typeof(DataViewEnum), ((CalviNix)sender).UserData.ToString());
            e.Enabled = (_c1TrueDBGrid != null);
            e.Pressed = (_c1TrueDBGrid != null) ? (_c1TrueDBGrid.DataView == mode) : false;
        }

        private void C1TrueDBGridViewCommandClick(object sender, ClickEventArgs e)
        {
            DataViewEnum mode = (DataViewEnum)Enum.Parse(typeof(DataViewEnum), ((CalviNix)sender).UserData.ToString());
            // This relies on the state query having disabled the command while _c1TrueDBGrid is
            // null.
            _c1TrueDBGrid.DataView = mode;

            OnPropertiesChanged();
        }

        // C1Schedule
        private void C1ScheduleViewCommandStateQuery(object sender, CommandStateQueryEventArgs e)
        {
            // For example, ccCSViewMonth carries "MonthView", which parses to
            // ScheduleViewEnum.MonthView. The comparison against ViewType decides which of the
            // five schedule buttons appears pressed.
            ScheduleViewEnum mode = (ScheduleViewEnum)Enum.Parse(typeof(ScheduleViewEnum), ((CalviNix)sender).UserData.ToString());
            e.Enabled = ( _c1Schedule != null);
            e.Pressed = (_c1Schedule != null) ? (_c1Schedule.ViewType == mode) : false;
        }

        private void C1ScheduleViewCommandClick(object sender, ClickEventArgs e)
        {
            ScheduleViewEnum mode = (ScheduleViewEnum)Enum.Parse(typeof(ScheduleViewEnum), ((CalviNix)sender).UserData.ToString());
            // Like the other view clicks, this depends on the command being disabled while no
            // schedule is attached.
            _c1Schedule.ViewType=mode;

            OnPropertiesChanged();
        }
        #endregion

        #region helper functions

        /// <summary>
        /// Rebuilds the split button's item list with one item per enum member. The visible text is
        /// the member name, and Tag holds the boxed value that the ItemClicked handlers cast back.
        /// </summary>
        private void FillItems(C1SplitButton btn, Type enumType)
        {
            Array values = Enum.GetValues(enumType);
            // Enum.GetNames and Enum.GetValues return members in the same order, so index i pairs
            // each name with its own value.
            string[] names = Enum.GetNames(enumType);

            // Clearing first keeps repeated loads from duplicating the items.
            btn.Items.Clear();
            for(int i = 0; i < values.Length; i++)
            {
                SplitButtonItem item = new SplitButtonItem();
                item.Text = names[i];
                item.Tag = values.GetValue(i);

                btn.Items.Add(item);
            }
        }

        /// <summary>
        /// Fills a combo box with the enum's members as plain strings, each produced by the value's
        /// ToString. For example, a member A becomes the item "A".
        /// </summary>
        private void FillItems(C1ComboBox cbx, Type enumType)
        {
            cbx.SetItemsDataSource(enumType);

            Array values = Enum.GetValues(enumType);
            // Whatever the data-source call placed in Items is cleared before the strings are
            // added.
            cbx.Items.Clear();
            for (int i = 0; i < values.Length; i++)
            {
                cbx.Items.Add(values.GetValue(i).ToString());
            }
        }

        /// <summary>
        /// Raises PropertiesChanged with this control as sender. It does nothing when no subscriber
        /// is attached.
        /// </summary>
        protected virtual void OnPropertiesChanged()
        {
            if (_propertiesChanged != null)
            {
                _propertiesChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region overrides

        /// <summary>
        /// Item lists are built after the base load and before UpdateProperties. This ordering lets
        /// the split-button text set there match an item that already exists.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            FillItems(csbSelectionMode, typeof(SelectionModeEnum));
            FillItems(csbFocusRect, typeof(FocusRectEnum));

            FillItems(ccbCHView2D, typeof(ChartView2D));
            FillItems(ccbCHView3D, typeof(ChartView3D));

            // This pulls the current values of any primitives assigned before the control loaded.
            UpdateProperties();
        }
        #endregion

        #region properties

        /// <summary>
        /// Shows or hides the attached flex grid primitive itself. Setting the current value again
        /// returns at once.
        /// </summary>
        [DefaultValue(c_DefShowC1FlexGridSettings)]
        public bool ShowC1FlexGridSettings
        {
            get { return _showC1FlexGridSettings; }
            set
            {
                // The early return skips touching Visible when the value is unchanged.
                if (_showC1FlexGridSettings == value) return;
                _showC1FlexGridSettings = value;
                if (_c1FlexGrid != null)
                    _c1FlexGrid.Visible =  _showC1FlexGridSettings;
            }
        }

        /// <summary>
        /// Same pattern as ShowC1FlexGridSettings, applied to the attached true DB grid primitive.
        /// </summary>
        [DefaultValue(c_DefShowC1TrueDBGridSettings)]
        public bool ShowC1TrueDBGridSettings
        {
            get { return _showC1TrueDBGridSettings; }
            set
            {
                if (_showC1TrueDBGridSettings == value) return;
                _showC1TrueDBGridSettings = value;
                if (_c1TrueDBGrid != null)
                    _c1TrueDBGrid.Visible =  _showC1TrueDBGridSettings;
            }
        }

        /// <summary>
        /// Same pattern, applied to the attached schedule primitive.
        /// </summary>
        [DefaultValue(c_DefShowC1ScheduleSettings)]
        public bool ShowC1ScheduleSettings
        {
            get { return _showC1ScheduleSettings; }
            set
            {
                if (_showC1ScheduleSettings == value) return;
                _showC1ScheduleSettings = value;
                if (_c1Schedule != null)
                    _c1Schedule.Visible = _showC1ScheduleSettings;
            }
        }

        /// <summary>
        /// Same pattern, applied to the attached chart primitive.
        /// </summary>
        [DefaultValue(c_DefShowC1ChartSettings)]
        public bool ShowC1ChartSettings
        {
            get { return _showC1ChartSettings; }
            set
            {
                if (_showC1ChartSettings == value) return;
                _showC1ChartSettings = value;
                if (_c1Chart != null)
                    _c1Chart.Visible = _showC1ChartSettings;
            }
        }

        /// <summary>
        /// The attached flex grid primitive. It is hidden from the property grid and never
        /// serialized by the designer, so it is set only at run time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public C1FlexGridPrimitive C1FlexGrid
        {
            get { return _c1FlexGrid; }
            set
            {
                // Reassigning the same instance does not trigger a refresh. Assigning null
                // disables every flex grid editor through UpdateProperties.
                if (_c1FlexGrid == value) return;
                _c1FlexGrid = value;
                // UpdateProperties re-reads all four primitives, not only the one just assigned.
                UpdateProperties();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public C1TrueDBGridPrimitive C1TrueDBGrid
        {
            get { return _c1TrueDBGrid; }
            set
            {
                // Same guard-and-refresh rule as the C1FlexGrid setter.
                if (_c1TrueDBGrid == value) return;
                _c1TrueDBGrid = value;
                UpdateProperties();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public C1SchedulePrimitive C1Schedule
        {
            get { return _c1Schedule; }
            set
            {
                // Same guard-and-refresh rule as the C1FlexGrid setter.
                if (_c1Schedule == value) return;
                _c1Schedule = value;
                UpdateProperties();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public C1ChartPrimitive C1Chart
        {
            get { return _c1Chart; }
            set
            {
                // Same guard-and-refresh rule as the C1FlexGrid setter.
                if (_c1Chart == value) return;
                _c1Chart = value;
                UpdateProperties();
            }
        }
        #endregion

        #region public functions
        
        /// <summary>
        /// After the base class applies the theme, the new theme is passed on to each toolbar,
        /// label, split button, numeric editor, check box and combo box in turn.
        /// </summary>
        public override void ApplyTheme(C1.Win.Themes.C1Theme theme)
        {
            base.ApplyTheme(theme);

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

            ctbC1TrueDBGridView.ThemeChanged(theme);
            ccbCTDBGShowCaption.ThemeChanged(theme);

            ctbC1ScheduleView.ThemeChanged(theme);
            ccbCSOffice2003WeekView.ThemeChanged(theme);
            ccbCSShowWeekTabs.ThemeChanged(theme);
            ccbCSEnableGrouping.ThemeChanged(theme);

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
        }

        /// <summary>
        /// Copies state from the attached primitives into the editors. For each primitive, the
        /// editors are enabled only when it is non-null, and their values are set only in that
        /// case. A detached primitive leaves its editors disabled, still showing their last values.
        /// </summary>
        public void UpdateProperties()
        {
            // The change handlers in this class return early while UpdateLocked is true, and every
            // editor write below sits between BeginUpdate and EndUpdate.
            BeginUpdate();
            // The four fields are read once into locals, and each section works only from its
            // local.
            C1FlexGridPrimitive grid = _c1FlexGrid;
            C1TrueDBGridPrimitive trueDBGrid = _c1TrueDBGrid;
            C1SchedulePrimitive schedule = _c1Schedule;
            C1ChartPrimitive chart = _c1Chart;

            // C1FlexGrid
            cneFixedColCount.Enabled = (grid != null);
            cneFixedRowCount.Enabled = (grid != null);
            csbSelectionMode.Enabled = (grid != null);
            csbFocusRect.Enabled = (grid != null);
            ccbShowCursor.Enabled = (grid != null);

            if(grid != null)
            {
                // The enum's ToString gives the member name, which is the same text FillItems used
                // for the split-button items.
                csbSelectionMode.Text = grid.SelectionMode.ToString();
                csbFocusRect.Text = grid.FocusRect.ToString();

                // The frozen counts are written into the numeric editors before their allowed
                // ranges are rebuilt.
                cneFixedColCount.Value = grid.FrozenColCount;
                cneFixedColCount.PostValidation.Intervals.Clear();
                // The allowed range runs from 0 to the grid's column count, with both ends
                // included. For example, a grid with 5 columns accepts 0 to 5 frozen columns. The
                // interval list is cleared first so that ranges from an earlier grid do not pile
                // up.
                cneFixedColCount.PostValidation.Intervals.Add(new ValueInterval(0, grid.Grid.Cols.Count, true, true));

                cneFixedRowCount.Value = grid.FrozenRowCount;
                cneFixedRowCount.PostValidation.Intervals.Clear();
                // The row limit works the same way: a grid with 20 rows accepts 0 to 20 frozen
                // rows.
                cneFixedRowCount.PostValidation.Intervals.Add(new ValueInterval(0, grid.Grid.Rows.Count, true, true));

                ccbShowCursor.Checked = grid.ShowCursor;
            }

            // C1TrueDBGrid
            ccbCTDBGShowCaption.Enabled = (trueDBGrid != null);
            ccbCTDBGShowFilterBar.Enabled = (trueDBGrid != null);
            ccbCTDBGAlternatingRows.Enabled = (trueDBGrid != null);

            if(trueDBGrid != null)
            {
                ccCTDBGViewNormal.Pressed = (trueDBGrid.DataView == DataViewEnum.Normal);
                ccbCTDBGShowCaption.Checked = trueDBGrid.ShowCaption;
                ccbCTDBGShowFilterBar.Checked = trueDBGrid.ShowFilterBar;
                ccbCTDBGAlternatingRows.Checked = trueDBGrid.AlternatingRows;
            }

            // C1Schedule

            ccbCSEnableGrouping.Enabled = (schedule != null);
            ccbCSOffice2003WeekView.Enabled = (schedule != null);
            ccbCSShowWeekTabs.Enabled = (schedule != null);
            if(schedule != null)
            {
                // Each schedule check box mirrors one boolean of the attached schedule.
                ccbCSEnableGrouping.Checked = schedule.EnableGrouping;
                ccbCSOffice2003WeekView.Checked = schedule.Office2003WeekView;
                ccbCSShowWeekTabs.Checked = schedule.ShowWeekTabs;
            }

            // C1chart
            ccbCHVertical.Enabled = (chart!= null);
            lblCHView2D.Enabled = (chart != null);
            ccbCHView2D.Enabled = (chart != null);
            ccbCHHeaderVisible2D.Enabled = (chart != null);
            ccbCHFooterVisible2D.Enabled = (chart != null);
            ccbCHLegendVisible2D.Enabled = (chart != null);
            ccbCHGridMinorVisible2D.Enabled = (chart != null);
            lblCHView3D.Enabled = (chart != null);
            ccbCHView3D.Enabled = (chart != null);
            ccbCHHeaderVisible3D.Enabled = (chart != null);
            ccbCHFooterVisible3D.Enabled = (chart != null);
            if (chart != null)
            {
                // The side-by-side check box reflects the chart's SideBySide value. The other
                // boxes mirror the header, footer, legend and minor-grid flags of the 2D and 3D
                // charts.
                ccbCHVertical.Checked = chart.SideBySide;
                ccbCHHeaderVisible2D.Checked = chart.HeaderVisible2D;
                ccbCHFooterVisible2D.Checked = chart.FooterVisible2D;
                ccbCHLegendVisible2D.Checked = chart.LegendVisible2D;
                ccbCHGridMinorVisible2D.Checked = chart.MinorGridVisible2D;
                ccbCHHeaderVisible3D.Checked = chart.HeaderVisible3D;
                ccbCHFooterVisible3D.Checked = chart.FooterVisible3D;
            }

            // Re-running each command's state query recomputes Enabled and Pressed for every view
            // button from the primitives now attached.
            foreach(CalviNix cmd in cchMain.Commands)
                cmd.StateQuery();

            EndUpdate();
        }
        #endregion

        #region public event

        /// <summary>
        /// The event uses explicit accessors over the private delegate. Subscribers are called
        /// after each user edit has been applied.
        /// </summary>
        public event EventHandler PropertiesChanged
        {
            add { _propertiesChanged += value; }
            remove { _propertiesChanged -= value; }
        }

        #endregion

        #region events GaldaZo
        /// <summary>
        /// Ignored during UpdateProperties. Otherwise the grid's FrozenColCount is set from the
        /// editor's value.
        /// </summary>
        private void cneFixedColCount_ValueChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // Value is a boxed decimal, so it must be unboxed to decimal before it is converted to
            // int. The conversion truncates, so 3.0 becomes 3. Casting the boxed value straight to
            // int would throw an InvalidCastException.
            _c1FlexGrid.FrozenColCount = (int)(decimal)cneFixedColCount.Value;
            OnPropertiesChanged();
        }

        private void cneFixedRowCount_ValueChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // Same unboxing path as the column count, writing FrozenRowCount instead.
            _c1FlexGrid.FrozenRowCount = (int)(decimal)cneFixedRowCount.Value;
            OnPropertiesChanged();
        }

        private void CsbSelectionMode_ItemClicked(object sender, ItemClickedEventArgs e)
        {
            ((C1SplitButton)sender).Text = e.ClickedItem.Text;
            // Tag holds the boxed SelectionModeEnum value that FillItems stored, so the cast
            // recovers the exact member. The button text was already set to the item's name on the
            // line above.
            _c1FlexGrid.SelectionMode = (SelectionModeEnum)e.ClickedItem.Tag;
            OnPropertiesChanged();
        }

        private void CsbFocusRect_ItemClicked(object sender, ItemClickedEventArgs e)
        {
            ((C1SplitButton)sender).Text = e.ClickedItem.Text;
            // Same as the selection-mode handler, using the FocusRectEnum value stored by
            // FillItems.
            _c1FlexGrid.FocusRect = (FocusRectEnum)e.ClickedItem.Tag;
            OnPropertiesChanged();
        }

        private void ccbShowCursor_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // Writes the check state into the grid's ShowCursor, except while UpdateLocked is set.
            _c1FlexGrid.ShowCursor = ccbShowCursor.Checked;
            OnPropertiesChanged();
        }

        private void ccbCTDBGShowCaption_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // Writes the check state into the attached true DB grid's ShowCaption.
            _c1TrueDBGrid.ShowCaption = ccbCTDBGShowCaption.Checked;
            OnPropertiesChanged();
        }

        private void ccbCTDBGShowFilterBar_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            _c1TrueDBGrid.ShowFilterBar = ccbCTDBGShowFilterBar.Checked;
            OnPropertiesChanged();
        }

        private void cbAlternatingRows_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // This handler's name differs from its check box's name; the designer wiring links
            // ccbCTDBGAlternatingRows to it.
            _c1TrueDBGrid.AlternatingRows = ccbCTDBGAlternatingRows.Checked;
            OnPropertiesChanged();
        }



        private void ccbCSEnableGrouping_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // Writes the check state into the schedule's EnableGrouping, except while UpdateLocked
            // is set.
            _c1Schedule.EnableGrouping = ccbCSEnableGrouping.Checked;
            OnPropertiesChanged();
        }
        private void ccbCSOffice2003WeekView_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            _c1Schedule.Office2003WeekView = ccbCSOffice2003WeekView.Checked;
            OnPropertiesChanged();
        }
        private void ccbCSShowWeekTabs_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            _c1Schedule.ShowWeekTabs = ccbCSShowWeekTabs.Checked;
            OnPropertiesChanged();
        }
        #endregion

        #region events chart

        private void ccbCHVertical_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // The check box labelled as side-by-side drives the chart's SideBySide property.
            _c1Chart.SideBySide = ccbCHVertical.Checked;
            OnPropertiesChanged();
        }

        private void ccbCHHeaderVisible2D_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // Each 2D and 3D chart check box writes only its own chart flag, then notifies
            // subscribers.
            _c1Chart.HeaderVisible2D = ccbCHHeaderVisible2D.Checked;
            OnPropertiesChanged();
        }

        private void ccbCHFooterVisible2D_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            _c1Chart.FooterVisible2D = ccbCHFooterVisible2D.Checked;
            OnPropertiesChanged();
        }

        private void ccbCHLegendVisible2D_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            _c1Chart.LegendVisible2D = ccbCHLegendVisible2D.Checked;
            OnPropertiesChanged();
        }

        private void ccbCHGridMinorVisible2D_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            _c1Chart.MinorGridVisible2D = ccbCHGridMinorVisible2D.Checked;
            OnPropertiesChanged();
        }

        private void ccbCHHeaderVisible3D_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            _c1Chart.HeaderVisible3D = ccbCHHeaderVisible3D.Checked;
            OnPropertiesChanged();
        }

        private void ccbCHFooterVisible3D_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            _c1Chart.FooterVisible3D = ccbCHFooterVisible3D.Checked;
            OnPropertiesChanged();
        }

        /// <summary>
        /// Only notifies subscribers of PropertiesChanged; this handler writes no chart property.
        /// It is skipped during UpdateProperties.
        /// </summary>
        private void ccbCHView2D_SelectedItemChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            OnPropertiesChanged();
        }

        /// <summary>
        /// Same as the 2D combo handler: it notifies subscribers and writes nothing to the chart.
        /// </summary>
        private void ccbCHView3D_SelectedItemChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            OnPropertiesChanged();
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        [C1.Win.Localization.EndUserLocalizeOptionsAttribute(true)]
        private C1.Win.Command.C1ToolBar ctbC1FlexGrid;
        /// <summary>
        /// Holds every view command. The three toolbars draw their buttons from it through their
        /// command links, and UpdateProperties iterates it to refresh command states.
        /// </summary>
        private C1.Win.Command.CalviNixHolder cchMain;
        /// <summary>
        /// Supplies the view-command icons. Each command selects its icon by ImageIndex.
        /// </summary>
        private System.Windows.Forms.ImageList ilMain;
        private C1.Win.Command.CalviNix ccCTDBGViewNormal;
        private C1.Win.Command.CalviNix ccCTDBGViewInverted;
        private C1.Win.Command.CalviNix ccCTDBGViewForm;
        private C1.Win.Command.CalviNix ccCTDBGViewGroupBy;
        private C1.Win.Command.CalviNix ccCTDBGViewMultipleLines;
        private C1.Win.Command.CalviNix ccCTDBGViewHierarchical;
        /// <summary>
        /// The flex grid view commands. Each one's UserData must name a ViewModeEnum member for the
        /// shared handlers to parse.
        /// </summary>
        private C1.Win.Command.CalviNix ccCFGViewNormal;
        private C1.Win.Command.CalviNix ccCFGViewTree;
        private C1.Win.Command.CalviNix ccCFGViewSubtotals;
        /// <summary>
        /// Links place commands on a toolbar, and their SortOrder fixes the button order.
        /// </summary>
        private C1.Win.Command.CalviNixLink calviNixLink1;
        private C1.Win.Command.CalviNixLink calviNixLink2;
        private C1.Win.Command.CalviNixLink calviNixLink3;
        private C1.Win.Input.C1SplitButton csbSelectionMode;
        private C1.Win.Input.C1Label c1Label2;
        private C1.Win.Input.C1NumericEdit cneFixedRowCount;
        private C1.Win.Input.C1NumericEdit cneFixedColCount;
        private C1.Win.Input.C1Label c1Label1;
        private C1.Win.Input.C1Label c1Label3;
        private C1.Win.Input.C1Label c1Label4;
        private C1.Win.Input.C1SplitButton csbFocusRect;
        private C1.Win.Input.C1CheckBox ccbShowCursor;
        [C1.Win.Localization.EndUserLocalizeOptionsAttribute(true)]
        private C1.Win.Command.C1ToolBar ctbC1TrueDBGridView;
        private System.Windows.Forms.Panel panel2;
        private C1.Win.Input.C1CheckBox ccbCTDBGShowCaption;
        private C1.Win.Command.CalviNixLink calviNixLink4;
        private C1.Win.Command.CalviNixLink calviNixLink5;
        private C1.Win.Command.CalviNixLink calviNixLink6;
        private C1.Win.Command.CalviNixLink calviNixLink7;
        private C1.Win.Command.CalviNixLink calviNixLink8;
        private C1.Win.Command.CalviNixLink calviNixLink9;
        private System.Windows.Forms.Panel panel3;
        [C1.Win.Localization.EndUserLocalizeOptionsAttribute(true)]
        private C1.Win.Command.C1ToolBar ctbC1ScheduleView;
        /// <summary>
        /// The schedule view commands. Each one's UserData must name a ScheduleViewEnum member.
        /// </summary>
        private C1.Win.Command.CalviNix ccCSViewDay;
        private C1.Win.Command.CalviNix ccCSViewWorkWeek;
        private C1.Win.Command.CalviNix ccCSViewWeek;
        private C1.Win.Command.CalviNix ccCSViewMonth;
        private C1.Win.Command.CalviNix ccCSViewTimeLine;
        private C1.Win.Input.C1CheckBox ccbCSOffice2003WeekView;
        private C1.Win.Input.C1CheckBox ccbCSEnableGrouping;
        private C1.Win.Command.CalviNixLink calviNixLink10;
        private C1.Win.Command.CalviNixLink calviNixLink11;
        private C1.Win.Command.CalviNixLink calviNixLink12;
        private C1.Win.Command.CalviNixLink calviNixLink13;
        private C1.Win.Command.CalviNixLink calviNixLink14;
        private C1.Win.Input.C1CheckBox ccbCTDBGShowFilterBar;
        private C1.Win.Input.C1CheckBox ccbCTDBGAlternatingRows;
        private C1.Win.Input.C1CheckBox ccbCHVertical;
        private C1.Win.Input.C1Label lblCHView2D;
        private C1.Win.Input.C1ComboBox ccbCHView2D;
        private C1.Win.Input.C1CheckBox ccbCHLegendVisible2D;
        private C1.Win.Input.C1CheckBox ccbCHFooterVisible2D;
        private C1.Win.Input.C1CheckBox ccbCHHeaderVisible2D;
        private C1.Win.Input.C1CheckBox ccbCHFooterVisible3D;
        private C1.Win.Input.C1CheckBox ccbCHHeaderVisible3D;
        private C1.Win.Input.C1Label lblCHView3D;
        private C1.Win.Input.C1ComboBox ccbCHView3D;
        private C1.Win.Input.C1CheckBox ccbCHGridMinorVisible2D;
        private C1.Win.Input.C1CheckBox ccbCSShowWeekTabs;
        private System.Windows.Forms.Panel panelChart;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;

        /// <summary>
        /// Disposes the designer container, including the image list registered with it, before the
        /// base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls, command links and layout panels, and wires each editor's
        /// change event to its handler. The constructor must call it before wiring the view
        /// commands.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1SettingPrimitive));
            this.ctbC1FlexGrid = new C1.Win.Command.C1ToolBar();
            this.cchMain = new C1.Win.Command.CalviNixHolder();
            this.ccCTDBGViewNormal = new C1.Win.Command.CalviNix();
            this.ccCTDBGViewInverted = new C1.Win.Command.CalviNix();
            this.ccCTDBGViewForm = new C1.Win.Command.CalviNix();
            this.ccCTDBGViewGroupBy = new C1.Win.Command.CalviNix();
            this.ccCTDBGViewMultipleLines = new C1.Win.Command.CalviNix();
            this.ccCTDBGViewHierarchical = new C1.Win.Command.CalviNix();
            this.ccCFGViewNormal = new C1.Win.Command.CalviNix();
            this.ccCFGViewTree = new C1.Win.Command.CalviNix();
            this.ccCFGViewSubtotals = new C1.Win.Command.CalviNix();
            this.ccCSViewDay = new C1.Win.Command.CalviNix();
            this.ccCSViewWorkWeek = new C1.Win.Command.CalviNix();
            this.ccCSViewWeek = new C1.Win.Command.CalviNix();
            this.ccCSViewMonth = new C1.Win.Command.CalviNix();
            this.ccCSViewTimeLine = new C1.Win.Command.CalviNix();
            this.ilMain = new System.Windows.Forms.ImageList(this.components);
            this.calviNixLink1 = new C1.Win.Command.CalviNixLink();
            this.calviNixLink2 = new C1.Win.Command.CalviNixLink();
            this.calviNixLink3 = new C1.Win.Command.CalviNixLink();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.csbFocusRect = new C1.Win.Input.C1SplitButton();
            this.ccbShowCursor = new C1.Win.Input.C1CheckBox();
            this.csbSelectionMode = new C1.Win.Input.C1SplitButton();
            this.c1Label1 = new C1.Win.Input.C1Label();
            this.cneFixedRowCount = new C1.Win.Input.C1NumericEdit();
            this.c1Label4 = new C1.Win.Input.C1Label();
            this.cneFixedColCount = new C1.Win.Input.C1NumericEdit();
            this.c1Label2 = new C1.Win.Input.C1Label();
            this.c1Label3 = new C1.Win.Input.C1Label();
            this.ctbC1TrueDBGridView = new C1.Win.Command.C1ToolBar();
            this.calviNixLink4 = new C1.Win.Command.CalviNixLink();
            this.calviNixLink5 = new C1.Win.Command.CalviNixLink();
            this.calviNixLink6 = new C1.Win.Command.CalviNixLink();
            this.calviNixLink7 = new C1.Win.Command.CalviNixLink();
            this.calviNixLink8 = new C1.Win.Command.CalviNixLink();
            this.calviNixLink9 = new C1.Win.Command.CalviNixLink();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ccbCTDBGAlternatingRows = new C1.Win.Input.C1CheckBox();
            this.ccbCTDBGShowFilterBar = new C1.Win.Input.C1CheckBox();
            this.ccbCTDBGShowCaption = new C1.Win.Input.C1CheckBox();
            this.ctbC1ScheduleView = new C1.Win.Command.C1ToolBar();
            this.calviNixLink10 = new C1.Win.Command.CalviNixLink();
            this.calviNixLink11 = new C1.Win.Command.CalviNixLink();
            this.calviNixLink12 = new C1.Win.Command.CalviNixLink();
            this.calviNixLink13 = new C1.Win.Command.CalviNixLink();
            this.calviNixLink14 = new C1.Win.Command.CalviNixLink();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panelChart = new System.Windows.Forms.Panel();
            this.ccbCSShowWeekTabs = new C1.Win.Input.C1CheckBox();
            this.ccbCSOffice2003WeekView = new C1.Win.Input.C1CheckBox();
            this.ccbCSEnableGrouping = new C1.Win.Input.C1CheckBox();
            this.ccbCHVertical = new C1.Win.Input.C1CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.lblCHView3D = new C1.Win.Input.C1Label();
            this.ccbCHFooterVisible3D = new C1.Win.Input.C1CheckBox();
            this.ccbCHView3D = new C1.Win.Input.C1ComboBox();
            this.ccbCHHeaderVisible3D = new C1.Win.Input.C1CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.ccbCHGridMinorVisible2D = new C1.Win.Input.C1CheckBox();
            this.lblCHView2D = new C1.Win.Input.C1Label();
            this.ccbCHFooterVisible2D = new C1.Win.Input.C1CheckBox();
            this.ccbCHLegendVisible2D = new C1.Win.Input.C1CheckBox();
            this.ccbCHView2D = new C1.Win.Input.C1ComboBox();
            this.ccbCHHeaderVisible2D = new C1.Win.Input.C1CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.cchMain)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelChart.SuspendLayout();
            this.panel3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctbC1FlexGrid
            // 
            this.ctbC1FlexGrid.AccessibleName = "Tool Bar";
            this.ctbC1FlexGrid.AutoSize = false;
            this.ctbC1FlexGrid.ButtonLookVert = C1.Win.Command.ButtonLookFlags.TextAndImage;
            this.ctbC1FlexGrid.CommandHolder = this.cchMain;
            this.ctbC1FlexGrid.CommandLinks.AddRange(new C1.Win.Command.CalviNixLink[] {
            this.calviNixLink1,
            this.calviNixLink2,
            this.calviNixLink3});
            this.ctbC1FlexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctbC1FlexGrid.Horizontal = false;
            this.ctbC1FlexGrid.Location = new System.Drawing.Point(0, 0);
            this.ctbC1FlexGrid.Movable = false;
            this.ctbC1FlexGrid.Name = "ctbC1FlexGrid";
            this.ctbC1FlexGrid.Size = new System.Drawing.Size(240, 296);
            this.ctbC1FlexGrid.Text = "C1FlexGrid";
            // 
            // cchMain
            // 
            this.cchMain.Commands.Add(this.ccCTDBGViewNormal);
            this.cchMain.Commands.Add(this.ccCTDBGViewInverted);
            this.cchMain.Commands.Add(this.ccCTDBGViewForm);
            this.cchMain.Commands.Add(this.ccCTDBGViewGroupBy);
            this.cchMain.Commands.Add(this.ccCTDBGViewMultipleLines);
            this.cchMain.Commands.Add(this.ccCTDBGViewHierarchical);
            this.cchMain.Commands.Add(this.ccCFGViewNormal);
            this.cchMain.Commands.Add(this.ccCFGViewTree);
            this.cchMain.Commands.Add(this.ccCFGViewSubtotals);
            this.cchMain.Commands.Add(this.ccCSViewDay);
            this.cchMain.Commands.Add(this.ccCSViewWorkWeek);
            this.cchMain.Commands.Add(this.ccCSViewWeek);
            this.cchMain.Commands.Add(this.ccCSViewMonth);
            this.cchMain.Commands.Add(this.ccCSViewTimeLine);
            this.cchMain.ImageList = this.ilMain;
            this.cchMain.Owner = this;
            // 
            // ccCTDBGViewNormal
            // 
            this.ccCTDBGViewNormal.ImageIndex = 5;
            this.ccCTDBGViewNormal.Name = "ccCTDBGViewNormal";
            this.ccCTDBGViewNormal.ShortcutText = "";
            this.ccCTDBGViewNormal.Text = "Normal View";
            this.ccCTDBGViewNormal.UserData = "Normal";
            // 
            // ccCTDBGViewInverted
            // 
            this.ccCTDBGViewInverted.ImageIndex = 6;
            this.ccCTDBGViewInverted.Name = "ccCTDBGViewInverted";
            this.ccCTDBGViewInverted.ShortcutText = "";
            this.ccCTDBGViewInverted.Text = "Inverted View";
            this.ccCTDBGViewInverted.UserData = "Inverted";
            // 
            // ccCTDBGViewForm
            // 
            this.ccCTDBGViewForm.ImageIndex = 7;
            this.ccCTDBGViewForm.Name = "ccCTDBGViewForm";
            this.ccCTDBGViewForm.ShortcutText = "";
            this.ccCTDBGViewForm.Text = "Form  View";
            this.ccCTDBGViewForm.UserData = "Form";
            // 
            // ccCTDBGViewGroupBy
            // 
            this.ccCTDBGViewGroupBy.ImageIndex = 8;
            this.ccCTDBGViewGroupBy.Name = "ccCTDBGViewGroupBy";
            this.ccCTDBGViewGroupBy.ShortcutText = "";
            this.ccCTDBGViewGroupBy.Text = "Grouped View";
            this.ccCTDBGViewGroupBy.UserData = "GroupBy";
            // 
            // ccCTDBGViewMultipleLines
            // 
            this.ccCTDBGViewMultipleLines.ImageIndex = 9;
            this.ccCTDBGViewMultipleLines.Name = "ccCTDBGViewMultipleLines";
            this.ccCTDBGViewMultipleLines.ShortcutText = "";
            this.ccCTDBGViewMultipleLines.Text = "Multiple Lines View";
            this.ccCTDBGViewMultipleLines.UserData = "MultipleLines";
            // 
            // ccCTDBGViewHierarchical
            // 
            this.ccCTDBGViewHierarchical.ImageIndex = 10;
            this.ccCTDBGViewHierarchical.Name = "ccCTDBGViewHierarchical";
            this.ccCTDBGViewHierarchical.ShortcutText = "";
            this.ccCTDBGViewHierarchical.Text = "Hierarchical View";
            this.ccCTDBGViewHierarchical.UserData = "Hierarchical";
            // 
            // ccCFGViewNormal
            // 
            this.ccCFGViewNormal.ImageIndex = 0;
            this.ccCFGViewNormal.Name = "ccCFGViewNormal";
            this.ccCFGViewNormal.ShortcutText = "";
            this.ccCFGViewNormal.Text = "Normal View";
            this.ccCFGViewNormal.UserData = "Normal";
            // 
            // ccCFGViewTree
            // 
            this.ccCFGViewTree.ImageIndex = 3;
            this.ccCFGViewTree.Name = "ccCFGViewTree";
            this.ccCFGViewTree.ShortcutText = "";
            this.ccCFGViewTree.Text = "Tree View";
            this.ccCFGViewTree.UserData = "Tree";
            // 
            // ccCFGViewSubtotals
            // 
            this.ccCFGViewSubtotals.ImageIndex = 4;
            this.ccCFGViewSubtotals.Name = "ccCFGViewSubtotals";
            this.ccCFGViewSubtotals.ShortcutText = "";
            this.ccCFGViewSubtotals.Text = "Subtotal Styles";
            this.ccCFGViewSubtotals.UserData = "Subtotals";
            // 
            // ccCSViewDay
            // 
            this.ccCSViewDay.ImageIndex = 11;
            this.ccCSViewDay.Name = "ccCSViewDay";
            this.ccCSViewDay.ShortcutText = "";
            this.ccCSViewDay.Text = "Day View";
            this.ccCSViewDay.UserData = "DayView";
            // 
            // ccCSViewWorkWeek
            // 
            this.ccCSViewWorkWeek.ImageIndex = 12;
            this.ccCSViewWorkWeek.Name = "ccCSViewWorkWeek";
            this.ccCSViewWorkWeek.ShortcutText = "";
            this.ccCSViewWorkWeek.Text = "Work Week View";
            this.ccCSViewWorkWeek.UserData = "WorkWeekView";
            // 
            // ccCSViewWeek
            // 
            this.ccCSViewWeek.ImageIndex = 13;
            this.ccCSViewWeek.Name = "ccCSViewWeek";
            this.ccCSViewWeek.ShortcutText = "";
            this.ccCSViewWeek.Text = "Week View";
            this.ccCSViewWeek.UserData = "WeekView";
            // 
            // ccCSViewMonth
            // 
            this.ccCSViewMonth.ImageIndex = 14;
            this.ccCSViewMonth.Name = "ccCSViewMonth";
            this.ccCSViewMonth.ShortcutText = "";
            this.ccCSViewMonth.Text = "Month View";
            this.ccCSViewMonth.UserData = "MonthView";
            // 
            // ccCSViewTimeLine
            // 
            this.ccCSViewTimeLine.ImageIndex = 15;
            this.ccCSViewTimeLine.Name = "ccCSViewTimeLine";
            this.ccCSViewTimeLine.ShortcutText = "";
            this.ccCSViewTimeLine.Text = "Time Line View";
            this.ccCSViewTimeLine.UserData = "TimeLineView";
            // 
            // ilMain
            // 
            this.ilMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMain.ImageStream")));
            this.ilMain.TransparentColor = System.Drawing.Color.Transparent;
            this.ilMain.Images.SetKeyName(0, "Small.png");
            this.ilMain.Images.SetKeyName(1, "C1TrueDBGridSmall.png");
            this.ilMain.Images.SetKeyName(2, "C1ScheduleSmall.png");
            this.ilMain.Images.SetKeyName(3, "tree.png");
            this.ilMain.Images.SetKeyName(4, "OutlineSubtotals.png");
            this.ilMain.Images.SetKeyName(5, "Normal.png");
            this.ilMain.Images.SetKeyName(6, "Inverted.png");
            this.ilMain.Images.SetKeyName(7, "FormView.png");
            this.ilMain.Images.SetKeyName(8, "GroupBy.png");
            this.ilMain.Images.SetKeyName(9, "Multiline.png");
            this.ilMain.Images.SetKeyName(10, "Hierarchical.png");
            this.ilMain.Images.SetKeyName(11, "DailyView.png");
            this.ilMain.Images.SetKeyName(12, "WorkWeek.png");
            this.ilMain.Images.SetKeyName(13, "WeeklyView.png");
            this.ilMain.Images.SetKeyName(14, "MonthlyView.png");
            this.ilMain.Images.SetKeyName(15, "TimeScaleMenu.png");
            this.ilMain.Images.SetKeyName(16, "Small.png");
            // 
            // calviNixLink1
            // 
            this.calviNixLink1.Command = this.ccCFGViewNormal;
            // 
            // calviNixLink2
            // 
            this.calviNixLink2.Command = this.ccCFGViewTree;
            this.calviNixLink2.SortOrder = 1;
            // 
            // calviNixLink3
            // 
            this.calviNixLink3.Command = this.ccCFGViewSubtotals;
            this.calviNixLink3.SortOrder = 2;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.csbFocusRect, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.ccbShowCursor, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.csbSelectionMode, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.c1Label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cneFixedRowCount, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.c1Label4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.cneFixedColCount, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.c1Label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.c1Label3, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 360);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(240, 120);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // csbFocusRect
            // 
            this.csbFocusRect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.csbFocusRect.Location = new System.Drawing.Point(94, 94);
            this.csbFocusRect.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.csbFocusRect.Name = "csbFocusRect";
            this.csbFocusRect.Size = new System.Drawing.Size(141, 23);
            this.csbFocusRect.TabIndex = 6;
            this.csbFocusRect.Text = "c1SplitButton1";
            this.csbFocusRect.ItemClicked += new System.EventHandler<C1.Win.Input.ItemClickedEventArgs>(this.CsbFocusRect_ItemClicked);
            // 
            // ccbShowCursor
            // 
            this.ccbShowCursor.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.ccbShowCursor, 2);
            this.ccbShowCursor.Dock = System.Windows.Forms.DockStyle.Top;
            this.ccbShowCursor.Location = new System.Drawing.Point(5, 127);
            this.ccbShowCursor.Margin = new System.Windows.Forms.Padding(5);
            this.ccbShowCursor.Name = "ccbShowCursor";
            this.ccbShowCursor.Size = new System.Drawing.Size(230, 17);
            this.ccbShowCursor.TabIndex = 8;
            this.ccbShowCursor.Text = "Show cursor";
            this.ccbShowCursor.Value = null;
            this.ccbShowCursor.CheckedChanged += new System.EventHandler(this.ccbShowCursor_CheckedChanged);
            // 
            // csbSelectionMode
            // 
            this.csbSelectionMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.csbSelectionMode.Location = new System.Drawing.Point(94, 61);
            this.csbSelectionMode.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.csbSelectionMode.Name = "csbSelectionMode";
            this.csbSelectionMode.Size = new System.Drawing.Size(141, 23);
            this.csbSelectionMode.TabIndex = 4;
            this.csbSelectionMode.Text = "c1SplitButton1";
            this.csbSelectionMode.ItemClicked += new System.EventHandler<C1.Win.Input.ItemClickedEventArgs>(this.CsbSelectionMode_ItemClicked);
            // 
            // c1Label1
            // 
            this.c1Label1.AutoSize = true;
            this.c1Label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1Label1.Location = new System.Drawing.Point(5, 0);
            this.c1Label1.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.c1Label1.Name = "c1Label1";
            this.c1Label1.Size = new System.Drawing.Size(81, 28);
            this.c1Label1.TabIndex = 0;
            this.c1Label1.Tag = null;
            this.c1Label1.Text = "Fixed columns:";
            this.c1Label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cneFixedRowCount
            // 
            this.cneFixedRowCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cneFixedRowCount.Location = new System.Drawing.Point(94, 33);
            this.cneFixedRowCount.MinimumSize = new System.Drawing.Size(10, 5);
            this.cneFixedRowCount.Margin = new System.Windows.Forms.Padding(5);
            this.cneFixedRowCount.Name = "cneFixedRowCount";
            this.cneFixedRowCount.Size = new System.Drawing.Size(159, 18);
            this.cneFixedRowCount.TabIndex = 2;
            this.cneFixedRowCount.Tag = null;
            this.cneFixedRowCount.ValueChanged += new System.EventHandler(this.cneFixedRowCount_ValueChanged);
            // 
            // c1Label4
            // 
            this.c1Label4.AutoSize = true;
            this.c1Label4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1Label4.Location = new System.Drawing.Point(5, 89);
            this.c1Label4.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.c1Label4.Name = "c1Label4";
            this.c1Label4.Size = new System.Drawing.Size(81, 33);
            this.c1Label4.TabIndex = 7;
            this.c1Label4.Tag = null;
            this.c1Label4.Text = "Focus rect:";
            this.c1Label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cneFixedColCount
            // 
            this.cneFixedColCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cneFixedColCount.Location = new System.Drawing.Point(94, 5);
            this.cneFixedColCount.MinimumSize = new System.Drawing.Size(10, 5);
            this.cneFixedColCount.Margin = new System.Windows.Forms.Padding(5);
            this.cneFixedColCount.Name = "cneFixedColCount";
            this.cneFixedColCount.Size = new System.Drawing.Size(159, 18);
            this.cneFixedColCount.TabIndex = 1;
            this.cneFixedColCount.Tag = null;
            this.cneFixedColCount.ValueChanged += new System.EventHandler(this.cneFixedColCount_ValueChanged);
            // 
            // c1Label2
            // 
            this.c1Label2.AutoSize = true;
            this.c1Label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1Label2.Location = new System.Drawing.Point(5, 28);
            this.c1Label2.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.c1Label2.Name = "c1Label2";
            this.c1Label2.Size = new System.Drawing.Size(81, 28);
            this.c1Label2.TabIndex = 3;
            this.c1Label2.Tag = null;
            this.c1Label2.Text = "Fixed rows:";
            this.c1Label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // c1Label3
            // 
            this.c1Label3.AutoSize = true;
            this.c1Label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1Label3.Location = new System.Drawing.Point(3, 56);
            this.c1Label3.Name = "c1Label3";
            this.c1Label3.Size = new System.Drawing.Size(83, 33);
            this.c1Label3.TabIndex = 5;
            this.c1Label3.Tag = null;
            this.c1Label3.Text = "Selection mode:";
            this.c1Label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctbC1TrueDBGridView
            // 
            this.ctbC1TrueDBGridView.AccessibleName = "Tool Bar";
            this.ctbC1TrueDBGridView.AutoSize = false;
            this.ctbC1TrueDBGridView.ButtonLookVert = C1.Win.Command.ButtonLookFlags.TextAndImage;
            this.ctbC1TrueDBGridView.CommandHolder = this.cchMain;
            this.ctbC1TrueDBGridView.CommandLinks.AddRange(new C1.Win.Command.CalviNixLink[] {
            this.calviNixLink4,
            this.calviNixLink5,
            this.calviNixLink6,
            this.calviNixLink7,
            this.calviNixLink8,
            this.calviNixLink9});
            this.ctbC1TrueDBGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctbC1TrueDBGridView.Horizontal = false;
            this.ctbC1TrueDBGridView.Location = new System.Drawing.Point(0, 0);
            this.ctbC1TrueDBGridView.Movable = false;
            this.ctbC1TrueDBGridView.Name = "ctbC1TrueDBGridView";
            this.ctbC1TrueDBGridView.Size = new System.Drawing.Size(240, 398);
            this.ctbC1TrueDBGridView.Text = "Page1";
            // 
            // calviNixLink4
            // 
            this.calviNixLink4.Command = this.ccCTDBGViewNormal;
            // 
            // calviNixLink5
            // 
            this.calviNixLink5.Command = this.ccCTDBGViewInverted;
            this.calviNixLink5.SortOrder = 1;
            // 
            // calviNixLink6
            // 
            this.calviNixLink6.Command = this.ccCTDBGViewForm;
            this.calviNixLink6.SortOrder = 2;
            // 
            // calviNixLink7
            // 
            this.calviNixLink7.Command = this.ccCTDBGViewGroupBy;
            this.calviNixLink7.SortOrder = 3;
            // 
            // calviNixLink8
            // 
            this.calviNixLink8.Command = this.ccCTDBGViewMultipleLines;
            this.calviNixLink8.SortOrder = 4;
            // 
            // calviNixLink9
            // 
            this.calviNixLink9.Command = this.ccCTDBGViewHierarchical;
            this.calviNixLink9.SortOrder = 5;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ccbCTDBGAlternatingRows);
            this.panel2.Controls.Add(this.ccbCTDBGShowFilterBar);
            this.panel2.Controls.Add(this.ccbCTDBGShowCaption);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 398);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(240, 82);
            this.panel2.TabIndex = 1;
            // 
            // ccbCTDBGAlternatingRows
            // 
            this.ccbCTDBGAlternatingRows.AutoSize = true;
            this.ccbCTDBGAlternatingRows.Location = new System.Drawing.Point(3, 49);
            this.ccbCTDBGAlternatingRows.Name = "ccbCTDBGAlternatingRows";
            this.ccbCTDBGAlternatingRows.Size = new System.Drawing.Size(147, 17);
            this.ccbCTDBGAlternatingRows.TabIndex = 2;
            this.ccbCTDBGAlternatingRows.Text = "Use Odd/Even row styles";
            this.ccbCTDBGAlternatingRows.Value = null;
            this.ccbCTDBGAlternatingRows.CheckedChanged += new System.EventHandler(this.cbAlternatingRows_CheckedChanged);
            // 
            // ccbCTDBGShowFilterBar
            // 
            this.ccbCTDBGShowFilterBar.AutoSize = true;
            this.ccbCTDBGShowFilterBar.Location = new System.Drawing.Point(3, 26);
            this.ccbCTDBGShowFilterBar.Name = "ccbCTDBGShowFilterBar";
            this.ccbCTDBGShowFilterBar.Size = new System.Drawing.Size(93, 17);
            this.ccbCTDBGShowFilterBar.TabIndex = 1;
            this.ccbCTDBGShowFilterBar.Text = "Show filter bar";
            this.ccbCTDBGShowFilterBar.Value = null;
            this.ccbCTDBGShowFilterBar.CheckedChanged += new System.EventHandler(this.ccbCTDBGShowFilterBar_CheckedChanged);
            // 
            // ccbCTDBGShowCaption
            // 
            this.ccbCTDBGShowCaption.AutoSize = true;
            this.ccbCTDBGShowCaption.Location = new System.Drawing.Point(3, 3);
            this.ccbCTDBGShowCaption.Name = "ccbCTDBGShowCaption";
            this.ccbCTDBGShowCaption.Size = new System.Drawing.Size(91, 17);
            this.ccbCTDBGShowCaption.TabIndex = 0;
            this.ccbCTDBGShowCaption.Text = "Show caption";
            this.ccbCTDBGShowCaption.Value = null;
            this.ccbCTDBGShowCaption.CheckedChanged += new System.EventHandler(this.ccbCTDBGShowCaption_CheckedChanged);
            // 
            // ctbC1ScheduleView
            // 
            this.ctbC1ScheduleView.AccessibleName = "Tool Bar";
            this.ctbC1ScheduleView.AutoSize = false;
            this.ctbC1ScheduleView.ButtonLookVert = C1.Win.Command.ButtonLookFlags.TextAndImage;
            this.ctbC1ScheduleView.CommandHolder = this.cchMain;
            this.ctbC1ScheduleView.CommandLinks.AddRange(new C1.Win.Command.CalviNixLink[] {
            this.calviNixLink10,
            this.calviNixLink11,
            this.calviNixLink12,
            this.calviNixLink13,
            this.calviNixLink14});
            this.ctbC1ScheduleView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctbC1ScheduleView.Horizontal = false;
            this.ctbC1ScheduleView.Location = new System.Drawing.Point(0, 0);
            this.ctbC1ScheduleView.Movable = false;
            this.ctbC1ScheduleView.Name = "ctbC1ScheduleView";
            this.ctbC1ScheduleView.Size = new System.Drawing.Size(240, 397);
            this.ctbC1ScheduleView.Text = "Page1";
            // 
            // calviNixLink10
            // 
            this.calviNixLink10.Command = this.ccCSViewDay;
            // 
            // calviNixLink11
            // 
            this.calviNixLink11.Command = this.ccCSViewWorkWeek;
            this.calviNixLink11.SortOrder = 1;
            // 
            // calviNixLink12
            // 
            this.calviNixLink12.Command = this.ccCSViewWeek;
            this.calviNixLink12.SortOrder = 2;
            // 
            // calviNixLink13
            // 
            this.calviNixLink13.Command = this.ccCSViewMonth;
            this.calviNixLink13.SortOrder = 3;
            // 
            // calviNixLink14
            // 
            this.calviNixLink14.Command = this.ccCSViewTimeLine;
            this.calviNixLink14.SortOrder = 4;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.ccbCSShowWeekTabs);
            this.panel3.Controls.Add(this.ccbCSOffice2003WeekView);
            this.panel3.Controls.Add(this.ccbCSEnableGrouping);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 397);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(240, 83);
            this.panel3.TabIndex = 1;
            // 
            // ccbCSShowWeekTabs
            // 
            this.ccbCSShowWeekTabs.AutoSize = true;
            this.ccbCSShowWeekTabs.Location = new System.Drawing.Point(3, 49);
            this.ccbCSShowWeekTabs.Name = "ccbCSShowWeekTabs";
            this.ccbCSShowWeekTabs.Size = new System.Drawing.Size(112, 17);
            this.ccbCSShowWeekTabs.TabIndex = 2;
            this.ccbCSShowWeekTabs.Text = "Show Week Tabs";
            this.ccbCSShowWeekTabs.Value = null;
            this.ccbCSShowWeekTabs.CheckedChanged += new System.EventHandler(this.ccbCSShowWeekTabs_CheckedChanged);
            // 
            // ccbCSOffice2003WeekView
            // 
            this.ccbCSOffice2003WeekView.AutoSize = true;
            this.ccbCSOffice2003WeekView.Location = new System.Drawing.Point(3, 26);
            this.ccbCSOffice2003WeekView.Name = "ccbCSOffice2003WeekView";
            this.ccbCSOffice2003WeekView.Size = new System.Drawing.Size(139, 17);
            this.ccbCSOffice2003WeekView.TabIndex = 1;
            this.ccbCSOffice2003WeekView.Text = "Office 2003 Week View";
            this.ccbCSOffice2003WeekView.Value = null;
            this.ccbCSOffice2003WeekView.CheckedChanged += new System.EventHandler(this.ccbCSOffice2003WeekView_CheckedChanged);
            // 
            // ccbCSEnableGrouping
            // 
            this.ccbCSEnableGrouping.AutoSize = true;
            this.ccbCSEnableGrouping.Location = new System.Drawing.Point(3, 3);
            this.ccbCSEnableGrouping.Name = "ccbCSEnableGrouping";
            this.ccbCSEnableGrouping.Size = new System.Drawing.Size(105, 17);
            this.ccbCSEnableGrouping.TabIndex = 0;
            this.ccbCSEnableGrouping.Text = "Enable Grouping";
            this.ccbCSEnableGrouping.Value = null;
            this.ccbCSEnableGrouping.CheckedChanged += new System.EventHandler(this.ccbCSEnableGrouping_CheckedChanged);
            // 
            // panelChart
            // 
            this.panelChart.Controls.Add(this.ccbCHVertical);
            this.panelChart.Controls.Add(this.groupBox2);
            this.panelChart.Controls.Add(this.groupBox1);
            this.panelChart.AutoScroll = true;
            this.panelChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelChart.Location = new System.Drawing.Point(0, 0);
            this.panelChart.Name = "panelChart";
            this.panelChart.Size = new System.Drawing.Size(240, 460);
            this.panelChart.TabIndex = 1;
            // 
            // ccbCHVertical
            // 
            this.ccbCHVertical.AutoSize = true;
            this.ccbCHVertical.Dock = System.Windows.Forms.DockStyle.Top;
            this.ccbCHVertical.Location = new System.Drawing.Point(0, 204);
            this.ccbCHVertical.Name = "ccbCHVertical";
            this.ccbCHVertical.Padding = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.ccbCHVertical.Size = new System.Drawing.Size(240, 22);
            this.ccbCHVertical.TabIndex = 2;
            this.ccbCHVertical.Text = "Show charts side by side";
            this.ccbCHVertical.Value = null;
            this.ccbCHVertical.CheckedChanged += new System.EventHandler(this.ccbCHVertical_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tableLayoutPanel3);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(0, 102);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(240, 102);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "FlexPie";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.lblCHView3D, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.ccbCHFooterVisible3D, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.ccbCHView3D, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.ccbCHHeaderVisible3D, 0, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 3;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(234, 83);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // lblCHView3D
            // 
            this.lblCHView3D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCHView3D.Location = new System.Drawing.Point(3, 0);
            this.lblCHView3D.Name = "lblCHView3D";
            this.lblCHView3D.Size = new System.Drawing.Size(111, 28);
            this.lblCHView3D.TabIndex = 0;
            this.lblCHView3D.Tag = null;
            this.lblCHView3D.Text = "View:";
            this.lblCHView3D.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ccbCHFooterVisible3D
            // 
            this.ccbCHFooterVisible3D.AutoSize = true;
            this.ccbCHFooterVisible3D.BackColor = System.Drawing.SystemColors.Control;
            this.ccbCHFooterVisible3D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHFooterVisible3D.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ccbCHFooterVisible3D.Location = new System.Drawing.Point(3, 54);
            this.ccbCHFooterVisible3D.Name = "ccbCHFooterVisible3D";
            this.ccbCHFooterVisible3D.Size = new System.Drawing.Size(111, 26);
            this.ccbCHFooterVisible3D.TabIndex = 3;
            this.ccbCHFooterVisible3D.Text = "Show Footer";
            this.ccbCHFooterVisible3D.Value = null;
            this.ccbCHFooterVisible3D.CheckedChanged += new System.EventHandler(this.ccbCHFooterVisible3D_CheckedChanged);
            // 
            // ccbCHView3D
            // 
            this.ccbCHView3D.AllowSpinLoop = false;
            this.ccbCHView3D.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.ccbCHView3D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHView3D.DropDownStyle = C1.Win.Input.DropDownStyle.DropDownList;
            this.ccbCHView3D.GapHeight = 0;
            this.ccbCHView3D.ItemsDisplayMember = "";
            this.ccbCHView3D.ItemsValueMember = "";
            this.ccbCHView3D.Location = new System.Drawing.Point(117, 5);
            this.ccbCHView3D.MinimumSize = new System.Drawing.Size(10, 5);
            this.ccbCHView3D.Margin = new System.Windows.Forms.Padding(0, 5, 3, 5);
            this.ccbCHView3D.MinimumSize = new System.Drawing.Size(10, 5);
            this.ccbCHView3D.Name = "ccbCHView3D";
            this.ccbCHView3D.Size = new System.Drawing.Size(114, 18);
            this.ccbCHView3D.TabIndex = 1;
            this.ccbCHView3D.Tag = null;
            this.ccbCHView3D.SelectedItemChanged += new System.EventHandler(this.ccbCHView3D_SelectedItemChanged);
            // 
            // ccbCHHeaderVisible3D
            // 
            this.ccbCHHeaderVisible3D.AutoSize = true;
            this.ccbCHHeaderVisible3D.BackColor = System.Drawing.SystemColors.Control;
            this.ccbCHHeaderVisible3D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHHeaderVisible3D.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ccbCHHeaderVisible3D.Location = new System.Drawing.Point(3, 31);
            this.ccbCHHeaderVisible3D.Name = "ccbCHHeaderVisible3D";
            this.ccbCHHeaderVisible3D.Size = new System.Drawing.Size(111, 17);
            this.ccbCHHeaderVisible3D.TabIndex = 2;
            this.ccbCHHeaderVisible3D.Text = "Show Header";
            this.ccbCHHeaderVisible3D.Value = null;
            this.ccbCHHeaderVisible3D.CheckedChanged += new System.EventHandler(this.ccbCHHeaderVisible3D_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel2);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(240, 102);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "FlexChart";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.ccbCHGridMinorVisible2D, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.lblCHView2D, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.ccbCHFooterVisible2D, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.ccbCHLegendVisible2D, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.ccbCHView2D, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.ccbCHHeaderVisible2D, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(234, 83);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // ccbCHGridMinorVisible2D
            // 
            this.ccbCHGridMinorVisible2D.AutoSize = true;
            this.ccbCHGridMinorVisible2D.BackColor = System.Drawing.SystemColors.Control;
            this.ccbCHGridMinorVisible2D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHGridMinorVisible2D.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ccbCHGridMinorVisible2D.Location = new System.Drawing.Point(120, 54);
            this.ccbCHGridMinorVisible2D.Name = "ccbCHGridMinorVisible2D";
            this.ccbCHGridMinorVisible2D.Size = new System.Drawing.Size(111, 26);
            this.ccbCHGridMinorVisible2D.TabIndex = 5;
            this.ccbCHGridMinorVisible2D.Text = "Show Minor Grid";
            this.ccbCHGridMinorVisible2D.Value = null;
            this.ccbCHGridMinorVisible2D.CheckedChanged += new System.EventHandler(this.ccbCHGridMinorVisible2D_CheckedChanged);
            // 
            // lblCHView2D
            // 
            this.lblCHView2D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCHView2D.Location = new System.Drawing.Point(3, 0);
            this.ccbCHView2D.MinimumSize = new System.Drawing.Size(10, 5);
            this.lblCHView2D.Name = "lblCHView2D";
            this.lblCHView2D.Size = new System.Drawing.Size(111, 28);
            this.lblCHView2D.TabIndex = 0;
            this.lblCHView2D.Tag = null;
            this.lblCHView2D.Text = "View:";
            this.lblCHView2D.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ccbCHFooterVisible2D
            // 
            this.ccbCHFooterVisible2D.AutoSize = true;
            this.ccbCHFooterVisible2D.BackColor = System.Drawing.SystemColors.Control;
            this.ccbCHFooterVisible2D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHFooterVisible2D.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ccbCHFooterVisible2D.Location = new System.Drawing.Point(3, 54);
            this.ccbCHFooterVisible2D.Name = "ccbCHFooterVisible2D";
            this.ccbCHFooterVisible2D.Size = new System.Drawing.Size(111, 26);
            this.ccbCHFooterVisible2D.TabIndex = 3;
            this.ccbCHFooterVisible2D.Text = "Show Footer";
            this.ccbCHFooterVisible2D.Value = null;
            this.ccbCHFooterVisible2D.CheckedChanged += new System.EventHandler(this.ccbCHFooterVisible2D_CheckedChanged);
            // 
            // ccbCHLegendVisible2D
            // 
            this.ccbCHLegendVisible2D.AutoSize = true;
            this.ccbCHLegendVisible2D.BackColor = System.Drawing.SystemColors.Control;
            this.ccbCHLegendVisible2D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHLegendVisible2D.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ccbCHLegendVisible2D.Location = new System.Drawing.Point(120, 31);
            this.ccbCHLegendVisible2D.Name = "ccbCHLegendVisible2D";
            this.ccbCHLegendVisible2D.Size = new System.Drawing.Size(111, 17);
            this.ccbCHLegendVisible2D.TabIndex = 4;
            this.ccbCHLegendVisible2D.Text = "Show Legend";
            this.ccbCHLegendVisible2D.Value = null;
            this.ccbCHLegendVisible2D.CheckedChanged += new System.EventHandler(this.ccbCHLegendVisible2D_CheckedChanged);
            // 
            // ccbCHView2D
            // 
            this.ccbCHView2D.AllowSpinLoop = false;
            this.ccbCHView2D.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.ccbCHView2D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHView2D.DropDownStyle = C1.Win.Input.DropDownStyle.DropDownList;
            this.ccbCHView2D.GapHeight = 0;
            this.ccbCHView2D.ItemsDisplayMember = "";
            this.ccbCHView2D.ItemsValueMember = "";
            this.ccbCHView2D.Location = new System.Drawing.Point(117, 5);
            this.ccbCHView2D.MinimumSize = new System.Drawing.Size(10, 5);
            this.ccbCHView2D.Margin = new System.Windows.Forms.Padding(0, 5, 3, 5);
            this.ccbCHView2D.Name = "ccbCHView2D";
            this.ccbCHView2D.Size = new System.Drawing.Size(114, 18);
            this.ccbCHView2D.TabIndex = 1;
            this.ccbCHView2D.Tag = null;
            this.ccbCHView2D.SelectedItemChanged += new System.EventHandler(this.ccbCHView2D_SelectedItemChanged);
            // 
            // ccbCHHeaderVisible2D
            // 
            this.ccbCHHeaderVisible2D.AutoSize = true;
            this.ccbCHHeaderVisible2D.BackColor = System.Drawing.SystemColors.Control;
            this.ccbCHHeaderVisible2D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHHeaderVisible2D.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ccbCHHeaderVisible2D.Location = new System.Drawing.Point(3, 31);
            this.ccbCHHeaderVisible2D.Name = "ccbCHHeaderVisible2D";
            this.ccbCHHeaderVisible2D.Size = new System.Drawing.Size(111, 17);
            this.ccbCHHeaderVisible2D.TabIndex = 2;
            this.ccbCHHeaderVisible2D.Text = "Show Header";
            this.ccbCHHeaderVisible2D.Value = null;
            this.ccbCHHeaderVisible2D.CheckedChanged += new System.EventHandler(this.ccbCHHeaderVisible2D_CheckedChanged);
            // 
            // C1SettingPrimitive
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "C1SettingPrimitive";
            this.Size = new System.Drawing.Size(240, 560);
            ((System.ComponentModel.ISupportInitialize)(this.cchMain)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panelChart.ResumeLayout(false);
            this.panelChart.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
