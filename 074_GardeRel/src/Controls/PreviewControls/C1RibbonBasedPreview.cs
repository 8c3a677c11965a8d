/*
 * Hosts a ribbon, a main docking tab with four preview primitives (flex grid, TrueDBGrid,
 * schedule, chart), a right dock holding a settings panel and an outbar, and a status bar. The
 * current preview is kept in step three ways: the main tab, the selected label in the settings
 * panel, and the settings tab shown on the ribbon. Each sync path runs between BeginUpdate and
 * EndUpdate, and the event handlers return early while UpdateLocked is set. OnLoad must hand the
 * primitive instances to the settings panel and the ribbon before any of this runs. Setting Params
 * to an integer string selects a main tab by index.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Command;
using C1.Win.Ribbon;
using GardeRel.Controls.PreviewPrimitives;

namespace GardeRel.Controls.PreviewControls
{
    /// <summary>
    /// Displays preview of controls Grid, TrueDBGrid, Schedule and Chart
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public class C1RibbonBasedPreview : ThemePreviewBase
    {
        #region Construction and disposing

        /// <summary>
        /// Small icons for the right dock's tabs; the ImageIndex values 45 and 46 set in
        /// InitializeComponent index into this list.
        /// </summary>
        ImageList ilSmall;
        /// <summary>
        /// Large icon list, loaded from resources in InitializeComponent.
        /// </summary>
        ImageList ilLarge;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RibbonBasedPreview"/>.
        /// </summary>
        public C1RibbonBasedPreview()
        {
            // Must run first: until it does, the child control fields are null and localization
            // would find nothing to apply strings to.
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(C1RibbonBasedPreview));
        }

        /// <summary>
        /// Activates the settings controls and sets current tab for the main tab control
        /// </summary>
        private void ActivateControlsForCurrentMainTab()
        {
            // Maps the selected main tab page to the matching settings label and SettingsType. If
            // no page matches, nothing changes, but the Begin/End pair still balances.
            BeginUpdate();

            if (cdtMain.SelectedTab == cdtpC1FlexGrid)
            {
                // Invokes the label's click handler directly with EventArgs.Empty, so the panel
                // selects that label as if the user had clicked it.
                _settingsUserControl.LabelCaption_Click(_settingsUserControl.lblFlexGrid, EventArgs.Empty);
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1FlexGrid;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            else if (cdtMain.SelectedTab == cdtpC1TrueDBGrid)
            {
                _settingsUserControl.LabelCaption_Click(_settingsUserControl.lblTrueDBGrid, EventArgs.Empty);
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1TrueDBGrid;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            else if (cdtMain.SelectedTab == cdtpSchedule)
            {
                _settingsUserControl.LabelCaption_Click(_settingsUserControl.lblSchedule, EventArgs.Empty);
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1Schedule;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            } else if (cdtMain.SelectedTab == cdtpC1Chart)
            {
                _settingsUserControl.LabelCaption_Click(_settingsUserControl.lblChart, EventArgs.Empty);
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1Chart;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            EndUpdate();
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Fills list of items (its tag contains value of type)
        /// </summary>
        /// <param name="rcb"></param>
        /// <param name="type"></param>
        private void FillItems(RibbonComboBox rcb, Type type)
        {
            // Clears the list first, so calling this again replaces the items instead of appending
            // duplicates.
            rcb.Items.Clear();
            Array values = Enum.GetValues(type);
            // GetValues and GetNames return entries in the same order, so names[i] is the name of
            // values[i]. For enum {A=0, B=1} this creates buttons "A" and "B", tagged with the
            // boxed values A and B.
            String[] names = Enum.GetNames(type);
            for (int i = 0; i < values.Length; i++)
            {
                RibbonButton rb = new RibbonButton(names[i]);
                rb.Tag = values.GetValue(i);
                rcb.Items.Add(rb);
            }
        }

        /// <summary>
        /// Selects item in RibbonGallery which tag equals v. Uses string comparing.
        /// </summary>
        /// <param name="rg"></param>
        /// <param name="v"></param>
        private void SelectItem(RibbonGallery rg, Object v)
        {
            // Casts each tag to string and compares it with v.ToString(), so an enum value matches
            // a tag holding its name. A non-string tag throws, and v must not be null. The first
            // match wins; with no match the selection is left as it was.
            for (int i = 0; i < rg.Items.Count; i++)
            {
                if ((string)rg.Items[i].Tag == v.ToString())
                {
                    rg.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Selects item in RibbonCombobox which tag equals v.
        /// </summary>
        /// <param name="rcb"></param>
        /// <param name="v"></param>
        private void SelectItem(RibbonComboBox rcb, Object v)
        {
            // Relies on boxed Equals, which compares both type and value, so an int 1 does not
            // match an enum member whose value is 1. Tags must be non-null, as filled by
            // FillItems. With no match the selection is unchanged.
            for (int i = 0; i < rcb.Items.Count; i++)
            {
                if (rcb.Items[i].Tag.Equals(v))
                {
                    rcb.SelectedIndex = i;
                    return;
                }
            }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Override - fills control fields
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            //fields must be filled before any Update or UpdateContolls calls
            _settingsUserControl.C1FlexGrid = c1FlexGridPrimitive1;
            _settingsUserControl.C1TrueDBGrid = c1TrueDBGridPrimitive1;
            _settingsUserControl.C1Schedule = c1SchedulePrimitive1;
            _settingsUserControl.C1Chart = c1ChartPrimitive1;

            // The ribbon gets the same instances as the settings panel, so both editors act on the
            // controls that are actually displayed.
            c1RibbonPrimitive1.C1FlexGrid = c1FlexGridPrimitive1;
            c1RibbonPrimitive1.C1TrueDBGrid = c1TrueDBGridPrimitive1;
            c1RibbonPrimitive1.C1Schedule = c1SchedulePrimitive1;
            c1RibbonPrimitive1.C1Chart = c1ChartPrimitive1;
            // Must follow the assignments above: C1Schedule is now c1SchedulePrimitive1, so this
            // links that primitive's own Calendar to its Schedule.
            c1RibbonPrimitive1.C1Schedule.Calendar.Schedule = c1SchedulePrimitive1.Schedule;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Override. Applies the current Theme
        /// </summary>
        public override void ApplyTheme()
        {
            // Lets the base apply its own handling, then pushes the theme through this control's
            // whole child tree, including the ribbon, docks and primitives.
            base.ApplyTheme();
            C1.Win.Themes.C1Theme theme = this.Theme;
            C1.Win.Themes.C1ThemeController.ApplyThemeToControlTree(this, theme, null, false);
        }
        #endregion

        #region Properties

        #region Static
        /// <summary>
        /// Gets control's caption.
        /// </summary>
        public static String Caption
        {
            // Localized text from the Strings resources; static so it can be read without creating
            // the control.
            get { return Strings.C1RibbonBasedPreview.Caption; }
        }

        /// <summary>
        /// Gets control's tooltip.
        /// </summary>
        public static String Tooltip
        {
            get { return Strings.C1RibbonBasedPreview.Tooltip; }
        }
        #endregion

        /// <summary>
        /// Last value assigned to Params; it is kept even when it doesn't parse as an integer.
        /// </summary>
        private String _params;

        /// <summary>
        /// Gets parameters for initializing control
        /// </summary>
        public override String Params
        {
            get { return _params; }
            set
            {
                // Assigning the same value again does nothing, so the tab is not re-selected and
                // the panels are not re-synced.
                if (_params == value)
                {
                    return;
                }
                _params = value;

                if (_params != null)
                {
                    int i;
                    // Only a string that parses as an int changes the tab; any other non-null
                    // string is stored but selects nothing.
                    if (int.TryParse(_params, out i))
                    {
                        BeginUpdate();
                        cdtMain.SelectedIndex = i;
                        // Called explicitly so the settings panel and ribbon follow the new tab,
                        // rather than relying on cdtMain_SelectedTabChanged, which returns early
                        // while UpdateLocked is set.
                        ActivateControlsForCurrentMainTab();
                        EndUpdate();
                    }
                }
            }
        }

        #endregion

        #region Private Methods

        #region Events handlers

        /// <summary>
        /// Reverse of ActivateControlsForCurrentMainTab: a label chosen in the settings panel
        /// selects the main tab page and the ribbon settings tab.
        /// </summary>
        private void _settingsUserControl_SelectedPageChanged(object sender, EventArgs e)
        {
            // Page changes that arrive while another sync pass holds the update lock are ignored
            // here.
            if (UpdateLocked)
            {
                return;
            }

            BeginUpdate();

            if (_settingsUserControl.SelectedLabel == _settingsUserControl.lblFlexGrid)
            {
                cdtMain.SelectedTab = cdtpC1FlexGrid;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1FlexGrid;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            else if (_settingsUserControl.SelectedLabel == _settingsUserControl.lblTrueDBGrid)
            {
                cdtMain.SelectedTab = cdtpC1TrueDBGrid;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1TrueDBGrid;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            else if (_settingsUserControl.SelectedLabel == _settingsUserControl.lblSchedule)
            {
                cdtMain.SelectedTab = cdtpSchedule;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1Schedule;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            else if (_settingsUserControl.SelectedLabel == _settingsUserControl.lblChart)
            {
                cdtMain.SelectedTab = cdtpC1Chart;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1Chart;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            EndUpdate();
        }


        /// <summary>
        /// Runs when the main tab changes and routes the change through
        /// ActivateControlsForCurrentMainTab.
        /// </summary>
        private void cdtMain_SelectedTabChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }
            ActivateControlsForCurrentMainTab();
        }

        /// <summary>
        /// A change in either editor refreshes both the settings panel and the ribbon, so they show
        /// the same values.
        /// </summary>
        private void _settingsUserControl_PropertiesChanged(object sender, EventArgs e)
        {
            // avoid infinite loop...
            if (UpdateLocked) return;

            _settingsUserControl.UpdateProperties();
            c1RibbonPrimitive1.UpdateProperties();
        }

        /// <summary>
        /// Mirror of the settings panel handler, for changes made on the ribbon.
        /// </summary>
        private void c1RibbonPrimitive1_PropertiesChanged(object sender, EventArgs e)
        {
            // avoid infinite loop...
            if (UpdateLocked) return;

            _settingsUserControl.UpdateProperties();
            c1RibbonPrimitive1.UpdateProperties();
        }
        #endregion

        #endregion

        #region Designer Code

        /// <summary>
        /// Owns the two image lists created in InitializeComponent; they are released when it is
        /// disposed.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><b>true</b> if managed resources should be disposed; otherwise, <b>false</b>.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1RibbonBasedPreview));
            this.ilSmall = new System.Windows.Forms.ImageList(this.components);
            this.ilLarge = new System.Windows.Forms.ImageList(this.components);
            this._settingsUserControl = new GardeRel.Controls.PreviewControls.SettingsUserControl();
            this.ccdRight = new C1.Win.Command.CalviNixDock();
            this.cdtRight = new C1.Win.Command.C1DockingTab();
            this.cdtpC1ControlsSettings = new C1.Win.Command.C1DockingTabPage();
            this.cdtpOutBar = new C1.Win.Command.C1DockingTabPage();
            this.c1OutBarPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1OutBarPrimitive();
            this.cdtMain = new C1.Win.Command.C1DockingTab();
            this.cdtpC1FlexGrid = new C1.Win.Command.C1DockingTabPage();
            this.c1FlexGridPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1FlexGridPrimitive();
            this.cdtpC1TrueDBGrid = new C1.Win.Command.C1DockingTabPage();
            this.c1TrueDBGridPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1TrueDBGridPrimitive();
            this.cdtpSchedule = new C1.Win.Command.C1DockingTabPage();
            this.c1SchedulePrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1SchedulePrimitive();
            this.cdtpC1Chart = new C1.Win.Command.C1DockingTabPage();
            this.c1ChartPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1ChartPrimitive();
            this.c1StatusBarPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1StatusBarPrimitive();
            this.c1RibbonPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1RibbonPrimitive();
            this._settingsUserControl.SuspendLayout();
            this.ccdRight.SuspendLayout();
            this.cdtRight.SuspendLayout();
            this.cdtpC1ControlsSettings.SuspendLayout();
            this.cdtpOutBar.SuspendLayout();
            this.cdtMain.SuspendLayout();
            this.cdtpC1FlexGrid.SuspendLayout();
            this.cdtpC1TrueDBGrid.SuspendLayout();
            this.cdtpSchedule.SuspendLayout();
            this.cdtpC1Chart.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilSmall
            // 
            this.ilSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSmall.ImageStream")));
            this.ilSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSmall.Images.SetKeyName(0, "FileNew.png");
            this.ilSmall.Images.SetKeyName(1, "DatabaseQueryNew.png");
            this.ilSmall.Images.SetKeyName(2, "FileOpen.png");
            this.ilSmall.Images.SetKeyName(3, "FileClose.png");
            this.ilSmall.Images.SetKeyName(4, "FileSave.png");
            this.ilSmall.Images.SetKeyName(5, "FileSaveAs.png");
            this.ilSmall.Images.SetKeyName(6, "FilePrint.png");
            this.ilSmall.Images.SetKeyName(7, "Undo.png");
            this.ilSmall.Images.SetKeyName(8, "Redo.png");
            this.ilSmall.Images.SetKeyName(9, "Cut.png");
            this.ilSmall.Images.SetKeyName(10, "Copy.png");
            this.ilSmall.Images.SetKeyName(11, "Paste.png");
            this.ilSmall.Images.SetKeyName(12, "SlicerDelete.png");
            this.ilSmall.Images.SetKeyName(13, "FindDialogExcel.png");
            this.ilSmall.Images.SetKeyName(14, "FontBold.PNG");
            this.ilSmall.Images.SetKeyName(15, "FontItalic_SmallImage.PNG");
            this.ilSmall.Images.SetKeyName(16, "FontUnderline_SmallImage.PNG");
            this.ilSmall.Images.SetKeyName(17, "FontStrikeout_SmallImage.PNG");
            this.ilSmall.Images.SetKeyName(18, "AlignLeft.png");
            this.ilSmall.Images.SetKeyName(19, "AlignCenter.png");
            this.ilSmall.Images.SetKeyName(20, "AlignRight.png");
            this.ilSmall.Images.SetKeyName(21, "AlignJustify.png");
            this.ilSmall.Images.SetKeyName(22, "FontDialog.png");
            this.ilSmall.Images.SetKeyName(23, "FontColorCycle.png");
            this.ilSmall.Images.SetKeyName(24, "MacroRecord.png");
            this.ilSmall.Images.SetKeyName(25, "ViewNormalViewExcel.png");
            this.ilSmall.Images.SetKeyName(26, "ViewDraftView.png");
            this.ilSmall.Images.SetKeyName(27, "ViewOutlineView.png");
            this.ilSmall.Images.SetKeyName(28, "Normal.png");
            this.ilSmall.Images.SetKeyName(29, "Inverted.png");
            this.ilSmall.Images.SetKeyName(30, "FormView.png");
            this.ilSmall.Images.SetKeyName(31, "GroupBy.png");
            this.ilSmall.Images.SetKeyName(32, "Multiline.png");
            this.ilSmall.Images.SetKeyName(33, "Hierarchical.png");
            this.ilSmall.Images.SetKeyName(34, "TableInsertGallery.png");
            this.ilSmall.Images.SetKeyName(35, "tree.png");
            this.ilSmall.Images.SetKeyName(36, "OutlineSubtotals.png");
            this.ilSmall.Images.SetKeyName(37, "DailyView.png");
            this.ilSmall.Images.SetKeyName(38, "WeeklyView.png");
            this.ilSmall.Images.SetKeyName(39, "WorkWeek.png");
            this.ilSmall.Images.SetKeyName(40, "MonthlyView.png");
            this.ilSmall.Images.SetKeyName(41, "BorderBottom.png");
            this.ilSmall.Images.SetKeyName(42, "BorderTop.png");
            this.ilSmall.Images.SetKeyName(43, "BorderLeft.png");
            this.ilSmall.Images.SetKeyName(44, "BorderRight.png");
            this.ilSmall.Images.SetKeyName(45, "C1TopicBarSmall.png");
            this.ilSmall.Images.SetKeyName(46, "SlicerSettings.png");
            this.ilSmall.Images.SetKeyName(47, "TimeScaleMenu.png");
            this.ilSmall.Images.SetKeyName(48, "MinimizeRibbon.png");
            this.ilSmall.Images.SetKeyName(49, "MaximizeRibbon.png");
            // 
            // ilLarge
            // 
            this.ilLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLarge.ImageStream")));
            this.ilLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.ilLarge.Images.SetKeyName(0, "TableInsertGallery.png");
            this.ilLarge.Images.SetKeyName(1, "tree.png");
            this.ilLarge.Images.SetKeyName(2, "OutlineSubtotals.png");
            this.ilLarge.Images.SetKeyName(3, "NormalLarge.png");
            this.ilLarge.Images.SetKeyName(4, "InvertedLarge.png");
            this.ilLarge.Images.SetKeyName(5, "FormViewLarge.png");
            this.ilLarge.Images.SetKeyName(6, "GroupByLarge.png");
            this.ilLarge.Images.SetKeyName(7, "MultilineLarge.png");
            this.ilLarge.Images.SetKeyName(8, "HierarchicalLarge.png");
            this.ilLarge.Images.SetKeyName(9, "DailyView.png");
            this.ilLarge.Images.SetKeyName(10, "WeeklyView.png");
            this.ilLarge.Images.SetKeyName(11, "WorkWeek.png");
            this.ilLarge.Images.SetKeyName(12, "MonthlyView.png");
            this.ilLarge.Images.SetKeyName(13, "TimeScaleMenu.png");
            // 
            // _settingsUserControl
            // 
            this._settingsUserControl.Dock = DockStyle.Fill;
            this._settingsUserControl.Location = new System.Drawing.Point(888, 156);
            this._settingsUserControl.Name = "ccdRight";
            this._settingsUserControl.Size = new System.Drawing.Size(282, 555);
            // 
            // ccdRight
            // 
            this.ccdRight.Controls.Add(this.cdtRight);
            this.ccdRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.ccdRight.AllowFloat = false;
            this.ccdRight.Id = 1;
            this.ccdRight.Location = new System.Drawing.Point(888, 156);
            this.ccdRight.Name = "ccdRight";
            this.ccdRight.Size = new System.Drawing.Size(282, 555);
            // 
            // cdtRight
            // 
            this.cdtRight.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.cdtRight.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.cdtRight.CanAutoHide = true;
            this.cdtRight.CanCloseTabs = true;
            this.cdtRight.CanMoveTabs = true;
            this.cdtRight.Controls.Add(this.cdtpC1ControlsSettings);
            this.cdtRight.Controls.Add(this.cdtpOutBar);
            this.cdtRight.ImageList = this.ilSmall;
            this.cdtRight.Location = new System.Drawing.Point(0, 0);
            this.cdtRight.Name = "cdtRight";
            this.cdtRight.SelectedTabBold = true;
            this.cdtRight.ShowCaption = true;
            this.cdtRight.ShowTabList = true;
            this.cdtRight.Size = new System.Drawing.Size(282, 555);
            this.cdtRight.TabIndex = 9;
            this.cdtRight.TabSizeMode = C1.Win.Command.TabSizeModeEnum.EqualSize;
            this.cdtRight.TabsSpacing = 5;
            // 
            // cdtpC1ControlsSettings
            // 
            this.cdtpC1ControlsSettings.CaptionVisible = true;
            this.cdtpC1ControlsSettings.Controls.Add(this._settingsUserControl);
            this.cdtpC1ControlsSettings.ImageIndex = 46;
            this.cdtpC1ControlsSettings.Location = new System.Drawing.Point(3, 0);
            this.cdtpC1ControlsSettings.Name = "cdtpC1ControlsSettings";
            this.cdtpC1ControlsSettings.Size = new System.Drawing.Size(279, 530);
            this.cdtpC1ControlsSettings.TabIndex = 1;
            this.cdtpC1ControlsSettings.Text = "Settings";

            this._settingsUserControl.SelectedPageChanged += new EventHandler(this._settingsUserControl_SelectedPageChanged);
            this._settingsUserControl.PropertiesChanged += new EventHandler(this._settingsUserControl_PropertiesChanged);
            // 
            // cdtpOutBar
            // 
            this.cdtpOutBar.CaptionVisible = true;
            this.cdtpOutBar.Controls.Add(this.c1OutBarPrimitive1);
            this.cdtpOutBar.ImageIndex = 45;
            this.cdtpOutBar.Location = new System.Drawing.Point(3, 0);
            this.cdtpOutBar.Name = "cdtpOutBar";
            this.cdtpOutBar.Size = new System.Drawing.Size(279, 530);
            this.cdtpOutBar.TabIndex = 0;
            this.cdtpOutBar.Text = "C1OutBar";
            // 
            // c1OutBarPrimitive1
            // 
            this.c1OutBarPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1OutBarPrimitive1.Location = new System.Drawing.Point(0, 20);
            this.c1OutBarPrimitive1.Name = "c1OutBarPrimitive1";
            this.c1OutBarPrimitive1.Size = new System.Drawing.Size(279, 510);
            this.c1OutBarPrimitive1.TabIndex = 0;
            // 
            // cdtMain
            // 
            this.cdtMain.Controls.Add(this.cdtpC1FlexGrid);
            this.cdtMain.Controls.Add(this.cdtpC1TrueDBGrid);
            this.cdtMain.Controls.Add(this.cdtpSchedule);
            this.cdtMain.Controls.Add(this.cdtpC1Chart);
            this.cdtMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cdtMain.Location = new System.Drawing.Point(266, 156);
            this.cdtMain.Name = "cdtMain";
            this.cdtMain.Size = new System.Drawing.Size(622, 555);
            this.cdtMain.TabIndex = 12;
            this.cdtMain.TabsSpacing = 5;
            this.cdtMain.SelectedTabChanged += new System.EventHandler(this.cdtMain_SelectedTabChanged);
            // 
            // cdtpC1FlexGrid
            // 
            this.cdtpC1FlexGrid.Controls.Add(this.c1FlexGridPrimitive1);
            this.cdtpC1FlexGrid.Location = new System.Drawing.Point(1, 24);
            this.cdtpC1FlexGrid.Name = "cdtpC1FlexGrid";
            this.cdtpC1FlexGrid.Size = new System.Drawing.Size(620, 530);
            this.cdtpC1FlexGrid.TabIndex = 0;
            this.cdtpC1FlexGrid.Text = "C1FlexGrid";
            // 
            // c1FlexGridPrimitive1
            // 
            this.c1FlexGridPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1FlexGridPrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1FlexGridPrimitive1.Name = "c1FlexGridPrimitive1";
            this.c1FlexGridPrimitive1.Size = new System.Drawing.Size(620, 530);
            this.c1FlexGridPrimitive1.TabIndex = 0;
            // 
            // cdtpC1TrueDBGrid
            // 
            this.cdtpC1TrueDBGrid.Controls.Add(this.c1TrueDBGridPrimitive1);
            this.cdtpC1TrueDBGrid.Location = new System.Drawing.Point(1, 24);
            this.cdtpC1TrueDBGrid.Name = "cdtpC1TrueDBGrid";
            this.cdtpC1TrueDBGrid.Size = new System.Drawing.Size(620, 530);
            this.cdtpC1TrueDBGrid.TabIndex = 2;
            this.cdtpC1TrueDBGrid.Text = "C1TrueDBGrid";
            // 
            // c1TrueDBGridPrimitive1
            // 
            this.c1TrueDBGridPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1TrueDBGridPrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1TrueDBGridPrimitive1.Name = "c1TrueDBGridPrimitive1";
            this.c1TrueDBGridPrimitive1.Size = new System.Drawing.Size(620, 530);
            this.c1TrueDBGridPrimitive1.TabIndex = 0;
            // 
            // cdtpSchedule
            // 
            this.cdtpSchedule.Controls.Add(this.c1SchedulePrimitive1);
            this.cdtpSchedule.Location = new System.Drawing.Point(1, 24);
            this.cdtpSchedule.Name = "cdtpSchedule";
            this.cdtpSchedule.Size = new System.Drawing.Size(620, 530);
            this.cdtpSchedule.TabIndex = 1;
            this.cdtpSchedule.Text = "C1Schedule";
            // 
            // c1SchedulePrimitive1
            // 
            this.c1SchedulePrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1SchedulePrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1SchedulePrimitive1.Name = "c1SchedulePrimitive1";
            this.c1SchedulePrimitive1.Size = new System.Drawing.Size(620, 530);
            this.c1SchedulePrimitive1.TabIndex = 0;
            // 
            // cdtpC1Chart
            // 
            this.cdtpC1Chart.Controls.Add(this.c1ChartPrimitive1);
            this.cdtpC1Chart.Location = new System.Drawing.Point(1, 24);
            this.cdtpC1Chart.Name = "cdtpC1Chart";
            this.cdtpC1Chart.Size = new System.Drawing.Size(620, 530);
            this.cdtpC1Chart.TabIndex = 3;
            this.cdtpC1Chart.Text = "FlexChart";
            // 
            // c1ChartPrimitive1
            // 
            this.c1ChartPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1ChartPrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1ChartPrimitive1.Name = "c1ChartPrimitive1";
            this.c1ChartPrimitive1.Size = new System.Drawing.Size(620, 530);
            this.c1ChartPrimitive1.TabIndex = 0;
            // 
            // c1StatusBarPrimitive1
            // 
            this.c1StatusBarPrimitive1.AutoSize = true;
            this.c1StatusBarPrimitive1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.c1StatusBarPrimitive1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.c1StatusBarPrimitive1.Location = new System.Drawing.Point(0, 711);
            this.c1StatusBarPrimitive1.Name = "c1StatusBarPrimitive1";
            this.c1StatusBarPrimitive1.Size = new System.Drawing.Size(1170, 22);
            this.c1StatusBarPrimitive1.TabIndex = 16;
            // 
            // c1RibbonPrimitive1
            // 
            this.c1RibbonPrimitive1.AutoSize = true;
            this.c1RibbonPrimitive1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.c1RibbonPrimitive1.Dock = DockStyle.Top;
            this.c1RibbonPrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1RibbonPrimitive1.Name = "c1RibbonPrimitive1";
            this.c1RibbonPrimitive1.ShowRefreshButton = false;
            this.c1RibbonPrimitive1.Size = new System.Drawing.Size(1170, 156);
            this.c1RibbonPrimitive1.TabIndex = 17;
            this.c1RibbonPrimitive1.PropertiesChanged += new System.EventHandler(c1RibbonPrimitive1_PropertiesChanged);
            // 
            // C1RibbonBasedPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cdtMain);
            this.Controls.Add(this.ccdRight);
            this.Controls.Add(this.c1StatusBarPrimitive1);
            this.Controls.Add(this.c1RibbonPrimitive1);
            this.Name = "C1RibbonBasedPreview";
            this.Size = new System.Drawing.Size(1170, 733);
            this._settingsUserControl.ResumeLayout(false);
            this.ccdRight.ResumeLayout(false);
            this.cdtRight.ResumeLayout(false);
            this.cdtpC1ControlsSettings.ResumeLayout(false);
            this.cdtpOutBar.ResumeLayout(false);
            this.cdtMain.ResumeLayout(false);
            this.cdtpC1FlexGrid.ResumeLayout(false);
            this.cdtpC1TrueDBGrid.ResumeLayout(false);
            this.cdtpSchedule.ResumeLayout(false);
            this.cdtpC1Chart.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private C1DockingTabPage cdtpC1FlexGrid;
        private C1DockingTabPage cdtpSchedule;
        /// <summary>
        /// Main tab control whose four pages each hold one preview primitive; its selection drives
        /// the sync.
        /// </summary>
        private C1DockingTab cdtMain;
        /// <summary>
        /// Right dock; its cdtRight tabs hold the settings panel and the outbar.
        /// </summary>
        private CalviNixDock ccdRight;
        private C1.Win.Command.C1DockingTab cdtRight;
        private C1DockingTabPage cdtpOutBar;
        private C1DockingTabPage cdtpC1ControlsSettings;

        /// <summary>
        /// Settings editor in the right dock; its label selection and property changes are handled
        /// above.
        /// </summary>
        private SettingsUserControl _settingsUserControl;

        private C1OutBarPrimitive c1OutBarPrimitive1;
        private C1DockingTabPage cdtpC1TrueDBGrid;
        private C1FlexGridPrimitive c1FlexGridPrimitive1;
        private C1TrueDBGridPrimitive c1TrueDBGridPrimitive1;
        private C1SchedulePrimitive c1SchedulePrimitive1;
        private C1DockingTabPage cdtpC1Chart;
        private C1ChartPrimitive c1ChartPrimitive1;
        private C1StatusBarPrimitive c1StatusBarPrimitive1;
        /// <summary>
        /// Ribbon editor docked at the top; OnLoad wires it to the same primitives as the settings
        /// panel.
        /// </summary>
        private C1RibbonPrimitive c1RibbonPrimitive1;


        #endregion
    }
}
