/*
 * Hosts a themed preview that places a ribbon, status bar, navigation bar, a right-hand dock
 * (settings and outbar pages) and a main tab set with four control pages. The main tab, the
 * settings page and the ribbon's settings tab are kept in step in both directions: whichever one
 * the user changes drives the other two. Changes made by the code run between BeginUpdate and
 * EndUpdate, and every event handler returns at once while UpdateLocked is set. OnLoad hands the
 * four control primitives to both the settings and ribbon editors, Params picks a main tab from a
 * numeric string, and ApplyTheme pushes the current theme to every child.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using GardeRel.Controls.PreviewPrimitives;
using C1.Win.C1Ribbon;
using C1.Win.CalviNix;
using System.Drawing;

using C1.Win.Localization;
using SmartAssembly.Attributes;


namespace GardeRel.Controls.PreviewControls
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class C1RibbonBasedPreview : ThemePreviewBase
    {
        #region ctors
        /// <summary>
        /// InitializeComponent must run first, because LocalizeControl works on the child controls
        /// it creates and replaces their designer text with strings from the Strings resources for
        /// this type.
        /// </summary>
        public C1RibbonBasedPreview()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // localize
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings),
                  this, typeof(C1RibbonBasedPreview));

        }
        #endregion

        #region methods
        /// <summary>
        /// Syncs the settings page and ribbon to the selected main tab: each branch picks the
        /// matching settings page, sets the ribbon's SettingsType and shows that ribbon tab. A tab
        /// that matches none of the four branches changes nothing.
        /// </summary>
        void ActivateControlsForCurrentMainTab()
        {
            BeginUpdate();

            if (cdtMain.SelectedTab == cdtpC1FlexGrid)
            {
                c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1FlexGridPage;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1FlexGrid;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            else if (cdtMain.SelectedTab == cdtpC1TrueDBGrid)
            {
                c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1TrueDBGridPage;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1TrueDBGrid;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            else if (cdtMain.SelectedTab == cdtpSchedule)
            {
                c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1SchedulePage;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1Schedule;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
                // show calendar
                c1NavBarPrimitive1.SelectedIndex = 1;
            }
            else if (cdtMain.SelectedTab == cdtpC1Chart)
            {
                c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1ChartPage;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1Chart;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }

            EndUpdate();
        }

        /// <summary>
        /// Replaces the combo's items with one RibbonButton per enum member, labelled with the
        /// member name and tagged with the boxed value. GetValues and GetNames list members in the
        /// same order, so index i pairs each name with its value.
        /// </summary>
        void FillItems(RibbonComboBox rcb, Type type)
        {
            rcb.Items.Clear();
            Array vals = Enum.GetValues(type);
            string[] names = Enum.GetNames(type);
            for (int i = 0; i < vals.Length; i++)
            {
                RibbonButton cb = new RibbonButton(names[i]);
                cb.Tag = vals.GetValue(i);
                rcb.Items.Add(cb);
            }
        }

        /// <summary>
        /// Compares each item's Tag, read as a string, with v.ToString(), so an enum value matches
        /// the item tagged with its name. The first match is selected; if nothing matches, the
        /// selection is left as it was.
        /// </summary>
        void SelectItem(RibbonGallery rg, Object v)
        {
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
        /// Uses Equals on the Tag, so boxed enum values stored by FillItems match an enum argument
        /// of the same type and value. The first match wins, and no match leaves the selection
        /// unchanged.
        /// </summary>
        void SelectItem(RibbonComboBox rcb, Object v)
        {
            for (int i = 0; i < rcb.Items.Count; i++)
            {
                if (rcb.Items[i].Tag.Equals(v))
                {
                    rcb.SelectedIndex = i;
                    return;
                }
            }
        }
        /// <summary>
        /// base.OnLoad runs first. The calendar and the schedule primitive then share one Schedule
        /// object, so both show the same data. The settings and ribbon editors receive the same
        /// four primitive instances, so an edit through either one changes the same controls.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // apply schedule to calendar
            c1NavBarPrimitive1.Calendar.Schedule = c1SchedulePrimitive1.Schedule;

            // initialize settings primitives
            c1SettingPrimitive1.C1FlexGrid = c1FlexGridPrimitive1;
            c1SettingPrimitive1.C1TrueDBGrid = c1TrueDBGridPrimitive1;
            c1SettingPrimitive1.C1Schedule = c1SchedulePrimitive1;
            c1SettingPrimitive1.C1Chart = c1ChartPrimitive1;
            c1RibbonPrimitive1.C1FlexGrid = c1FlexGridPrimitive1;
            c1RibbonPrimitive1.C1TrueDBGrid = c1TrueDBGridPrimitive1;
            c1RibbonPrimitive1.C1Schedule = c1SchedulePrimitive1;
            c1RibbonPrimitive1.C1Chart = c1ChartPrimitive1;
        }

        #endregion

        #region overrides
        /// <summary>
        /// Applies the Theme.
        /// </summary>
        public override void ApplyTheme()
        {
            // Base theming runs first. The same theme object then goes to every child; the docking
            // tabs take it through ThemeChanged instead of ApplyTheme.
            base.ApplyTheme();

            // apply themes
            C1.Win.C1Themes.C1Theme t = this.Theme;

            c1RibbonPrimitive1.ApplyTheme(t);
            c1StatusBarPrimitive1.ApplyTheme(t);

            c1NavBarPrimitive1.ApplyTheme(t);

            cdtRight.ThemeChanged(t);
            c1SettingPrimitive1.ApplyTheme(t);
            c1OutBarPrimitive1.ApplyTheme(t);
            cdtMain.ThemeChanged(t);

            c1FlexGridPrimitive1.ApplyTheme(t);
            c1TrueDBGridPrimitive1.ApplyTheme(t);
            c1SchedulePrimitive1.ApplyTheme(t);
            c1ChartPrimitive1.ApplyTheme(t);
        }

        #endregion

        #region static
        /// <summary>
        /// Static, so callers can read the localized caption and tooltip without creating the
        /// control.
        /// </summary>
        public static string Caption
        {
            get { return Strings.C1RibbonBasedPreview.Caption; }
        }
        public static string Tooltip
        {
            get { return Strings.C1RibbonBasedPreview.Tooltip; }
        }
        #endregion

        #region private fields

        /// <summary>
        /// Last string assigned to Params, kept even when it does not parse as a number.
        /// </summary>
        private string _params;
        private System.ComponentModel.IContainer components;
        private ImageList ilSmall;
        private ImageList ilLarge;
        private C1NavBarPrimitive c1NavBarPrimitive1;
        private CalviNixDock ccdRight;
        private C1DockingTab cdtRight;
        private C1DockingTabPage cdtpC1ControlsSettings;
        private C1SettingPrimitive c1SettingPrimitive1;
        private C1DockingTabPage cdtpOutBar;
        private C1OutBarPrimitive c1OutBarPrimitive1;
        private C1DockingTab cdtMain;
        private C1DockingTabPage cdtpC1FlexGrid;
        private C1FlexGridPrimitive c1FlexGridPrimitive1;
        private C1DockingTabPage cdtpC1TrueDBGrid;
        private C1TrueDBGridPrimitive c1TrueDBGridPrimitive1;
        private C1DockingTabPage cdtpSchedule;
        private C1SchedulePrimitive c1SchedulePrimitive1;
        private C1DockingTabPage cdtpC1Chart;
        private C1ChartPrimitive c1ChartPrimitive1;
        private C1StatusBarPrimitive c1StatusBarPrimitive1;
        private C1RibbonPrimitive c1RibbonPrimitive1;
        #endregion

        #region public props
        /// <summary>
        /// Null or non-numeric strings are stored but select nothing.
        /// </summary>
        public override string Params
        {
            get
            {
                return _params;
            }
            set
            {
                // Assigning the current value again returns early, so the tab is not reselected
                // and no resync runs.
                if (_params == value) return;
                _params = value;

                int idx;
                // For example, "2" sets cdtMain.SelectedIndex to 2, then the settings page and
                // ribbon follow that tab.
                if (_params != null && int.TryParse(_params, out idx))
                {
                    this.BeginUpdate();
                    this.cdtMain.SelectedIndex = idx;
                    this.ActivateControlsForCurrentMainTab();
                    this.EndUpdate();
                }
            }
        }
        #endregion

        #region eventhandlers
        /// <summary>
        /// The reverse of ActivateControlsForCurrentMainTab: here the settings page drives the main
        /// tab and the ribbon. BeginUpdate is taken before the tab is set, so the main tab's change
        /// handler does not run a second sync.
        /// </summary>
        private void c1SettingPrimitive1_SelectedPageChanged(object sender, EventArgs e)
        {
            if (UpdateLocked) return;
            BeginUpdate();

            if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1FlexGridPage)
            {
                cdtMain.SelectedTab = cdtpC1FlexGrid;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1FlexGrid;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            else if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1TrueDBGridPage)
            {
                cdtMain.SelectedTab = cdtpC1TrueDBGrid;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1TrueDBGrid;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            else if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1SchedulePage)
            {
                cdtMain.SelectedTab = cdtpSchedule;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1Schedule;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
                // show calendar
                c1NavBarPrimitive1.SelectedIndex = 1;
            }
            else if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1ChartPage)
            {
                cdtMain.SelectedTab = cdtpC1Chart;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1Chart;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }

            EndUpdate();
        }

        /// <summary>
        /// Runs only for tab changes the user makes; selections made during an update are skipped
        /// here, and the code that makes them syncs itself.
        /// </summary>
        private void cdtMain_SelectedTabChanged(object sender, EventArgs e)
        {
            if (UpdateLocked) return;
            ActivateControlsForCurrentMainTab();
        }

        /// <summary>
        /// A property edited in the settings panel makes the ribbon refresh its displayed values;
        /// the handler below does the reverse.
        /// </summary>
        private void c1SettingPrimitive1_PropertiesChanged(object sender, EventArgs e)
        {
            if (UpdateLocked) return;
            c1RibbonPrimitive1.UpdateProperties();
        }

        /// <summary>
        /// Each handler returns early while UpdateLocked is set, so a refresh made during an update
        /// is not mirrored back.
        /// </summary>
        private void c1RibbonPrimitive1_PropertiesChanged(object sender, EventArgs e)
        {
            if (UpdateLocked) return;
            c1SettingPrimitive1.UpdateProperties();
        }
        #endregion

        #region designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only a managed dispose releases the components container, which owns the two image
            // lists; base disposal then handles the child controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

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
            this.c1NavBarPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1NavBarPrimitive();
            this.ccdRight = new C1.Win.CalviNix.CalviNixDock();
            this.cdtRight = new C1.Win.CalviNix.C1DockingTab();
            this.cdtpC1ControlsSettings = new C1.Win.CalviNix.C1DockingTabPage();
            this.c1SettingPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1SettingPrimitive();
            this.cdtpOutBar = new C1.Win.CalviNix.C1DockingTabPage();
            this.c1OutBarPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1OutBarPrimitive();
            this.cdtMain = new C1.Win.CalviNix.C1DockingTab();
            this.cdtpC1FlexGrid = new C1.Win.CalviNix.C1DockingTabPage();
            this.c1FlexGridPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1FlexGridPrimitive();
            this.cdtpC1TrueDBGrid = new C1.Win.CalviNix.C1DockingTabPage();
            this.c1TrueDBGridPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1TrueDBGridPrimitive();
            this.cdtpSchedule = new C1.Win.CalviNix.C1DockingTabPage();
            this.c1SchedulePrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1SchedulePrimitive();
            this.cdtpC1Chart = new C1.Win.CalviNix.C1DockingTabPage();
            this.c1ChartPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1ChartPrimitive();
            this.c1StatusBarPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1StatusBarPrimitive();
            this.c1RibbonPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1RibbonPrimitive();
            ((System.ComponentModel.ISupportInitialize)(this.ccdRight)).BeginInit();
            this.ccdRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cdtRight)).BeginInit();
            this.cdtRight.SuspendLayout();
            this.cdtpC1ControlsSettings.SuspendLayout();
            this.cdtpOutBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cdtMain)).BeginInit();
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
            // c1NavBarPrimitive1
            // 
            this.c1NavBarPrimitive1.AutoSize = true;
            this.c1NavBarPrimitive1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.c1NavBarPrimitive1.Dock = System.Windows.Forms.DockStyle.Left;
            this.c1NavBarPrimitive1.Location = new System.Drawing.Point(0, 156);
            this.c1NavBarPrimitive1.Name = "c1NavBarPrimitive1";
            this.c1NavBarPrimitive1.Size = new System.Drawing.Size(270, 555);
            this.c1NavBarPrimitive1.TabIndex = 3;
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
            this.cdtRight.TabSizeMode = C1.Win.CalviNix.TabSizeModeEnum.Fixed;
            this.cdtRight.TabsSpacing = 5;
            this.cdtRight.TabStyle = C1.Win.CalviNix.TabStyleEnum.Angled;
            this.cdtRight.VisualStyle = C1.Win.CalviNix.VisualStyle.Office2007Blue;
            this.cdtRight.VisualStyleBase = C1.Win.CalviNix.VisualStyle.Office2007Blue;
            // 
            // cdtpC1ControlsSettings
            // 
            this.cdtpC1ControlsSettings.CaptionVisible = true;
            this.cdtpC1ControlsSettings.Controls.Add(this.c1SettingPrimitive1);
            this.cdtpC1ControlsSettings.ImageIndex = 46;
            this.cdtpC1ControlsSettings.Location = new System.Drawing.Point(3, 0);
            this.cdtpC1ControlsSettings.Name = "cdtpC1ControlsSettings";
            this.cdtpC1ControlsSettings.Size = new System.Drawing.Size(279, 530);
            this.cdtpC1ControlsSettings.TabIndex = 1;
            this.cdtpC1ControlsSettings.Text = "C1 Settings";
            // 
            // c1SettingPrimitive1
            // 
            this.c1SettingPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1SettingPrimitive1.Location = new System.Drawing.Point(0, 20);
            this.c1SettingPrimitive1.Name = "c1SettingPrimitive1";
            this.c1SettingPrimitive1.Size = new System.Drawing.Size(279, 510);
            this.c1SettingPrimitive1.TabIndex = 0;
            this.c1SettingPrimitive1.SelectedPageChanged += new System.EventHandler(this.c1SettingPrimitive1_SelectedPageChanged);
            this.c1SettingPrimitive1.PropertiesChanged += new System.EventHandler(this.c1SettingPrimitive1_PropertiesChanged);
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
            this.cdtMain.TabStyle = C1.Win.CalviNix.TabStyleEnum.Angled;
            this.cdtMain.VisualStyle = C1.Win.CalviNix.VisualStyle.Office2007Blue;
            this.cdtMain.VisualStyleBase = C1.Win.CalviNix.VisualStyle.Office2007Blue;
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
            this.cdtpC1Chart.Text = "C1Chart";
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
            this.c1RibbonPrimitive1.Dock = System.Windows.Forms.DockStyle.Top;
            this.c1RibbonPrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1RibbonPrimitive1.Name = "c1RibbonPrimitive1";
            this.c1RibbonPrimitive1.ShowRefreshButton = false;
            this.c1RibbonPrimitive1.Size = new System.Drawing.Size(1170, 156);
            this.c1RibbonPrimitive1.TabIndex = 17;
            this.c1RibbonPrimitive1.PropertiesChanged += new System.EventHandler(this.c1RibbonPrimitive1_PropertiesChanged);
            // 
            // C1RibbonBasedPreview
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.cdtMain);
            this.Controls.Add(this.ccdRight);
            this.Controls.Add(this.c1NavBarPrimitive1);
            this.Controls.Add(this.c1StatusBarPrimitive1);
            this.Controls.Add(this.c1RibbonPrimitive1);
            this.Name = "C1RibbonBasedPreview";
            this.Size = new System.Drawing.Size(1170, 733);
            ((System.ComponentModel.ISupportInitialize)(this.ccdRight)).EndInit();
            this.ccdRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cdtRight)).EndInit();
            this.cdtRight.ResumeLayout(false);
            this.cdtpC1ControlsSettings.ResumeLayout(false);
            this.cdtpOutBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cdtMain)).EndInit();
            this.cdtMain.ResumeLayout(false);
            this.cdtpC1FlexGrid.ResumeLayout(false);
            this.cdtpC1TrueDBGrid.ResumeLayout(false);
            this.cdtpSchedule.ResumeLayout(false);
            this.cdtpC1Chart.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
