namespace C1.FenleVel.Export
{
    partial class EmfOptionsForm
	{
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.CheckBox m_chkEmfPlusToEmfOnly;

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
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			m_chkEmfPlusToEmfOnly = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// m_btnOk
			// 
			m_btnOk.Location = new System.Drawing.Point(240, 16);
			m_btnOk.TabIndex = 2;
			// 
			// m_btnCancel
			// 
			m_btnCancel.Location = new System.Drawing.Point(240, 48);
			m_btnCancel.TabIndex = 3;
			// 
			// m_btnDocumentInfo
			// 
			m_btnDocumentInfo.Location = new System.Drawing.Point(114, 76);
			m_btnDocumentInfo.TabIndex = 5;
			m_btnDocumentInfo.Visible = false;
			// 
			// m_chkPreview
			// 
			m_chkPreview.Location = new System.Drawing.Point(12, 43);
			m_chkPreview.TabIndex = 1;
			// 
			// m_btnOutputRange
			// 
			m_btnOutputRange.Location = new System.Drawing.Point(12, 76);
			// 
			// m_chkEmfPlusToEmfOnly
			// 
			m_chkEmfPlusToEmfOnly.AutoSize = true;
			m_chkEmfPlusToEmfOnly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			m_chkEmfPlusToEmfOnly.Location = new System.Drawing.Point(12, 20);
			m_chkEmfPlusToEmfOnly.Name = "m_chkEmfPlusToEmfOnly";
			m_chkEmfPlusToEmfOnly.Size = new System.Drawing.Size(213, 18);
			m_chkEmfPlusToEmfOnly.TabIndex = 0;
			m_chkEmfPlusToEmfOnly.Text = "Convert EmfPlus metafiles to EmfOnly";
			// 
			// EmfOptionsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(330, 111);
			this.Controls.Add(m_chkEmfPlusToEmfOnly);
			this.Name = "EmfOptionsForm";
			this.Text = "Save as EMF";
			this.Controls.SetChildIndex(m_btnDocumentInfo, 0);
			this.Controls.SetChildIndex(m_btnOutputRange, 0);
			this.Controls.SetChildIndex(m_chkPreview, 0);
			this.Controls.SetChildIndex(m_chkEmfPlusToEmfOnly, 0);
			this.Controls.SetChildIndex(m_btnOk, 0);
			this.Controls.SetChildIndex(m_btnCancel, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
