/*
 * Turns PDF font dictionaries into font objects and works out their display attributes. CreateFont
 * picks a concrete class from /Subtype, and each subclass decodes byte strings to text, measures
 * them and reports its attributes. The static constructor fills a table of style-suffix fragments
 * and two case-insensitive sets of installed family names, once. GetFontAttributes reads those
 * tables to fill whatever the font descriptor leaves unset. It strips a subset prefix from the
 * base font name, takes weight and italic hints from the name's suffix, and maps the family onto
 * an installed one.
 */
using C1.Pdf.Reader.Parser;
using C1.Win.Interop;
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.Text;

namespace C1.Pdf.Reader.Font
{
    internal abstract class FontBase
    {
        /// <summary>
        /// A base-name fragment and the attributes it implies; a null field means the fragment says
        /// nothing about that attribute and never fills it.
        /// </summary>
        private class FontStyleAbbreviation
        {
            public string Name;
            public PdfFontWeight? Weight;
            public PdfFontStretch? Stretch;
            public bool? Italic;

            public FontStyleAbbreviation(string name, PdfFontWeight? weight, PdfFontStretch? stretch, bool? italic)
            {
                Name = name;
                Weight = weight;
                Stretch = stretch;
                Italic = italic;
            }
        }

        /// <summary>
        /// Scanned in list order, and each matching entry fills only attributes that are still
        /// unset, so the first match for an attribute wins.
        /// </summary>
        static readonly List<FontStyleAbbreviation> s_StyleAbbreviations = new List<FontStyleAbbreviation>();
        static readonly Dictionary<string, bool> s_KnownFonts = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Maps a family name with its spaces removed back to its installed spelling, so
        /// "TimesNewRoman" resolves to "Times New Roman" when that family is installed.
        /// </summary>
        static readonly Dictionary<string, string> s_KnownFontsNoSpaces = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public PdfObject PdfObject;
        public string BaseFont;

        public abstract FontAttributes GetAttributes();

        public abstract string GetString(byte[] str);

        /// <summary>
        /// Sums the advance widths of the string's codes, and counts the codes and the single-byte
        /// space codes among them.
        /// </summary>
        public abstract void MeasureString(byte[] str, out double width, out int charCount, out int spaceCount);

        public FontBase(PdfObject pdfObject)
        {
            PdfObject = pdfObject;
            // Kept as the PDF name with its leading slash, for example "/ABCDEF+Arial";
            // GetFontAttributes and Type1Font strip it before use.
            BaseFont = pdfObject.GetString("/BaseFont");
        }

        /// <summary>
        /// Type0Font overrides this from the writing mode of its encoding CMap.
        /// </summary>
        public virtual bool Vertical
        {
            get { return false; }
        }

        /// <summary>
        /// Runs once, before the class is first used. If enumerating installed fonts fails, the
        /// error is swallowed and the name sets keep whatever was gathered, so name matching falls
        /// back to the cleaned base font name.
        /// </summary>
        static FontBase()
        {
            s_StyleAbbreviations.Add(new FontStyleAbbreviation("Bold", PdfFontWeight.Bold, null, null));
            s_StyleAbbreviations.Add(new FontStyleAbbreviation("Gras", PdfFontWeight.Bold, null, null));
            s_StyleAbbreviations.Add(new FontStyleAbbreviation("-Bd", PdfFontWeight.Bold, null, null));
            s_StyleAbbreviations.Add(new FontStyleAbbreviation("It", null, null, true));
            s_StyleAbbreviations.Add(new FontStyleAbbreviation("Ob", null, null, true));

            // #347240. Get all installed fonts, avoid exceptions while accessing any of those fonts later.
            // #349016. Use StringComparer.OrdinalIgnoreCase for comparing strings.
            try
            {
                using (InstalledFontCollection installedFonts = new InstalledFontCollection())
                {
                    foreach (var fontFamily in installedFonts.Families)
                    {
                        string name = fontFamily.Name;

                        s_KnownFonts[name] = true;
                        // Two families that differ only by spaces share one key, and the last one
                        // enumerated wins.
                        s_KnownFontsNoSpaces[name.Replace(" ", string.Empty)] = name;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds attributes from the descriptor and fills the gaps from the base font name.
        /// Example: with no descriptor, "/ABCDEF+Arial,BoldItalic" becomes "Arial,BoldItalic". The
        /// family scan stops at the comma, and the suffix ",BoldItalic" contains "Bold" and "It",
        /// giving Bold weight and italic. The family "Arial" is then checked against the installed
        /// fonts.
        /// </summary>
        public static FontAttributes GetFontAttributes(string baseFont, FontDescriptor fontDescriptor)
        {
            FontAttributes result = fontDescriptor != null ? fontDescriptor.GetFontAttributes() : new FontAttributes();

            if (!string.IsNullOrEmpty(result.FamilyName) &&
                result.Italic.HasValue &&
                result.Stretch.HasValue &&
                result.Weight.HasValue)
            {
                return result;
            }

            if (string.IsNullOrEmpty(baseFont))
            {
                return result;
            }

            // A '+' anywhere marks a subset tag, and everything up to it is dropped, including any
            // leading slash; only a name without one has a bare leading slash removed.
            int index = baseFont.IndexOf('+');

            if (index >= 0)
            {
                baseFont = baseFont.Substring(index + 1);
            }
            else if (baseFont.StartsWith("/"))
            {
                baseFont = baseFont.Substring(1);
            }

            index = 0;

            // The family is the first run of letters and digits, so "Times-Bold" splits into
            // "Times" and "-Bold", and a name with spaces keeps only its first word.
            while (index < baseFont.Length && char.IsLetterOrDigit(baseFont[index]))
            {
                index++;
            }

            if (index < baseFont.Length)
            {
                string styleAbbreviation = baseFont.Substring(index);
                baseFont = baseFont.Substring(0, index);

                // With a descriptor, Italic is always set from its italic angle, so the suffix can
                // then only add weight.
                if (!result.Italic.HasValue || !result.Stretch.HasValue || !result.Weight.HasValue)
                {
                    foreach (var item in s_StyleAbbreviations)
                    {
                        // Contains is ordinal and case-sensitive; "Ob" matches "Oblique" and "It"
                        // matches "Italic".
                        if (styleAbbreviation.Contains(item.Name))
                        {
                            if (item.Italic.HasValue && !result.Italic.HasValue)
                            {
                                result.Italic = item.Italic;
                            }

                            if (item.Stretch.HasValue && !result.Stretch.HasValue)
                            {
                                result.Stretch = item.Stretch;
                            }

                            if (item.Weight.HasValue && !result.Weight.HasValue)
                            {
                                result.Weight = item.Weight;
                            }
                        }
                    }
                }
            }

            // Records whether the family came from the descriptor; only a family taken from the
            // base name goes through installed-font matching.
            bool empty = string.IsNullOrEmpty(result.FamilyName);

            if (empty)
            {
                result.FamilyName = baseFont;
            }

            // These two substitutions apply to descriptor families too, and they return before any
            // installed-font lookup.
            if (string.Compare(result.FamilyName, "Times", true) == 0)
            {
                result.FamilyName = "Times New Roman";
                return result;
            }
            else if (string.Compare(result.FamilyName, "Helvetica", true) == 0)
            {
                result.FamilyName = "Arial";
                return result;
            }

            if (!empty)
            {
                return result;
            }

            if (s_KnownFonts.TryGetValue(result.FamilyName, out bool exact))
            {
                return result;
            }

            if (s_KnownFontsNoSpaces.TryGetValue(result.FamilyName, out string name))
            {
                result.FamilyName = name;
                return result;
            }

            // Falls back to substring containment in either direction, first on the plain family
            // and then on the family with its spaces removed. The first matching family the
            // enumeration reaches wins; for example, "ArialMT" contains "Arial".
            foreach (var x in s_KnownFonts)
            {
                string family = x.Key;

                // #343959. Check if fontFamily is null or whiteSpace.
                if (!string.IsNullOrWhiteSpace(family))
                {
                    if (result.FamilyName.IndexOf(family, StringComparison.OrdinalIgnoreCase) >= 0 ||
                        family.IndexOf(result.FamilyName, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        result.FamilyName = family;
                        return result;
                    }
                    else
                    {
                        string familyNoSpaces = family.Replace(" ", string.Empty);

                        if (result.FamilyName.IndexOf(familyNoSpaces, StringComparison.OrdinalIgnoreCase) >= 0 ||
                            familyNoSpaces.IndexOf(result.FamilyName, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            result.FamilyName = family;
                            return result;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Also creates CID fonts, which Type0Font uses for its descendant. A missing or
        /// unrecognised subtype throws NotSupportedException.
        /// </summary>
        public static FontBase CreateFont(PdfObject pdfObject)
        {
            switch (pdfObject.GetString("/Subtype"))
            {
                case "/Type1":
                    return new Type1Font(pdfObject);

                case "/MMType1":
                    return new MMType1Font(pdfObject);

                case "/TrueType":
                    return new TrueTypeFont(pdfObject);

                case "/Type0":
                    return new Type0Font(pdfObject);

                case "/CIDFontType0":
                    return new CIDFontType0(pdfObject);

                case "/CIDFontType2":
                    return new CIDFontType2(pdfObject);

                case "/Type3":
                    return new Type3Font(pdfObject);
            }

            throw new NotSupportedException();
        }
    }
}
