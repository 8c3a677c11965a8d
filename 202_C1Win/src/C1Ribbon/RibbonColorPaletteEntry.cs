/*
 * Holds one color of a RibbonColorPalette together with its palette, a name and a description. The
 * palette is fixed at construction, color and name change only through SetColor, and Description
 * can be set freely.
 */
#pragma warning disable 1591

using System.ComponentModel;
using System.Drawing;

using C1.Framework;

namespace C1.Win.C1Ribbon
{
	public class RibbonColorPaletteEntry
	{
		private RibbonColorPalette _palette;
		private Color _color;
		private string _colorName;
		private string _description;

		internal RibbonColorPaletteEntry(RibbonColorPalette palette, Color color)
		{
			_palette = palette;
			_color = color;
			// Only named colors get a name from the color itself; any other color starts with an
			// empty name.
			if (color.IsNamedColor)
			{
				_colorName = color.Name;
			}
			else
			{
				_colorName = string.Empty;
			}
			_description = string.Empty;
		}

		internal RibbonColorPaletteEntry(RibbonColorPalette palette, Color color, string colorName) : this(palette, color, colorName, string.Empty)
		{
		}

		internal RibbonColorPaletteEntry(RibbonColorPalette palette, Color color, string colorName, string description)
		{
			_palette = palette;
			_color = color;
			_colorName = colorName;
			_description = description;
		}

		public RibbonColorPalette Palette
		{
			get
			{
				return _palette;
			}
		}

		public Color Color
		{
			get
			{
				return _color;
			}
		}

		public string ColorName
		{
			get
			{
				return _colorName;
			}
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
			if (color.IsNamedColor)
			{
				_colorName = color.Name;
			}
			else
			{
				_colorName = string.Empty;
			}
		}

		/// <summary>
		/// Unlike SetColor(Color), this keeps the given name even for a named color, and neither
		/// overload touches Description.
		/// </summary>
		public void SetColor(Color color, string colorName)
		{
			_color = color;
			_colorName = colorName;
		}
	}
}
