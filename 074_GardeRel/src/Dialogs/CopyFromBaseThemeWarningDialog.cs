/*
 * Shows a modal warning that lists the theme items whose properties or references could not be
 * copied from the base theme, one per line in a multiline text box. DoShowWarning creates the
 * dialog, lets ShowWarning fill the box and show it modally, and disposes the dialog once it
 * closes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.Themes;
using C1.Win.Localization;

using GardeRel.Classes;
using GardeRel.Forms;
using GardeRel.Utils;



namespace GardeRel.Dialogs
{
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    public class CopyFromBaseThemeWarningDialog : BaseForm
    {
        private IContainer components;
        private Label label1;
        private Button btnOk;
        private TextBox tbItems;

        public CopyFromBaseThemeWarningDialog()
        {
            InitializeComponent();
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(CopyFromBaseThemeWarningDialog));
        }

        /// <summary>
        /// Each item's full display name is appended with a CRLF, so an empty list leaves the box
        /// blank; ShowDialog blocks until OK (the accept and cancel button) closes the dialog.
        /// </summary>
        public void ShowWarning(IWin32Window owner, List<ThemeItem> items)
        {
            foreach (ThemeItem item in items)
            {
                tbItems.AppendText(Utils.Utils.GetItemFullDisplayName(item) + "\r\n");
            }
            this.ActiveControl = tbItems;
            ShowDialog(owner);
        }

        public static void DoShowWarning(IWin32Window owner, List<ThemeItem> items)
        {
            // A form shown with ShowDialog is not disposed on close, so the using block releases
            // it after the call returns.
            using (CopyFromBaseThemeWarningDialog dialog = new CopyFromBaseThemeWarningDialog())
            {
                dialog.ShowWarning(owner, items);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.btnOk = new Button();
            this.tbItems = new TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(500, 32);
            this.label1.TabIndex = 0;
            this.label1.Text = "Properties or references of the following items cannot be copied from the base theme because it does not contain those items:";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.DialogResult = DialogResult.Cancel;
            this.btnOk.Location = new Point(437, 187);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // tbItems
            // 
            this.tbItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tbItems.Location = new Point(12, 44);
            this.tbItems.Multiline = true;
            this.tbItems.Name = "tbItems";
            this.tbItems.Size = new Size(500, 137);
            this.tbItems.TabIndex = 1;
            // 
            // CopyFromBaseThemeWarningDialog
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnOk;
            this.ClientSize = new Size(524, 222);
            this.Controls.Add(this.tbItems);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CopyFromBaseThemeWarningDialog";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Warning";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
