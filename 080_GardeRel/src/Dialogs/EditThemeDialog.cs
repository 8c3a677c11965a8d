/*
 * A modal dialog for renaming a theme and choosing a new icon for it, with all edits going into a
 * ChangeThemePropertiesParams object supplied by the caller. DoEditTheme creates the dialog and
 * disposes it afterwards, while EditTheme keeps the params object, fills in the name box and shows
 * the dialog modally. The OK handler checks the name before copying it back. The browse handler
 * stores a loaded icon in the params object right away, so the icon stays set even if the dialog
 * is later cancelled, and the preview panel draws it centred.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using C1.Win.Localization;

using SmartAssembly.Attributes;

using GardeRel.Classes;
using GardeRel.Forms;
using GardeRel.Utils;

namespace GardeRel.Dialogs
{
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    [DoNotObfuscateType]
    public class EditThemeDialog : BaseForm
    {
        #region Construction
        public EditThemeDialog()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that the controls it localizes already exist.
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(EditThemeDialog));
        }
        #endregion

        #region Members
        /// <summary>
        /// Must be assigned before the dialog is shown, because the Paint and button handlers use
        /// it without a null check.
        /// </summary>
        private ChangeThemePropertiesParams _ctpp;
        #endregion

        #region Operations
        public bool EditTheme(IWin32Window owner, ChangeThemePropertiesParams ctpp)
        {
            _ctpp = ctpp;
            tbThemeName.Text = _ctpp.Name;

            // Returns true only for OK, since Cancel, Esc or closing the window give a different
            // result.
            return ShowDialog(owner) == DialogResult.OK;
        }
        #endregion

        #region Public Methods
        public static bool DoEditTheme(IWin32Window owner, ChangeThemePropertiesParams ctpp)
        {
            // ShowDialog does not dispose the form, so the using block does it once the dialog
            // returns.
            using (EditThemeDialog dlg = new())
            {
                return dlg.EditTheme(owner, ctpp);
            }
        }
        #endregion

        #region Event Handlers

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The dialog stays open here because DialogResult is never set, and focus goes back to
            // the name box.
            if (string.IsNullOrEmpty(tbThemeName.Text))
            {
                Utils.Utils.MError(this, Strings.ThemeNameNotSpecified);
                ActiveControl = tbThemeName;
                return;
            }

            if (!C1.Win.C1Themes.Utils.Utils.IsNameValid(tbThemeName.Text))
            {
                Utils.Utils.MError(this, Strings.InvalidThemeNameFmt, tbThemeName.Text);
                ActiveControl = tbThemeName;
                return;
            }

            _ctpp.Name = tbThemeName.Text;

            // Setting DialogResult closes the modal dialog, and btnOK has no DialogResult of its
            // own, so the checks above can stop it from closing.
            DialogResult = DialogResult.OK;
        }

        private void btnThemeIconBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new())
            {
                dlg.Title = Strings.CreateNewThemeDialog.SelectIconDialogTitle;
                dlg.Filter = Strings.CreateNewThemeDialog.SelectIconDialogFilter;
                dlg.DefaultExt = "ico";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        // When the Icon constructor throws, neither the icon nor the flag is
                        // changed.
                        _ctpp.Icon = new Icon(dlg.FileName);
                        _ctpp.IconChanged = true;

                        // Triggers pnlThemeIcon_Paint to redraw the preview.
                        pnlThemeIcon.Invalidate();
                    }
                    catch (Exception ex)
                    {
                        Utils.Utils.MError(this, Strings.CreateNewThemeDialog.CanNotLoadIconFmt, dlg.FileName, ex.Message);
                    }
                }
            }
        }

        private void pnlThemeIcon_Paint(object sender, PaintEventArgs e)
        {
            Rectangle r = pnlThemeIcon.ClientRectangle;
            e.Graphics.FillRectangle(SystemBrushes.Control, r);
            if (_ctpp.Icon != null)
            {
                Size sz = _ctpp.Icon.Size;
                using (Bitmap bmp = _ctpp.Icon.ToBitmap())
                    e.Graphics.DrawImageUnscaled(bmp, r.Left + (r.Width - sz.Width) / 2, r.Top + (r.Height - sz.Height) / 2);
            }
        }

        #endregion

        #region Designer
        private IContainer components;
        private Panel pnlThemeIcon;
        private Button btnThemeIconBrowse;
        private Label label2;
        private TextBox tbThemeName;
        private Label label1;
        private Button btnCancel;
        private Button btnOK;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnCancel is both CancelButton and DialogResult.Cancel, so Esc closes the dialog without
        /// any checks, while Enter goes through btnOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            pnlThemeIcon = new Panel();
            btnThemeIconBrowse = new Button();
            label2 = new Label();
            tbThemeName = new TextBox();
            label1 = new Label();
            btnCancel = new Button();
            btnOK = new Button();
            SuspendLayout();
            // 
            // pnlThemeIcon
            // 
            pnlThemeIcon.BorderStyle = BorderStyle.FixedSingle;
            pnlThemeIcon.Location = new Point(90, 38);
            pnlThemeIcon.Name = "pnlThemeIcon";
            pnlThemeIcon.Size = new Size(40, 40);
            pnlThemeIcon.TabIndex = 3;
            pnlThemeIcon.Paint += new PaintEventHandler(pnlThemeIcon_Paint);
            // 
            // btnThemeIconBrowse
            // 
            btnThemeIconBrowse.Location = new Point(136, 38);
            btnThemeIconBrowse.Name = "btnThemeIconBrowse";
            btnThemeIconBrowse.Size = new Size(75, 23);
            btnThemeIconBrowse.TabIndex = 4;
            btnThemeIconBrowse.Text = "Browse...";
            btnThemeIconBrowse.UseVisualStyleBackColor = true;
            btnThemeIconBrowse.Click += new EventHandler(btnThemeIconBrowse_Click);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(12, 38);
            label2.Name = "label2";
            label2.Size = new Size(66, 13);
            label2.TabIndex = 2;
            label2.Text = "Theme icon:";
            // 
            // tbThemeName
            // 
            tbThemeName.Location = new Point(90, 12);
            tbThemeName.Name = "tbThemeName";
            tbThemeName.Size = new Size(395, 20);
            tbThemeName.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 15);
            label1.Name = "label1";
            label1.Size = new Size(72, 13);
            label1.TabIndex = 0;
            label1.Text = "Theme name:";
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(410, 123);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 6;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.Location = new Point(329, 123);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 5;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // EditThemeDialog
            // 
            AcceptButton = btnOK;
            AutoScaleMode = AutoScaleMode.None;
            CancelButton = btnCancel;
            ClientSize = new Size(497, 158);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(pnlThemeIcon);
            Controls.Add(btnThemeIconBrowse);
            Controls.Add(label2);
            Controls.Add(tbThemeName);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EditThemeDialog";
            StartPosition = FormStartPosition.Manual;
            Text = "Edit Theme";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
