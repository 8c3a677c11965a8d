/*
 * Collects every TrueType or OpenType font family on the system once, through a GDI enumeration
 * callback. From that it builds the data a font picker list needs: the sorted name list with an
 * extra empty entry, the matching editor and autocomplete collections, per-font preview info, item
 * styles and type icons. Preview lists are cached by rounded font size and then by DPI. The
 * constructor seeds the default size at system DPI, and UpdateFonts adds other combinations on
 * demand.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Util;
using C1.Util.Win;
using C1.Framework;

namespace C1.Win.Input.Pickers.FontPicker
{
    internal class FontHelper
    {
        /// <summary>
        /// Default item font size times the system DPI scale; every FontInfo built during
        /// enumeration uses this size.
        /// </summary>
        private float _defaultFontSizeScaled;
        private float _defaultScaleFactor;
        /// <summary>
        /// Readable system-face font that replaces the display font of symbol fonts, so their names
        /// are not drawn in symbol glyphs.
        /// </summary>
        private Font _displaySymbolFontNameFont = new Font(SystemFonts.DefaultFont.Name, Consts.DefaultItemFontSize);

        public FontHelper()
        {
            FontsInfo = new List<FontInfo>();
            AutoCompleteFontFamiliesCollection = new AutoCompleteStringCollection();
            InstalledFonts = new List<string>();

            // Must be set before GetFonts, because the enumeration callback builds each FontInfo
            // at the scaled default size; at 144 DPI the factor is 1.5.
            _defaultScaleFactor = DpiHelper.SystemDpi / 96f;
            _defaultFontSizeScaled = Consts.DefaultItemFontSize * _defaultScaleFactor;
            GetFonts(Consts.DefaultItemFontSize);
            // The empty entry allows no family to be chosen. After the sort it comes first, so
            // InstalledFonts has one more entry than FontsInfo and their indexes are offset.
            InstalledFonts.Add("");
            InstalledFonts.Sort();
            EditorFontFamiliesCollection = new TypeConverter.StandardValuesCollection(InstalledFonts);

            foreach (string item in InstalledFonts)
            {
                AutoCompleteFontFamiliesCollection.Add(item);
            }

            // FontsInfo uses an invariant, case-sensitive order, while InstalledFonts was sorted
            // with the default string comparer.
            FontsInfo.Sort(new FontComparer());
            SizedFontsInfo = new Dictionary<float, Dictionary<int, Tuple<int, List<FontInfo>>>>();
            var defaultDpiDictionary = new Dictionary<int, Tuple<int, List<FontInfo>>>();
            // ItemDefaultHeight already holds the tallest height found during enumeration; the
            // scaled extra height is added once here.
            ItemDefaultHeight += (int)Math.Ceiling(Consts.AddFontHeight * _defaultScaleFactor);
            defaultDpiDictionary.Add(DpiHelper.SystemDpi, Tuple.Create(ItemDefaultHeight, FontsInfo));
            // The key is rounded with the same accuracy UpdateFonts uses, so a request for the
            // default size at system DPI finds this seeded entry instead of rebuilding it.
            SizedFontsInfo.Add((float)Math.Round(Consts.DefaultItemFontSize, Consts.FontSizeAccuracy), defaultDpiDictionary);

            FontItemStyle = new Style()
            {
                WordWrap = false,
                FontPadding = false,
                ImageAlignment = ImageAlignment.BottomRight,
                VerticalAlignment = Alignment.Center,
                ImageScaling = ImageScaling.SizeToFit,
            };

            SymbolFontItemStyle = new Style()
            {
                WordWrap = false,
                FontPadding = false,
                HorizontalAlignment = Alignment.Center,
                VerticalAlignment = Alignment.Center,
            };

            TrueTypeIcon = new C1PathIcon()
            {
                Data = C1IconTemplate.TrueTypeFont,
                Size = Consts.FontIcon_Size,
                Padding = Consts.FontIcon_Padding,
                AllowSmoothing = true
            };

            OpenTypeIcon = new C1PathIcon()
            {
                Data = C1IconTemplate.OpenTypeFont,
                Size = Consts.FontIcon_Size,
                Padding = Consts.FontIcon_Padding,
                AllowSmoothing = true
            };
        }

        public List<string> InstalledFonts { get; private set; }
        public List<FontInfo> FontsInfo { get; private set; }

        /// <summary>
        /// Outer key is the rounded font size, inner key is the DPI, and the value pairs the item
        /// height for that combination with the preview fonts built at it.
        /// </summary>
        public Dictionary<float, Dictionary<int, Tuple<int, List<FontInfo>>>> SizedFontsInfo { get; private set; }

        public Style FontItemStyle { get; }

        public Style SymbolFontItemStyle { get; }

        public TypeConverter.StandardValuesCollection EditorFontFamiliesCollection { get; }

        public AutoCompleteStringCollection AutoCompleteFontFamiliesCollection { get; }

        public C1Icon TrueTypeIcon { get; }
        public C1Icon OpenTypeIcon { get; }

        /// <summary>
        /// Tallest font item height at system DPI, including the extra height the constructor adds.
        /// </summary>
        public int ItemDefaultHeight { get; private set; }

        /// <summary>
        /// Enumerates font families on a screen device context, and each font found is passed to
        /// EnumFontFamilyAll; the device context is released before the Graphics is disposed.
        /// </summary>
        private void GetFonts(float fontSize)
        {
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                IntPtr dc = graphics.GetHdc();
                Win32.LOGFONT lf = new Win32.LOGFONT();
                lf.lfFaceName = null;
                lf.lfCharSet = 1;
                Win32.EnumFontFamiliesEx(dc, lf, EnumFontFamilyAll, IntPtr.Zero, 0);
                graphics.ReleaseHdc();
            }
        }

        /// <summary>
        /// Called once per enumerated font; returning 1 keeps the enumeration going. Only the first
        /// entry per name is kept, and only when the font type has a bit of 6 set.
        /// </summary>
        private int EnumFontFamilyAll(ref Win32.ENUMLOGFONTEX lpelfe, ref Win32.NEWTEXTMETRICEX lpntme, uint fontType, int lParam)
        {
            string name = lpelfe.elfLogFont.lfFaceName;
            // A leading @ is stripped so that name counts as a duplicate of the plain name and is
            // not listed twice.
            if (name.StartsWith("@"))
            {
                name = name.Substring(1);
            }
            if (InstalledFonts.IndexOf(name) == -1 && (fontType & 6u) != 0)
            {
                FontInfo font = new FontInfo(name, _defaultFontSizeScaled);

                // Either flag bit in 0x60000 marks the font as OpenType; otherwise it is treated
                // as TrueType.
                if ((lpntme.ntmTm.ntmFlags & 0x60000u) != 0)
                {
                    font.Type = FontType.OpenType;
                }
                else
                {
                    font.Type = FontType.TrueType;
                }

                // Measured with the real face before any swap, so both the height and the symbol
                // sample width come from the font itself.
                Size size = TextRenderer.MeasureText(Consts.SymbolFontPreviewText, font.Font);

                // Character set 2 marks a symbol font: its real font moves to SymbolFont for the
                // sample, and Font becomes the readable name font.
                if (lpelfe.elfLogFont.lfCharSet == 2)
                {
                    font.IsSymbolFont = true;
                    font.SampleWidth = size.Width;
                    font.SymbolFont = font.Font;
                    font.Font = _displaySymbolFontNameFont;
                }

                InstalledFonts.Add(name);
                FontsInfo.Add(font);
                // Keeps the tallest measured text height, less that font's internal leading,
                // across all fonts.
                ItemDefaultHeight = Math.Max(size.Height - lpntme.ntmTm.tmInternalLeading, ItemDefaultHeight);
            }
            return 1;
        }

        /// <summary>
        /// Builds and caches preview fonts for a size and DPI pair not seen before; a pair already
        /// cached returns at once. The scale is relative to system DPI, so at 192 DPI on a 96 DPI
        /// system the fonts are built at twice fontSize.
        /// </summary>
        public void UpdateFonts(float fontSize, int dpi)
        {
            float scaleFactor = (float)dpi / DpiHelper.SystemDpi;
            // Rounded so that near-equal sizes share one cache entry.
            fontSize = (float)Math.Round(fontSize, Consts.FontSizeAccuracy);

            if (!SizedFontsInfo.ContainsKey(fontSize))
            {
                SizedFontsInfo.Add(fontSize, new Dictionary<int, Tuple<int, List<FontInfo>>>());
            }

            if (SizedFontsInfo[fontSize].ContainsKey(dpi))
            {
                return;
            }

            int itemHeight = 0;
            int curItemHeight = 0;

            List<FontInfo> cur = new List<FontInfo>();
            foreach (FontInfo item in FontsInfo)
            {
                FontInfo curFont = new FontInfo(item.Name, scaleFactor * fontSize);
                // Height is the scaled size times the family's line spacing over its em height,
                // rounded up: a scaled size of 13.5 with spacing 2355 and em height 2048 gives
                // 13.5 × 1.15 ≈ 15.5, so 16.
                curItemHeight = (int)Math.Ceiling(scaleFactor * fontSize * curFont.Font.FontFamily.GetLineSpacing(FontStyle.Regular) / curFont.Font.FontFamily.GetEmHeight(FontStyle.Regular));
                itemHeight = Math.Max(itemHeight, curItemHeight);
                if (item.IsSymbolFont)
                {
                    curFont.IsSymbolFont = true;
                    curFont.SampleWidth = TextRenderer.MeasureText(Consts.SymbolFontPreviewText, curFont.Font).Width;
                    curFont.SymbolFont = curFont.Font;
                    curFont.Font = new Font(SystemFonts.DefaultFont.Name, fontSize);
                }

                cur.Add(curFont);
            }

            // The same extra height the constructor adds, scaled for this DPI.
            itemHeight += (int)Math.Ceiling(Consts.AddFontHeight * scaleFactor);

            SizedFontsInfo[fontSize].Add(dpi, Tuple.Create(itemHeight, cur));
        }

        class FontComparer : IComparer<FontInfo>
        {
            /// <summary>
            /// Orders by name with invariant culture, case-sensitive.
            /// </summary>
            public int Compare(FontInfo x, FontInfo y)
            {
                return string.Compare(x.Name, y.Name, false, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Preview data for one family: Font draws the list item, SymbolFont keeps the real face of
        /// a symbol font, and SampleWidth is the width of its preview text.
        /// </summary>
        internal class FontInfo
        {
            public Font Font { get; set; }
            public string Name { get; }
            public FontType Type { get; set; }
            public bool IsSymbolFont { get; set; }
            public int SampleWidth { get; set; }
            public Font SymbolFont { get; set; }

            public FontInfo(string fontFamilyName, float fontSize)
            {
                Name = fontFamilyName;
                Font = new Font(fontFamilyName, fontSize, GetAvailableStyle(fontFamilyName));
            }

            /// <summary>
            /// Returns the first style the family supports, in the order Regular, Bold, Italic,
            /// Bold Italic, so a family with no regular face can still be created. A name that
            /// FontFamily rejects with ArgumentException falls back to Regular.
            /// </summary>
            private static FontStyle GetAvailableStyle(string fontFamilyName)
            {
                try
                {
                    using (var family = new FontFamily(fontFamilyName))
                    {
                        foreach (FontStyle style in new[] { FontStyle.Regular, FontStyle.Bold, FontStyle.Italic, FontStyle.Bold | FontStyle.Italic })
                        {
                            if (family.IsStyleAvailable(style))
                            {
                                return style;
                            }
                        }
                    }
                }
                catch (ArgumentException)
                {
                }
                return FontStyle.Regular;
            }
        }
    }


}
