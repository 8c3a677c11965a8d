namespace C1.FenleVel.Export
{
  partial class ImagesOptionsForm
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
      this.SuspendLayout();
      // 
      // m_btnOk
      // 
      this.m_btnOk.Location = new System.Drawing.Point(240, 16);
      // 
      // m_btnCancel
      // 
      this.m_btnCancel.Location = new System.Drawing.Point(240, 48);
      // 
      // m_btnDocumentInfo
      // 
      this.m_btnDocumentInfo.Location = new System.Drawing.Point(114, 48);
      this.m_btnDocumentInfo.Visible = false;
      // 
      // m_chkPreview
      // 
      this.m_chkPreview.Location = new System.Drawing.Point(12, 19);
      // 
      // m_btnOutputRange
      // 
      this.m_btnOutputRange.Location = new System.Drawing.Point(12, 48);
      // 
      // ImagesOptionsForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(330, 79);
      this.Name = "ImagesOptionsForm";
      this.Text = "Save as";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
