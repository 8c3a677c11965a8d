/*
 * Keeps a list of embedded font entries, refuses a second entry with the same name, character set,
 * bold and italic, and looks entries up by name and style. Lookups pass through a static FindFont,
 * with int.MinValue meaning any character set. FindBestMatch relaxes the style when there is no
 * exact hit. BuildFont turns either separate font values or a text form such as a name, a size
 * with a unit and an optional style list into a GDI+ Font. It uses the family of a matching
 * embedded entry when one exists and otherwise falls back to an ordinary font by name.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;

namespace C1.FenleVel
{
    /// <summary>
    /// The array of <see cref="EmbeddedFont"/> objects.
    /// </summary>
    public class EmbeddedFontCollection : CollectionBase
    {
        /// <summary>
        /// Throws when an entry with the same name, exact character set, bold and italic is already
        /// present, so both Add overloads keep these four values unique within the list.
        /// </summary>
        private void CheckFont(string fontName, byte charSet, bool bold, bool italic)
        {
            foreach (EmbeddedFont embFont in this)
            {
                if (embFont.FontName == fontName && embFont.CharSet == charSet && embFont.Bold == bold && embFont.Italic == italic)
                {
                    throw new Exception(string.Format(Localization.Strings.EmbeddedFontCollection.Errors.FontAlreadyExists, fontName, charSet, bold, italic));
                }
            }
        }

        /// <summary>
        /// Matches on family name and the bold and italic values from the subset, ignoring
        /// character set, and returns the first such entry or null.
        /// </summary>
        internal EmbeddedFont FindFont(C1.Util.FontSubSet fss)
        {
            foreach (EmbeddedFont embFont in this)
            {
                if (embFont.FontName == fss.FontFamilyName && embFont.Bold == fss.CoreFontBold && embFont.Italic == fss.CoreFontItalic)
                {
                    return embFont;
                }
            }
            return null;
        }

        /// <summary>
        /// Remove EmbeddedFont-objects from the collection before building.
        /// </summary>
        internal void RemoveFontsWithoutFontData()
        {
            // Walks from the end so that RemoveAt does not shift entries that have not been
            // checked yet.
            for (int i = Count - 1; i >= 0; i-- )
            {
                if (this[i].FontData == null)
                {
                    RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Loop through the EmbeddedFontCollection
        /// to make a comparison of the subject and a font-name
        /// </summary>
        internal static EmbeddedFont FindFont(ICollection coll, string name, int charSet, bool bold, bool italic)
        {
            foreach (EmbeddedFont embFont in coll)
            {
                if (embFont.FontName == name)
                {
                    // Passing int.MinValue as charSet skips the character set test, so any
                    // character set matches. Name and style must still match exactly.
                    if (charSet == int.MinValue || embFont.CharSet == charSet)
                    {
                        if (embFont.Bold == bold && embFont.Italic == italic)
                        {
                            return embFont;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Tries the exact style first. A bold italic request then tries bold alone. Every failed
        /// request finally tries regular. For example, a bold italic request against a list holding
        /// only the regular face misses twice and then returns that regular entry.
        /// </summary>
        internal static EmbeddedFont FindBestMatch(ICollection coll, string name, int charSet, bool bold, bool italic)
        {
            EmbeddedFont embFont = FindFont(coll, name, charSet, bold, italic);
            if (embFont != null)
            {
                return embFont;
            }
            else
            {
                if (bold && italic)
                {
                    embFont = FindFont(coll, name, charSet, true, false);
                    if(embFont != null)
                    {
                        return embFont;
                    }
                }
            }
            // A request that is italic only, or that is already regular, goes straight to this
            // regular lookup, and null means no face of the name exists.
            return FindFont(coll, name, charSet, false, false);
        }

        /// <summary>
        /// With no collection, or no entry of that name and style in any character set, this builds
        /// an ordinary font by name. Only the bold and italic bits of fontStyle take part in the
        /// lookup.
        /// </summary>
        internal static Font BuildFont(EmbeddedFontCollection embeddedFonts, string fontName, float fontSize,
                                     FontStyle fontStyle, GraphicsUnit fontUnit)
        {
            if (embeddedFonts == null)
            {
                return new Font(fontName, fontSize, fontStyle, fontUnit);
            }
            else
            {
                EmbeddedFont embFont = embeddedFonts.FindFont(fontName, int.MinValue, fontStyle);
                if (embFont == null)
                {
                    return new Font(fontName, fontSize, fontStyle, fontUnit);
                }

                FontFamily fontFamily = embFont.GetFontFamily();
                // The entry may yield no family, and then the font is made by name but still
                // carries the entry's character set.
                if(fontFamily == null)
                {
                    return new Font(fontName, fontSize, fontStyle, fontUnit, embFont.CharSet);
                }

                return new Font(fontFamily, fontSize, fontStyle, fontUnit, embFont.CharSet);
            }
        }

        /// <summary>
        /// Parses text such as "Arial, 10pt, style=Bold, Italic", where the parts are divided by
        /// the culture's list separator. A null or blank string gives null.
        /// </summary>
        internal static Font BuildFont(EmbeddedFontCollection embeddedFonts, string s, System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture)
        {
            if (s == null)
            {
                return null;
            }

            s = s.Trim();
            if (s.Length == 0)
            {
                return null;
            }
            if (culture == null)
            {
                // A missing culture means both the separator and the number format come from the
                // invariant culture.
                culture = System.Globalization.CultureInfo.InvariantCulture;
            }

            string name = string.Empty;
            float size = 8.25F;
            FontStyle style = FontStyle.Regular;
            GraphicsUnit unit = GraphicsUnit.Point;

            // Only the first two pieces are read here, so the text must hold at least a name and a
            // size with its unit. The style list is found separately below.
            string[] tmp = s.Split(culture.TextInfo.ListSeparator[0]);
            name = tmp[0].Trim();
            tmp[1] = tmp[1].Trim();
            int p;
            // Stops at the first letter, so "10pt" splits into the size "10" and the unit "pt".
            for (p = 0; p < tmp[1].Length && !char.IsLetter(tmp[1][p]); p++) ;
            string tmpSize = tmp[1].Substring(0, p);
            string tmpUnit = tmp[1].Substring(p);

            size = (float)System.ComponentModel.TypeDescriptor.GetConverter(typeof(float)).ConvertFromString(context, culture, tmpSize);
            // The unit must match a short name in UnitName.Names exactly, including case, or an
            // exception is thrown.
            unit = UnitName.GraphicsUnitByName(tmpUnit);

            // Each piece after "style=" is parsed without regard to case and OR-ed into the style.
            // For example, "Bold" and "Italic" give Bold | Italic.
            p = s.IndexOf("style=");
            if (p >= 0)
            {
                tmp = s.Substring(p + 6).Trim().Split(culture.TextInfo.ListSeparator[0]);
                foreach (string tmpStyle in tmp)
                {
                    style |= (FontStyle)Enum.Parse(typeof(FontStyle), tmpStyle, true);
                }
            }
            return BuildFont(embeddedFonts, name, size, style, unit);
        }

        /// <summary>
        /// Maps the short unit names accepted by the text form to GraphicsUnit values.
        /// </summary>
        private class UnitName
        {
            public string Name;
            public GraphicsUnit Unit;

            public UnitName(string name, GraphicsUnit unit)
            {
                Name = name;
                Unit = unit;
            }

            public static GraphicsUnit GraphicsUnitByName(string name)
            {
                foreach (UnitName unitName in Names)
                {
                    if (unitName.Name == name)
                    {
                        return unitName.Unit;
                    }
                }
                throw new Exception(String.Format("Unknown units of font: [{0}].", name));
            }

            public static UnitName[] Names = new UnitName[]{
                new UnitName("world",       GraphicsUnit.World),
                new UnitName("display",     GraphicsUnit.Display),
                new UnitName("px",          GraphicsUnit.Pixel),
                new UnitName("pt",          GraphicsUnit.Point),
                new UnitName("in",          GraphicsUnit.Inch),
                new UnitName("doc",         GraphicsUnit.Document),
                new UnitName("mm",          GraphicsUnit.Millimeter)
            };
        }

        /// <summary>
        /// Add a new EmbeddedFont-object to the collection.
        /// </summary>
        /// <param name="embeddedFont">A new EmbeddedFont-object to be added to collection.</param>
        /// <returns>The zero-based index of the added EmbeddedFont.</returns>
        public int Add(EmbeddedFont embeddedFont)
        {
            // A duplicate throws before anything is stored. Writing through InnerList skips the
            // CollectionBase On* hooks.
            CheckFont(embeddedFont.FontName, embeddedFont.CharSet, embeddedFont.Bold, embeddedFont.Italic);
            return InnerList.Add(embeddedFont);
        }

        /// <summary>
        /// Add a new font from the GDI+ Font-object to the collection.
        /// </summary>
        /// <param name="font">A new GDI+ Font-object to be added to collection.</param>
        /// <returns>The zero-based index of the new font.</returns>
        public int Add(Font font)
        {
            // Bold and italic for the duplicate check come from the font subset's core values
            // rather than straight from the Font, and the character set comes from GdiCharSet.
            C1.Util.FontSubSet fss = C1.Util.FontSubSet.GetFontSubSet(font);
            CheckFont(font.Name, font.GdiCharSet, fss.CoreFontBold, fss.CoreFontItalic);
            return InnerList.Add(new EmbeddedFont(font));
        }

        /// <summary>
        /// Remove the EmbeddedFont-object from collection.
        /// </summary>
        /// <param name="embeddedFont">A EmbeddedFont-object to be removed from collection.</param>
        public void Remove(EmbeddedFont embeddedFont)
        {
            // ArrayList.Remove does nothing when the entry is absent.
            InnerList.Remove(embeddedFont);
        }

        /// <summary>
        /// Indexer for access to objects in the collection.
        /// </summary>
        public EmbeddedFont this[int index]
        {
            get
            {
                return (EmbeddedFont)InnerList[index];
            }
        }

        public int IndexOf(EmbeddedFont embeddedFont)
        {
            // Returns -1 when the entry is not in the list.
            return InnerList.IndexOf(embeddedFont);
        }

        /// <summary>
        /// FindFont-method to search EmbeddedFont-object in the collection.
        /// </summary>
        /// <param name="name">The name of font</param>
        /// <param name="charSet">The charSet of font</param>
        /// <param name="bold">The Bold parameter</param>
        /// <param name="italic">The Italic parameter</param>
        /// <returns>EmbeddedFont or null</returns>
        public EmbeddedFont FindFont(string name, int charSet, bool bold, bool italic)
        {
            return FindFont(this, name, charSet, bold, italic);
        }

        /// <summary>
        /// FindFont-method to search EmbeddedFont-object in the collection.
        /// </summary>
        /// <param name="name">The name of font</param>
        /// <param name="charSet">The charSet of font</param>
        /// <param name="fontStyle">A FontStyle parameter</param>
        /// <returns>EmbeddedFont or null</returns>
        public EmbeddedFont FindFont(string name, int charSet, FontStyle fontStyle)
        {
            // Only the Bold and Italic bits matter. Underline and Strikeout do not affect the
            // match.
            bool bold = (fontStyle & FontStyle.Bold) != 0;
            bool italic = (fontStyle & FontStyle.Italic) != 0;
            return FindFont(this, name, charSet, bold, italic);
        }

        /// <summary>
        /// Uses the same fallback order as the static FindBestMatch, this time over this
        /// collection.
        /// </summary>
        public EmbeddedFont FindBestMatch(string name, int charSet, FontStyle fontStyle)
        {
            bool bold = (fontStyle & FontStyle.Bold) != 0;
            bool italic = (fontStyle & FontStyle.Italic) != 0;
            return FindBestMatch(this, name, charSet, bold, italic);
        }

        public Font BuildFont(string s, System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture)
        {
            return BuildFont(this, s, context, culture);
        }
    }
}
