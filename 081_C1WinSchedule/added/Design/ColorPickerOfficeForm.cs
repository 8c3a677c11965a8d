// The colour drop-down form the schedule's colour editor (src/C1/Design/ColorPickerUITypeEditor.cs) opens, which
// no part holds: a grid of theme and standard colours and a "More colors..." button; a click chooses the colour
// and closes the form with OK. The editor reads and writes it through its Color property.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Design
{
    [ToolboxItem(false)]
    internal class ColorPickerOfficeForm : Form
    {
        private static readonly Color[] s_colors =
        {
            Color.White, Color.Black, Color.FromArgb(238, 236, 225), Color.FromArgb(31, 73, 125), Color.FromArgb(79, 129, 189),
            Color.FromArgb(192, 80, 77), Color.FromArgb(155, 187, 89), Color.FromArgb(128, 100, 162), Color.FromArgb(75, 172, 198),
            Color.FromArgb(247, 150, 70), Color.FromArgb(192, 0, 0), Color.Red, Color.FromArgb(255, 192, 0), Color.Yellow,
            Color.FromArgb(146, 208, 80), Color.FromArgb(0, 176, 80), Color.FromArgb(0, 176, 240), Color.FromArgb(0, 112, 192),
            Color.FromArgb(0, 32, 96), Color.FromArgb(112, 48, 160)
        };

        private Color _color = Color.Empty;

        public ColorPickerOfficeForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            var swatches = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(4) };
            foreach (Color c in s_colors)
            {
                var swatch = new Button { BackColor = c, Size = new Size(18, 18), Margin = new Padding(2), FlatStyle = FlatStyle.Flat, Tag = c };
                swatch.FlatAppearance.BorderSize = 1;
                swatch.Click += (s, e) => Choose((Color)((Button)s).Tag);
                swatches.Controls.Add(swatch);
            }
            var more = new Button { Text = "More colors...", Dock = DockStyle.Bottom, Height = 24 };
            more.Click += (s, e) =>
            {
                using (var dialog = new ColorDialog { Color = _color, FullOpen = true })
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                        Choose(dialog.Color);
                }
            };
            Controls.Add(swatches);
            Controls.Add(more);
            ClientSize = new Size(10 * 22 + 8, 2 * 22 + 8 + 24);
        }

        /// <summary>The chosen colour (the current one until a colour is chosen).</summary>
        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>Chooses the colour and closes the form with OK.</summary>
        internal void Choose(Color color)
        {
            _color = color;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
