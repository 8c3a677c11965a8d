namespace C1.FenleVel.Forms
{
    partial class OutputRangeForm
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
            this.m_rbtnAll = new System.Windows.Forms.RadioButton();
            this.m_rbtnPageRange = new System.Windows.Forms.RadioButton();
            this.m_rbtnPageList = new System.Windows.Forms.RadioButton();
            this.m_lblFrom = new System.Windows.Forms.Label();
            this.m_numFromPageNumber = new System.Windows.Forms.NumericUpDown();
            this.m_lblTo = new System.Windows.Forms.Label();
            this.m_numToPageNumber = new System.Windows.Forms.NumericUpDown();
            this.m_txtPageList = new System.Windows.Forms.TextBox();
            this.m_chkInverted = new System.Windows.Forms.CheckBox();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_numFromPageNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numToPageNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // m_rbtnAll
            // 
            this.m_rbtnAll.AutoSize = true;
            this.m_rbtnAll.Checked = true;
            this.m_rbtnAll.Location = new System.Drawing.Point(12, 12);
            this.m_rbtnAll.Name = "m_rbtnAll";
            this.m_rbtnAll.Size = new System.Drawing.Size(36, 17);
            this.m_rbtnAll.TabIndex = 0;
            this.m_rbtnAll.TabStop = true;
            this.m_rbtnAll.Text = "All";
            // 
            // m_rbtnPageRange
            // 
            this.m_rbtnPageRange.AutoSize = true;
            this.m_rbtnPageRange.Location = new System.Drawing.Point(12, 39);
            this.m_rbtnPageRange.Name = "m_rbtnPageRange";
            this.m_rbtnPageRange.Size = new System.Drawing.Size(55, 17);
            this.m_rbtnPageRange.TabIndex = 1;
            this.m_rbtnPageRange.Text = "Pages";
            // 
            // m_rbtnPageList
            // 
            this.m_rbtnPageList.AutoSize = true;
            this.m_rbtnPageList.Location = new System.Drawing.Point(12, 66);
            this.m_rbtnPageList.Name = "m_rbtnPageList";
            this.m_rbtnPageList.Size = new System.Drawing.Size(70, 17);
            this.m_rbtnPageList.TabIndex = 2;
            this.m_rbtnPageList.Text = "Pages list";
            // 
            // m_lblFrom
            // 
            this.m_lblFrom.AutoSize = true;
            this.m_lblFrom.Location = new System.Drawing.Point(90, 41);
            this.m_lblFrom.Name = "m_lblFrom";
            this.m_lblFrom.Size = new System.Drawing.Size(27, 13);
            this.m_lblFrom.TabIndex = 3;
            this.m_lblFrom.Text = "from";
            // 
            // m_numFromPageNumber
            // 
            this.m_numFromPageNumber.Location = new System.Drawing.Point(120, 37);
            this.m_numFromPageNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.m_numFromPageNumber.Name = "m_numFromPageNumber";
            this.m_numFromPageNumber.Size = new System.Drawing.Size(68, 20);
            this.m_numFromPageNumber.TabIndex = 4;
            this.m_numFromPageNumber.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.m_numFromPageNumber.ValueChanged += new System.EventHandler(this.m_numFromPageNumber_ValueChanged);
            // 
            // m_lblTo
            // 
            this.m_lblTo.AutoSize = true;
            this.m_lblTo.Location = new System.Drawing.Point(194, 41);
            this.m_lblTo.Name = "m_lblTo";
            this.m_lblTo.Size = new System.Drawing.Size(16, 13);
            this.m_lblTo.TabIndex = 5;
            this.m_lblTo.Text = "to";
            // 
            // m_numToPageNumber
            // 
            this.m_numToPageNumber.Location = new System.Drawing.Point(212, 37);
            this.m_numToPageNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.m_numToPageNumber.Name = "m_numToPageNumber";
            this.m_numToPageNumber.Size = new System.Drawing.Size(68, 20);
            this.m_numToPageNumber.TabIndex = 6;
            this.m_numToPageNumber.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.m_numToPageNumber.ValueChanged += new System.EventHandler(this.m_numFromPageNumber_ValueChanged);
            // 
            // m_txtPageList
            // 
            this.m_txtPageList.Location = new System.Drawing.Point(91, 64);
            this.m_txtPageList.Name = "m_txtPageList";
            this.m_txtPageList.Size = new System.Drawing.Size(189, 20);
            this.m_txtPageList.TabIndex = 7;
            this.m_txtPageList.TextChanged += new System.EventHandler(this.m_txtPagesList_TextChanged);
            // 
            // m_chkInverted
            // 
            this.m_chkInverted.AutoSize = true;
            this.m_chkInverted.Location = new System.Drawing.Point(12, 110);
            this.m_chkInverted.Name = "m_chkInverted";
            this.m_chkInverted.Size = new System.Drawing.Size(92, 17);
            this.m_chkInverted.TabIndex = 8;
            this.m_chkInverted.Text = "Inverted order";
            // 
            // m_btnOk
            // 
            this.m_btnOk.Location = new System.Drawing.Point(124, 138);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(75, 23);
            this.m_btnOk.TabIndex = 9;
            this.m_btnOk.Text = "&OK";
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(205, 138);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 10;
            this.m_btnCancel.Text = "&Cancel";
            // 
            // OutputRangeForm
            // 
            this.AcceptButton = this.m_btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(292, 172);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_chkInverted);
            this.Controls.Add(this.m_txtPageList);
            this.Controls.Add(this.m_numToPageNumber);
            this.Controls.Add(this.m_lblTo);
            this.Controls.Add(this.m_numFromPageNumber);
            this.Controls.Add(this.m_lblFrom);
            this.Controls.Add(this.m_rbtnPageList);
            this.Controls.Add(this.m_rbtnPageRange);
            this.Controls.Add(this.m_rbtnAll);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OutputRangeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Pages";
            ((System.ComponentModel.ISupportInitialize)(this.m_numFromPageNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numToPageNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected System.Windows.Forms.RadioButton m_rbtnAll;
        protected System.Windows.Forms.RadioButton m_rbtnPageRange;
        protected System.Windows.Forms.RadioButton m_rbtnPageList;
        protected System.Windows.Forms.Label m_lblFrom;
        protected System.Windows.Forms.NumericUpDown m_numFromPageNumber;
        protected System.Windows.Forms.Label m_lblTo;
        protected System.Windows.Forms.NumericUpDown m_numToPageNumber;
        protected System.Windows.Forms.TextBox m_txtPageList;
        protected System.Windows.Forms.CheckBox m_chkInverted;
        protected System.Windows.Forms.Button m_btnOk;
        protected System.Windows.Forms.Button m_btnCancel;
    }
}
