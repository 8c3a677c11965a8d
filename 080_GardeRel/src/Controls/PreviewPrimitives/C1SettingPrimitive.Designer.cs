namespace GardeRel.Controls.PreviewPrimitives {
    partial class C1SettingPrimitive {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1SettingPrimitive));
            this.cobMain = new C1.Win.CalviNix.C1OutBar();
            this.copC1FlexGrid = new C1.Win.CalviNix.C1OutPage();
            this.ctbC1FlexGrid = new C1.Win.CalviNix.C1ToolBar();
            this.cchMain = new C1.Win.CalviNix.CalviNixHolder();
            this.ccCTDBGViewNormal = new C1.Win.CalviNix.CalviNix();
            this.ccCTDBGViewInverted = new C1.Win.CalviNix.CalviNix();
            this.ccCTDBGViewForm = new C1.Win.CalviNix.CalviNix();
            this.ccCTDBGViewGroupBy = new C1.Win.CalviNix.CalviNix();
            this.ccCTDBGViewMultipleLines = new C1.Win.CalviNix.CalviNix();
            this.ccCTDBGViewHierarchical = new C1.Win.CalviNix.CalviNix();
            this.ccCFGViewNormal = new C1.Win.CalviNix.CalviNix();
            this.ccCFGViewTree = new C1.Win.CalviNix.CalviNix();
            this.ccCFGViewSubtotals = new C1.Win.CalviNix.CalviNix();
            this.ccCSViewDay = new C1.Win.CalviNix.CalviNix();
            this.ccCSViewWorkWeek = new C1.Win.CalviNix.CalviNix();
            this.ccCSViewWeek = new C1.Win.CalviNix.CalviNix();
            this.ccCSViewMonth = new C1.Win.CalviNix.CalviNix();
            this.ccCSViewTimeLine = new C1.Win.CalviNix.CalviNix();
            this.ilMain = new System.Windows.Forms.ImageList(this.components);
            this.calviNixLink1 = new C1.Win.CalviNix.CalviNixLink();
            this.calviNixLink2 = new C1.Win.CalviNix.CalviNixLink();
            this.calviNixLink3 = new C1.Win.CalviNix.CalviNixLink();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.csbFocusRect = new C1.Win.GaldaZo.C1SplitButton();
            this.dropDownItem2 = new C1.Win.GaldaZo.DropDownItem();
            this.ccbShowCursor = new C1.Win.GaldaZo.C1CheckBox();
            this.csbSelectionMode = new C1.Win.GaldaZo.C1SplitButton();
            this.dropDownItem1 = new C1.Win.GaldaZo.DropDownItem();
            this.c1Label1 = new C1.Win.GaldaZo.C1Label();
            this.cneFixedRowCount = new C1.Win.GaldaZo.C1NumericEdit();
            this.c1Label4 = new C1.Win.GaldaZo.C1Label();
            this.cneFixedColCount = new C1.Win.GaldaZo.C1NumericEdit();
            this.c1Label2 = new C1.Win.GaldaZo.C1Label();
            this.c1Label3 = new C1.Win.GaldaZo.C1Label();
            this.copC1TrueDBGrid = new C1.Win.CalviNix.C1OutPage();
            this.ctbC1TrueDBGridView = new C1.Win.CalviNix.C1ToolBar();
            this.calviNixLink4 = new C1.Win.CalviNix.CalviNixLink();
            this.calviNixLink5 = new C1.Win.CalviNix.CalviNixLink();
            this.calviNixLink6 = new C1.Win.CalviNix.CalviNixLink();
            this.calviNixLink7 = new C1.Win.CalviNix.CalviNixLink();
            this.calviNixLink8 = new C1.Win.CalviNix.CalviNixLink();
            this.calviNixLink9 = new C1.Win.CalviNix.CalviNixLink();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ccbCTDBGAlternatingRows = new C1.Win.GaldaZo.C1CheckBox();
            this.ccbCTDBGShowFilterBar = new C1.Win.GaldaZo.C1CheckBox();
            this.ccbCTDBGShowCaption = new C1.Win.GaldaZo.C1CheckBox();
            this.copC1Schedule = new C1.Win.CalviNix.C1OutPage();
            this.ctbC1ScheduleView = new C1.Win.CalviNix.C1ToolBar();
            this.calviNixLink10 = new C1.Win.CalviNix.CalviNixLink();
            this.calviNixLink11 = new C1.Win.CalviNix.CalviNixLink();
            this.calviNixLink12 = new C1.Win.CalviNix.CalviNixLink();
            this.calviNixLink13 = new C1.Win.CalviNix.CalviNixLink();
            this.calviNixLink14 = new C1.Win.CalviNix.CalviNixLink();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panelChart = new System.Windows.Forms.Panel();
            this.ccbCSShowWeekTabs = new C1.Win.GaldaZo.C1CheckBox();
            this.ccbCSOffice2003WeekView = new C1.Win.GaldaZo.C1CheckBox();
            this.ccbCSEnableGrouping = new C1.Win.GaldaZo.C1CheckBox();
            this.copC1Chart = new C1.Win.CalviNix.C1OutPage();
            this.ccbCHVertical = new C1.Win.GaldaZo.C1CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.ccbCHLegendVisible3D = new C1.Win.GaldaZo.C1CheckBox();
            this.lblCHView3D = new C1.Win.GaldaZo.C1Label();
            this.ccbCHFooterVisible3D = new C1.Win.GaldaZo.C1CheckBox();
            this.ccbCHView3D = new C1.Win.GaldaZo.C1ComboBox();
            this.ccbCHHeaderVisible3D = new C1.Win.GaldaZo.C1CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.ccbCHGridMinorVisible2D = new C1.Win.GaldaZo.C1CheckBox();
            this.lblCHView2D = new C1.Win.GaldaZo.C1Label();
            this.ccbCHFooterVisible2D = new C1.Win.GaldaZo.C1CheckBox();
            this.ccbCHLegendVisible2D = new C1.Win.GaldaZo.C1CheckBox();
            this.ccbCHView2D = new C1.Win.GaldaZo.C1ComboBox();
            this.ccbCHHeaderVisible2D = new C1.Win.GaldaZo.C1CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.cobMain)).BeginInit();
            this.cobMain.SuspendLayout();
            this.copC1FlexGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cchMain)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.csbFocusRect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbShowCursor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.csbSelectionMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cneFixedRowCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cneFixedColCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label3)).BeginInit();
            this.copC1TrueDBGrid.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCTDBGAlternatingRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCTDBGShowFilterBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCTDBGShowCaption)).BeginInit();
            this.copC1Schedule.SuspendLayout();
            this.panelChart.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCSShowWeekTabs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCSOffice2003WeekView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCSEnableGrouping)).BeginInit();
            this.copC1Chart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHVertical)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHLegendVisible3D)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCHView3D)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHFooterVisible3D)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHView3D)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHHeaderVisible3D)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHGridMinorVisible2D)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCHView2D)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHFooterVisible2D)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHLegendVisible2D)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHView2D)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHHeaderVisible2D)).BeginInit();
            this.SuspendLayout();
            // 
            // cobMain
            // 
            this.cobMain.Controls.Add(this.copC1FlexGrid);
            this.cobMain.Controls.Add(this.copC1TrueDBGrid);
            this.cobMain.Controls.Add(this.copC1Schedule);
            this.cobMain.Controls.Add(this.copC1Chart);
            this.cobMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cobMain.ImageList = this.ilMain;
            this.cobMain.Location = new System.Drawing.Point(0, 0);
            this.cobMain.Name = "cobMain";
            this.cobMain.ShowScrollButtons = false;
            this.cobMain.Size = new System.Drawing.Size(240, 560);
            // 
            // copC1FlexGrid
            // 
            this.copC1FlexGrid.Controls.Add(this.ctbC1FlexGrid);
            this.copC1FlexGrid.Controls.Add(this.tableLayoutPanel1);
            this.copC1FlexGrid.ImageIndex = 0;
            this.copC1FlexGrid.Name = "copC1FlexGrid";
            this.copC1FlexGrid.Size = new System.Drawing.Size(240, 480);
            this.copC1FlexGrid.Text = "C1FlexGrid";
            // 
            // ctbC1FlexGrid
            // 
            this.ctbC1FlexGrid.AccessibleName = "Tool Bar";
            this.ctbC1FlexGrid.AutoSize = false;
            this.ctbC1FlexGrid.ButtonLookVert = C1.Win.CalviNix.ButtonLookFlags.Image | C1.Win.CalviNix.ButtonLookFlags.Text;
            this.ctbC1FlexGrid.CommandHolder = this.cchMain;
            this.ctbC1FlexGrid.CommandLinks.AddRange(new C1.Win.CalviNix.CalviNixLink[] {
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
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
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
            this.csbFocusRect.Items.Add(this.dropDownItem2);
            this.csbFocusRect.Location = new System.Drawing.Point(94, 94);
            this.csbFocusRect.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.csbFocusRect.Name = "csbFocusRect";
            this.csbFocusRect.Size = new System.Drawing.Size(141, 23);
            this.csbFocusRect.TabIndex = 6;
            this.csbFocusRect.Text = "c1SplitButton1";
            this.csbFocusRect.UseVisualStyleBackColor = true;
            this.csbFocusRect.DropDownItemClicked += new C1.Win.GaldaZo.DropDownItemClickedEventHandler(this.csbFocusRect_DropDownItemClicked);
            // 
            // dropDownItem2
            // 
            this.dropDownItem2.Text = "dropDownItem1";
            // 
            // ccbShowCursor
            // 
            this.ccbShowCursor.AutoSize = true;
            this.ccbShowCursor.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel1.SetColumnSpan(this.ccbShowCursor, 2);
            this.ccbShowCursor.Dock = System.Windows.Forms.DockStyle.Top;
            this.ccbShowCursor.Location = new System.Drawing.Point(5, 127);
            this.ccbShowCursor.Margin = new System.Windows.Forms.Padding(5);
            this.ccbShowCursor.Name = "ccbShowCursor";
            this.ccbShowCursor.Size = new System.Drawing.Size(230, 17);
            this.ccbShowCursor.TabIndex = 8;
            this.ccbShowCursor.Text = "Show cursor";
            this.ccbShowCursor.UseVisualStyleBackColor = false;
            this.ccbShowCursor.Value = null;
            this.ccbShowCursor.CheckedChanged += new System.EventHandler(this.ccbShowCursor_CheckedChanged);
            // 
            // csbSelectionMode
            // 
            this.csbSelectionMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.csbSelectionMode.Items.Add(this.dropDownItem1);
            this.csbSelectionMode.Location = new System.Drawing.Point(94, 61);
            this.csbSelectionMode.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.csbSelectionMode.Name = "csbSelectionMode";
            this.csbSelectionMode.Size = new System.Drawing.Size(141, 23);
            this.csbSelectionMode.TabIndex = 4;
            this.csbSelectionMode.Text = "c1SplitButton1";
            this.csbSelectionMode.UseVisualStyleBackColor = true;
            this.csbSelectionMode.DropDownItemClicked += new C1.Win.GaldaZo.DropDownItemClickedEventHandler(this.csbSelectionMode_DropDownItemClicked);
            // 
            // dropDownItem1
            // 
            this.dropDownItem1.Text = "dropDownItem1";
            // 
            // c1Label1
            // 
            this.c1Label1.AutoSize = true;
            this.c1Label1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.c1Label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1Label1.Location = new System.Drawing.Point(5, 0);
            this.c1Label1.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.c1Label1.Name = "c1Label1";
            this.c1Label1.Size = new System.Drawing.Size(81, 28);
            this.c1Label1.TabIndex = 0;
            this.c1Label1.Tag = null;
            this.c1Label1.Text = "Fixed columns:";
            this.c1Label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.c1Label1.TextDetached = true;
            // 
            // cneFixedRowCount
            // 
            this.cneFixedRowCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cneFixedRowCount.ImagePadding = new System.Windows.Forms.Padding(0);
            this.cneFixedRowCount.ImageTransparentColor = System.Drawing.Color.Empty;
            this.cneFixedRowCount.Location = new System.Drawing.Point(94, 33);
            this.cneFixedRowCount.MinimumSize = new System.Drawing.Size(10, 5);
            this.cneFixedRowCount.Margin = new System.Windows.Forms.Padding(5);
            this.cneFixedRowCount.Name = "cneFixedRowCount";
            this.cneFixedRowCount.Size = new System.Drawing.Size(159, 18);
            this.cneFixedRowCount.TabIndex = 2;
            this.cneFixedRowCount.Tag = null;
            this.cneFixedRowCount.VisibleButtons = C1.Win.GaldaZo.DropDownControlButtonFlags.UpDown;
            this.cneFixedRowCount.ValueChanged += new System.EventHandler(this.cneFixedRowCount_ValueChanged);
            // 
            // c1Label4
            // 
            this.c1Label4.AutoSize = true;
            this.c1Label4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.c1Label4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1Label4.Location = new System.Drawing.Point(5, 89);
            this.c1Label4.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.c1Label4.Name = "c1Label4";
            this.c1Label4.Size = new System.Drawing.Size(81, 33);
            this.c1Label4.TabIndex = 7;
            this.c1Label4.Tag = null;
            this.c1Label4.Text = "Focus rect:";
            this.c1Label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.c1Label4.TextDetached = true;
            // 
            // cneFixedColCount
            // 
            this.cneFixedColCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cneFixedColCount.ImagePadding = new System.Windows.Forms.Padding(0);
            this.cneFixedColCount.ImageTransparentColor = System.Drawing.Color.Empty;
            this.cneFixedColCount.Location = new System.Drawing.Point(94, 5);
            this.cneFixedColCount.MinimumSize = new System.Drawing.Size(10, 5);
            this.cneFixedColCount.Margin = new System.Windows.Forms.Padding(5);
            this.cneFixedColCount.Name = "cneFixedColCount";
            this.cneFixedColCount.Size = new System.Drawing.Size(159, 18);
            this.cneFixedColCount.TabIndex = 1;
            this.cneFixedColCount.Tag = null;
            this.cneFixedColCount.VisibleButtons = C1.Win.GaldaZo.DropDownControlButtonFlags.UpDown;
            this.cneFixedColCount.ValueChanged += new System.EventHandler(this.cneFixedColCount_ValueChanged);
            // 
            // c1Label2
            // 
            this.c1Label2.AutoSize = true;
            this.c1Label2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.c1Label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1Label2.Location = new System.Drawing.Point(5, 28);
            this.c1Label2.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.c1Label2.Name = "c1Label2";
            this.c1Label2.Size = new System.Drawing.Size(81, 28);
            this.c1Label2.TabIndex = 3;
            this.c1Label2.Tag = null;
            this.c1Label2.Text = "Fixed rows:";
            this.c1Label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.c1Label2.TextDetached = true;
            // 
            // c1Label3
            // 
            this.c1Label3.AutoSize = true;
            this.c1Label3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.c1Label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1Label3.Location = new System.Drawing.Point(3, 56);
            this.c1Label3.Name = "c1Label3";
            this.c1Label3.Size = new System.Drawing.Size(83, 33);
            this.c1Label3.TabIndex = 5;
            this.c1Label3.Tag = null;
            this.c1Label3.Text = "Selection mode:";
            this.c1Label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.c1Label3.TextDetached = true;
            // 
            // copC1TrueDBGrid
            // 
            this.copC1TrueDBGrid.Controls.Add(this.ctbC1TrueDBGridView);
            this.copC1TrueDBGrid.Controls.Add(this.panel2);
            this.copC1TrueDBGrid.ImageIndex = 1;
            this.copC1TrueDBGrid.Name = "copC1TrueDBGrid";
            this.copC1TrueDBGrid.Size = new System.Drawing.Size(240, 480);
            this.copC1TrueDBGrid.Text = "C1TrueDBGrid";
            // 
            // ctbC1TrueDBGridView
            // 
            this.ctbC1TrueDBGridView.AccessibleName = "Tool Bar";
            this.ctbC1TrueDBGridView.AutoSize = false;
            this.ctbC1TrueDBGridView.ButtonLookVert = C1.Win.CalviNix.ButtonLookFlags.Image | C1.Win.CalviNix.ButtonLookFlags.Text;
            this.ctbC1TrueDBGridView.CommandHolder = this.cchMain;
            this.ctbC1TrueDBGridView.CommandLinks.AddRange(new C1.Win.CalviNix.CalviNixLink[] {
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
            this.ccbCTDBGAlternatingRows.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ccbCTDBGAlternatingRows.Location = new System.Drawing.Point(3, 49);
            this.ccbCTDBGAlternatingRows.Name = "ccbCTDBGAlternatingRows";
            this.ccbCTDBGAlternatingRows.Size = new System.Drawing.Size(147, 17);
            this.ccbCTDBGAlternatingRows.TabIndex = 2;
            this.ccbCTDBGAlternatingRows.Text = "Use Odd/Even row styles";
            this.ccbCTDBGAlternatingRows.UseVisualStyleBackColor = false;
            this.ccbCTDBGAlternatingRows.Value = null;
            this.ccbCTDBGAlternatingRows.CheckedChanged += new System.EventHandler(this.cbAlternatingRows_CheckedChanged);
            // 
            // ccbCTDBGShowFilterBar
            // 
            this.ccbCTDBGShowFilterBar.AutoSize = true;
            this.ccbCTDBGShowFilterBar.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ccbCTDBGShowFilterBar.Location = new System.Drawing.Point(3, 26);
            this.ccbCTDBGShowFilterBar.Name = "ccbCTDBGShowFilterBar";
            this.ccbCTDBGShowFilterBar.Size = new System.Drawing.Size(93, 17);
            this.ccbCTDBGShowFilterBar.TabIndex = 1;
            this.ccbCTDBGShowFilterBar.Text = "Show filter bar";
            this.ccbCTDBGShowFilterBar.UseVisualStyleBackColor = false;
            this.ccbCTDBGShowFilterBar.Value = null;
            this.ccbCTDBGShowFilterBar.CheckedChanged += new System.EventHandler(this.ccbCTDBGShowFilterBar_CheckedChanged);
            // 
            // ccbCTDBGShowCaption
            // 
            this.ccbCTDBGShowCaption.AutoSize = true;
            this.ccbCTDBGShowCaption.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ccbCTDBGShowCaption.Location = new System.Drawing.Point(3, 3);
            this.ccbCTDBGShowCaption.Name = "ccbCTDBGShowCaption";
            this.ccbCTDBGShowCaption.Size = new System.Drawing.Size(91, 17);
            this.ccbCTDBGShowCaption.TabIndex = 0;
            this.ccbCTDBGShowCaption.Text = "Show caption";
            this.ccbCTDBGShowCaption.UseVisualStyleBackColor = false;
            this.ccbCTDBGShowCaption.Value = null;
            this.ccbCTDBGShowCaption.CheckedChanged += new System.EventHandler(this.ccbCTDBGShowCaption_CheckedChanged);
            // 
            // copC1Schedule
            // 
            this.copC1Schedule.Controls.Add(this.ctbC1ScheduleView);
            this.copC1Schedule.Controls.Add(this.panel3);
            this.copC1Schedule.ImageIndex = 2;
            this.copC1Schedule.Name = "copC1Schedule";
            this.copC1Schedule.Size = new System.Drawing.Size(240, 480);
            this.copC1Schedule.Text = "C1Schedule";
            // 
            // ctbC1ScheduleView
            // 
            this.ctbC1ScheduleView.AccessibleName = "Tool Bar";
            this.ctbC1ScheduleView.AutoSize = false;
            this.ctbC1ScheduleView.ButtonLookVert = C1.Win.CalviNix.ButtonLookFlags.Image | C1.Win.CalviNix.ButtonLookFlags.Text;
            this.ctbC1ScheduleView.CommandHolder = this.cchMain;
            this.ctbC1ScheduleView.CommandLinks.AddRange(new C1.Win.CalviNix.CalviNixLink[] {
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
            // ccbCSShowWeekTabs
            // 
            this.ccbCSShowWeekTabs.AutoSize = true;
            this.ccbCSShowWeekTabs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ccbCSShowWeekTabs.Location = new System.Drawing.Point(3, 49);
            this.ccbCSShowWeekTabs.Name = "ccbCSShowWeekTabs";
            this.ccbCSShowWeekTabs.Size = new System.Drawing.Size(112, 17);
            this.ccbCSShowWeekTabs.TabIndex = 2;
            this.ccbCSShowWeekTabs.Text = "Show Week Tabs";
            this.ccbCSShowWeekTabs.UseVisualStyleBackColor = false;
            this.ccbCSShowWeekTabs.Value = null;
            this.ccbCSShowWeekTabs.CheckedChanged += new System.EventHandler(this.ccbCSShowWeekTabs_CheckedChanged);
            // 
            // ccbCSOffice2003WeekView
            // 
            this.ccbCSOffice2003WeekView.AutoSize = true;
            this.ccbCSOffice2003WeekView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ccbCSOffice2003WeekView.Location = new System.Drawing.Point(3, 26);
            this.ccbCSOffice2003WeekView.Name = "ccbCSOffice2003WeekView";
            this.ccbCSOffice2003WeekView.Size = new System.Drawing.Size(139, 17);
            this.ccbCSOffice2003WeekView.TabIndex = 1;
            this.ccbCSOffice2003WeekView.Text = "Office 2003 Week View";
            this.ccbCSOffice2003WeekView.UseVisualStyleBackColor = false;
            this.ccbCSOffice2003WeekView.Value = null;
            this.ccbCSOffice2003WeekView.CheckedChanged += new System.EventHandler(this.ccbCSOffice2003WeekView_CheckedChanged);
            // 
            // ccbCSEnableGrouping
            // 
            this.ccbCSEnableGrouping.AutoSize = true;
            this.ccbCSEnableGrouping.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ccbCSEnableGrouping.Location = new System.Drawing.Point(3, 3);
            this.ccbCSEnableGrouping.Name = "ccbCSEnableGrouping";
            this.ccbCSEnableGrouping.Size = new System.Drawing.Size(105, 17);
            this.ccbCSEnableGrouping.TabIndex = 0;
            this.ccbCSEnableGrouping.Text = "Enable Grouping";
            this.ccbCSEnableGrouping.UseVisualStyleBackColor = false;
            this.ccbCSEnableGrouping.Value = null;
            this.ccbCSEnableGrouping.CheckedChanged += new System.EventHandler(this.ccbCSEnableGrouping_CheckedChanged);
            // 
            // copC1Chart
            // 
            this.copC1Chart.Controls.Add(this.panelChart);
            this.copC1Chart.ImageIndex = 16;
            this.copC1Chart.Name = "copC1Chart";
            this.copC1Chart.Size = new System.Drawing.Size(240, 460);
            this.copC1Chart.Text = "C1Chart";
            // 
            // ccbCHVertical
            // 
            this.ccbCHVertical.AutoSize = true;
            this.ccbCHVertical.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ccbCHVertical.Dock = System.Windows.Forms.DockStyle.Top;
            this.ccbCHVertical.Location = new System.Drawing.Point(0, 204);
            this.ccbCHVertical.Name = "ccbCHVertical";
            this.ccbCHVertical.Padding = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.ccbCHVertical.Size = new System.Drawing.Size(240, 22);
            this.ccbCHVertical.TabIndex = 2;
            this.ccbCHVertical.Text = "Show charts side by side";
            this.ccbCHVertical.UseVisualStyleBackColor = false;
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
            this.groupBox2.Text = "Chart3D";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.ccbCHLegendVisible3D, 1, 1);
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
            // ccbCHLegendVisible3D
            // 
            this.ccbCHLegendVisible3D.AutoSize = true;
            this.ccbCHLegendVisible3D.BackColor = System.Drawing.SystemColors.Control;
            this.ccbCHLegendVisible3D.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ccbCHLegendVisible3D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHLegendVisible3D.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ccbCHLegendVisible3D.Location = new System.Drawing.Point(120, 31);
            this.ccbCHLegendVisible3D.Name = "ccbCHLegendVisible3D";
            this.ccbCHLegendVisible3D.Size = new System.Drawing.Size(111, 17);
            this.ccbCHLegendVisible3D.TabIndex = 4;
            this.ccbCHLegendVisible3D.Text = "Show Legend";
            this.ccbCHLegendVisible3D.UseVisualStyleBackColor = true;
            this.ccbCHLegendVisible3D.Value = null;
            this.ccbCHLegendVisible3D.CheckedChanged += new System.EventHandler(this.ccbCHLegendVisible3D_CheckedChanged);
            // 
            // lblCHView3D
            // 
            this.lblCHView3D.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblCHView3D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCHView3D.Location = new System.Drawing.Point(3, 0);
            this.lblCHView3D.Name = "lblCHView3D";
            this.lblCHView3D.Size = new System.Drawing.Size(111, 28);
            this.lblCHView3D.TabIndex = 0;
            this.lblCHView3D.Tag = null;
            this.lblCHView3D.Text = "View:";
            this.lblCHView3D.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblCHView3D.TextDetached = true;
            // 
            // ccbCHFooterVisible3D
            // 
            this.ccbCHFooterVisible3D.AutoSize = true;
            this.ccbCHFooterVisible3D.BackColor = System.Drawing.SystemColors.Control;
            this.ccbCHFooterVisible3D.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ccbCHFooterVisible3D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHFooterVisible3D.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ccbCHFooterVisible3D.Location = new System.Drawing.Point(3, 54);
            this.ccbCHFooterVisible3D.Name = "ccbCHFooterVisible3D";
            this.ccbCHFooterVisible3D.Size = new System.Drawing.Size(111, 26);
            this.ccbCHFooterVisible3D.TabIndex = 3;
            this.ccbCHFooterVisible3D.Text = "Show Footer";
            this.ccbCHFooterVisible3D.UseVisualStyleBackColor = true;
            this.ccbCHFooterVisible3D.Value = null;
            this.ccbCHFooterVisible3D.CheckedChanged += new System.EventHandler(this.ccbCHFooterVisible3D_CheckedChanged);
            // 
            // ccbCHView3D
            // 
            this.ccbCHView3D.AllowSpinLoop = false;
            this.ccbCHView3D.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.ccbCHView3D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHView3D.DropDownStyle = C1.Win.GaldaZo.DropDownStyle.DropDownList;
            this.ccbCHView3D.GapHeight = 0;
            this.ccbCHView3D.ImagePadding = new System.Windows.Forms.Padding(0);
            this.ccbCHView3D.ImageTransparentColor = System.Drawing.Color.Empty;
            this.ccbCHView3D.ItemsDisplayMember = "";
            this.ccbCHView3D.ItemsValueMember = "";
            this.ccbCHView3D.Location = new System.Drawing.Point(117, 5);
            this.ccbCHView3D.MinimumSize = new System.Drawing.Size(10, 5);
            this.ccbCHView3D.Margin = new System.Windows.Forms.Padding(0, 5, 3, 5);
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
            this.ccbCHHeaderVisible3D.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ccbCHHeaderVisible3D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHHeaderVisible3D.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ccbCHHeaderVisible3D.Location = new System.Drawing.Point(3, 31);
            this.ccbCHHeaderVisible3D.Name = "ccbCHHeaderVisible3D";
            this.ccbCHHeaderVisible3D.Size = new System.Drawing.Size(111, 17);
            this.ccbCHHeaderVisible3D.TabIndex = 2;
            this.ccbCHHeaderVisible3D.Text = "Show Header";
            this.ccbCHHeaderVisible3D.UseVisualStyleBackColor = true;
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
            this.groupBox1.Text = "Chart2D";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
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
            this.ccbCHGridMinorVisible2D.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ccbCHGridMinorVisible2D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHGridMinorVisible2D.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ccbCHGridMinorVisible2D.Location = new System.Drawing.Point(120, 54);
            this.ccbCHGridMinorVisible2D.Name = "ccbCHGridMinorVisible2D";
            this.ccbCHGridMinorVisible2D.Size = new System.Drawing.Size(111, 26);
            this.ccbCHGridMinorVisible2D.TabIndex = 5;
            this.ccbCHGridMinorVisible2D.Text = "Show Minor Grid";
            this.ccbCHGridMinorVisible2D.UseVisualStyleBackColor = true;
            this.ccbCHGridMinorVisible2D.Value = null;
            this.ccbCHGridMinorVisible2D.CheckedChanged += new System.EventHandler(this.ccbCHGridMinorVisible2D_CheckedChanged);
            // 
            // lblCHView2D
            // 
            this.lblCHView2D.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblCHView2D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCHView2D.Location = new System.Drawing.Point(3, 0);
            this.ccbCHView2D.MinimumSize = new System.Drawing.Size(10, 5);
            this.lblCHView2D.Name = "lblCHView2D";
            this.lblCHView2D.Size = new System.Drawing.Size(111, 28);
            this.lblCHView2D.TabIndex = 0;
            this.lblCHView2D.Tag = null;
            this.lblCHView2D.Text = "View:";
            this.lblCHView2D.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblCHView2D.TextDetached = true;
            // 
            // ccbCHFooterVisible2D
            // 
            this.ccbCHFooterVisible2D.AutoSize = true;
            this.ccbCHFooterVisible2D.BackColor = System.Drawing.SystemColors.Control;
            this.ccbCHFooterVisible2D.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ccbCHFooterVisible2D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHFooterVisible2D.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ccbCHFooterVisible2D.Location = new System.Drawing.Point(3, 54);
            this.ccbCHFooterVisible2D.Name = "ccbCHFooterVisible2D";
            this.ccbCHFooterVisible2D.Size = new System.Drawing.Size(111, 26);
            this.ccbCHFooterVisible2D.TabIndex = 3;
            this.ccbCHFooterVisible2D.Text = "Show Footer";
            this.ccbCHFooterVisible2D.UseVisualStyleBackColor = true;
            this.ccbCHFooterVisible2D.Value = null;
            this.ccbCHFooterVisible2D.CheckedChanged += new System.EventHandler(this.ccbCHFooterVisible2D_CheckedChanged);
            // 
            // ccbCHLegendVisible2D
            // 
            this.ccbCHLegendVisible2D.AutoSize = true;
            this.ccbCHLegendVisible2D.BackColor = System.Drawing.SystemColors.Control;
            this.ccbCHLegendVisible2D.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ccbCHLegendVisible2D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHLegendVisible2D.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ccbCHLegendVisible2D.Location = new System.Drawing.Point(120, 31);
            this.ccbCHLegendVisible2D.Name = "ccbCHLegendVisible2D";
            this.ccbCHLegendVisible2D.Size = new System.Drawing.Size(111, 17);
            this.ccbCHLegendVisible2D.TabIndex = 4;
            this.ccbCHLegendVisible2D.Text = "Show Legend";
            this.ccbCHLegendVisible2D.UseVisualStyleBackColor = true;
            this.ccbCHLegendVisible2D.Value = null;
            this.ccbCHLegendVisible2D.CheckedChanged += new System.EventHandler(this.ccbCHLegendVisible2D_CheckedChanged);
            // 
            // ccbCHView2D
            // 
            this.ccbCHView2D.AllowSpinLoop = false;
            this.ccbCHView2D.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.ccbCHView2D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHView2D.DropDownStyle = C1.Win.GaldaZo.DropDownStyle.DropDownList;
            this.ccbCHView2D.GapHeight = 0;
            this.ccbCHView2D.ImagePadding = new System.Windows.Forms.Padding(0);
            this.ccbCHView2D.ImageTransparentColor = System.Drawing.Color.Empty;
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
            this.ccbCHHeaderVisible2D.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ccbCHHeaderVisible2D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccbCHHeaderVisible2D.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ccbCHHeaderVisible2D.Location = new System.Drawing.Point(3, 31);
            this.ccbCHHeaderVisible2D.Name = "ccbCHHeaderVisible2D";
            this.ccbCHHeaderVisible2D.Size = new System.Drawing.Size(111, 17);
            this.ccbCHHeaderVisible2D.TabIndex = 2;
            this.ccbCHHeaderVisible2D.Text = "Show Header";
            this.ccbCHHeaderVisible2D.UseVisualStyleBackColor = true;
            this.ccbCHHeaderVisible2D.Value = null;
            this.ccbCHHeaderVisible2D.CheckedChanged += new System.EventHandler(this.ccbCHHeaderVisible2D_CheckedChanged);
            // 
            // C1SettingPrimitive
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cobMain);
            this.Name = "C1SettingPrimitive";
            this.Size = new System.Drawing.Size(240, 560);
            ((System.ComponentModel.ISupportInitialize)(this.cobMain)).EndInit();
            this.cobMain.ResumeLayout(false);
            this.copC1FlexGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cchMain)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.csbFocusRect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbShowCursor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.csbSelectionMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cneFixedRowCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cneFixedColCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label3)).EndInit();
            this.copC1TrueDBGrid.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCTDBGAlternatingRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCTDBGShowFilterBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCTDBGShowCaption)).EndInit();
            this.copC1Schedule.ResumeLayout(false);
            this.panelChart.ResumeLayout(false);
            this.panelChart.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCSShowWeekTabs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCSOffice2003WeekView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCSEnableGrouping)).EndInit();
            this.copC1Chart.ResumeLayout(false);
            this.copC1Chart.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHVertical)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHLegendVisible3D)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCHView3D)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHFooterVisible3D)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHView3D)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHHeaderVisible3D)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHGridMinorVisible2D)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCHView2D)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHFooterVisible2D)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHLegendVisible2D)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHView2D)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbCHHeaderVisible2D)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.CalviNix.C1OutBar cobMain;
        private C1.Win.CalviNix.C1OutPage copC1FlexGrid;
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private C1.Win.CalviNix.C1ToolBar ctbC1FlexGrid;
        private C1.Win.CalviNix.CalviNixHolder cchMain;
        private System.Windows.Forms.ImageList ilMain;
        private C1.Win.CalviNix.CalviNix ccCTDBGViewNormal;
        private C1.Win.CalviNix.CalviNix ccCTDBGViewInverted;
        private C1.Win.CalviNix.CalviNix ccCTDBGViewForm;
        private C1.Win.CalviNix.CalviNix ccCTDBGViewGroupBy;
        private C1.Win.CalviNix.CalviNix ccCTDBGViewMultipleLines;
        private C1.Win.CalviNix.CalviNix ccCTDBGViewHierarchical;
        private C1.Win.CalviNix.CalviNix ccCFGViewNormal;
        private C1.Win.CalviNix.CalviNix ccCFGViewTree;
        private C1.Win.CalviNix.CalviNix ccCFGViewSubtotals;
        private C1.Win.CalviNix.CalviNixLink calviNixLink1;
        private C1.Win.CalviNix.CalviNixLink calviNixLink2;
        private C1.Win.CalviNix.CalviNixLink calviNixLink3;
        private C1.Win.GaldaZo.C1SplitButton csbSelectionMode;
        private C1.Win.GaldaZo.C1Label c1Label2;
        private C1.Win.GaldaZo.C1NumericEdit cneFixedRowCount;
        private C1.Win.GaldaZo.C1NumericEdit cneFixedColCount;
        private C1.Win.GaldaZo.C1Label c1Label1;
        private C1.Win.GaldaZo.DropDownItem dropDownItem1;
        private C1.Win.GaldaZo.C1Label c1Label3;
        private C1.Win.GaldaZo.C1Label c1Label4;
        private C1.Win.GaldaZo.C1SplitButton csbFocusRect;
        private C1.Win.GaldaZo.DropDownItem dropDownItem2;
        private C1.Win.GaldaZo.C1CheckBox ccbShowCursor;
        private C1.Win.CalviNix.C1OutPage copC1TrueDBGrid;
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private C1.Win.CalviNix.C1ToolBar ctbC1TrueDBGridView;
        private System.Windows.Forms.Panel panel2;
        private C1.Win.GaldaZo.C1CheckBox ccbCTDBGShowCaption;
        private C1.Win.CalviNix.CalviNixLink calviNixLink4;
        private C1.Win.CalviNix.CalviNixLink calviNixLink5;
        private C1.Win.CalviNix.CalviNixLink calviNixLink6;
        private C1.Win.CalviNix.CalviNixLink calviNixLink7;
        private C1.Win.CalviNix.CalviNixLink calviNixLink8;
        private C1.Win.CalviNix.CalviNixLink calviNixLink9;
        private C1.Win.CalviNix.C1OutPage copC1Schedule;
        private System.Windows.Forms.Panel panel3;
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private C1.Win.CalviNix.C1ToolBar ctbC1ScheduleView;
        private C1.Win.CalviNix.CalviNix ccCSViewDay;
        private C1.Win.CalviNix.CalviNix ccCSViewWorkWeek;
        private C1.Win.CalviNix.CalviNix ccCSViewWeek;
        private C1.Win.CalviNix.CalviNix ccCSViewMonth;
        private C1.Win.CalviNix.CalviNix ccCSViewTimeLine;
        private C1.Win.GaldaZo.C1CheckBox ccbCSOffice2003WeekView;
        private C1.Win.GaldaZo.C1CheckBox ccbCSEnableGrouping;
        private C1.Win.CalviNix.CalviNixLink calviNixLink10;
        private C1.Win.CalviNix.CalviNixLink calviNixLink11;
        private C1.Win.CalviNix.CalviNixLink calviNixLink12;
        private C1.Win.CalviNix.CalviNixLink calviNixLink13;
        private C1.Win.CalviNix.CalviNixLink calviNixLink14;
        private C1.Win.GaldaZo.C1CheckBox ccbCTDBGShowFilterBar;
        private C1.Win.GaldaZo.C1CheckBox ccbCTDBGAlternatingRows;
        private C1.Win.CalviNix.C1OutPage copC1Chart;
        private C1.Win.GaldaZo.C1CheckBox ccbCHVertical;
        private C1.Win.GaldaZo.C1Label lblCHView2D;
        private C1.Win.GaldaZo.C1ComboBox ccbCHView2D;
        private C1.Win.GaldaZo.C1CheckBox ccbCHLegendVisible2D;
        private C1.Win.GaldaZo.C1CheckBox ccbCHFooterVisible2D;
        private C1.Win.GaldaZo.C1CheckBox ccbCHHeaderVisible2D;
        private C1.Win.GaldaZo.C1CheckBox ccbCHLegendVisible3D;
        private C1.Win.GaldaZo.C1CheckBox ccbCHFooterVisible3D;
        private C1.Win.GaldaZo.C1CheckBox ccbCHHeaderVisible3D;
        private C1.Win.GaldaZo.C1Label lblCHView3D;
        private C1.Win.GaldaZo.C1ComboBox ccbCHView3D;
        private C1.Win.GaldaZo.C1CheckBox ccbCHGridMinorVisible2D;
        private C1.Win.GaldaZo.C1CheckBox ccbCSShowWeekTabs;
        private System.Windows.Forms.Panel panelChart;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
    }
}
