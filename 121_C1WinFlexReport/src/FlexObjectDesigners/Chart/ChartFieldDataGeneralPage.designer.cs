using System.ComponentModel;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	partial class ChartFieldDataGeneralPage
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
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
			this.lblDataSource = new System.Windows.Forms.Label();
			this.lblFilter = new System.Windows.Forms.Label();
			this.expFilter = new C1.Win.FlexReport.FlexObjectDesigners.ExpressionEditorControl();
			this.dataSourceEditor = new C1.Win.FlexReport.FlexObjectDesigners.DataSourceEditorControl();
			this.SuspendLayout();
			//
			// lblDataSource
			//
			this.lblDataSource.AutoSize = true;
			this.lblDataSource.Location = new System.Drawing.Point(10, 10);
			this.lblDataSource.Name = "lblDataSource";
			this.lblDataSource.Size = new System.Drawing.Size(107, 12);
			this.lblDataSource.TabIndex = 0;
			this.lblDataSource.Text = "Data Source Name:";
			//
			// lblFilter
			//
			this.lblFilter.AutoSize = true;
			this.lblFilter.Location = new System.Drawing.Point(10, 61);
			this.lblFilter.Name = "lblFilter";
			this.lblFilter.Size = new System.Drawing.Size(113, 12);
			this.lblFilter.TabIndex = 2;
			this.lblFilter.Text = "Filter Expression:";
			//
			// expFilter
			//
			this.expFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.expFilter.Location = new System.Drawing.Point(12, 76);
			this.expFilter.Name = "expFilter";
			this.expFilter.Size = new System.Drawing.Size(385, 23);
			this.expFilter.TabIndex = 3;
			//
			// dataSourceEditor
			//
			this.dataSourceEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.dataSourceEditor.Location = new System.Drawing.Point(12, 25);
			this.dataSourceEditor.Name = "dataSourceEditor";
			this.dataSourceEditor.Size = new System.Drawing.Size(385, 20);
			this.dataSourceEditor.TabIndex = 1;
			//
			// ChartFieldDataGeneralPage
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dataSourceEditor);
			this.Controls.Add(this.expFilter);
			this.Controls.Add(this.lblFilter);
			this.Controls.Add(this.lblDataSource);
			this.Name = "ChartFieldDataGeneralPage";
			this.Size = new System.Drawing.Size(410, 125);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.Windows.Forms.Label lblDataSource;
		private System.Windows.Forms.Label lblFilter;
		private ExpressionEditorControl expFilter;
		private DataSourceEditorControl dataSourceEditor;
	}
}
