// The Custom tab of the theme tree's colour drop-down (074's ColorDropDownForm, read for this edition), written
// from that caller: the colour is edited by its alpha, red, green and blue parts or typed as #AARRGGBB / #RRGGBB
// text, beside a sample of the colour the drop-down opened with. A change raises ColorChanged; Enter in the text
// box or the OK button raises ColorSelected. Alpha below 255 needs AllowTransparent, empty text AllowEmpty.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace GardeRel.Controls.ThemeTree.Editors
{
    /// <summary>Edits a colour by its ARGB parts or as hexadecimal text.</summary>
    [ToolboxItem(false)]
    public class CustomColorEditor : UserControl
    {
        private readonly NumericUpDown[] _parts = new NumericUpDown[4]; // A, R, G, B
        private readonly TextBox _text = new TextBox();
        private readonly Panel _newSample = new Panel();
        private readonly Panel _oldSample = new Panel();
        private readonly Button _ok = new Button();
        private Color _value = Color.Black;
        private Color _oldValue = Color.Empty;
        private bool _allowTransparent = true;
        private bool _allowEmpty;
        private bool _updating;
        private VisualStyle _visualStyle = VisualStyle.Office2010Blue;

        public event EventHandler ColorChanged;
        public event EventHandler ColorSelected;

        public CustomColorEditor()
        {
            string[] captions = { "A", "R", "G", "B" };
            for (int i = 0; i < 4; i++)
            {
                Label label = new Label();
                label.Text = captions[i];
                label.AutoSize = true;
                label.Location = new Point(8, 11 + i * 28);
                NumericUpDown part = new NumericUpDown();
                part.Minimum = 0;
                part.Maximum = 255;
                part.Location = new Point(28, 8 + i * 28);
                part.Width = 60;
                part.ValueChanged += part_ValueChanged;
                _parts[i] = part;
                Controls.Add(label);
                Controls.Add(part);
            }
            _text.Location = new Point(8, 124);
            _text.Width = 80;
            _text.KeyDown += text_KeyDown;
            _text.Leave += (s, e) => TryApplyText();
            _newSample.Location = new Point(100, 8);
            _newSample.Size = new Size(60, 40);
            _newSample.BorderStyle = BorderStyle.FixedSingle;
            _oldSample.Location = new Point(100, 48);
            _oldSample.Size = new Size(60, 40);
            _oldSample.BorderStyle = BorderStyle.FixedSingle;
            _ok.Text = "OK";
            _ok.Location = new Point(100, 122);
            _ok.Click += (s, e) => { if (TryApplyText()) OnColorSelected(EventArgs.Empty); };
            Controls.Add(_text);
            Controls.Add(_newSample);
            Controls.Add(_oldSample);
            Controls.Add(_ok);
            ShowValue();
        }

        /// <summary>The colour edited.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color Value
        {
            get { return _value; }
            set
            {
                if (_value == value)
                    return;
                _value = value;
                ShowValue();
                OnColorChanged(EventArgs.Empty);
            }
        }

        /// <summary>The colour the drop-down opened with, shown beside the new one.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color OldValue
        {
            get { return _oldValue; }
            set
            {
                _oldValue = value;
                _oldSample.BackColor = value.IsEmpty ? SystemColors.Control : value;
            }
        }

        /// <summary>Whether the alpha part can be below 255.</summary>
        [DefaultValue(true)]
        public bool AllowTransparent
        {
            get { return _allowTransparent; }
            set
            {
                _allowTransparent = value;
                _parts[0].Enabled = value;
                if (!value && !_value.IsEmpty && _value.A != 255)
                    Value = Color.FromArgb(255, _value);
            }
        }

        /// <summary>Whether empty text makes the value Color.Empty.</summary>
        [DefaultValue(false)]
        public bool AllowEmpty
        {
            get { return _allowEmpty; }
            set { _allowEmpty = value; }
        }

        /// <summary>The visual style of the drop-down the editor stands in.</summary>
        [DefaultValue(VisualStyle.Office2010Blue)]
        public VisualStyle VisualStyle
        {
            get { return _visualStyle; }
            set { _visualStyle = value; }
        }

        /// <summary>
        /// Reads "#AARRGGBB", "#RRGGBB" (opaque) or, where AllowEmpty, empty text. Returns false for other text and
        /// for a colour with alpha below 255 where transparency is not allowed.
        /// </summary>
        public bool TryParse(string text, out Color color)
        {
            color = Color.Empty;
            string s = (text ?? string.Empty).Trim();
            if (s.Length == 0)
                return _allowEmpty;
            if (s[0] == '#')
                s = s.Substring(1);
            uint argb;
            if ((s.Length != 6 && s.Length != 8) ||
                !uint.TryParse(s, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out argb))
                return false;
            if (s.Length == 6)
                argb |= 0xFF000000;
            color = Color.FromArgb(unchecked((int)argb));
            return _allowTransparent || color.A == 255;
        }

        private bool TryApplyText()
        {
            Color color;
            if (!TryParse(_text.Text, out color))
            {
                ShowValue();
                return false;
            }
            Value = color;
            return true;
        }

        private void text_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                if (TryApplyText())
                    OnColorSelected(EventArgs.Empty);
            }
        }

        private void part_ValueChanged(object sender, EventArgs e)
        {
            if (_updating)
                return;
            Value = Color.FromArgb((int)_parts[0].Value, (int)_parts[1].Value, (int)_parts[2].Value, (int)_parts[3].Value);
        }

        private void ShowValue()
        {
            _updating = true;
            try
            {
                Color c = _value.IsEmpty ? Color.FromArgb(255, 0, 0, 0) : _value;
                _parts[0].Value = c.A;
                _parts[1].Value = c.R;
                _parts[2].Value = c.G;
                _parts[3].Value = c.B;
                _text.Text = _value.IsEmpty ? string.Empty : "#" + _value.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
                _newSample.BackColor = _value.IsEmpty ? SystemColors.Control : _value;
            }
            finally
            {
                _updating = false;
            }
        }

        protected virtual void OnColorChanged(EventArgs e)
        {
            if (ColorChanged != null)
                ColorChanged(this, e);
        }

        protected virtual void OnColorSelected(EventArgs e)
        {
            if (ColorSelected != null)
                ColorSelected(this, e);
        }
    }
}
