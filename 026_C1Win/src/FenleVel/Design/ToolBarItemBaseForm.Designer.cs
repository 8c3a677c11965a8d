using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design
{
  internal partial class ToolBarItemBaseForm
    {

		/// <summary>
		///  Required designer field.
		/// </summary>
        private IContainer components = null;

        protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
                components.Dispose();
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary>
		///  Required method for Designer support.  Modifying
		///  the following method may confuse the Designer.
		///  Use the Coding Assistant to modify this method.
		/// </summary>
        private void InitializeComponent()
        {
            this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
            this.m_pnlCaption.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
            this.SuspendLayout();
            // 
            // _lblResetToDefault
            // 
            this.m_pnlContent.Controls.Add(this.m_lblResetToDefault);
            // 
            // m_pnlContent
            // 
            this.m_pnlContent.Size = new System.Drawing.Size(279, 435);
            // 
            // m_lblResetToDefault
            // 
            this.m_lblResetToDefault.AutoSize = true;
            this.m_lblResetToDefault.Location = new System.Drawing.Point(12, 413);
            this.m_lblResetToDefault.Name = "m_lblResetToDefault";
            this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
            this.m_lblResetToDefault.TabIndex = 2;
            this.m_lblResetToDefault.TabStop = true;
            this.m_lblResetToDefault.Text = "Reset properties to default";
            this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
            // 
            // ToolBarItemBaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(279, 458);
            this.Name = "ToolBarItemBaseForm";
            this.m_pnlCaption.ResumeLayout(false);
            this.m_pnlCaption.PerformLayout();
            this.m_pnlContent.ResumeLayout(false);
            this.m_pnlContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion
        protected LinkLabel m_lblResetToDefault;
    }
}
