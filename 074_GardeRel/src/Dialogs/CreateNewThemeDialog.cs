/*
 * Gathers what is needed to create a new theme: a name, an optional icon, and a base theme taken
 * from the standard template, a registered theme chosen by name, or a theme file. CreateNewTheme
 * makes a fresh CreateThemeParams in _params, fills the controls and shows the dialog modally. The
 * icon browse handler and the OK handler write into that same object, and the icon panel's Paint
 * handler reads it back. The caller receives _params only when the OK handler has validated
 * everything and set DialogResult to OK, otherwise null.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using C1.Win.Themes;
using C1.Win.Localization;

using GardeRel.Classes;
using GardeRel.Forms;
using GardeRel.Utils;



namespace GardeRel.Dialogs
{
    using System;

    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    public class CreateNewThemeDialog : BaseForm
    {
        /// <summary>
        /// Created anew in CreateNewTheme before the dialog is shown, because the Paint, icon and
        /// OK handlers all dereference it.
        /// </summary>
        private CreateThemeParams _params;

        private IContainer components;
        private Label label1;
        private TextBox tbThemeName;
        private GroupBox groupBox1;
        private Button btnBrowse;
        private ComboBox cbThemeFileName;
        private RadioButton rbBaseThemeFile;
        private ComboBox cbC1Theme;
        private RadioButton rbBaseThemeC1;
        private RadioButton rbBaseThemeStandard;
        private Button btnOK;
        private Button btnCancel;
        private Label label2;
        private Button btnThemeIconBrowse;
        private Panel pnlThemeIcon;

        public CreateNewThemeDialog()
        {
            InitializeComponent();
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(CreateNewThemeDialog));
        }

        #region public

        public CreateThemeParams CreateNewTheme(IWin32Window owner)
        {
            _params = new CreateThemeParams();

            tbThemeName.Text = Strings.CreateNewThemeDialog.NewThemeDefaultName;

            string[] c1themes = C1ThemeController.GetThemes();
            cbC1Theme.Items.AddRange(c1themes);
            if (c1themes.Length > 0)
            {
                // Setting the index raises cbC1Theme_SelectedIndexChanged, which checks the same
                // radio button.
                cbC1Theme.SelectedIndex = 0;
                rbBaseThemeC1.Checked = true;
            }
            else
            {
                // With no registered themes the option is disabled, so the OK handler never
                // reaches the by-name lookup with an empty list.
                rbBaseThemeC1.Enabled = false;
                rbBaseThemeStandard.Checked = true;
            }

            // Selecting a recent file or typing a path raises TextChanged, which switches the
            // choice to the file option.
            cbThemeFileName.Items.AddRange(DesignerData.RecentFiles.ToArray());

            // Cancel, Escape or closing the window leaves DialogResult other than OK, giving null.
            if (ShowDialog(owner) == DialogResult.OK)
                return _params;
            return null;
        }

        public static CreateThemeParams DoCreateNewTheme(IWin32Window owner)
        {
            using (CreateNewThemeDialog dlg = new CreateNewThemeDialog())
            {
                return dlg.CreateNewTheme(owner);
            }
        }

        #endregion public

        #region events

        /// <summary>
        /// Checks run in order (name present, name valid, base theme resolvable); each failure
        /// shows an error, focuses the control at fault and returns without setting DialogResult,
        /// so the dialog stays open for correction.
        /// </summary>
        void btnOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(tbThemeName.Text))
            {
                Utils.Utils.MError(this, Strings.ThemeNameNotSpecified);
                this.ActiveControl = tbThemeName;
                return;
            }

            if (!C1.Win.Themes.Utils.Utils.IsNameValid(tbThemeName.Text))
            {
                Utils.Utils.MError(this, Strings.InvalidThemeNameFmt, tbThemeName.Text);
                this.ActiveControl = tbThemeName;
                return;
            }

            _params.Name = tbThemeName.Text;

            // When neither the standard nor the registered option is checked, the file option is
            // the one assumed.
            if (rbBaseThemeStandard.Checked)
                _params.BaseTheme = DesignerData.ThemeTemplate;
            else
            if (rbBaseThemeC1.Checked)
            {
                // The DropDownList style and the initial index of 0 keep SelectedIndex valid
                // whenever this option is enabled.
                _params.BaseTheme = C1ThemeController.GetThemeByName(cbC1Theme.Items[cbC1Theme.SelectedIndex] as string, false);
            }
            else
            {
                if (string.IsNullOrEmpty(cbThemeFileName.Text))
                {
                    Utils.Utils.MError(this, Strings.CreateNewThemeDialog.ThemeFileNameNotSpecified);
                    this.ActiveControl = cbThemeFileName;
                    return;
                }
                // Loading here reports a missing or malformed file, with the exception message,
                // while the user can still change the path.
                C1Theme theme = new C1Theme();
                try
                {
                    theme.Load(cbThemeFileName.Text);
                }
                catch (Exception exc)
                {
                    Utils.Utils.MError(this, Strings.CreateNewThemeDialog.CanNotLoadThemeFmt, cbThemeFileName.Text, exc.Message);
                    this.ActiveControl = cbThemeFileName;
                    return;
                }
                _params.BaseTheme = theme;
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Picking a registered theme selects its radio button so the OK handler uses that source.
        /// </summary>
        void cbC1Theme_SelectedIndexChanged(object sender, EventArgs e)
        {
            rbBaseThemeC1.Checked = true;
        }

        void tbThemeFileName_TextChanged(object sender, EventArgs e)
        {
            rbBaseThemeFile.Checked = true;
        }

        void btnBrowse_Click(object sender, EventArgs e)
        {
            // The picker starts at the current path; accepting it sets the text, which also
            // selects the file option.
            using (OpenFileDialog dlg = Utils.Utils.CreateThemeOpenDialog())
            {
                dlg.FileName = cbThemeFileName.Text;
                if (dlg.ShowDialog() == DialogResult.OK)
                    cbThemeFileName.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// The background is filled first so an earlier icon is cleared. The icon is centred: for
        /// example a 38-pixel client width and a 32-pixel icon give a left offset of (38 - 32) / 2
        /// = 3.
        /// </summary>
        void pnlThemeIcon_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rc = pnlThemeIcon.ClientRectangle;
            e.Graphics.FillRectangle(SystemBrushes.Control, rc);
            if (_params.Icon != null)
            {
                Size size = _params.Icon.Size;
                using (Bitmap bmp = _params.Icon.ToBitmap())
                {
                    e.Graphics.DrawImageUnscaled(bmp, rc.Left + (rc.Width - size.Width) / 2, rc.Top + (rc.Height - size.Height) / 2);
                }
            }
        }

        void btnThemeIconBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = Strings.CreateNewThemeDialog.SelectIconDialogTitle;
                dlg.Filter = Strings.CreateNewThemeDialog.SelectIconDialogFilter;
                dlg.DefaultExt = "ico";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        // The Icon constructor throws on an unreadable or invalid file, so
                        // _params.Icon keeps its previous value and no repaint is requested unless
                        // loading succeeds.
                        Icon icon = new Icon(dlg.FileName);
                        _params.Icon = icon;
                        pnlThemeIcon.Invalidate();
                    }
                    catch (Exception exc)
                    {
                        Utils.Utils.MError(this, Strings.CreateNewThemeDialog.CanNotLoadIconFmt, dlg.FileName, exc.Message);
                    }
                }
            }

        }

        #endregion events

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
            this.tbThemeName = new TextBox();
            this.groupBox1 = new GroupBox();
            this.btnBrowse = new Button();
            this.cbThemeFileName = new ComboBox();
            this.rbBaseThemeFile = new RadioButton();
            this.cbC1Theme = new ComboBox();
            this.rbBaseThemeC1 = new RadioButton();
            this.rbBaseThemeStandard = new RadioButton();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.label2 = new Label();
            this.btnThemeIconBrowse = new Button();
            this.pnlThemeIcon = new Panel();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(72, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Theme name:";
            // 
            // tbThemeName
            // 
            this.tbThemeName.Location = new Point(90, 12);
            this.tbThemeName.Name = "tbThemeName";
            this.tbThemeName.Size = new Size(395, 20);
            this.tbThemeName.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnBrowse);
            this.groupBox1.Controls.Add(this.cbThemeFileName);
            this.groupBox1.Controls.Add(this.rbBaseThemeFile);
            this.groupBox1.Controls.Add(this.cbC1Theme);
            this.groupBox1.Controls.Add(this.rbBaseThemeC1);
            this.groupBox1.Controls.Add(this.rbBaseThemeStandard);
            this.groupBox1.Location = new Point(12, 97);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(473, 145);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = " Base theme: ";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new Point(443, 115);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(24, 20);
            this.btnBrowse.TabIndex = 5;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // cbThemeFileName
            // 
            this.cbThemeFileName.Location = new Point(26, 115);
            this.cbThemeFileName.Name = "cbThemeFileName";
            this.cbThemeFileName.Size = new Size(411, 21);
            this.cbThemeFileName.TabIndex = 4;
            this.cbThemeFileName.TextChanged += new EventHandler(this.tbThemeFileName_TextChanged);
            // 
            // rbBaseThemeFile
            // 
            this.rbBaseThemeFile.AutoSize = true;
            this.rbBaseThemeFile.Location = new Point(6, 92);
            this.rbBaseThemeFile.Name = "rbBaseThemeFile";
            this.rbBaseThemeFile.Size = new Size(149, 17);
            this.rbBaseThemeFile.TabIndex = 3;
            this.rbBaseThemeFile.TabStop = true;
            this.rbBaseThemeFile.Text = "Load base theme from file:";
            this.rbBaseThemeFile.UseVisualStyleBackColor = true;
            // 
            // cbC1Theme
            // 
            this.cbC1Theme.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbC1Theme.FormattingEnabled = true;
            this.cbC1Theme.Location = new Point(26, 65);
            this.cbC1Theme.Name = "cbC1Theme";
            this.cbC1Theme.Size = new Size(441, 21);
            this.cbC1Theme.TabIndex = 2;
            this.cbC1Theme.SelectedIndexChanged += new EventHandler(this.cbC1Theme_SelectedIndexChanged);
            // 
            // rbBaseThemeC1
            // 
            this.rbBaseThemeC1.AutoSize = true;
            this.rbBaseThemeC1.Location = new Point(6, 42);
            this.rbBaseThemeC1.Name = "rbBaseThemeC1";
            this.rbBaseThemeC1.Size = new Size(134, 17);
            this.rbBaseThemeC1.TabIndex = 1;
            this.rbBaseThemeC1.TabStop = true;
            this.rbBaseThemeC1.Text = "VelteNor theme:";
            this.rbBaseThemeC1.UseVisualStyleBackColor = true;
            // 
            // rbBaseThemeStandard
            // 
            this.rbBaseThemeStandard.AutoSize = true;
            this.rbBaseThemeStandard.Location = new Point(6, 19);
            this.rbBaseThemeStandard.Name = "rbBaseThemeStandard";
            this.rbBaseThemeStandard.Size = new Size(176, 17);
            this.rbBaseThemeStandard.TabIndex = 0;
            this.rbBaseThemeStandard.TabStop = true;
            this.rbBaseThemeStandard.Text = "Standard built-in theme template";
            this.rbBaseThemeStandard.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(329, 248);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(410, 248);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 38);
            this.label2.Name = "label2";
            this.label2.Size = new Size(66, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Theme icon:";
            // 
            // btnThemeIconBrowse
            // 
            this.btnThemeIconBrowse.Location = new Point(136, 38);
            this.btnThemeIconBrowse.Name = "btnThemeIconBrowse";
            this.btnThemeIconBrowse.Size = new Size(75, 23);
            this.btnThemeIconBrowse.TabIndex = 3;
            this.btnThemeIconBrowse.Text = "Browse...";
            this.btnThemeIconBrowse.UseVisualStyleBackColor = true;
            this.btnThemeIconBrowse.Click += new EventHandler(this.btnThemeIconBrowse_Click);
            // 
            // pnlThemeIcon
            // 
            this.pnlThemeIcon.BorderStyle = BorderStyle.FixedSingle;
            this.pnlThemeIcon.Location = new Point(90, 38);
            this.pnlThemeIcon.Name = "pnlThemeIcon";
            this.pnlThemeIcon.Size = new Size(40, 40);
            this.pnlThemeIcon.TabIndex = 7;
            this.pnlThemeIcon.Paint += new PaintEventHandler(this.pnlThemeIcon_Paint);
            // 
            // CreateNewThemeDialog
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(497, 283);
            this.Controls.Add(this.pnlThemeIcon);
            this.Controls.Add(this.btnThemeIconBrowse);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tbThemeName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateNewThemeDialog";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "New Theme";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
