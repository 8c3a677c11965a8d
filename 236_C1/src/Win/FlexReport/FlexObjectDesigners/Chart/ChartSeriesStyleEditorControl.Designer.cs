namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    partial class ChartSeriesStyleEditorControl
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
            this.btnLine = new C1.Win.FlexReport.FlexObjectDesigners.LineEditButton();
            this.btnFill = new C1.Win.FlexReport.FlexObjectDesigners.FillPickerButton();
            this.btnSymbol = new C1.Win.FlexReport.FlexObjectDesigners.SymbolEditButton();
            this.chkSmoothed = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnLine
            // 
            this.btnLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.btnLine.Location = new System.Drawing.Point(10, 38);
            this.btnLine.Name = "btnLine";
            this.btnLine.Size = new System.Drawing.Size(380, 40);
            this.btnLine.TabIndex = 1;
            this.btnLine.Text = "Line";
            this.btnLine.UseVisualStyleBackColor = true;
            // 
            // btnFill
            // 
            this.btnFill.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.btnFill.FillStyle = null;
            this.btnFill.Location = new System.Drawing.Point(10, 84);
            this.btnFill.Name = "btnFill";
            this.btnFill.Size = new System.Drawing.Size(380, 40);
            this.btnFill.TabIndex = 2;
            this.btnFill.Text = "Fill";
            this.btnFill.UseVisualStyleBackColor = true;
            // 
            // btnSymbol
            // 
            this.btnSymbol.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.btnSymbol.Location = new System.Drawing.Point(10, 130);
            this.btnSymbol.Name = "btnSymbol";
            this.btnSymbol.Size = new System.Drawing.Size(380, 40);
            this.btnSymbol.TabIndex = 3;
            this.btnSymbol.Text = "No symbol";
            this.btnSymbol.UseVisualStyleBackColor = true;
            // 
            // chkSmoothed
            // 
            this.chkSmoothed.AutoSize = true;
            this.chkSmoothed.Location = new System.Drawing.Point(10, 11);
            this.chkSmoothed.Name = "chkSmoothed";
            this.chkSmoothed.Size = new System.Drawing.Size(72, 16);
            this.chkSmoothed.TabIndex = 0;
            this.chkSmoothed.Text = "Smoothed";
            this.chkSmoothed.UseVisualStyleBackColor = true;
            // 
            // ChartSeriesStyleEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkSmoothed);
            this.Controls.Add(this.btnSymbol);
            this.Controls.Add(this.btnFill);
            this.Controls.Add(this.btnLine);
            this.Name = "ChartSeriesStyleEditorControl";
            this.Size = new System.Drawing.Size(400, 176);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FillPickerButton btnFill;
        private LineEditButton btnLine;
        private SymbolEditButton btnSymbol;
        private System.Windows.Forms.CheckBox chkSmoothed;
    }
}
