/*
 * Builds, once per process, a list of installed font families sorted by name, and looks entries up
 * by name ignoring case. Build makes two passes of GDI font enumeration over a screen device
 * context. The first pass makes one FontInfo per face name with its type, pitch, vertical flag and
 * charsets. The second pass enumerates each face in its first charset to collect its styles. Both
 * callbacks write into the builder's _fonts field, so builds must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Util.Win;

namespace GardeRel.Utils
{
	//-------------------------------------------------------------------------
	public class FontInfo
	{
		private string _name;
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		private FontType _type;
		public FontType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		private bool _fixedSize;
		public bool FixedSize
		{
			get { return _fixedSize; }
			set { _fixedSize = value; }
		}

		private FontDirection _direction;
		public FontDirection Direction
		{
			get { return _direction; }
			set { _direction = value; }
		}

		private List<FontStyle> _styles = new List<FontStyle>();
		public List<FontStyle> Styles
		{
			get { return _styles; }
		}

		private List<byte> _charsets = new List<byte>();
		public List<byte> Charsets
		{
			get { return _charsets; }
		}
	}

	//-------------------------------------------------------------------------
	public class FontInfoCollection : List<FontInfo>
	{
		private static FontInfoCollection s_InstalledFonts = null;

		public FontInfo FindByName(string name)
		{
			foreach (FontInfo fontInfo in this)
				if (String.Compare(fontInfo.Name, name, StringComparison.CurrentCultureIgnoreCase) == 0)
					return fontInfo;
			return null;
		}

		public static FontInfoCollection InstalledFonts
		{
			get
			{
				// Locking on the type stops two first callers from building at the same time. This
				// matters because the single Builder keeps its result in a shared field.
				lock (typeof(FontInfoCollection))
				{
					if (s_InstalledFonts == null)
						s_InstalledFonts = Builder.Instance.Build();
				}
				return s_InstalledFonts;
			}
		}

		private class Builder
		{
			class FontInfoComparer : IComparer<FontInfo>
			{
				#region IComparer<FontInfo> Members

				int IComparer<FontInfo>.Compare(FontInfo x, FontInfo y)
				{
					return String.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase);
				}

				#endregion

				public static readonly Builder.FontInfoComparer Instance = new Builder.FontInfoComparer();
			}

			private const uint TRUETYPE_FONTTYPE = 0x4;
			private const uint NTM_OPENTYPE = 0x60000;
			private const uint NTM_REGULAR = 0x40;
			private const uint NTM_BOLD = 0x20;
			private const uint NTM_ITALIC = 0x1;
			private const byte TMPF_FIXED_PITCH = 0x1;
			private const byte DEFAULT_CHARSET = 1;

			public static readonly Builder Instance = new Builder();
			
			private IntPtr _enumDc;
			private FontInfoCollection _fonts;

			//---------------------------------------------------------------------
			private int EnumFontFamilyAll(ref Win32.ENUMLOGFONTEX lpelfe, ref Win32.NEWTEXTMETRICEX lpntme, uint fontType, int lParam)
			{
				string fontName = lpelfe.elfLogFont.lfFaceName;
				// Vertical variants are reported with a leading @, and stripping it merges them
				// with the horizontal face of the same name.
				if (fontName.StartsWith("@"))
					fontName = fontName.Substring(1);

				FontInfo info = _fonts.FindByName(fontName);
				if (info == null)
				{
					info = new FontInfo();
					info.Name = fontName;
					if ((fontType & TRUETYPE_FONTTYPE) != 0)
					{
						if ((lpntme.ntmTm.ntmFlags & NTM_OPENTYPE) != 0)
							info.Type = FontType.OpenType;
						else
							info.Type = FontType.TrueType;
					}
					else
						info.Type = FontType.Raster;
					// GDI sets this bit for variable-pitch fonts, so a clear bit marks a
					// fixed-pitch one.
					info.FixedSize = ((lpntme.ntmTm.tmPitchAndFamily & TMPF_FIXED_PITCH) == 0);
					_fonts.Add(info);
				}
				// A later horizontal report keeps any vertical flag already recorded, so the result
				// does not depend on enumeration order.
				if (lpelfe.elfLogFont.lfFaceName.StartsWith("@"))
					info.Direction = info.Direction | FontDirection.Vertical;
				if (info.Charsets.IndexOf(lpelfe.elfLogFont.lfCharSet) == -1)
					info.Charsets.Add(lpelfe.elfLogFont.lfCharSet);
				// A nonzero return tells GDI to continue the enumeration.
				return 1;
			}

			//---------------------------------------------------------------------
			private int EnumFontFamilyStyle(ref Win32.ENUMLOGFONTEX lpelfe, ref Win32.NEWTEXTMETRICEX lpntme, uint fontType, int lParam)
			{
				// Faces that the first pass did not record are ignored, so only known families
				// gain styles.
				FontInfo info = _fonts.FindByName(lpelfe.elfLogFont.lfFaceName);
				if (info != null)
				{
					FontStyle style = FontStyle.Regular;
					// When the regular flag is absent, the bold and italic bits combine. For
					// example, flags 0x21 give Bold | Italic, while 0x40 stays Regular whatever
					// else is set.
					if ((lpntme.ntmTm.ntmFlags & NTM_REGULAR) == 0)
					{
						if ((lpntme.ntmTm.ntmFlags & NTM_BOLD) != 0)
							style |= FontStyle.Bold;
						if ((lpntme.ntmTm.ntmFlags & NTM_ITALIC) != 0)
							style |= FontStyle.Italic;
					}
					if (info.Styles.IndexOf((FontStyle)style) == -1)
						info.Styles.Add(style);
				}
				return 1;
			}

			//---------------------------------------------------------------------
			public FontInfoCollection Build()
			{
				_fonts = new FontInfoCollection();

				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
				{
					_enumDc = g.GetHdc();

					Win32.LOGFONT logFont = new Win32.LOGFONT();
					logFont.lfFaceName = null;
					logFont.lfCharSet = DEFAULT_CHARSET; // Set to DEFAULT_CHARSET to enumerate all fonts in all character sets.

					Win32.EnumFontFamiliesEx(_enumDc, logFont, new Win32.EnumFontExDelegate2(EnumFontFamilyAll), IntPtr.Zero, 0);
					foreach (FontInfo fontInfo in _fonts)
					{
						logFont.lfFaceName = fontInfo.Name;
						// Every entry has at least one charset, because the first pass adds the
						// reported one when it creates the entry.
						logFont.lfCharSet = (byte)fontInfo.Charsets[0];
						Win32.EnumFontFamiliesEx(_enumDc, logFont, new Win32.EnumFontExDelegate2(EnumFontFamilyStyle), IntPtr.Zero, 0);
					}

					// Releases the handle taken by GetHdc while the Graphics object is still
					// alive.
					g.ReleaseHdc();
				}

				// Sort.
				_fonts.Sort(FontInfoComparer.Instance);
				return _fonts;
			}
		}
	}
}
