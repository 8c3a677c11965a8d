using System.Windows.Forms;

namespace C1.Win.Document.Export
{
	partial class TiffOptionsForm
	{
        private CheckBox m_chkMonochrome;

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
            this.m_chkMonochrome = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudResolution)).BeginInit();
            this.SuspendLayout();
            // 
            // m_nudResolution
            // 
            this.m_nudResolution.Location = new System.Drawing.Point(106, 30);
            this.m_nudResolution.TabIndex = 2;
            // 
            // m_lblResolution
            // 
            this.m_lblResolution.Location = new System.Drawing.Point(12, 32);
            this.m_lblResolution.TabIndex = 1;
            // 
            // m_btnOk
            // 
            this.m_btnOk.TabIndex = 5;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.TabIndex = 6;
            // 
            // m_btnDocumentInfo
            // 
            this.m_btnDocumentInfo.Location = new System.Drawing.Point(270, 27);
            // 
            // m_chkPreview
            // 
            this.m_chkPreview.Location = new System.Drawing.Point(12, 117);
            this.m_chkPreview.TabIndex = 4;
            // 
            // m_btnOutputRange
            // 
            this.m_btnOutputRange.Location = new System.Drawing.Point(12, 88);
            // 
            // m_chkMonochrome
            // 
            this.m_chkMonochrome.AutoSize = true;
            this.m_chkMonochrome.Location = new System.Drawing.Point(12, 12);
            this.m_chkMonochrome.Name = "m_chkMonochrome";
            this.m_chkMonochrome.Size = new System.Drawing.Size(88, 17);
            this.m_chkMonochrome.TabIndex = 0;
            this.m_chkMonochrome.Text = "Monochrome";
            this.m_chkMonochrome.UseVisualStyleBackColor = true;
            // 
            // TiffOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(378, 149);
            this.Controls.Add(this.m_chkMonochrome);
            this.Name = "TiffOptionsForm";
            this.Text = "Save as TIFF";
            this.Controls.SetChildIndex(this.m_lblResolution, 0);
            this.Controls.SetChildIndex(this.m_nudResolution, 0);
            this.Controls.SetChildIndex(this.m_btnOk, 0);
            this.Controls.SetChildIndex(this.m_btnCancel, 0);
            this.Controls.SetChildIndex(this.m_btnDocumentInfo, 0);
            this.Controls.SetChildIndex(this.m_chkPreview, 0);
            this.Controls.SetChildIndex(this.m_btnOutputRange, 0);
            this.Controls.SetChildIndex(this.m_chkMonochrome, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_nudResolution)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
    }
}
