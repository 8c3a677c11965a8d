/*
 * Builds a fresh AfmInfo for the Times-BoldItalic face, holding the font name and a table of
 * per-glyph advance widths keyed by PostScript glyph name. The static factory
 * CreateTimesBoldItalic makes an empty instance, sets _fontName, fills _glyphMetrics with one
 * GlyphMetrics per glyph whose GlyphName repeats its key, and returns the instance. Nothing
 * outside the new object is read or written, so each call yields an independent copy of the same
 * literal data. Code that measures text with this face looks up each glyph name and sums the Width
 * values.
 */
namespace C1.Pdf.Reader.Font
{
    #region AfmInfo
    internal partial class AfmInfo
    {
        /// <summary>
        /// Static factory that returns a new, fully populated metrics object on every call, with no
        /// caching, so changes a caller makes to one result never reach another. Only the font name
        /// and the width table are assigned. Widths are whole numbers on one shared scale. Under
        /// the usual AFM convention of 1000 units per em, a width maps to points as width *
        /// fontSize / 1000, so "space" at 250 is 3 points at a 12-point size. Glyph lookups are by
        /// name, never by character code.
        /// </summary>
        static AfmInfo CreateTimesBoldItalic()
        {
            #region Assume data

            // Every Add below needs _glyphMetrics to already exist, so AfmInfo must create that
            // collection when it is constructed. If it did not, the first Add on "space" would
            // throw a NullReferenceException before any width is stored.
            var info = new AfmInfo();

            // The name is stored exactly as written, including the hyphen and the capital I. Any
            // exact string comparison against it, such as matching a requested base font, must use
            // the same spelling; "Times-Bolditalic" would not match ordinally.
            info._fontName = "Times-BoldItalic";
            // Each entry repeats its key as GlyphName, and every line in this table keeps that
            // pairing, so code holding only a GlyphMetrics can still recover its key. If
            // _glyphMetrics is a Dictionary, adding a name twice throws ArgumentException, so a
            // new glyph needs a name not used elsewhere in this list. At 250, a space is as wide
            // as the comma and the period.
            info._glyphMetrics.Add("space", new GlyphMetrics() { GlyphName = "space", Width = 250 });
            info._glyphMetrics.Add("exclam", new GlyphMetrics() { GlyphName = "exclam", Width = 389 });
            info._glyphMetrics.Add("quotedbl", new GlyphMetrics() { GlyphName = "quotedbl", Width = 555 });
            // The number sign and the dollar share the 500-unit width of the digits, so amounts
            // such as "$100" measure 4 * 500 = 2000 units no matter which digits appear.
            info._glyphMetrics.Add("numbersign", new GlyphMetrics() { GlyphName = "numbersign", Width = 500 });
            info._glyphMetrics.Add("dollar", new GlyphMetrics() { GlyphName = "dollar", Width = 500 });
            // The percent sign at 833 is one of the widest ASCII symbols here. It is 1 unit wider
            // than the at sign below, and the two are separate entries with their own values.
            info._glyphMetrics.Add("percent", new GlyphMetrics() { GlyphName = "percent", Width = 833 });
            info._glyphMetrics.Add("ampersand", new GlyphMetrics() { GlyphName = "ampersand", Width = 778 });
            // The right quote is 333 units. It is a separate entry from "quotesingle" further
            // down, which is 278, so the width measured for an apostrophe depends on which glyph
            // name the character is mapped to.
            info._glyphMetrics.Add("quoteright", new GlyphMetrics() { GlyphName = "quoteright", Width = 333 });
            info._glyphMetrics.Add("parenleft", new GlyphMetrics() { GlyphName = "parenleft", Width = 333 });
            info._glyphMetrics.Add("parenright", new GlyphMetrics() { GlyphName = "parenright", Width = 333 });
            info._glyphMetrics.Add("asterisk", new GlyphMetrics() { GlyphName = "asterisk", Width = 500 });
            // The plus is 570 units, as are less, equal, greater, asciicircum, asciitilde,
            // multiply, divide and plusminus. That keeps simple expressions such as "a+b=c" evenly
            // spaced around their operators.
            info._glyphMetrics.Add("plus", new GlyphMetrics() { GlyphName = "plus", Width = 570 });
            // The comma and the period are each 250 units, the same as the space. A sequence ", "
            // therefore measures 500 units, half an em under the 1000-unit convention.
            info._glyphMetrics.Add("comma", new GlyphMetrics() { GlyphName = "comma", Width = 250 });
            // The hyphen is 333 units, much narrower than "minus" (606) and "endash" (500). A line
            // that measures hyphen-minus text depends on which of these names the character
            // resolves to.
            info._glyphMetrics.Add("hyphen", new GlyphMetrics() { GlyphName = "hyphen", Width = 333 });
            info._glyphMetrics.Add("period", new GlyphMetrics() { GlyphName = "period", Width = 250 });
            info._glyphMetrics.Add("slash", new GlyphMetrics() { GlyphName = "slash", Width = 278 });
            // The digits zero through nine are all 500 units, so numbers in this face line up in
            // columns. "1234" is 4 * 500 = 2000 units, as is "9999" or any other four-digit
            // string.
            info._glyphMetrics.Add("zero", new GlyphMetrics() { GlyphName = "zero", Width = 500 });
            info._glyphMetrics.Add("one", new GlyphMetrics() { GlyphName = "one", Width = 500 });
            info._glyphMetrics.Add("two", new GlyphMetrics() { GlyphName = "two", Width = 500 });
            info._glyphMetrics.Add("three", new GlyphMetrics() { GlyphName = "three", Width = 500 });
            info._glyphMetrics.Add("four", new GlyphMetrics() { GlyphName = "four", Width = 500 });
            info._glyphMetrics.Add("five", new GlyphMetrics() { GlyphName = "five", Width = 500 });
            info._glyphMetrics.Add("six", new GlyphMetrics() { GlyphName = "six", Width = 500 });
            info._glyphMetrics.Add("seven", new GlyphMetrics() { GlyphName = "seven", Width = 500 });
            info._glyphMetrics.Add("eight", new GlyphMetrics() { GlyphName = "eight", Width = 500 });
            info._glyphMetrics.Add("nine", new GlyphMetrics() { GlyphName = "nine", Width = 500 });
            // The colon and the semicolon are both 333 units, wider than the 250 of the comma and
            // the period they resemble.
            info._glyphMetrics.Add("colon", new GlyphMetrics() { GlyphName = "colon", Width = 333 });
            info._glyphMetrics.Add("semicolon", new GlyphMetrics() { GlyphName = "semicolon", Width = 333 });
            info._glyphMetrics.Add("less", new GlyphMetrics() { GlyphName = "less", Width = 570 });
            info._glyphMetrics.Add("equal", new GlyphMetrics() { GlyphName = "equal", Width = 570 });
            info._glyphMetrics.Add("greater", new GlyphMetrics() { GlyphName = "greater", Width = 570 });
            info._glyphMetrics.Add("question", new GlyphMetrics() { GlyphName = "question", Width = 500 });
            // The at sign is 832 units, the widest symbol in the ASCII range apart from percent.
            // It is a separate entry, so changing one of the two does not affect the other.
            info._glyphMetrics.Add("at", new GlyphMetrics() { GlyphName = "at", Width = 832 });
            // Capital letters begin here. "A" and "a" are added as separate keys with different
            // widths (667 and 500), so the collection must compare keys case-sensitively. With a
            // case-insensitive comparer, the second Add would collide with the first and throw.
            info._glyphMetrics.Add("A", new GlyphMetrics() { GlyphName = "A", Width = 667 });
            info._glyphMetrics.Add("B", new GlyphMetrics() { GlyphName = "B", Width = 667 });
            info._glyphMetrics.Add("C", new GlyphMetrics() { GlyphName = "C", Width = 667 });
            info._glyphMetrics.Add("D", new GlyphMetrics() { GlyphName = "D", Width = 722 });
            info._glyphMetrics.Add("E", new GlyphMetrics() { GlyphName = "E", Width = 667 });
            info._glyphMetrics.Add("F", new GlyphMetrics() { GlyphName = "F", Width = 667 });
            info._glyphMetrics.Add("G", new GlyphMetrics() { GlyphName = "G", Width = 722 });
            // Worked example: "Hi" measures H 778 + i 278 = 1056 units, or 10.56 points at a
            // 10-point size under the 1000-units-per-em scale.
            info._glyphMetrics.Add("H", new GlyphMetrics() { GlyphName = "H", Width = 778 });
            // At 389, "I" is the narrowest capital from A to Z. Its accented forms (Idieresis,
            // Iacute, Igrave, Imacron, Icircumflex, Idotaccent, Iogonek) are all given the same
            // 389.
            info._glyphMetrics.Add("I", new GlyphMetrics() { GlyphName = "I", Width = 389 });
            info._glyphMetrics.Add("J", new GlyphMetrics() { GlyphName = "J", Width = 500 });
            info._glyphMetrics.Add("K", new GlyphMetrics() { GlyphName = "K", Width = 667 });
            info._glyphMetrics.Add("L", new GlyphMetrics() { GlyphName = "L", Width = 611 });
            // "M" and, below, "W" are both 889 units, the widest plain capitals from A to Z. Every
            // other capital in that range is 778 or less.
            info._glyphMetrics.Add("M", new GlyphMetrics() { GlyphName = "M", Width = 889 });
            info._glyphMetrics.Add("N", new GlyphMetrics() { GlyphName = "N", Width = 722 });
            info._glyphMetrics.Add("O", new GlyphMetrics() { GlyphName = "O", Width = 722 });
            info._glyphMetrics.Add("P", new GlyphMetrics() { GlyphName = "P", Width = 611 });
            info._glyphMetrics.Add("Q", new GlyphMetrics() { GlyphName = "Q", Width = 722 });
            info._glyphMetrics.Add("R", new GlyphMetrics() { GlyphName = "R", Width = 667 });
            info._glyphMetrics.Add("S", new GlyphMetrics() { GlyphName = "S", Width = 556 });
            info._glyphMetrics.Add("T", new GlyphMetrics() { GlyphName = "T", Width = 611 });
            info._glyphMetrics.Add("U", new GlyphMetrics() { GlyphName = "U", Width = 722 });
            info._glyphMetrics.Add("V", new GlyphMetrics() { GlyphName = "V", Width = 667 });
            info._glyphMetrics.Add("W", new GlyphMetrics() { GlyphName = "W", Width = 889 });
            info._glyphMetrics.Add("X", new GlyphMetrics() { GlyphName = "X", Width = 667 });
            info._glyphMetrics.Add("Y", new GlyphMetrics() { GlyphName = "Y", Width = 611 });
            info._glyphMetrics.Add("Z", new GlyphMetrics() { GlyphName = "Z", Width = 611 });
            info._glyphMetrics.Add("bracketleft", new GlyphMetrics() { GlyphName = "bracketleft", Width = 333 });
            info._glyphMetrics.Add("backslash", new GlyphMetrics() { GlyphName = "backslash", Width = 278 });
            info._glyphMetrics.Add("bracketright", new GlyphMetrics() { GlyphName = "bracketright", Width = 333 });
            info._glyphMetrics.Add("asciicircum", new GlyphMetrics() { GlyphName = "asciicircum", Width = 570 });
            info._glyphMetrics.Add("underscore", new GlyphMetrics() { GlyphName = "underscore", Width = 500 });
            info._glyphMetrics.Add("quoteleft", new GlyphMetrics() { GlyphName = "quoteleft", Width = 333 });
            // Lowercase letters begin here. Widths run from 278 for the narrowest (i, j, l, t) to
            // 778 for "m", so lowercase text is proportional rather than fixed-width.
            info._glyphMetrics.Add("a", new GlyphMetrics() { GlyphName = "a", Width = 500 });
            info._glyphMetrics.Add("b", new GlyphMetrics() { GlyphName = "b", Width = 500 });
            info._glyphMetrics.Add("c", new GlyphMetrics() { GlyphName = "c", Width = 444 });
            info._glyphMetrics.Add("d", new GlyphMetrics() { GlyphName = "d", Width = 500 });
            info._glyphMetrics.Add("e", new GlyphMetrics() { GlyphName = "e", Width = 444 });
            info._glyphMetrics.Add("f", new GlyphMetrics() { GlyphName = "f", Width = 333 });
            info._glyphMetrics.Add("g", new GlyphMetrics() { GlyphName = "g", Width = 500 });
            info._glyphMetrics.Add("h", new GlyphMetrics() { GlyphName = "h", Width = 556 });
            // "i" is 278, the same as "j", "l" and "t". The dotless i and the i forms with acute,
            // grave, circumflex, dieresis, macron and ogonek all keep this width as well.
            info._glyphMetrics.Add("i", new GlyphMetrics() { GlyphName = "i", Width = 278 });
            info._glyphMetrics.Add("j", new GlyphMetrics() { GlyphName = "j", Width = 278 });
            info._glyphMetrics.Add("k", new GlyphMetrics() { GlyphName = "k", Width = 500 });
            info._glyphMetrics.Add("l", new GlyphMetrics() { GlyphName = "l", Width = 278 });
            // "m" is the widest lowercase letter at 778; "mm" measures 1556 units. "n" is 556, so
            // "m" is not simply twice "n".
            info._glyphMetrics.Add("m", new GlyphMetrics() { GlyphName = "m", Width = 778 });
            info._glyphMetrics.Add("n", new GlyphMetrics() { GlyphName = "n", Width = 556 });
            info._glyphMetrics.Add("o", new GlyphMetrics() { GlyphName = "o", Width = 500 });
            info._glyphMetrics.Add("p", new GlyphMetrics() { GlyphName = "p", Width = 500 });
            info._glyphMetrics.Add("q", new GlyphMetrics() { GlyphName = "q", Width = 500 });
            info._glyphMetrics.Add("r", new GlyphMetrics() { GlyphName = "r", Width = 389 });
            info._glyphMetrics.Add("s", new GlyphMetrics() { GlyphName = "s", Width = 389 });
            info._glyphMetrics.Add("t", new GlyphMetrics() { GlyphName = "t", Width = 278 });
            info._glyphMetrics.Add("u", new GlyphMetrics() { GlyphName = "u", Width = 556 });
            info._glyphMetrics.Add("v", new GlyphMetrics() { GlyphName = "v", Width = 444 });
            info._glyphMetrics.Add("w", new GlyphMetrics() { GlyphName = "w", Width = 667 });
            info._glyphMetrics.Add("x", new GlyphMetrics() { GlyphName = "x", Width = 500 });
            info._glyphMetrics.Add("y", new GlyphMetrics() { GlyphName = "y", Width = 444 });
            info._glyphMetrics.Add("z", new GlyphMetrics() { GlyphName = "z", Width = 389 });
            // Both curly braces are 348 units. That value appears nowhere else in the table, so
            // measured braces differ from the parentheses and brackets, which are 333.
            info._glyphMetrics.Add("braceleft", new GlyphMetrics() { GlyphName = "braceleft", Width = 348 });
            // The vertical bar is 220 units, the narrowest ASCII glyph here, and "brokenbar" is
            // also 220.
            info._glyphMetrics.Add("bar", new GlyphMetrics() { GlyphName = "bar", Width = 220 });
            info._glyphMetrics.Add("braceright", new GlyphMetrics() { GlyphName = "braceright", Width = 348 });
            info._glyphMetrics.Add("asciitilde", new GlyphMetrics() { GlyphName = "asciitilde", Width = 570 });
            // Glyphs outside the ASCII range start here, still keyed by glyph name and not by
            // character code. A character such as an inverted exclamation mark must be mapped to
            // "exclamdown" before it can be looked up.
            info._glyphMetrics.Add("exclamdown", new GlyphMetrics() { GlyphName = "exclamdown", Width = 389 });
            info._glyphMetrics.Add("cent", new GlyphMetrics() { GlyphName = "cent", Width = 500 });
            info._glyphMetrics.Add("sterling", new GlyphMetrics() { GlyphName = "sterling", Width = 500 });
            // The fraction slash is only 167 units, much narrower than the ASCII "slash" at 278,
            // so the two are not interchangeable when measuring.
            info._glyphMetrics.Add("fraction", new GlyphMetrics() { GlyphName = "fraction", Width = 167 });
            info._glyphMetrics.Add("yen", new GlyphMetrics() { GlyphName = "yen", Width = 500 });
            info._glyphMetrics.Add("florin", new GlyphMetrics() { GlyphName = "florin", Width = 500 });
            info._glyphMetrics.Add("section", new GlyphMetrics() { GlyphName = "section", Width = 500 });
            info._glyphMetrics.Add("currency", new GlyphMetrics() { GlyphName = "currency", Width = 500 });
            // "quotesingle" is 278, while "quoteright" is 333. Text that maps an ASCII apostrophe
            // to one name or the other measures differently by 55 units per occurrence.
            info._glyphMetrics.Add("quotesingle", new GlyphMetrics() { GlyphName = "quotesingle", Width = 278 });
            info._glyphMetrics.Add("quotedblleft", new GlyphMetrics() { GlyphName = "quotedblleft", Width = 500 });
            info._glyphMetrics.Add("guillemotleft", new GlyphMetrics() { GlyphName = "guillemotleft", Width = 500 });
            info._glyphMetrics.Add("guilsinglleft", new GlyphMetrics() { GlyphName = "guilsinglleft", Width = 333 });
            info._glyphMetrics.Add("guilsinglright", new GlyphMetrics() { GlyphName = "guilsinglright", Width = 333 });
            // The "fi" ligature is 556 units, but "f" + "i" measured separately is 333 + 278 =
            // 611. Measuring a word with or without ligature substitution therefore changes its
            // width by 55 units per pair, and "fl" differs the same way (333 + 278 = 611 against
            // 556).
            info._glyphMetrics.Add("fi", new GlyphMetrics() { GlyphName = "fi", Width = 556 });
            info._glyphMetrics.Add("fl", new GlyphMetrics() { GlyphName = "fl", Width = 556 });
            // The en dash is 500 units, half of the 1000-unit em dash below.
            info._glyphMetrics.Add("endash", new GlyphMetrics() { GlyphName = "endash", Width = 500 });
            info._glyphMetrics.Add("dagger", new GlyphMetrics() { GlyphName = "dagger", Width = 500 });
            info._glyphMetrics.Add("daggerdbl", new GlyphMetrics() { GlyphName = "daggerdbl", Width = 500 });
            info._glyphMetrics.Add("periodcentered", new GlyphMetrics() { GlyphName = "periodcentered", Width = 250 });
            info._glyphMetrics.Add("paragraph", new GlyphMetrics() { GlyphName = "paragraph", Width = 500 });
            // The bullet is 350 units, a value no other entry shares.
            info._glyphMetrics.Add("bullet", new GlyphMetrics() { GlyphName = "bullet", Width = 350 });
            info._glyphMetrics.Add("quotesinglbase", new GlyphMetrics() { GlyphName = "quotesinglbase", Width = 333 });
            info._glyphMetrics.Add("quotedblbase", new GlyphMetrics() { GlyphName = "quotedblbase", Width = 500 });
            info._glyphMetrics.Add("quotedblright", new GlyphMetrics() { GlyphName = "quotedblright", Width = 500 });
            info._glyphMetrics.Add("guillemotright", new GlyphMetrics() { GlyphName = "guillemotright", Width = 500 });
            // The ellipsis is one 1000-unit glyph, while three periods measure 3 * 250 = 750.
            // Measured text grows by 250 units when three periods are replaced with the ellipsis
            // glyph.
            info._glyphMetrics.Add("ellipsis", new GlyphMetrics() { GlyphName = "ellipsis", Width = 1000 });
            info._glyphMetrics.Add("perthousand", new GlyphMetrics() { GlyphName = "perthousand", Width = 1000 });
            info._glyphMetrics.Add("questiondown", new GlyphMetrics() { GlyphName = "questiondown", Width = 500 });
            // The spacing accents grave, acute, circumflex, tilde, macron, breve, dotaccent,
            // dieresis, ring, cedilla, hungarumlaut, ogonek and caron are each 333 units wide.
            info._glyphMetrics.Add("grave", new GlyphMetrics() { GlyphName = "grave", Width = 333 });
            info._glyphMetrics.Add("acute", new GlyphMetrics() { GlyphName = "acute", Width = 333 });
            info._glyphMetrics.Add("circumflex", new GlyphMetrics() { GlyphName = "circumflex", Width = 333 });
            info._glyphMetrics.Add("tilde", new GlyphMetrics() { GlyphName = "tilde", Width = 333 });
            info._glyphMetrics.Add("macron", new GlyphMetrics() { GlyphName = "macron", Width = 333 });
            info._glyphMetrics.Add("breve", new GlyphMetrics() { GlyphName = "breve", Width = 333 });
            info._glyphMetrics.Add("dotaccent", new GlyphMetrics() { GlyphName = "dotaccent", Width = 333 });
            info._glyphMetrics.Add("dieresis", new GlyphMetrics() { GlyphName = "dieresis", Width = 333 });
            info._glyphMetrics.Add("ring", new GlyphMetrics() { GlyphName = "ring", Width = 333 });
            info._glyphMetrics.Add("cedilla", new GlyphMetrics() { GlyphName = "cedilla", Width = 333 });
            info._glyphMetrics.Add("hungarumlaut", new GlyphMetrics() { GlyphName = "hungarumlaut", Width = 333 });
            info._glyphMetrics.Add("ogonek", new GlyphMetrics() { GlyphName = "ogonek", Width = 333 });
            info._glyphMetrics.Add("caron", new GlyphMetrics() { GlyphName = "caron", Width = 333 });
            // The em dash is 1000 units, a full em under the usual AFM scale. At a 12-point size
            // it spans 12 points.
            info._glyphMetrics.Add("emdash", new GlyphMetrics() { GlyphName = "emdash", Width = 1000 });
            // The "AE" and "OE" ligature capitals are both 944 units. They are wider than the 889
            // of "M" and "W", but narrower than "A" + "E" measured separately (667 + 667 = 1334).
            info._glyphMetrics.Add("AE", new GlyphMetrics() { GlyphName = "AE", Width = 944 });
            info._glyphMetrics.Add("ordfeminine", new GlyphMetrics() { GlyphName = "ordfeminine", Width = 266 });
            info._glyphMetrics.Add("Lslash", new GlyphMetrics() { GlyphName = "Lslash", Width = 611 });
            info._glyphMetrics.Add("Oslash", new GlyphMetrics() { GlyphName = "Oslash", Width = 722 });
            info._glyphMetrics.Add("OE", new GlyphMetrics() { GlyphName = "OE", Width = 944 });
            info._glyphMetrics.Add("ordmasculine", new GlyphMetrics() { GlyphName = "ordmasculine", Width = 300 });
            // The lowercase "ae" and "oe" are both 722. That is less than "a" + "e" measured
            // separately, 500 + 444 = 944.
            info._glyphMetrics.Add("ae", new GlyphMetrics() { GlyphName = "ae", Width = 722 });
            info._glyphMetrics.Add("dotlessi", new GlyphMetrics() { GlyphName = "dotlessi", Width = 278 });
            info._glyphMetrics.Add("lslash", new GlyphMetrics() { GlyphName = "lslash", Width = 278 });
            info._glyphMetrics.Add("oslash", new GlyphMetrics() { GlyphName = "oslash", Width = 500 });
            info._glyphMetrics.Add("oe", new GlyphMetrics() { GlyphName = "oe", Width = 722 });
            info._glyphMetrics.Add("germandbls", new GlyphMetrics() { GlyphName = "germandbls", Width = 500 });
            // Accented and other composite letters follow in no alphabetical order. If
            // _glyphMetrics is a hash-based dictionary, lookup by key does not depend on the order
            // of these Add calls, so new entries can go anywhere in the list.
            info._glyphMetrics.Add("Idieresis", new GlyphMetrics() { GlyphName = "Idieresis", Width = 389 });
            // Most accented letters keep the width of their base letter: "eacute" is 444 like "e",
            // and "Aacute" is 667 like "A". The caron forms of "d", "t" and "l" further down are
            // the cases that do not.
            info._glyphMetrics.Add("eacute", new GlyphMetrics() { GlyphName = "eacute", Width = 444 });
            info._glyphMetrics.Add("abreve", new GlyphMetrics() { GlyphName = "abreve", Width = 500 });
            info._glyphMetrics.Add("uhungarumlaut", new GlyphMetrics() { GlyphName = "uhungarumlaut", Width = 556 });
            info._glyphMetrics.Add("ecaron", new GlyphMetrics() { GlyphName = "ecaron", Width = 444 });
            info._glyphMetrics.Add("Ydieresis", new GlyphMetrics() { GlyphName = "Ydieresis", Width = 611 });
            info._glyphMetrics.Add("divide", new GlyphMetrics() { GlyphName = "divide", Width = 570 });
            info._glyphMetrics.Add("Yacute", new GlyphMetrics() { GlyphName = "Yacute", Width = 611 });
            info._glyphMetrics.Add("Acircumflex", new GlyphMetrics() { GlyphName = "Acircumflex", Width = 667 });
            info._glyphMetrics.Add("aacute", new GlyphMetrics() { GlyphName = "aacute", Width = 500 });
            info._glyphMetrics.Add("Ucircumflex", new GlyphMetrics() { GlyphName = "Ucircumflex", Width = 722 });
            info._glyphMetrics.Add("yacute", new GlyphMetrics() { GlyphName = "yacute", Width = 444 });
            // "scommaaccent" is 389, the same as "s", "scaron", "scedilla" and "sacute". The
            // capital S forms likewise all use the 556 of "S".
            info._glyphMetrics.Add("scommaaccent", new GlyphMetrics() { GlyphName = "scommaaccent", Width = 389 });
            info._glyphMetrics.Add("ecircumflex", new GlyphMetrics() { GlyphName = "ecircumflex", Width = 444 });
            info._glyphMetrics.Add("Uring", new GlyphMetrics() { GlyphName = "Uring", Width = 722 });
            info._glyphMetrics.Add("Udieresis", new GlyphMetrics() { GlyphName = "Udieresis", Width = 722 });
            info._glyphMetrics.Add("aogonek", new GlyphMetrics() { GlyphName = "aogonek", Width = 500 });
            info._glyphMetrics.Add("Uacute", new GlyphMetrics() { GlyphName = "Uacute", Width = 722 });
            info._glyphMetrics.Add("uogonek", new GlyphMetrics() { GlyphName = "uogonek", Width = 556 });
            info._glyphMetrics.Add("Edieresis", new GlyphMetrics() { GlyphName = "Edieresis", Width = 667 });
            info._glyphMetrics.Add("Dcroat", new GlyphMetrics() { GlyphName = "Dcroat", Width = 722 });
            info._glyphMetrics.Add("commaaccent", new GlyphMetrics() { GlyphName = "commaaccent", Width = 250 });
            info._glyphMetrics.Add("copyright", new GlyphMetrics() { GlyphName = "copyright", Width = 747 });
            info._glyphMetrics.Add("Emacron", new GlyphMetrics() { GlyphName = "Emacron", Width = 667 });
            info._glyphMetrics.Add("ccaron", new GlyphMetrics() { GlyphName = "ccaron", Width = 444 });
            info._glyphMetrics.Add("aring", new GlyphMetrics() { GlyphName = "aring", Width = 500 });
            info._glyphMetrics.Add("Ncommaaccent", new GlyphMetrics() { GlyphName = "Ncommaaccent", Width = 722 });
            info._glyphMetrics.Add("lacute", new GlyphMetrics() { GlyphName = "lacute", Width = 278 });
            info._glyphMetrics.Add("agrave", new GlyphMetrics() { GlyphName = "agrave", Width = 500 });
            info._glyphMetrics.Add("Tcommaaccent", new GlyphMetrics() { GlyphName = "Tcommaaccent", Width = 611 });
            info._glyphMetrics.Add("Cacute", new GlyphMetrics() { GlyphName = "Cacute", Width = 667 });
            info._glyphMetrics.Add("atilde", new GlyphMetrics() { GlyphName = "atilde", Width = 500 });
            info._glyphMetrics.Add("Edotaccent", new GlyphMetrics() { GlyphName = "Edotaccent", Width = 667 });
            info._glyphMetrics.Add("scaron", new GlyphMetrics() { GlyphName = "scaron", Width = 389 });
            info._glyphMetrics.Add("scedilla", new GlyphMetrics() { GlyphName = "scedilla", Width = 389 });
            info._glyphMetrics.Add("iacute", new GlyphMetrics() { GlyphName = "iacute", Width = 278 });
            // "lozenge" and "partialdiff" are both 494 units.
            info._glyphMetrics.Add("lozenge", new GlyphMetrics() { GlyphName = "lozenge", Width = 494 });
            info._glyphMetrics.Add("Rcaron", new GlyphMetrics() { GlyphName = "Rcaron", Width = 667 });
            info._glyphMetrics.Add("Gcommaaccent", new GlyphMetrics() { GlyphName = "Gcommaaccent", Width = 722 });
            info._glyphMetrics.Add("ucircumflex", new GlyphMetrics() { GlyphName = "ucircumflex", Width = 556 });
            info._glyphMetrics.Add("acircumflex", new GlyphMetrics() { GlyphName = "acircumflex", Width = 500 });
            info._glyphMetrics.Add("Amacron", new GlyphMetrics() { GlyphName = "Amacron", Width = 667 });
            info._glyphMetrics.Add("rcaron", new GlyphMetrics() { GlyphName = "rcaron", Width = 389 });
            info._glyphMetrics.Add("ccedilla", new GlyphMetrics() { GlyphName = "ccedilla", Width = 444 });
            info._glyphMetrics.Add("Zdotaccent", new GlyphMetrics() { GlyphName = "Zdotaccent", Width = 611 });
            info._glyphMetrics.Add("Thorn", new GlyphMetrics() { GlyphName = "Thorn", Width = 611 });
            info._glyphMetrics.Add("Omacron", new GlyphMetrics() { GlyphName = "Omacron", Width = 722 });
            info._glyphMetrics.Add("Racute", new GlyphMetrics() { GlyphName = "Racute", Width = 667 });
            info._glyphMetrics.Add("Sacute", new GlyphMetrics() { GlyphName = "Sacute", Width = 556 });
            // "dcaron" is 608, wider than "d" at 500. "d" followed by "caron" measured separately
            // would give 500 + 333 = 833, so neither simple rule reproduces the composed width;
            // the value has to come from this entry.
            info._glyphMetrics.Add("dcaron", new GlyphMetrics() { GlyphName = "dcaron", Width = 608 });
            info._glyphMetrics.Add("Umacron", new GlyphMetrics() { GlyphName = "Umacron", Width = 722 });
            info._glyphMetrics.Add("uring", new GlyphMetrics() { GlyphName = "uring", Width = 556 });
            // The superior figures onesuperior, twosuperior and threesuperior are each 300 units,
            // the same as "ordmasculine".
            info._glyphMetrics.Add("threesuperior", new GlyphMetrics() { GlyphName = "threesuperior", Width = 300 });
            info._glyphMetrics.Add("Ograve", new GlyphMetrics() { GlyphName = "Ograve", Width = 722 });
            info._glyphMetrics.Add("Agrave", new GlyphMetrics() { GlyphName = "Agrave", Width = 667 });
            info._glyphMetrics.Add("Abreve", new GlyphMetrics() { GlyphName = "Abreve", Width = 667 });
            info._glyphMetrics.Add("multiply", new GlyphMetrics() { GlyphName = "multiply", Width = 570 });
            info._glyphMetrics.Add("uacute", new GlyphMetrics() { GlyphName = "uacute", Width = 556 });
            info._glyphMetrics.Add("Tcaron", new GlyphMetrics() { GlyphName = "Tcaron", Width = 611 });
            info._glyphMetrics.Add("partialdiff", new GlyphMetrics() { GlyphName = "partialdiff", Width = 494 });
            info._glyphMetrics.Add("ydieresis", new GlyphMetrics() { GlyphName = "ydieresis", Width = 444 });
            info._glyphMetrics.Add("Nacute", new GlyphMetrics() { GlyphName = "Nacute", Width = 722 });
            info._glyphMetrics.Add("icircumflex", new GlyphMetrics() { GlyphName = "icircumflex", Width = 278 });
            info._glyphMetrics.Add("Ecircumflex", new GlyphMetrics() { GlyphName = "Ecircumflex", Width = 667 });
            info._glyphMetrics.Add("adieresis", new GlyphMetrics() { GlyphName = "adieresis", Width = 500 });
            info._glyphMetrics.Add("edieresis", new GlyphMetrics() { GlyphName = "edieresis", Width = 444 });
            info._glyphMetrics.Add("cacute", new GlyphMetrics() { GlyphName = "cacute", Width = 444 });
            info._glyphMetrics.Add("nacute", new GlyphMetrics() { GlyphName = "nacute", Width = 556 });
            info._glyphMetrics.Add("umacron", new GlyphMetrics() { GlyphName = "umacron", Width = 556 });
            info._glyphMetrics.Add("Ncaron", new GlyphMetrics() { GlyphName = "Ncaron", Width = 722 });
            info._glyphMetrics.Add("Iacute", new GlyphMetrics() { GlyphName = "Iacute", Width = 389 });
            info._glyphMetrics.Add("plusminus", new GlyphMetrics() { GlyphName = "plusminus", Width = 570 });
            info._glyphMetrics.Add("brokenbar", new GlyphMetrics() { GlyphName = "brokenbar", Width = 220 });
            info._glyphMetrics.Add("registered", new GlyphMetrics() { GlyphName = "registered", Width = 747 });
            info._glyphMetrics.Add("Gbreve", new GlyphMetrics() { GlyphName = "Gbreve", Width = 722 });
            info._glyphMetrics.Add("Idotaccent", new GlyphMetrics() { GlyphName = "Idotaccent", Width = 389 });
            // "summation" is 600 units, while "Delta" below is 612. Each glyph carries its own
            // width and does not follow from a related glyph.
            info._glyphMetrics.Add("summation", new GlyphMetrics() { GlyphName = "summation", Width = 600 });
            info._glyphMetrics.Add("Egrave", new GlyphMetrics() { GlyphName = "Egrave", Width = 667 });
            info._glyphMetrics.Add("racute", new GlyphMetrics() { GlyphName = "racute", Width = 389 });
            info._glyphMetrics.Add("omacron", new GlyphMetrics() { GlyphName = "omacron", Width = 500 });
            info._glyphMetrics.Add("Zacute", new GlyphMetrics() { GlyphName = "Zacute", Width = 611 });
            info._glyphMetrics.Add("Zcaron", new GlyphMetrics() { GlyphName = "Zcaron", Width = 611 });
            // "greaterequal", "lessequal", "notequal" and "radical" are each 549 units, narrower
            // than the 570 used by "greater", "less" and "equal".
            info._glyphMetrics.Add("greaterequal", new GlyphMetrics() { GlyphName = "greaterequal", Width = 549 });
            info._glyphMetrics.Add("Eth", new GlyphMetrics() { GlyphName = "Eth", Width = 722 });
            info._glyphMetrics.Add("Ccedilla", new GlyphMetrics() { GlyphName = "Ccedilla", Width = 667 });
            info._glyphMetrics.Add("lcommaaccent", new GlyphMetrics() { GlyphName = "lcommaaccent", Width = 278 });
            // "tcaron" is 366 units, while "t" is 278 and "tcommaaccent" is 278. Of the t forms,
            // only the caron form is wider than its base.
            info._glyphMetrics.Add("tcaron", new GlyphMetrics() { GlyphName = "tcaron", Width = 366 });
            info._glyphMetrics.Add("eogonek", new GlyphMetrics() { GlyphName = "eogonek", Width = 444 });
            info._glyphMetrics.Add("Uogonek", new GlyphMetrics() { GlyphName = "Uogonek", Width = 722 });
            info._glyphMetrics.Add("Aacute", new GlyphMetrics() { GlyphName = "Aacute", Width = 667 });
            info._glyphMetrics.Add("Adieresis", new GlyphMetrics() { GlyphName = "Adieresis", Width = 667 });
            info._glyphMetrics.Add("egrave", new GlyphMetrics() { GlyphName = "egrave", Width = 444 });
            info._glyphMetrics.Add("zacute", new GlyphMetrics() { GlyphName = "zacute", Width = 389 });
            info._glyphMetrics.Add("iogonek", new GlyphMetrics() { GlyphName = "iogonek", Width = 278 });
            info._glyphMetrics.Add("Oacute", new GlyphMetrics() { GlyphName = "Oacute", Width = 722 });
            info._glyphMetrics.Add("oacute", new GlyphMetrics() { GlyphName = "oacute", Width = 500 });
            info._glyphMetrics.Add("amacron", new GlyphMetrics() { GlyphName = "amacron", Width = 500 });
            info._glyphMetrics.Add("sacute", new GlyphMetrics() { GlyphName = "sacute", Width = 389 });
            info._glyphMetrics.Add("idieresis", new GlyphMetrics() { GlyphName = "idieresis", Width = 278 });
            info._glyphMetrics.Add("Ocircumflex", new GlyphMetrics() { GlyphName = "Ocircumflex", Width = 722 });
            info._glyphMetrics.Add("Ugrave", new GlyphMetrics() { GlyphName = "Ugrave", Width = 722 });
            // "Delta" is 612 units, one more than the 611 of "L", "P" and "T"; it is its own entry
            // with its own value.
            info._glyphMetrics.Add("Delta", new GlyphMetrics() { GlyphName = "Delta", Width = 612 });
            info._glyphMetrics.Add("thorn", new GlyphMetrics() { GlyphName = "thorn", Width = 500 });
            info._glyphMetrics.Add("twosuperior", new GlyphMetrics() { GlyphName = "twosuperior", Width = 300 });
            info._glyphMetrics.Add("Odieresis", new GlyphMetrics() { GlyphName = "Odieresis", Width = 722 });
            // "mu" is 576 units, while "u" is 556.
            info._glyphMetrics.Add("mu", new GlyphMetrics() { GlyphName = "mu", Width = 576 });
            info._glyphMetrics.Add("igrave", new GlyphMetrics() { GlyphName = "igrave", Width = 278 });
            info._glyphMetrics.Add("ohungarumlaut", new GlyphMetrics() { GlyphName = "ohungarumlaut", Width = 500 });
            info._glyphMetrics.Add("Eogonek", new GlyphMetrics() { GlyphName = "Eogonek", Width = 667 });
            info._glyphMetrics.Add("dcroat", new GlyphMetrics() { GlyphName = "dcroat", Width = 500 });
            // "threequarters", "onehalf" and "onequarter" are each 750 units. "onehalf" is less
            // than "one" + "fraction" + "two" measured separately (500 + 167 + 500 = 1167).
            info._glyphMetrics.Add("threequarters", new GlyphMetrics() { GlyphName = "threequarters", Width = 750 });
            info._glyphMetrics.Add("Scedilla", new GlyphMetrics() { GlyphName = "Scedilla", Width = 556 });
            // "lcaron" is 382 units against 278 for "l". The capital "Lcaron" keeps the 611 of
            // "L", so only the lowercase form is wider.
            info._glyphMetrics.Add("lcaron", new GlyphMetrics() { GlyphName = "lcaron", Width = 382 });
            info._glyphMetrics.Add("Kcommaaccent", new GlyphMetrics() { GlyphName = "Kcommaaccent", Width = 667 });
            info._glyphMetrics.Add("Lacute", new GlyphMetrics() { GlyphName = "Lacute", Width = 611 });
            // "trademark" is 1000 units, the same as "emdash", "ellipsis" and "perthousand".
            info._glyphMetrics.Add("trademark", new GlyphMetrics() { GlyphName = "trademark", Width = 1000 });
            info._glyphMetrics.Add("edotaccent", new GlyphMetrics() { GlyphName = "edotaccent", Width = 444 });
            info._glyphMetrics.Add("Igrave", new GlyphMetrics() { GlyphName = "Igrave", Width = 389 });
            info._glyphMetrics.Add("Imacron", new GlyphMetrics() { GlyphName = "Imacron", Width = 389 });
            info._glyphMetrics.Add("Lcaron", new GlyphMetrics() { GlyphName = "Lcaron", Width = 611 });
            info._glyphMetrics.Add("onehalf", new GlyphMetrics() { GlyphName = "onehalf", Width = 750 });
            info._glyphMetrics.Add("lessequal", new GlyphMetrics() { GlyphName = "lessequal", Width = 549 });
            info._glyphMetrics.Add("ocircumflex", new GlyphMetrics() { GlyphName = "ocircumflex", Width = 500 });
            info._glyphMetrics.Add("ntilde", new GlyphMetrics() { GlyphName = "ntilde", Width = 556 });
            info._glyphMetrics.Add("Uhungarumlaut", new GlyphMetrics() { GlyphName = "Uhungarumlaut", Width = 722 });
            info._glyphMetrics.Add("Eacute", new GlyphMetrics() { GlyphName = "Eacute", Width = 667 });
            info._glyphMetrics.Add("emacron", new GlyphMetrics() { GlyphName = "emacron", Width = 444 });
            info._glyphMetrics.Add("gbreve", new GlyphMetrics() { GlyphName = "gbreve", Width = 500 });
            info._glyphMetrics.Add("onequarter", new GlyphMetrics() { GlyphName = "onequarter", Width = 750 });
            info._glyphMetrics.Add("Scaron", new GlyphMetrics() { GlyphName = "Scaron", Width = 556 });
            info._glyphMetrics.Add("Scommaaccent", new GlyphMetrics() { GlyphName = "Scommaaccent", Width = 556 });
            info._glyphMetrics.Add("Ohungarumlaut", new GlyphMetrics() { GlyphName = "Ohungarumlaut", Width = 722 });
            // "degree" is 400 units, a value used by no other entry.
            info._glyphMetrics.Add("degree", new GlyphMetrics() { GlyphName = "degree", Width = 400 });
            info._glyphMetrics.Add("ograve", new GlyphMetrics() { GlyphName = "ograve", Width = 500 });
            info._glyphMetrics.Add("Ccaron", new GlyphMetrics() { GlyphName = "Ccaron", Width = 667 });
            info._glyphMetrics.Add("ugrave", new GlyphMetrics() { GlyphName = "ugrave", Width = 556 });
            info._glyphMetrics.Add("radical", new GlyphMetrics() { GlyphName = "radical", Width = 549 });
            info._glyphMetrics.Add("Dcaron", new GlyphMetrics() { GlyphName = "Dcaron", Width = 722 });
            info._glyphMetrics.Add("rcommaaccent", new GlyphMetrics() { GlyphName = "rcommaaccent", Width = 389 });
            info._glyphMetrics.Add("Ntilde", new GlyphMetrics() { GlyphName = "Ntilde", Width = 722 });
            info._glyphMetrics.Add("otilde", new GlyphMetrics() { GlyphName = "otilde", Width = 500 });
            info._glyphMetrics.Add("Rcommaaccent", new GlyphMetrics() { GlyphName = "Rcommaaccent", Width = 667 });
            info._glyphMetrics.Add("Lcommaaccent", new GlyphMetrics() { GlyphName = "Lcommaaccent", Width = 611 });
            info._glyphMetrics.Add("Atilde", new GlyphMetrics() { GlyphName = "Atilde", Width = 667 });
            info._glyphMetrics.Add("Aogonek", new GlyphMetrics() { GlyphName = "Aogonek", Width = 667 });
            info._glyphMetrics.Add("Aring", new GlyphMetrics() { GlyphName = "Aring", Width = 667 });
            info._glyphMetrics.Add("Otilde", new GlyphMetrics() { GlyphName = "Otilde", Width = 722 });
            info._glyphMetrics.Add("zdotaccent", new GlyphMetrics() { GlyphName = "zdotaccent", Width = 389 });
            info._glyphMetrics.Add("Ecaron", new GlyphMetrics() { GlyphName = "Ecaron", Width = 667 });
            info._glyphMetrics.Add("Iogonek", new GlyphMetrics() { GlyphName = "Iogonek", Width = 389 });
            info._glyphMetrics.Add("kcommaaccent", new GlyphMetrics() { GlyphName = "kcommaaccent", Width = 500 });
            // "minus" is 606 units, wider than "plus" at 570 and than the ASCII "hyphen" at 333.
            // "logicalnot" is also 606.
            info._glyphMetrics.Add("minus", new GlyphMetrics() { GlyphName = "minus", Width = 606 });
            info._glyphMetrics.Add("Icircumflex", new GlyphMetrics() { GlyphName = "Icircumflex", Width = 389 });
            info._glyphMetrics.Add("ncaron", new GlyphMetrics() { GlyphName = "ncaron", Width = 556 });
            info._glyphMetrics.Add("tcommaaccent", new GlyphMetrics() { GlyphName = "tcommaaccent", Width = 278 });
            info._glyphMetrics.Add("logicalnot", new GlyphMetrics() { GlyphName = "logicalnot", Width = 606 });
            info._glyphMetrics.Add("odieresis", new GlyphMetrics() { GlyphName = "odieresis", Width = 500 });
            info._glyphMetrics.Add("udieresis", new GlyphMetrics() { GlyphName = "udieresis", Width = 556 });
            info._glyphMetrics.Add("notequal", new GlyphMetrics() { GlyphName = "notequal", Width = 549 });
            info._glyphMetrics.Add("gcommaaccent", new GlyphMetrics() { GlyphName = "gcommaaccent", Width = 500 });
            info._glyphMetrics.Add("eth", new GlyphMetrics() { GlyphName = "eth", Width = 500 });
            info._glyphMetrics.Add("zcaron", new GlyphMetrics() { GlyphName = "zcaron", Width = 389 });
            info._glyphMetrics.Add("ncommaaccent", new GlyphMetrics() { GlyphName = "ncommaaccent", Width = 556 });
            info._glyphMetrics.Add("onesuperior", new GlyphMetrics() { GlyphName = "onesuperior", Width = 300 });
            info._glyphMetrics.Add("imacron", new GlyphMetrics() { GlyphName = "imacron", Width = 278 });
            // "Euro" is the last entry, at 500 like the other currency signs "cent", "sterling",
            // "yen" and "dollar". New glyphs can be appended as further Add calls, each keeping
            // its key equal to GlyphName and using a name not already added.
            info._glyphMetrics.Add("Euro", new GlyphMetrics() { GlyphName = "Euro", Width = 500 });

            #endregion

            // The caller receives the only reference to this new instance and its table. The
            // method does not keep it, so later calls build a separate copy.
            return info;
        }
    }

    #endregion
}
