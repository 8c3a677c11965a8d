using System.Windows.Forms;

namespace C1.Win.Document.Export
{
	partial class RasterImageOptionsForm
	{
        protected NumericUpDown m_nudResolution;
        protected Label m_lblResolution;

        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_nudResolution = new System.Windows.Forms.NumericUpDown();
            this.m_lblResolution = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudResolution)).BeginInit();
            this.SuspendLayout();
            // 
            // m_btnOk
            // 
            this.m_btnOk.TabIndex = 4;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.TabIndex = 5;
            // 
            // m_btnDocumentInfo
            // 
            this.m_btnDocumentInfo.Location = new System.Drawing.Point(250, 49);
            // 
            // m_chkPreview
            // 
            this.m_chkPreview.Location = new System.Drawing.Point(12, 117);
            // 
            // m_btnOutputRange
            // 
            this.m_btnOutputRange.Location = new System.Drawing.Point(12, 88);
            this.m_btnOutputRange.TabIndex = 2;
            // 
            // m_nudResolution
            // 
            this.m_nudResolution.Location = new System.Drawing.Point(106, 7);
            this.m_nudResolution.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.m_nudResolution.Name = "m_nudResolution";
            this.m_nudResolution.Size = new System.Drawing.Size(60, 20);
            this.m_nudResolution.TabIndex = 1;
            // 
            // m_lblResolution
            // 
            this.m_lblResolution.Location = new System.Drawing.Point(12, 9);
            this.m_lblResolution.Name = "m_lblResolution";
            this.m_lblResolution.Size = new System.Drawing.Size(88, 18);
            this.m_lblResolution.TabIndex = 0;
            this.m_lblResolution.Text = "Resolution:";
            this.m_lblResolution.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_lblResolution.UseCompatibleTextRendering = true;
            // 
            // RasterImageOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(378, 149);
            this.Controls.Add(this.m_nudResolution);
            this.Controls.Add(this.m_lblResolution);
            this.Name = "RasterImageOptionsForm";
            this.Controls.SetChildIndex(this.m_btnOk, 0);
            this.Controls.SetChildIndex(this.m_btnCancel, 0);
            this.Controls.SetChildIndex(this.m_btnDocumentInfo, 0);
            this.Controls.SetChildIndex(this.m_chkPreview, 0);
            this.Controls.SetChildIndex(this.m_btnOutputRange, 0);
            this.Controls.SetChildIndex(this.m_lblResolution, 0);
            this.Controls.SetChildIndex(this.m_nudResolution, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_nudResolution)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
	}
}
