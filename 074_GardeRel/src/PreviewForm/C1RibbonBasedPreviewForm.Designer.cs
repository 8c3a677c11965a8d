namespace GardeRel.PreviewForm
{
    partial class C1RibbonBasedPreviewForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1RibbonBasedPreviewForm));
            this.ilSmall = new System.Windows.Forms.ImageList(this.components);
            this.ilLarge = new System.Windows.Forms.ImageList(this.components);
            this._settingsUserControl = new GardeRel.Controls.SettingsUserControl();
            this.ccdRight = new C1.Win.Command.CalviNixDock();
            this.cdtRight = new C1.Win.Command.C1DockingTab();
            this.cdtpC1ControlsSettings = new C1.Win.Command.C1DockingTabPage();
            this.c1OutBarPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1OutBarPrimitive();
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
            this.c1RibbonPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1RibbonPrimitive();
            this._settingsUserControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ccdRight)).BeginInit();
            this.ccdRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cdtRight)).BeginInit();
            this.cdtRight.SuspendLayout();
            this.cdtpC1ControlsSettings.SuspendLayout();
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
            this.ilSmall.Images.SetKeyName(49, "MinimizeRibbon.png");
            this.ilSmall.Images.SetKeyName(50, "MaximizeRibbon.png");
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
            this.ilLarge.Images.SetKeyName(14, "Refresh.png");
            // 
            // ccdRight
            // 
            this.ccdRight.Controls.Add(this.cdtRight);
            this.ccdRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.ccdRight.Id = 1;
            this.ccdRight.Location = new System.Drawing.Point(960, 156);
            this.ccdRight.Name = "ccdRight";
            this.ccdRight.Size = new System.Drawing.Size(282, 593);
            // 
            // _settingsUserControl
            // 
            this._settingsUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._settingsUserControl.Location = new System.Drawing.Point(960, 156);
            this._settingsUserControl.Name = "_settingsUserControl";
            this._settingsUserControl.Size = new System.Drawing.Size(282, 593);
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
            this.cdtRight.Size = new System.Drawing.Size(282, 593);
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
            this.cdtpC1ControlsSettings.Size = new System.Drawing.Size(279, 568);
            this.cdtpC1ControlsSettings.TabIndex = 1;
            this.cdtpC1ControlsSettings.Text = "Settings";
            // 
            // c1OutBarPrimitive1
            // 
            this.c1OutBarPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1OutBarPrimitive1.Location = new System.Drawing.Point(0, 20);
            this.c1OutBarPrimitive1.Name = "c1OutBarPrimitive1";
            this.c1OutBarPrimitive1.Size = new System.Drawing.Size(279, 548);
            this.c1OutBarPrimitive1.TabIndex = 0;
            // 
            // ccdBottom
            // 
            this.ccdBottom.Controls.Add(this.cdtBottom);
            this.ccdBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ccdBottom.Id = 7;
            this.ccdBottom.Location = new System.Drawing.Point(266, 469);
            this.ccdBottom.Name = "ccdBottom";
            this.ccdBottom.Size = new System.Drawing.Size(694, 280);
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
            this.cdtBottom.Size = new System.Drawing.Size(694, 280);
            this.cdtBottom.TabIndex = 0;
            this.cdtBottom.TabSizeMode = C1.Win.Command.TabSizeModeEnum.Fit;
            this.cdtBottom.TabsSpacing = 5;
            // 
            // cdtpGaldaZo
            // 
            this.cdtpGaldaZo.CaptionVisible = true;
            this.cdtpGaldaZo.Controls.Add(this.galdaZoPrimitive1);
            this.cdtpGaldaZo.Location = new System.Drawing.Point(24, 3);
            this.cdtpGaldaZo.Name = "cdtpGaldaZo";
            this.cdtpGaldaZo.Size = new System.Drawing.Size(670, 277);
            this.cdtpGaldaZo.TabIndex = 0;
            this.cdtpGaldaZo.Text = "GaldaZo";
            // 
            // galdaZoPrimitive1
            // 
            this.galdaZoPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galdaZoPrimitive1.Location = new System.Drawing.Point(0, 20);
            this.galdaZoPrimitive1.Name = "galdaZoPrimitive1";
            this.galdaZoPrimitive1.Size = new System.Drawing.Size(670, 257);
            this.galdaZoPrimitive1.TabIndex = 0;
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
            this.cdtMain.Size = new System.Drawing.Size(694, 313);
            this.cdtMain.TabIndex = 11;
            this.cdtMain.TabsSpacing = 5;
            this.cdtMain.SelectedTabChanged += new System.EventHandler(this.cdtMain_SelectedTabChanged);
            // 
            // cdtpC1FlexGrid
            // 
            this.cdtpC1FlexGrid.Controls.Add(this.c1FlexGridPrimitive1);
            this.cdtpC1FlexGrid.Location = new System.Drawing.Point(1, 24);
            this.cdtpC1FlexGrid.Name = "cdtpC1FlexGrid";
            this.cdtpC1FlexGrid.Size = new System.Drawing.Size(692, 288);
            this.cdtpC1FlexGrid.TabIndex = 0;
            this.cdtpC1FlexGrid.Text = "C1FlexGrid";
            // 
            // c1FlexGridPrimitive1
            // 
            this.c1FlexGridPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1FlexGridPrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1FlexGridPrimitive1.Name = "c1FlexGridPrimitive1";
            this.c1FlexGridPrimitive1.Size = new System.Drawing.Size(692, 288);
            this.c1FlexGridPrimitive1.TabIndex = 0;
            // 
            // cdtpC1TrueDBGrid
            // 
            this.cdtpC1TrueDBGrid.Controls.Add(this.c1TrueDBGridPrimitive1);
            this.cdtpC1TrueDBGrid.Location = new System.Drawing.Point(1, 24);
            this.cdtpC1TrueDBGrid.Name = "cdtpC1TrueDBGrid";
            this.cdtpC1TrueDBGrid.Size = new System.Drawing.Size(692, 288);
            this.cdtpC1TrueDBGrid.TabIndex = 2;
            this.cdtpC1TrueDBGrid.Text = "C1TrueDBGrid";
            // 
            // c1TrueDBGridPrimitive1
            // 
            this.c1TrueDBGridPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1TrueDBGridPrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1TrueDBGridPrimitive1.Name = "c1TrueDBGridPrimitive1";
            this.c1TrueDBGridPrimitive1.Size = new System.Drawing.Size(692, 288);
            this.c1TrueDBGridPrimitive1.TabIndex = 0;
            // 
            // cdtpSchedule
            // 
            this.cdtpSchedule.Controls.Add(this.c1SchedulePrimitive1);
            this.cdtpSchedule.Location = new System.Drawing.Point(1, 24);
            this.cdtpSchedule.Name = "cdtpSchedule";
            this.cdtpSchedule.Size = new System.Drawing.Size(692, 288);
            this.cdtpSchedule.TabIndex = 1;
            this.cdtpSchedule.Text = "C1Schedule";
            // 
            // c1SchedulePrimitive1
            // 
            this.c1SchedulePrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1SchedulePrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1SchedulePrimitive1.Name = "c1SchedulePrimitive1";
            this.c1SchedulePrimitive1.Size = new System.Drawing.Size(692, 288);
            this.c1SchedulePrimitive1.TabIndex = 0;
            // 
            // cdtpC1Chart
            // 
            this.cdtpC1Chart.Controls.Add(this.c1ChartPrimitive1);
            this.cdtpC1Chart.Location = new System.Drawing.Point(1, 24);
            this.cdtpC1Chart.Name = "cdtpC1Chart";
            this.cdtpC1Chart.Size = new System.Drawing.Size(692, 288);
            this.cdtpC1Chart.TabIndex = 3;
            this.cdtpC1Chart.Text = "FlexChart";
            // 
            // c1ChartPrimitive1
            // 
            this.c1ChartPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1ChartPrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1ChartPrimitive1.Name = "c1ChartPrimitive1";
            this.c1ChartPrimitive1.Size = new System.Drawing.Size(692, 288);
            this.c1ChartPrimitive1.TabIndex = 0;
            // 
            // c1StatusBarPrimitive1
            // 
            this.c1StatusBarPrimitive1.AutoSize = true;
            this.c1StatusBarPrimitive1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.c1StatusBarPrimitive1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.c1StatusBarPrimitive1.Location = new System.Drawing.Point(0, 749);
            this.c1StatusBarPrimitive1.Name = "c1StatusBarPrimitive1";
            this.c1StatusBarPrimitive1.Size = new System.Drawing.Size(1242, 23);
            this.c1StatusBarPrimitive1.TabIndex = 15;
            // 
            // c1RibbonPrimitive1
            // 
            this.c1RibbonPrimitive1.AutoSize = true;
            this.c1RibbonPrimitive1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.c1RibbonPrimitive1.Dock = System.Windows.Forms.DockStyle.Top;
            this.c1RibbonPrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1RibbonPrimitive1.Name = "c1RibbonPrimitive1";
            this.c1RibbonPrimitive1.Size = new System.Drawing.Size(1242, 156);
            this.c1RibbonPrimitive1.TabIndex = 16;
            this.c1RibbonPrimitive1.PropertiesChanged += new System.EventHandler(this.c1RibbonPrimitive1_PropertiesChanged);
            this.c1RibbonPrimitive1.RefreshClick += new System.EventHandler(this.c1RibbonPrimitive1_RefreshClick);
            // 
            // C1RibbonBasedPreviewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 32F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1242, 772);
            this.Controls.Add(this.cdtMain);
            this.Controls.Add(this.ccdBottom);
            this.Controls.Add(this.ccdRight);
            this.Controls.Add(this.c1StatusBarPrimitive1);
            this.Controls.Add(this.c1RibbonPrimitive1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "C1RibbonBasedPreviewForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "C1Ribbon Form";
            this._settingsUserControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ccdRight)).EndInit();
            this.ccdRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cdtRight)).EndInit();
            this.cdtRight.ResumeLayout(false);
            this.cdtpC1ControlsSettings.ResumeLayout(false);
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

        #endregion

        private System.Windows.Forms.ImageList ilSmall;
        private System.Windows.Forms.ImageList ilLarge;
        private GardeRel.Controls.SettingsUserControl _settingsUserControl;
        private C1.Win.Command.CalviNixDock ccdRight;
        private C1.Win.Command.C1DockingTab cdtRight;
        private C1.Win.Command.C1DockingTabPage cdtpC1ControlsSettings;
        private C1.Win.Command.CalviNixDock ccdBottom;
        private C1.Win.Command.C1DockingTab cdtBottom;
        private C1.Win.Command.C1DockingTabPage cdtpGaldaZo;
        private GardeRel.Controls.PreviewPrimitives.GaldaZoPrimitive galdaZoPrimitive1;
        private C1.Win.Command.C1DockingTab cdtMain;
        private C1.Win.Command.C1DockingTabPage cdtpC1FlexGrid;
        private GardeRel.Controls.PreviewPrimitives.C1FlexGridPrimitive c1FlexGridPrimitive1;
        private C1.Win.Command.C1DockingTabPage cdtpC1TrueDBGrid;
        private GardeRel.Controls.PreviewPrimitives.C1TrueDBGridPrimitive c1TrueDBGridPrimitive1;
        private C1.Win.Command.C1DockingTabPage cdtpSchedule;
        private GardeRel.Controls.PreviewPrimitives.C1SchedulePrimitive c1SchedulePrimitive1;
        private GardeRel.Controls.PreviewPrimitives.C1OutBarPrimitive c1OutBarPrimitive1;
        private C1.Win.Command.C1DockingTabPage cdtpC1Chart;
        private GardeRel.Controls.PreviewPrimitives.C1ChartPrimitive c1ChartPrimitive1;
        private GardeRel.Controls.PreviewPrimitives.C1StatusBarPrimitive c1StatusBarPrimitive1;
        private GardeRel.Controls.PreviewPrimitives.C1RibbonPrimitive c1RibbonPrimitive1;
    }
}
