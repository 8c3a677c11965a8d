using C1.Win.FlexReport.FlexObjectDesigners.Chart;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	partial class ChartDataSeriesEditorControl
	{
		private IContainer components = null;

		private TabControl tabControl1;
		private TabPage tabGeneral;
		private TabPage tabStyle;
		private TabPage tabDataLabel;
		private ChartSeriesGeneralEditorControl chartSeriesGeneralEditorControl1;
		private ChartSeriesStyleEditorControl chartSeriesStyleEditorControl1;
		private ChartSeriesDataLabelEditorControl chartSeriesDataLabelEditorControl1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
        
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabGeneral = new System.Windows.Forms.TabPage();
			this.chartSeriesGeneralEditorControl1 = new ChartSeriesGeneralEditorControl();
			this.tabStyle = new System.Windows.Forms.TabPage();
			this.chartSeriesStyleEditorControl1 = new ChartSeriesStyleEditorControl();
			this.tabDataLabel = new System.Windows.Forms.TabPage();
			this.chartSeriesDataLabelEditorControl1 = new ChartSeriesDataLabelEditorControl();
			this.tabControl1.SuspendLayout();
			this.tabGeneral.SuspendLayout();
			this.tabStyle.SuspendLayout();
			this.tabDataLabel.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabGeneral);
			this.tabControl1.Controls.Add(this.tabStyle);
			this.tabControl1.Controls.Add(this.tabDataLabel);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 10);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(641, 326);
			this.tabControl1.TabIndex = 0;
			// 
			// tabGeneral
			// 
			this.tabGeneral.Controls.Add(this.chartSeriesGeneralEditorControl1);
			this.tabGeneral.Location = new System.Drawing.Point(4, 22);
			this.tabGeneral.Name = "tabGeneral";
			this.tabGeneral.Size = new System.Drawing.Size(633, 300);
			this.tabGeneral.TabIndex = 0;
			this.tabGeneral.Text = "General";
			this.tabGeneral.UseVisualStyleBackColor = true;
			// 
			// chartSeriesGeneralEditorControl1
			// 
			this.chartSeriesGeneralEditorControl1.Dock = DockStyle.Fill;
			this.chartSeriesGeneralEditorControl1.Location = new System.Drawing.Point(0, 0);
			this.chartSeriesGeneralEditorControl1.Name = "chartSeriesGeneralEditorControl1";
			this.chartSeriesGeneralEditorControl1.MinimumSize = new System.Drawing.Size(0, 283);
			this.chartSeriesGeneralEditorControl1.Size = new System.Drawing.Size(633, 300);
			this.chartSeriesGeneralEditorControl1.TabIndex = 0;
			// 
			// tabStyle
			// 
			this.tabStyle.Controls.Add(this.chartSeriesStyleEditorControl1);
			this.tabStyle.Location = new System.Drawing.Point(4, 22);
			this.tabStyle.Name = "tabStyle";
			this.tabStyle.Size = new System.Drawing.Size(633, 300);
			this.tabStyle.TabIndex = 1;
			this.tabStyle.Text = "Style";
			this.tabStyle.UseVisualStyleBackColor = true;
			// 
			// chartSeriesStyleEditorControl1
			// 
			this.chartSeriesStyleEditorControl1.Dock = DockStyle.Fill;
			this.chartSeriesStyleEditorControl1.Location = new System.Drawing.Point(0, 0);
			this.chartSeriesStyleEditorControl1.Name = "chartSeriesStyleEditorControl1";
			this.chartSeriesStyleEditorControl1.MinimumSize = new System.Drawing.Size(0, 170);
			this.chartSeriesStyleEditorControl1.Size = new System.Drawing.Size(633, 300);
			this.chartSeriesStyleEditorControl1.TabIndex = 0;
			// 
			// tabDataLabel
			// 
			this.tabDataLabel.Controls.Add(this.chartSeriesDataLabelEditorControl1);
			this.tabDataLabel.Location = new System.Drawing.Point(4, 22);
			this.tabDataLabel.Name = "tabDataLabel";
			this.tabDataLabel.Size = new System.Drawing.Size(633, 300);
			this.tabDataLabel.TabIndex = 2;
			this.tabDataLabel.Text = "DataLabel";
			this.tabDataLabel.UseVisualStyleBackColor = true;
			// 
			// chartSeriesDataLabelEditorControl1
			// 
			this.chartSeriesDataLabelEditorControl1.Dock = DockStyle.Fill;
			this.chartSeriesDataLabelEditorControl1.Location = new System.Drawing.Point(0, 0);
			this.chartSeriesDataLabelEditorControl1.Name = "chartSeriesDataLabelEditorControl1";
			this.chartSeriesDataLabelEditorControl1.MinimumSize = new System.Drawing.Size(0, 274);
			this.chartSeriesDataLabelEditorControl1.Size = new System.Drawing.Size(633, 300);
			this.chartSeriesDataLabelEditorControl1.TabIndex = 0;
			// 
			// ChartDataSeriesEditorControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
			this.Name = "ChartDataSeriesEditorControl";
			this.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.Size = new System.Drawing.Size(641, 336);
			this.tabControl1.ResumeLayout(false);
			this.tabGeneral.ResumeLayout(false);
			this.tabStyle.ResumeLayout(false);
			this.tabDataLabel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
