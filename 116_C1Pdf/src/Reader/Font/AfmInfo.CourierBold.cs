/*
 * Builds the metrics table for the Courier-Bold font as a private static factory on the partial
 * AfmInfo class. It makes a new instance, sets its font name, and then fills the _glyphMetrics
 * collection with 315 entries, each keyed by a glyph name and carrying a GlyphMetrics whose
 * GlyphName repeats the key. Every entry gets the same Width of 600, so all glyphs in this font
 * have one fixed advance width. The finished instance is returned to the caller, and nothing is
 * shared between calls.
 */
namespace C1.Pdf.Reader.Font
{
    internal partial class AfmInfo
    {
        #region FontNames

        /// <summary>
        /// Every call builds a new object and a new table of 315 entries. Callers that need the
        /// table often pay that cost again unless they keep the result. The method is private and
        /// static, so only code inside AfmInfo can reach it. It reads no state and cannot fail on
        /// input, because it takes no parameters.
        /// </summary>
        private static AfmInfo CreateCourierBold()
        {
            // The object initializer runs after the parameterless constructor. Fields that the
            // constructor or other parts of the partial class set up, including the _glyphMetrics
            // collection used below, are therefore in place before any Add call. If _glyphMetrics
            // were still null here, the first Add would throw a NullReferenceException.
            var info = new AfmInfo()
            {
                _fontName = "Courier-Bold"
            };

            // Each entry holds the glyph name twice: once as the lookup key and once as
            // GlyphMetrics.GlyphName. The two strings match on every line of this method. If one
            // is edited without the other, a lookup by name returns a record that reports a
            // different name. Only Width is set, so any other GlyphMetrics members keep the
            // defaults of that type.
            info._glyphMetrics.Add("space", new GlyphMetrics() { GlyphName = "space", Width = 600 });
            info._glyphMetrics.Add("exclam", new GlyphMetrics() { GlyphName = "exclam", Width = 600 });
            // The first run of entries follows the printable codes 32 through 126 of the
            // PostScript StandardEncoding in order. That is why "quoteright" stands where an ASCII
            // table has the apostrophe, and why "quoteleft" appears later where the grave accent
            // sits in ASCII. Changing the order of these lines does not change any width, because
            // every one is 600.
            info._glyphMetrics.Add("quotedbl", new GlyphMetrics() { GlyphName = "quotedbl", Width = 600 });
            info._glyphMetrics.Add("numbersign", new GlyphMetrics() { GlyphName = "numbersign", Width = 600 });
            info._glyphMetrics.Add("dollar", new GlyphMetrics() { GlyphName = "dollar", Width = 600 });
            info._glyphMetrics.Add("percent", new GlyphMetrics() { GlyphName = "percent", Width = 600 });
            info._glyphMetrics.Add("ampersand", new GlyphMetrics() { GlyphName = "ampersand", Width = 600 });
            // For this glyph and "quoteleft", StandardEncoding uses curly-quote names at codes 39
            // and 96. The straight "quotesingle" and "grave" appear further down at their own
            // codes. In this font all four still measure 600 units, so a text measured with either
            // naming comes out the same width.
            info._glyphMetrics.Add("quoteright", new GlyphMetrics() { GlyphName = "quoteright", Width = 600 });
            info._glyphMetrics.Add("parenleft", new GlyphMetrics() { GlyphName = "parenleft", Width = 600 });
            info._glyphMetrics.Add("parenright", new GlyphMetrics() { GlyphName = "parenright", Width = 600 });
            info._glyphMetrics.Add("asterisk", new GlyphMetrics() { GlyphName = "asterisk", Width = 600 });
            info._glyphMetrics.Add("plus", new GlyphMetrics() { GlyphName = "plus", Width = 600 });
            // Punctuation gets the full width as well. In Type 1 metrics widths are in thousandths
            // of the font size, so a comma at 12 points advances 600 × 12 / 1000 = 7.2 points.
            // That is the same advance as the letter W or the letter i.
            info._glyphMetrics.Add("comma", new GlyphMetrics() { GlyphName = "comma", Width = 600 });
            info._glyphMetrics.Add("hyphen", new GlyphMetrics() { GlyphName = "hyphen", Width = 600 });
            info._glyphMetrics.Add("period", new GlyphMetrics() { GlyphName = "period", Width = 600 });
            info._glyphMetrics.Add("slash", new GlyphMetrics() { GlyphName = "slash", Width = 600 });
            // Digits are all 600 units wide. A six-digit number such as 123456 therefore adds up
            // to 6 × 600 = 3600 units, which is 36 points at a 10-point size, whatever the digits
            // are. This is what lets columns of numbers line up in a fixed-pitch font.
            info._glyphMetrics.Add("zero", new GlyphMetrics() { GlyphName = "zero", Width = 600 });
            info._glyphMetrics.Add("one", new GlyphMetrics() { GlyphName = "one", Width = 600 });
            info._glyphMetrics.Add("two", new GlyphMetrics() { GlyphName = "two", Width = 600 });
            info._glyphMetrics.Add("three", new GlyphMetrics() { GlyphName = "three", Width = 600 });
            info._glyphMetrics.Add("four", new GlyphMetrics() { GlyphName = "four", Width = 600 });
            info._glyphMetrics.Add("five", new GlyphMetrics() { GlyphName = "five", Width = 600 });
            info._glyphMetrics.Add("six", new GlyphMetrics() { GlyphName = "six", Width = 600 });
            info._glyphMetrics.Add("seven", new GlyphMetrics() { GlyphName = "seven", Width = 600 });
            info._glyphMetrics.Add("eight", new GlyphMetrics() { GlyphName = "eight", Width = 600 });
            info._glyphMetrics.Add("nine", new GlyphMetrics() { GlyphName = "nine", Width = 600 });
            // Colon through "at" finish the symbols that StandardEncoding places between the
            // digits and the capitals, at codes 58 through 64. Each keeps the same 600 width, so
            // no kerning or width difference between neighbours can come from this table.
            info._glyphMetrics.Add("colon", new GlyphMetrics() { GlyphName = "colon", Width = 600 });
            info._glyphMetrics.Add("semicolon", new GlyphMetrics() { GlyphName = "semicolon", Width = 600 });
            info._glyphMetrics.Add("less", new GlyphMetrics() { GlyphName = "less", Width = 600 });
            info._glyphMetrics.Add("equal", new GlyphMetrics() { GlyphName = "equal", Width = 600 });
            info._glyphMetrics.Add("greater", new GlyphMetrics() { GlyphName = "greater", Width = 600 });
            info._glyphMetrics.Add("question", new GlyphMetrics() { GlyphName = "question", Width = 600 });
            info._glyphMetrics.Add("at", new GlyphMetrics() { GlyphName = "at", Width = 600 });
            // Capitals A through Z occupy StandardEncoding codes 65 through 90. Because the width
            // does not depend on case, the measured width of a string stays the same after it is
            // upper-cased or lower-cased. The word "Bold" and "BOLD" both sum to 4 × 600 = 2400
            // units.
            info._glyphMetrics.Add("A", new GlyphMetrics() { GlyphName = "A", Width = 600 });
            info._glyphMetrics.Add("B", new GlyphMetrics() { GlyphName = "B", Width = 600 });
            info._glyphMetrics.Add("C", new GlyphMetrics() { GlyphName = "C", Width = 600 });
            info._glyphMetrics.Add("D", new GlyphMetrics() { GlyphName = "D", Width = 600 });
            info._glyphMetrics.Add("E", new GlyphMetrics() { GlyphName = "E", Width = 600 });
            info._glyphMetrics.Add("F", new GlyphMetrics() { GlyphName = "F", Width = 600 });
            info._glyphMetrics.Add("G", new GlyphMetrics() { GlyphName = "G", Width = 600 });
            info._glyphMetrics.Add("H", new GlyphMetrics() { GlyphName = "H", Width = 600 });
            info._glyphMetrics.Add("I", new GlyphMetrics() { GlyphName = "I", Width = 600 });
            info._glyphMetrics.Add("J", new GlyphMetrics() { GlyphName = "J", Width = 600 });
            info._glyphMetrics.Add("K", new GlyphMetrics() { GlyphName = "K", Width = 600 });
            info._glyphMetrics.Add("L", new GlyphMetrics() { GlyphName = "L", Width = 600 });
            info._glyphMetrics.Add("M", new GlyphMetrics() { GlyphName = "M", Width = 600 });
            info._glyphMetrics.Add("N", new GlyphMetrics() { GlyphName = "N", Width = 600 });
            info._glyphMetrics.Add("O", new GlyphMetrics() { GlyphName = "O", Width = 600 });
            info._glyphMetrics.Add("P", new GlyphMetrics() { GlyphName = "P", Width = 600 });
            info._glyphMetrics.Add("Q", new GlyphMetrics() { GlyphName = "Q", Width = 600 });
            info._glyphMetrics.Add("R", new GlyphMetrics() { GlyphName = "R", Width = 600 });
            info._glyphMetrics.Add("S", new GlyphMetrics() { GlyphName = "S", Width = 600 });
            info._glyphMetrics.Add("T", new GlyphMetrics() { GlyphName = "T", Width = 600 });
            info._glyphMetrics.Add("U", new GlyphMetrics() { GlyphName = "U", Width = 600 });
            info._glyphMetrics.Add("V", new GlyphMetrics() { GlyphName = "V", Width = 600 });
            info._glyphMetrics.Add("W", new GlyphMetrics() { GlyphName = "W", Width = 600 });
            info._glyphMetrics.Add("X", new GlyphMetrics() { GlyphName = "X", Width = 600 });
            info._glyphMetrics.Add("Y", new GlyphMetrics() { GlyphName = "Y", Width = 600 });
            info._glyphMetrics.Add("Z", new GlyphMetrics() { GlyphName = "Z", Width = 600 });
            // The four entries from the left bracket up to "asciicircum" fill codes 91 through 94.
            // "backslash" is the glyph name a lookup must use. The literal backslash character is
            // not a key here, so code that maps characters to names has to translate it first.
            info._glyphMetrics.Add("bracketleft", new GlyphMetrics() { GlyphName = "bracketleft", Width = 600 });
            info._glyphMetrics.Add("backslash", new GlyphMetrics() { GlyphName = "backslash", Width = 600 });
            info._glyphMetrics.Add("bracketright", new GlyphMetrics() { GlyphName = "bracketright", Width = 600 });
            info._glyphMetrics.Add("asciicircum", new GlyphMetrics() { GlyphName = "asciicircum", Width = 600 });
            // "underscore" sits at code 95. Like every other entry, its width is the advance for
            // one character cell and says nothing about how far the stroke reaches.
            info._glyphMetrics.Add("underscore", new GlyphMetrics() { GlyphName = "underscore", Width = 600 });
            // "quoteleft" at code 96 ends the run of punctuation before the lowercase letters. The
            // later entry "grave" is a separate key with its own record, even though both measure
            // 600.
            info._glyphMetrics.Add("quoteleft", new GlyphMetrics() { GlyphName = "quoteleft", Width = 600 });
            // Lowercase a through z fill codes 97 through 122. A lookup for "a" and a lookup for
            // "A" hit two distinct keys, because the names differ in case. The two records cannot
            // be told apart by width, since both hold 600.
            info._glyphMetrics.Add("a", new GlyphMetrics() { GlyphName = "a", Width = 600 });
            info._glyphMetrics.Add("b", new GlyphMetrics() { GlyphName = "b", Width = 600 });
            info._glyphMetrics.Add("c", new GlyphMetrics() { GlyphName = "c", Width = 600 });
            info._glyphMetrics.Add("d", new GlyphMetrics() { GlyphName = "d", Width = 600 });
            info._glyphMetrics.Add("e", new GlyphMetrics() { GlyphName = "e", Width = 600 });
            info._glyphMetrics.Add("f", new GlyphMetrics() { GlyphName = "f", Width = 600 });
            info._glyphMetrics.Add("g", new GlyphMetrics() { GlyphName = "g", Width = 600 });
            info._glyphMetrics.Add("h", new GlyphMetrics() { GlyphName = "h", Width = 600 });
            info._glyphMetrics.Add("i", new GlyphMetrics() { GlyphName = "i", Width = 600 });
            info._glyphMetrics.Add("j", new GlyphMetrics() { GlyphName = "j", Width = 600 });
            info._glyphMetrics.Add("k", new GlyphMetrics() { GlyphName = "k", Width = 600 });
            info._glyphMetrics.Add("l", new GlyphMetrics() { GlyphName = "l", Width = 600 });
            info._glyphMetrics.Add("m", new GlyphMetrics() { GlyphName = "m", Width = 600 });
            info._glyphMetrics.Add("n", new GlyphMetrics() { GlyphName = "n", Width = 600 });
            info._glyphMetrics.Add("o", new GlyphMetrics() { GlyphName = "o", Width = 600 });
            info._glyphMetrics.Add("p", new GlyphMetrics() { GlyphName = "p", Width = 600 });
            info._glyphMetrics.Add("q", new GlyphMetrics() { GlyphName = "q", Width = 600 });
            info._glyphMetrics.Add("r", new GlyphMetrics() { GlyphName = "r", Width = 600 });
            info._glyphMetrics.Add("s", new GlyphMetrics() { GlyphName = "s", Width = 600 });
            info._glyphMetrics.Add("t", new GlyphMetrics() { GlyphName = "t", Width = 600 });
            info._glyphMetrics.Add("u", new GlyphMetrics() { GlyphName = "u", Width = 600 });
            info._glyphMetrics.Add("v", new GlyphMetrics() { GlyphName = "v", Width = 600 });
            info._glyphMetrics.Add("w", new GlyphMetrics() { GlyphName = "w", Width = 600 });
            info._glyphMetrics.Add("x", new GlyphMetrics() { GlyphName = "x", Width = 600 });
            info._glyphMetrics.Add("y", new GlyphMetrics() { GlyphName = "y", Width = 600 });
            info._glyphMetrics.Add("z", new GlyphMetrics() { GlyphName = "z", Width = 600 });
            // The entries from the left brace through "asciitilde" close the printable range at
            // codes 123 through 126. After this line the table has covered every StandardEncoding
            // code from 32 to 126. The next block jumps to the upper half of that encoding.
            info._glyphMetrics.Add("braceleft", new GlyphMetrics() { GlyphName = "braceleft", Width = 600 });
            info._glyphMetrics.Add("bar", new GlyphMetrics() { GlyphName = "bar", Width = 600 });
            info._glyphMetrics.Add("braceright", new GlyphMetrics() { GlyphName = "braceright", Width = 600 });
            info._glyphMetrics.Add("asciitilde", new GlyphMetrics() { GlyphName = "asciitilde", Width = 600 });
            info._glyphMetrics.Add("exclamdown", new GlyphMetrics() { GlyphName = "exclamdown", Width = 600 });
            info._glyphMetrics.Add("cent", new GlyphMetrics() { GlyphName = "cent", Width = 600 });
            info._glyphMetrics.Add("sterling", new GlyphMetrics() { GlyphName = "sterling", Width = 600 });
            // "fraction" is the glyph at code 164 in StandardEncoding, where some other encodings
            // put a currency sign. Because the glyph name is the key, such a difference has to be
            // settled before the lookup. A wrong name still returns 600 if it happens to be any
            // other key in this table.
            info._glyphMetrics.Add("fraction", new GlyphMetrics() { GlyphName = "fraction", Width = 600 });
            info._glyphMetrics.Add("yen", new GlyphMetrics() { GlyphName = "yen", Width = 600 });
            info._glyphMetrics.Add("florin", new GlyphMetrics() { GlyphName = "florin", Width = 600 });
            info._glyphMetrics.Add("section", new GlyphMetrics() { GlyphName = "section", Width = 600 });
            info._glyphMetrics.Add("currency", new GlyphMetrics() { GlyphName = "currency", Width = 600 });
            // "quotesingle" at code 169 is the straight apostrophe. It is a separate key from
            // "quoteright" above, so code that normalises quotes may look up either name and get
            // the same 600 width.
            info._glyphMetrics.Add("quotesingle", new GlyphMetrics() { GlyphName = "quotesingle", Width = 600 });
            // The curly quotes and guillemets here each measure one full cell. A French quotation
            // wrapped as « text » therefore adds 2 × 600 units for the guillemets and 2 × 600 for
            // the spaces.
            info._glyphMetrics.Add("quotedblleft", new GlyphMetrics() { GlyphName = "quotedblleft", Width = 600 });
            info._glyphMetrics.Add("guillemotleft", new GlyphMetrics() { GlyphName = "guillemotleft", Width = 600 });
            info._glyphMetrics.Add("guilsinglleft", new GlyphMetrics() { GlyphName = "guilsinglleft", Width = 600 });
            info._glyphMetrics.Add("guilsinglright", new GlyphMetrics() { GlyphName = "guilsinglright", Width = 600 });
            // The ligatures "fi" and "fl" are single entries of 600 units. Text drawn with the
            // ligature glyph measures 600, while the separate letters f and i measure 1200. A
            // measurement can therefore differ by one cell depending on whether the ligature or
            // the pair was used.
            info._glyphMetrics.Add("fi", new GlyphMetrics() { GlyphName = "fi", Width = 600 });
            info._glyphMetrics.Add("fl", new GlyphMetrics() { GlyphName = "fl", Width = 600 });
            // "endash" and, further down, "emdash" are both 600 units wide, the same as "hyphen".
            // In this font the three dashes cannot be told apart by width, unlike in proportional
            // fonts where they differ.
            info._glyphMetrics.Add("endash", new GlyphMetrics() { GlyphName = "endash", Width = 600 });
            info._glyphMetrics.Add("dagger", new GlyphMetrics() { GlyphName = "dagger", Width = 600 });
            info._glyphMetrics.Add("daggerdbl", new GlyphMetrics() { GlyphName = "daggerdbl", Width = 600 });
            info._glyphMetrics.Add("periodcentered", new GlyphMetrics() { GlyphName = "periodcentered", Width = 600 });
            info._glyphMetrics.Add("paragraph", new GlyphMetrics() { GlyphName = "paragraph", Width = 600 });
            info._glyphMetrics.Add("bullet", new GlyphMetrics() { GlyphName = "bullet", Width = 600 });
            // The low and high quotation marks from here to "guillemotright" complete the
            // StandardEncoding quote set at codes 184 through 187. Each occupies one cell.
            info._glyphMetrics.Add("quotesinglbase", new GlyphMetrics() { GlyphName = "quotesinglbase", Width = 600 });
            info._glyphMetrics.Add("quotedblbase", new GlyphMetrics() { GlyphName = "quotedblbase", Width = 600 });
            info._glyphMetrics.Add("quotedblright", new GlyphMetrics() { GlyphName = "quotedblright", Width = 600 });
            info._glyphMetrics.Add("guillemotright", new GlyphMetrics() { GlyphName = "guillemotright", Width = 600 });
            // "ellipsis" is one 600-unit glyph. Three "period" entries sum to 1800 units instead,
            // so replacing "..." with the single ellipsis glyph shortens a measured string by 1200
            // units, which is 12 points at a 10-point size.
            info._glyphMetrics.Add("ellipsis", new GlyphMetrics() { GlyphName = "ellipsis", Width = 600 });
            info._glyphMetrics.Add("perthousand", new GlyphMetrics() { GlyphName = "perthousand", Width = 600 });
            info._glyphMetrics.Add("questiondown", new GlyphMetrics() { GlyphName = "questiondown", Width = 600 });
            // The accent glyphs from "grave" to "caron" fill StandardEncoding codes 193 through
            // 207. As entries on their own they take a full cell like any letter, 600 units. A
            // table that returns the same value for every name gives no separate width for a mark
            // that sits over another glyph.
            info._glyphMetrics.Add("grave", new GlyphMetrics() { GlyphName = "grave", Width = 600 });
            info._glyphMetrics.Add("acute", new GlyphMetrics() { GlyphName = "acute", Width = 600 });
            info._glyphMetrics.Add("circumflex", new GlyphMetrics() { GlyphName = "circumflex", Width = 600 });
            info._glyphMetrics.Add("tilde", new GlyphMetrics() { GlyphName = "tilde", Width = 600 });
            info._glyphMetrics.Add("macron", new GlyphMetrics() { GlyphName = "macron", Width = 600 });
            info._glyphMetrics.Add("breve", new GlyphMetrics() { GlyphName = "breve", Width = 600 });
            info._glyphMetrics.Add("dotaccent", new GlyphMetrics() { GlyphName = "dotaccent", Width = 600 });
            info._glyphMetrics.Add("dieresis", new GlyphMetrics() { GlyphName = "dieresis", Width = 600 });
            info._glyphMetrics.Add("ring", new GlyphMetrics() { GlyphName = "ring", Width = 600 });
            info._glyphMetrics.Add("cedilla", new GlyphMetrics() { GlyphName = "cedilla", Width = 600 });
            info._glyphMetrics.Add("hungarumlaut", new GlyphMetrics() { GlyphName = "hungarumlaut", Width = 600 });
            info._glyphMetrics.Add("ogonek", new GlyphMetrics() { GlyphName = "ogonek", Width = 600 });
            info._glyphMetrics.Add("caron", new GlyphMetrics() { GlyphName = "caron", Width = 600 });
            // "emdash" at code 208 is the last entry before the encoding jumps to the ligature
            // letters and ordinals at 225 and above.
            info._glyphMetrics.Add("emdash", new GlyphMetrics() { GlyphName = "emdash", Width = 600 });
            // The entries from "AE" to "germandbls" are the highest StandardEncoding codes, 225
            // through 251. "AE", "OE", "ae" and "oe" each count as one glyph of 600, not as two
            // letters.
            info._glyphMetrics.Add("AE", new GlyphMetrics() { GlyphName = "AE", Width = 600 });
            info._glyphMetrics.Add("ordfeminine", new GlyphMetrics() { GlyphName = "ordfeminine", Width = 600 });
            info._glyphMetrics.Add("Lslash", new GlyphMetrics() { GlyphName = "Lslash", Width = 600 });
            info._glyphMetrics.Add("Oslash", new GlyphMetrics() { GlyphName = "Oslash", Width = 600 });
            info._glyphMetrics.Add("OE", new GlyphMetrics() { GlyphName = "OE", Width = 600 });
            info._glyphMetrics.Add("ordmasculine", new GlyphMetrics() { GlyphName = "ordmasculine", Width = 600 });
            info._glyphMetrics.Add("ae", new GlyphMetrics() { GlyphName = "ae", Width = 600 });
            // "dotlessi" is kept under its own name. It is distinct from "i", so code that builds
            // an accented i from parts can look it up directly and gets 600.
            info._glyphMetrics.Add("dotlessi", new GlyphMetrics() { GlyphName = "dotlessi", Width = 600 });
            info._glyphMetrics.Add("lslash", new GlyphMetrics() { GlyphName = "lslash", Width = 600 });
            info._glyphMetrics.Add("oslash", new GlyphMetrics() { GlyphName = "oslash", Width = 600 });
            info._glyphMetrics.Add("oe", new GlyphMetrics() { GlyphName = "oe", Width = 600 });
            // "germandbls" at code 251 ends the encoded part of the table. The lines before this
            // cover every name that StandardEncoding assigns in the ranges used above.
            info._glyphMetrics.Add("germandbls", new GlyphMetrics() { GlyphName = "germandbls", Width = 600 });
            // From here to the end the glyph names have no code in StandardEncoding and appear in
            // no particular order. In a PDF such names are reached when the font's encoding, such
            // as WinAnsiEncoding or a Differences array, maps a code to them. A width lookup then
            // works by name exactly as it does for the encoded glyphs.
            info._glyphMetrics.Add("Idieresis", new GlyphMetrics() { GlyphName = "Idieresis", Width = 600 });
            info._glyphMetrics.Add("eacute", new GlyphMetrics() { GlyphName = "eacute", Width = 600 });
            info._glyphMetrics.Add("abreve", new GlyphMetrics() { GlyphName = "abreve", Width = 600 });
            info._glyphMetrics.Add("uhungarumlaut", new GlyphMetrics() { GlyphName = "uhungarumlaut", Width = 600 });
            info._glyphMetrics.Add("ecaron", new GlyphMetrics() { GlyphName = "ecaron", Width = 600 });
            info._glyphMetrics.Add("Ydieresis", new GlyphMetrics() { GlyphName = "Ydieresis", Width = 600 });
            // "divide" and "multiply" further down are math signs that sit among the accented
            // letters because this block is unordered. Moving them would not change any lookup
            // result, since every key still maps to 600.
            info._glyphMetrics.Add("divide", new GlyphMetrics() { GlyphName = "divide", Width = 600 });
            info._glyphMetrics.Add("Yacute", new GlyphMetrics() { GlyphName = "Yacute", Width = 600 });
            info._glyphMetrics.Add("Acircumflex", new GlyphMetrics() { GlyphName = "Acircumflex", Width = 600 });
            info._glyphMetrics.Add("aacute", new GlyphMetrics() { GlyphName = "aacute", Width = 600 });
            info._glyphMetrics.Add("Ucircumflex", new GlyphMetrics() { GlyphName = "Ucircumflex", Width = 600 });
            info._glyphMetrics.Add("yacute", new GlyphMetrics() { GlyphName = "yacute", Width = 600 });
            info._glyphMetrics.Add("scommaaccent", new GlyphMetrics() { GlyphName = "scommaaccent", Width = 600 });
            info._glyphMetrics.Add("ecircumflex", new GlyphMetrics() { GlyphName = "ecircumflex", Width = 600 });
            info._glyphMetrics.Add("Uring", new GlyphMetrics() { GlyphName = "Uring", Width = 600 });
            info._glyphMetrics.Add("Udieresis", new GlyphMetrics() { GlyphName = "Udieresis", Width = 600 });
            info._glyphMetrics.Add("aogonek", new GlyphMetrics() { GlyphName = "aogonek", Width = 600 });
            info._glyphMetrics.Add("Uacute", new GlyphMetrics() { GlyphName = "Uacute", Width = 600 });
            info._glyphMetrics.Add("uogonek", new GlyphMetrics() { GlyphName = "uogonek", Width = 600 });
            info._glyphMetrics.Add("Edieresis", new GlyphMetrics() { GlyphName = "Edieresis", Width = 600 });
            info._glyphMetrics.Add("Dcroat", new GlyphMetrics() { GlyphName = "Dcroat", Width = 600 });
            // "commaaccent" stands alone as a named glyph of 600 units, separate from the letters
            // that carry it.
            info._glyphMetrics.Add("commaaccent", new GlyphMetrics() { GlyphName = "commaaccent", Width = 600 });
            info._glyphMetrics.Add("copyright", new GlyphMetrics() { GlyphName = "copyright", Width = 600 });
            info._glyphMetrics.Add("Emacron", new GlyphMetrics() { GlyphName = "Emacron", Width = 600 });
            info._glyphMetrics.Add("ccaron", new GlyphMetrics() { GlyphName = "ccaron", Width = 600 });
            info._glyphMetrics.Add("aring", new GlyphMetrics() { GlyphName = "aring", Width = 600 });
            info._glyphMetrics.Add("Ncommaaccent", new GlyphMetrics() { GlyphName = "Ncommaaccent", Width = 600 });
            info._glyphMetrics.Add("lacute", new GlyphMetrics() { GlyphName = "lacute", Width = 600 });
            info._glyphMetrics.Add("agrave", new GlyphMetrics() { GlyphName = "agrave", Width = 600 });
            info._glyphMetrics.Add("Tcommaaccent", new GlyphMetrics() { GlyphName = "Tcommaaccent", Width = 600 });
            info._glyphMetrics.Add("Cacute", new GlyphMetrics() { GlyphName = "Cacute", Width = 600 });
            info._glyphMetrics.Add("atilde", new GlyphMetrics() { GlyphName = "atilde", Width = 600 });
            info._glyphMetrics.Add("Edotaccent", new GlyphMetrics() { GlyphName = "Edotaccent", Width = 600 });
            info._glyphMetrics.Add("scaron", new GlyphMetrics() { GlyphName = "scaron", Width = 600 });
            info._glyphMetrics.Add("scedilla", new GlyphMetrics() { GlyphName = "scedilla", Width = 600 });
            info._glyphMetrics.Add("iacute", new GlyphMetrics() { GlyphName = "iacute", Width = 600 });
            // "lozenge" is one of several math and symbol glyphs mixed into this block. Others
            // include "partialdiff", "summation", "Delta", "radical", "notequal", "lessequal" and
            // "greaterequal". Each is a full 600-unit cell, so an inline formula's width is just
            // its glyph count times 600.
            info._glyphMetrics.Add("lozenge", new GlyphMetrics() { GlyphName = "lozenge", Width = 600 });
            info._glyphMetrics.Add("Rcaron", new GlyphMetrics() { GlyphName = "Rcaron", Width = 600 });
            info._glyphMetrics.Add("Gcommaaccent", new GlyphMetrics() { GlyphName = "Gcommaaccent", Width = 600 });
            info._glyphMetrics.Add("ucircumflex", new GlyphMetrics() { GlyphName = "ucircumflex", Width = 600 });
            info._glyphMetrics.Add("acircumflex", new GlyphMetrics() { GlyphName = "acircumflex", Width = 600 });
            info._glyphMetrics.Add("Amacron", new GlyphMetrics() { GlyphName = "Amacron", Width = 600 });
            info._glyphMetrics.Add("rcaron", new GlyphMetrics() { GlyphName = "rcaron", Width = 600 });
            info._glyphMetrics.Add("ccedilla", new GlyphMetrics() { GlyphName = "ccedilla", Width = 600 });
            info._glyphMetrics.Add("Zdotaccent", new GlyphMetrics() { GlyphName = "Zdotaccent", Width = 600 });
            info._glyphMetrics.Add("Thorn", new GlyphMetrics() { GlyphName = "Thorn", Width = 600 });
            info._glyphMetrics.Add("Omacron", new GlyphMetrics() { GlyphName = "Omacron", Width = 600 });
            info._glyphMetrics.Add("Racute", new GlyphMetrics() { GlyphName = "Racute", Width = 600 });
            info._glyphMetrics.Add("Sacute", new GlyphMetrics() { GlyphName = "Sacute", Width = 600 });
            info._glyphMetrics.Add("dcaron", new GlyphMetrics() { GlyphName = "dcaron", Width = 600 });
            info._glyphMetrics.Add("Umacron", new GlyphMetrics() { GlyphName = "Umacron", Width = 600 });
            info._glyphMetrics.Add("uring", new GlyphMetrics() { GlyphName = "uring", Width = 600 });
            // The superscript digits ("threesuperior" here, then "twosuperior" and "onesuperior")
            // measure 600 units, the same as the full-size digits. A footnote marker adds a whole
            // cell to a measured line.
            info._glyphMetrics.Add("threesuperior", new GlyphMetrics() { GlyphName = "threesuperior", Width = 600 });
            info._glyphMetrics.Add("Ograve", new GlyphMetrics() { GlyphName = "Ograve", Width = 600 });
            info._glyphMetrics.Add("Agrave", new GlyphMetrics() { GlyphName = "Agrave", Width = 600 });
            info._glyphMetrics.Add("Abreve", new GlyphMetrics() { GlyphName = "Abreve", Width = 600 });
            info._glyphMetrics.Add("multiply", new GlyphMetrics() { GlyphName = "multiply", Width = 600 });
            info._glyphMetrics.Add("uacute", new GlyphMetrics() { GlyphName = "uacute", Width = 600 });
            info._glyphMetrics.Add("Tcaron", new GlyphMetrics() { GlyphName = "Tcaron", Width = 600 });
            // The width of "partialdiff" equals that of a letter. A formula such as ∂x/∂y has 5
            // glyphs and measures 5 × 600 = 3000 units.
            info._glyphMetrics.Add("partialdiff", new GlyphMetrics() { GlyphName = "partialdiff", Width = 600 });
            info._glyphMetrics.Add("ydieresis", new GlyphMetrics() { GlyphName = "ydieresis", Width = 600 });
            info._glyphMetrics.Add("Nacute", new GlyphMetrics() { GlyphName = "Nacute", Width = 600 });
            info._glyphMetrics.Add("icircumflex", new GlyphMetrics() { GlyphName = "icircumflex", Width = 600 });
            info._glyphMetrics.Add("Ecircumflex", new GlyphMetrics() { GlyphName = "Ecircumflex", Width = 600 });
            info._glyphMetrics.Add("adieresis", new GlyphMetrics() { GlyphName = "adieresis", Width = 600 });
            info._glyphMetrics.Add("edieresis", new GlyphMetrics() { GlyphName = "edieresis", Width = 600 });
            info._glyphMetrics.Add("cacute", new GlyphMetrics() { GlyphName = "cacute", Width = 600 });
            info._glyphMetrics.Add("nacute", new GlyphMetrics() { GlyphName = "nacute", Width = 600 });
            info._glyphMetrics.Add("umacron", new GlyphMetrics() { GlyphName = "umacron", Width = 600 });
            info._glyphMetrics.Add("Ncaron", new GlyphMetrics() { GlyphName = "Ncaron", Width = 600 });
            info._glyphMetrics.Add("Iacute", new GlyphMetrics() { GlyphName = "Iacute", Width = 600 });
            info._glyphMetrics.Add("plusminus", new GlyphMetrics() { GlyphName = "plusminus", Width = 600 });
            // "brokenbar" and "registered" are symbols from the Latin-1 range that
            // StandardEncoding leaves out. They live in this block so that text using such
            // encodings still finds a width.
            info._glyphMetrics.Add("brokenbar", new GlyphMetrics() { GlyphName = "brokenbar", Width = 600 });
            info._glyphMetrics.Add("registered", new GlyphMetrics() { GlyphName = "registered", Width = 600 });
            info._glyphMetrics.Add("Gbreve", new GlyphMetrics() { GlyphName = "Gbreve", Width = 600 });
            // "Idotaccent" is kept apart from "I" and "dotlessi". Together they give both forms of
            // i in upper and lower case their own keys, each at 600.
            info._glyphMetrics.Add("Idotaccent", new GlyphMetrics() { GlyphName = "Idotaccent", Width = 600 });
            info._glyphMetrics.Add("summation", new GlyphMetrics() { GlyphName = "summation", Width = 600 });
            info._glyphMetrics.Add("Egrave", new GlyphMetrics() { GlyphName = "Egrave", Width = 600 });
            info._glyphMetrics.Add("racute", new GlyphMetrics() { GlyphName = "racute", Width = 600 });
            info._glyphMetrics.Add("omacron", new GlyphMetrics() { GlyphName = "omacron", Width = 600 });
            info._glyphMetrics.Add("Zacute", new GlyphMetrics() { GlyphName = "Zacute", Width = 600 });
            info._glyphMetrics.Add("Zcaron", new GlyphMetrics() { GlyphName = "Zcaron", Width = 600 });
            info._glyphMetrics.Add("greaterequal", new GlyphMetrics() { GlyphName = "greaterequal", Width = 600 });
            info._glyphMetrics.Add("Eth", new GlyphMetrics() { GlyphName = "Eth", Width = 600 });
            info._glyphMetrics.Add("Ccedilla", new GlyphMetrics() { GlyphName = "Ccedilla", Width = 600 });
            info._glyphMetrics.Add("lcommaaccent", new GlyphMetrics() { GlyphName = "lcommaaccent", Width = 600 });
            info._glyphMetrics.Add("tcaron", new GlyphMetrics() { GlyphName = "tcaron", Width = 600 });
            info._glyphMetrics.Add("eogonek", new GlyphMetrics() { GlyphName = "eogonek", Width = 600 });
            info._glyphMetrics.Add("Uogonek", new GlyphMetrics() { GlyphName = "Uogonek", Width = 600 });
            info._glyphMetrics.Add("Aacute", new GlyphMetrics() { GlyphName = "Aacute", Width = 600 });
            info._glyphMetrics.Add("Adieresis", new GlyphMetrics() { GlyphName = "Adieresis", Width = 600 });
            info._glyphMetrics.Add("egrave", new GlyphMetrics() { GlyphName = "egrave", Width = 600 });
            info._glyphMetrics.Add("zacute", new GlyphMetrics() { GlyphName = "zacute", Width = 600 });
            info._glyphMetrics.Add("iogonek", new GlyphMetrics() { GlyphName = "iogonek", Width = 600 });
            info._glyphMetrics.Add("Oacute", new GlyphMetrics() { GlyphName = "Oacute", Width = 600 });
            info._glyphMetrics.Add("oacute", new GlyphMetrics() { GlyphName = "oacute", Width = 600 });
            info._glyphMetrics.Add("amacron", new GlyphMetrics() { GlyphName = "amacron", Width = 600 });
            info._glyphMetrics.Add("sacute", new GlyphMetrics() { GlyphName = "sacute", Width = 600 });
            info._glyphMetrics.Add("idieresis", new GlyphMetrics() { GlyphName = "idieresis", Width = 600 });
            info._glyphMetrics.Add("Ocircumflex", new GlyphMetrics() { GlyphName = "Ocircumflex", Width = 600 });
            info._glyphMetrics.Add("Ugrave", new GlyphMetrics() { GlyphName = "Ugrave", Width = 600 });
            // "Delta" is stored with a capital D. A lookup for "delta" in lower case finds no
            // entry in this table.
            info._glyphMetrics.Add("Delta", new GlyphMetrics() { GlyphName = "Delta", Width = 600 });
            info._glyphMetrics.Add("thorn", new GlyphMetrics() { GlyphName = "thorn", Width = 600 });
            info._glyphMetrics.Add("twosuperior", new GlyphMetrics() { GlyphName = "twosuperior", Width = 600 });
            info._glyphMetrics.Add("Odieresis", new GlyphMetrics() { GlyphName = "Odieresis", Width = 600 });
            // "mu" sits here as the micro sign among the letters, one cell wide like any other
            // glyph.
            info._glyphMetrics.Add("mu", new GlyphMetrics() { GlyphName = "mu", Width = 600 });
            info._glyphMetrics.Add("igrave", new GlyphMetrics() { GlyphName = "igrave", Width = 600 });
            info._glyphMetrics.Add("ohungarumlaut", new GlyphMetrics() { GlyphName = "ohungarumlaut", Width = 600 });
            info._glyphMetrics.Add("Eogonek", new GlyphMetrics() { GlyphName = "Eogonek", Width = 600 });
            info._glyphMetrics.Add("dcroat", new GlyphMetrics() { GlyphName = "dcroat", Width = 600 });
            // The fraction glyphs "threequarters", "onehalf" and "onequarter" are single 600-unit
            // glyphs. Writing "1/2" as three characters instead measures 1800 units.
            info._glyphMetrics.Add("threequarters", new GlyphMetrics() { GlyphName = "threequarters", Width = 600 });
            info._glyphMetrics.Add("Scedilla", new GlyphMetrics() { GlyphName = "Scedilla", Width = 600 });
            info._glyphMetrics.Add("lcaron", new GlyphMetrics() { GlyphName = "lcaron", Width = 600 });
            info._glyphMetrics.Add("Kcommaaccent", new GlyphMetrics() { GlyphName = "Kcommaaccent", Width = 600 });
            info._glyphMetrics.Add("Lacute", new GlyphMetrics() { GlyphName = "Lacute", Width = 600 });
            // "trademark" takes one cell like every other symbol. A name such as "Widget™"
            // measures 7 × 600 = 4200 units.
            info._glyphMetrics.Add("trademark", new GlyphMetrics() { GlyphName = "trademark", Width = 600 });
            info._glyphMetrics.Add("edotaccent", new GlyphMetrics() { GlyphName = "edotaccent", Width = 600 });
            info._glyphMetrics.Add("Igrave", new GlyphMetrics() { GlyphName = "Igrave", Width = 600 });
            info._glyphMetrics.Add("Imacron", new GlyphMetrics() { GlyphName = "Imacron", Width = 600 });
            info._glyphMetrics.Add("Lcaron", new GlyphMetrics() { GlyphName = "Lcaron", Width = 600 });
            info._glyphMetrics.Add("onehalf", new GlyphMetrics() { GlyphName = "onehalf", Width = 600 });
            info._glyphMetrics.Add("lessequal", new GlyphMetrics() { GlyphName = "lessequal", Width = 600 });
            info._glyphMetrics.Add("ocircumflex", new GlyphMetrics() { GlyphName = "ocircumflex", Width = 600 });
            info._glyphMetrics.Add("ntilde", new GlyphMetrics() { GlyphName = "ntilde", Width = 600 });
            info._glyphMetrics.Add("Uhungarumlaut", new GlyphMetrics() { GlyphName = "Uhungarumlaut", Width = 600 });
            info._glyphMetrics.Add("Eacute", new GlyphMetrics() { GlyphName = "Eacute", Width = 600 });
            info._glyphMetrics.Add("emacron", new GlyphMetrics() { GlyphName = "emacron", Width = 600 });
            info._glyphMetrics.Add("gbreve", new GlyphMetrics() { GlyphName = "gbreve", Width = 600 });
            info._glyphMetrics.Add("onequarter", new GlyphMetrics() { GlyphName = "onequarter", Width = 600 });
            info._glyphMetrics.Add("Scaron", new GlyphMetrics() { GlyphName = "Scaron", Width = 600 });
            info._glyphMetrics.Add("Scommaaccent", new GlyphMetrics() { GlyphName = "Scommaaccent", Width = 600 });
            info._glyphMetrics.Add("Ohungarumlaut", new GlyphMetrics() { GlyphName = "Ohungarumlaut", Width = 600 });
            // "degree" takes one cell. A temperature such as 25° measures 3 × 600 = 1800 units.
            info._glyphMetrics.Add("degree", new GlyphMetrics() { GlyphName = "degree", Width = 600 });
            info._glyphMetrics.Add("ograve", new GlyphMetrics() { GlyphName = "ograve", Width = 600 });
            info._glyphMetrics.Add("Ccaron", new GlyphMetrics() { GlyphName = "Ccaron", Width = 600 });
            info._glyphMetrics.Add("ugrave", new GlyphMetrics() { GlyphName = "ugrave", Width = 600 });
            info._glyphMetrics.Add("radical", new GlyphMetrics() { GlyphName = "radical", Width = 600 });
            info._glyphMetrics.Add("Dcaron", new GlyphMetrics() { GlyphName = "Dcaron", Width = 600 });
            info._glyphMetrics.Add("rcommaaccent", new GlyphMetrics() { GlyphName = "rcommaaccent", Width = 600 });
            info._glyphMetrics.Add("Ntilde", new GlyphMetrics() { GlyphName = "Ntilde", Width = 600 });
            info._glyphMetrics.Add("otilde", new GlyphMetrics() { GlyphName = "otilde", Width = 600 });
            info._glyphMetrics.Add("Rcommaaccent", new GlyphMetrics() { GlyphName = "Rcommaaccent", Width = 600 });
            info._glyphMetrics.Add("Lcommaaccent", new GlyphMetrics() { GlyphName = "Lcommaaccent", Width = 600 });
            info._glyphMetrics.Add("Atilde", new GlyphMetrics() { GlyphName = "Atilde", Width = 600 });
            info._glyphMetrics.Add("Aogonek", new GlyphMetrics() { GlyphName = "Aogonek", Width = 600 });
            info._glyphMetrics.Add("Aring", new GlyphMetrics() { GlyphName = "Aring", Width = 600 });
            info._glyphMetrics.Add("Otilde", new GlyphMetrics() { GlyphName = "Otilde", Width = 600 });
            info._glyphMetrics.Add("zdotaccent", new GlyphMetrics() { GlyphName = "zdotaccent", Width = 600 });
            info._glyphMetrics.Add("Ecaron", new GlyphMetrics() { GlyphName = "Ecaron", Width = 600 });
            info._glyphMetrics.Add("Iogonek", new GlyphMetrics() { GlyphName = "Iogonek", Width = 600 });
            info._glyphMetrics.Add("kcommaaccent", new GlyphMetrics() { GlyphName = "kcommaaccent", Width = 600 });
            // "minus" is a separate key from "hyphen". Both measure 600, so swapping the
            // typographic minus for the hyphen in a number leaves its width unchanged.
            info._glyphMetrics.Add("minus", new GlyphMetrics() { GlyphName = "minus", Width = 600 });
            info._glyphMetrics.Add("Icircumflex", new GlyphMetrics() { GlyphName = "Icircumflex", Width = 600 });
            info._glyphMetrics.Add("ncaron", new GlyphMetrics() { GlyphName = "ncaron", Width = 600 });
            info._glyphMetrics.Add("tcommaaccent", new GlyphMetrics() { GlyphName = "tcommaaccent", Width = 600 });
            // "logicalnot" and the comparison signs around it are the last symbol entries before
            // the final accented letters and "Euro".
            info._glyphMetrics.Add("logicalnot", new GlyphMetrics() { GlyphName = "logicalnot", Width = 600 });
            info._glyphMetrics.Add("odieresis", new GlyphMetrics() { GlyphName = "odieresis", Width = 600 });
            info._glyphMetrics.Add("udieresis", new GlyphMetrics() { GlyphName = "udieresis", Width = 600 });
            info._glyphMetrics.Add("notequal", new GlyphMetrics() { GlyphName = "notequal", Width = 600 });
            info._glyphMetrics.Add("gcommaaccent", new GlyphMetrics() { GlyphName = "gcommaaccent", Width = 600 });
            info._glyphMetrics.Add("eth", new GlyphMetrics() { GlyphName = "eth", Width = 600 });
            info._glyphMetrics.Add("zcaron", new GlyphMetrics() { GlyphName = "zcaron", Width = 600 });
            info._glyphMetrics.Add("ncommaaccent", new GlyphMetrics() { GlyphName = "ncommaaccent", Width = 600 });
            info._glyphMetrics.Add("onesuperior", new GlyphMetrics() { GlyphName = "onesuperior", Width = 600 });
            info._glyphMetrics.Add("imacron", new GlyphMetrics() { GlyphName = "imacron", Width = 600 });
            // "Euro" is the 315th and last entry. A new glyph would be added with another line
            // like this before the return. It should use the same name for the key and for
            // GlyphName so that lookups and the stored record stay in step.
            info._glyphMetrics.Add("Euro", new GlyphMetrics() { GlyphName = "Euro", Width = 600 });

            // The caller receives the fully filled instance and owns it. Because the method
            // creates a new object each time, changes one caller makes to the returned table do
            // not reach the table returned by another call.
            return info;
        }

        #endregion FontNames
    }
}
