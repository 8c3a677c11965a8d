// The theme tree's dialog that edits an item's name, display name and description (ThemeFlexGrid.EditItem), in no
// part, written from its caller: it shows the item's three attributes, and on OK has the theme handler validate the
// change (a valid name, not taken by a sibling) and make it, which the handler records for undo.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes;
using GardeRel.Classes;

namespace GardeRel.Dialogs
{
    public class EditThemeItemDialog : Forms.BaseForm
    {
        private readonly ThemeHandler _themeHandler;
        private readonly ThemeItem _item;
        private TextBox tbName;
        private TextBox tbDisplayName;
        private TextBox tbDescription;

        private EditThemeItemDialog(ThemeHandler themeHandler, ThemeItem item)
        {
            _themeHandler = themeHandler;
            _item = item;
            InitializeComponent();
            Text = item.FullName;
            tbName.Text = item.Name;
            tbDisplayName.Text = item.DisplayName;
            tbDescription.Text = item.Description;
        }

        /// <summary>The attributes as the dialog holds them.</summary>
        private ChangeThemeItemParams GetParams()
        {
            return new ChangeThemeItemParams
            {
                Attrs = ChangeThemeItemAttrs.All,
                Name = tbName.Text.Trim(),
                DisplayName = tbDisplayName.Text,
                Description = tbDescription.Text
            };
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // The dialog stays open on OK while the handler refuses the change (and says why).
            if (DialogResult == DialogResult.OK && !_themeHandler.ValidateChangingItems(this, new[] { _item }, GetParams()))
                e.Cancel = true;
        }

        /// <summary>Edits the item; true when an attribute changed.</summary>
        public static bool DoEditItem(ThemeHandler themeHandler, ThemeItem item)
        {
            using (var dialog = new EditThemeItemDialog(themeHandler, item))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                return themeHandler.ChangeItems(new[] { item }, dialog.GetParams());
            }
        }

        private void InitializeComponent()
        {
            var lblName = new Label { Text = "Name:", Location = new Point(12, 15), AutoSize = true };
            var lblDisplayName = new Label { Text = "Display name:", Location = new Point(12, 45), AutoSize = true };
            var lblDescription = new Label { Text = "Description:", Location = new Point(12, 75), AutoSize = true };
            tbName = new TextBox { Name = "tbName", Location = new Point(110, 12), Width = 262 };
            tbDisplayName = new TextBox { Name = "tbDisplayName", Location = new Point(110, 42), Width = 262 };
            tbDescription = new TextBox { Name = "tbDescription", Location = new Point(110, 72), Size = new Size(262, 80), Multiline = true };
            var btnOk = new Button { Name = "btnOk", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(216, 165), Size = new Size(75, 23) };
            var btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(297, 165), Size = new Size(75, 23) };
            Controls.AddRange(new Control[] { lblName, lblDisplayName, lblDescription, tbName, tbDisplayName, tbDescription, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(384, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "EditThemeItemDialog";
        }
    }
}
