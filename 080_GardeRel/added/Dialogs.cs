// The two dialogs ThemeHandler opens that no 080 file holds (074 holds them for the other theme
// library edition), in their plainest form.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using C1.Win.C1Themes;
using GardeRel.Classes;
using GardeRel.Forms;

namespace GardeRel.Dialogs
{
    /// <summary>
    /// Asks for the new theme's name and the built-in theme it starts from.
    /// </summary>
    public class CreateNewThemeDialog : BaseForm
    {
        private TextBox tbThemeName = new TextBox() { Left = 12, Top = 12, Width = 260 };
        private ComboBox cbC1Theme = new ComboBox() { Left = 12, Top = 40, Width = 260, DropDownStyle = ComboBoxStyle.DropDownList };
        private CreateThemeParams _params = new CreateThemeParams();

        public CreateNewThemeDialog()
        {
            Text = Strings.ApplicationCaption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(284, 104);
            Button btnOK = new Button() { Text = "OK", Left = 116, Top = 70 };
            Button btnCancel = new Button() { Text = "Cancel", Left = 197, Top = 70, DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] { tbThemeName, cbC1Theme, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            tbThemeName.Text = Strings.CreateNewThemeDialog.NewThemeDefaultName;
            cbC1Theme.Items.AddRange(C1ThemeController.GetThemes());
            if (cbC1Theme.Items.Count > 0)
                cbC1Theme.SelectedIndex = 0;
        }

        public static CreateThemeParams DoCreateNewTheme(IWin32Window owner)
        {
            using (CreateNewThemeDialog dlg = new CreateNewThemeDialog())
                return dlg.ShowDialog(owner) == DialogResult.OK ? dlg._params : null;
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(tbThemeName.Text))
            {
                Utils.Utils.MError(this, Strings.ThemeNameNotSpecified);
                return;
            }
            if (!C1.Win.C1Themes.Utils.Utils.IsNameValid(tbThemeName.Text))
            {
                Utils.Utils.MError(this, Strings.InvalidThemeNameFmt, tbThemeName.Text);
                return;
            }
            if (cbC1Theme.SelectedIndex < 0)
                return;
            _params.Name = tbThemeName.Text;
            _params.BaseTheme = C1ThemeController.GetThemeByName(cbC1Theme.SelectedItem as string, false);
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Lists the items that the base theme doesn't hold, so they could not be reset.
    /// </summary>
    public class CopyFromBaseThemeWarningDialog : BaseForm
    {
        public static void DoShowWarning(IWin32Window owner, List<ThemeItem> items)
        {
            using (CopyFromBaseThemeWarningDialog dialog = new CopyFromBaseThemeWarningDialog())
            {
                TextBox tbItems = new TextBox() { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
                foreach (ThemeItem item in items)
                    tbItems.AppendText(Utils.Utils.GetItemFullDisplayName(item) + "\r\n");
                dialog.Text = Strings.ApplicationCaption;
                dialog.Controls.Add(tbItems);
                dialog.ShowDialog(owner);
            }
        }
    }
}
