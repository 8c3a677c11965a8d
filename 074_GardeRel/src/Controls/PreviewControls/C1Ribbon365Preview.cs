/*
 * Shows a themed preview of several data controls: a ribbon on top, a status bar at the bottom, a
 * main tab strip with one grid, schedule or chart page each, and a docked settings panel on the
 * right. OnLoad hands the same four preview primitives to both the ribbon and the settings panel,
 * so both act on shared instances. Event handlers keep the main tab and the settings page in step,
 * and relay property changes between ribbon and settings in both directions. Handlers return early
 * while UpdateLocked is set, and changes made here are wrapped in BeginUpdate/EndUpdate.
 */
namespace GardeRel.Controls.PreviewControls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    

	/// <summary>
	/// Represents the ribbon preview.
	/// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType()]
	public class C1Ribbon365Preview : ThemePreviewBase
	{
		#region Fields

		/// <summary>
		/// Raw value last assigned to Params. It is kept even when it does not parse as an integer.
		/// </summary>
		private string _params;
		/// <summary>
		/// Container that owns the two image lists created with it, released in Dispose.
		/// </summary>
		private IContainer components;
		private ImageList ilSmall;
		private ImageList ilLarge;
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
        private GardeRel.Controls.PreviewPrimitives.C1StatusBar365Primitive c1StatusBarPrimitive1;
        private GardeRel.Controls.PreviewPrimitives.C1Ribbon365Primitive c1RibbonPrimitive1;
		#endregion

		#region Properties

		public override string Params
		{
			get { return _params; }
			set
			{
				// Assigning the same string again does nothing, so the selected tab and settings
				// page are not reset.
				if (_params == value)
				{
					return;
				}
				_params = value;
				int index;
				// Null or non-numeric text is stored but changes nothing on screen. For example,
				// "1" selects the page at index 1 of cdtMain.
				if (_params != null && int.TryParse(_params, out index))
				{
					this.BeginUpdate();
					this.cdtMain.SelectedIndex = index;
					// Called directly rather than left to cdtMain_SelectedTabChanged, which
					// returns early whenever UpdateLocked is set.
					this.ActivateControlsForCurrentMainTab();
					this.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Gets the caption of the preview.
		/// </summary>
		public static string Caption
		{
			get { return Strings.C1RibbonBasedPreview.Caption; }
		}

		/// <summary>
		/// Gets the tooltip of the preview.
		/// </summary>
		public static string Tooltip
		{
			get { return Strings.C1RibbonBasedPreview.Tooltip; }
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Ribbon365Preview"/> class.
		/// </summary>
		public C1Ribbon365Preview()
		{
			InitializeComponent();
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Raises the Load event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
            // The settings panel and the ribbon get the same primitive instances, so edits from
            // either side affect the controls shown in the tabs.
            this._settingsUserControl.C1FlexGrid = this.c1FlexGridPrimitive1;
            this._settingsUserControl.C1TrueDBGrid = this.c1TrueDBGridPrimitive1;
            this._settingsUserControl.C1Schedule = this.c1SchedulePrimitive1;
			this._settingsUserControl.C1Chart = this.c1ChartPrimitive1;
            this.c1RibbonPrimitive1.C1FlexGrid = this.c1FlexGridPrimitive1;
            this.c1RibbonPrimitive1.C1TrueDBGrid = this.c1TrueDBGridPrimitive1;
            this.c1RibbonPrimitive1.C1Schedule = this.c1SchedulePrimitive1;
			this.c1RibbonPrimitive1.C1Chart = this.c1ChartPrimitive1;
            // Must come after the ribbon's C1Schedule is assigned above, since it reads that
            // property. It links the ribbon's calendar to the schedule primitive's Schedule.
            this.c1RibbonPrimitive1.C1Schedule.Calendar.Schedule = this.c1SchedulePrimitive1.Schedule;
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Applies a theme to all 'ThemeApplicators' in the current instance of <see cref="ThemePreviewBase"/>.
		/// </summary>
		public override void ApplyTheme()
		{
            base.ApplyTheme();
            C1.Win.Themes.C1Theme theme = Theme;
            // Runs after the base call so the current Theme is pushed through this control and all
            // its children.
            C1.Win.Themes.C1ThemeController.ApplyThemeToControlTree(this, theme, null, false);
        }
		#endregion

		#region Event handlers

		/// <summary>
		/// Simulates a click on the settings label that matches the selected main tab. A tab with
		/// no matching label leaves the settings page unchanged.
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

		/// <summary>
		/// Reverse of ActivateControlsForCurrentMainTab: maps the selected settings label to its
		/// main tab. Skipped while UpdateLocked is set, so a label click simulated during an update
		/// does not switch tabs back.
		/// </summary>
		private void _settingsUserControl_SelectedPageChanged(object sender, System.EventArgs e)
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

		private void _settingsUserControl_PropertiesChanged(object sender, System.EventArgs e)
		{
			if (this.UpdateLocked)
			{
				return;
			}
            // Pushes settings-panel edits into the ribbon so its state matches the changed
            // primitives.
            this.c1RibbonPrimitive1.UpdateProperties();
        }

		private void cdtMain_SelectedTabChanged(object sender, System.EventArgs e)
		{
			if (this.UpdateLocked)
			{
				return;
			}
			this.ActivateControlsForCurrentMainTab();
		}

		private void c1RibbonPrimitive1_PropertiesChanged(object sender, System.EventArgs e)
		{
			if (this.UpdateLocked)
			{
				return;
			}
			this.BeginUpdate();
			// Refreshes the settings panel after a ribbon change. The update block keeps the
			// settings panel's own PropertiesChanged from being relayed straight back to the
			// ribbon while UpdateLocked is set.
			this._settingsUserControl.UpdateProperties();
			this.EndUpdate();
		}

        #endregion

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		/// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Only on explicit disposal: releases the components container and the image lists it
			// owns, then lets the base control dispose its children.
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
            this.c1StatusBarPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1StatusBar365Primitive();
            this.c1RibbonPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1Ribbon365Primitive();
            this._settingsUserControl.SuspendLayout();
            this.ccdRight.SuspendLayout();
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
            // _settingsUserControl
            // 
            this._settingsUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._settingsUserControl.Location = new System.Drawing.Point(888, 156);
            this._settingsUserControl.Name = "ccdRight";
            this._settingsUserControl.Size = new System.Drawing.Size(282, 555);
            this._settingsUserControl.SelectedPageChanged += new System.EventHandler(this._settingsUserControl_SelectedPageChanged);
            this._settingsUserControl.PropertiesChanged += new System.EventHandler(this._settingsUserControl_PropertiesChanged);
            // 
            // cdtRight
            // 
            this.cdtRight.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.cdtRight.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.cdtRight.CanAutoHide = true;
            this.cdtRight.CanCloseTabs = true;
            this.cdtRight.CanMoveTabs = true;
            this.cdtRight.Controls.Add(this.cdtpC1ControlsSettings);
            this.cdtRight.ImageList = this.ilSmall;
            this.cdtRight.Location = new System.Drawing.Point(0, 0);
            this.cdtRight.Name = "cdtRight";
            this.cdtRight.SelectedTabBold = true;
            this.cdtRight.ShowCaption = true;
            this.cdtRight.ShowTabList = true;
            this.cdtRight.Size = new System.Drawing.Size(282, 555);
            this.cdtRight.TabIndex = 9;
            this.cdtRight.TabSizeMode = C1.Win.Command.TabSizeModeEnum.Fit;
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
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 32F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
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
