using C1.Win.FlexReport.FlexObjectDesigners.Chart;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	partial class ChartDataSeriesPage
	{
		private IContainer components = null;
		private CollectionViewControl collectionView1;
		private ChartDataSeriesEditorControl chartDataSeriesEditor1;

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
			this.collectionView1 = new CollectionViewControl();
			this.chartDataSeriesEditor1 = new ChartDataSeriesEditorControl();
			this.SuspendLayout();
			// 
			// collectionView1
			// 
			this.collectionView1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.collectionView1.Location = new System.Drawing.Point(10, 0);
			this.collectionView1.Name = "collectionView1";
			this.collectionView1.Size = new System.Drawing.Size(480, 120);
			this.collectionView1.TabIndex = 0;
			// 
			// chartDataSeriesEditor1
			// 
			this.chartDataSeriesEditor1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			this.chartDataSeriesEditor1.Location = new System.Drawing.Point(10, 120);
			this.chartDataSeriesEditor1.Name = "chartDataSeriesEditor1";
			this.chartDataSeriesEditor1.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.chartDataSeriesEditor1.Size = new System.Drawing.Size(480, 334);
			this.chartDataSeriesEditor1.TabIndex = 1;
			// 
			// ChartDataSeriesPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chartDataSeriesEditor1);
			this.Controls.Add(this.collectionView1);
			this.Name = "ChartDataSeriesPage";
			this.Size = new System.Drawing.Size(500, 459);
			this.ResumeLayout(false);
		}
	}
}
