using System;
using System.Drawing;
using System.Windows.Forms;
using C1.PivotEngine;
using C1.Win.FlexPivot.Localization;

namespace C1.Win.FlexPivot
{
    /// <summary>
    /// The field settings dialog of the pivot panel: edits a field's caption, subtotal function and
    /// format; OK applies the edits to the field in one engine update.
    /// </summary>
    internal class C1FlexPivotFieldDialog : Form
    {
        private readonly PivotField _field;
        private readonly TextBox _caption = new TextBox();
        private readonly ComboBox _subtotal = new ComboBox();
        private readonly TextBox _format = new TextBox();

        public C1FlexPivotFieldDialog(PivotField field)
        {
            _field = field;
            Text = Strings.FieldSettings;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(300, 140);

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(layout, "Caption:", _caption);
            AddRow(layout, "Subtotal:", _subtotal);
            AddRow(layout, "Format:", _format);

            _subtotal.DropDownStyle = ComboBoxStyle.DropDownList;
            // The localized names of the subtotal functions, in the order of the Subtotal values.
            var names = Strings.Subtotals.Split(new[] { "\r\n" }, StringSplitOptions.None);
            foreach (Subtotal s in Enum.GetValues(typeof(Subtotal)))
            {
                int i = (int)s;
                if (_subtotal.Items.Count == i)
                    _subtotal.Items.Add(i < names.Length ? names[i] : s.ToString());
            }
            _caption.Text = field.Caption;
            _subtotal.SelectedIndex = (int)field.Subtotal;
            _format.Text = field.Format;

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(layout);
            Controls.Add(buttons);
        }

        private static void AddRow(TableLayoutPanel layout, string label, Control editor)
        {
            editor.Dock = DockStyle.Fill;
            layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(editor);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (DialogResult == DialogResult.OK && !e.Cancel)
                Apply();
        }

        /// <summary>
        /// Writes the edits to the field.
        /// </summary>
        internal void Apply()
        {
            var engine = _field.PivotEngine;
            engine.BeginUpdate();
            try
            {
                _field.Caption = _caption.Text;
                _field.Subtotal = (Subtotal)_subtotal.SelectedIndex;
                _field.Format = _format.Text;
            }
            finally
            {
                engine.EndUpdate();
            }
        }
    }
}
