namespace C1.Win.C1Themes.Design
{
	partial class QuestionForm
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.m_chkDisableQuestion = new System.Windows.Forms.CheckBox();
			this.m_btnYes = new System.Windows.Forms.Button();
			this.m_lblQuestionText = new System.Windows.Forms.Label();
			this.m_btnNo = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_chkDisableQuestion
			// 
			this.m_chkDisableQuestion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_chkDisableQuestion.AutoSize = true;
			this.m_chkDisableQuestion.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkDisableQuestion.Location = new System.Drawing.Point(12, 131);
			this.m_chkDisableQuestion.Name = "m_chkDisableQuestion";
			this.m_chkDisableQuestion.Size = new System.Drawing.Size(185, 18);
			this.m_chkDisableQuestion.TabIndex = 1;
			this.m_chkDisableQuestion.Text = "Do not show this message again";
			// 
			// m_btnYes
			// 
			this.m_btnYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.m_btnYes.Location = new System.Drawing.Point(222, 128);
			this.m_btnYes.Name = "m_btnYes";
			this.m_btnYes.Size = new System.Drawing.Size(75, 23);
			this.m_btnYes.TabIndex = 2;
			this.m_btnYes.Text = "Yes";
			// 
			// m_lblQuestionText
			// 
			this.m_lblQuestionText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_lblQuestionText.Location = new System.Drawing.Point(13, 13);
			this.m_lblQuestionText.Name = "m_lblQuestionText";
			this.m_lblQuestionText.Size = new System.Drawing.Size(365, 100);
			this.m_lblQuestionText.TabIndex = 0;
			this.m_lblQuestionText.Text = "m_lblQuestionText";
			// 
			// m_btnNo
			// 
			this.m_btnNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.m_btnNo.Location = new System.Drawing.Point(303, 128);
			this.m_btnNo.Name = "m_btnNo";
			this.m_btnNo.Size = new System.Drawing.Size(75, 23);
			this.m_btnNo.TabIndex = 3;
			this.m_btnNo.Text = "No";
			// 
			// QuestionForm
			// 
			this.AcceptButton = this.m_btnYes;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnNo;
			this.ClientSize = new System.Drawing.Size(390, 163);
			this.Controls.Add(this.m_btnNo);
			this.Controls.Add(this.m_lblQuestionText);
			this.Controls.Add(this.m_btnYes);
			this.Controls.Add(this.m_chkDisableQuestion);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QuestionForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "C1Themes: Confirmation";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		protected System.Windows.Forms.CheckBox m_chkDisableQuestion;
		protected System.Windows.Forms.Button m_btnYes;
		protected System.Windows.Forms.Label m_lblQuestionText;
		protected System.Windows.Forms.Button m_btnNo;
	}
}
