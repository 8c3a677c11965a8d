// The colour lists of the theme tree's colour drop-down (074's ColorDropDownForm, read for this edition), written
// from that caller: an owner-drawn list of the web or the system colours, each row a swatch and the colour's
// name, with the selected colour read and set as a Color and some colours hidden.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GardeRel.Controls.ThemeTree.Editors
{
    /// <summary>An owner-drawn list of named colours: the web colours or the system colours.</summary>
    [ToolboxItem(false)]
    public class ColorListBox : ListBox
    {
        private ShowColors _showColors = ShowColors.Custom;
        private Color[] _hiddenColors;

        public ColorListBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        /// <summary>Which colours the list shows; Custom shows none.</summary>
        [DefaultValue(ShowColors.Custom)]
        public ShowColors ShowColors
        {
            get { return _showColors; }
            set
            {
                if (_showColors == value)
                    return;
                _showColors = value;
                FillItems();
            }
        }

        /// <summary>Colours left out of the list; null hides none.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color[] HiddenColors
        {
            get { return _hiddenColors; }
            set
            {
                _hiddenColors = value;
                FillItems();
            }
        }

        /// <summary>
        /// The selected colour, Color.Empty when none. Setting a colour the list lacks clears the selection. A system
        /// colour is found only as itself; an unnamed colour is found in the web list by its ARGB value.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color SelectedColor
        {
            get { return SelectedIndex < 0 ? Color.Empty : (Color)Items[SelectedIndex]; }
            set { SelectedIndex = IndexOfColor(value); }
        }

        private int IndexOfColor(Color color)
        {
            for (int i = 0; i < Items.Count; i++)
                if (((Color)Items[i]).Equals(color))
                    return i;
            if (_showColors == ShowColors.Web && !color.IsEmpty && !color.IsNamedColor)
            {
                int argb = color.ToArgb();
                for (int i = 0; i < Items.Count; i++)
                    if (((Color)Items[i]).ToArgb() == argb)
                        return i;
            }
            return -1;
        }

        private bool IsHidden(Color color)
        {
            if (_hiddenColors != null)
                foreach (Color c in _hiddenColors)
                    if (c.Equals(color))
                        return true;
            return false;
        }

        private void FillItems()
        {
            Color selected = SelectedColor;
            List<Color> colors = new List<Color>();
            if (_showColors != ShowColors.Custom)
            {
                foreach (KnownColor kc in Enum.GetValues(typeof(KnownColor)))
                {
                    Color c = Color.FromKnownColor(kc);
                    if (c.IsSystemColor != (_showColors == ShowColors.SystemColors) || IsHidden(c))
                        continue;
                    colors.Add(c);
                }
                // System colours are listed by name; web colours in the order of KnownColor (Transparent first).
                if (_showColors == ShowColors.SystemColors)
                    colors.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
            }
            BeginUpdate();
            try
            {
                Items.Clear();
                foreach (Color c in colors)
                    Items.Add(c);
                SelectedIndex = IndexOfColor(selected);
            }
            finally
            {
                EndUpdate();
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                Color color = (Color)Items[e.Index];
                Rectangle swatch = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 22, Math.Max(1, e.Bounds.Height - 5));
                using (Brush b = new SolidBrush(color))
                    e.Graphics.FillRectangle(b, swatch);
                e.Graphics.DrawRectangle(SystemPens.WindowText, swatch);
                Rectangle text = Rectangle.FromLTRB(swatch.Right + 4, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom);
                TextRenderer.DrawText(e.Graphics, color.Name, e.Font ?? Font, text, e.ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            }
            e.DrawFocusRectangle();
        }
    }
}
