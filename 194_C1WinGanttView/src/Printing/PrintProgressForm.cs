/*
 * Shows a small always-on-top dialog with a status line, a percentage bar and a Cancel button
 * while a document is processed, with its title, status and button text taken from localized
 * strings. Callers drive it through the properties: they set TxtPrinting and Progress as work
 * advances and poll CancelClicked, because a click only sets a flag and does not close the form or
 * raise an event.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing.Printing;

namespace C1.Win.GanttView.Printing
{
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public class PrintProgressForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblProgress;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ProgressBar progressBar;
		/// <summary>
		/// Set only by the Cancel button and never reset, so once true it stays true for the life
		/// of the form.
		/// </summary>
		private bool _cancelClicked = false;
        private IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblProgress = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// lblProgress
			// 
			this.lblProgress.Location = new System.Drawing.Point(8, 16);
			this.lblProgress.Name = "lblProgress";
			this.lblProgress.Size = new System.Drawing.Size(260, 23);
			this.lblProgress.TabIndex = 0;
			this.lblProgress.Text = "Initializing...";
			this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(100, 84);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 25);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(8, 50);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(260, 23);
			this.progressBar.Step = 5;
			this.progressBar.TabIndex = 1;
			// 
			// PrintProgressForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(275, 117);
			this.ControlBox = false;
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.lblProgress);
			this.Controls.Add(this.btnCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintProgressForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Processing Document";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion

		internal PrintProgressForm()
		{
			InitializeComponent();
			// Runs after InitializeComponent so the localized strings overwrite the designer's
			// fixed English defaults.
			this.Text = C1.Win.GanttView.Localization.Strings.Print.Progress_ProcessingDocument;
			lblProgress.Text = C1.Win.GanttView.Localization.Strings.Print.Progress_Initializing;
			btnCancel.Text = C1.Win.GanttView.Localization.Strings.Common.Cancel;
		}

		public PrintProgressForm(PrintInfo info) : this()
		{
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Disabling the button makes a second click impossible; callers learn of the cancel
			// through CancelClicked.
			btnCancel.Enabled = false;
			_cancelClicked = true;
		}


		#region Public Properties
		public string TxtPrinting
		{
			get
			{
				return lblProgress.Text;
			}
			set
			{
				this.lblProgress.Text = value;
			}
		}

		public string TxtTitle
		{
			get
			{
				return this.Text;
			}
			set
			{
				this.Text = value;
			}
		}

		public double Progress
		{
			get
			{
				// The bar holds whole percents, so reading back gives steps of 0.01, e.g. 42 reads
				// as 0.42.
				return progressBar.Value / 100.0;
			}
			set
			{
				// A fraction becomes a truncated percent: 0.425 gives 42; values outside 0 to 1
				// land outside the bar's range.
				progressBar.Value = (int)(value * 100.0);
			}
		}

		public bool CancelClicked
		{
			get
			{
				return _cancelClicked;
			}
		}
		#endregion
	}
}
