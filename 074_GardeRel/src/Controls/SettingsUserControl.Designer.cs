namespace GardeRel.Controls
{
    partial class SettingsUserControl
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.pnlFlexGrid = new System.Windows.Forms.Panel();
            this.btnFlexTreeView = new C1.Win.Input.C1Button();
            this.btnFlexSubtotalStyles = new C1.Win.Input.C1Button();
            this.btnFlexNormalView = new C1.Win.Input.C1Button();
            this.lblFlexGrid = new C1.Win.Input.C1Label();
            this.chkFlexShowCursor = new C1.Win.Input.C1CheckBox();
            this.cbxFlexFocusRect = new C1.Win.Input.C1ComboBox();
            this.cbxFlexSelectionMode = new C1.Win.Input.C1ComboBox();
            this.nmeFlexFixedRowsCount = new C1.Win.Input.C1NumericEdit();
            this.nmeFlexFixedColumnsCount = new C1.Win.Input.C1NumericEdit();
            this.label4 = new C1.Win.Input.C1Label();
            this.label3 = new C1.Win.Input.C1Label();
            this.label2 = new C1.Win.Input.C1Label();
            this.label1 = new C1.Win.Input.C1Label();
            this.pnlTrueDBGrid = new System.Windows.Forms.Panel();
            this.chkTdbgUseOddEven = new C1.Win.Input.C1CheckBox();
            this.btnTdbgHierarchicalView = new C1.Win.Input.C1Button();
            this.btnTdbgMultipleLinesView = new C1.Win.Input.C1Button();
            this.btnTdbgGroupedView = new C1.Win.Input.C1Button();
            this.btnTdbgInvertedView = new C1.Win.Input.C1Button();
            this.btnTdbgFormView = new C1.Win.Input.C1Button();
            this.btnTdbgNormalView = new C1.Win.Input.C1Button();
            this.lblTrueDBGrid = new C1.Win.Input.C1Label();
            this.chkTdbgShowFilterBar = new C1.Win.Input.C1CheckBox();
            this.chkTdbgShowCaption = new C1.Win.Input.C1CheckBox();
            this.pnlSchedule = new System.Windows.Forms.Panel();
            this.chkSchShowWeekTabs = new C1.Win.Input.C1CheckBox();
            this.chkSchOfficeView = new C1.Win.Input.C1CheckBox();
            this.chkSchEnableGrouping = new C1.Win.Input.C1CheckBox();
            this.btnSchTimeLineView = new C1.Win.Input.C1Button();
            this.btnSchMonthView = new C1.Win.Input.C1Button();
            this.btnSchWeekView = new C1.Win.Input.C1Button();
            this.btnSchWorkWeekView = new C1.Win.Input.C1Button();
            this.btnSchDayView = new C1.Win.Input.C1Button();
            this.lblSchedule = new C1.Win.Input.C1Label();
            this.pnlChart = new System.Windows.Forms.Panel();
            this.lblChart = new C1.Win.Input.C1Label();
            this.pnlChartInner = new System.Windows.Forms.Panel();
            this.c1Label3 = new C1.Win.Input.C1Label();
            this.cbxChart2dView = new C1.Win.Input.C1ComboBox();
            this.chkChartShowSideBySide = new C1.Win.Input.C1CheckBox();
            this.c1Label4 = new C1.Win.Input.C1Label();
            this.chkChart2dShowFooter = new C1.Win.Input.C1CheckBox();
            this.c1Label2 = new C1.Win.Input.C1Label();
            this.chkChart3dShowHeader = new C1.Win.Input.C1CheckBox();
            this.c1Label1 = new C1.Win.Input.C1Label();
            this.chkChart2dShowHeader = new C1.Win.Input.C1CheckBox();
            this.chkChart2dShowMinorGrid = new C1.Win.Input.C1CheckBox();
            this.cbxChart3dView = new C1.Win.Input.C1ComboBox();
            this.chkChart3dShowFooter = new C1.Win.Input.C1CheckBox();
            this.chkChart2dShowLegend = new C1.Win.Input.C1CheckBox();
            this.tlpMain.SuspendLayout();
            this.pnlFlexGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnFlexTreeView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFlexSubtotalStyles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFlexNormalView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblFlexGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFlexShowCursor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxFlexFocusRect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxFlexSelectionMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmeFlexFixedRowsCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmeFlexFixedColumnsCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            this.pnlTrueDBGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkTdbgUseOddEven)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTdbgHierarchicalView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTdbgMultipleLinesView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTdbgGroupedView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTdbgInvertedView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTdbgFormView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTdbgNormalView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTrueDBGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTdbgShowFilterBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTdbgShowCaption)).BeginInit();
            this.pnlSchedule.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSchShowWeekTabs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSchOfficeView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSchEnableGrouping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSchTimeLineView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSchMonthView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSchWeekView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSchWorkWeekView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSchDayView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSchedule)).BeginInit();
            this.pnlChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblChart)).BeginInit();
            this.pnlChartInner.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxChart2dView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChartShowSideBySide)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChart2dShowFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChart3dShowHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChart2dShowHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChart2dShowMinorGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxChart3dView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChart3dShowFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChart2dShowLegend)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 1;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.pnlFlexGrid, 0, 0);
            this.tlpMain.Controls.Add(this.pnlTrueDBGrid, 0, 1);
            this.tlpMain.Controls.Add(this.pnlSchedule, 0, 2);
            this.tlpMain.Controls.Add(this.pnlChart);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 4;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(652, 2963);
            this.tlpMain.TabIndex = 0;
            // 
            // pnlFlexGrid
            // 
            this.pnlFlexGrid.Controls.Add(this.btnFlexTreeView);
            this.pnlFlexGrid.Controls.Add(this.btnFlexSubtotalStyles);
            this.pnlFlexGrid.Controls.Add(this.btnFlexNormalView);
            this.pnlFlexGrid.Controls.Add(this.lblFlexGrid);
            this.pnlFlexGrid.Controls.Add(this.chkFlexShowCursor);
            this.pnlFlexGrid.Controls.Add(this.cbxFlexFocusRect);
            this.pnlFlexGrid.Controls.Add(this.cbxFlexSelectionMode);
            this.pnlFlexGrid.Controls.Add(this.nmeFlexFixedRowsCount);
            this.pnlFlexGrid.Controls.Add(this.nmeFlexFixedColumnsCount);
            this.pnlFlexGrid.Controls.Add(this.label4);
            this.pnlFlexGrid.Controls.Add(this.label3);
            this.pnlFlexGrid.Controls.Add(this.label2);
            this.pnlFlexGrid.Controls.Add(this.label1);
            this.pnlFlexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFlexGrid.Location = new System.Drawing.Point(3, 8);
            this.pnlFlexGrid.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.pnlFlexGrid.Name = "pnlFlexGrid";
            this.pnlFlexGrid.Size = new System.Drawing.Size(646, 677);
            this.pnlFlexGrid.TabIndex = 0;
            // 
            // btnFlexTreeView
            // 
            this.btnFlexTreeView.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnFlexTreeView.Location = new System.Drawing.Point(0, 210);
            this.btnFlexTreeView.Name = "btnFlexTreeView";
            this.btnFlexTreeView.Size = new System.Drawing.Size(646, 65);
            this.btnFlexTreeView.Styles.Margins = new C1.Framework.Thickness(0, 5, 0, 0);
            this.btnFlexTreeView.TabIndex = 2;
            this.btnFlexTreeView.Text = "Tree View";
            this.btnFlexTreeView.Click += new System.EventHandler(this.btnFlexTreeView_Click);
            // 
            // btnFlexSubtotalStyles
            // 
            this.btnFlexSubtotalStyles.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnFlexSubtotalStyles.Location = new System.Drawing.Point(0, 145);
            this.btnFlexSubtotalStyles.Name = "btnFlexSubtotalStyles";
            this.btnFlexSubtotalStyles.Size = new System.Drawing.Size(646, 65);
            this.btnFlexSubtotalStyles.Styles.Margins = new C1.Framework.Thickness(0, 5, 0, 0);
            this.btnFlexSubtotalStyles.TabIndex = 3;
            this.btnFlexSubtotalStyles.Text = "Subtotal Styles";
            this.btnFlexSubtotalStyles.Click += new System.EventHandler(this.btnFlexSubtotalStyles_Click);
            // 
            // btnFlexNormalView
            // 
            this.btnFlexNormalView.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnFlexNormalView.Location = new System.Drawing.Point(0, 80);
            this.btnFlexNormalView.Name = "btnFlexNormalView";
            this.btnFlexNormalView.Size = new System.Drawing.Size(646, 65);
            this.btnFlexNormalView.Styles.Margins = new C1.Framework.Thickness(0, 5, 0, 0);
            this.btnFlexNormalView.TabIndex = 1;
            this.btnFlexNormalView.Text = "Normal View";
            this.btnFlexNormalView.Click += new System.EventHandler(this.btnFlexNormalView_Click);
            // 
            // lblFlexGrid
            // 
            this.lblFlexGrid.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblFlexGrid.Font = new System.Drawing.Font("Segoe UI", 10.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblFlexGrid.Icon = new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, Properties.Resources.Expand16);
            this.lblFlexGrid.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblFlexGrid.Location = new System.Drawing.Point(0, 0);
            this.lblFlexGrid.Name = "lblFlexGrid";
            this.lblFlexGrid.Size = new System.Drawing.Size(646, 80);
            this.lblFlexGrid.TabIndex = 0;
            this.lblFlexGrid.Text = "FlexGrid";
            this.lblFlexGrid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkFlexShowCursor
            // 
            this.chkFlexShowCursor.Location = new System.Drawing.Point(24, 595);
            this.chkFlexShowCursor.Name = "chkFlexShowCursor";
            this.chkFlexShowCursor.Size = new System.Drawing.Size(259, 48);
            this.chkFlexShowCursor.TabIndex = 13;
            this.chkFlexShowCursor.Text = "Show cursor";
            this.chkFlexShowCursor.CheckedChanged += new System.EventHandler(this.chkFlexShowCursor_CheckedChanged);
            // 
            // cbxFlexFocusRect
            // 
            this.cbxFlexFocusRect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxFlexFocusRect.DropDownStyle = C1.Win.Input.DropDownStyle.DropDownList;
            this.cbxFlexFocusRect.InitialSelection = C1.Win.Input.InitialSelection.CaretAtStart;
            this.cbxFlexFocusRect.Location = new System.Drawing.Point(230, 523);
            this.cbxFlexFocusRect.Name = "cbxFlexFocusRect";
            this.cbxFlexFocusRect.Size = new System.Drawing.Size(413, 50);
            this.cbxFlexFocusRect.TabIndex = 12;
            this.cbxFlexFocusRect.SelectedItemChanged += new System.EventHandler(this.cbxFlexFocusRect_SelectedItemChanged);
            // 
            // cbxFlexSelectionMode
            // 
            this.cbxFlexSelectionMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxFlexSelectionMode.DropDownStyle = C1.Win.Input.DropDownStyle.DropDownList;
            this.cbxFlexSelectionMode.InitialSelection = C1.Win.Input.InitialSelection.CaretAtStart;
            this.cbxFlexSelectionMode.Location = new System.Drawing.Point(230, 453);
            this.cbxFlexSelectionMode.Name = "cbxFlexSelectionMode";
            this.cbxFlexSelectionMode.Size = new System.Drawing.Size(413, 50);
            this.cbxFlexSelectionMode.TabIndex = 11;
            this.cbxFlexSelectionMode.SelectedItemChanged += new System.EventHandler(this.cbxFlexSelectionMode_SelectedItemChanged);
            // 
            // nmeFlexFixedRowsCount
            // 
            this.nmeFlexFixedRowsCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.nmeFlexFixedRowsCount.Location = new System.Drawing.Point(230, 383);
            this.nmeFlexFixedRowsCount.Name = "nmeFlexFixedRowsCount";
            this.nmeFlexFixedRowsCount.Size = new System.Drawing.Size(413, 50);
            this.nmeFlexFixedRowsCount.TabIndex = 10;
            this.nmeFlexFixedRowsCount.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.nmeFlexFixedRowsCount.ValueChanged += new System.EventHandler(this.nmeFlexFixedRows_ValueChanged);
            // 
            // nmeFlexFixedColumnsCount
            // 
            this.nmeFlexFixedColumnsCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.nmeFlexFixedColumnsCount.Location = new System.Drawing.Point(230, 313);
            this.nmeFlexFixedColumnsCount.Name = "nmeFlexFixedColumnsCount";
            this.nmeFlexFixedColumnsCount.Size = new System.Drawing.Size(413, 50);
            this.nmeFlexFixedColumnsCount.TabIndex = 9;
            this.nmeFlexFixedColumnsCount.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.nmeFlexFixedColumnsCount.ValueChanged += new System.EventHandler(this.nmeFlexFixedColumns_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(24, 538);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(186, 32);
            this.label4.TabIndex = 7;
            this.label4.Text = "Focus rectangle:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(24, 468);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(186, 32);
            this.label3.TabIndex = 6;
            this.label3.Text = "Selection mode:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(24, 397);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(131, 32);
            this.label2.TabIndex = 5;
            this.label2.Text = "Fixed rows:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(24, 326);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(172, 32);
            this.label1.TabIndex = 4;
            this.label1.Text = "Fixed columns:";
            // 
            // pnlTrueDBGrid
            // 
            this.pnlTrueDBGrid.Controls.Add(this.chkTdbgUseOddEven);
            this.pnlTrueDBGrid.Controls.Add(this.btnTdbgHierarchicalView);
            this.pnlTrueDBGrid.Controls.Add(this.btnTdbgMultipleLinesView);
            this.pnlTrueDBGrid.Controls.Add(this.btnTdbgGroupedView);
            this.pnlTrueDBGrid.Controls.Add(this.btnTdbgInvertedView);
            this.pnlTrueDBGrid.Controls.Add(this.btnTdbgFormView);
            this.pnlTrueDBGrid.Controls.Add(this.btnTdbgNormalView);
            this.pnlTrueDBGrid.Controls.Add(this.lblTrueDBGrid);
            this.pnlTrueDBGrid.Controls.Add(this.chkTdbgShowFilterBar);
            this.pnlTrueDBGrid.Controls.Add(this.chkTdbgShowCaption);
            this.pnlTrueDBGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTrueDBGrid.Location = new System.Drawing.Point(3, 696);
            this.pnlTrueDBGrid.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.pnlTrueDBGrid.Name = "pnlTrueDBGrid";
            this.pnlTrueDBGrid.Size = new System.Drawing.Size(646, 718);
            this.pnlTrueDBGrid.TabIndex = 1;
            // 
            // chkTdbgUseOddEven
            // 
            this.chkTdbgUseOddEven.Location = new System.Drawing.Point(24, 647);
            this.chkTdbgUseOddEven.Name = "chkTdbgUseOddEven";
            this.chkTdbgUseOddEven.Size = new System.Drawing.Size(561, 48);
            this.chkTdbgUseOddEven.TabIndex = 9;
            this.chkTdbgUseOddEven.Text = "Use odd/even row styles";
            this.chkTdbgUseOddEven.CheckedChanged += new System.EventHandler(this.chkTdbgUseOddEven_CheckedChanged);
            // 
            // btnTdbgHierarchicalView
            // 
            this.btnTdbgHierarchicalView.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnTdbgHierarchicalView.Location = new System.Drawing.Point(0, 410);
            this.btnTdbgHierarchicalView.Name = "btnTdbgHierarchicalView";
            this.btnTdbgHierarchicalView.Size = new System.Drawing.Size(646, 66);
            this.btnTdbgHierarchicalView.Styles.Margins = new C1.Framework.Thickness(0, 5, 0, 0);
            this.btnTdbgHierarchicalView.TabIndex = 6;
            this.btnTdbgHierarchicalView.Text = "Hierarchical View";
            this.btnTdbgHierarchicalView.Click += new System.EventHandler(this.btnTdbgHierarchicalView_Click);
            // 
            // btnTdbgMultipleLinesView
            // 
            this.btnTdbgMultipleLinesView.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnTdbgMultipleLinesView.Location = new System.Drawing.Point(0, 344);
            this.btnTdbgMultipleLinesView.Name = "btnTdbgMultipleLinesView";
            this.btnTdbgMultipleLinesView.Size = new System.Drawing.Size(646, 66);
            this.btnTdbgMultipleLinesView.Styles.Margins = new C1.Framework.Thickness(0, 5, 0, 0);
            this.btnTdbgMultipleLinesView.TabIndex = 5;
            this.btnTdbgMultipleLinesView.Text = "Multiple Lines View";
            this.btnTdbgMultipleLinesView.Click += new System.EventHandler(this.btnTdbgMultipleLinesView_Click);
            // 
            // btnTdbgGroupedView
            // 
            this.btnTdbgGroupedView.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnTdbgGroupedView.Location = new System.Drawing.Point(0, 278);
            this.btnTdbgGroupedView.Name = "btnTdbgGroupedView";
            this.btnTdbgGroupedView.Size = new System.Drawing.Size(646, 66);
            this.btnTdbgGroupedView.Styles.Margins = new C1.Framework.Thickness(0, 5, 0, 0);
            this.btnTdbgGroupedView.TabIndex = 4;
            this.btnTdbgGroupedView.Text = "Grouped View";
            this.btnTdbgGroupedView.Click += new System.EventHandler(this.btnTdbgGroupedView_Click);
            // 
            // btnTdbgInvertedView
            // 
            this.btnTdbgInvertedView.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnTdbgInvertedView.Location = new System.Drawing.Point(0, 212);
            this.btnTdbgInvertedView.Name = "btnTdbgInvertedView";
            this.btnTdbgInvertedView.Size = new System.Drawing.Size(646, 66);
            this.btnTdbgInvertedView.Styles.Margins = new C1.Framework.Thickness(0, 5, 0, 0);
            this.btnTdbgInvertedView.TabIndex = 2;
            this.btnTdbgInvertedView.Text = "Inverted View";
            this.btnTdbgInvertedView.Click += new System.EventHandler(this.btnTbgInvertedView_Click);
            // 
            // btnTdbgFormView
            // 
            this.btnTdbgFormView.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnTdbgFormView.Location = new System.Drawing.Point(0, 146);
            this.btnTdbgFormView.Name = "btnTdbgFormView";
            this.btnTdbgFormView.Size = new System.Drawing.Size(646, 66);
            this.btnTdbgFormView.Styles.Margins = new C1.Framework.Thickness(0, 5, 0, 0);
            this.btnTdbgFormView.TabIndex = 3;
            this.btnTdbgFormView.Text = "Form View";
            this.btnTdbgFormView.Click += new System.EventHandler(this.btnTdbgFormView_Click);
            // 
            // btnTdbgNormalView
            // 
            this.btnTdbgNormalView.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnTdbgNormalView.Location = new System.Drawing.Point(0, 80);
            this.btnTdbgNormalView.Name = "btnTdbgNormalView";
            this.btnTdbgNormalView.Size = new System.Drawing.Size(646, 66);
            this.btnTdbgNormalView.Styles.Margins = new C1.Framework.Thickness(0, 5, 0, 0);
            this.btnTdbgNormalView.TabIndex = 1;
            this.btnTdbgNormalView.Text = "Normal View";
            this.btnTdbgNormalView.Click += new System.EventHandler(this.btnTdbgNormalView_Click);
            // 
            // lblTrueDBGrid
            // 
            this.lblTrueDBGrid.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTrueDBGrid.Font = new System.Drawing.Font("Segoe UI", 10.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblTrueDBGrid.Icon = new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, Properties.Resources.Collapse16);
            this.lblTrueDBGrid.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblTrueDBGrid.Location = new System.Drawing.Point(0, 0);
            this.lblTrueDBGrid.Name = "lblTrueDBGrid";
            this.lblTrueDBGrid.Size = new System.Drawing.Size(646, 80);
            this.lblTrueDBGrid.TabIndex = 0;
            this.lblTrueDBGrid.Text = "TrueDBGrid";
            this.lblTrueDBGrid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkTdbgShowFilterBar
            // 
            this.chkTdbgShowFilterBar.Location = new System.Drawing.Point(24, 571);
            this.chkTdbgShowFilterBar.Name = "chkTdbgShowFilterBar";
            this.chkTdbgShowFilterBar.Size = new System.Drawing.Size(561, 48);
            this.chkTdbgShowFilterBar.TabIndex = 8;
            this.chkTdbgShowFilterBar.Text = "Show filter bar";
            this.chkTdbgShowFilterBar.CheckedChanged += new System.EventHandler(this.chkTdbgShowFilterBar_CheckedChanged);
            // 
            // chkTdbgShowCaption
            // 
            this.chkTdbgShowCaption.Location = new System.Drawing.Point(24, 495);
            this.chkTdbgShowCaption.Name = "chkTdbgShowCaption";
            this.chkTdbgShowCaption.Size = new System.Drawing.Size(561, 48);
            this.chkTdbgShowCaption.TabIndex = 7;
            this.chkTdbgShowCaption.Text = "Show caption";
            this.chkTdbgShowCaption.CheckedChanged += new System.EventHandler(this.chkTdbgShowCaption_CheckedChanged);
            // 
            // pnlSchedule
            // 
            this.pnlSchedule.Controls.Add(this.chkSchShowWeekTabs);
            this.pnlSchedule.Controls.Add(this.chkSchOfficeView);
            this.pnlSchedule.Controls.Add(this.chkSchEnableGrouping);
            this.pnlSchedule.Controls.Add(this.btnSchTimeLineView);
            this.pnlSchedule.Controls.Add(this.btnSchMonthView);
            this.pnlSchedule.Controls.Add(this.btnSchWeekView);
            this.pnlSchedule.Controls.Add(this.btnSchWorkWeekView);
            this.pnlSchedule.Controls.Add(this.btnSchDayView);
            this.pnlSchedule.Controls.Add(this.lblSchedule);
            this.pnlSchedule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSchedule.Location = new System.Drawing.Point(3, 1425);
            this.pnlSchedule.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.pnlSchedule.Name = "pnlSchedule";
            this.pnlSchedule.Size = new System.Drawing.Size(646, 669);
            this.pnlSchedule.TabIndex = 2;
            // 
            // chkSchShowWeekTabs
            // 
            this.chkSchShowWeekTabs.Location = new System.Drawing.Point(28, 591);
            this.chkSchShowWeekTabs.Name = "chkSchShowWeekTabs";
            this.chkSchShowWeekTabs.Size = new System.Drawing.Size(561, 48);
            this.chkSchShowWeekTabs.TabIndex = 13;
            this.chkSchShowWeekTabs.Text = "Show Week Tabs";
            this.chkSchShowWeekTabs.CheckedChanged += new System.EventHandler(this.chkSchShowWeekTabs_CheckedChanged);
            // 
            // chkSchOfficeView
            // 
            this.chkSchOfficeView.Location = new System.Drawing.Point(28, 515);
            this.chkSchOfficeView.Name = "chkSchOfficeView";
            this.chkSchOfficeView.Size = new System.Drawing.Size(561, 48);
            this.chkSchOfficeView.TabIndex = 12;
            this.chkSchOfficeView.Text = "Office 2003 Week View";
            this.chkSchOfficeView.CheckedChanged += new System.EventHandler(this.chkSchOfficeView_CheckedChanged);
            // 
            // chkSchEnableGrouping
            // 
            this.chkSchEnableGrouping.Location = new System.Drawing.Point(28, 439);
            this.chkSchEnableGrouping.Name = "chkSchEnableGrouping";
            this.chkSchEnableGrouping.Size = new System.Drawing.Size(561, 48);
            this.chkSchEnableGrouping.TabIndex = 11;
            this.chkSchEnableGrouping.Text = "Enable Grouping";
            this.chkSchEnableGrouping.CheckedChanged += new System.EventHandler(this.chkSchEnableGrouping_CheckedChanged);
            // 
            // btnSchTimeLineView
            // 
            this.btnSchTimeLineView.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnSchTimeLineView.Location = new System.Drawing.Point(0, 344);
            this.btnSchTimeLineView.Name = "btnSchTimeLineView";
            this.btnSchTimeLineView.Size = new System.Drawing.Size(646, 66);
            this.btnSchTimeLineView.Styles.Margins = new C1.Framework.Thickness(0, 5, 0, 0);
            this.btnSchTimeLineView.TabIndex = 10;
            this.btnSchTimeLineView.Text = "Time Line View";
            this.btnSchTimeLineView.Click += new System.EventHandler(this.btnSchTimeLineView_Click);
            // 
            // btnSchMonthView
            // 
            this.btnSchMonthView.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnSchMonthView.Location = new System.Drawing.Point(0, 278);
            this.btnSchMonthView.Name = "btnSchMonthView";
            this.btnSchMonthView.Size = new System.Drawing.Size(646, 66);
            this.btnSchMonthView.Styles.Margins = new C1.Framework.Thickness(0, 5, 0, 0);
            this.btnSchMonthView.TabIndex = 9;
            this.btnSchMonthView.Text = "Month View";
            this.btnSchMonthView.Click += new System.EventHandler(this.btnSchMonthView_Click);
            // 
            // btnSchWeekView
            // 
            this.btnSchWeekView.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnSchWeekView.Location = new System.Drawing.Point(0, 212);
            this.btnSchWeekView.Name = "btnSchWeekView";
            this.btnSchWeekView.Size = new System.Drawing.Size(646, 66);
            this.btnSchWeekView.Styles.Margins = new C1.Framework.Thickness(0, 5, 0, 0);
            this.btnSchWeekView.TabIndex = 7;
            this.btnSchWeekView.Text = "Week View";
            this.btnSchWeekView.Click += new System.EventHandler(this.btnSchWeekView_Click);
            // 
            // btnSchWorkWeekView
            // 
            this.btnSchWorkWeekView.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnSchWorkWeekView.Location = new System.Drawing.Point(0, 146);
            this.btnSchWorkWeekView.Name = "btnSchWorkWeekView";
            this.btnSchWorkWeekView.Size = new System.Drawing.Size(646, 66);
            this.btnSchWorkWeekView.Styles.Margins = new C1.Framework.Thickness(0, 5, 0, 0);
            this.btnSchWorkWeekView.TabIndex = 8;
            this.btnSchWorkWeekView.Text = "Work Week View";
            this.btnSchWorkWeekView.Click += new System.EventHandler(this.btnSchWorkWeekView_Click);
            // 
            // btnSchDayView
            // 
            this.btnSchDayView.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnSchDayView.Location = new System.Drawing.Point(0, 80);
            this.btnSchDayView.Name = "btnSchDayView";
            this.btnSchDayView.Size = new System.Drawing.Size(646, 66);
            this.btnSchDayView.Styles.Margins = new C1.Framework.Thickness(0, 5, 0, 0);
            this.btnSchDayView.TabIndex = 6;
            this.btnSchDayView.Text = "Day View";
            this.btnSchDayView.Click += new System.EventHandler(this.btnSchDayView_Click);
            // 
            // lblSchedule
            // 
            this.lblSchedule.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSchedule.Font = new System.Drawing.Font("Segoe UI", 10.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblSchedule.Icon = new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, Properties.Resources.Collapse16);
            this.lblSchedule.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblSchedule.Location = new System.Drawing.Point(0, 0);
            this.lblSchedule.Name = "lblSchedule";
            this.lblSchedule.Size = new System.Drawing.Size(646, 80);
            this.lblSchedule.TabIndex = 1;
            this.lblSchedule.Text = "Schedule";
            this.lblSchedule.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlChart
            // 
            this.pnlChart.Controls.Add(this.lblChart);
            this.pnlChart.Controls.Add(this.pnlChartInner);
            this.pnlChart.Location = new System.Drawing.Point(3, 2100);
            this.pnlChart.Name = "pnlChart";
            this.pnlChart.Size = new System.Drawing.Size(646, 860);
            this.pnlChart.TabIndex = 1;
            // 
            // lblChart
            // 
            this.lblChart.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblChart.Font = new System.Drawing.Font("Segoe UI", 10.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblChart.Icon = new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, Properties.Resources.Collapse16);
            this.lblChart.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblChart.Location = new System.Drawing.Point(0, 0);
            this.lblChart.Name = "lblChart";
            this.lblChart.Size = new System.Drawing.Size(646, 80);
            this.lblChart.TabIndex = 2;
            this.lblChart.Text = "FlexChart";
            this.lblChart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlChartInner
            // 
            this.pnlChartInner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlChartInner.Controls.Add(this.c1Label3);
            this.pnlChartInner.Controls.Add(this.cbxChart2dView);
            this.pnlChartInner.Controls.Add(this.chkChartShowSideBySide);
            this.pnlChartInner.Controls.Add(this.c1Label4);
            this.pnlChartInner.Controls.Add(this.chkChart2dShowFooter);
            this.pnlChartInner.Controls.Add(this.c1Label2);
            this.pnlChartInner.Controls.Add(this.chkChart3dShowHeader);
            this.pnlChartInner.Controls.Add(this.c1Label1);
            this.pnlChartInner.Controls.Add(this.chkChart2dShowHeader);
            this.pnlChartInner.Controls.Add(this.chkChart2dShowMinorGrid);
            this.pnlChartInner.Controls.Add(this.cbxChart3dView);
            this.pnlChartInner.Controls.Add(this.chkChart3dShowFooter);
            this.pnlChartInner.Controls.Add(this.chkChart2dShowLegend);
            this.pnlChartInner.Location = new System.Drawing.Point(0, 86);
            this.pnlChartInner.Name = "pnlChartInner";
            this.pnlChartInner.Size = new System.Drawing.Size(646, 774);
            this.pnlChartInner.TabIndex = 20;
            // 
            // c1Label3
            // 
            this.c1Label3.AutoSize = true;
            this.c1Label3.Font = new System.Drawing.Font("Segoe UI", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point);
            this.c1Label3.Location = new System.Drawing.Point(42, 18);
            this.c1Label3.Name = "c1Label3";
            this.c1Label3.Size = new System.Drawing.Size(135, 50);
            this.c1Label3.TabIndex = 18;
            this.c1Label3.Text = "FlexChart";
            this.c1Label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxChart2dView
            // 
            this.cbxChart2dView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxChart2dView.DropDownStyle = C1.Win.Input.DropDownStyle.DropDownList;
            this.cbxChart2dView.InitialSelection = C1.Win.Input.InitialSelection.CaretAtStart;
            this.cbxChart2dView.Location = new System.Drawing.Point(114, 88);
            this.cbxChart2dView.Name = "cbxChart2dView";
            this.cbxChart2dView.Size = new System.Drawing.Size(383, 50);
            this.cbxChart2dView.TabIndex = 13;
            this.cbxChart2dView.SelectedItemChanged += new System.EventHandler(this.cbxChart2dView_SelectedItemChanged);
            // 
            // chkChartShowSideBySide
            // 
            this.chkChartShowSideBySide.AutoSize = true;
            this.chkChartShowSideBySide.Location = new System.Drawing.Point(42, 687);
            this.chkChartShowSideBySide.Name = "chkChartShowSideBySide";
            this.chkChartShowSideBySide.Size = new System.Drawing.Size(309, 50);
            this.chkChartShowSideBySide.Styles.Margins = new C1.Framework.Thickness(0, 0, 0, 6);
            this.chkChartShowSideBySide.TabIndex = 14;
            this.chkChartShowSideBySide.Text = "Show Charts Side By Side";
            this.chkChartShowSideBySide.CheckedChanged += new System.EventHandler(this.chkChartShowSideBySide_CheckedChanged);
            // 
            // c1Label4
            // 
            this.c1Label4.AutoSize = true;
            this.c1Label4.Font = new System.Drawing.Font("Segoe UI", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point);
            this.c1Label4.Location = new System.Drawing.Point(36, 386);
            this.c1Label4.Name = "c1Label4";
            this.c1Label4.Size = new System.Drawing.Size(119, 50);
            this.c1Label4.TabIndex = 19;
            this.c1Label4.Text = "FlexPie";
            this.c1Label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // chkChart2dShowFooter
            // 
            this.chkChart2dShowFooter.AutoSize = true;
            this.chkChart2dShowFooter.Location = new System.Drawing.Point(42, 217);
            this.chkChart2dShowFooter.Name = "chkChart2dShowFooter";
            this.chkChart2dShowFooter.Size = new System.Drawing.Size(172, 38);
            this.chkChart2dShowFooter.TabIndex = 15;
            this.chkChart2dShowFooter.Text = "Show Footer";
            this.chkChart2dShowFooter.CheckedChanged += new System.EventHandler(this.chkChart2dShowFooter_CheckedChanged);
            // 
            // c1Label2
            // 
            this.c1Label2.AutoSize = true;
            this.c1Label2.Location = new System.Drawing.Point(24, 88);
            this.c1Label2.Name = "c1Label2";
            this.c1Label2.Size = new System.Drawing.Size(71, 50);
            this.c1Label2.TabIndex = 5;
            this.c1Label2.Text = "View:";
            this.c1Label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkChart3dShowHeader
            // 
            this.chkChart3dShowHeader.AutoSize = true;
            this.chkChart3dShowHeader.Location = new System.Drawing.Point(42, 543);
            this.chkChart3dShowHeader.Name = "chkChart3dShowHeader";
            this.chkChart3dShowHeader.Size = new System.Drawing.Size(180, 38);
            this.chkChart3dShowHeader.TabIndex = 14;
            this.chkChart3dShowHeader.Text = "Show Header";
            this.chkChart3dShowHeader.CheckedChanged += new System.EventHandler(this.chkChart3dShowHeader_CheckedChanged);
            // 
            // c1Label1
            // 
            this.c1Label1.AutoSize = true;
            this.c1Label1.Location = new System.Drawing.Point(28, 460);
            this.c1Label1.Name = "c1Label1";
            this.c1Label1.Size = new System.Drawing.Size(63, 50);
            this.c1Label1.TabIndex = 5;
            this.c1Label1.Text = "View:";
            this.c1Label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkChart2dShowHeader
            // 
            this.chkChart2dShowHeader.AutoSize = true;
            this.chkChart2dShowHeader.Location = new System.Drawing.Point(42, 162);
            this.chkChart2dShowHeader.Name = "chkChart2dShowHeader";
            this.chkChart2dShowHeader.Size = new System.Drawing.Size(180, 38);
            this.chkChart2dShowHeader.TabIndex = 14;
            this.chkChart2dShowHeader.Text = "Show Header";
            this.chkChart2dShowHeader.CheckedChanged += new System.EventHandler(this.chkChart2dShowHeader_CheckedChanged);
            // 
            // chkChart2dShowMinorGrid
            // 
            this.chkChart2dShowMinorGrid.AutoSize = true;
            this.chkChart2dShowMinorGrid.Location = new System.Drawing.Point(42, 329);
            this.chkChart2dShowMinorGrid.Name = "chkChart2dShowMinorGrid";
            this.chkChart2dShowMinorGrid.Size = new System.Drawing.Size(218, 38);
            this.chkChart2dShowMinorGrid.TabIndex = 17;
            this.chkChart2dShowMinorGrid.Text = "Show Minor Grid";
            this.chkChart2dShowMinorGrid.CheckedChanged += new System.EventHandler(this.chkChart2dShowMinorGrid_CheckedChanged);
            // 
            // cbxChart3dView
            // 
            this.cbxChart3dView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxChart3dView.DropDownStyle = C1.Win.Input.DropDownStyle.DropDownList;
            this.cbxChart3dView.InitialSelection = C1.Win.Input.InitialSelection.CaretAtStart;
            this.cbxChart3dView.Location = new System.Drawing.Point(114, 460);
            this.cbxChart3dView.Name = "cbxChart3dView";
            this.cbxChart3dView.Size = new System.Drawing.Size(383, 50);
            this.cbxChart3dView.TabIndex = 13;
            this.cbxChart3dView.SelectedItemChanged += new System.EventHandler(this.cbxChart3dView_SelectedItemChanged);
            // 
            // chkChart3dShowFooter
            // 
            this.chkChart3dShowFooter.AutoSize = true;
            this.chkChart3dShowFooter.Location = new System.Drawing.Point(42, 602);
            this.chkChart3dShowFooter.Name = "chkChart3dShowFooter";
            this.chkChart3dShowFooter.Size = new System.Drawing.Size(172, 38);
            this.chkChart3dShowFooter.TabIndex = 15;
            this.chkChart3dShowFooter.Text = "Show Footer";
            this.chkChart3dShowFooter.CheckedChanged += new System.EventHandler(this.chkChart3dShowFooter_CheckedChanged);
            // 
            // chkChart2dShowLegend
            // 
            this.chkChart2dShowLegend.AutoSize = true;
            this.chkChart2dShowLegend.Location = new System.Drawing.Point(42, 274);
            this.chkChart2dShowLegend.Name = "chkChart2dShowLegend";
            this.chkChart2dShowLegend.Size = new System.Drawing.Size(182, 38);
            this.chkChart2dShowLegend.TabIndex = 16;
            this.chkChart2dShowLegend.Text = "Show Legend";
            this.chkChart2dShowLegend.CheckedChanged += new System.EventHandler(this.chkChart2dShowLegend_CheckedChanged);
            // 
            // SettingsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 32F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Name = "SettingsUserControl";
            this.Size = new System.Drawing.Size(652, 2963);
            this.tlpMain.ResumeLayout(false);
            this.pnlFlexGrid.ResumeLayout(false);
            this.pnlFlexGrid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnFlexTreeView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFlexSubtotalStyles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFlexNormalView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblFlexGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFlexShowCursor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxFlexFocusRect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxFlexSelectionMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmeFlexFixedRowsCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmeFlexFixedColumnsCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            this.pnlTrueDBGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkTdbgUseOddEven)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTdbgHierarchicalView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTdbgMultipleLinesView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTdbgGroupedView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTdbgInvertedView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTdbgFormView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTdbgNormalView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTrueDBGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTdbgShowFilterBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTdbgShowCaption)).EndInit();
            this.pnlSchedule.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkSchShowWeekTabs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSchOfficeView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSchEnableGrouping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSchTimeLineView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSchMonthView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSchWeekView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSchWorkWeekView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSchDayView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSchedule)).EndInit();
            this.pnlChart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lblChart)).EndInit();
            this.pnlChartInner.ResumeLayout(false);
            this.pnlChartInner.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxChart2dView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChartShowSideBySide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChart2dShowFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChart3dShowHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChart2dShowHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChart2dShowMinorGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxChart3dView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChart3dShowFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChart2dShowLegend)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Panel pnlFlexGrid;
        public C1.Win.Input.C1Label lblFlexGrid;
        private System.Windows.Forms.Panel pnlTrueDBGrid;
        public C1.Win.Input.C1Label lblTrueDBGrid;
        private C1.Win.Input.C1Button btnFlexNormalView;
        private C1.Win.Input.C1Button btnFlexSubtotalStyles;
        private C1.Win.Input.C1Button btnFlexTreeView;
        private C1.Win.Input.C1Label label4;
        private C1.Win.Input.C1Label label3;
        private C1.Win.Input.C1Label label2;
        private C1.Win.Input.C1Label label1;
        private C1.Win.Input.C1ComboBox cbxFlexFocusRect;
        private C1.Win.Input.C1ComboBox cbxFlexSelectionMode;
        private C1.Win.Input.C1NumericEdit nmeFlexFixedRowsCount;
        private C1.Win.Input.C1NumericEdit nmeFlexFixedColumnsCount;
        private C1.Win.Input.C1Button btnTdbgNormalView;
        private C1.Win.Input.C1Button btnTdbgHierarchicalView;
        private C1.Win.Input.C1Button btnTdbgMultipleLinesView;
        private C1.Win.Input.C1Button btnTdbgGroupedView;
        private C1.Win.Input.C1Button btnTdbgFormView;
        private C1.Win.Input.C1Button btnTdbgInvertedView;
        private C1.Win.Input.C1CheckBox chkTdbgShowCaption;
        private C1.Win.Input.C1CheckBox chkFlexShowCursor;
        private C1.Win.Input.C1CheckBox chkTdbgShowFilterBar;
        private C1.Win.Input.C1CheckBox chkTdbgUseOddEven;
        private System.Windows.Forms.Panel pnlSchedule;
        public C1.Win.Input.C1Label lblSchedule;
        private C1.Win.Input.C1Button btnSchTimeLineView;
        private C1.Win.Input.C1Button btnSchMonthView;
        private C1.Win.Input.C1Button btnSchWeekView;
        private C1.Win.Input.C1Button btnSchWorkWeekView;
        private C1.Win.Input.C1Button btnSchDayView;
        private C1.Win.Input.C1CheckBox chkSchShowWeekTabs;
        private C1.Win.Input.C1CheckBox chkSchOfficeView;
        private C1.Win.Input.C1CheckBox chkSchEnableGrouping;
        private System.Windows.Forms.Panel pnlChart;
        public C1.Win.Input.C1Label lblChart;
        private C1.Win.Input.C1ComboBox cbxChart2dView;
        private C1.Win.Input.C1Label c1Label1;
        private C1.Win.Input.C1CheckBox chkChart2dShowFooter;
        private C1.Win.Input.C1CheckBox chkChart2dShowHeader;
        private C1.Win.Input.C1CheckBox chkChart2dShowMinorGrid;
        private C1.Win.Input.C1CheckBox chkChart2dShowLegend;
        private C1.Win.Input.C1CheckBox chkChart3dShowFooter;
        private C1.Win.Input.C1CheckBox chkChart3dShowHeader;
        private C1.Win.Input.C1ComboBox cbxChart3dView;
        private C1.Win.Input.C1Label c1Label2;
        private C1.Win.Input.C1CheckBox chkChartShowSideBySide;
        private C1.Win.Input.C1Label c1Label4;
        private C1.Win.Input.C1Label c1Label3;
        private System.Windows.Forms.Panel pnlChartInner;
    }
}
