/*
 * Hosts a themed preview window that lays out grid, schedule, chart, settings, menu, toolbar and
 * status-bar primitives in dock panels around a central tab strip. The constructor builds and
 * localizes the layout. OnLoad then gives the settings panel and main menu references to the four
 * content primitives, and applies the ThemeHandler's theme if one is set. Event handlers keep the
 * settings page and the main tab in step, and relay property changes between the menu and the
 * settings panel.
 */
using System;
using System.Globalization;

using C1.Util.Win;
using C1.Win.CalviNix;
using C1.Win.C1Themes;

using GardeRel.Classes;
using GardeRel.Controls.PreviewPrimitives;
using GardeRel.Forms;

namespace GardeRel.PreviewForm
{
	/// <summary>
	/// Represents a CalviNix based preview form.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class CalviNixBasedPreviewForm : BaseForm, IPreviewForm
	{
		#region Fields

		/// <summary>
		/// Set only through IPreviewForm.ThemeHandler. While it or its Theme is null, loading and
		/// Refresh Preview skip theming.
		/// </summary>
		private ThemeHandler _themeHandler = null;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ImageList ilSmall;
		private CalviNixDock ccdTop;
		private C1NavBarPrimitive c1NavBarPrimitiveNew1;
		private CalviNixDock ccdLeft;
		private CalviNixDock ccdRight;
		private C1DockingTab cdtRight;
		private C1DockingTabPage cdtpC1ControlsSettings;
		private C1DockingTabPage cdtpOutBar;
		private CalviNixDock ccdBottom;
		private C1DockingTab cdtMain;
		private C1DockingTabPage cdtpC1FlexGrid;
		private C1DockingTabPage cdtpSchedule;
		private C1DockingTabPage cdtpC1TrueDBGrid;
		private C1FlexGridPrimitive c1FlexGridPrimitive1;
		private C1TrueDBGridPrimitive c1TrueDBGridPrimitive1;
		private C1SchedulePrimitive c1SchedulePrimitive1;
		private C1SettingPrimitive c1SettingPrimitive1;
		private C1DockingTab cdtBottom;
		private C1DockingTabPage cdtpGaldaZo;
		private GaldaZoPrimitive galdaZoPrimitive1;
		private C1OutBarPrimitive c1OutBarPrimitive1;
		private C1DockingTabPage cdtpC1Chart;
		private C1ChartPrimitive c1ChartPrimitive1;
		private C1MainMenuPrimitive c1MainMenuPrimitive1;
		private C1StatesToolbar c1StatesToolbar1;
		private C1FormatToolbar c1FormatToolbar1;
		private C1EditToolbar c1EditToolbar1;
		private C1FileToolBar c1FileToolBar1;
		private C1StatusBarPrimitive c1StatusBarPrimitive1;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Constructor to creates a new instance of preview form.
        /// </summary>
        public CalviNixBasedPreviewForm()
		{
			// Runs after InitializeComponent so the child controls already exist when
			// LocalizeControl walks this form with the Strings resource type.
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(
                typeof(Strings),
                this,
                GetType()
                );
        }

        #endregion Constructors

        #region Methods

        #region Protected Overrides (2)

        /// <summary>
        /// Overriden OnFormClosing method to handle form closing and hide the form.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnFormClosing(System.Windows.Forms.FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			// A user close is cancelled and the form is only hidden, so one instance is reused
			// across shows. Handlers of FormClosing cannot let it close.
			if (e.CloseReason == System.Windows.Forms.CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// The navigation bar's calendar gets the schedule primitive's Schedule, so both show
			// the same schedule object.
			c1NavBarPrimitiveNew1.Calendar.Schedule = c1SchedulePrimitive1.Schedule;

			// Done in OnLoad, after every primitive has been created, so the settings panel and
			// main menu can reach all four content primitives.
			c1SettingPrimitive1.C1FlexGrid = this.c1FlexGridPrimitive1;
			c1SettingPrimitive1.C1TrueDBGrid = this.c1TrueDBGridPrimitive1;
			c1SettingPrimitive1.C1Schedule = this.c1SchedulePrimitive1;
			c1SettingPrimitive1.C1Chart = this.c1ChartPrimitive1;

			c1MainMenuPrimitive1.C1FlexGrid = this.c1FlexGridPrimitive1;
			c1MainMenuPrimitive1.C1TrueDBGrid = this.c1TrueDBGridPrimitive1;
			c1MainMenuPrimitive1.C1Schedule = this.c1SchedulePrimitive1;
			c1MainMenuPrimitive1.C1Chart = this.c1ChartPrimitive1;

			if (_themeHandler != null && _themeHandler.Theme != null)
			{
				this.ApplyTheme(_themeHandler.Theme);
			}
		}

		#endregion Protected Overrides

        #region Public (1)

        /// <summary>
        /// LockWindowUpdate on this form's handle holds back repainting while controls are
        /// restyled, and the call with IntPtr.Zero releases it. ApplyThemeToControlTree covers the
        /// whole tree first, then each primitive gets its own ApplyTheme call.
        /// </summary>
        public void ApplyTheme(C1Theme theme)
		{
			Win32.LockWindowUpdate(this.Handle);

			C1.Win.C1Themes.C1ThemeController.ApplyThemeToControlTree(this, theme, null, false);

			c1StatusBarPrimitive1.ApplyTheme(theme);
			c1MainMenuPrimitive1.ApplyTheme(theme);

			c1NavBarPrimitiveNew1.ApplyTheme(theme);
			c1OutBarPrimitive1.ApplyTheme(theme);
			c1FlexGridPrimitive1.ApplyTheme(theme);
			c1TrueDBGridPrimitive1.ApplyTheme(theme);
			c1SchedulePrimitive1.ApplyTheme(theme);
			c1SettingPrimitive1.ApplyTheme(theme);
			galdaZoPrimitive1.ApplyTheme(theme);
			c1ChartPrimitive1.ApplyTheme(theme);

			Win32.LockWindowUpdate(IntPtr.Zero);
		}

		#endregion Public

		#region Explicit Interfaces (2)

		void IPreviewForm.ApplyTheme(C1.Win.C1Themes.C1Theme theme)
		{
			this.ApplyTheme(theme);
		}

		ThemeHandler IPreviewForm.ThemeHandler
		{
			get
			{
				return _themeHandler;
			}
			set
			{
				_themeHandler = value;
			}
		}

		#endregion Explicit Interfaces
				
		/// <summary>
		/// Maps the selected settings page to the matching main tab. A page matching none of the
		/// four leaves the tab unchanged. If UpdateLocked is true the handler returns at once.
		/// Otherwise the selection is made between BeginUpdate and EndUpdate.
		/// </summary>
		private void c1SettingPrimitive1_SelectedPageChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked == true)
				return;

			BeginUpdate();
			if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1FlexGridPage)
			{
				cdtMain.SelectedTab = cdtpC1FlexGrid;
			}
			else if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1TrueDBGridPage)
			{
				cdtMain.SelectedTab = cdtpC1TrueDBGrid;
			}
			else if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1SchedulePage)
			{
				cdtMain.SelectedTab = cdtpSchedule;
			}
			else if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1ChartPage)
			{
				cdtMain.SelectedTab = cdtpC1Chart;
			}
			EndUpdate();
		}

		/// <summary>
		/// Reverse of the page handler. Selecting the FlexGrid, TrueDBGrid, Schedule or Chart tab
		/// selects the matching settings page. Any other tab leaves the page as it is.
		/// </summary>
		private void cdtMain_SelectedTabChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked == true)
				return;

			BeginUpdate();
			if (cdtMain.SelectedTab == cdtpC1FlexGrid)
			{
				c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1FlexGridPage;
			}
			else if (cdtMain.SelectedTab == cdtpC1TrueDBGrid)
			{
				c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1TrueDBGridPage;
			}
			else if (cdtMain.SelectedTab == cdtpSchedule)
			{
				c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1SchedulePage;
			}
			else if (cdtMain.SelectedTab == cdtpC1Chart)
			{
				c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1ChartPage;
			}
			EndUpdate();
		}

		/// <summary>
		/// A property edit in the settings panel makes the main menu refresh its properties. The
		/// menu handler below does the reverse, and both skip while UpdateLocked is true.
		/// </summary>
		private void c1SettingPrimitive1_PropertiesChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked == true)
				return;

			c1MainMenuPrimitive1.UpdateProperties();
		}

		private void c1MainMenuPrimitive1_PropertiesChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked == true)
				return;

			c1SettingPrimitive1.UpdateProperties();
		}

		/// <summary>
		/// Reapplies the handler's current theme. With no handler or no theme it does nothing.
		/// </summary>
		private void c1MainMenuPrimitive1_RefreshPreviewClick(object sender, EventArgs e)
		{
			if (_themeHandler != null && _themeHandler.Theme != null)
			{
				this.ApplyTheme(_themeHandler.Theme);
			}
		}
		#endregion Methods

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Only the components container is disposed here; base.Dispose handles the form's
			// child controls.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Docks the menu and toolbars at the top, the navigation bar on the left, settings and
		/// OutBar pages on the right, and the GaldaZo page at the bottom. The four content pages
		/// fill the centre. The right dock's pages take icons 46 and 45 from ilSmall.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalviNixBasedPreviewForm));
			this.ilSmall = new System.Windows.Forms.ImageList(this.components);
			this.ccdTop = new C1.Win.CalviNix.CalviNixDock();
			this.c1StatesToolbar1 = new GardeRel.Controls.PreviewPrimitives.C1StatesToolbar();
			this.c1MainMenuPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1MainMenuPrimitive();
			this.c1FormatToolbar1 = new GardeRel.Controls.PreviewPrimitives.C1FormatToolbar();
			this.c1EditToolbar1 = new GardeRel.Controls.PreviewPrimitives.C1EditToolbar();
			this.c1FileToolBar1 = new GardeRel.Controls.PreviewPrimitives.C1FileToolBar();
			this.ccdRight = new C1.Win.CalviNix.CalviNixDock();
			this.cdtRight = new C1.Win.CalviNix.C1DockingTab();
			this.cdtpC1ControlsSettings = new C1.Win.CalviNix.C1DockingTabPage();
			this.c1SettingPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1SettingPrimitive();
			this.cdtpOutBar = new C1.Win.CalviNix.C1DockingTabPage();
			this.c1OutBarPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1OutBarPrimitive();
			this.ccdLeft = new C1.Win.CalviNix.CalviNixDock();
			this.ccdBottom = new C1.Win.CalviNix.CalviNixDock();
			this.cdtBottom = new C1.Win.CalviNix.C1DockingTab();
			this.cdtpGaldaZo = new C1.Win.CalviNix.C1DockingTabPage();
			this.galdaZoPrimitive1 = new GardeRel.Controls.PreviewPrimitives.GaldaZoPrimitive();
			this.cdtMain = new C1.Win.CalviNix.C1DockingTab();
			this.cdtpC1FlexGrid = new C1.Win.CalviNix.C1DockingTabPage();
			this.c1FlexGridPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1FlexGridPrimitive();
			this.cdtpC1TrueDBGrid = new C1.Win.CalviNix.C1DockingTabPage();
			this.c1TrueDBGridPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1TrueDBGridPrimitive();
			this.cdtpSchedule = new C1.Win.CalviNix.C1DockingTabPage();
			this.c1SchedulePrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1SchedulePrimitive();
			this.cdtpC1Chart = new C1.Win.CalviNix.C1DockingTabPage();
			this.c1ChartPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1ChartPrimitive();
			this.c1NavBarPrimitiveNew1 = new GardeRel.Controls.PreviewPrimitives.C1NavBarPrimitive();
			this.c1StatusBarPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1StatusBarPrimitive();
			((System.ComponentModel.ISupportInitialize)(this.ccdTop)).BeginInit();
			this.ccdTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ccdRight)).BeginInit();
			this.ccdRight.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cdtRight)).BeginInit();
			this.cdtRight.SuspendLayout();
			this.cdtpC1ControlsSettings.SuspendLayout();
			this.cdtpOutBar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ccdLeft)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ccdBottom)).BeginInit();
			this.ccdBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cdtBottom)).BeginInit();
			this.cdtBottom.SuspendLayout();
			this.cdtpGaldaZo.SuspendLayout();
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
			this.ilSmall.Images.SetKeyName(48, "Refresh.png");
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
			this.ccdTop.Size = new System.Drawing.Size(1227, 72);
			// 
			// c1StatesToolbar1
			// 
			this.c1StatesToolbar1.Location = new System.Drawing.Point(390, 0);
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
			this.c1MainMenuPrimitive1.Size = new System.Drawing.Size(1227, 21);
			this.c1MainMenuPrimitive1.TabIndex = 16;
			this.c1MainMenuPrimitive1.PropertiesChanged += new System.EventHandler(this.c1MainMenuPrimitive1_PropertiesChanged);
			this.c1MainMenuPrimitive1.RefreshPreviewClick += new System.EventHandler(this.c1MainMenuPrimitive1_RefreshPreviewClick);
			// 
			// c1FormatToolbar1
			// 
			this.c1FormatToolbar1.Location = new System.Drawing.Point(1, 26);
			this.c1FormatToolbar1.MainMenuPrimitive = this.c1MainMenuPrimitive1;
			this.c1FormatToolbar1.Name = "c1FormatToolbar1";
			this.c1FormatToolbar1.Size = new System.Drawing.Size(531, 26);
			// 
			// c1EditToolbar1
			// 
			this.c1EditToolbar1.Location = new System.Drawing.Point(230, 0);
			this.c1EditToolbar1.MainMenuPrimitive = this.c1MainMenuPrimitive1;
			this.c1EditToolbar1.Name = "c1EditToolbar1";
			this.c1EditToolbar1.Size = new System.Drawing.Size(160, 26);
			// 
			// c1FileToolBar1
			// 
			this.c1FileToolBar1.Location = new System.Drawing.Point(1, 0);
			this.c1FileToolBar1.MainMenuPrimitive = this.c1MainMenuPrimitive1;
			this.c1FileToolBar1.Name = "c1FileToolBar1";
			this.c1FileToolBar1.Size = new System.Drawing.Size(229, 26);
			// 
			// ccdRight
			// 
			this.ccdRight.Controls.Add(this.cdtRight);
			this.ccdRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.ccdRight.Id = 2;
			this.ccdRight.Location = new System.Drawing.Point(934, 93);
			this.ccdRight.Name = "ccdRight";
			this.ccdRight.Size = new System.Drawing.Size(293, 610);
			// 
			// cdtRight
			// 
			this.cdtRight.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.cdtRight.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.cdtRight.CanAutoHide = true;
			this.cdtRight.CanMoveTabs = true;
			this.cdtRight.Controls.Add(this.cdtpC1ControlsSettings);
			this.cdtRight.Controls.Add(this.cdtpOutBar);
			this.cdtRight.ImageList = this.ilSmall;
			this.cdtRight.Location = new System.Drawing.Point(0, 0);
			this.cdtRight.Name = "cdtRight";
			this.cdtRight.SelectedTabBold = true;
			this.cdtRight.ShowCaption = true;
			this.cdtRight.ShowTabList = true;
			this.cdtRight.Size = new System.Drawing.Size(293, 610);
			this.cdtRight.TabIndex = 8;
			this.cdtRight.TabSizeMode = C1.Win.CalviNix.TabSizeModeEnum.Fit;
			// 
			// cdtpC1ControlsSettings
			// 
			this.cdtpC1ControlsSettings.CaptionVisible = true;
			this.cdtpC1ControlsSettings.Controls.Add(this.c1SettingPrimitive1);
			this.cdtpC1ControlsSettings.ImageIndex = 46;
			this.cdtpC1ControlsSettings.Location = new System.Drawing.Point(3, 0);
			this.cdtpC1ControlsSettings.Name = "cdtpC1ControlsSettings";
			this.cdtpC1ControlsSettings.Size = new System.Drawing.Size(290, 585);
			this.cdtpC1ControlsSettings.TabIndex = 1;
			this.cdtpC1ControlsSettings.Text = "C1 Settings";
			// 
			// c1SettingPrimitive1
			// 
			this.c1SettingPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1SettingPrimitive1.Location = new System.Drawing.Point(0, 24);
			this.c1SettingPrimitive1.Name = "c1SettingPrimitive1";
			this.c1SettingPrimitive1.Size = new System.Drawing.Size(290, 561);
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
			this.cdtpOutBar.Size = new System.Drawing.Size(290, 585);
			this.cdtpOutBar.TabIndex = 0;
			this.cdtpOutBar.Text = "C1OutBar";
			// 
			// c1OutBarPrimitive1
			// 
			this.c1OutBarPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1OutBarPrimitive1.Location = new System.Drawing.Point(0, 24);
			this.c1OutBarPrimitive1.Name = "c1OutBarPrimitive1";
			this.c1OutBarPrimitive1.Size = new System.Drawing.Size(290, 561);
			this.c1OutBarPrimitive1.TabIndex = 0;
			// 
			// ccdLeft
			// 
			this.ccdLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.ccdLeft.Id = 4;
			this.ccdLeft.Location = new System.Drawing.Point(266, 93);
			this.ccdLeft.Name = "ccdLeft";
			this.ccdLeft.Size = new System.Drawing.Size(207, 330);
			// 
			// ccdBottom
			// 
			this.ccdBottom.Controls.Add(this.cdtBottom);
			this.ccdBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ccdBottom.Id = 7;
			this.ccdBottom.Location = new System.Drawing.Point(266, 423);
			this.ccdBottom.Name = "ccdBottom";
			this.ccdBottom.Size = new System.Drawing.Size(668, 280);
			// 
			// cdtBottom
			// 
			this.cdtBottom.Alignment = System.Windows.Forms.TabAlignment.Left;
			this.cdtBottom.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.cdtBottom.CanAutoHide = true;
			this.cdtBottom.CanMoveTabs = true;
			this.cdtBottom.Controls.Add(this.cdtpGaldaZo);
			this.cdtBottom.Location = new System.Drawing.Point(0, 0);
			this.cdtBottom.Name = "cdtBottom";
			this.cdtBottom.ShowCaption = true;
			this.cdtBottom.Size = new System.Drawing.Size(668, 280);
			this.cdtBottom.TabIndex = 0;
			this.cdtBottom.TabSizeMode = C1.Win.CalviNix.TabSizeModeEnum.Fit;
			// 
			// cdtpGaldaZo
			// 
			this.cdtpGaldaZo.CaptionVisible = true;
			this.cdtpGaldaZo.Controls.Add(this.galdaZoPrimitive1);
			this.cdtpGaldaZo.Location = new System.Drawing.Point(24, 0);
			this.cdtpGaldaZo.Name = "cdtpGaldaZo";
			this.cdtpGaldaZo.Size = new System.Drawing.Size(641, 277);
			this.cdtpGaldaZo.TabIndex = 0;
			this.cdtpGaldaZo.Text = "GaldaZo";
			// 
			// galdaZoPrimitive1
			// 
			this.galdaZoPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.galdaZoPrimitive1.Location = new System.Drawing.Point(0, 24);
			this.galdaZoPrimitive1.Name = "galdaZoPrimitive1";
			this.galdaZoPrimitive1.Size = new System.Drawing.Size(641, 253);
			this.galdaZoPrimitive1.TabIndex = 0;
			// 
			// cdtMain
			// 
			this.cdtMain.Controls.Add(this.cdtpC1FlexGrid);
			this.cdtMain.Controls.Add(this.cdtpC1TrueDBGrid);
			this.cdtMain.Controls.Add(this.cdtpSchedule);
			this.cdtMain.Controls.Add(this.cdtpC1Chart);
			this.cdtMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cdtMain.Location = new System.Drawing.Point(473, 93);
			this.cdtMain.Name = "cdtMain";
			this.cdtMain.Size = new System.Drawing.Size(461, 330);
			this.cdtMain.TabIndex = 10;
			this.cdtMain.VisualStyle = C1.Win.CalviNix.VisualStyle.Custom;
			this.cdtMain.SelectedTabChanged += new System.EventHandler(this.cdtMain_SelectedTabChanged);
			// 
			// cdtpC1FlexGrid
			// 
			this.cdtpC1FlexGrid.Controls.Add(this.c1FlexGridPrimitive1);
			this.cdtpC1FlexGrid.Location = new System.Drawing.Point(1, 24);
			this.cdtpC1FlexGrid.Name = "cdtpC1FlexGrid";
			this.cdtpC1FlexGrid.Size = new System.Drawing.Size(459, 305);
			this.cdtpC1FlexGrid.TabIndex = 0;
			this.cdtpC1FlexGrid.Text = "C1FlexGrid";
			// 
			// c1FlexGridPrimitive1
			// 
			this.c1FlexGridPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1FlexGridPrimitive1.Location = new System.Drawing.Point(0, 0);
			this.c1FlexGridPrimitive1.Name = "c1FlexGridPrimitive1";
			this.c1FlexGridPrimitive1.Size = new System.Drawing.Size(459, 305);
			this.c1FlexGridPrimitive1.TabIndex = 0;
			// 
			// cdtpC1TrueDBGrid
			// 
			this.cdtpC1TrueDBGrid.Controls.Add(this.c1TrueDBGridPrimitive1);
			this.cdtpC1TrueDBGrid.Location = new System.Drawing.Point(1, 24);
			this.cdtpC1TrueDBGrid.Name = "cdtpC1TrueDBGrid";
			this.cdtpC1TrueDBGrid.Size = new System.Drawing.Size(459, 305);
			this.cdtpC1TrueDBGrid.TabIndex = 2;
			this.cdtpC1TrueDBGrid.Text = "C1TrueDBGrid";
			// 
			// c1TrueDBGridPrimitive1
			// 
			this.c1TrueDBGridPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1TrueDBGridPrimitive1.Location = new System.Drawing.Point(0, 0);
			this.c1TrueDBGridPrimitive1.Name = "c1TrueDBGridPrimitive1";
			this.c1TrueDBGridPrimitive1.Size = new System.Drawing.Size(459, 305);
			this.c1TrueDBGridPrimitive1.TabIndex = 0;
			// 
			// cdtpSchedule
			// 
			this.cdtpSchedule.Controls.Add(this.c1SchedulePrimitive1);
			this.cdtpSchedule.Location = new System.Drawing.Point(1, 24);
			this.cdtpSchedule.Name = "cdtpSchedule";
			this.cdtpSchedule.Size = new System.Drawing.Size(459, 305);
			this.cdtpSchedule.TabIndex = 1;
			this.cdtpSchedule.Text = "C1Schedule";
			// 
			// c1SchedulePrimitive1
			// 
			this.c1SchedulePrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1SchedulePrimitive1.Location = new System.Drawing.Point(0, 0);
			this.c1SchedulePrimitive1.Name = "c1SchedulePrimitive1";
			this.c1SchedulePrimitive1.Size = new System.Drawing.Size(459, 305);
			this.c1SchedulePrimitive1.TabIndex = 0;
			// 
			// cdtpC1Chart
			// 
			this.cdtpC1Chart.Controls.Add(this.c1ChartPrimitive1);
			this.cdtpC1Chart.Location = new System.Drawing.Point(1, 24);
			this.cdtpC1Chart.Name = "cdtpC1Chart";
			this.cdtpC1Chart.Size = new System.Drawing.Size(459, 305);
			this.cdtpC1Chart.TabIndex = 3;
			this.cdtpC1Chart.Text = "C1Chart";
			// 
			// c1ChartPrimitive1
			// 
			this.c1ChartPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1ChartPrimitive1.Location = new System.Drawing.Point(0, 0);
			this.c1ChartPrimitive1.Name = "c1ChartPrimitive1";
			this.c1ChartPrimitive1.Size = new System.Drawing.Size(459, 305);
			this.c1ChartPrimitive1.TabIndex = 1;
			// 
			// c1NavBarPrimitiveNew1
			// 
			this.c1NavBarPrimitiveNew1.AutoSize = true;
			this.c1NavBarPrimitiveNew1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.c1NavBarPrimitiveNew1.Dock = System.Windows.Forms.DockStyle.Left;
			this.c1NavBarPrimitiveNew1.Location = new System.Drawing.Point(0, 93);
			this.c1NavBarPrimitiveNew1.Name = "c1NavBarPrimitiveNew1";
			this.c1NavBarPrimitiveNew1.Size = new System.Drawing.Size(266, 610);
			this.c1NavBarPrimitiveNew1.TabIndex = 3;
			// 
			// c1StatusBarPrimitive1
			// 
			this.c1StatusBarPrimitive1.AutoSize = true;
			this.c1StatusBarPrimitive1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.c1StatusBarPrimitive1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.c1StatusBarPrimitive1.Location = new System.Drawing.Point(0, 703);
			this.c1StatusBarPrimitive1.Name = "c1StatusBarPrimitive1";
			this.c1StatusBarPrimitive1.Size = new System.Drawing.Size(1227, 23);
			this.c1StatusBarPrimitive1.TabIndex = 17;
			// 
			// CalviNixBasedPreviewForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(1227, 726);
			this.Controls.Add(this.cdtMain);
			this.Controls.Add(this.ccdLeft);
			this.Controls.Add(this.ccdBottom);
			this.Controls.Add(this.ccdRight);
			this.Controls.Add(this.c1NavBarPrimitiveNew1);
			this.Controls.Add(this.ccdTop);
			this.Controls.Add(this.c1MainMenuPrimitive1);
			this.Controls.Add(this.c1StatusBarPrimitive1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CalviNixBasedPreviewForm";
			this.ShowInTaskbar = true;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Regular Form, CalviNix Main Menu";
			((System.ComponentModel.ISupportInitialize)(this.ccdTop)).EndInit();
			this.ccdTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ccdRight)).EndInit();
			this.ccdRight.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cdtRight)).EndInit();
			this.cdtRight.ResumeLayout(false);
			this.cdtpC1ControlsSettings.ResumeLayout(false);
			this.cdtpOutBar.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ccdLeft)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ccdBottom)).EndInit();
			this.ccdBottom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cdtBottom)).EndInit();
			this.cdtBottom.ResumeLayout(false);
			this.cdtpGaldaZo.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cdtMain)).EndInit();
			this.cdtMain.ResumeLayout(false);
			this.cdtpC1FlexGrid.ResumeLayout(false);
			this.cdtpC1TrueDBGrid.ResumeLayout(false);
			this.cdtpSchedule.ResumeLayout(false);
			this.cdtpC1Chart.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Windows Form Designer generated code
	}
}
