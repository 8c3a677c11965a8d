namespace C1.FenleVel.Export
{
    partial class ExportOptionsFormBase
    {
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.Button m_btnOk;
        protected System.Windows.Forms.Button m_btnCancel;
        protected System.Windows.Forms.Button m_btnDocumentInfo;
        protected System.Windows.Forms.CheckBox m_chkPreview;
        protected System.Windows.Forms.Button m_btnOutputRange;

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
            m_btnOk = new System.Windows.Forms.Button();
            m_btnCancel = new System.Windows.Forms.Button();
            m_btnDocumentInfo = new System.Windows.Forms.Button();
            m_chkPreview = new System.Windows.Forms.CheckBox();
            m_btnOutputRange = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_btnOk
            // 
            m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            m_btnOk.Location = new System.Drawing.Point(124, 238);
            m_btnOk.Name = "m_btnOk";
            m_btnOk.Size = new System.Drawing.Size(75, 23);
            m_btnOk.TabIndex = 0;
            m_btnOk.Text = "&OK";
            // 
            // m_btnCancel
            // 
            m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            m_btnCancel.Location = new System.Drawing.Point(205, 238);
            m_btnCancel.Name = "m_btnCancel";
            m_btnCancel.Size = new System.Drawing.Size(75, 23);
            m_btnCancel.TabIndex = 1;
            m_btnCancel.Text = "&Cancel";
            // 
            // m_btnDocumentInfo
            // 
            m_btnDocumentInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            m_btnDocumentInfo.Location = new System.Drawing.Point(12, 238);
            m_btnDocumentInfo.Name = "m_btnDocumentInfo";
            m_btnDocumentInfo.Size = new System.Drawing.Size(96, 23);
            m_btnDocumentInfo.TabIndex = 2;
            m_btnDocumentInfo.Text = "Document info...";
            m_btnDocumentInfo.Click += new System.EventHandler(this.m_btnDocumentInfo_Click);
            // 
            // m_chkPreview
            // 
            m_chkPreview.AutoSize = true;
            m_chkPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
            m_chkPreview.Location = new System.Drawing.Point(12, 215);
            m_chkPreview.Name = "m_chkPreview";
            m_chkPreview.Size = new System.Drawing.Size(70, 18);
            m_chkPreview.TabIndex = 3;
            m_chkPreview.Text = "Preview";
            // 
            // m_btnOutputRange
            // 
            m_btnOutputRange.FlatStyle = System.Windows.Forms.FlatStyle.System;
            m_btnOutputRange.Location = new System.Drawing.Point(12, 12);
            m_btnOutputRange.Name = "m_btnOutputRange";
            m_btnOutputRange.Size = new System.Drawing.Size(96, 23);
            m_btnOutputRange.TabIndex = 4;
            m_btnOutputRange.Text = "Output range...";
            m_btnOutputRange.Click += new System.EventHandler(this.m_btnOutputRange_Click);
            // 
            // ExportOptionsFormBase
            // 
            this.AcceptButton = m_btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = m_btnCancel;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Controls.Add(m_btnOutputRange);
            this.Controls.Add(m_chkPreview);
            this.Controls.Add(m_btnDocumentInfo);
            this.Controls.Add(m_btnCancel);
            this.Controls.Add(m_btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportOptionsFormBase";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ExportOptionsFormBase";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
