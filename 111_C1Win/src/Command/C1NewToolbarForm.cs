/*
 * Dialog that asks for a toolbar name, starting from "Custom1". ToolbarName reads and writes the
 * text box, and OK and Cancel close the dialog with the matching DialogResult, also bound to Enter
 * and Escape.
 */
using C1.Win.Localization;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.Command
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public class C1NewToolbarForm : System.Windows.Forms.Form
    {
        #region - Protected fields -
        protected System.Windows.Forms.TextBox m_toolbarName;
        protected System.Windows.Forms.Label m_prompt;
        protected System.Windows.Forms.Button m_btnOK;
        protected System.Windows.Forms.Button m_btnCancel;
        #endregion

        public C1NewToolbarForm()
        {
            InitializeComponent();
            // Localization runs after InitializeComponent, because the prompt, buttons and caption
            // it updates must already exist.
            StringsManager.LocalizeControl(typeof(Command.Localization.DesignStrings), this, typeof(C1NewToolbarForm));
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public string ToolbarName
        {
            get
            {
                return m_toolbarName.Text;
            }
            set
            {
                m_toolbarName.Text = value;
            }
        }

        #region - Implementation -
        private void InitializeComponent()
        {
            this.m_toolbarName = new TextBox();
            this.m_prompt = new Label();
            this.m_btnOK = new Button();
            this.m_btnCancel = new Button();
            this.SuspendLayout();
            // 
            // m_toolbarName
            // 
            this.m_toolbarName.Location = new Point(15, 27);
            this.m_toolbarName.Name = "m_toolbarName";
            this.m_toolbarName.Size = new Size(225, 20);
            this.m_toolbarName.TabIndex = 0;
            this.m_toolbarName.Text = "Custom1";
            // 
            // m_prompt
            // 
            this.m_prompt.ImeMode = ImeMode.NoControl;
            this.m_prompt.Location = new Point(13, 9);
            this.m_prompt.Name = "m_prompt";
            this.m_prompt.Size = new Size(99, 15);
            this.m_prompt.TabIndex = 1;
            this.m_prompt.Text = "New toolbar name";
            // 
            // m_btnOK
            // 
            this.m_btnOK.DialogResult = DialogResult.OK;
            this.m_btnOK.FlatStyle = FlatStyle.System;
            this.m_btnOK.ImeMode = ImeMode.NoControl;
            this.m_btnOK.Location = new Point(79, 55);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.TabIndex = 2;
            this.m_btnOK.Text = "OK";
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = DialogResult.Cancel;
            this.m_btnCancel.FlatStyle = FlatStyle.System;
            this.m_btnCancel.ImeMode = ImeMode.NoControl;
            this.m_btnCancel.Location = new Point(166, 55);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Text = "Cancel";
            // 
            // C1NewToolbarForm
            // 
            this.AcceptButton = this.m_btnOK;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(258, 86);
            this.ControlBox = false;
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_prompt);
            this.Controls.Add(this.m_toolbarName);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "C1NewToolbarForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "New toolbar";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
