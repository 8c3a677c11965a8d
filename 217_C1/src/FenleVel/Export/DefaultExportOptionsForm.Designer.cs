namespace C1.FenleVel.Export
{
    partial class DefaultExportOptionsForm
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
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
			this.SuspendLayout();
			// 
			// m_btnOk
			// 
            m_btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			m_btnOk.Location = new System.Drawing.Point(124, 35);
			// 
			// m_btnCancel
			// 
            m_btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			m_btnCancel.Location = new System.Drawing.Point(205, 35);
			// 
			// m_btnDocumentInfo
			// 
            m_btnDocumentInfo.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			m_btnDocumentInfo.Location = new System.Drawing.Point(12, 35);
			m_btnDocumentInfo.Visible = false;
			// 
			// m_chkPreview
			// 
            m_chkPreview.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			m_chkPreview.Location = new System.Drawing.Point(12, 12);
			// 
			// m_btnOutputRange
			// 
            m_btnOutputRange.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			m_btnOutputRange.Location = new System.Drawing.Point(12, 35);
			m_btnOutputRange.Visible = false;
			// 
			// DefaultExportOptionsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(292, 70);
			this.Name = "DefaultExportOptionsForm";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
