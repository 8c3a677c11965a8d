/*
 * Creates and shares Win32 GDI font handles for text drawn at a given angle, size, style and
 * resolution. FontHandleCache.GetFont is the entry point: it builds a hash from the requested
 * attributes and returns a matching cached FontHandle after AddRef. Otherwise it evicts
 * unreferenced entries and creates a new handle through CreateFontIndirect. Each thread has its
 * own cache list. Only handles whose count is back at zero can be evicted and deleted, so each
 * GetFont is meant to be balanced by a Release on the returned handle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Util.Win;
using C1.Win;

namespace C1.FenleVel.FontProcessing
{
	/// <summary>
	/// Owns one GDI font object plus the attributes it was built from. Those attributes are the
	/// lookup key and are set only in the constructor, so Hash stays valid for the handle's
	/// lifetime.
	/// </summary>
	internal class FontHandle
	{
		private int _refCount;
		private TextPositionEnum _fontTextPosition;
		private float _fontAngle;
		private string _fontName;
		private float _fontSize;
		private FontStyle _fontStyle;
		private GraphicsUnit _fontUnit;
		private byte _fontGdiCharSet;
		private bool _fontGdiVerticalFont;

		private float _dpiX;
		private float _dpiY;
		private bool _verticalFont;

		/// <summary>
		/// Cached in the constructor; GetFont compares it first, before the field-by-field check.
		/// </summary>
		private int _hash;
		private IntPtr _handle;

		public FontHandle(Font font, string fontName, byte fontGdiCharSet, float fontAngle, TextPositionEnum fontTextPosition, bool forceUnderline, float dpiX, float dpiY, bool verticalFont)
		{
			_refCount = 0;
			_fontAngle = fontAngle;
			_fontTextPosition = fontTextPosition;
			_fontName = fontName;
			_fontSize = font.Size;
			_fontStyle = font.Style;
			if (forceUnderline)
			{
				// Folding a forced underline into the stored style makes the key match the style
				// GetFont computes. A forced-underline request and a font that is underlined by
				// itself therefore share one handle.
				_fontStyle |= FontStyle.Underline;
			}
			_fontUnit = font.Unit;
			_fontGdiCharSet = fontGdiCharSet;
			_fontGdiVerticalFont = font.GdiVerticalFont;
			_dpiX = dpiX;
			_dpiY = dpiY;
			_verticalFont = verticalFont;
			Win32.LOGFONT logFont = CreateLogFont(forceUnderline);
			// The GDI object is created at once; if CreateFontIndirect returns a zero handle it is
			// stored as is, and Dispose then skips the delete.
			_handle = Win32.CreateFontIndirect(logFont);
			// Must run after every key field is set, because the hash is built from them.
			_hash = GetHashCode();
		}

		~FontHandle()
		{
			Dispose();
		}

		/// <summary>
		/// Converts the stored size to points. Document units are 1/300 inch, so 30 units give
		/// 30*72/300 = 7.2 points. Pixel sizes depend on the screen DPI, so 16 px at 96 DPI is 12
		/// points.
		/// </summary>
		private float GetSizeInPoints()
		{
			switch (_fontUnit)
			{
				case GraphicsUnit.Pixel:
					return _fontSize * 72 / GraphicsUtils.ScreenDpiY;
				case GraphicsUnit.Inch:
					return _fontSize * 72;
				case GraphicsUnit.Document:
					return _fontSize * 72 / 300;
				case GraphicsUnit.Millimeter:
					return _fontSize * 72 / 25.4f;
				default:
					// Points, and the engine's world-unit fonts, whose size is in points.
					return _fontSize;
			}
		}

		public Win32.LOGFONT CreateLogFont(bool forceUnderline)
		{
			Win32.LOGFONT logFont = new Win32.LOGFONT();
			// A negative height asks GDI for the character height rather than the cell height,
			// first at screen resolution: 12 points at a screen DPI of 96 give -(12*96/72) = -16.
			logFont.lfHeight = - Utils.Round(GetSizeInPoints() * GraphicsUtils.ScreenDpiY / 72);
			logFont.lfWidth = 0;
			float normalizedAngle = Utils.NormalizeAngle(_fontAngle);
			// Escapement and orientation are in tenths of a degree, so a normalized angle of 90
			// becomes 900. Both are set so the characters rotate together with the baseline.
			logFont.lfEscapement  = Utils.Round((normalizedAngle) * 10);
			logFont.lfOrientation = Utils.Round((normalizedAngle) * 10);
			// An @ prefix selects the face's vertical variant, used for top-to-bottom text.
			logFont.lfFaceName = _verticalFont ? "@" + _fontName : _fontName;
			logFont.lfCharSet = _fontGdiCharSet;
			logFont.lfWeight = ((_fontStyle & FontStyle.Bold) == 0) ? 400 : 700; //FW_NORMAL : FW_BOLD 
			logFont.lfItalic = ((_fontStyle & FontStyle.Italic) == 0) ? (byte)0 : (byte)1;
			logFont.lfUnderline = ((_fontStyle & FontStyle.Underline) == 0 && !forceUnderline) ? (byte)0 : (byte)1;
			logFont.lfStrikeOut = ((_fontStyle & FontStyle.Strikeout) == 0) ? (byte)0 : (byte)1;
			logFont.lfOutPrecision = 0; //OUT_DEFAULT_PRECIS;
			logFont.lfClipPrecision = 0; //CLIP_DEFAULT_PRECIS;
			// Rescales the screen-based height to the target DPI: -16 at a dpiY of 600 with a
			// screen DPI of 96 becomes -100. Sub- and superscript use two thirds of that, about
			// -66.7 before rounding.
			switch (_fontTextPosition)
			{
				case TextPositionEnum.Subscript:
					logFont.lfHeight = Utils.Round(logFont.lfHeight * _dpiY / GraphicsUtils.ScreenDpiY / 1.5f);
					break;
				case TextPositionEnum.Superscript:
					logFont.lfHeight = Utils.Round(logFont.lfHeight * _dpiY / GraphicsUtils.ScreenDpiY / 1.5f);
					break;
				default:
					logFont.lfHeight = Utils.Round(logFont.lfHeight * _dpiY / GraphicsUtils.ScreenDpiY);
					break;
			}
			return logFont;
		}

		public static int GetHashCode(
			TextPositionEnum fontTextPosition, float fontAngle, string fontName, float fontSize, FontStyle fontStyle, GraphicsUnit fontUnit, byte fontGdiCharSet, bool fontGdiVerticalFont, float dpiX, float dpiY, bool verticalFont)
		{
			// Truncating to int makes near values collide, so sizes 12 and 12.5 hash alike. A hash
			// match is therefore only a pre-filter, and GetFont still compares every field.
			return (int)fontTextPosition ^ (int)fontAngle ^ fontName.GetHashCode() ^ (int)fontSize ^ (int)fontStyle ^ (int)fontUnit ^ fontGdiCharSet ^ (fontGdiVerticalFont ? 1 : 0) ^ 
					(int)dpiX ^ (int)dpiY ^ (verticalFont ? 1 : 0);  
		}

		public override int GetHashCode()
		{
			return GetHashCode(_fontTextPosition, _fontAngle, _fontName, _fontSize, _fontStyle, _fontUnit, _fontGdiCharSet, _fontGdiVerticalFont, _dpiX, _dpiY, _verticalFont);
		}

		/// <summary>
		/// Compares the same eleven attributes that feed the hash, so equal handles hash alike.
		/// </summary>
		public override bool Equals(object obj)
		{
			FontHandle fontHandle = obj as FontHandle;
			if (fontHandle != null)
			{
				return _fontTextPosition == fontHandle._fontTextPosition && _fontAngle == fontHandle._fontAngle && 
					_fontName == fontHandle._fontName && _fontSize == fontHandle._fontSize && 
					_fontStyle == fontHandle._fontStyle && _fontUnit == fontHandle._fontUnit &&
					_fontGdiCharSet == fontHandle._fontGdiCharSet && _fontGdiVerticalFont == fontHandle._fontGdiVerticalFont &&
					_dpiX == fontHandle._dpiX && _dpiY == fontHandle._dpiY && _verticalFont == fontHandle._verticalFont;
			}
			return base.Equals(obj);
		}

		public void Release()
		{
			_refCount--;
		}

		public void AddRef()
		{
			_refCount++;
		}

		/// <summary>
		/// Deletes the GDI object once; clearing the field makes any repeat call do nothing.
		/// </summary>
		public void Dispose()
		{
			if (_handle != IntPtr.Zero)
			{
				Win32.DeleteObject(_handle);
				_handle = IntPtr.Zero;
			}
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// A count of zero marks a handle that GetFont may evict.
		/// </summary>
		public int RefCount
		{
			get
			{
				return _refCount;
			}
		}

		public IntPtr Handle
		{
			get
			{
				return _handle;
			}
		}

		public TextPositionEnum FontTextPosition
		{
			get
			{
				return _fontTextPosition;
			}
		}

		public float FontAngle
		{
			get
			{
				return _fontAngle;
			}
		}

		public string FontName
		{
			get
			{
				return _fontName;
			}
		}

		public float FontSize
		{
			get
			{
				return _fontSize;
			}
		}

		public FontStyle FontStyle
		{
			get
			{
				return _fontStyle;
			}
		}

		public GraphicsUnit FontUnit
		{
			get
			{
				return _fontUnit;
			}
		}

		public byte FontGdiCharSet
		{
			get
			{
				return _fontGdiCharSet;
			}
		}

		public bool FontGdiVerticalFont
		{
			get
			{
				return _fontGdiVerticalFont;
			}
		}

		public float DpiX
		{
			get
			{
				return _dpiX;
			}
		}

		public float DpiY
		{
			get
			{
				return _dpiY;
			}
		}

		public int Hash
		{
			get
			{
				return _hash;
			}
		}

		public bool VerticalFont
		{
			get
			{
				return _verticalFont;
			}
		}
	}

	internal class FontHandleCache : List<FontHandle>, IDisposable
	{
		/// <summary>
		/// Threshold above which GetFont evicts unreferenced handles before adding a new one.
		/// </summary>
		public const int c_MaxCacheSize = 200;

		/// <summary>
		/// Each thread gets its own list, so GetFont needs no locking, and a handle from one
		/// thread's cache is never found by another.
		/// </summary>
		[ThreadStatic]
		private static FontHandleCache		s_Cache;

		~FontHandleCache()
		{
			Dispose();
		}

		/// <summary>
		/// Deletes the GDI object of every entry, referenced or not; the entries themselves stay in
		/// the list.
		/// </summary>
		public void Dispose()
		{
			for (int index = 0; index < Count; index++)
			{
				this[index].Dispose();
			}
			GC.SuppressFinalize(this);
		}

		public static FontHandle GetFont(Font font, string fontName, byte fontGdiCharSet, float fontAngle, TextPositionEnum fontTextPosition, bool forceUnderline, float dpiX, float dpiY, bool verticalFont)
		{
			// The constructor receives this same normalized angle, so its stored Hash equals the
			// hash computed here. Angles that normalize to the same value therefore share one
			// handle.
			fontAngle = Utils.NormalizeAngle(fontAngle);
			FontStyle fontStyle = forceUnderline ? font.Style | FontStyle.Underline : font.Style;
			int hash = FontHandle.GetHashCode(fontTextPosition, fontAngle, fontName, font.Size, fontStyle, font.Unit, fontGdiCharSet,
				font.GdiVerticalFont, dpiX, dpiY, verticalFont);
			foreach (FontHandle ch in Cache)
			{
				if (ch.Hash == hash)
				{
					if (ch.FontTextPosition == fontTextPosition && ch.FontAngle == fontAngle &&
						ch.FontName == fontName && ch.FontSize == font.Size &&
						ch.FontStyle == fontStyle && ch.FontUnit == font.Unit &&
						ch.FontGdiCharSet == fontGdiCharSet && ch.FontGdiVerticalFont == font.GdiVerticalFont &&
						ch.DpiX == dpiX && ch.DpiY == dpiY && ch.VerticalFont == verticalFont)
					{
						ch.AddRef();
						return ch;
					}
				}
			}

			int i = 0;
			// Runs only when the list holds more than 200 entries. It removes handles with
			// RefCount zero from the front until 200 remain. i advances only past referenced
			// handles, because RemoveAt shifts the next entry into slot i. The new handle is added
			// afterwards, so the list can reach 201, or keep growing if every handle is in use.
			while (Cache.Count > c_MaxCacheSize && i < Cache.Count)
			{
				if (Cache[i].RefCount == 0)
				{
					Cache[i].Dispose();
					Cache.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}

			FontHandle fontHandle = new FontHandle(font, fontName, fontGdiCharSet, fontAngle, fontTextPosition, forceUnderline,
				dpiX, dpiY, verticalFont);
			Cache.Add(fontHandle);
			// The caller gets the handle with its reference already counted.
			fontHandle.AddRef();
			return fontHandle;
		}

		public static FontHandleCache Cache
		{
			get
			{
				// Created lazily because a field initializer on a ThreadStatic field would run
				// only for the first thread.
				if (s_Cache == null)
				{
					s_Cache = new FontHandleCache();
				}
				return s_Cache;
			}
		}
	}
}
