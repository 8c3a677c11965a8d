using System;
using System.Drawing;
using System.Drawing.Text;
using System.Collections.Generic;
using C1.Framework;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Defines a differential configuration of <see cref="Font"/> properties.
	/// </summary>
	public class StyleFontDelta
	{
		InputStyle _inputStyle;
		Dictionary<Font, Font> _fontCache;
		Font _lastBaseFont;
		Font _lastBaseResult;

		#region Family names and cache

		static FontFamily[] _fontFamilies;

		static StyleFontDelta()
		{
			// The family list is captured once per process. Fonts installed after that are not
			// found by name.
			using (InstalledFontCollection installedFontCollection = new InstalledFontCollection())
			{
				_fontFamilies = installedFontCollection.Families;
			}
		}

		private static FontFamily SearchFontFamily(string name)
		{
			// Matching uses the family name for language 0, compared without regard to case. An
			// empty name never matches.
			if (name.Length > 0)
			{
				for (int i = 0; i < _fontFamilies.Length; i++)
				{
					if (name.Equals(_fontFamilies[i].GetName(0), StringComparison.OrdinalIgnoreCase))
					{
						return _fontFamilies[i];
					}
				}
			}
			return null;
		}

		#endregion

		#region Implementation

		[Flags]
		private enum UseFlags
		{
			None = 0,
			SpecificFont = 0x0001,
			FamilyName = 0x0002,
			Size = 0x0004,
			SizeFactor = 0x0008,
			SizeDelta = 0x0010,
			MaxSize = 0x0020,
			MinSize = 0x0040,
			Bold = 0x0080,
			Italic = 0x0100,
			Strikeout = 0x0200,
			Underline = 0x0400,
		}

		string _familyName = string.Empty;
		float _size = 9.0f;
		float _minSize = float.NaN;
		float _maxSize = float.NaN;
		float _sizeFactor = 1.0f;

		internal StyleFontDelta(InputStyle inputStyle)
		{
			_inputStyle = inputStyle;
		}

		/// <summary>
		/// A delta is empty only when no Use flag is set. Stored field values alone do not count.
		/// </summary>
		internal bool IsEmpty()
		{
			return _useFlags == UseFlags.None;
		}

		UseFlags _useFlags;
		Font _specificFont;
		FontStyle _style;
		float _sizeDelta;

		/// <summary>
		/// Gets or sets a specific <see cref="Font"/> instance to ignore all other configurations.
		/// </summary>
		public Font SpecificFont
		{
			get
			{
				return _specificFont;
			}
			set
			{
				Font oldFont = _specificFont;
				if (oldFont == null && value != null || oldFont != null && !oldFont.Equals(value))
				{
					_specificFont = value;
					SetFlag(UseFlags.SpecificFont, value != null);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the font family name of the font.
		/// </summary>
		public string FamilyName
		{
			get
			{
				return _familyName;
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				if (!_familyName.Equals(value, StringComparison.OrdinalIgnoreCase))
				{
					_familyName = value;
					// An unknown family name is stored, but its flag is cleared, so GetFont falls
					// back to the base font family.
					SetFlag(UseFlags.FamilyName, SearchFontFamily(value) != null);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicates if the font is bold.
		/// </summary>
		public bool Bold
		{
			get
			{
				return (_style & FontStyle.Bold) == FontStyle.Bold;
			}
			set
			{
				// Setting the same value for the first time still marks the style as explicitly
				// used, so it will override the base font.
				if (!GetFlag(UseFlags.Bold) || Bold != value)
				{
					if (value)
					{
						_style |= FontStyle.Bold;
					}
					else
					{
						_style &= ~FontStyle.Bold;
					}
					SetFlag(UseFlags.Bold, true);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicates if the font is italic.
		/// </summary>
		public bool Italic
		{
			get
			{
				return (_style & FontStyle.Italic) == FontStyle.Italic;
			}
			set
			{
				if (!GetFlag(UseFlags.Italic) || Italic != value)
				{
					if (value)
					{
						_style |= FontStyle.Italic;
					}
					else
					{
						_style &= ~FontStyle.Italic;
					}
					SetFlag(UseFlags.Italic, true);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicates if the font has strikeout line drawing.
		/// </summary>
		public bool Strikeout
		{
			get
			{
				return (_style & FontStyle.Strikeout) == FontStyle.Strikeout;
			}
			set
			{
				if (!GetFlag(UseFlags.Strikeout) || Strikeout != value)
				{
					if (value)
					{
						_style |= FontStyle.Strikeout;
					}
					else
					{
						_style &= ~FontStyle.Strikeout;
					}
					SetFlag(UseFlags.Strikeout, true);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicates if the font has underline line drawing.
		/// </summary>
		public bool Underline
		{
			get
			{
				return (_style & FontStyle.Underline) == FontStyle.Underline;
			}
			set
			{
				if (!GetFlag(UseFlags.Underline) || Underline != value)
				{
					if (value)
					{
						_style |= FontStyle.Underline;
					}
					else
					{
						_style &= ~FontStyle.Underline;
					}
					SetFlag(UseFlags.Underline, true);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the size (in points) of the new font.
		/// </summary>
		public float Size
		{
			get
			{
				return _size;
			}
			set
			{
				// Values outside 0.1 to 1000 points, NaN and infinity are ignored silently, and
				// the flag stays unchanged.
				if (value < 0.1f || value > 1000.0f || float.IsInfinity(value) || float.IsNaN(value))
				{
					return;
				}
				if (!GetFlag(UseFlags.Size) || _size != value)
				{
					_size = value;
					SetFlag(UseFlags.Size, true);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum size (in points) of the new font.
		/// </summary>
		public float MinSize
		{
			get
			{
				return _minSize;
			}
			set
			{
				if (float.IsNaN(value) || value < 0.1f || value > 1000.0f || float.IsInfinity(value))
				{
					return;
				}
				if (!GetFlag(UseFlags.MinSize) || _minSize != value)
				{
					_minSize = value;
					SetFlag(UseFlags.MinSize, true);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum size (in points) of the new font.
		/// </summary>
		public float MaxSize
		{
			get
			{
				return _maxSize;
			}
			set
			{
				if (float.IsNaN(value) || value < 0.1f || value > 1000.0f || float.IsInfinity(value))
				{
					return;
				}
				if (!GetFlag(UseFlags.MaxSize) || _maxSize != value)
				{
					_maxSize = value;
					SetFlag(UseFlags.MaxSize, true);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the factor to scale the base font's size (in points).
		/// </summary>
		public float SizeFactor
		{
			get
			{
				return _sizeFactor;
			}
			set
			{
				// No range check is made here. The size later goes through the min/max or the
				// 0.1–1000 clamp in GetFont.
				if (!GetFlag(UseFlags.SizeFactor) || _sizeFactor != value)
				{
					_sizeFactor = value;
					SetFlag(UseFlags.SizeFactor, true);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the delta to offset the base font's size (in points).
		/// </summary>
		public float SizeDelta
		{
			get
			{
				return _sizeDelta;
			}
			set
			{
				if (!GetFlag(UseFlags.SizeDelta) || _sizeDelta != value)
				{
					_sizeDelta = value;
					SetFlag(UseFlags.SizeDelta, true);
					NotifyChanged();
				}
			}
		}
		/// <summary>
		/// returns Font instance corresponding to the base font with modifications
		/// </summary>
		/// <param name="baseFont">The font the modifications are applied to.</param>
		/// <param name="fontZoomFactor">The zoom factor applied to font sizes.</param>
		/// <returns>The resulting <see cref="Font"/>.</returns>
		public Font GetFont(Font baseFont, float fontZoomFactor = 1.0f)
		{
			// return the specified font (if there's one) right away w/o caring for baseFont
			if (_specificFont != null)
			{
				// This cached result does not depend on the zoom. ClearFontCache must run when the
				// zoom factor changes.
				if (_lastBaseResult != null)
				{
					return _lastBaseResult;
				}
				Font result = _specificFont;
				if (Math.Abs(fontZoomFactor - 1.0f) > 1e-5f)
				{
					result = new Font(result.FontFamily,
						ScaleFontSize(result.Size, fontZoomFactor), result.Style, result.Unit,
						result.GdiCharSet, result.GdiVerticalFont);
				}
				_lastBaseResult = result;
				return result;
			}

			// return the base font right away if there's no any modifications to it
			if (baseFont == null || _useFlags == 0 && fontZoomFactor == 1.0f)
			{
				return baseFont;
			}

			// return the last calculated result
			if (baseFont.Equals(_lastBaseFont))
			{
				return _lastBaseResult;
			}

			// once the base font is changed, enable caching
			if (_lastBaseFont != null)
			{
				if (_fontCache == null)
				{
					_fontCache = new Dictionary<Font, Font>();
				}
				else if (_fontCache.TryGetValue(baseFont, out var result))
				{
					return result;
				}
			}

			// the transformer is activated so calculate properties for the font
			FontFamily useFamily;
			if (GetFlag(UseFlags.FamilyName))
			{
				useFamily = SearchFontFamily(_familyName);
			}
			else
			{
				useFamily = baseFont.FontFamily;
			}
			float useSize;
			if (GetFlag(UseFlags.Size))
			{
				useSize = ScaleFontSize(_size, fontZoomFactor);
			}
			else
			{
				// Order is scale, offset, then clamp. For example, base 10pt, factor 1.2 and delta
				// 2 at zoom 1 give 14pt, which MaxSize 13 cuts to 13.
				useSize = baseFont.SizeInPoints;
				if (GetFlag(UseFlags.SizeFactor))
				{
					useSize *= _sizeFactor;
				}
				if (GetFlag(UseFlags.SizeDelta))
				{
					useSize += ScaleFontSize(_sizeDelta, fontZoomFactor);
				}
				if (GetFlag(UseFlags.MinSize))
				{
					float minSize = ScaleFontSize(_minSize, fontZoomFactor);
					if (useSize < minSize)
					{
						useSize = minSize;
					}
				}
				else if (useSize < 0.1f)
				{
					useSize = 0.1f;
				}
				if (GetFlag(UseFlags.MaxSize))
				{
					float maxSize = ScaleFontSize(_maxSize, fontZoomFactor);
					if (useSize > maxSize)
					{
						useSize = maxSize;
					}
				}
				else if (useSize > 1000.0f)
				{
					useSize = 1000.0f;
				}
			}
			// Each used style bit replaces the matching bit of the base font. Unused bits pass
			// through from the base font.
			FontStyle useStyle = baseFont.Style;
			if (GetFlag(UseFlags.Bold))
			{
				useStyle &= ~FontStyle.Bold;
				useStyle |= (_style & FontStyle.Bold);
			}
			if (GetFlag(UseFlags.Italic))
			{
				useStyle &= ~FontStyle.Italic;
				useStyle |= (_style & FontStyle.Italic);
			}
			if (GetFlag(UseFlags.Strikeout))
			{
				useStyle &= ~FontStyle.Strikeout;
				useStyle |= (_style & FontStyle.Strikeout);
			}
			if (GetFlag(UseFlags.Underline))
			{
				useStyle &= ~FontStyle.Underline;
				useStyle |= (_style & FontStyle.Underline);
			}
			// Some families lack certain styles, and building the Font with such a style would
			// fail, so a nearby style is chosen instead.
			if (!useFamily.IsStyleAvailable(useStyle))
			{
				useStyle = GetAvailableStyle(useFamily, useStyle);
			}

			// calculate properly and save
			Font font = new Font(useFamily, useSize, useStyle, GraphicsUnit.Point, 1, false);
			// The dictionary exists whenever _lastBaseFont is set, because the branch above
			// creates it.
			if (_lastBaseFont != null)
			{
				// normal calculation, and result is recorded
				_fontCache.Add(baseFont, font);
			}
			else
			{
				// at the first time, just record the input and result
				_lastBaseFont = baseFont;
				_lastBaseResult = font;
			}
			return font;
		}

		public void ClearFontCache()
		{
			if (_fontCache != null)
			{
				_fontCache.Clear();
			}

			// clear font cache in order to re-do GetFont once new zoom factor become actived
			_lastBaseFont = null;
			_lastBaseResult = null;
		}

		public void Reset()
		{
			ClearFontCache();
			// A delta with no flags gives no notification, which avoids redundant refreshes.
			if (_useFlags != 0)
			{
				_fontCache = null;
				_useFlags = UseFlags.None;
				_specificFont = null;
				_familyName = string.Empty;
				_style = 0;
				_size = 9.0f;
				_minSize = float.NaN;
				_maxSize = float.NaN;
				_sizeFactor = 1.0f;
				_sizeDelta = 0.0f;
				_inputStyle.NotifyStyleChanged();
			}
		}

		private void SetFlag(UseFlags flag, bool value)
		{
			if (value)
			{
				_useFlags |= flag;
			}
			else
			{
				_useFlags &= ~flag;
			}
		}

		private bool GetFlag(UseFlags flag)
		{
			return (_useFlags & flag) == flag;
		}

		private void NotifyChanged()
		{
			// clear the cache immediately whatever the cause might be
			ClearFontCache();

			_inputStyle.NotifyStyleChanged();
		}

		private static float ScaleFontSize(float size, float fontZoomFactor)
		{
			// round to 1/1000 since 1/72 is just 0.01
			return (float)(Math.Round(size * fontZoomFactor * 1000.0) / 1000.0);
		}

		/// <summary>
		/// The fallback order is: plain, italic, bold, bold italic, regular, then italic and bold
		/// without the underline and strikeout bits. Bold italic is used as the last resort.
		/// </summary>
		static FontStyle GetAvailableStyle(FontFamily ff, FontStyle fs)
		{
			fs &= ~(FontStyle.Bold | FontStyle.Italic);
			if (!ff.IsStyleAvailable(fs))
			{
				fs |= FontStyle.Italic;
				if (!ff.IsStyleAvailable(fs))
				{
					fs &= ~FontStyle.Italic;
					fs |= FontStyle.Bold;
					if (!ff.IsStyleAvailable(fs))
					{
						fs |= FontStyle.Italic;
						if (!ff.IsStyleAvailable(fs))
						{
							fs = FontStyle.Regular;
							if (!ff.IsStyleAvailable(fs))
							{
								fs = FontStyle.Italic;
								if (!ff.IsStyleAvailable(fs))
								{
									fs = FontStyle.Bold;
									if (!ff.IsStyleAvailable(fs))
									{
										fs |= FontStyle.Italic;
									}
								}
							}
						}
					}
				}
			}
			return fs;
		}

		#endregion
	}
}
