// Dialog that edits a theme's settings (no part holds it): a property grid over a copy of the
// settings, kept on OK.
using System.Windows.Forms;

namespace C1.Win.C1Themes.Design
{
    internal class ThemeSettingsForm : Form
    {
        private readonly PropertyGrid _grid = new PropertyGrid { Dock = DockStyle.Fill };
        private C1ThemeSettings _settings;

        public ThemeSettingsForm()
        {
            Text = "Theme settings";
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(_grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public C1ThemeSettings Settings
        {
            get { return _settings; }
            set
            {
                _settings = value == null ? null : C1ThemeSettings.FromString(value.ToString());
                _grid.SelectedObject = _settings;
            }
        }
    }
}
