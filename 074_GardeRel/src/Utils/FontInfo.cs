/*
 * Builds and caches a list of installed font families with their type, pitch, direction, charsets
 * and styles. InstalledFonts builds it lazily under a lock on first read. Builder makes a first
 * GDI EnumFontFamiliesEx pass that creates one FontInfo per face name. A second pass enumerates
 * each face with its first recorded charset to collect styles, and the result is sorted by name
 * ignoring case. FindByName merges repeated enumerations in both passes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Util.Win;

namespace GardeRel.Utils
{
	/// <summary>
	/// Font Information.
	/// </summary>
	public class FontInfo
	{
		#region Public members

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public FontType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public bool FixedSize
		{
			get { return _fixedSize; }
			set { _fixedSize = value; }
		}

		public FontDirection Direction
		{
			get { return _direction; }
			set { _direction = value; }
		}

		public List<FontStyle> Styles { get { return _styles; } }

		public List<byte> Charsets { get { return _charsets; } }

		#endregion

		#region Fields

		private string _name;
		private FontType _type;
		private bool _fixedSize;
		private FontDirection _direction;
		private List<FontStyle> _styles = new List<FontStyle>();
		private List<byte> _charsets = new List<byte>();

	#endregion
	}

	public class FontInfoCollection : List<FontInfo>
	{
		#region Find methods

		/// <summary>
		/// Find font by name.
		/// </summary>
		/// <param name="name">Font name</param>
		/// <returns>FontInfo instance</returns>
		public FontInfo FindByName(string name)
		{
			foreach (FontInfo info in this)
			{
				// The match ignores case using the current culture, and a null name matches only
				// an entry whose Name is null.
				if (string.Compare(info.Name, name, true) == 0)
					return info;
			}
			return null;
		}
		#endregion

		#region Static members

		class Builder
		{
			#region Instance

			public static readonly Builder Instance = new Builder();
			#endregion

			#region FontInfoComparer

			class FontInfoComparer : IComparer<FontInfo>
			{
				#region IComparer<FontInfo> Members

				int IComparer<FontInfo>.Compare(FontInfo x, FontInfo y)
				{
					return string.Compare(x.Name, y.Name, true);
				}

				#endregion

				#region Instance

				public static readonly FontInfoComparer Instance = new FontInfoComparer();
				#endregion

			}
			#endregion

			#region Fields

			private nint _enumDc;
			private FontInfoCollection _fonts;
			#endregion

			#region Monitor

			private int EnumFontFamilyAll(ref C1.Util.Win.Win32.ENUMLOGFONTEX lpelfe,
									  ref C1.Util.Win.Win32.NEWTEXTMETRICEX lpntme, uint fontType, int lParam)
			{
				string name = lpelfe.elfLogFont.lfFaceName;
				// skip '@'
				if (name.StartsWith("@"))
				{
					name = name.Substring(1);
				}
				FontInfo fi = _fonts.FindByName(name);
				if (fi == null)
				{
					fi = new FontInfo();
					fi.Name = name;
					if ((fontType & Win32.TRUETYPE_FONTTYPE) != 0)
					{
						// A font with the TrueType bit becomes OpenType when any bit of the
						// 0x60000 mask is set. Any font without the TrueType bit is recorded as
						// Raster.
						if ((lpntme.ntmTm.ntmFlags & 0x60000u) != 0)
						{
							fi.Type = FontType.OpenType;
						}
						else
						{
							fi.Type = FontType.TrueType;
						}
					}
					else
					{
						fi.Type = FontType.Raster;
					}
					fi.FixedSize = (lpntme.ntmTm.tmPitchAndFamily & 0x01) == 0;
					_fonts.Add(fi);
				}
				// The original face name is tested here because the local name has already lost
				// its '@' prefix. A non-'@' face keeps any vertical flag already recorded, so the
				// result does not depend on the order in which faces are enumerated.
				if (lpelfe.elfLogFont.lfFaceName.StartsWith("@"))
				{
					fi.Direction |= FontDirection.Vertical;
				}
				if (fi.Charsets.IndexOf(lpelfe.elfLogFont.lfCharSet) == -1)
				{
					fi.Charsets.Add(lpelfe.elfLogFont.lfCharSet);
				}
				return 1;
			}

			/// <summary>
			/// This is the second-pass callback, which adds each distinct FontStyle to the matching
			/// family. When the 0x40 bit is set the style stays Regular. Otherwise a bold italic
			/// face adds Bold | Italic, and unknown faces are skipped.
			/// </summary>
			private int EnumFontFamilyStyle(ref C1.Util.Win.Win32.ENUMLOGFONTEX lpelfe,
				ref C1.Util.Win.Win32.NEWTEXTMETRICEX lpntme, uint fontType, int lParam)
			{
				FontInfo fi = _fonts.FindByName(lpelfe.elfLogFont.lfFaceName);
				if (fi != null)
				{
					FontStyle style = 0;
					if ((lpntme.ntmTm.ntmFlags & 0x40u) == 0)
					{
						if ((lpntme.ntmTm.ntmFlags & Win32.NTM_ITALIC) != 0)
						{
							style |= FontStyle.Italic;
						}
						if ((lpntme.ntmTm.ntmFlags & Win32.NTM_BOLD) != 0)
						{
							style |= FontStyle.Bold;
						}
					}
					if (fi.Styles.IndexOf(style) == -1)
					{
						fi.Styles.Add(style);
					}
				}
				return 1;
			}
			#endregion

			#region Build

			public FontInfoCollection Build()
			{
				_fonts = new FontInfoCollection();
				using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
				{
					_enumDc = g.GetHdc();
					C1.Util.Win.Win32.LOGFONT logFont = new C1.Util.Win.Win32.LOGFONT();
					logFont.lfFaceName = null;
					logFont.lfCharSet = Win32.DEFAULT_CHARSET;
					Win32.EnumFontFamiliesEx(_enumDc, logFont, EnumFontFamilyAll, IntPtr.Zero, 0);
					foreach (FontInfo fi in _fonts)
					{
						logFont.lfFaceName = fi.Name;
						// Charsets[0] always exists because the first pass adds a charset whenever
						// it creates an entry. Using one charset enumerates each face once rather
						// than once per charset.
						logFont.lfCharSet = fi.Charsets[0];
						Win32.EnumFontFamiliesEx(_enumDc, logFont, EnumFontFamilyStyle, IntPtr.Zero, 0);
					}
					g.ReleaseHdc();
				}
				_fonts.Sort(FontInfoComparer.Instance);
				return _fonts;
			}
			#endregion

		}

		
		/// <summary>
		/// Installed fonts
		/// </summary>
		public static FontInfoCollection InstalledFonts
		{
			get
			{
				lock (typeof(FontInfoCollection))
				{
					if (s_InstalledFonts == null)
						s_InstalledFonts = Builder.Instance.Build();
					return s_InstalledFonts;
				}
			}
		}

		private static FontInfoCollection s_InstalledFonts;

		#endregion
	}
}
