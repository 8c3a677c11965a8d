// The font chooser of the print style and field style dialogs (no part holds it): a box showing
// the chosen font's name and a button opening the font dialog (with colour and effects when asked).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.GanttView.Printing
{
    internal class FontPicker : UserControl
    {
        private readonly TextBox _text = new TextBox();
        private readonly Button _button = new Button();
        private Font _value;
        private Color _color = Color.Black;

        public event EventHandler ValueChanged;
        public event EventHandler ColorChanged;

        public FontPicker()
        {
            _text.ReadOnly = true;
            _text.Dock = DockStyle.Fill;
            _button.Text = "...";
            _button.Width = 26;
            _button.Dock = DockStyle.Right;
            _button.Click += (s, e) => ChooseFont();
            Controls.Add(_text);
            Controls.Add(_button);
            Height = _text.PreferredHeight;
        }

        /// <summary>Whether the font dialog offers a colour.</summary>
        [DefaultValue(false)]
        public bool ShowColor { get; set; }

        /// <summary>Whether the font dialog offers underline and strikeout.</summary>
        [DefaultValue(false)]
        public bool ShowEffects { get; set; }

        /// <summary>The chosen font.</summary>
        [DefaultValue(null)]
        public Font Value
        {
            get { return _value; }
            set
            {
                if (Equals(_value, value))
                    return;
                _value = value;
                _text.Text = value != null ? string.Format("{0}, {1}pt", value.Name, value.SizeInPoints) : string.Empty;
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>The chosen colour.</summary>
        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color == value)
                    return;
                _color = value;
                _text.ForeColor = value;
                if (ColorChanged != null)
                    ColorChanged(this, EventArgs.Empty);
            }
        }

        private void ChooseFont()
        {
            using (FontDialog dialog = new FontDialog())
            {
                dialog.ShowColor = ShowColor;
                dialog.ShowEffects = ShowEffects;
                if (_value != null)
                    dialog.Font = _value;
                dialog.Color = _color;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Value = dialog.Font;
                    if (ShowColor)
                        Color = dialog.Color;
                }
            }
        }
    }
}
