/*
 * Hosts four preview primitives (flex grid, true DB grid, schedule and chart) on the tabs of a
 * main docking tab, with a settings panel docked on the right and a main menu with toolbars across
 * the top. The selected main tab and the settings page follow each other in both directions.
 * Property changes made through the menu refresh the settings panel, and changes made in the
 * settings panel refresh the menu. OnLoad hands the same primitive instances to both the settings
 * control and the menu, so both act on the same objects. Handlers return early while UpdateLocked
 * is true, and programmatic selections are wrapped in BeginUpdate/EndUpdate.
 */
using System.Windows.Forms;
using GardeRel.Core.Win;
using GardeRel.Controls.PreviewPrimitives;
using C1.Win.Command;
using C1.Win.Themes;
using System;
using System.Drawing;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace GardeRel.Controls.PreviewControls
{
   
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public class CalviNixBasedPreview : ThemePreviewBase
    {
        /// <summary>
        /// Last raw Params string; the setter compares it by string value.
        /// </summary>
        private string _params;

        public override string Params 
        {
            get 
            { 
                return _params; 
            }
            set 
            {
                // Assigning the stored value again does nothing, even if the user has since
                // switched tabs by hand.
                if (_params == value)
                {
                    return;
                }
                _params = value;

                int tabIndex;
                // A non-numeric value such as "abc" is still stored but leaves the tab unchanged;
                // null is stored the same way.
                if (_params != null && int.TryParse(_params, out tabIndex))
                {
                    this.BeginUpdate();
                    this.cdtMain.SelectedIndex = tabIndex;
                    // The settings page is synced here directly, because the tab-change handler
                    // returns early while UpdateLocked is true.
                    this.ActivateControlsForCurrentMainTab();
                    this.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Text comes from the localized Strings resources, so no instance is needed.
        /// </summary>
        public static string Caption
        {
            get
            {
                return Strings.CalviNixBasedPreview.Caption;
            }
        }

                
        public static string Tooltip
        {
            get
            {
                return Strings.CalviNixBasedPreview.Tooltip;
            }
        }

        /// <summary>
        /// Only builds the control tree; the primitives are linked to the settings panel and menu
        /// in OnLoad.
        /// </summary>
        public CalviNixBasedPreview()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Maps the selected main tab to its settings label and runs that label's click handler as
        /// if the user had clicked it. A tab with no matching label leaves the settings panel as it
        /// was.
        /// </summary>
        private void ActivateControlsForCurrentMainTab()
        {
            this.BeginUpdate();

            if (this.cdtMain.SelectedTab == this.cdtpC1FlexGrid)
            {
                this._settingsUserControl.LabelCaption_Click(this._settingsUserControl.lblFlexGrid, EventArgs.Empty);
            }
            else if (this.cdtMain.SelectedTab == this.cdtpC1TrueDBGrid)
            {
                this._settingsUserControl.LabelCaption_Click(this._settingsUserControl.lblTrueDBGrid, EventArgs.Empty);
            }
            else if (this.cdtMain.SelectedTab == this.cdtpSchedule)
            {
                this._settingsUserControl.LabelCaption_Click(this._settingsUserControl.lblSchedule, EventArgs.Empty);
            }
            else if (this.cdtMain.SelectedTab == this.cdtpC1Chart)
            {
                this._settingsUserControl.LabelCaption_Click(this._settingsUserControl.lblChart, EventArgs.Empty);
            }

            this.EndUpdate();
        }

        private void cdtMain_SelectedTabChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
            { 
                return;
            }

            this.ActivateControlsForCurrentMainTab();
        }

        /// <summary>
        /// A menu-side property change is pushed to the settings panel.
        /// </summary>
        private void c1MainMenuPrimitive1_PropertiesChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
            { 
                return;
            }
                        
            this._settingsUserControl.UpdateProperties();
        }

        /// <summary>
        /// Reverse of ActivateControlsForCurrentMainTab: the label now selected in the settings
        /// panel picks the matching main tab. An unmatched label changes nothing.
        /// </summary>
        private void _settingsUserControl_SelectedPageChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
            { 
                return;
            }
            
            this.BeginUpdate();

            if (this._settingsUserControl.SelectedLabel == this._settingsUserControl.lblFlexGrid)
            {
                this.cdtMain.SelectedTab = this.cdtpC1FlexGrid;
            }
            else if (this._settingsUserControl.SelectedLabel == this._settingsUserControl.lblTrueDBGrid)
            {
                this.cdtMain.SelectedTab = this.cdtpC1TrueDBGrid;
            }
            else if (this._settingsUserControl.SelectedLabel == this._settingsUserControl.lblSchedule)
            {
                this.cdtMain.SelectedTab = this.cdtpSchedule;
            }
            else if (this._settingsUserControl.SelectedLabel == this._settingsUserControl.lblChart)
            {
                this.cdtMain.SelectedTab = this.cdtpC1Chart;
            }

            this.EndUpdate();
        }

        /// <summary>
        /// A settings-side property change is pushed to the menu, mirroring the handler for the
        /// menu.
        /// </summary>
        private void _settingsUserControl_PropertiesChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
            { 
                return;
            }

            this.c1MainMenuPrimitive1.UpdateProperties();
        }

        /// <summary>
        /// The primitive references are assigned after base.OnLoad, so both consumers see the
        /// instances created in InitializeComponent.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this._settingsUserControl.C1FlexGrid = this.c1FlexGridPrimitive1;
            this._settingsUserControl.C1TrueDBGrid = this.c1TrueDBGridPrimitive1;
            this._settingsUserControl.C1Schedule = this.c1SchedulePrimitive1;
            this._settingsUserControl.C1Chart = this.c1ChartPrimitive1;

            this.c1MainMenuPrimitive1.C1FlexGrid = this.c1FlexGridPrimitive1;
            this.c1MainMenuPrimitive1.C1TrueDBGrid = this.c1TrueDBGridPrimitive1;
            this.c1MainMenuPrimitive1.C1Schedule = this.c1SchedulePrimitive1;
            this.c1MainMenuPrimitive1.C1Chart = this.c1ChartPrimitive1;

            // This must follow the menu's C1Schedule assignment, because it reads the schedule
            // primitive back through the menu.
            this.c1MainMenuPrimitive1.C1Schedule.Calendar.Schedule = this.c1SchedulePrimitive1.Schedule;
        }

        /// <summary>
        /// The whole control tree is themed first; the chart and schedule primitives then also
        /// receive the theme through their own ApplyTheme.
        /// </summary>
        public override void ApplyTheme()
        {
            base.ApplyTheme();

            var theme = this.Theme;
            C1.Win.Themes.C1ThemeController.ApplyThemeToControlTree(this, theme, null, false);
            c1ChartPrimitive1.ApplyTheme(theme);
            c1SchedulePrimitive1.ApplyTheme(theme);
        }

        protected override void Dispose(bool disposing)
        {
            // The components container owns the image list, so disposing it frees those images.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// cdtMain is added to Controls before the docks. WinForms docks earlier-added controls
        /// last, so the Fill tab takes the space left by the top, right and menu docks.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalviNixBasedPreview));
            this.ilSmall = new System.Windows.Forms.ImageList(this.components);
            this.ccdTop = new C1.Win.Command.CalviNixDock();
            this.c1StatesToolbar1 = new GardeRel.Controls.PreviewPrimitives.C1StatesToolbar();
            this.c1MainMenuPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1MainMenuPrimitive();
            this.c1FormatToolbar1 = new GardeRel.Controls.PreviewPrimitives.C1FormatToolbar();
            this.c1EditToolbar1 = new GardeRel.Controls.PreviewPrimitives.C1EditToolbar();
            this.c1FileToolBar1 = new GardeRel.Controls.PreviewPrimitives.C1FileToolBar();
            this._settingsUserControl = new SettingsUserControl();
            this.ccdRight = new C1.Win.Command.CalviNixDock();
            this.cdtRight = new C1.Win.Command.C1DockingTab();
            this.cdtpC1ControlsSettings = new C1.Win.Command.C1DockingTabPage();
            this.cdtMain = new C1.Win.Command.C1DockingTab();
            this.cdtpC1FlexGrid = new C1.Win.Command.C1DockingTabPage();
            this.c1FlexGridPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1FlexGridPrimitive();
            this.cdtpC1TrueDBGrid = new C1.Win.Command.C1DockingTabPage();
            this.c1TrueDBGridPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1TrueDBGridPrimitive();
            this.cdtpSchedule = new C1.Win.Command.C1DockingTabPage();
            this.c1SchedulePrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1SchedulePrimitive();
            this.cdtpC1Chart = new C1.Win.Command.C1DockingTabPage();
            this.c1ChartPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1ChartPrimitive();
            this.ccdTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ccdRight)).BeginInit();
            this.ccdRight.SuspendLayout();
            this._settingsUserControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cdtRight)).BeginInit();
            this.cdtRight.SuspendLayout();
            this.cdtpC1ControlsSettings.SuspendLayout();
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
            // 
            // ccdTop
            // 
            this.ccdTop.Controls.Add(this.c1StatesToolbar1);
            this.ccdTop.Controls.Add(this.c1FormatToolbar1);
            this.ccdTop.Controls.Add(this.c1EditToolbar1);
            this.ccdTop.Controls.Add(this.c1FileToolBar1);
            this.ccdTop.Id = 1;
            this.ccdTop.Location = new System.Drawing.Point(0, 21);
            this.ccdTop.Name = "ccdTop";
            this.ccdTop.Size = new System.Drawing.Size(1216, 72);
            // 
            // c1StatesToolbar1
            // 
            this.c1StatesToolbar1.CommandHolder = null;
            this.c1StatesToolbar1.Location = new System.Drawing.Point(270, 0);
            this.c1StatesToolbar1.MainMenuPrimitive = this.c1MainMenuPrimitive1;
            this.c1StatesToolbar1.Name = "c1StatesToolbar1";
            this.c1StatesToolbar1.Size = new System.Drawing.Size(287, 26);
            // 
            // c1MainMenuPrimitive1
            // 
            this.c1MainMenuPrimitive1.AutoSize = true;
            this.c1MainMenuPrimitive1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.c1MainMenuPrimitive1.Dock = System.Windows.Forms.DockStyle.Top;
            this.c1MainMenuPrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1MainMenuPrimitive1.Name = "c1MainMenuPrimitive1";
            this.c1MainMenuPrimitive1.Size = new System.Drawing.Size(1216, 21);
            this.c1MainMenuPrimitive1.TabIndex = 14;
            this.c1MainMenuPrimitive1.PropertiesChanged += new System.EventHandler(this.c1MainMenuPrimitive1_PropertiesChanged);
            // 
            // c1FormatToolbar1
            // 
            this.c1FormatToolbar1.CommandHolder = null;
            this.c1FormatToolbar1.Location = new System.Drawing.Point(1, 27);
            this.c1FormatToolbar1.MainMenuPrimitive = this.c1MainMenuPrimitive1;
            this.c1FormatToolbar1.Name = "c1FormatToolbar1";
            this.c1FormatToolbar1.Size = new System.Drawing.Size(531, 26);
            // 
            // c1EditToolbar1
            // 
            this.c1EditToolbar1.CommandHolder = null;
            this.c1EditToolbar1.Location = new System.Drawing.Point(108, 0);
            this.c1EditToolbar1.MainMenuPrimitive = this.c1MainMenuPrimitive1;
            this.c1EditToolbar1.Name = "c1EditToolbar1";
            this.c1EditToolbar1.Size = new System.Drawing.Size(160, 26);
            // 
            // c1FileToolBar1
            // 
            this.c1FileToolBar1.CommandHolder = null;
            this.c1FileToolBar1.Location = new System.Drawing.Point(1, 0);
            this.c1FileToolBar1.MainMenuPrimitive = this.c1MainMenuPrimitive1;
            this.c1FileToolBar1.Name = "c1FileToolBar1";
            this.c1FileToolBar1.ShowRefreshButton = false;
            this.c1FileToolBar1.Size = new System.Drawing.Size(106, 26);
            // 
            // ccdRight
            // 
            this.ccdRight.Controls.Add(this.cdtRight);
            this.ccdRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.ccdRight.AllowFloat = false;
            this.ccdRight.Id = 2;
            this.ccdRight.Location = new System.Drawing.Point(923, 93);
            this.ccdRight.Name = "ccdRight";
            this.ccdRight.Size = new System.Drawing.Size(293, 572);
            // 
            // _settingsUserControl
            // 
            this._settingsUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._settingsUserControl.Location = new System.Drawing.Point(923, 93);
            this._settingsUserControl.Name = "_settingsUserControl";
            this._settingsUserControl.Size = new System.Drawing.Size(293, 572);
            this._settingsUserControl.SelectedPageChanged += new System.EventHandler(this._settingsUserControl_SelectedPageChanged);
            this._settingsUserControl.PropertiesChanged += new System.EventHandler(this._settingsUserControl_PropertiesChanged);
            // 
            // cdtRight
            // 
            this.cdtRight.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.cdtRight.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.cdtRight.CanAutoHide = true;
            this.cdtRight.CanMoveTabs = true;
            this.cdtRight.Controls.Add(this.cdtpC1ControlsSettings);
            this.cdtRight.ImageList = this.ilSmall;
            this.cdtRight.Location = new System.Drawing.Point(0, 0);
            this.cdtRight.Name = "cdtRight";
            this.cdtRight.SelectedTabBold = true;
            this.cdtRight.ShowCaption = true;
            this.cdtRight.ShowTabList = true;
            this.cdtRight.Size = new System.Drawing.Size(293, 572);
            this.cdtRight.TabIndex = 8;
            this.cdtRight.TabSizeMode = C1.Win.Command.TabSizeModeEnum.AutoSize;
            // 
            // cdtpC1ControlsSettings
            // 
            this.cdtpC1ControlsSettings.CaptionVisible = true;
            this.cdtpC1ControlsSettings.Controls.Add(this._settingsUserControl);
            this.cdtpC1ControlsSettings.ImageIndex = 46;
            this.cdtpC1ControlsSettings.Location = new System.Drawing.Point(3, 0);
            this.cdtpC1ControlsSettings.Name = "cdtpC1ControlsSettings";
            this.cdtpC1ControlsSettings.Size = new System.Drawing.Size(290, 547);
            this.cdtpC1ControlsSettings.TabIndex = 1;
            this.cdtpC1ControlsSettings.Text = "Settings";
            // 
            // cdtMain
            // 
            this.cdtMain.Controls.Add(this.cdtpC1FlexGrid);
            this.cdtMain.Controls.Add(this.cdtpC1TrueDBGrid);
            this.cdtMain.Controls.Add(this.cdtpSchedule);
            this.cdtMain.Controls.Add(this.cdtpC1Chart);
            this.cdtMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cdtMain.Location = new System.Drawing.Point(266, 93);
            this.cdtMain.Name = "cdtMain";
            this.cdtMain.Size = new System.Drawing.Size(657, 572);
            this.cdtMain.TabIndex = 11;
            this.cdtMain.SelectedTabChanged += new System.EventHandler(this.cdtMain_SelectedTabChanged);
            // 
            // cdtpC1FlexGrid
            // 
            this.cdtpC1FlexGrid.Controls.Add(this.c1FlexGridPrimitive1);
            this.cdtpC1FlexGrid.Location = new System.Drawing.Point(1, 24);
            this.cdtpC1FlexGrid.Name = "cdtpC1FlexGrid";
            this.cdtpC1FlexGrid.Size = new System.Drawing.Size(655, 547);
            this.cdtpC1FlexGrid.TabIndex = 0;
            this.cdtpC1FlexGrid.Text = "C1FlexGrid";
            // 
            // c1FlexGridPrimitive1
            // 
            this.c1FlexGridPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1FlexGridPrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1FlexGridPrimitive1.Name = "c1FlexGridPrimitive1";
            this.c1FlexGridPrimitive1.Size = new System.Drawing.Size(655, 547);
            this.c1FlexGridPrimitive1.TabIndex = 0;
            // 
            // cdtpC1TrueDBGrid
            // 
            this.cdtpC1TrueDBGrid.Controls.Add(this.c1TrueDBGridPrimitive1);
            this.cdtpC1TrueDBGrid.Location = new System.Drawing.Point(1, 24);
            this.cdtpC1TrueDBGrid.Name = "cdtpC1TrueDBGrid";
            this.cdtpC1TrueDBGrid.Size = new System.Drawing.Size(655, 547);
            this.cdtpC1TrueDBGrid.TabIndex = 2;
            this.cdtpC1TrueDBGrid.Text = "C1TrueDBGrid";
            // 
            // c1TrueDBGridPrimitive1
            // 
            this.c1TrueDBGridPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1TrueDBGridPrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1TrueDBGridPrimitive1.Name = "c1TrueDBGridPrimitive1";
            this.c1TrueDBGridPrimitive1.Size = new System.Drawing.Size(655, 547);
            this.c1TrueDBGridPrimitive1.TabIndex = 0;
            // 
            // cdtpSchedule
            // 
            this.cdtpSchedule.Controls.Add(this.c1SchedulePrimitive1);
            this.cdtpSchedule.Location = new System.Drawing.Point(1, 24);
            this.cdtpSchedule.Name = "cdtpSchedule";
            this.cdtpSchedule.Size = new System.Drawing.Size(655, 547);
            this.cdtpSchedule.TabIndex = 1;
            this.cdtpSchedule.Text = "C1Schedule";
            // 
            // c1SchedulePrimitive1
            // 
            this.c1SchedulePrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1SchedulePrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1SchedulePrimitive1.Name = "c1SchedulePrimitive1";
            this.c1SchedulePrimitive1.Size = new System.Drawing.Size(655, 547);
            this.c1SchedulePrimitive1.TabIndex = 0;
            // 
            // cdtpC1Chart
            // 
            this.cdtpC1Chart.Controls.Add(this.c1ChartPrimitive1);
            this.cdtpC1Chart.Location = new System.Drawing.Point(1, 24);
            this.cdtpC1Chart.Name = "cdtpC1Chart";
            this.cdtpC1Chart.Size = new System.Drawing.Size(655, 547);
            this.cdtpC1Chart.TabIndex = 3;
            this.cdtpC1Chart.Text = "FlexChart";
            // 
            // c1ChartPrimitive1
            // 
            this.c1ChartPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1ChartPrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1ChartPrimitive1.Name = "c1ChartPrimitive1";
            this.c1ChartPrimitive1.Size = new System.Drawing.Size(655, 547);
            this.c1ChartPrimitive1.TabIndex = 0;
            // 
            // CalviNixBasedPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.cdtMain);
            this.Controls.Add(this.ccdRight);
            this.Controls.Add(this.ccdTop);
            this.Controls.Add(this.c1MainMenuPrimitive1);
            this.Name = "CalviNixBasedPreview";
            this.Size = new System.Drawing.Size(1216, 665);
            this.ccdTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ccdRight)).EndInit();
            this._settingsUserControl.ResumeLayout(false);
            this.ccdRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cdtRight)).EndInit();
            this.cdtRight.ResumeLayout(false);
            this.cdtpC1ControlsSettings.ResumeLayout(false);
            this.cdtMain.ResumeLayout(false);
            this.cdtpC1FlexGrid.ResumeLayout(false);
            this.cdtpC1TrueDBGrid.ResumeLayout(false);
            this.cdtpSchedule.ResumeLayout(false);
            this.cdtpC1Chart.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Owner of the non-control components created in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList ilSmall;
        private C1.Win.Command.CalviNixDock ccdTop;
        /// <summary>
        /// Gets its primitive references in OnLoad and raises SelectedPageChanged and
        /// PropertiesChanged.
        /// </summary>
        private SettingsUserControl _settingsUserControl;
        private C1.Win.Command.CalviNixDock ccdRight;
        private C1.Win.Command.C1DockingTab cdtRight;
        private C1.Win.Command.C1DockingTabPage cdtpC1ControlsSettings;
        private C1.Win.Command.C1DockingTab cdtMain;
        private C1.Win.Command.C1DockingTabPage cdtpC1FlexGrid;
        private GardeRel.Controls.PreviewPrimitives.C1FlexGridPrimitive c1FlexGridPrimitive1;
        private C1.Win.Command.C1DockingTabPage cdtpC1TrueDBGrid;
        private GardeRel.Controls.PreviewPrimitives.C1TrueDBGridPrimitive c1TrueDBGridPrimitive1;
        private C1.Win.Command.C1DockingTabPage cdtpSchedule;
        private GardeRel.Controls.PreviewPrimitives.C1SchedulePrimitive c1SchedulePrimitive1;
        private C1.Win.Command.C1DockingTabPage cdtpC1Chart;
        private GardeRel.Controls.PreviewPrimitives.C1ChartPrimitive c1ChartPrimitive1;
        /// <summary>
        /// Every toolbar in the top dock points at this menu through its MainMenuPrimitive
        /// property.
        /// </summary>
        private GardeRel.Controls.PreviewPrimitives.C1MainMenuPrimitive c1MainMenuPrimitive1;
        private GardeRel.Controls.PreviewPrimitives.C1FileToolBar c1FileToolBar1;
        private GardeRel.Controls.PreviewPrimitives.C1StatesToolbar c1StatesToolbar1;
        private GardeRel.Controls.PreviewPrimitives.C1FormatToolbar c1FormatToolbar1;
        private GardeRel.Controls.PreviewPrimitives.C1EditToolbar c1EditToolbar1;
    }
}
