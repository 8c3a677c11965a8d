using System.Windows.Forms;
using System.ComponentModel.Design;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	partial class ChartDataGeneralPage
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox chkForEach;
        private System.Windows.Forms.CheckBox chkColorByCategory;
        private System.Windows.Forms.CheckBox chkStacked;
        private System.Windows.Forms.CheckBox chk100Percentage;

        #region Component Designer generated code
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.chkForEach = new System.Windows.Forms.CheckBox();
            this.chkColorByCategory = new System.Windows.Forms.CheckBox();
            this.chkStacked = new System.Windows.Forms.CheckBox();
            this.chk100Percentage = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkForEach
            // 
            this.chkForEach.AutoSize = true;
            this.chkForEach.Location = new System.Drawing.Point(10, 10);
            this.chkForEach.Name = "chkForEach";
            this.chkForEach.Size = new System.Drawing.Size(192, 16);
            this.chkForEach.TabIndex = 0;
            this.chkForEach.Text = "Select data by each record. ";
            this.chkForEach.UseVisualStyleBackColor = true;
            // 
            // chkColorByCategory
            // 
            this.chkColorByCategory.AutoSize = true;
            this.chkColorByCategory.Location = new System.Drawing.Point(10, 32);
            this.chkColorByCategory.Name = "chkColorByCategory";
            this.chkColorByCategory.Size = new System.Drawing.Size(186, 16);
            this.chkColorByCategory.TabIndex = 1;
            this.chkColorByCategory.Text = "Generate colors by category";
            this.chkColorByCategory.UseVisualStyleBackColor = true;
            // 
            // chkStacked
            // 
            this.chkStacked.AutoSize = true;
            this.chkStacked.Location = new System.Drawing.Point(10, 54);
            this.chkStacked.Name = "chkStacked";
            this.chkStacked.Size = new System.Drawing.Size(126, 16);
            this.chkStacked.TabIndex = 2;
            this.chkStacked.Text = "Show stacked data";
            this.chkStacked.UseVisualStyleBackColor = true;
            // 
            // chk100Percentage
            // 
            this.chk100Percentage.AutoSize = true;
            this.chk100Percentage.Location = new System.Drawing.Point(10, 76);
            this.chk100Percentage.Name = "chk100Percentage";
            this.chk100Percentage.Size = new System.Drawing.Size(126, 16);
            this.chk100Percentage.TabIndex = 3;
            this.chk100Percentage.Text = "Show data in 100%";
            this.chk100Percentage.UseVisualStyleBackColor = true;
            // 
            // ChartDataGeneralPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chk100Percentage);
            this.Controls.Add(this.chkStacked);
            this.Controls.Add(this.chkColorByCategory);
            this.Controls.Add(this.chkForEach);
            this.Name = "ChartDataGeneralPage";
            this.Size = new System.Drawing.Size(324, 103);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
