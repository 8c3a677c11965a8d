/*
 * Runs a modal dialog that edits one PrintInfo: the header, footer and legend texts, their fonts
 * and colors, which grid columns print and how the page is scaled. The constructor that takes a
 * PrintInfo copies its values into the controls, and btnOk_Click writes them all back, so Cancel
 * leaves the object untouched. The Enter and Leave handlers track the focused text box in
 * _activeText and enable the matching toolbar, whose buttons paste field tags into that box. Font
 * picker events copy the chosen font and color onto the text boxes as a live preview.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.GanttView.Printing
{
	internal class PrintStyleOptionsForm : Form
	{
		private IContainer components;
		private TabControl tabControl1;
		private TabPage tpHeaderFooter;
		private TabPage tpLegend;
		private TextBox txtFooterRight;
		private TextBox txtFooterCenter;
		private TextBox txtFooterLeft;
		private TextBox txtHeaderRight;
		private TextBox txtHeaderCenter;
		private TextBox txtHeaderLeft;
		private Label lblFooter;
		private Label lblHeader;
		private ToolStrip tsHeaderFooter;
		private ToolStripButton btnPage;
		private ToolStripButton btnPages;
		private ToolStripButton btnDate;
		private ToolStripButton btnTime;
		private Button btnCancel;
		private Button btnOk;
		private ToolStrip tsLegend;
		private ToolStripButton btnLegendPage;
		private ToolStripButton btnLegendPages;
		private ToolStripButton btnLegendDate;
		private ToolStripButton btnLegendTime;
		private TextBox txtLegendRight;
		private TextBox txtLegendCenter;
		private TextBox txtLegendLeft;
		private TabPage tpView;
		private Label lblInch;
		private Label lblLegendWidth;
		private NumericUpDown nudLegendTextAreaWidth;
		private NumericUpDown nudNumberOfRepeatColumns;
		private CheckBox chbPrintRepeatColumns;
		private Label lblColsAllPages;
		private FontPicker fntHeader;
		private FontPicker fntFooter;
		private FontPicker fntLegendLabel;
		private FontPicker fntLegend;
		private GroupBox grpPrintColumn;
		private RadioButton rbPrintOnlyFirstColumns;
		private Label lblColumns;
		private RadioButton rbPrintAllColumns;
		private NumericUpDown nudNumberOfFirstColumns;
		private GroupBox grpScaling;
		private NumericUpDown nudScaling;
		private Label lblNormalSize;
		private RadioButton rbFitToPage;
		private RadioButton rbAdjustTo;
		private ComboBox cbFit;

		/// <summary>
		/// The object being edited. The constructor reads it and only btnOk_Click writes it, so
		/// btnOk_Click needs the form to have been built through the PrintInfo constructor.
		/// </summary>
		private PrintInfo _printInfo;

		/// <summary>
		/// The header, footer or legend box that currently has focus, or null when none has.
		/// InsertTag pastes into it.
		/// </summary>
		private TextBox _activeText;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both toolbars start disabled and are enabled only by the Enter handlers. The legend
		/// buttons share the header buttons' click handlers. The decimal arrays give nudScaling a
		/// range of 0.1 to 5 and a value of 1.0, because a scale of 65536 means one decimal place.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintStyleOptionsForm));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpHeaderFooter = new System.Windows.Forms.TabPage();
			this.fntFooter = new FontPicker();
			this.fntHeader = new FontPicker();
			this.tsHeaderFooter = new System.Windows.Forms.ToolStrip();
			this.btnPage = new System.Windows.Forms.ToolStripButton();
			this.btnPages = new System.Windows.Forms.ToolStripButton();
			this.btnDate = new System.Windows.Forms.ToolStripButton();
			this.btnTime = new System.Windows.Forms.ToolStripButton();
			this.txtFooterRight = new System.Windows.Forms.TextBox();
			this.txtFooterCenter = new System.Windows.Forms.TextBox();
			this.txtFooterLeft = new System.Windows.Forms.TextBox();
			this.txtHeaderRight = new System.Windows.Forms.TextBox();
			this.txtHeaderCenter = new System.Windows.Forms.TextBox();
			this.txtHeaderLeft = new System.Windows.Forms.TextBox();
			this.lblFooter = new System.Windows.Forms.Label();
			this.lblHeader = new System.Windows.Forms.Label();
			this.tpLegend = new System.Windows.Forms.TabPage();
			this.fntLegendLabel = new FontPicker();
			this.fntLegend = new FontPicker();
			this.lblInch = new System.Windows.Forms.Label();
			this.lblLegendWidth = new System.Windows.Forms.Label();
			this.nudLegendTextAreaWidth = new System.Windows.Forms.NumericUpDown();
			this.tsLegend = new System.Windows.Forms.ToolStrip();
			this.btnLegendPage = new System.Windows.Forms.ToolStripButton();
			this.btnLegendPages = new System.Windows.Forms.ToolStripButton();
			this.btnLegendDate = new System.Windows.Forms.ToolStripButton();
			this.btnLegendTime = new System.Windows.Forms.ToolStripButton();
			this.txtLegendRight = new System.Windows.Forms.TextBox();
			this.txtLegendCenter = new System.Windows.Forms.TextBox();
			this.txtLegendLeft = new System.Windows.Forms.TextBox();
			this.tpView = new System.Windows.Forms.TabPage();
			this.grpScaling = new System.Windows.Forms.GroupBox();
			this.cbFit = new System.Windows.Forms.ComboBox();
			this.rbFitToPage = new System.Windows.Forms.RadioButton();
			this.rbAdjustTo = new System.Windows.Forms.RadioButton();
			this.lblNormalSize = new System.Windows.Forms.Label();
			this.nudScaling = new System.Windows.Forms.NumericUpDown();
			this.grpPrintColumn = new System.Windows.Forms.GroupBox();
			this.rbPrintOnlyFirstColumns = new System.Windows.Forms.RadioButton();
			this.lblColumns = new System.Windows.Forms.Label();
			this.rbPrintAllColumns = new System.Windows.Forms.RadioButton();
			this.nudNumberOfFirstColumns = new System.Windows.Forms.NumericUpDown();
			this.lblColsAllPages = new System.Windows.Forms.Label();
			this.nudNumberOfRepeatColumns = new System.Windows.Forms.NumericUpDown();
			this.chbPrintRepeatColumns = new System.Windows.Forms.CheckBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tpHeaderFooter.SuspendLayout();
			this.tsHeaderFooter.SuspendLayout();
			this.tpLegend.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudLegendTextAreaWidth)).BeginInit();
			this.tsLegend.SuspendLayout();
			this.tpView.SuspendLayout();
			this.grpScaling.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudScaling)).BeginInit();
			this.grpPrintColumn.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudNumberOfFirstColumns)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudNumberOfRepeatColumns)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tpHeaderFooter);
			this.tabControl1.Controls.Add(this.tpLegend);
			this.tabControl1.Controls.Add(this.tpView);
			this.tabControl1.Location = new System.Drawing.Point(10, 10);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(366, 247);
			this.tabControl1.TabIndex = 0;
			// 
			// tpHeaderFooter
			// 
			this.tpHeaderFooter.Controls.Add(this.fntFooter);
			this.tpHeaderFooter.Controls.Add(this.fntHeader);
			this.tpHeaderFooter.Controls.Add(this.tsHeaderFooter);
			this.tpHeaderFooter.Controls.Add(this.txtFooterRight);
			this.tpHeaderFooter.Controls.Add(this.txtFooterCenter);
			this.tpHeaderFooter.Controls.Add(this.txtFooterLeft);
			this.tpHeaderFooter.Controls.Add(this.txtHeaderRight);
			this.tpHeaderFooter.Controls.Add(this.txtHeaderCenter);
			this.tpHeaderFooter.Controls.Add(this.txtHeaderLeft);
			this.tpHeaderFooter.Controls.Add(this.lblFooter);
			this.tpHeaderFooter.Controls.Add(this.lblHeader);
			this.tpHeaderFooter.Location = new System.Drawing.Point(4, 22);
			this.tpHeaderFooter.Name = "tpHeaderFooter";
			this.tpHeaderFooter.Padding = new System.Windows.Forms.Padding(3);
			this.tpHeaderFooter.Size = new System.Drawing.Size(358, 221);
			this.tpHeaderFooter.TabIndex = 0;
			this.tpHeaderFooter.Text = "Header/Footer";
			this.tpHeaderFooter.UseVisualStyleBackColor = true;
			// 
			// fntFooter
			// 
			this.fntFooter.AutoSize = true;
			this.fntFooter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.fntFooter.Location = new System.Drawing.Point(6, 124);
			this.fntFooter.Name = "fntFooter";
			this.fntFooter.ShowColor = true;
			this.fntFooter.ShowEffects = true;
			this.fntFooter.Size = new System.Drawing.Size(214, 29);
			this.fntFooter.TabIndex = 23;
			// 
			// fntHeader
			// 
			this.fntHeader.AutoSize = true;
			this.fntHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.fntHeader.Location = new System.Drawing.Point(6, 28);
			this.fntHeader.Name = "fntHeader";
			this.fntHeader.ShowColor = true;
			this.fntHeader.ShowEffects = true;
			this.fntHeader.Size = new System.Drawing.Size(214, 29);
			this.fntHeader.TabIndex = 23;
			// 
			// tsHeaderFooter
			// 
			this.tsHeaderFooter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tsHeaderFooter.CanOverflow = false;
			this.tsHeaderFooter.Dock = System.Windows.Forms.DockStyle.None;
			this.tsHeaderFooter.Enabled = false;
			this.tsHeaderFooter.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsHeaderFooter.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnPage,
			this.btnPages,
			this.btnDate,
			this.btnTime});
			this.tsHeaderFooter.Location = new System.Drawing.Point(137, 196);
			this.tsHeaderFooter.Name = "tsHeaderFooter";
			this.tsHeaderFooter.Size = new System.Drawing.Size(81, 25);
			this.tsHeaderFooter.TabIndex = 22;
			// 
			// btnPage
			// 
			this.btnPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnPage.Image = ((System.Drawing.Image)(resources.GetObject("btnPage.Image")));
			this.btnPage.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnPage.Name = "btnPage";
			this.btnPage.Size = new System.Drawing.Size(23, 22);
			this.btnPage.ToolTipText = "Insert page field";
			this.btnPage.Click += new System.EventHandler(this.btnPage_Click);
			// 
			// btnPages
			// 
			this.btnPages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnPages.Image = ((System.Drawing.Image)(resources.GetObject("btnPages.Image")));
			this.btnPages.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnPages.Name = "btnPages";
			this.btnPages.Size = new System.Drawing.Size(23, 22);
			this.btnPages.ToolTipText = "Insert number of pages field";
			this.btnPages.Click += new System.EventHandler(this.btnPages_Click);
			// 
			// btnDate
			// 
			this.btnDate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnDate.Image = ((System.Drawing.Image)(resources.GetObject("btnDate.Image")));
			this.btnDate.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnDate.Name = "btnDate";
			this.btnDate.Size = new System.Drawing.Size(23, 22);
			this.btnDate.ToolTipText = "Insert date printed field";
			this.btnDate.Click += new System.EventHandler(this.btnDate_Click);
			// 
			// btnTime
			// 
			this.btnTime.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnTime.Image = ((System.Drawing.Image)(resources.GetObject("btnTime.Image")));
			this.btnTime.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnTime.Name = "btnTime";
			this.btnTime.Size = new System.Drawing.Size(23, 22);
			this.btnTime.ToolTipText = "Insert time printed field";
			this.btnTime.Click += new System.EventHandler(this.btnTime_Click);
			// 
			// txtFooterRight
			// 
			this.txtFooterRight.Location = new System.Drawing.Point(243, 156);
			this.txtFooterRight.Multiline = true;
			this.txtFooterRight.Name = "txtFooterRight";
			this.txtFooterRight.Size = new System.Drawing.Size(112, 44);
			this.txtFooterRight.TabIndex = 19;
			this.txtFooterRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtFooterRight.Enter += new System.EventHandler(this.txtHeaderFooter_Enter);
			this.txtFooterRight.Leave += new System.EventHandler(this.txtHeaderFooter_Leave);
			// 
			// txtFooterCenter
			// 
			this.txtFooterCenter.Location = new System.Drawing.Point(124, 156);
			this.txtFooterCenter.Multiline = true;
			this.txtFooterCenter.Name = "txtFooterCenter";
			this.txtFooterCenter.Size = new System.Drawing.Size(112, 44);
			this.txtFooterCenter.TabIndex = 18;
			this.txtFooterCenter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFooterCenter.Enter += new System.EventHandler(this.txtHeaderFooter_Enter);
			this.txtFooterCenter.Leave += new System.EventHandler(this.txtHeaderFooter_Leave);
			// 
			// txtFooterLeft
			// 
			this.txtFooterLeft.Location = new System.Drawing.Point(6, 156);
			this.txtFooterLeft.Multiline = true;
			this.txtFooterLeft.Name = "txtFooterLeft";
			this.txtFooterLeft.Size = new System.Drawing.Size(112, 44);
			this.txtFooterLeft.TabIndex = 17;
			this.txtFooterLeft.Enter += new System.EventHandler(this.txtHeaderFooter_Enter);
			this.txtFooterLeft.Leave += new System.EventHandler(this.txtHeaderFooter_Leave);
			// 
			// txtHeaderRight
			// 
			this.txtHeaderRight.Location = new System.Drawing.Point(243, 58);
			this.txtHeaderRight.Multiline = true;
			this.txtHeaderRight.Name = "txtHeaderRight";
			this.txtHeaderRight.Size = new System.Drawing.Size(112, 44);
			this.txtHeaderRight.TabIndex = 15;
			this.txtHeaderRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtHeaderRight.Enter += new System.EventHandler(this.txtHeaderFooter_Enter);
			this.txtHeaderRight.Leave += new System.EventHandler(this.txtHeaderFooter_Leave);
			// 
			// txtHeaderCenter
			// 
			this.txtHeaderCenter.Location = new System.Drawing.Point(124, 58);
			this.txtHeaderCenter.Multiline = true;
			this.txtHeaderCenter.Name = "txtHeaderCenter";
			this.txtHeaderCenter.Size = new System.Drawing.Size(112, 44);
			this.txtHeaderCenter.TabIndex = 14;
			this.txtHeaderCenter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtHeaderCenter.Enter += new System.EventHandler(this.txtHeaderFooter_Enter);
			this.txtHeaderCenter.Leave += new System.EventHandler(this.txtHeaderFooter_Leave);
			// 
			// txtHeaderLeft
			// 
			this.txtHeaderLeft.Location = new System.Drawing.Point(6, 58);
			this.txtHeaderLeft.Multiline = true;
			this.txtHeaderLeft.Name = "txtHeaderLeft";
			this.txtHeaderLeft.Size = new System.Drawing.Size(112, 44);
			this.txtHeaderLeft.TabIndex = 13;
			this.txtHeaderLeft.Enter += new System.EventHandler(this.txtHeaderFooter_Enter);
			this.txtHeaderLeft.Leave += new System.EventHandler(this.txtHeaderFooter_Leave);
			// 
			// lblFooter
			// 
			this.lblFooter.AutoSize = true;
			this.lblFooter.Location = new System.Drawing.Point(3, 108);
			this.lblFooter.Name = "lblFooter";
			this.lblFooter.Size = new System.Drawing.Size(40, 13);
			this.lblFooter.TabIndex = 16;
			this.lblFooter.Text = "Footer:";
			// 
			// lblHeader
			// 
			this.lblHeader.AutoSize = true;
			this.lblHeader.Location = new System.Drawing.Point(3, 12);
			this.lblHeader.Name = "lblHeader";
			this.lblHeader.Size = new System.Drawing.Size(45, 13);
			this.lblHeader.TabIndex = 12;
			this.lblHeader.Text = "Header:";
			// 
			// tpLegend
			// 
			this.tpLegend.Controls.Add(this.fntLegendLabel);
			this.tpLegend.Controls.Add(this.fntLegend);
			this.tpLegend.Controls.Add(this.lblInch);
			this.tpLegend.Controls.Add(this.lblLegendWidth);
			this.tpLegend.Controls.Add(this.nudLegendTextAreaWidth);
			this.tpLegend.Controls.Add(this.tsLegend);
			this.tpLegend.Controls.Add(this.txtLegendRight);
			this.tpLegend.Controls.Add(this.txtLegendCenter);
			this.tpLegend.Controls.Add(this.txtLegendLeft);
			this.tpLegend.Location = new System.Drawing.Point(4, 22);
			this.tpLegend.Name = "tpLegend";
			this.tpLegend.Padding = new System.Windows.Forms.Padding(3);
			this.tpLegend.Size = new System.Drawing.Size(358, 221);
			this.tpLegend.TabIndex = 1;
			this.tpLegend.Text = "Legend";
			this.tpLegend.UseVisualStyleBackColor = true;
			// 
			// fntLegendLabel
			// 
			this.fntLegendLabel.AutoSize = true;
			this.fntLegendLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.fntLegendLabel.Location = new System.Drawing.Point(6, 167);
			this.fntLegendLabel.Name = "fntLegendLabel";
			this.fntLegendLabel.ShowColor = true;
			this.fntLegendLabel.ShowEffects = true;
			this.fntLegendLabel.Size = new System.Drawing.Size(214, 29);
			this.fntLegendLabel.TabIndex = 32;
			// 
			// fntLegend
			// 
			this.fntLegend.AutoSize = true;
			this.fntLegend.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.fntLegend.Location = new System.Drawing.Point(6, 24);
			this.fntLegend.Name = "fntLegend";
			this.fntLegend.ShowColor = true;
			this.fntLegend.ShowEffects = true;
			this.fntLegend.Size = new System.Drawing.Size(214, 29);
			this.fntLegend.TabIndex = 32;
			// 
			// lblInch
			// 
			this.lblInch.AutoSize = true;
			this.lblInch.Location = new System.Drawing.Point(125, 136);
			this.lblInch.Name = "lblInch";
			this.lblInch.Size = new System.Drawing.Size(18, 13);
			this.lblInch.TabIndex = 31;
			this.lblInch.Text = "in.";
			// 
			// lblLegendWidth
			// 
			this.lblLegendWidth.AutoSize = true;
			this.lblLegendWidth.Location = new System.Drawing.Point(3, 136);
			this.lblLegendWidth.Name = "lblLegendWidth";
			this.lblLegendWidth.Size = new System.Drawing.Size(38, 13);
			this.lblLegendWidth.TabIndex = 31;
			this.lblLegendWidth.Text = "W&idth:";
			// 
			// nudLegendTextAreaWidth
			// 
			this.nudLegendTextAreaWidth.Location = new System.Drawing.Point(56, 133);
			this.nudLegendTextAreaWidth.Name = "nudLegendTextAreaWidth";
			this.nudLegendTextAreaWidth.Size = new System.Drawing.Size(57, 20);
			this.nudLegendTextAreaWidth.TabIndex = 30;
			// 
			// tsLegend
			// 
			this.tsLegend.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tsLegend.CanOverflow = false;
			this.tsLegend.Dock = System.Windows.Forms.DockStyle.None;
			this.tsLegend.Enabled = false;
			this.tsLegend.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsLegend.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnLegendPage,
			this.btnLegendPages,
			this.btnLegendDate,
			this.btnLegendTime});
			this.tsLegend.Location = new System.Drawing.Point(138, 99);
			this.tsLegend.Name = "tsLegend";
			this.tsLegend.Size = new System.Drawing.Size(81, 25);
			this.tsLegend.TabIndex = 27;
			// 
			// btnLegendPage
			// 
			this.btnLegendPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnLegendPage.Image = ((System.Drawing.Image)(resources.GetObject("btnLegendPage.Image")));
			this.btnLegendPage.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLegendPage.Name = "btnLegendPage";
			this.btnLegendPage.Size = new System.Drawing.Size(23, 22);
			this.btnLegendPage.ToolTipText = "Insert page field";
			this.btnLegendPage.Click += new System.EventHandler(this.btnPage_Click);
			// 
			// btnLegendPages
			// 
			this.btnLegendPages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnLegendPages.Image = ((System.Drawing.Image)(resources.GetObject("btnLegendPages.Image")));
			this.btnLegendPages.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLegendPages.Name = "btnLegendPages";
			this.btnLegendPages.Size = new System.Drawing.Size(23, 22);
			this.btnLegendPages.ToolTipText = "Insert number of pages field";
			this.btnLegendPages.Click += new System.EventHandler(this.btnPages_Click);
			// 
			// btnLegendDate
			// 
			this.btnLegendDate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnLegendDate.Image = ((System.Drawing.Image)(resources.GetObject("btnLegendDate.Image")));
			this.btnLegendDate.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLegendDate.Name = "btnLegendDate";
			this.btnLegendDate.Size = new System.Drawing.Size(23, 22);
			this.btnLegendDate.ToolTipText = "Insert date printed field";
			this.btnLegendDate.Click += new System.EventHandler(this.btnDate_Click);
			// 
			// btnLegendTime
			// 
			this.btnLegendTime.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnLegendTime.Image = ((System.Drawing.Image)(resources.GetObject("btnLegendTime.Image")));
			this.btnLegendTime.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLegendTime.Name = "btnLegendTime";
			this.btnLegendTime.Size = new System.Drawing.Size(23, 22);
			this.btnLegendTime.ToolTipText = "Insert time printed field";
			this.btnLegendTime.Click += new System.EventHandler(this.btnTime_Click);
			// 
			// txtLegendRight
			// 
			this.txtLegendRight.Location = new System.Drawing.Point(243, 55);
			this.txtLegendRight.Multiline = true;
			this.txtLegendRight.Name = "txtLegendRight";
			this.txtLegendRight.Size = new System.Drawing.Size(112, 44);
			this.txtLegendRight.TabIndex = 24;
			this.txtLegendRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtLegendRight.Enter += new System.EventHandler(this.txtLegend_Enter);
			this.txtLegendRight.Leave += new System.EventHandler(this.txtLegend_Leave);
			// 
			// txtLegendCenter
			// 
			this.txtLegendCenter.Location = new System.Drawing.Point(124, 55);
			this.txtLegendCenter.Multiline = true;
			this.txtLegendCenter.Name = "txtLegendCenter";
			this.txtLegendCenter.Size = new System.Drawing.Size(112, 44);
			this.txtLegendCenter.TabIndex = 23;
			this.txtLegendCenter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtLegendCenter.Enter += new System.EventHandler(this.txtLegend_Enter);
			this.txtLegendCenter.Leave += new System.EventHandler(this.txtLegend_Leave);
			// 
			// txtLegendLeft
			// 
			this.txtLegendLeft.Location = new System.Drawing.Point(6, 55);
			this.txtLegendLeft.Multiline = true;
			this.txtLegendLeft.Name = "txtLegendLeft";
			this.txtLegendLeft.Size = new System.Drawing.Size(112, 44);
			this.txtLegendLeft.TabIndex = 22;
			this.txtLegendLeft.Enter += new System.EventHandler(this.txtLegend_Enter);
			this.txtLegendLeft.Leave += new System.EventHandler(this.txtLegend_Leave);
			// 
			// tpView
			// 
			this.tpView.Controls.Add(this.grpScaling);
			this.tpView.Controls.Add(this.grpPrintColumn);
			this.tpView.Controls.Add(this.lblColsAllPages);
			this.tpView.Controls.Add(this.nudNumberOfRepeatColumns);
			this.tpView.Controls.Add(this.chbPrintRepeatColumns);
			this.tpView.Location = new System.Drawing.Point(4, 22);
			this.tpView.Name = "tpView";
			this.tpView.Size = new System.Drawing.Size(358, 221);
			this.tpView.TabIndex = 2;
			this.tpView.Text = "View";
			this.tpView.UseVisualStyleBackColor = true;
			// 
			// grpScaling
			// 
			this.grpScaling.Controls.Add(this.cbFit);
			this.grpScaling.Controls.Add(this.rbFitToPage);
			this.grpScaling.Controls.Add(this.rbAdjustTo);
			this.grpScaling.Controls.Add(this.lblNormalSize);
			this.grpScaling.Controls.Add(this.nudScaling);
			this.grpScaling.Location = new System.Drawing.Point(15, 81);
			this.grpScaling.Name = "grpScaling";
			this.grpScaling.Size = new System.Drawing.Size(297, 74);
			this.grpScaling.TabIndex = 1;
			this.grpScaling.TabStop = false;
			this.grpScaling.Text = "Scaling";
			// 
			// cbFit
			// 
			this.cbFit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFit.FormattingEnabled = true;
			this.cbFit.Items.AddRange(new object[] {
			"Fit horizontally",
			"Fit vertically",
			"Fit entirely"});
			this.cbFit.Location = new System.Drawing.Point(131, 46);
			this.cbFit.Name = "cbFit";
			this.cbFit.Size = new System.Drawing.Size(121, 21);
			this.cbFit.TabIndex = 3;
			// 
			// rbFitToPage
			// 
			this.rbFitToPage.AutoSize = true;
			this.rbFitToPage.Location = new System.Drawing.Point(6, 46);
			this.rbFitToPage.Name = "rbFitToPage";
			this.rbFitToPage.Size = new System.Drawing.Size(78, 17);
			this.rbFitToPage.TabIndex = 2;
			this.rbFitToPage.TabStop = true;
			this.rbFitToPage.Text = "Fit to page:";
			this.rbFitToPage.UseVisualStyleBackColor = true;
			// 
			// rbAdjustTo
			// 
			this.rbAdjustTo.AutoSize = true;
			this.rbAdjustTo.Location = new System.Drawing.Point(5, 23);
			this.rbAdjustTo.Name = "rbAdjustTo";
			this.rbAdjustTo.Size = new System.Drawing.Size(69, 17);
			this.rbAdjustTo.TabIndex = 0;
			this.rbAdjustTo.TabStop = true;
			this.rbAdjustTo.Text = "Adjust to:";
			this.rbAdjustTo.UseVisualStyleBackColor = true;
			// 
			// lblNormalSize
			// 
			this.lblNormalSize.AutoSize = true;
			this.lblNormalSize.Location = new System.Drawing.Point(192, 22);
			this.lblNormalSize.Name = "lblNormalSize";
			this.lblNormalSize.Size = new System.Drawing.Size(62, 13);
			this.lblNormalSize.TabIndex = 2;
			this.lblNormalSize.Text = "normal size.";
			// 
			// nudScaling
			// 
			this.nudScaling.DecimalPlaces = 1;
			this.nudScaling.Location = new System.Drawing.Point(131, 20);
			this.nudScaling.Maximum = new decimal(new int[] {
			5,
			0,
			0,
			0});
			this.nudScaling.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.nudScaling.Name = "nudScaling";
			this.nudScaling.Size = new System.Drawing.Size(39, 20);
			this.nudScaling.TabIndex = 1;
			this.nudScaling.Value = new decimal(new int[] {
			10,
			0,
			0,
			65536});
			// 
			// grpPrintColumn
			// 
			this.grpPrintColumn.Controls.Add(this.rbPrintOnlyFirstColumns);
			this.grpPrintColumn.Controls.Add(this.lblColumns);
			this.grpPrintColumn.Controls.Add(this.rbPrintAllColumns);
			this.grpPrintColumn.Controls.Add(this.nudNumberOfFirstColumns);
			this.grpPrintColumn.Location = new System.Drawing.Point(15, 10);
			this.grpPrintColumn.Name = "grpPrintColumn";
			this.grpPrintColumn.Size = new System.Drawing.Size(297, 66);
			this.grpPrintColumn.TabIndex = 0;
			this.grpPrintColumn.TabStop = false;
			this.grpPrintColumn.Text = "Print column";
			// 
			// rbPrintOnlyFirstColumns
			// 
			this.rbPrintOnlyFirstColumns.AutoSize = true;
			this.rbPrintOnlyFirstColumns.Location = new System.Drawing.Point(6, 43);
			this.rbPrintOnlyFirstColumns.Name = "rbPrintOnlyFirstColumns";
			this.rbPrintOnlyFirstColumns.Size = new System.Drawing.Size(90, 17);
			this.rbPrintOnlyFirstColumns.TabIndex = 1;
			this.rbPrintOnlyFirstColumns.TabStop = true;
			this.rbPrintOnlyFirstColumns.Text = "Print only first ";
			this.rbPrintOnlyFirstColumns.UseVisualStyleBackColor = true;
			// 
			// lblColumns
			// 
			this.lblColumns.AutoSize = true;
			this.lblColumns.Location = new System.Drawing.Point(192, 43);
			this.lblColumns.Name = "lblColumns";
			this.lblColumns.Size = new System.Drawing.Size(49, 13);
			this.lblColumns.TabIndex = 2;
			this.lblColumns.Text = "columns.";
			// 
			// rbPrintAllColumns
			// 
			this.rbPrintAllColumns.AutoSize = true;
			this.rbPrintAllColumns.Location = new System.Drawing.Point(6, 20);
			this.rbPrintAllColumns.Name = "rbPrintAllColumns";
			this.rbPrintAllColumns.Size = new System.Drawing.Size(104, 17);
			this.rbPrintAllColumns.TabIndex = 0;
			this.rbPrintAllColumns.TabStop = true;
			this.rbPrintAllColumns.Text = "Print all columns.";
			this.rbPrintAllColumns.UseVisualStyleBackColor = true;
			this.rbPrintAllColumns.CheckedChanged += new System.EventHandler(this.PrintColumns_CheckedChanged);
			// 
			// nudNumberOfFirstColumns
			// 
			this.nudNumberOfFirstColumns.Location = new System.Drawing.Point(131, 41);
			this.nudNumberOfFirstColumns.Name = "nudNumberOfFirstColumns";
			this.nudNumberOfFirstColumns.Size = new System.Drawing.Size(39, 20);
			this.nudNumberOfFirstColumns.TabIndex = 2;
			// 
			// lblColsAllPages
			// 
			this.lblColsAllPages.AutoSize = true;
			this.lblColsAllPages.Location = new System.Drawing.Point(207, 165);
			this.lblColsAllPages.Name = "lblColsAllPages";
			this.lblColsAllPages.Size = new System.Drawing.Size(109, 13);
			this.lblColsAllPages.TabIndex = 2;
			this.lblColsAllPages.Text = "columns on all pages.";
			// 
			// nudNumberOfRepeatColumns
			// 
			this.nudNumberOfRepeatColumns.Location = new System.Drawing.Point(147, 163);
			this.nudNumberOfRepeatColumns.Name = "nudNumberOfRepeatColumns";
			this.nudNumberOfRepeatColumns.Size = new System.Drawing.Size(39, 20);
			this.nudNumberOfRepeatColumns.TabIndex = 3;
			// 
			// chbPrintRepeatColumns
			// 
			this.chbPrintRepeatColumns.AutoSize = true;
			this.chbPrintRepeatColumns.Location = new System.Drawing.Point(15, 164);
			this.chbPrintRepeatColumns.Name = "chbPrintRepeatColumns";
			this.chbPrintRepeatColumns.Size = new System.Drawing.Size(66, 17);
			this.chbPrintRepeatColumns.TabIndex = 2;
			this.chbPrintRepeatColumns.Text = "Print &first";
			this.chbPrintRepeatColumns.UseVisualStyleBackColor = true;
			this.chbPrintRepeatColumns.CheckedChanged += new System.EventHandler(this.chbPrintFirstColumns_CheckedChanged);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(309, 261);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 22);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(239, 261);
			this.btnOk.Margin = new System.Windows.Forms.Padding(4);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(64, 22);
			this.btnOk.TabIndex = 4;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// PrintStyleOptionsForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(382, 287);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintStyleOptionsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Style Settings";
			this.tabControl1.ResumeLayout(false);
			this.tpHeaderFooter.ResumeLayout(false);
			this.tpHeaderFooter.PerformLayout();
			this.tsHeaderFooter.ResumeLayout(false);
			this.tsHeaderFooter.PerformLayout();
			this.tpLegend.ResumeLayout(false);
			this.tpLegend.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudLegendTextAreaWidth)).EndInit();
			this.tsLegend.ResumeLayout(false);
			this.tsLegend.PerformLayout();
			this.tpView.ResumeLayout(false);
			this.tpView.PerformLayout();
			this.grpScaling.ResumeLayout(false);
			this.grpScaling.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudScaling)).EndInit();
			this.grpPrintColumn.ResumeLayout(false);
			this.grpPrintColumn.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudNumberOfFirstColumns)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudNumberOfRepeatColumns)).EndInit();
			this.ResumeLayout(false);
		}

		public PrintStyleOptionsForm()
		{
			// Localize must follow InitializeComponent because it overwrites the designer texts
			// and refills cbFit.
			InitializeComponent();
			Localize();


			// The handlers are attached here, before the PrintInfo constructor assigns values, so
			// those assignments already trigger the preview.
			fntHeader.ValueChanged += fntHeader_ValueChanged;
			fntHeader.ColorChanged += fntHeader_ColorChanged;

			fntFooter.ValueChanged += fntFooter_ValueChanged;
			fntFooter.ColorChanged += fntFooter_ColorChanged;

			fntLegend.ValueChanged += fntLegend_ValueChanged;
			fntLegend.ColorChanged += fntLegend_ColorChanged;

			// Both radios share one handler, so the enabled state follows whichever of them
			// changes.
			rbAdjustTo.CheckedChanged += RbFitToPage_CheckedChanged;
			rbFitToPage.CheckedChanged += RbFitToPage_CheckedChanged;
		}

		public PrintStyleOptionsForm(PrintInfo printInfo) : this()
		{
			// Chaining to this() builds and hooks the controls before any value is loaded.
			_printInfo = printInfo;
			Font = _printInfo.Owner.GetDialogFont();
			// Header
			txtHeaderLeft.Text = _printInfo.HeaderLeft;
			txtHeaderCenter.Text = _printInfo.HeaderCenter;
			txtHeaderRight.Text = _printInfo.HeaderRight;

			// Footer
			txtFooterLeft.Text = _printInfo.FooterLeft;
			txtFooterCenter.Text = _printInfo.FooterCenter;
			txtFooterRight.Text = _printInfo.FooterRight;

			// Legend
			txtLegendLeft.Text = _printInfo.LegendLeft;
			txtLegendCenter.Text = _printInfo.LegendCenter;
			txtLegendRight.Text = _printInfo.LegendRight;

			// NumericUpDown throws if the value lies outside its range, which is 0 to 100 unless
			// set otherwise. The same holds for Scale, which must lie within 0.1 to 5.
			nudNumberOfRepeatColumns.Value = _printInfo.NumberOfRepeatColumns;
			// Checking this radio fires PrintColumns_CheckedChanged, which disables the
			// first-columns count.
			rbPrintAllColumns.Checked = _printInfo.PrintAllGridColumns;
			rbPrintOnlyFirstColumns.Checked = !_printInfo.PrintAllGridColumns;


			nudScaling.Value = (decimal)_printInfo.Scale;
			nudNumberOfFirstColumns.Value = _printInfo.NumberOfFirstColumns;
			chbPrintRepeatColumns.Checked = _printInfo.NumberOfRepeatColumns > 0;
			nudNumberOfRepeatColumns.Enabled = chbPrintRepeatColumns.Checked;

			// fonts
			fntHeader.Value = _printInfo.HeaderFont;
			fntFooter.Value = _printInfo.FooterFont;
			fntLegend.Value = _printInfo.LegendFont;
			fntLegendLabel.Value = _printInfo.LegendLabelFont;

			fntHeader.Color = _printInfo.HeaderColor;
			fntFooter.Color = _printInfo.FooterColor;
			fntLegend.Color = _printInfo.LegendColor;
			fntLegendLabel.Color = _printInfo.LegendLabelColor;

			nudLegendTextAreaWidth.Value = (decimal)_printInfo.LegendTextAreaWidth;

			rbFitToPage.Checked = _printInfo.FitHorizontally || _printInfo.FitVertically;
			rbAdjustTo.Checked = !rbFitToPage.Checked;
			// Both flags give 2, horizontal only gives 0 and vertical only gives 1. For example,
			// FitHorizontally false and FitVertically true give 1. Neither flag gives -1, which
			// leaves the list empty while Adjust to is selected.
			cbFit.SelectedIndex = (_printInfo.FitHorizontally && _printInfo.FitVertically)
				? 2 : _printInfo.FitHorizontally ? 0
				: (_printInfo.FitVertically)
				? 1 : -1;
		}

		private void Localize()
		{
			Text = Localization.Strings.Print.Style_Settings;
			tpHeaderFooter.Text = Localization.Strings.Print.Style_HeaderFooter;
			tpLegend.Text = Localization.Strings.Print.Style_Legend;
			tpView.Text = Localization.Strings.Print.Style_View;

			btnOk.Text = Localization.Strings.Common.OK;
			btnCancel.Text = Localization.Strings.Common.Cancel;

			lblHeader.Text = Localization.Strings.Print.Style_Header;
			lblFooter.Text = Localization.Strings.Print.Style_Footer;

			fntHeader.Text = Localization.Strings.Print.Style_Font;
			fntFooter.Text = Localization.Strings.Print.Style_Font;
			fntLegend.Text = Localization.Strings.Print.Style_Font;
			fntLegendLabel.Text = Localization.Strings.Print.Style_LegendLabelFont;

			rbPrintAllColumns.Text = Localization.Strings.Print.Style_PrintAllCols;
			rbPrintOnlyFirstColumns.Text = Localization.Strings.Print.Style_PrintOnlyFirst;
			lblColumns.Text = Localization.Strings.Print.Style_Columns;

			chbPrintRepeatColumns.Text = Localization.Strings.Print.Style_PrintFirst;
			grpPrintColumn.Text = Localization.Strings.Print.Style_PrintColumn;
			lblColsAllPages.Text = Localization.Strings.Print.Style_ColumnsOnAllPages;

			lblLegendWidth.Text = Localization.Strings.Print.Style_Width;
			lblInch.Text = Localization.Strings.Print.Style_Inch;
				
			grpScaling.Text = Localization.Strings.Print.Style_Scaling;
			rbAdjustTo.Text = Localization.Strings.Print.Style_AdjustTo;
			rbFitToPage.Text = Localization.Strings.Print.Style_FitToPage;
			// The items are re-added in the same order because index 0, 1 and 2 carry meaning in
			// the constructor and in btnOk_Click.
			cbFit.Items.Clear();
			cbFit.Items.Add(Localization.Strings.Print.Style_FitHorizontal);
			cbFit.Items.Add(Localization.Strings.Print.Style_FitVertial);
			cbFit.Items.Add(Localization.Strings.Print.Style_FitFill);
			lblNormalSize.Text = Localization.Strings.Print.Style_NormalSize;


			btnPage.ToolTipText = Localization.Strings.Print.Style_InsertPageNo;
			btnPages.ToolTipText = Localization.Strings.Print.Style_InsertPageCount;
			btnDate.ToolTipText = Localization.Strings.Print.Style_InsertDate;
			btnTime.ToolTipText = Localization.Strings.Print.Style_InsertTime;

			btnLegendPage.ToolTipText = Localization.Strings.Print.Style_InsertPageNo;
			btnLegendPages.ToolTipText = Localization.Strings.Print.Style_InsertPageCount;
			btnLegendDate.ToolTipText = Localization.Strings.Print.Style_InsertDate;
			btnLegendTime.ToolTipText = Localization.Strings.Print.Style_InsertTime;
		}
		#region Handles
		private void InsertTag(string str)
		{
			// Does nothing when no box has focus. Focus comes first so that Paste replaces the
			// selection at the caret in that box.
			if (_activeText != null)
			{
				_activeText.Focus();
				_activeText.Paste(str);
			}
		}

		private void btnPage_Click(object sender, EventArgs e)
		{
			InsertTag("[Page number]");
		}

		private void btnPages_Click(object sender, EventArgs e)
		{
			InsertTag("[Page count]");
		}

		private void btnDate_Click(object sender, EventArgs e)
		{
			InsertTag("[Date printed]");
		}

		private void btnTime_Click(object sender, EventArgs e)
		{
			InsertTag("[Time printed]");
		}

		private void txtHeaderFooter_Enter(object sender, EventArgs e)
		{
			// All three header and all three footer boxes share this handler; sender identifies
			// which one was entered.
			_activeText = sender as TextBox;
			tsHeaderFooter.Enabled = true;
		}
		private void txtHeaderFooter_Leave(object sender, EventArgs e)
		{
			// Clearing the box here keeps InsertTag from writing into a box the user has left.
			_activeText = null;
			tsHeaderFooter.Enabled = false;
		}
		private void txtLegend_Enter(object sender, EventArgs e)
		{
			_activeText = sender as TextBox;
			tsLegend.Enabled = true;
		}

		private void txtLegend_Leave(object sender, EventArgs e)
		{
			_activeText = null;
			tsLegend.Enabled = false;
		}
		// legend font settings
		private void fntLegend_ValueChanged(object sender, EventArgs e)
		{
			// Applies the picked legend font to all three legend boxes as a preview.
			txtLegendLeft.Font = fntLegend.Value;
			txtLegendCenter.Font = fntLegend.Value;
			txtLegendRight.Font = fntLegend.Value;
		}

		private void fntLegend_ColorChanged(object sender, EventArgs e)
		{
			txtLegendLeft.ForeColor = fntLegend.Color;
			txtLegendCenter.ForeColor = fntLegend.Color;
			txtLegendRight.ForeColor = fntLegend.Color;
		}

		// footer font settings
		private void fntFooter_ValueChanged(object sender, EventArgs e)
		{
			txtFooterLeft.Font = fntFooter.Value;
			txtFooterCenter.Font = fntFooter.Value;
			txtFooterRight.Font = fntFooter.Value;
		}

		private void fntFooter_ColorChanged(object sender, EventArgs e)
		{
			txtFooterLeft.ForeColor = fntFooter.Color;
			txtFooterCenter.ForeColor = fntFooter.Color;
			txtFooterRight.ForeColor = fntFooter.Color;
		}

		// header font settings
		private void fntHeader_ValueChanged(object sender, EventArgs eventArgs)
		{
			txtHeaderLeft.Font = fntHeader.Value;
			txtHeaderCenter.Font = fntHeader.Value;
			txtHeaderRight.Font = fntHeader.Value;
		}

		private void fntHeader_ColorChanged(object sender, EventArgs e)
		{
			txtHeaderLeft.ForeColor = fntHeader.Color;
			txtHeaderCenter.ForeColor = fntHeader.Color;
			txtHeaderRight.ForeColor = fntHeader.Color;
		}


		private void chbPrintFirstColumns_CheckedChanged(object sender, EventArgs e)
		{
			// The repeat count is editable only while its checkbox is checked.
			nudNumberOfRepeatColumns.Enabled = chbPrintRepeatColumns.Checked;
		}

		/// <summary>
		/// The OK button's DialogResult closes the dialog after this handler runs.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			// fonts
			_printInfo.HeaderFont = fntHeader.Value;
			_printInfo.FooterFont = fntFooter.Value;
			_printInfo.LegendFont = fntLegend.Value;
			_printInfo.LegendLabelFont = fntLegendLabel.Value;

			_printInfo.HeaderColor = fntHeader.Color;
			_printInfo.FooterColor = fntFooter.Color;
			_printInfo.LegendColor = fntLegend.Color;
			_printInfo.LegendLabelColor = fntLegendLabel.Color;

			// texts
			_printInfo.HeaderLeft = txtHeaderLeft.Text;
			_printInfo.HeaderCenter = txtHeaderCenter.Text;
			_printInfo.HeaderRight = txtHeaderRight.Text;

			_printInfo.FooterLeft = txtFooterLeft.Text;
			_printInfo.FooterCenter = txtFooterCenter.Text;
			_printInfo.FooterRight = txtFooterRight.Text;

			_printInfo.LegendLeft = txtLegendLeft.Text;
			_printInfo.LegendCenter = txtLegendCenter.Text;
			_printInfo.LegendRight = txtLegendRight.Text;
			_printInfo.PrintAllGridColumns = rbPrintAllColumns.Checked;
			// An unchecked box stores 0, which the constructor's test for a value above 0 reads
			// back as unchecked.
			_printInfo.NumberOfRepeatColumns = chbPrintRepeatColumns.Checked ? (int)nudNumberOfRepeatColumns.Value : 0;
			_printInfo.Scale = decimal.ToDouble(nudScaling.Value);
			// When all columns print, the stored first-column count is kept unchanged.
			if (!rbPrintAllColumns.Checked)
			{
				_printInfo.NumberOfFirstColumns = (int)nudNumberOfFirstColumns.Value;
			}
			_printInfo.LegendTextAreaWidth = (float)(float)nudLegendTextAreaWidth.Value;
			// Reverses the index mapping: index 2 sets both flags. Choosing Adjust to clears both,
			// so the dialog reopens with Adjust to selected.
			_printInfo.FitHorizontally = rbFitToPage.Checked && (cbFit.SelectedIndex == 0 || cbFit.SelectedIndex == 2);
			_printInfo.FitVertically =  rbFitToPage.Checked && (cbFit.SelectedIndex == 1 || cbFit.SelectedIndex == 2);

		}

		private void PrintColumns_CheckedChanged(object sender, EventArgs e)
		{
			// Hooked only to rbPrintAllColumns. It still covers both radios, because it fires on
			// both check and uncheck.
			nudNumberOfFirstColumns.Enabled = rbPrintOnlyFirstColumns.Checked;
		}

		private void RbFitToPage_CheckedChanged(object sender, EventArgs e)
		{
			cbFit.Enabled = rbFitToPage.Checked;
			nudScaling.Enabled = rbAdjustTo.Checked;
			// Choosing Fit to page with nothing selected picks index 0 (horizontal). Without this,
			// OK would save neither fit flag, and the dialog would reopen on Adjust to.
			if (rbFitToPage.Checked && cbFit.SelectedIndex == -1)
			{
				cbFit.SelectedIndex = 0;
			}
		}
		#endregion
	}
}
