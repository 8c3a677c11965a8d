using System.Windows.Forms;

namespace C1.Win.Document.Export
{
    partial class XlsOptionsForm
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
            this.m_chkOpenXmlDocument = new System.Windows.Forms.CheckBox();
            this.m_chkPictureLayer = new System.Windows.Forms.CheckBox();
            this.m_lblTolerance = new System.Windows.Forms.Label();
            this.m_numTolerance = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.m_numTolerance)).BeginInit();
            this.SuspendLayout();
            // 
            // m_btnOk
            // 
            this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOk.Location = new System.Drawing.Point(261, 93);
            this.m_btnOk.TabIndex = 5;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.Location = new System.Drawing.Point(342, 93);
            this.m_btnCancel.TabIndex = 6;
            // 
            // m_btnDocumentInfo
            // 
            this.m_btnDocumentInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnDocumentInfo.Location = new System.Drawing.Point(12, 67);
            this.m_btnDocumentInfo.TabIndex = 3;
            // 
            // m_chkPreview
            // 
            this.m_chkPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_chkPreview.Location = new System.Drawing.Point(12, 96);
            this.m_chkPreview.TabIndex = 4;
            // 
            // m_btnOutputRange
            // 
            this.m_btnOutputRange.Location = new System.Drawing.Point(12, 189);
            this.m_btnOutputRange.TabIndex = 3;
            this.m_btnOutputRange.Visible = false;
            // 
            // m_chkOpenXmlDocument
            // 
            this.m_chkOpenXmlDocument.AutoSize = true;
            this.m_chkOpenXmlDocument.Location = new System.Drawing.Point(114, 195);
            this.m_chkOpenXmlDocument.Name = "m_chkOpenXmlDocument";
            this.m_chkOpenXmlDocument.Size = new System.Drawing.Size(127, 17);
            this.m_chkOpenXmlDocument.TabIndex = 3;
            this.m_chkOpenXmlDocument.Text = "Open XML document";
            this.m_chkOpenXmlDocument.UseVisualStyleBackColor = true;
            this.m_chkOpenXmlDocument.Visible = false;
            // 
            // m_chkPictureLayer
            // 
            this.m_chkPictureLayer.AutoSize = true;
            this.m_chkPictureLayer.Location = new System.Drawing.Point(12, 12);
            this.m_chkPictureLayer.Name = "m_chkPictureLayer";
            this.m_chkPictureLayer.Size = new System.Drawing.Size(149, 17);
            this.m_chkPictureLayer.TabIndex = 0;
            this.m_chkPictureLayer.Text = "Use separate picture layer";
            this.m_chkPictureLayer.UseVisualStyleBackColor = true;
            // 
            // m_lblTolerance
            // 
            this.m_lblTolerance.AutoSize = true;
            this.m_lblTolerance.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_lblTolerance.Location = new System.Drawing.Point(9, 37);
            this.m_lblTolerance.Name = "m_lblTolerance";
            this.m_lblTolerance.Size = new System.Drawing.Size(229, 13);
            this.m_lblTolerance.TabIndex = 1;
            this.m_lblTolerance.Text = "Tolerance when detecting text bounds (points):";
            this.m_lblTolerance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_numTolerance
            // 
            this.m_numTolerance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top)));
            this.m_numTolerance.Location = new System.Drawing.Point(261, 35);
            this.m_numTolerance.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.m_numTolerance.Name = "m_numTolerance";
            this.m_numTolerance.Size = new System.Drawing.Size(64, 20);
            this.m_numTolerance.TabIndex = 2;
            // 
            // XlsOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(429, 128);
            this.Controls.Add(this.m_lblTolerance);
            this.Controls.Add(this.m_numTolerance);
            this.Controls.Add(this.m_chkPictureLayer);
            this.Controls.Add(this.m_chkOpenXmlDocument);
            this.Name = "XlsOptionsForm";
            this.Text = "Save as XLS";
            this.Controls.SetChildIndex(this.m_btnOutputRange, 0);
            this.Controls.SetChildIndex(this.m_btnOk, 0);
            this.Controls.SetChildIndex(this.m_btnCancel, 0);
            this.Controls.SetChildIndex(this.m_btnDocumentInfo, 0);
            this.Controls.SetChildIndex(this.m_chkPreview, 0);
            this.Controls.SetChildIndex(this.m_chkOpenXmlDocument, 0);
            this.Controls.SetChildIndex(this.m_chkPictureLayer, 0);
            this.Controls.SetChildIndex(this.m_numTolerance, 0);
            this.Controls.SetChildIndex(this.m_lblTolerance, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_numTolerance)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
    }
}
