using System.Windows.Forms;

namespace C1.FenleVel.Export
{
  partial class HtmlOptionsForm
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
      this.m_txtImageFolder = new System.Windows.Forms.TextBox();
      this.m_lblImagesFolder = new System.Windows.Forms.Label();
      this.m_txtScaling = new System.Windows.Forms.NumericUpDown();
      this.m_lblScaling = new System.Windows.Forms.Label();
      this.m_chkPagePerFile = new System.Windows.Forms.CheckBox();
      this.m_chkGeneratePageSeparators = new System.Windows.Forms.CheckBox();
      this.m_grpLinksLocation = new System.Windows.Forms.GroupBox();
      this.m_rbtnLinksLocationBottomFrame = new System.Windows.Forms.RadioButton();
      this.m_rbtnLinksLocationTopFrame = new System.Windows.Forms.RadioButton();
      this.m_rbtnLinksLocationRightFrame = new System.Windows.Forms.RadioButton();
      this.m_rbtnLinksLocationLeftFrame = new System.Windows.Forms.RadioButton();
      this.m_rbtnLinksLocationTopPage = new System.Windows.Forms.RadioButton();
      this.m_rbtnLinksLocationNone = new System.Windows.Forms.RadioButton();
      this.m_grpLinks = new System.Windows.Forms.GroupBox();
      this.m_rbtnLinksPageLinks = new System.Windows.Forms.RadioButton();
      this.m_rbtnLinksOutline = new System.Windows.Forms.RadioButton();
      this.m_rbtnLinksNone = new System.Windows.Forms.RadioButton();
      ((System.ComponentModel.ISupportInitialize)(this.m_txtScaling)).BeginInit();
      this.m_grpLinksLocation.SuspendLayout();
      this.m_grpLinks.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_btnOk
      // 
      this.m_btnOk.Location = new System.Drawing.Point(248, 317);
      this.m_btnOk.TabIndex = 15;
      // 
      // m_btnCancel
      // 
      this.m_btnCancel.Location = new System.Drawing.Point(329, 317);
      this.m_btnCancel.TabIndex = 16;
      // 
      // m_btnDocumentInfo
      // 
      this.m_btnDocumentInfo.Location = new System.Drawing.Point(114, 317);
      this.m_btnDocumentInfo.TabIndex = 14;
      this.m_btnDocumentInfo.Visible = false;
      // 
      // m_chkPreview
      // 
      this.m_chkPreview.Location = new System.Drawing.Point(12, 293);
      this.m_chkPreview.TabIndex = 12;
      // 
      // m_btnOutputRange
      // 
      this.m_btnOutputRange.Location = new System.Drawing.Point(12, 317);
      this.m_btnOutputRange.TabIndex = 13;
      // 
      // m_txtImageFolder
      // 
      this.m_txtImageFolder.Location = new System.Drawing.Point(124, 59);
      this.m_txtImageFolder.Name = "m_txtImageFolder";
      this.m_txtImageFolder.Size = new System.Drawing.Size(280, 20);
      this.m_txtImageFolder.TabIndex = 3;
      // 
      // m_lblImagesFolder
      // 
      this.m_lblImagesFolder.AutoSize = true;
      this.m_lblImagesFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_lblImagesFolder.Location = new System.Drawing.Point(12, 62);
      this.m_lblImagesFolder.Name = "m_lblImagesFolder";
      this.m_lblImagesFolder.Size = new System.Drawing.Size(102, 13);
      this.m_lblImagesFolder.TabIndex = 2;
      this.m_lblImagesFolder.Text = "Images folder name:";
      // 
      // m_txtScaling
      // 
      this.m_txtScaling.Location = new System.Drawing.Point(124, 85);
      this.m_txtScaling.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
      this.m_txtScaling.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.m_txtScaling.Name = "m_txtScaling";
      this.m_txtScaling.Size = new System.Drawing.Size(72, 20);
      this.m_txtScaling.TabIndex = 5;
      this.m_txtScaling.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
      // 
      // m_lblScaling
      // 
      this.m_lblScaling.AutoSize = true;
      this.m_lblScaling.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_lblScaling.Location = new System.Drawing.Point(52, 87);
      this.m_lblScaling.Name = "m_lblScaling";
      this.m_lblScaling.Size = new System.Drawing.Size(62, 13);
      this.m_lblScaling.TabIndex = 4;
      this.m_lblScaling.Text = "Scaling (%):";
      // 
      // m_chkPagePerFile
      // 
      this.m_chkPagePerFile.AutoSize = true;
      this.m_chkPagePerFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_chkPagePerFile.Location = new System.Drawing.Point(12, 121);
      this.m_chkPagePerFile.Name = "m_chkPagePerFile";
      this.m_chkPagePerFile.Size = new System.Drawing.Size(158, 18);
      this.m_chkPagePerFile.TabIndex = 6;
      this.m_chkPagePerFile.Text = "Generate one file per page";
      this.m_chkPagePerFile.UseVisualStyleBackColor = true;
      this.m_chkPagePerFile.CheckedChanged += new System.EventHandler(this.m_chkPagePerFile_CheckedChanged);
      // 
      // m_chkGeneratePageSeparators
      // 
      this.m_chkGeneratePageSeparators.AutoSize = true;
      this.m_chkGeneratePageSeparators.Enabled = false;
      this.m_chkGeneratePageSeparators.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_chkGeneratePageSeparators.Location = new System.Drawing.Point(12, 144);
      this.m_chkGeneratePageSeparators.Name = "m_chkGeneratePageSeparators";
      this.m_chkGeneratePageSeparators.Size = new System.Drawing.Size(217, 18);
      this.m_chkGeneratePageSeparators.TabIndex = 7;
      this.m_chkGeneratePageSeparators.Text = "Generate delimiter lines between pages";
      this.m_chkGeneratePageSeparators.UseVisualStyleBackColor = true;
      // 
      // m_grpLinksLocation
      // 
      this.m_grpLinksLocation.Controls.Add(this.m_rbtnLinksLocationBottomFrame);
      this.m_grpLinksLocation.Controls.Add(this.m_rbtnLinksLocationTopFrame);
      this.m_grpLinksLocation.Controls.Add(this.m_rbtnLinksLocationRightFrame);
      this.m_grpLinksLocation.Controls.Add(this.m_rbtnLinksLocationLeftFrame);
      this.m_grpLinksLocation.Controls.Add(this.m_rbtnLinksLocationTopPage);
      this.m_grpLinksLocation.Controls.Add(this.m_rbtnLinksLocationNone);
      this.m_grpLinksLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_grpLinksLocation.Location = new System.Drawing.Point(206, 181);
      this.m_grpLinksLocation.Name = "m_grpLinksLocation";
      this.m_grpLinksLocation.Size = new System.Drawing.Size(198, 96);
      this.m_grpLinksLocation.TabIndex = 9;
      this.m_grpLinksLocation.TabStop = false;
      this.m_grpLinksLocation.Text = " Links location ";
      // 
      // m_rbtnLinksLocationBottomFrame
      // 
      this.m_rbtnLinksLocationBottomFrame.AutoSize = true;
      this.m_rbtnLinksLocationBottomFrame.Enabled = false;
      this.m_rbtnLinksLocationBottomFrame.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_rbtnLinksLocationBottomFrame.Location = new System.Drawing.Point(102, 67);
      this.m_rbtnLinksLocationBottomFrame.Name = "m_rbtnLinksLocationBottomFrame";
      this.m_rbtnLinksLocationBottomFrame.Size = new System.Drawing.Size(93, 18);
      this.m_rbtnLinksLocationBottomFrame.TabIndex = 5;
      this.m_rbtnLinksLocationBottomFrame.Text = "Bottom frame";
      this.m_rbtnLinksLocationBottomFrame.UseVisualStyleBackColor = true;
      // 
      // m_rbtnLinksLocationTopFrame
      // 
      this.m_rbtnLinksLocationTopFrame.AutoSize = true;
      this.m_rbtnLinksLocationTopFrame.Enabled = false;
      this.m_rbtnLinksLocationTopFrame.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_rbtnLinksLocationTopFrame.Location = new System.Drawing.Point(102, 43);
      this.m_rbtnLinksLocationTopFrame.Name = "m_rbtnLinksLocationTopFrame";
      this.m_rbtnLinksLocationTopFrame.Size = new System.Drawing.Size(79, 18);
      this.m_rbtnLinksLocationTopFrame.TabIndex = 4;
      this.m_rbtnLinksLocationTopFrame.Text = "Top frame";
      this.m_rbtnLinksLocationTopFrame.UseVisualStyleBackColor = true;
      // 
      // m_rbtnLinksLocationRightFrame
      // 
      this.m_rbtnLinksLocationRightFrame.AutoSize = true;
      this.m_rbtnLinksLocationRightFrame.Enabled = false;
      this.m_rbtnLinksLocationRightFrame.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_rbtnLinksLocationRightFrame.Location = new System.Drawing.Point(102, 19);
      this.m_rbtnLinksLocationRightFrame.Name = "m_rbtnLinksLocationRightFrame";
      this.m_rbtnLinksLocationRightFrame.Size = new System.Drawing.Size(85, 18);
      this.m_rbtnLinksLocationRightFrame.TabIndex = 3;
      this.m_rbtnLinksLocationRightFrame.Text = "Right frame";
      this.m_rbtnLinksLocationRightFrame.UseVisualStyleBackColor = true;
      // 
      // m_rbtnLinksLocationLeftFrame
      // 
      this.m_rbtnLinksLocationLeftFrame.AutoSize = true;
      this.m_rbtnLinksLocationLeftFrame.Enabled = false;
      this.m_rbtnLinksLocationLeftFrame.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_rbtnLinksLocationLeftFrame.Location = new System.Drawing.Point(6, 67);
      this.m_rbtnLinksLocationLeftFrame.Name = "m_rbtnLinksLocationLeftFrame";
      this.m_rbtnLinksLocationLeftFrame.Size = new System.Drawing.Size(78, 18);
      this.m_rbtnLinksLocationLeftFrame.TabIndex = 2;
      this.m_rbtnLinksLocationLeftFrame.Text = "Left frame";
      this.m_rbtnLinksLocationLeftFrame.UseVisualStyleBackColor = true;
      // 
      // m_rbtnLinksLocationTopPage
      // 
      this.m_rbtnLinksLocationTopPage.AutoSize = true;
      this.m_rbtnLinksLocationTopPage.Enabled = false;
      this.m_rbtnLinksLocationTopPage.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_rbtnLinksLocationTopPage.Location = new System.Drawing.Point(6, 43);
      this.m_rbtnLinksLocationTopPage.Name = "m_rbtnLinksLocationTopPage";
      this.m_rbtnLinksLocationTopPage.Size = new System.Drawing.Size(89, 18);
      this.m_rbtnLinksLocationTopPage.TabIndex = 1;
      this.m_rbtnLinksLocationTopPage.Text = "Top of page";
      this.m_rbtnLinksLocationTopPage.UseVisualStyleBackColor = true;
      // 
      // m_rbtnLinksLocationNone
      // 
      this.m_rbtnLinksLocationNone.AutoSize = true;
      this.m_rbtnLinksLocationNone.Checked = true;
      this.m_rbtnLinksLocationNone.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_rbtnLinksLocationNone.Location = new System.Drawing.Point(6, 19);
      this.m_rbtnLinksLocationNone.Name = "m_rbtnLinksLocationNone";
      this.m_rbtnLinksLocationNone.Size = new System.Drawing.Size(57, 18);
      this.m_rbtnLinksLocationNone.TabIndex = 0;
      this.m_rbtnLinksLocationNone.TabStop = true;
      this.m_rbtnLinksLocationNone.Text = "None";
      this.m_rbtnLinksLocationNone.UseVisualStyleBackColor = true;
      // 
      // m_grpLinks
      // 
      this.m_grpLinks.Controls.Add(this.m_rbtnLinksPageLinks);
      this.m_grpLinks.Controls.Add(this.m_rbtnLinksOutline);
      this.m_grpLinks.Controls.Add(this.m_rbtnLinksNone);
      this.m_grpLinks.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_grpLinks.Location = new System.Drawing.Point(12, 181);
      this.m_grpLinks.Name = "m_grpLinks";
      this.m_grpLinks.Size = new System.Drawing.Size(188, 96);
      this.m_grpLinks.TabIndex = 8;
      this.m_grpLinks.TabStop = false;
      this.m_grpLinks.Text = " Links ";
      // 
      // m_rbtnLinksPageLinks
      // 
      this.m_rbtnLinksPageLinks.AutoSize = true;
      this.m_rbtnLinksPageLinks.Enabled = false;
      this.m_rbtnLinksPageLinks.Location = new System.Drawing.Point(6, 66);
      this.m_rbtnLinksPageLinks.Name = "m_rbtnLinksPageLinks";
      this.m_rbtnLinksPageLinks.Size = new System.Drawing.Size(125, 17);
      this.m_rbtnLinksPageLinks.TabIndex = 2;
      this.m_rbtnLinksPageLinks.Text = "Export page numbers";
      this.m_rbtnLinksPageLinks.UseVisualStyleBackColor = true;
      this.m_rbtnLinksPageLinks.CheckedChanged += new System.EventHandler(this.m_rbtnLinksNone_CheckedChanged);
      // 
      // m_rbtnLinksOutline
      // 
      this.m_rbtnLinksOutline.AutoSize = true;
      this.m_rbtnLinksOutline.Location = new System.Drawing.Point(6, 43);
      this.m_rbtnLinksOutline.Name = "m_rbtnLinksOutline";
      this.m_rbtnLinksOutline.Size = new System.Drawing.Size(139, 17);
      this.m_rbtnLinksOutline.TabIndex = 1;
      this.m_rbtnLinksOutline.Text = "Export document outline";
      this.m_rbtnLinksOutline.UseVisualStyleBackColor = true;
      this.m_rbtnLinksOutline.CheckedChanged += new System.EventHandler(this.m_rbtnLinksNone_CheckedChanged);
      // 
      // m_rbtnLinksNone
      // 
      this.m_rbtnLinksNone.AutoSize = true;
      this.m_rbtnLinksNone.Checked = true;
      this.m_rbtnLinksNone.Location = new System.Drawing.Point(6, 20);
      this.m_rbtnLinksNone.Name = "m_rbtnLinksNone";
      this.m_rbtnLinksNone.Size = new System.Drawing.Size(51, 17);
      this.m_rbtnLinksNone.TabIndex = 0;
      this.m_rbtnLinksNone.TabStop = true;
      this.m_rbtnLinksNone.Text = "None";
      this.m_rbtnLinksNone.UseVisualStyleBackColor = true;
      this.m_rbtnLinksNone.CheckedChanged += new System.EventHandler(this.m_rbtnLinksNone_CheckedChanged);
      // 
      // HtmlOptionsForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(416, 352);
      this.Controls.Add(this.m_txtImageFolder);
      this.Controls.Add(this.m_lblImagesFolder);
      this.Controls.Add(this.m_txtScaling);
      this.Controls.Add(this.m_lblScaling);
      this.Controls.Add(this.m_grpLinks);
      this.Controls.Add(this.m_chkPagePerFile);
      this.Controls.Add(this.m_chkGeneratePageSeparators);
      this.Controls.Add(this.m_grpLinksLocation);
      this.Name = "HtmlOptionsForm";
      this.Text = "Save as HTML";
      this.Controls.SetChildIndex(this.m_chkOpenXmlDocument, 0);
      this.Controls.SetChildIndex(this.m_btnCancel, 0);
      this.Controls.SetChildIndex(this.m_btnOk, 0);
      this.Controls.SetChildIndex(this.m_chkPreview, 0);
      this.Controls.SetChildIndex(this.m_btnDocumentInfo, 0);
      this.Controls.SetChildIndex(this.m_btnOutputRange, 0);
      this.Controls.SetChildIndex(this.m_grpLinksLocation, 0);
      this.Controls.SetChildIndex(this.m_chkGeneratePageSeparators, 0);
      this.Controls.SetChildIndex(this.m_chkPagePerFile, 0);
      this.Controls.SetChildIndex(this.m_grpLinks, 0);
      this.Controls.SetChildIndex(this.m_lblScaling, 0);
      this.Controls.SetChildIndex(this.m_txtScaling, 0);
      this.Controls.SetChildIndex(this.m_lblImagesFolder, 0);
      this.Controls.SetChildIndex(this.m_txtImageFolder, 0);
      this.Controls.SetChildIndex(this.m_chkFixedPositioning, 0);
      this.Controls.SetChildIndex(this.m_chkPaginated, 0);
      ((System.ComponentModel.ISupportInitialize)(this.m_txtScaling)).EndInit();
      this.m_grpLinksLocation.ResumeLayout(false);
      this.m_grpLinksLocation.PerformLayout();
      this.m_grpLinks.ResumeLayout(false);
      this.m_grpLinks.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    protected TextBox m_txtImageFolder;
    protected Label m_lblImagesFolder;
    protected NumericUpDown m_txtScaling;
    protected Label m_lblScaling;
    protected CheckBox m_chkPagePerFile;
    protected CheckBox m_chkGeneratePageSeparators;
    protected GroupBox m_grpLinksLocation;
    protected RadioButton m_rbtnLinksLocationTopPage;
    protected RadioButton m_rbtnLinksLocationNone;
    protected RadioButton m_rbtnLinksLocationLeftFrame;
    protected RadioButton m_rbtnLinksLocationBottomFrame;
    protected RadioButton m_rbtnLinksLocationTopFrame;
    protected RadioButton m_rbtnLinksLocationRightFrame;
    protected GroupBox m_grpLinks;
    protected RadioButton m_rbtnLinksNone;
    protected RadioButton m_rbtnLinksPageLinks;
    protected RadioButton m_rbtnLinksOutline;
  }
}
