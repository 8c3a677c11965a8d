/*
 * Hosts a themed preview window with four preview controls on the tabs of a central docking tab, a
 * settings panel on the right, and toolbars and a main menu on top. OnLoad gives the same
 * primitive instances to both the settings control and the menu, then applies any theme from the
 * ThemeHandler set through IPreviewForm. The selected tab and the selected settings label follow
 * each other. A close by the user only hides the form.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using C1.Win.Command;
using C1.Win.Themes;
using GardeRel.Controls;
using GardeRel.Classes;

namespace GardeRel.PreviewForm
{
	/// <summary>
	/// The ThemeHandler must be set before the form loads for its theme to be applied on load.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public class CalviNixBasedPreviewForm : Forms.BaseForm, IPreviewForm
	{
		#region ** Fields

		/// <summary>
		/// Set only through IPreviewForm.ThemeHandler; null is allowed, and then OnLoad and the
		/// refresh command skip theming.
		/// </summary>
		private ThemeHandler _themeHandler;

		#endregion ** Fields

		#region ** Ctors and Dtors

		public CalviNixBasedPreviewForm()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Localize the control
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(CalviNixBasedPreviewForm));
		}

		/// <summary>
		/// A close request made by the user is cancelled and the window is hidden. The
		/// same instance, its theme handler and its wiring can then be shown again.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			// Other reasons, such as FormOwnerClosing, ApplicationExitCall or WindowsShutDown,
			// fall through and close normally.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.Hide();
			}
		}

		#endregion

		#region Overrides

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Both the settings control and the menu get the same instances, so a change made
			// through either acts on the controls shown in the tabs.
			_settingsUserControl.C1FlexGrid = c1FlexGridPrimitive1;
			_settingsUserControl.C1TrueDBGrid = c1TrueDBGridPrimitive1;
			_settingsUserControl.C1Schedule = c1SchedulePrimitive1;
			_settingsUserControl.C1Chart = c1ChartPrimitive1;

			c1MainMenuPrimitive1.C1FlexGrid = c1FlexGridPrimitive1;
			c1MainMenuPrimitive1.C1TrueDBGrid = c1TrueDBGridPrimitive1;
			c1MainMenuPrimitive1.C1Schedule = c1SchedulePrimitive1;
			c1MainMenuPrimitive1.C1Chart = c1ChartPrimitive1;
			// This reads the schedule primitive back through the menu's C1Schedule, so it depends
			// on the assignment just above; it points that primitive's calendar at its own
			// Schedule.
			c1MainMenuPrimitive1.C1Schedule.Calendar.Schedule = c1SchedulePrimitive1.Schedule;

			// A theme only takes effect here if the handler was set before load; later changes are
			// applied by the refresh command.
			if (_themeHandler != null && _themeHandler.Theme != null)
			{
				this.ApplyTheme(_themeHandler.Theme);
			}
		}
		#endregion

		#region Other Methods

		public void ApplyTheme(C1Theme theme)
		{
			// Painting of the window is frozen while the theme walks the control tree, and
			// IntPtr.Zero releases the lock, so the form repaints once rather than per control.
			C1.Util.Win.Win32.LockWindowUpdate(this.Handle);
			C1ThemeController.ApplyThemeToControlTree(this, theme, null, false);
			C1.Util.Win.Win32.LockWindowUpdate(IntPtr.Zero);
		}

		#endregion

		#region ** Interface Implementation

		void IPreviewForm.ApplyTheme(C1Theme theme)
		{
			this.ApplyTheme(theme);
		}

		ThemeHandler IPreviewForm.ThemeHandler
		{
			get { return _themeHandler; }
			set { _themeHandler = value; }
		}

		#endregion

		#region ** Events

		/// <summary>
		/// This handler and the one below form a two-way sync. A tab maps to its settings label by
		/// a simulated click, for example the FlexGrid tab to lblFlexGrid. Both return while
		/// UpdateLocked is set and bracket their change with BeginUpdate and EndUpdate, since each
		/// change can raise the other's event. A tab with no matching label changes nothing.
		/// </summary>
		private void cdtMain_SelectedTabChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked) { return; }

			this.BeginUpdate();
			if (cdtMain.SelectedTab == cdtpC1FlexGrid)
			{
				_settingsUserControl.LabelCaption_Click(_settingsUserControl.lblFlexGrid, EventArgs.Empty);
			}
			else if (cdtMain.SelectedTab == cdtpC1TrueDBGrid)
			{
				_settingsUserControl.LabelCaption_Click(_settingsUserControl.lblTrueDBGrid, EventArgs.Empty);
			}
			else if (cdtMain.SelectedTab == cdtpSchedule)
			{
				_settingsUserControl.LabelCaption_Click(_settingsUserControl.lblSchedule, EventArgs.Empty);
			}
			else if (cdtMain.SelectedTab == cdtpC1Chart)
			{
				_settingsUserControl.LabelCaption_Click(_settingsUserControl.lblChart, EventArgs.Empty);
			}
			this.EndUpdate();
		}

		/// <summary>
		/// The label now selected in the settings panel picks the matching tab.
		/// </summary>
		private void _settingsUserControl_SelectedPageChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked) { return; }

			this.BeginUpdate();
			if (_settingsUserControl.SelectedLabel == _settingsUserControl.lblFlexGrid)
			{
				cdtMain.SelectedTab = cdtpC1FlexGrid;
			}
			else if (_settingsUserControl.SelectedLabel == _settingsUserControl.lblTrueDBGrid)
			{
				cdtMain.SelectedTab = cdtpC1TrueDBGrid;
			}
			else if (_settingsUserControl.SelectedLabel == _settingsUserControl.lblSchedule)
			{
				cdtMain.SelectedTab = cdtpSchedule;
			}
			else if (_settingsUserControl.SelectedLabel == _settingsUserControl.lblChart)
			{
				cdtMain.SelectedTab = cdtpC1Chart;
			}
			this.EndUpdate();
		}

		/// <summary>
		/// Changes from the settings panel and from the menu both end in UpdateProperties on the
		/// menu; both are skipped while UpdateLocked is set.
		/// </summary>
		private void _settingsUserControl_PropertiesChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked) { return; }
			this.c1MainMenuPrimitive1.UpdateProperties();
		}

		private void c1MainMenuPrimitive1_PropertiesChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked) { return; }
			this.c1MainMenuPrimitive1.UpdateProperties();
		}

		/// <summary>
		/// Re-applies the current theme; without a handler or theme it does nothing.
		/// </summary>
		private void c1MainMenuPrimitive1_RefreshPreviewClick(object sender, EventArgs e)
		{
			if (_themeHandler != null && _themeHandler.Theme != null)
			{
				this.ApplyTheme(_themeHandler.Theme);
			}
		}

		#endregion

		#region ** View

		#region Generated by VS Designer

		#region ** designer code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region ** private stuff
		/// <summary>
		/// Owns the ImageList and is disposed before the base form.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ImageList ilSmall;
		private C1.Win.Command.CalviNixDock ccdTop;
		private C1.Win.Command.CalviNixDock ccdLeft;
		private GardeRel.Controls.SettingsUserControl _settingsUserControl;
		private C1.Win.Command.CalviNixDock ccdRight;
		private C1.Win.Command.C1DockingTab cdtRight;
		private C1.Win.Command.C1DockingTabPage cdtpC1ControlsSettings;
		private C1.Win.Command.CalviNixDock ccdBottom;
		private C1.Win.Command.C1DockingTab cdtMain;
		private C1.Win.Command.C1DockingTabPage cdtpC1FlexGrid;
		private C1.Win.Command.C1DockingTabPage cdtpSchedule;
		private C1.Win.Command.C1DockingTabPage cdtpC1TrueDBGrid;
		private GardeRel.Controls.PreviewPrimitives.C1FlexGridPrimitive c1FlexGridPrimitive1;
		private GardeRel.Controls.PreviewPrimitives.C1TrueDBGridPrimitive c1TrueDBGridPrimitive1;
		private GardeRel.Controls.PreviewPrimitives.C1SchedulePrimitive c1SchedulePrimitive1;
		private C1.Win.Command.C1DockingTab cdtBottom;
		private C1.Win.Command.C1DockingTabPage cdtpGaldaZo;
		private GardeRel.Controls.PreviewPrimitives.GaldaZoPrimitive galdaZoPrimitive1;
		private GardeRel.Controls.PreviewPrimitives.C1OutBarPrimitive c1OutBarPrimitive1;
		private C1.Win.Command.C1DockingTabPage cdtpC1Chart;
		private GardeRel.Controls.PreviewPrimitives.C1ChartPrimitive c1ChartPrimitive1;
		private GardeRel.Controls.PreviewPrimitives.C1MainMenuPrimitive c1MainMenuPrimitive1;
		private GardeRel.Controls.PreviewPrimitives.C1StatesToolbar c1StatesToolbar1;
		private GardeRel.Controls.PreviewPrimitives.C1FormatToolbar c1FormatToolbar1;
		private GardeRel.Controls.PreviewPrimitives.C1EditToolbar c1EditToolbar1;
		private GardeRel.Controls.PreviewPrimitives.C1FileToolBar c1FileToolBar1;
		private GardeRel.Controls.PreviewPrimitives.C1StatusBarPrimitive c1StatusBarPrimitive1;
		#endregion ** private stuff
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalviNixBasedPreviewForm));
			this.ilSmall = new System.Windows.Forms.ImageList(this.components);
			this.ccdTop = new C1.Win.Command.CalviNixDock();
			this.c1StatesToolbar1 = new GardeRel.Controls.PreviewPrimitives.C1StatesToolbar();
			this.c1MainMenuPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1MainMenuPrimitive();
			this.c1FormatToolbar1 = new GardeRel.Controls.PreviewPrimitives.C1FormatToolbar();
			this.c1EditToolbar1 = new GardeRel.Controls.PreviewPrimitives.C1EditToolbar();
			this.c1FileToolBar1 = new GardeRel.Controls.PreviewPrimitives.C1FileToolBar();
			this._settingsUserControl = new GardeRel.Controls.SettingsUserControl();
			this.ccdRight = new C1.Win.Command.CalviNixDock();
			this.cdtRight = new C1.Win.Command.C1DockingTab();
			this.cdtpC1ControlsSettings = new C1.Win.Command.C1DockingTabPage();
			this.c1OutBarPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1OutBarPrimitive();
			this.ccdLeft = new C1.Win.Command.CalviNixDock();
			this.ccdBottom = new C1.Win.Command.CalviNixDock();
			this.cdtBottom = new C1.Win.Command.C1DockingTab();
			this.cdtpGaldaZo = new C1.Win.Command.C1DockingTabPage();
			this.galdaZoPrimitive1 = new GardeRel.Controls.PreviewPrimitives.GaldaZoPrimitive();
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
			((System.ComponentModel.ISupportInitialize)(this.ccdTop)).BeginInit();
			this.ccdTop.SuspendLayout();
			this._settingsUserControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ccdRight)).BeginInit();
			this.ccdRight.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cdtRight)).BeginInit();
			this.cdtRight.SuspendLayout();
			this.cdtpC1ControlsSettings.SuspendLayout();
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
			// _settingsUserControl
			// 
			this._settingsUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._settingsUserControl.Location = new System.Drawing.Point(934, 93);
			this._settingsUserControl.Name = "_settingsUserControl";
			this._settingsUserControl.Size = new System.Drawing.Size(293, 610);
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
			this.cdtRight.Size = new System.Drawing.Size(293, 610);
			this.cdtRight.TabIndex = 8;
			this.cdtRight.TabSizeMode = C1.Win.Command.TabSizeModeEnum.FitAcrossUsingIcons;
			// 
			// cdtpC1ControlsSettings
			// 
			this.cdtpC1ControlsSettings.CaptionVisible = true;
			this.cdtpC1ControlsSettings.Controls.Add(this._settingsUserControl);
			this.cdtpC1ControlsSettings.ImageIndex = 46;
			this.cdtpC1ControlsSettings.Location = new System.Drawing.Point(3, 0);
			this.cdtpC1ControlsSettings.Name = "cdtpC1ControlsSettings";
			this.cdtpC1ControlsSettings.Size = new System.Drawing.Size(290, 585);
			this.cdtpC1ControlsSettings.TabIndex = 1;
			this.cdtpC1ControlsSettings.Text = "Settings";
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
			this.cdtBottom.TabSizeMode = C1.Win.Command.TabSizeModeEnum.FitAcrossUsingIcons;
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
			this.cdtpC1Chart.Text = "FlexChart";
			// 
			// c1ChartPrimitive1
			// 
			this.c1ChartPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1ChartPrimitive1.Location = new System.Drawing.Point(0, 0);
			this.c1ChartPrimitive1.Name = "c1ChartPrimitive1";
			this.c1ChartPrimitive1.Size = new System.Drawing.Size(459, 305);
			this.c1ChartPrimitive1.TabIndex = 1;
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
			this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 32F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1227, 726);
			this.Controls.Add(this.cdtMain);
			this.Controls.Add(this.ccdLeft);
			this.Controls.Add(this.ccdBottom);
			this.Controls.Add(this.ccdRight);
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
			this._settingsUserControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ccdRight)).EndInit();
			this.ccdRight.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cdtRight)).EndInit();
			this.cdtRight.ResumeLayout(false);
			this.cdtpC1ControlsSettings.ResumeLayout(false);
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

		#endregion ** designer code



		#endregion ** Generated by VS Designer

		#endregion // ** View
	}
}
