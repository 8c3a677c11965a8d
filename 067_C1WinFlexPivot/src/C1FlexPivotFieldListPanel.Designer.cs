namespace C1.Win.FlexPivot
{
    partial class C1FlexPivotFieldListPanel
    {
        private System.ComponentModel.IContainer components;
        private C1FlexPivotFieldListBox _listBox;
        private System.Windows.Forms.Label _lblTitle;
        private System.Windows.Forms.Panel _panel;
        private System.Windows.Forms.PictureBox _img;

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this._lblTitle = new System.Windows.Forms.Label();
            this._panel = new System.Windows.Forms.Panel();
            this._img = new System.Windows.Forms.PictureBox();
            this._listBox = new C1FlexPivotFieldListBox();
            this._panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._img)).BeginInit();
            this.SuspendLayout();
            // 
            // _lblTitle
            // 
            this._lblTitle.AutoSize = true;
            this._lblTitle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._lblTitle.Location = new System.Drawing.Point(27, 0);
            this._lblTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._lblTitle.Name = "_lblTitle";
            this._lblTitle.Size = new System.Drawing.Size(27, 13);
            this._lblTitle.TabIndex = 1;
            this._lblTitle.Text = "Title";
            this._lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _panel
            // 
            this._panel.AutoSize = true;
            this._panel.Controls.Add(this._img);
            this._panel.Controls.Add(this._lblTitle);
            this._panel.Dock = System.Windows.Forms.DockStyle.Top;
            this._panel.Location = new System.Drawing.Point(0, 0);
            this._panel.Margin = new System.Windows.Forms.Padding(2);
            this._panel.Name = "_panel";
            this._panel.Size = new System.Drawing.Size(145, 18);
            this._panel.TabIndex = 2;
            // 
            // _img
            // 
            this._img.Location = new System.Drawing.Point(0, 0);
            this._img.Margin = new System.Windows.Forms.Padding(2);
            this._img.MinimumSize = new System.Drawing.Size(0, 15);
            this._img.Name = "_img";
            this._img.Size = new System.Drawing.Size(16, 16);
            this._img.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._img.TabIndex = 2;
            this._img.TabStop = false;
            // 
            // _listBox
            // 
            this._listBox.BorderedItems = false;
            this._listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._listBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listBox.FormattingEnabled = true;
            this._listBox.HighlightSelectedItem = false;
            this._listBox.IntegralHeight = false;
            this._listBox.ItemHeight = 17;
            this._listBox.Location = new System.Drawing.Point(0, 18);
            this._listBox.Name = "_listBox";
            this._listBox.ShowSubtotals = false;
            this._listBox.Size = new System.Drawing.Size(145, 136);
            this._listBox.TabIndex = 0;
            // 
            // C1FlexPivotFieldListPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._listBox);
            this.Controls.Add(this._panel);
            this.Name = "C1FlexPivotFieldListPanel";
            this.Size = new System.Drawing.Size(145, 154);
            this._panel.ResumeLayout(false);
            this._panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._img)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
