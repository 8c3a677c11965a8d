using System;
using System.Windows.Forms;

namespace C1.Win.Document.Export
{
    partial class RtfOptionsForm
    {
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
            this.m_chkPaged = new System.Windows.Forms.CheckBox();
            this.m_chkOpenXmlDocument = new System.Windows.Forms.CheckBox();
            this.m_chkFastOpenXml2007 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // m_btnOk
            // 
            this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOk.Location = new System.Drawing.Point(304, 124);
            this.m_btnOk.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.m_btnOk.TabIndex = 4;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.Location = new System.Drawing.Point(399, 124);
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.m_btnCancel.TabIndex = 5;
            // 
            // m_btnDocumentInfo
            // 
            this.m_btnDocumentInfo.Location = new System.Drawing.Point(14, 98);
            this.m_btnDocumentInfo.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            // 
            // m_chkPreview
            // 
            this.m_chkPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_chkPreview.Location = new System.Drawing.Point(13, 132);
            this.m_chkPreview.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            // 
            // m_btnOutputRange
            // 
            this.m_btnOutputRange.Location = new System.Drawing.Point(14, 64);
            this.m_btnOutputRange.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.m_btnOutputRange.TabIndex = 1;
            // 
            // m_chkPaged
            // 
            this.m_chkPaged.AutoSize = true;
            this.m_chkPaged.Location = new System.Drawing.Point(14, 14);
            this.m_chkPaged.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.m_chkPaged.Name = "m_chkPaged";
            this.m_chkPaged.Size = new System.Drawing.Size(59, 19);
            this.m_chkPaged.TabIndex = 0;
            this.m_chkPaged.Text = "&Paged";
            this.m_chkPaged.UseVisualStyleBackColor = true;
            this.m_chkPaged.CheckedChanged += new System.EventHandler(this.m_chkPaged_CheckedChanged);
            // 
            // m_chkOpenXmlDocument
            // 
            this.m_chkOpenXmlDocument.AutoSize = true;
            this.m_chkOpenXmlDocument.Location = new System.Drawing.Point(347, 12);
            this.m_chkOpenXmlDocument.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.m_chkOpenXmlDocument.Name = "m_chkOpenXmlDocument";
            this.m_chkOpenXmlDocument.Size = new System.Drawing.Size(140, 19);
            this.m_chkOpenXmlDocument.TabIndex = 1;
            this.m_chkOpenXmlDocument.Text = "Open XML document";
            this.m_chkOpenXmlDocument.UseVisualStyleBackColor = true;
            this.m_chkOpenXmlDocument.Visible = false;
            // 
            // m_chkFastOpenXml2007
            // 
            this.m_chkFastOpenXml2007.AutoSize = true;
            this.m_chkFastOpenXml2007.Location = new System.Drawing.Point(14, 39);
            this.m_chkFastOpenXml2007.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.m_chkFastOpenXml2007.Name = "m_chkFastOpenXml2007";
            this.m_chkFastOpenXml2007.Size = new System.Drawing.Size(287, 19);
            this.m_chkFastOpenXml2007.TabIndex = 6;
            this.m_chkFastOpenXml2007.Text = "Compatible mode format with fast canvas shapes";
            this.m_chkFastOpenXml2007.UseVisualStyleBackColor = true;
            // 
            // RtfOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 164);
            this.Controls.Add(this.m_chkFastOpenXml2007);
            this.Controls.Add(this.m_chkOpenXmlDocument);
            this.Controls.Add(this.m_chkPaged);
            this.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
            this.Name = "RtfOptionsForm";
            this.Text = "Save as RTF";
            this.Controls.SetChildIndex(this.m_btnOk, 0);
            this.Controls.SetChildIndex(this.m_btnCancel, 0);
            this.Controls.SetChildIndex(this.m_btnDocumentInfo, 0);
            this.Controls.SetChildIndex(this.m_chkPreview, 0);
            this.Controls.SetChildIndex(this.m_btnOutputRange, 0);
            this.Controls.SetChildIndex(this.m_chkPaged, 0);
            this.Controls.SetChildIndex(this.m_chkOpenXmlDocument, 0);
            this.Controls.SetChildIndex(this.m_chkFastOpenXml2007, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
    }
}
