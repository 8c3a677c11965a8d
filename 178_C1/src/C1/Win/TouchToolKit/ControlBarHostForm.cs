using C1.Win.TouchToolKit;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Represents the form used to show a control bar.
    /// </summary>
    internal class ControlBarHostForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Only stored here and never read by this form.
        /// </summary>
        private bool _isReady = false;

        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of ControlBarHostForm.
        /// </summary>
        public ControlBarHostForm()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets whether the form is ready.
        /// </summary>
        public bool IsReady
        {
            get
            {
                return _isReady;
            }
            set
            {
                _isReady = value;
            }
        }
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Message 33 gets result 3 and skips base processing. Every other message gets the
            // default form handling.
            if(m.Msg==33) 
            {
                m.Result=(System.IntPtr)3;
            } 
            else
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region my code

        /// <summary>
        /// No border and no taskbar button. The client size is only a starting value.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ControlBarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 320);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControlBarForm";
            this.ShowInTaskbar = false;
            this.Text = "ControlBarForm";
            this.ResumeLayout(false);

        }
  
        #endregion
    }
}
