/*
 * Stores one palette color with its display name and description; only code in this assembly can
 * create an entry, while anyone holding one can recolor it or change its description.
 */
using System.Windows.Media;

namespace BELVIVAN.ColorPicker
{
    public class ColorPaletteEntry
    {
        Color _color;
        string _colorName;
        string _description;

        /// <summary>
        /// Names the entry from the color's ToString text, the same rule SetColor(Color) applies.
        /// </summary>
        internal ColorPaletteEntry(Color color)
        {
            _color = color;
            _colorName = _color.ToString();
            _description = string.Empty;
        }

        internal ColorPaletteEntry(Color color, string colorName)
            : this(color, colorName, string.Empty)
        {
        }

        internal ColorPaletteEntry(Color color, string colorName, string description)
        {
            _color = color;
            _colorName = colorName;
            _description = description;
        }

        public Color Color
        {
            get { return _color; }
        }

        public string ColorName
        {
            get { return _colorName; }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public void SetColor(Color color)
        {
            _color = color;
            _colorName = _color.ToString();
        }

        /// <summary>
        /// Leaves the description untouched, so a recolored entry keeps its old label.
        /// </summary>
        public void SetColor(Color color, string colorName)
        {
            _color = color;
            _colorName = colorName;
        }
    }
}
