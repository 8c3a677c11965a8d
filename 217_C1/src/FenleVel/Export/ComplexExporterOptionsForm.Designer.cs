namespace C1.FenleVel.Export
{
    partial class ComplexExporterOptionsForm
	{
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.CheckBox m_chkPaginated;
		protected System.Windows.Forms.CheckBox m_chkFixedPositioning;
        protected System.Windows.Forms.CheckBox m_chkOpenXmlDocument;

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
			m_chkPaginated = new System.Windows.Forms.CheckBox();
			m_chkFixedPositioning = new System.Windows.Forms.CheckBox();
            m_chkOpenXmlDocument = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// m_btnOk
			// 
			m_btnOk.Location = new System.Drawing.Point(248, 238);
			m_btnOk.TabIndex = 6;
			// 
			// m_btnCancel
			// 
			m_btnCancel.Location = new System.Drawing.Point(329, 238);
			m_btnCancel.TabIndex = 7;
			// 
			// m_btnDocumentInfo
			// 
			m_btnDocumentInfo.Location = new System.Drawing.Point(114, 238);
			m_btnDocumentInfo.TabIndex = 5;
			// 
			// m_chkPreview
			// 
			m_chkPreview.Location = new System.Drawing.Point(12, 214);
			// 
			// m_btnOutputRange
			// 
			m_btnOutputRange.Location = new System.Drawing.Point(12, 238);
			// 
			// m_chkPaginated
			// 
			m_chkPaginated.AutoSize = true;
			m_chkPaginated.FlatStyle = System.Windows.Forms.FlatStyle.System;
			m_chkPaginated.Location = new System.Drawing.Point(12, 12);
			m_chkPaginated.Name = "m_chkPaginated";
			m_chkPaginated.Size = new System.Drawing.Size(242, 18);
			m_chkPaginated.TabIndex = 0;
			m_chkPaginated.Text = "Preserve pagination of the original document";
			m_chkPaginated.UseVisualStyleBackColor = true;
			m_chkPaginated.CheckedChanged += new System.EventHandler(this.m_chkPaginated_CheckedChanged);
			// 
			// m_chkFixedPositioning
			// 
			m_chkFixedPositioning.AutoSize = true;
			m_chkFixedPositioning.FlatStyle = System.Windows.Forms.FlatStyle.System;
			m_chkFixedPositioning.Location = new System.Drawing.Point(12, 35);
			m_chkFixedPositioning.Name = "m_chkFixedPositioning";
			m_chkFixedPositioning.Size = new System.Drawing.Size(110, 18);
			m_chkFixedPositioning.TabIndex = 1;
			m_chkFixedPositioning.Text = "Fixed positioning";
			m_chkFixedPositioning.UseVisualStyleBackColor = true;
			// 
            // m_chkOpenXmlDocument
			//
            m_chkOpenXmlDocument.AutoSize = true;
            m_chkOpenXmlDocument.FlatStyle = System.Windows.Forms.FlatStyle.System;
            m_chkOpenXmlDocument.Location = new System.Drawing.Point(12, 190);
            m_chkOpenXmlDocument.Name = "m_chkOpenXmlDocument";
            m_chkOpenXmlDocument.Size = new System.Drawing.Size(133, 18);
            m_chkOpenXmlDocument.TabIndex = 2;
            m_chkOpenXmlDocument.Text = "Open XML document";
            m_chkOpenXmlDocument.UseVisualStyleBackColor = true;
			// 
			// ComplexExporterOptionsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(416, 273);
			this.Controls.Add(m_chkOpenXmlDocument);
			this.Controls.Add(m_chkPaginated);
			this.Controls.Add(m_chkFixedPositioning);
			this.Name = "ComplexExporterOptionsForm";
			this.Text = "ComplexExporterOptionsForm";
			this.Controls.SetChildIndex(m_btnOk, 0);
			this.Controls.SetChildIndex(m_btnCancel, 0);
			this.Controls.SetChildIndex(m_btnDocumentInfo, 0);
			this.Controls.SetChildIndex(m_btnOutputRange, 0);
			this.Controls.SetChildIndex(m_chkFixedPositioning, 0);
			this.Controls.SetChildIndex(m_chkPreview, 0);
			this.Controls.SetChildIndex(m_chkPaginated, 0);
			this.Controls.SetChildIndex(m_chkOpenXmlDocument, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
