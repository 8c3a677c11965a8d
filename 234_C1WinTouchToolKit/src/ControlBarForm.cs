/*
 * Hosts a control bar in a borderless form with no taskbar entry that refuses activation on mouse
 * clicks, so the owner window stays active. It also carries a MoveFlag that the command provider
 * checks before running a command.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    internal class ControlBarForm : Form
    {
        private System.ComponentModel.IContainer components = null;

        public ControlBarForm()
        {
            InitializeComponent();           
        }
        private bool _moveFlag = false;
        public bool MoveFlag
        {
            get { return _moveFlag; }
            set { _moveFlag = value; }
        }


        protected override void WndProc(ref Message m)
        {
            if (m.Msg == (int)Msgs.WM_MOUSEACTIVATE)
            {
                // Replying MA_NOACTIVATE to WM_MOUSEACTIVATE keeps this form from being activated
                // while the click itself is still delivered.
                m.Result = new IntPtr((int)MA.MA_NOACTIVATE);
                return;
            }
            base.WndProc(ref m);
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
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(284, 320);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ControlBarForm";
            this.ShowInTaskbar = false;
            this.Text = "ControlBarForm";
            this.ResumeLayout(false);
        }
    }
}
