using System;
using System.Drawing;
using C1.Framework;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Defines indexed access collection to
	/// <see cref="InputStyle"/> <see cref="Font"/> deltas.
	/// </summary>
	public class StyleFontSet
	{
		private static string[] _fontNames;
		private static int _count;
		static StyleFontSet()
		{
			_fontNames = Enum.GetNames(typeof(StyleFont));
			_count = _fontNames.Length;
		}
		private static bool TryParseFontName(string fontName, out int styleFontIndex)
		{
			if (!string.IsNullOrEmpty(fontName))
			{
				for (int i = 1; i < _count; i++)
				{
					if (fontName.Equals(_fontNames[i], StringComparison.OrdinalIgnoreCase))
					{
						styleFontIndex = i;
						return true;
					}
				}
			}
			styleFontIndex = 0;
			return false;
		}

		private StyleFontDelta[] _deltas;

		/// <summary>
		/// Unlike the other sets, every slot gets a delta, including index 0. Each delta notifies
		/// the style by itself.
		/// </summary>
		internal StyleFontSet(InputStyle inputStyle)
		{
			_deltas = new StyleFontDelta[_count];
			for (int i = 0; i < _count; i++)
			{
				_deltas[i] = new StyleFontDelta(inputStyle);
			}
		}

		/// <summary>
		/// Access font delta by indexer.
		/// </summary>
		/// <param name="styleFont">A well-known value of font delta to be retrieved or altered.</param>
		/// <returns>A <see cref="StyleFontDelta"/> instance of the corresponding font delta.</returns>
		public StyleFontDelta this[StyleFont styleFont]
		{
			get
			{
				return _deltas[(int)styleFont];
			}
		}

		/// <summary>
		/// ClearCache only drops the cached fonts; the configured deltas are kept.
		/// </summary>
		internal void ClearCache()
		{
			for (int i = 0; i < _count; i++)
			{
				_deltas[i].ClearFontCache();
			}
		}

		/// <summary>
		/// Each delta notifies the style only if it had some setting.
		/// </summary>
		internal void Clear()
		{
			for (int i = 0; i < _count; i++)
			{
				_deltas[i].Reset();
			}
		}
	}
}
