namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	partial class ChartGeneralSimple2DPage
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.chkSimple2DChart = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkUse3D = new System.Windows.Forms.CheckBox();
			this.btnFill = new FillPickerButton();
			this.btnLine = new LineEditButton();
			this.btnSymbol = new SymbolEditButton();
			this.expY = new ExpressionEditorControl();
			this.expX = new ExpressionEditorControl();
			this.lblY = new System.Windows.Forms.Label();
			this.lblX = new System.Windows.Forms.Label();
			this.cmbChartType = new System.Windows.Forms.ComboBox();
			this.lblChartType = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkSimple2DChart
			// 
			this.chkSimple2DChart.AutoSize = true;
			this.chkSimple2DChart.Location = new System.Drawing.Point(10, 10);
			this.chkSimple2DChart.Name = "chkSimple2DChart";
			this.chkSimple2DChart.Size = new System.Drawing.Size(168, 16);
			this.chkSimple2DChart.TabIndex = 0;
			this.chkSimple2DChart.Text = "Generate simple 2D chart";
			this.chkSimple2DChart.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.chkUse3D);
			this.groupBox1.Controls.Add(this.btnFill);
			this.groupBox1.Controls.Add(this.btnLine);
			this.groupBox1.Controls.Add(this.btnSymbol);
			this.groupBox1.Controls.Add(this.expY);
			this.groupBox1.Controls.Add(this.expX);
			this.groupBox1.Controls.Add(this.lblY);
			this.groupBox1.Controls.Add(this.lblX);
			this.groupBox1.Controls.Add(this.cmbChartType);
			this.groupBox1.Controls.Add(this.lblChartType);
			this.groupBox1.Location = new System.Drawing.Point(10, 32);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(310, 290);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// chkUse3D
			// 
			this.chkUse3D.AutoSize = true;
			this.chkUse3D.Location = new System.Drawing.Point(10, 180);
			this.chkUse3D.Name = "chkUse3D";
			this.chkUse3D.Size = new System.Drawing.Size(84, 16);
			this.chkUse3D.TabIndex = 6;
			this.chkUse3D.Text = "View in 3D";
			this.chkUse3D.UseVisualStyleBackColor = true;
			// 
			// btnFill
			// 
			this.btnFill.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.btnFill.FillStyle = null;
			this.btnFill.Location = new System.Drawing.Point(10, 231);
			this.btnFill.Name = "btnFill";
			this.btnFill.Size = new System.Drawing.Size(290, 23);
			this.btnFill.TabIndex = 8;
			this.btnFill.Text = "Fill";
			this.btnFill.UseVisualStyleBackColor = true;
			// 
			// btnLine
			// 
			this.btnLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.btnLine.Location = new System.Drawing.Point(10, 202);
			this.btnLine.Name = "btnLine";
			this.btnLine.Size = new System.Drawing.Size(290, 23);
			this.btnLine.TabIndex = 7;
			this.btnLine.Text = "Line";
			this.btnLine.UseVisualStyleBackColor = true;
			// 
			// btnSymbol
			// 
			this.btnSymbol.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.btnSymbol.Location = new System.Drawing.Point(10, 260);
			this.btnSymbol.Name = "btnSymbol";
			this.btnSymbol.Size = new System.Drawing.Size(290, 23);
			this.btnSymbol.TabIndex = 9;
			this.btnSymbol.Text = "No symbol";
			this.btnSymbol.UseVisualStyleBackColor = true;
			// 
			// expY
			// 
			this.expY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.expY.Location = new System.Drawing.Point(10, 132);
			this.expY.Name = "expY";
			this.expY.Size = new System.Drawing.Size(290, 22);
			this.expY.TabIndex = 5;
			// 
			// expX
			// 
			this.expX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.expX.Location = new System.Drawing.Point(10, 83);
			this.expX.Name = "expX";
			this.expX.Size = new System.Drawing.Size(290, 22);
			this.expX.TabIndex = 3;
			// 
			// lblY
			// 
			this.lblY.AutoSize = true;
			this.lblY.Location = new System.Drawing.Point(8, 117);
			this.lblY.Name = "lblY";
			this.lblY.Size = new System.Drawing.Size(17, 12);
			this.lblY.TabIndex = 4;
			this.lblY.Text = "Y:";
			// 
			// lblX
			// 
			this.lblX.AutoSize = true;
			this.lblX.Location = new System.Drawing.Point(8, 68);
			this.lblX.Name = "lblX";
			this.lblX.Size = new System.Drawing.Size(17, 12);
			this.lblX.TabIndex = 2;
			this.lblX.Text = "X:";
			// 
			// cmbChartType
			// 
			this.cmbChartType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.cmbChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbChartType.FormattingEnabled = true;
			this.cmbChartType.Location = new System.Drawing.Point(10, 32);
			this.cmbChartType.Name = "cmbChartType";
			this.cmbChartType.Size = new System.Drawing.Size(290, 20);
			this.cmbChartType.TabIndex = 1;
			// 
			// lblChartType
			// 
			this.lblChartType.AutoSize = true;
			this.lblChartType.Location = new System.Drawing.Point(8, 17);
			this.lblChartType.Name = "lblChartType";
			this.lblChartType.Size = new System.Drawing.Size(71, 12);
			this.lblChartType.TabIndex = 0;
			this.lblChartType.Text = "Chart Type:";
			// 
			// ChartGeneralSimple2DPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.chkSimple2DChart);
			this.Name = "ChartGeneralSimple2DPage";
			this.Size = new System.Drawing.Size(330, 325);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.CheckBox chkSimple2DChart;
		private System.Windows.Forms.GroupBox groupBox1;
		private ExpressionEditorControl expX;
		private System.Windows.Forms.Label lblX;
		private System.Windows.Forms.ComboBox cmbChartType;
		private System.Windows.Forms.Label lblChartType;
		private ExpressionEditorControl expY;
		private System.Windows.Forms.Label lblY;
		private FillPickerButton btnFill;
		private LineEditButton btnLine;
		private SymbolEditButton btnSymbol;
		private System.Windows.Forms.CheckBox chkUse3D;
	}
}
