namespace C1.Win.C1Themes.Design
{
	partial class ThemePropertyEditorControl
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.tlbThemes = new ThemeListBox();
			this.SuspendLayout();
			// 
			// tlbThemes
			// 
			this.tlbThemes.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tlbThemes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlbThemes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.tlbThemes.FormattingEnabled = true;
			this.tlbThemes.IntegralHeight = false;
			this.tlbThemes.Location = new System.Drawing.Point(0, 0);
			this.tlbThemes.Name = "tlbThemes";
			this.tlbThemes.Size = new System.Drawing.Size(208, 244);
			this.tlbThemes.TabIndex = 0;
			this.tlbThemes.Click += new System.EventHandler(this.tlbThemes_Click);
			// 
			// ThemePropertyEditorControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tlbThemes);
			this.Name = "ThemePropertyEditorControl";
			this.Size = new System.Drawing.Size(208, 244);
			this.ResumeLayout(false);
		}

		#endregion

		private ThemeListBox tlbThemes;
	}
}
