namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    partial class DataSourceEditorControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbDataSourceNames = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cmbDataSourceNames
            // 
            this.cmbDataSourceNames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbDataSourceNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDataSourceNames.FormattingEnabled = true;
            this.cmbDataSourceNames.Location = new System.Drawing.Point(0, 0);
            this.cmbDataSourceNames.Name = "cmbDataSourceNames";
            this.cmbDataSourceNames.Size = new System.Drawing.Size(287, 20);
            this.cmbDataSourceNames.TabIndex = 0;
            // 
            // DataSourceEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbDataSourceNames);
            this.Name = "DataSourceEditorControl";
            this.Size = new System.Drawing.Size(287, 20);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbDataSourceNames;
    }
}
