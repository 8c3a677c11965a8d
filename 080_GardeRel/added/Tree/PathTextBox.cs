// The theme tree's description line (ThemeTreeControl.Control.cs, pcDescription), in no part, written from that caller:
// a read-only text box showing the selected item's path ("Parent\Child\Item"). Text keeps the whole path; where
// it is wider than the box, the box shows its last parts after "...\", dropping parts from the front.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GardeRel.Controls.ThemeTree
{
    /// <summary>A read-only text box showing a '\'-separated path, shortened from the front to fit.</summary>
    [ToolboxItem(false)]
    public class PathTextBox : TextBox
    {
        private const string c_Ellipsis = "...\\";
        private string _path = string.Empty;
        private bool _showing;

        public PathTextBox()
        {
            ReadOnly = true;
            TabStop = false;
        }

        /// <summary>The whole path; the box may show it shortened.</summary>
        public override string Text
        {
            // While the shown text is set, the base class reads back what it shows.
            get { return _showing ? base.Text : _path; }
            set
            {
                if (_showing)
                {
                    base.Text = value;
                    return;
                }
                _path = value ?? string.Empty;
                ShowPath();
            }
        }

        /// <summary>The text the box shows.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DisplayedText
        {
            get
            {
                _showing = true;
                try { return base.Text; }
                finally { _showing = false; }
            }
        }

        /// <summary>
        /// Gives path, or where it is wider than width, its last parts after "...\": the parts are dropped from the
        /// front one by one; the last part is kept even when it alone does not fit.
        /// </summary>
        public static string Shorten(string path, Font font, int width)
        {
            if (string.IsNullOrEmpty(path) || width <= 0 || Measure(path, font) <= width)
                return path;
            string rest = path;
            int slash;
            while ((slash = rest.IndexOf('\\')) >= 0)
            {
                rest = rest.Substring(slash + 1);
                if (Measure(c_Ellipsis + rest, font) <= width)
                    break;
            }
            return rest == path ? path : c_Ellipsis + rest;
        }

        private static int Measure(string text, Font font)
        {
            return TextRenderer.MeasureText(text, font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine).Width;
        }

        private void ShowPath()
        {
            string shown = Shorten(_path, Font, ClientSize.Width);
            _showing = true;
            try
            {
                if (base.Text != shown)
                    base.Text = shown;
            }
            finally
            {
                _showing = false;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ShowPath();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            ShowPath();
        }
    }
}
