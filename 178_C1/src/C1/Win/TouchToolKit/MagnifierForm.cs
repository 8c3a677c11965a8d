/*
 * Borderless form kept off the taskbar, with a 200 by 200 client area, dark system background,
 * stretched background image and no automatic scaling.
 */
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    internal class MagnifierForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        public MagnifierForm()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is released only on an explicit dispose; base cleanup runs
            // in every case.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MagnifierForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(200, 200);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MagnifierForm";
            this.ShowInTaskbar = false;
            this.Text = "MagnifierForm";
            this.ResumeLayout(false);
        }
    }
}
