using System;
using System.Drawing;
using C1.Framework;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Defines indexed access collection to
	/// <see cref="InputStyle"/> <see cref="Color"/>.
	/// </summary>
	public class StyleColorSet
	{
		private static string[] _colorNames;
		private static int _count;
		static StyleColorSet()
		{
			_colorNames = Enum.GetNames(typeof(StyleColor));
			_count = _colorNames.Length;
		}
		/// <summary>
		/// Index 0 is skipped, so the first enum name never parses and slot 0 stays reserved.
		/// </summary>
		private static bool TryParseColorName(string colorName, out int styleColorIndex)
		{
			if (!string.IsNullOrEmpty(colorName))
			{
				for (int i = 1; i < _count; i++)
				{
					if (colorName.Equals(_colorNames[i], StringComparison.OrdinalIgnoreCase))
					{
						styleColorIndex = i;
						return true;
					}
				}
			}
			styleColorIndex = 0;
			return false;
		}

		// -------------------------------------------------------------------
		// instance

		private InputStyle _inputStyle;
		private Color[] _colors;
		private Brush[] _brushes;

		/// <summary>
		/// Each slot of _brushes caches a SolidBrush built lazily from the color in the same slot.
		/// </summary>
		internal StyleColorSet(InputStyle inputStyle)
		{
			_inputStyle = inputStyle;
			_colors = new Color[_count];
			_brushes = new Brush[_count];
		}

		/// <summary>
		/// Access color by indexer.
		/// </summary>
		/// <param name="styleColor">A well-known value of color to be retrieved or altered.</param>
		/// <returns>A <see cref="Color"/> instance of the corresponding color.</returns>
		public Color this[StyleColor styleColor]
		{
			get
			{
				return _colors[(int)styleColor];
			}
			set
			{
				int index = (int)styleColor;
				// Index 0 is read-only and always stays Color.Empty.
				if (_colors[index] != value && index > 0)
				{
					_colors[index] = value;
					// The stale brush is disposed so the next GetBrush call rebuilds it with the
					// new color.
					Brush brush = _brushes[index];
					if (brush != null)
					{
						_brushes[index] = null;
						brush.Dispose();
					}
					_inputStyle.NotifyStyleChanged();
				}
			}
		}

		/// <summary>
		/// Returns an immutable brush of the given color set by the style color index.
		/// </summary>
		/// <param name="styleColor">A well-known value of color whose brush is to be retrieved.</param>
		/// <returns>A <see cref="Brush"/> of the corresponding color, or null if the color is empty.</returns>
		public Brush GetBrush(StyleColor styleColor)
		{
			int index = (int)styleColor;
			Brush brush = _brushes[index];
			if (brush == null)
			{
				Color color = _colors[index];
				if (!color.IsEmpty)
				{
					// The brush is cached and owned by the set. Callers must not dispose it, which
					// matches DisposeBrushAfterUse returning false.
					brush = new SolidBrush(color);
					_brushes[index] = brush;
				}
			}
			return brush;
		}

		class BrushProvider : IBrushProvider
		{
			private StyleColorSet _colorSet;
			private StyleColor _styleColor;

			internal BrushProvider(StyleColorSet colorSet, StyleColor styleColor)
			{
				_colorSet = colorSet;
				_styleColor = styleColor;
			}

			public bool DisposeBrushAfterUse
			{
				get { return false; }
			}

			public Brush GetBrush(Rectangle brushRect)
			{
				return _colorSet.GetBrush(_styleColor);
			}

			public Color GetBrushColor()
			{
				return _colorSet[_styleColor];
			}
		}

		internal IBrushProvider GetBrushProvider(StyleColor styleColor)
		{
			return new BrushProvider(this, styleColor);
		}

		internal void Clear()
		{
			for (int i = 1; i < _count; i++)
			{
				_colors[i] = Color.Empty;
				Brush brush = _brushes[i];
				if (brush != null)
				{
					_brushes[i] = null;
					brush.Dispose();
				}
			}
		}
	}
}
