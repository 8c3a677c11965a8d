namespace C1.FenleVel.Forms
{
    partial class ProgressForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_lblAction = new System.Windows.Forms.Label();
            this.m_tbAction = new System.Windows.Forms.TextBox();
            this.m_progressBar = new System.Windows.Forms.ProgressBar();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lblAction
            // 
            this.m_lblAction.AutoSize = true;
            this.m_lblAction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lblAction.Location = new System.Drawing.Point(9, 6);
            this.m_lblAction.Name = "m_lblAction";
            this.m_lblAction.Size = new System.Drawing.Size(40, 19);
            this.m_lblAction.TabIndex = 0;
            this.m_lblAction.Text = "Action:";
            this.m_lblAction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_tbAction
            // 
            this.m_tbAction.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_tbAction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tbAction.Location = new System.Drawing.Point(55, 9);
            this.m_tbAction.Name = "m_tbAction";
            this.m_tbAction.ReadOnly = true;
            this.m_tbAction.Size = new System.Drawing.Size(246, 13);
            this.m_tbAction.TabIndex = 1;
            this.m_tbAction.Text = "Export";
            // 
            // m_progressBar
            // 
            this.m_progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.m_progressBar, 2);
            this.m_progressBar.Location = new System.Drawing.Point(9, 28);
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Size = new System.Drawing.Size(292, 15);
            this.m_progressBar.TabIndex = 2;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.AutoSize = true;
            this.m_btnCancel.Location = new System.Drawing.Point(243, 60);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(58, 23);
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.m_lblAction, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_progressBar, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_tbAction, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_btnCancel, 1, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(6, 6);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(6);
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(310, 92);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(322, 104);
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressForm";
            this.Padding = new System.Windows.Forms.Padding(6);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Progress";
            this.Shown += new System.EventHandler(this.ProgressForm_Shown);
            this.Load += new System.EventHandler(this.ProgressForm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected System.Windows.Forms.Label m_lblAction;
        protected System.Windows.Forms.TextBox m_tbAction;
        protected System.Windows.Forms.ProgressBar m_progressBar;
        protected System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
