// The input library's preview primitive, which no part holds; written from its callers (the input previews and the
// ribbon-based preview form): a user control showing the input library's editors, themed with the preview's theme.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes;
using C1.Win.Input;

namespace GardeRel.Controls.PreviewPrimitives
{
    public class GaldaZoPrimitive : PreviewPrimitiveUserControl
    {
        private readonly TableLayoutPanel _layout;

        public GaldaZoPrimitive()
        {
            _layout = new TableLayoutPanel();
            _layout.Dock = DockStyle.Fill;
            _layout.ColumnCount = 2;
            _layout.AutoScroll = true;
            Controls.Add(_layout);

            AddEditor("C1TextBox", new C1TextBox { Text = "Text" });
            AddEditor("C1NumericEdit", new C1NumericEdit { Value = 42m });
            C1ComboBox comboBox = new C1ComboBox();
            comboBox.Items.Add("First");
            comboBox.Items.Add("Second");
            comboBox.Items.Add("Third");
            comboBox.SelectedIndex = 0;
            AddEditor("C1ComboBox", comboBox);
            AddEditor("C1CheckBox", new C1CheckBox { Text = "Checked", Checked = true });
            AddEditor("C1Button", new C1Button { Text = "Button" });
        }

        private void AddEditor(string caption, Control editor)
        {
            C1Label label = new C1Label();
            label.Text = caption;
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            editor.Width = 160;
            _layout.Controls.Add(label);
            _layout.Controls.Add(editor);
        }

        /// <summary>
        /// Gives the theme to the primitive and then to each of its editors and labels.
        /// </summary>
        public override void ApplyTheme(C1Theme theme)
        {
            base.ApplyTheme(theme);
            foreach (Control control in _layout.Controls)
                C1ThemeController.ApplyThemeToObject(control, theme);
        }
    }
}
