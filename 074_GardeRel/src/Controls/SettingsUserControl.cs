/*
 * Binds four preview objects (a FlexGrid, a TrueDBGrid, a schedule and a chart) to an accordion of
 * editor panels. Assigning a preview property refreshes every editor from the previews through
 * UpdateProperties, which wraps its writes in BeginUpdate/EndUpdate so that guarded change
 * handlers don't push the values straight back. User edits write directly into the matching
 * preview and raise PropertiesChanged. OnLoad records each panel's full height, collapses all
 * sections except FlexGrid, and wires the caption labels so that clicking one expands its section
 * and collapses the others.
 */
using C1.Win.Calendar;
using C1.Win.Input;
using C1.Win.TrueDBGrid;
using C1.Win.Ribbon;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using GardeRel.Controls.PreviewPrimitives;
using C1.Win.Themes;
using C1.Win.Schedule;


namespace GardeRel.Controls
{
    /// <summary>
    /// Contains various settings for Flex, DBG, Chart, and Schedule components.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public partial class SettingsUserControl : UserControl
    {
        /// <summary>
        /// One accordion section: the panel that holds it, the Name of its caption label (used to
        /// find the label in the panel's Controls), and the height to restore when it is expanded.
        /// </summary>
        private class PanelItem
        {
            public Panel HostPanel { get; set; }
            public string LabelName { get; set; }
            /// <summary>
            /// Taken from the designer height in SetPanels before OnLoad shrinks the panel, e.g.
            /// 718 for the TrueDBGrid section, whose collapsed height is its 80-pixel caption.
            /// </summary>
            public int MaximizedHeight { get; set; }
        }

        #region Public

        /// <summary>
        /// Raised after a caption click expands a section, including when that section was already
        /// expanded.
        /// </summary>
        public event EventHandler SelectedPageChanged;
        /// <summary>
        /// Raised after any editor writes a value into a preview, so the host can react to the
        /// change.
        /// </summary>
        public event EventHandler PropertiesChanged;

        /// <summary>
        /// The caption label of the most recently expanded section; null until a caption is first
        /// clicked, even though FlexGrid starts out expanded.
        /// </summary>
        public C1.Win.Input.C1Label SelectedLabel { get; set; }

        /// <summary>
        /// Preview driven by the FlexGrid section; while null, UpdateProperties disables that
        /// section's editors.
        /// </summary>
        private C1FlexGridPrimitive _c1FlexGrid;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1FlexGridPrimitive C1FlexGrid 
        {
            get { return _c1FlexGrid; }
            set
            {
                // A reference-equal assignment returns early and skips the refresh; any new value,
                // including null, re-reads every section.
                if (_c1FlexGrid == value)
                    return;
                _c1FlexGrid = value;
                UpdateProperties(); 
            }
        }

        private C1TrueDBGridPrimitive _c1TrueDBGrid;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1TrueDBGridPrimitive C1TrueDBGrid
        {
            get { return _c1TrueDBGrid; }
            set
            {
                if (_c1TrueDBGrid == value)
                    return;
                _c1TrueDBGrid = value;
                UpdateProperties();
            }
        }

        private C1SchedulePrimitive _c1Schedule;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1SchedulePrimitive C1Schedule
        {
            get { return _c1Schedule; }
            set
            {
                if (_c1Schedule == value)
                    return;
                _c1Schedule = value;
                UpdateProperties();
            }
        }

        private C1ChartPrimitive _c1Chart;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1ChartPrimitive C1Chart
        {
            get { return _c1Chart; }
            set
            {
                if (_c1Chart == value)
                    return;
                _c1Chart = value;
                UpdateProperties();
            }
        }

        /// <summary>
        /// Nesting depth of BeginUpdate calls; guarded handlers ignore changes while it is
        /// non-zero.
        /// </summary>
        private int _updateCount;

        /// <summary>
        /// Ordered like the table rows (FlexGrid, TrueDBGrid, Schedule, Chart); stays empty until
        /// OnLoad calls SetPanels.
        /// </summary>
        private List<PanelItem> _panels = new List<PanelItem>();
        /// <summary>
        /// Combo items are filled before UpdateProperties runs. At this point every preview is
        /// still null, so the first refresh only disables all editors.
        /// </summary>
        public SettingsUserControl()
        {
            InitializeComponent();

            FillItems(cbxFlexSelectionMode, typeof(C1.Win.FlexGrid.SelectionModeEnum));
            FillItems(cbxFlexFocusRect, typeof(C1.Win.FlexGrid.FocusRectEnum));

            FillItems(cbxChart2dView, typeof(ChartView2D));
            FillItems(cbxChart3dView, typeof(ChartView3D));

            UpdateProperties();
        }

        /// <summary>
        /// Adds the enum names in declaration order; the values array is used only for its length,
        /// which matches the names array. The selection handlers turn the item text back into the
        /// enum with Enum.TryParse, so the items must stay exact enum names.
        /// </summary>
        private void FillItems(C1.Win.Input.C1ComboBox cbx, Type enumType)
        {
            var options = Enum.GetValues(enumType);
            var names = Enum.GetNames(enumType);
            cbx.Items.Clear();
            for (int i = 0; i < options.Length; i++)
                cbx.Items.Add(names[i]);
        }

        /// <summary>
        /// Reads each panel's current Height as its expanded height, so it has to run before OnLoad
        /// collapses the panels; calling it afterwards would record the collapsed heights.
        /// </summary>
        private void SetPanels()
        {
            _panels.Clear();
            _panels.Add(new PanelItem() { HostPanel = pnlFlexGrid, LabelName = nameof(lblFlexGrid) , MaximizedHeight = pnlFlexGrid.Height});
            _panels.Add(new PanelItem() { HostPanel = pnlTrueDBGrid, LabelName = nameof(lblTrueDBGrid) , MaximizedHeight = pnlTrueDBGrid.Height });
            _panels.Add(new PanelItem() { HostPanel = pnlSchedule, LabelName = nameof(lblSchedule) , MaximizedHeight = pnlSchedule.Height });
            _panels.Add(new PanelItem() { HostPanel = pnlChart, LabelName = nameof(lblChart) , MaximizedHeight = pnlChart.Height });
        }

        #endregion Public
        #region Internal / Protected / Private

        #region Methods

        /// <summary>
        /// Copies state from each non-null preview into its editors and sets every editor's Enabled
        /// flag from whether its preview exists. A section whose preview is null keeps its previous
        /// editor values but is disabled.
        /// </summary>
        public void UpdateProperties()
        {
            BeginUpdate();

            cbxFlexSelectionMode.Enabled = _c1FlexGrid != null;
            cbxFlexFocusRect.Enabled = _c1FlexGrid != null;
            nmeFlexFixedColumnsCount.Enabled = _c1FlexGrid != null;
            nmeFlexFixedRowsCount.Enabled = _c1FlexGrid != null;
            chkFlexShowCursor.Enabled = _c1FlexGrid != null;
            btnFlexNormalView.Enabled = _c1FlexGrid != null;
            btnFlexSubtotalStyles.Enabled = _c1FlexGrid != null;
            btnFlexTreeView.Enabled = _c1FlexGrid != null;

            if (_c1FlexGrid != null)
            {
                cbxFlexSelectionMode.Text = _c1FlexGrid.SelectionMode.ToString();
                cbxFlexFocusRect.Text = _c1FlexGrid.FocusRect.ToString();
                nmeFlexFixedColumnsCount.Value = _c1FlexGrid.FrozenColCount;
                // The valid range is rebuilt from the grid's current size on every refresh, e.g. a
                // grid with 5 columns accepts 0 through 5 inclusive.
                nmeFlexFixedColumnsCount.PostValidation.Intervals.Clear();
                nmeFlexFixedColumnsCount.PostValidation.Intervals.Add(new C1.Win.Input.Validation.ValueInterval(0, _c1FlexGrid.Grid.Cols.Count, true, true));
                nmeFlexFixedRowsCount.Value = _c1FlexGrid.FrozenRowCount;
                // The same inclusive range rule applies to rows, bounded by Grid.Rows.Count.
                nmeFlexFixedRowsCount.PostValidation.Intervals.Clear();
                nmeFlexFixedRowsCount.PostValidation.Intervals.Add(new C1.Win.Input.Validation.ValueInterval(0, _c1FlexGrid.Grid.Rows.Count, true, true));
                chkFlexShowCursor.Checked = _c1FlexGrid.ShowCursor;
            }

            chkTdbgShowCaption.Enabled = _c1TrueDBGrid != null;
            chkTdbgShowFilterBar.Enabled = _c1TrueDBGrid != null;
            chkTdbgUseOddEven.Enabled = _c1TrueDBGrid != null;
            btnTdbgNormalView.Enabled = _c1TrueDBGrid != null;
            btnTdbgFormView.Enabled = _c1TrueDBGrid != null;
            btnTdbgInvertedView.Enabled = _c1TrueDBGrid != null;
            btnTdbgGroupedView.Enabled = _c1TrueDBGrid != null;
            btnTdbgMultipleLinesView.Enabled = _c1TrueDBGrid != null;
            btnTdbgHierarchicalView.Enabled = _c1TrueDBGrid != null;

            if (_c1TrueDBGrid != null)
            {
                chkTdbgShowCaption.Checked = _c1TrueDBGrid.ShowCaption;
                chkTdbgShowFilterBar.Checked = _c1TrueDBGrid.ShowFilterBar;
                chkTdbgUseOddEven.Checked = _c1TrueDBGrid.AlternatingRows;
            }

            chkSchEnableGrouping.Enabled = _c1Schedule != null;
            chkSchOfficeView.Enabled = _c1Schedule != null;
            chkSchShowWeekTabs.Enabled = _c1Schedule != null;
            btnSchDayView.Enabled = _c1Schedule != null;
            btnSchWorkWeekView.Enabled = _c1Schedule != null;
            btnSchWeekView.Enabled = _c1Schedule != null;
            btnSchMonthView.Enabled = _c1Schedule != null;
            btnSchTimeLineView.Enabled = _c1Schedule != null;

            if (_c1Schedule != null)
            {
                chkSchEnableGrouping.Checked = _c1Schedule.EnableGrouping;
                chkSchOfficeView.Checked = _c1Schedule.Office2003WeekView;
                chkSchShowWeekTabs.Checked = _c1Schedule.ShowWeekTabs;
            }

            cbxChart2dView.Enabled = _c1Chart != null;
            chkChart2dShowHeader.Enabled = _c1Chart != null;
            chkChart2dShowFooter.Enabled = _c1Chart != null;
            chkChart2dShowLegend.Enabled = _c1Chart != null;
            chkChart2dShowMinorGrid.Enabled = _c1Chart != null;

            cbxChart3dView.Enabled = _c1Chart != null;
            chkChart3dShowHeader.Enabled = _c1Chart != null;
            chkChart3dShowFooter.Enabled = _c1Chart != null;
            chkChartShowSideBySide.Enabled = _c1Chart != null;

            if (_c1Chart != null)
            {
                cbxChart2dView.Text = _c1Chart.View2D.ToString();
                chkChart2dShowHeader.Checked = _c1Chart.HeaderVisible2D;
                chkChart2dShowFooter.Checked = _c1Chart.FooterVisible2D;
                chkChart2dShowLegend.Checked = _c1Chart.LegendVisible2D;
                chkChart2dShowMinorGrid.Checked = _c1Chart.MinorGridVisible2D;
                cbxChart3dView.Text = _c1Chart.View3D.ToString();
                chkChart3dShowHeader.Checked = _c1Chart.HeaderVisible3D;
                chkChart3dShowFooter.Checked = _c1Chart.FooterVisible3D;
                chkChartShowSideBySide.Checked = _c1Chart.SideBySide;
            }

            EndUpdate();
        }

        /// <summary>
        /// Heights are recorded first, then the TrueDBGrid, Schedule and Chart sections shrink to
        /// their 80-pixel captions. FlexGrid stays expanded, which matches its Expand16 icon in the
        /// designer.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SetPanels();
            pnlTrueDBGrid.Height = lblTrueDBGrid.Height;
            pnlSchedule.Height = lblSchedule.Height;
            pnlChart.Height = lblChart.Height;

            // Caption clicks are wired only here, so expanding sections works only after the
            // control has loaded and _panels is filled.
            lblFlexGrid.Click += LabelCaption_Click;
            lblTrueDBGrid.Click += LabelCaption_Click;
            lblSchedule.Click += LabelCaption_Click;
            lblChart.Click += LabelCaption_Click;
        }

        protected virtual void OnSelectedPanelChanged(EventArgs e)
        {
            // Null-conditional invoke, so it does nothing when there are no subscribers.
            SelectedPageChanged?.Invoke(this, e);
        }

        protected virtual void OnPropertiesChanged()
        {
            PropertiesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Accordion toggle. It finds the PanelItem whose LabelName equals the clicked label's
        /// Name, docks that panel to fill, restores its recorded height and shows the expand icon.
        /// Every other section is undocked and shrunk to its caption height with the collapse icon.
        /// A sender that is not a C1Label, or a label not listed in _panels, changes nothing.
        /// </summary>
        public void LabelCaption_Click(object sender, EventArgs e) //expand panel
        {
            C1.Win.Input.C1Label lbl = sender as C1.Win.Input.C1Label;
            if (lbl == null)
                return;
            Panel host = lbl.Parent as Panel;

            foreach (PanelItem pnl in _panels)
            {
                if (pnl.LabelName == lbl.Name)
                {
                    SelectedLabel = lbl;
                    host.Dock = DockStyle.Fill;
                    host.Height = pnl.MaximizedHeight;
                    lbl.Image = Properties.Resources.Expand16;

                    foreach (PanelItem pnlCollapsed in _panels)
                    {
                        if (pnlCollapsed.LabelName != lbl.Name)
                        {
                            // Looks the label up by control Name inside its own panel. nameof
                            // yields the field name, so it works only while the designer Name
                            // string equals the field name; otherwise the lookup returns null.
                            C1.Win.Input.C1Label labelCollapsed = pnlCollapsed.HostPanel.Controls[pnlCollapsed.LabelName] as C1.Win.Input.C1Label;
                            // Dock is cleared first so that the Height assignment takes effect
                            // instead of the docked size.
                            pnlCollapsed.HostPanel.Dock = DockStyle.None;
                            pnlCollapsed.HostPanel.Height = labelCollapsed.Height;
                            labelCollapsed.Image = Properties.Resources.Collapse16;
                        }
                    }
                    // Raised once, after all sections have been resized; the break stops further
                    // matching.
                    OnSelectedPanelChanged(EventArgs.Empty);
                    break;
                }
            }
        }

        /// <summary>
        /// Calls may nest; every BeginUpdate needs a matching EndUpdate, or UpdateLocked stays true
        /// and the guarded handlers stop writing to the previews.
        /// </summary>
        protected void BeginUpdate()
        {
            _updateCount++;
        }

        protected void EndUpdate()
        {
            _updateCount--;
        }

        /// <summary>
        /// True while any update is pending, i.e. while the counter is non-zero.
        /// </summary>
        protected bool UpdateLocked
        {
            get { return _updateCount != 0; }
        }


        /// <summary>
        /// Empty virtual hook; this class applies no theme itself.
        /// </summary>
        public virtual void ApplyTheme(C1Theme theme) { }

        /// <summary>
        /// Hides the inherited BackColor from the property grid and from designer serialization
        /// while passing values through unchanged.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// View mode buttons write straight to the preview and raise PropertiesChanged; each
        /// is enabled only while the matching preview is set.
        /// </summary>
        private void btnFlexNormalView_Click(object sender, EventArgs e)
        {
            // Buttons use Click rather than value changes, so they need no UpdateLocked check.
            _c1FlexGrid.ViewMode = C1FlexGridPrimitive.ViewModeEnum.Normal;
            OnPropertiesChanged();
        }

        private void btnFlexSubtotalStyles_Click(object sender, EventArgs e)
        {
            _c1FlexGrid.ViewMode = C1FlexGridPrimitive.ViewModeEnum.Subtotals;
            OnPropertiesChanged();
        }

        private void btnFlexTreeView_Click(object sender, EventArgs e)
        {
            _c1FlexGrid.ViewMode = C1FlexGridPrimitive.ViewModeEnum.Tree;
            OnPropertiesChanged();
        }

        private void nmeFlexFixedColumns_ValueChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            // Value is unboxed as decimal and then converted to int, dropping any fraction, e.g.
            // 2.0 becomes 2. The inclusive range set in UpdateProperties bounds what reaches this
            // line.
            _c1FlexGrid.FrozenColCount = (int)(decimal)nmeFlexFixedColumnsCount.Value;
            OnPropertiesChanged();
        }

        private void nmeFlexFixedRows_ValueChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            _c1FlexGrid.FrozenRowCount = (int)(decimal)nmeFlexFixedRowsCount.Value;
            OnPropertiesChanged();
        }

        private void cbxFlexSelectionMode_SelectedItemChanged(object sender, EventArgs e)
        {
            C1.Win.FlexGrid.SelectionModeEnum mode;
            // Reads the selected item's text, an enum name added by FillItems, and parses it back.
            // If parsing fails, the preview is left unchanged and no event is raised.
            if (Enum.TryParse(cbxFlexSelectionMode.SelectedItem.Value.ToString(), out mode))
            {
                _c1FlexGrid.SelectionMode = mode;
                OnPropertiesChanged();
            }
        }

        private void cbxFlexFocusRect_SelectedItemChanged(object sender, EventArgs e)
        {
            C1.Win.FlexGrid.FocusRectEnum mode;
            if (Enum.TryParse(cbxFlexFocusRect.SelectedItem.Value.ToString(), out mode))
            {
                _c1FlexGrid.FocusRect = mode;
                OnPropertiesChanged();
            }
        }

        private void chkFlexShowCursor_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            _c1FlexGrid.ShowCursor = chkFlexShowCursor.Checked;
            OnPropertiesChanged();
        }

        private void btnTdbgNormalView_Click(object sender, EventArgs e)
        {
            _c1TrueDBGrid.DataView = DataViewEnum.Normal;
            OnPropertiesChanged();
        }

        private void btnTdbgFormView_Click(object sender, EventArgs e)
        {
            _c1TrueDBGrid.DataView = DataViewEnum.Form;
            OnPropertiesChanged();
        }

        private void btnTbgInvertedView_Click(object sender, EventArgs e)
        {
            _c1TrueDBGrid.DataView = DataViewEnum.Inverted;
            OnPropertiesChanged();
        }

        private void btnTdbgGroupedView_Click(object sender, EventArgs e)
        {
            _c1TrueDBGrid.DataView = DataViewEnum.GroupBy;
            OnPropertiesChanged();
        }

        private void btnTdbgMultipleLinesView_Click(object sender, EventArgs e)
        {
            _c1TrueDBGrid.DataView = DataViewEnum.MultipleLines;
            OnPropertiesChanged();
        }

        private void btnTdbgHierarchicalView_Click(object sender, EventArgs e)
        {
            _c1TrueDBGrid.DataView = DataViewEnum.Hierarchical;
            OnPropertiesChanged();
        }

        private void chkTdbgShowCaption_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the check state into the preview and raises PropertiesChanged.
            _c1TrueDBGrid.ShowCaption = chkTdbgShowCaption.Checked;
            OnPropertiesChanged();
        }

        private void chkTdbgShowFilterBar_CheckedChanged(object sender, EventArgs e)
        {
            _c1TrueDBGrid.ShowFilterBar = chkTdbgShowFilterBar.Checked;
            OnPropertiesChanged();
        }

        private void chkTdbgUseOddEven_CheckedChanged(object sender, EventArgs e)
        {
            _c1TrueDBGrid.AlternatingRows = chkTdbgUseOddEven.Checked;
            OnPropertiesChanged();
        }

        private void btnSchDayView_Click(object sender, EventArgs e)
        {
            // Sets the schedule's view type directly; the checkboxes below are not refreshed by
            // this.
            _c1Schedule.ViewType = C1.Win.Schedule.ScheduleViewEnum.DayView;
            OnPropertiesChanged();
        }

        private void btnSchWorkWeekView_Click(object sender, EventArgs e)
        {
            _c1Schedule.ViewType = C1.Win.Schedule.ScheduleViewEnum.WorkWeekView;
            OnPropertiesChanged();
        }

        private void btnSchWeekView_Click(object sender, EventArgs e)
        {
            _c1Schedule.ViewType = C1.Win.Schedule.ScheduleViewEnum.WeekView;
            OnPropertiesChanged();
        }

        private void btnSchMonthView_Click(object sender, EventArgs e)
        {
            _c1Schedule.ViewType = C1.Win.Schedule.ScheduleViewEnum.MonthView;
            OnPropertiesChanged();
        }

        private void btnSchTimeLineView_Click(object sender, EventArgs e)
        {
            _c1Schedule.ViewType = C1.Win.Schedule.ScheduleViewEnum.TimeLineView;
            OnPropertiesChanged();
        }

        private void chkSchEnableGrouping_CheckedChanged(object sender, EventArgs e)
        {
            _c1Schedule.EnableGrouping = chkSchEnableGrouping.Checked;
            OnPropertiesChanged();
        }

        private void chkSchOfficeView_CheckedChanged(object sender, EventArgs e)
        {
            _c1Schedule.Office2003WeekView = chkSchOfficeView.Checked;
            OnPropertiesChanged();
        }

        private void chkSchShowWeekTabs_CheckedChanged(object sender, EventArgs e)
        {
            _c1Schedule.ShowWeekTabs = chkSchShowWeekTabs.Checked;
            OnPropertiesChanged();
        }

        /// <summary>
        /// The guard drops the change raised when UpdateProperties assigns the combo text from the
        /// chart.
        /// </summary>
        private void cbxChart2dView_SelectedItemChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            ChartView2D mode;
            if (Enum.TryParse(cbxChart2dView.SelectedItem.Value.ToString(), out mode))
            {
                _c1Chart.View2D = mode;
                OnPropertiesChanged();
            }
        }

        private void chkChart2dShowHeader_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            // 2D and 3D options map to separate preview properties, so header and footer settings
            // for the two charts are independent.
            _c1Chart.HeaderVisible2D = chkChart2dShowHeader.Checked;
            OnPropertiesChanged();
        }

        private void chkChart2dShowFooter_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            _c1Chart.FooterVisible2D = chkChart2dShowFooter.Checked;
            OnPropertiesChanged();
        }

        private void chkChart2dShowLegend_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            _c1Chart.LegendVisible2D = chkChart2dShowLegend.Checked;
            OnPropertiesChanged();
        }

        private void chkChart2dShowMinorGrid_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            _c1Chart.MinorGridVisible2D = chkChart2dShowMinorGrid.Checked;
            OnPropertiesChanged();
        }

        private void cbxChart3dView_SelectedItemChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            ChartView3D mode;
            if (Enum.TryParse(cbxChart3dView.SelectedItem.Value.ToString(), out mode))
            {
                _c1Chart.View3D = mode;
                OnPropertiesChanged();
            }
        }

        private void chkChart3dShowHeader_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            _c1Chart.HeaderVisible3D = chkChart3dShowHeader.Checked;
            OnPropertiesChanged();
        }

        private void chkChart3dShowFooter_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            _c1Chart.FooterVisible3D = chkChart3dShowFooter.Checked;
            OnPropertiesChanged();
        }

        private void chkChartShowSideBySide_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            // One flag shared by both charts, edited from the bottom of the FlexPie block.
            _c1Chart.SideBySide = chkChartShowSideBySide.Checked;
            OnPropertiesChanged();
        }

        #endregion Events

        /// <summary>
        /// components is the designer's container; base.Dispose releases the child controls added
        /// in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Internal / Protected / Private
    }
}
