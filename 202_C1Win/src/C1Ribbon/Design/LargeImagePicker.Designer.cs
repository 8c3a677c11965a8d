namespace C1.Win.C1Ribbon.Design
{
    partial class LargeImagePicker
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
            this.importImageButton = new System.Windows.Forms.Button();
            this.presetImageCombo = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // importImageButton
            // 
            this.importImageButton.AutoSize = true;
            this.importImageButton.BackColor = System.Drawing.SystemColors.Control;
            this.importImageButton.Location = new System.Drawing.Point(183, 5);
            this.importImageButton.Name = "importImageButton";
            this.importImageButton.Size = new System.Drawing.Size(61, 23);
            this.importImageButton.TabIndex = 13;
            this.importImageButton.UseVisualStyleBackColor = true;
            this.importImageButton.Click += new System.EventHandler(this.importImageButton_Click);
            // 
            // presetImageCombo
            // 
            this.presetImageCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.presetImageCombo.DropDownHeight = 266;
            this.presetImageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.presetImageCombo.ItemHeight = 22;
            this.presetImageCombo.Location = new System.Drawing.Point(5, 5);
            this.presetImageCombo.Name = "presetImageCombo";
            this.presetImageCombo.Size = new System.Drawing.Size(172, 28);
            this.presetImageCombo.TabIndex = 12;
            this.presetImageCombo.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.presetImageCombo_DrawItem);
            // 
            // LargeImagePicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.importImageButton);
            this.Controls.Add(this.presetImageCombo);
            this.Name = "LargeImagePicker";
            this.Size = new System.Drawing.Size(250, 37);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button importImageButton;
        private System.Windows.Forms.ComboBox presetImageCombo;
    }
}
