namespace C1.Win.FlexPivot
{
    partial class C1FlexPivotFieldTreePanel
    {
        private System.ComponentModel.IContainer components;
        private C1FlexPivotFieldTreeView _treeView;
        private System.Windows.Forms.Label _lblTitle;
        private System.Windows.Forms.Panel _panel;
        private System.Windows.Forms.PictureBox _img;

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this._lblTitle = new System.Windows.Forms.Label();
            this._panel = new System.Windows.Forms.Panel();
            this._img = new System.Windows.Forms.PictureBox();
            this._treeView = new C1FlexPivotFieldTreeView();
            this._panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._img)).BeginInit();
            this.SuspendLayout();
            // 
            // _lblTitle
            // 
            this._lblTitle.AutoSize = true;
            this._lblTitle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._lblTitle.Location = new System.Drawing.Point(36, 0);
            this._lblTitle.Name = "_lblTitle";
            this._lblTitle.Size = new System.Drawing.Size(35, 17);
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
            this._panel.Name = "_panel";
            this._panel.Size = new System.Drawing.Size(193, 19);
            this._panel.TabIndex = 2;
            // 
            // _img
            // 
            this._img.Location = new System.Drawing.Point(0, 0);
            this._img.MinimumSize = new System.Drawing.Size(0, 15);
            this._img.Name = "_img";
            this._img.Size = new System.Drawing.Size(16, 16);
            this._img.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._img.TabIndex = 2;
            this._img.TabStop = false;
            // 
            // _treeView
            // 
            this._treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._treeView.ItemHeight = 17;
            this._treeView.Location = new System.Drawing.Point(0, 19);
            this._treeView.Margin = new System.Windows.Forms.Padding(4);
            this._treeView.Name = "_treeView";
            this._treeView.Size = new System.Drawing.Size(193, 171);
            this._treeView.TabIndex = 0;
            // 
            // C1FlexPivotFieldTreePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._treeView);
            this.Controls.Add(this._panel);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "C1FlexPivotFieldListPanel";
            this.Size = new System.Drawing.Size(193, 190);
            this._panel.ResumeLayout(false);
            this._panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._img)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
