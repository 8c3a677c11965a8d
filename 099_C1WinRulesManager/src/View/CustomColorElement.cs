/*
 * Lets the user edit a custom colour with a preview swatch, R, G, B and hex text boxes laid out in
 * a grid, and an OK/Cancel bar. A committed edit (EndEdit) is parsed and assigned to Value. The
 * Value setter repaints the preview and rewrites all four boxes, with _updating set so the parse
 * handlers ignore those writes. Value changes do not raise ValueChanged; only OK does. Cancel
 * closes the hosting drop-down form.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Util;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Styles;
using C1.Win.Themes;

namespace C1.Win.RulesManager.View
{
    internal class CustomColorElement : BaseColumnPanel, IValuableElement<Color>, IStyledElement, IDisposable
    {
        private Element _preview;
        private AppBtnBarElement _appBtns;
        private TextEditorElement _r;
        private TextEditorElement _g;
        private TextEditorElement _b;
        private TextEditorElement _hex;
        private CaptionElement _labelR;
        private CaptionElement _labelG;
        private CaptionElement _labelB;
        private CaptionElement _labelHex;
        private GridPanel _panel;
        private bool _updating = false;
        private const string c_hexChar = "abcdefABCDEF";

        public CustomColorElement()
        {

            Style = new C1.Framework.Style();
            // The preview width is fixed and scaled; its height comes from spanning all four grid
            // rows.
            _preview = new Element() { Style = new C1.Framework.Style(), Width = HighDpi.Scale(60) };
            _r = new TextEditorElement();
            // Three characters are enough for 0–255. The hex box allows six, for an RRGGBB value.
            _r.TextBox.MaxLength = 3;
            _g = new TextEditorElement();
            _g.TextBox.MaxLength = 3;
            _b = new TextEditorElement();
            _b.TextBox.MaxLength = 3;
            _hex = new TextEditorElement();
            _hex.TextBox.MaxLength = 6;
            _labelR = new CaptionElement("R:");
            _labelG = new CaptionElement("G:");
            _labelB = new CaptionElement("B:");
            _labelHex = new CaptionElement("Hex:");
            _appBtns = new AppBtnBarElement();
            _appBtns.OkClick += OnOkClick;
            _appBtns.CancelClick += OnCancelClick;
            // The R, G and B boxes commit on EndEdit and filter keystrokes to digits. The hex box
            // commits on EndEdit only.
            _r.EndEdit += OnTextChanged;
            _r.TextBox.KeyPress += TextBoxKeyPress;
            _b.EndEdit += OnTextChanged;
            _b.TextBox.KeyPress += TextBoxKeyPress;
            _g.EndEdit += OnTextChanged;
            _g.TextBox.KeyPress += TextBoxKeyPress;
            _hex.EndEdit += OnHexChanged;

            _panel = new GridPanel();
            // The preview fills column 0 across all four rows, with labels in column 1 and editors
            // in column 2.
            _panel[0, 0].RowSpan = 4;
            _panel[0, 0].Element = _preview;
            _panel[0, 1].Element = _labelR;
            _panel[0, 2].Element = _r;
            _panel[1, 1].Element = _labelG;
            _panel[1, 2].Element = _g;
            _panel[2, 1].Element = _labelB;
            _panel[2, 2].Element = _b;
            _panel[3, 1].Element = _labelHex;
            _panel[3, 2].Element = _hex;

            this.Children.Add(_panel);
            this.Children.Add(_appBtns);
        }

        /// <summary>
        /// Does nothing unless all three boxes parse as integers, so an empty box leaves Value
        /// unchanged. Each channel is clamped to 0–255 (for example, 300 becomes 255), and alpha is
        /// always 255.
        /// </summary>
        private void Update()
        {
            int r, g, b;
            if (!_updating && int.TryParse(_r.Text, out r) && int.TryParse(_g.Text, out g) && int.TryParse(_b.Text, out b))
            {
                r = Math.Min(255, Math.Max(0, r));
                g = Math.Min(255, Math.Max(0, g));
                b = Math.Min(255, Math.Max(0, b));
                Value = Color.FromArgb(255, r, g, b);
            }
        }

        private void TextBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace reach the text box; every other key is marked handled and
            // dropped.
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != '\b')
                e.Handled = true;
        }

        private void HexKeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !c_hexChar.Contains(e.KeyChar))
                e.Handled = true;
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            Update();
        }

        /// <summary>
        /// The hex text is read as a number, so "FF8000" gives 0xFF8000. Color.FromArgb(int) takes
        /// alpha from the top byte, which is 0 here; the setter's call to Update then rebuilds the
        /// colour opaque.
        /// </summary>
        private void OnHexChanged(object sender, EventArgs e)
        {
            int rgb;
            if (!_updating && int.TryParse(_hex.Text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
            {
                Value = Color.FromArgb(rgb);
            }
        }

        /// <summary>
        /// The only place ValueChanged is raised, so listeners see the colour only once OK confirms
        /// it.
        /// </summary>
        private void OnOkClick(object sender, EventArgs e)
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            // Closes the drop-down only if the host control's parent is a DropDownForm; the edited
            // value is not rolled back.
            if (base.HostControl != null)
                (base.HostControl.Parent as DropDownForm)?.Close();
        }

        public event EventHandler ValueChanged;

        public Color Value
        {
            get
            {
                return _preview.Style.BackColor;
            }
            set
            {
                // Color equality also compares how the colour was built, so a named colour and its
                // component-built twin both pass this check.
                if (_preview.Style.BackColor != value)
                {
                    _preview.Style.BackColor = value;
                    _preview.SetDirty();
                    _updating = true;
                    _r.Text = value.R.ToString();
                    _g.Text = value.G.ToString();
                    _b.Text = value.B.ToString();
                    // Only the low 24 bits are written, in uppercase hex without padding; for
                    // example, pure blue shows "FF" rather than "0000FF".
                    _hex.Text = (value.ToArgb() & 0xFFFFFF).ToString("X");
                    _updating = false;
                    // Re-reads the boxes just written and assigns an opaque colour. From a hex
                    // entry of "FF8000", the boxes hold 255, 128 and 0, so Value becomes
                    // FromArgb(255, 255, 128, 0). The nested set stops once the rebuilt colour
                    // equals the stored one.
                    Update();
                }
            }
        }

        public override void ApplyStyle(RulesManagerStyles theme)
        {
            base.ApplyStyle(theme);
            // Styles each element inside the grid's rows, since the grid panel itself sits between
            // them and this column panel.
            foreach (GridRow r in _panel.Children)
            {
                foreach (var child in r.Children)
                {
                    if (child is IStyledElement e)
                    {
                        e.ApplyStyle(theme);
                    }
                }
            }
            Style.Border = HighDpi.Scale(1);
        }

        protected override BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            return theme?.DropDowns.Form;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(_appBtns != null)
                {
                    _appBtns.OkClick -= OnOkClick;
                    _appBtns.CancelClick -= OnCancelClick;
                    _appBtns.Dispose();
                }
                DisposeEditor(_r);
                DisposeEditor(_g);
                DisposeEditor(_b);
                DisposeEditor(_hex);
            }
        }

        /// <summary>
        /// Detaches the commit and key handlers only when the editor has a TextBox, then disposes
        /// the editor.
        /// </summary>
        private void DisposeEditor(TextEditorElement textbox)
        {
            if(textbox!= null)
            {
                if (textbox.TextBox != null)
                {
                    textbox.EndEdit -= OnTextChanged;
                    textbox.TextBox.KeyPress -= TextBoxKeyPress;
                }
                textbox.Dispose();
            }
        }
    }
}
