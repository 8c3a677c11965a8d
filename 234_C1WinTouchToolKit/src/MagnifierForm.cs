/*
 * A borderless form kept out of the taskbar that hosts the magnifier window, with a 200x200 client
 * area by default and no autoscaling.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	internal class MagnifierForm : Form
	{
		private IContainer components;

		public MagnifierForm()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// MagnifierForm
			//
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = SystemColors.ControlDark;
			this.BackgroundImageLayout = ImageLayout.Stretch;
			this.ClientSize = new Size(200, 200);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = "MagnifierForm";
			this.ShowInTaskbar = false;
			this.Text = "MagnifierForm";
			this.ResumeLayout(false);
		}
	}
}
