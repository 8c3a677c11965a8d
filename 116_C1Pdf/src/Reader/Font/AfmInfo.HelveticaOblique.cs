/*
 * Fills one AfmInfo with the name and per-glyph advance widths of the Helvetica-Oblique standard
 * font, so text set in that font can be measured by glyph name without reading an AFM file at run
 * time. The single private static factory sets _fontName, then adds 315 GlyphMetrics records to
 * _glyphMetrics, each keyed by the same string it stores in GlyphName, and returns the filled
 * instance. It reads no shared state and needs no particular call order. Each call builds a
 * separate object, so reusing the result is up to the caller.
 */
namespace C1.Pdf.Reader.Font
{
    /// <summary>
    /// A standard AFM file describes the widths and other details about fonts.
    /// An 'AfmInfo' instance keeps only the width information of standard fonts.
    /// </summary>
    internal partial class AfmInfo
    {
        /// <summary>
        /// Only members of AfmInfo can call this factory, since it is private and static. It takes
        /// no input, and every value it stores is a literal. Each call allocates a new AfmInfo plus
        /// 315 new GlyphMetrics objects, so a caller that needs the table more than once saves work
        /// by keeping the returned instance instead of calling again.
        /// </summary>
        private static AfmInfo CreateHelveticaOblique()
        {
            // The constructor must leave _glyphMetrics non-null, because Add is called on it
            // directly below with no check. This method only sets the font name and adds widths,
            // so any other AfmInfo state keeps the values the constructor gives it.
            var res = new AfmInfo();
            // The name is in the hyphenated form used for the standard PDF base fonts. Code that
            // compares a requested font name with _fontName therefore has to match this exact
            // spelling, including case and the hyphen.
            res._fontName = "Helvetica-Oblique";

            // Each entry writes the glyph name twice, once as the key and once as GlyphName, so a
            // record still carries its own name when it is handled apart from the table. Anyone
            // editing an entry must change both strings together. Widths follow the AFM convention
            // of 1000 units per em, so space at 278 is 0.278 of the font size: at 10 points it
            // advances 2.78 points. For example, "a b" measures 556 + 278 + 556 = 1390 units.
            res._glyphMetrics.Add("space", new GlyphMetrics() { GlyphName = "space", Width = 278 });
            res._glyphMetrics.Add("exclam", new GlyphMetrics() { GlyphName = "exclam", Width = 278 });
            res._glyphMetrics.Add("quotedbl", new GlyphMetrics() { GlyphName = "quotedbl", Width = 355 });
            res._glyphMetrics.Add("numbersign", new GlyphMetrics() { GlyphName = "numbersign", Width = 556 });
            res._glyphMetrics.Add("dollar", new GlyphMetrics() { GlyphName = "dollar", Width = 556 });
            res._glyphMetrics.Add("percent", new GlyphMetrics() { GlyphName = "percent", Width = 889 });
            res._glyphMetrics.Add("ampersand", new GlyphMetrics() { GlyphName = "ampersand", Width = 667 });
            // The first run, from space to asciitilde, follows character-code order. quoteright
            // and quoteleft take the places where ASCII has the apostrophe and the grave accent,
            // and both are 222 units wide.
            res._glyphMetrics.Add("quoteright", new GlyphMetrics() { GlyphName = "quoteright", Width = 222 });
            res._glyphMetrics.Add("parenleft", new GlyphMetrics() { GlyphName = "parenleft", Width = 333 });
            res._glyphMetrics.Add("parenright", new GlyphMetrics() { GlyphName = "parenright", Width = 333 });
            res._glyphMetrics.Add("asterisk", new GlyphMetrics() { GlyphName = "asterisk", Width = 389 });
            res._glyphMetrics.Add("plus", new GlyphMetrics() { GlyphName = "plus", Width = 584 });
            res._glyphMetrics.Add("comma", new GlyphMetrics() { GlyphName = "comma", Width = 278 });
            // hyphen at 333 is narrower than endash (556) and minus (584), which come later.
            // Swapping one glyph for another therefore changes line length; for example, replacing
            // a hyphen with an endash adds 223 units.
            res._glyphMetrics.Add("hyphen", new GlyphMetrics() { GlyphName = "hyphen", Width = 333 });
            res._glyphMetrics.Add("period", new GlyphMetrics() { GlyphName = "period", Width = 278 });
            res._glyphMetrics.Add("slash", new GlyphMetrics() { GlyphName = "slash", Width = 278 });
            // All ten digits share the width 556, so numbers with the same count of digits measure
            // the same and line up in columns. For example, "1234" and "9870" both measure 4 × 556
            // = 2224 units.
            res._glyphMetrics.Add("zero", new GlyphMetrics() { GlyphName = "zero", Width = 556 });
            res._glyphMetrics.Add("one", new GlyphMetrics() { GlyphName = "one", Width = 556 });
            res._glyphMetrics.Add("two", new GlyphMetrics() { GlyphName = "two", Width = 556 });
            res._glyphMetrics.Add("three", new GlyphMetrics() { GlyphName = "three", Width = 556 });
            res._glyphMetrics.Add("four", new GlyphMetrics() { GlyphName = "four", Width = 556 });
            res._glyphMetrics.Add("five", new GlyphMetrics() { GlyphName = "five", Width = 556 });
            res._glyphMetrics.Add("six", new GlyphMetrics() { GlyphName = "six", Width = 556 });
            res._glyphMetrics.Add("seven", new GlyphMetrics() { GlyphName = "seven", Width = 556 });
            res._glyphMetrics.Add("eight", new GlyphMetrics() { GlyphName = "eight", Width = 556 });
            res._glyphMetrics.Add("nine", new GlyphMetrics() { GlyphName = "nine", Width = 556 });
            res._glyphMetrics.Add("colon", new GlyphMetrics() { GlyphName = "colon", Width = 278 });
            res._glyphMetrics.Add("semicolon", new GlyphMetrics() { GlyphName = "semicolon", Width = 278 });
            // less, equal and greater share 584 with plus, asciitilde, minus, multiply, divide,
            // plusminus and logicalnot. A string made only of these operators measures 584 units
            // per glyph, whatever their order.
            res._glyphMetrics.Add("less", new GlyphMetrics() { GlyphName = "less", Width = 584 });
            res._glyphMetrics.Add("equal", new GlyphMetrics() { GlyphName = "equal", Width = 584 });
            res._glyphMetrics.Add("greater", new GlyphMetrics() { GlyphName = "greater", Width = 584 });
            res._glyphMetrics.Add("question", new GlyphMetrics() { GlyphName = "question", Width = 556 });
            // at, at 1015, is the only width in the table above 1000 units. It advances a little
            // more than the font size: 10.15 points at a 10-point size.
            res._glyphMetrics.Add("at", new GlyphMetrics() { GlyphName = "at", Width = 1015 });
            res._glyphMetrics.Add("A", new GlyphMetrics() { GlyphName = "A", Width = 667 });
            res._glyphMetrics.Add("B", new GlyphMetrics() { GlyphName = "B", Width = 667 });
            res._glyphMetrics.Add("C", new GlyphMetrics() { GlyphName = "C", Width = 722 });
            res._glyphMetrics.Add("D", new GlyphMetrics() { GlyphName = "D", Width = 722 });
            res._glyphMetrics.Add("E", new GlyphMetrics() { GlyphName = "E", Width = 667 });
            res._glyphMetrics.Add("F", new GlyphMetrics() { GlyphName = "F", Width = 611 });
            res._glyphMetrics.Add("G", new GlyphMetrics() { GlyphName = "G", Width = 778 });
            res._glyphMetrics.Add("H", new GlyphMetrics() { GlyphName = "H", Width = 722 });
            res._glyphMetrics.Add("I", new GlyphMetrics() { GlyphName = "I", Width = 278 });
            res._glyphMetrics.Add("J", new GlyphMetrics() { GlyphName = "J", Width = 500 });
            res._glyphMetrics.Add("K", new GlyphMetrics() { GlyphName = "K", Width = 667 });
            res._glyphMetrics.Add("L", new GlyphMetrics() { GlyphName = "L", Width = 556 });
            res._glyphMetrics.Add("M", new GlyphMetrics() { GlyphName = "M", Width = 833 });
            res._glyphMetrics.Add("N", new GlyphMetrics() { GlyphName = "N", Width = 722 });
            res._glyphMetrics.Add("O", new GlyphMetrics() { GlyphName = "O", Width = 778 });
            res._glyphMetrics.Add("P", new GlyphMetrics() { GlyphName = "P", Width = 667 });
            res._glyphMetrics.Add("Q", new GlyphMetrics() { GlyphName = "Q", Width = 778 });
            res._glyphMetrics.Add("R", new GlyphMetrics() { GlyphName = "R", Width = 722 });
            res._glyphMetrics.Add("S", new GlyphMetrics() { GlyphName = "S", Width = 667 });
            res._glyphMetrics.Add("T", new GlyphMetrics() { GlyphName = "T", Width = 611 });
            res._glyphMetrics.Add("U", new GlyphMetrics() { GlyphName = "U", Width = 722 });
            res._glyphMetrics.Add("V", new GlyphMetrics() { GlyphName = "V", Width = 667 });
            res._glyphMetrics.Add("W", new GlyphMetrics() { GlyphName = "W", Width = 944 });
            res._glyphMetrics.Add("X", new GlyphMetrics() { GlyphName = "X", Width = 667 });
            res._glyphMetrics.Add("Y", new GlyphMetrics() { GlyphName = "Y", Width = 667 });
            res._glyphMetrics.Add("Z", new GlyphMetrics() { GlyphName = "Z", Width = 611 });
            // bracketleft, backslash and bracketright all use 278, the same as slash and the
            // parentheses' neighbours comma and period. The parentheses themselves are 333.
            res._glyphMetrics.Add("bracketleft", new GlyphMetrics() { GlyphName = "bracketleft", Width = 278 });
            res._glyphMetrics.Add("backslash", new GlyphMetrics() { GlyphName = "backslash", Width = 278 });
            res._glyphMetrics.Add("bracketright", new GlyphMetrics() { GlyphName = "bracketright", Width = 278 });
            res._glyphMetrics.Add("asciicircum", new GlyphMetrics() { GlyphName = "asciicircum", Width = 469 });
            res._glyphMetrics.Add("underscore", new GlyphMetrics() { GlyphName = "underscore", Width = 556 });
            // quoteleft at 222 matches quoteright and quotesinglbase. quotesingle, listed later,
            // is narrower at 191.
            res._glyphMetrics.Add("quoteleft", new GlyphMetrics() { GlyphName = "quoteleft", Width = 222 });
            // Lowercase a to z appear in order. The narrowest are i, j and l at 222 and the widest
            // is m at 833, so "ill" measures 666 units while "mm" measures 1666.
            res._glyphMetrics.Add("a", new GlyphMetrics() { GlyphName = "a", Width = 556 });
            res._glyphMetrics.Add("b", new GlyphMetrics() { GlyphName = "b", Width = 556 });
            res._glyphMetrics.Add("c", new GlyphMetrics() { GlyphName = "c", Width = 500 });
            res._glyphMetrics.Add("d", new GlyphMetrics() { GlyphName = "d", Width = 556 });
            res._glyphMetrics.Add("e", new GlyphMetrics() { GlyphName = "e", Width = 556 });
            res._glyphMetrics.Add("f", new GlyphMetrics() { GlyphName = "f", Width = 278 });
            res._glyphMetrics.Add("g", new GlyphMetrics() { GlyphName = "g", Width = 556 });
            res._glyphMetrics.Add("h", new GlyphMetrics() { GlyphName = "h", Width = 556 });
            // i is 222, but dotlessi and the accented forms iacute, igrave, icircumflex, idieresis
            // and imacron are all 278. Only iogonek keeps 222. The width of an accented i
            // therefore cannot be taken from the plain i entry.
            res._glyphMetrics.Add("i", new GlyphMetrics() { GlyphName = "i", Width = 222 });
            res._glyphMetrics.Add("j", new GlyphMetrics() { GlyphName = "j", Width = 222 });
            res._glyphMetrics.Add("k", new GlyphMetrics() { GlyphName = "k", Width = 500 });
            res._glyphMetrics.Add("l", new GlyphMetrics() { GlyphName = "l", Width = 222 });
            res._glyphMetrics.Add("m", new GlyphMetrics() { GlyphName = "m", Width = 833 });
            res._glyphMetrics.Add("n", new GlyphMetrics() { GlyphName = "n", Width = 556 });
            res._glyphMetrics.Add("o", new GlyphMetrics() { GlyphName = "o", Width = 556 });
            res._glyphMetrics.Add("p", new GlyphMetrics() { GlyphName = "p", Width = 556 });
            res._glyphMetrics.Add("q", new GlyphMetrics() { GlyphName = "q", Width = 556 });
            res._glyphMetrics.Add("r", new GlyphMetrics() { GlyphName = "r", Width = 333 });
            res._glyphMetrics.Add("s", new GlyphMetrics() { GlyphName = "s", Width = 500 });
            res._glyphMetrics.Add("t", new GlyphMetrics() { GlyphName = "t", Width = 278 });
            res._glyphMetrics.Add("u", new GlyphMetrics() { GlyphName = "u", Width = 556 });
            res._glyphMetrics.Add("v", new GlyphMetrics() { GlyphName = "v", Width = 500 });
            res._glyphMetrics.Add("w", new GlyphMetrics() { GlyphName = "w", Width = 722 });
            res._glyphMetrics.Add("x", new GlyphMetrics() { GlyphName = "x", Width = 500 });
            res._glyphMetrics.Add("y", new GlyphMetrics() { GlyphName = "y", Width = 500 });
            res._glyphMetrics.Add("z", new GlyphMetrics() { GlyphName = "z", Width = 500 });
            // braceleft and braceright are 334, one unit wider than the parentheses at 333. bar
            // and, later, brokenbar are both 260.
            res._glyphMetrics.Add("braceleft", new GlyphMetrics() { GlyphName = "braceleft", Width = 334 });
            res._glyphMetrics.Add("bar", new GlyphMetrics() { GlyphName = "bar", Width = 260 });
            res._glyphMetrics.Add("braceright", new GlyphMetrics() { GlyphName = "braceright", Width = 334 });
            res._glyphMetrics.Add("asciitilde", new GlyphMetrics() { GlyphName = "asciitilde", Width = 584 });
            // From exclamdown onward the entries are no longer in character-code or alphabetical
            // order. Lookups go by name, so where an entry sits in this list has no effect on its
            // width, as long as each name appears only once.
            res._glyphMetrics.Add("exclamdown", new GlyphMetrics() { GlyphName = "exclamdown", Width = 333 });
            res._glyphMetrics.Add("cent", new GlyphMetrics() { GlyphName = "cent", Width = 556 });
            res._glyphMetrics.Add("sterling", new GlyphMetrics() { GlyphName = "sterling", Width = 556 });
            // fraction at 167 is the narrowest glyph in the table, narrower even than quotesingle
            // at 191.
            res._glyphMetrics.Add("fraction", new GlyphMetrics() { GlyphName = "fraction", Width = 167 });
            res._glyphMetrics.Add("yen", new GlyphMetrics() { GlyphName = "yen", Width = 556 });
            res._glyphMetrics.Add("florin", new GlyphMetrics() { GlyphName = "florin", Width = 556 });
            res._glyphMetrics.Add("section", new GlyphMetrics() { GlyphName = "section", Width = 556 });
            res._glyphMetrics.Add("currency", new GlyphMetrics() { GlyphName = "currency", Width = 556 });
            res._glyphMetrics.Add("quotesingle", new GlyphMetrics() { GlyphName = "quotesingle", Width = 191 });
            res._glyphMetrics.Add("quotedblleft", new GlyphMetrics() { GlyphName = "quotedblleft", Width = 333 });
            res._glyphMetrics.Add("guillemotleft", new GlyphMetrics() { GlyphName = "guillemotleft", Width = 556 });
            res._glyphMetrics.Add("guilsinglleft", new GlyphMetrics() { GlyphName = "guilsinglleft", Width = 333 });
            res._glyphMetrics.Add("guilsinglright", new GlyphMetrics() { GlyphName = "guilsinglright", Width = 333 });
            // The fi and fl ligatures, at 500 each, measure the same as their separate letters: f
            // 278 + i 222 = 500 and f 278 + l 222 = 500. Using a ligature instead of the letter
            // pair leaves the measured width unchanged.
            res._glyphMetrics.Add("fi", new GlyphMetrics() { GlyphName = "fi", Width = 500 });
            res._glyphMetrics.Add("fl", new GlyphMetrics() { GlyphName = "fl", Width = 500 });
            res._glyphMetrics.Add("endash", new GlyphMetrics() { GlyphName = "endash", Width = 556 });
            res._glyphMetrics.Add("dagger", new GlyphMetrics() { GlyphName = "dagger", Width = 556 });
            res._glyphMetrics.Add("daggerdbl", new GlyphMetrics() { GlyphName = "daggerdbl", Width = 556 });
            res._glyphMetrics.Add("periodcentered", new GlyphMetrics() { GlyphName = "periodcentered", Width = 278 });
            res._glyphMetrics.Add("paragraph", new GlyphMetrics() { GlyphName = "paragraph", Width = 537 });
            res._glyphMetrics.Add("bullet", new GlyphMetrics() { GlyphName = "bullet", Width = 350 });
            res._glyphMetrics.Add("quotesinglbase", new GlyphMetrics() { GlyphName = "quotesinglbase", Width = 222 });
            res._glyphMetrics.Add("quotedblbase", new GlyphMetrics() { GlyphName = "quotedblbase", Width = 333 });
            res._glyphMetrics.Add("quotedblright", new GlyphMetrics() { GlyphName = "quotedblright", Width = 333 });
            res._glyphMetrics.Add("guillemotright", new GlyphMetrics() { GlyphName = "guillemotright", Width = 556 });
            // ellipsis at 1000 is wider than three periods (3 × 278 = 834). Replacing "..." with
            // the single glyph widens the text by 166 units.
            res._glyphMetrics.Add("ellipsis", new GlyphMetrics() { GlyphName = "ellipsis", Width = 1000 });
            res._glyphMetrics.Add("perthousand", new GlyphMetrics() { GlyphName = "perthousand", Width = 1000 });
            res._glyphMetrics.Add("questiondown", new GlyphMetrics() { GlyphName = "questiondown", Width = 611 });
            // All thirteen spacing accents from grave to caron use 333. The widths of accented
            // letters come from their own entries, not from these.
            res._glyphMetrics.Add("grave", new GlyphMetrics() { GlyphName = "grave", Width = 333 });
            res._glyphMetrics.Add("acute", new GlyphMetrics() { GlyphName = "acute", Width = 333 });
            res._glyphMetrics.Add("circumflex", new GlyphMetrics() { GlyphName = "circumflex", Width = 333 });
            res._glyphMetrics.Add("tilde", new GlyphMetrics() { GlyphName = "tilde", Width = 333 });
            res._glyphMetrics.Add("macron", new GlyphMetrics() { GlyphName = "macron", Width = 333 });
            res._glyphMetrics.Add("breve", new GlyphMetrics() { GlyphName = "breve", Width = 333 });
            res._glyphMetrics.Add("dotaccent", new GlyphMetrics() { GlyphName = "dotaccent", Width = 333 });
            res._glyphMetrics.Add("dieresis", new GlyphMetrics() { GlyphName = "dieresis", Width = 333 });
            res._glyphMetrics.Add("ring", new GlyphMetrics() { GlyphName = "ring", Width = 333 });
            res._glyphMetrics.Add("cedilla", new GlyphMetrics() { GlyphName = "cedilla", Width = 333 });
            res._glyphMetrics.Add("hungarumlaut", new GlyphMetrics() { GlyphName = "hungarumlaut", Width = 333 });
            res._glyphMetrics.Add("ogonek", new GlyphMetrics() { GlyphName = "ogonek", Width = 333 });
            res._glyphMetrics.Add("caron", new GlyphMetrics() { GlyphName = "caron", Width = 333 });
            // emdash at 1000 is one full em, while endash is 556. AE and OE, next, are also 1000.
            res._glyphMetrics.Add("emdash", new GlyphMetrics() { GlyphName = "emdash", Width = 1000 });
            // AE at 1000 is narrower than A followed by E (667 + 667 = 1334). Likewise ae at 889
            // and oe at 944 are narrower than their letter pairs (1112 and 1112).
            res._glyphMetrics.Add("AE", new GlyphMetrics() { GlyphName = "AE", Width = 1000 });
            res._glyphMetrics.Add("ordfeminine", new GlyphMetrics() { GlyphName = "ordfeminine", Width = 370 });
            res._glyphMetrics.Add("Lslash", new GlyphMetrics() { GlyphName = "Lslash", Width = 556 });
            res._glyphMetrics.Add("Oslash", new GlyphMetrics() { GlyphName = "Oslash", Width = 778 });
            res._glyphMetrics.Add("OE", new GlyphMetrics() { GlyphName = "OE", Width = 1000 });
            res._glyphMetrics.Add("ordmasculine", new GlyphMetrics() { GlyphName = "ordmasculine", Width = 365 });
            res._glyphMetrics.Add("ae", new GlyphMetrics() { GlyphName = "ae", Width = 889 });
            res._glyphMetrics.Add("dotlessi", new GlyphMetrics() { GlyphName = "dotlessi", Width = 278 });
            // Lslash keeps the width of L (556) and lslash keeps l (222). oslash at 611, however,
            // is 55 units wider than o, while Oslash matches O at 778.
            res._glyphMetrics.Add("lslash", new GlyphMetrics() { GlyphName = "lslash", Width = 222 });
            res._glyphMetrics.Add("oslash", new GlyphMetrics() { GlyphName = "oslash", Width = 611 });
            res._glyphMetrics.Add("oe", new GlyphMetrics() { GlyphName = "oe", Width = 944 });
            res._glyphMetrics.Add("germandbls", new GlyphMetrics() { GlyphName = "germandbls", Width = 611 });
            // Most accented letters from here on repeat their base letter's width: eacute 556 = e,
            // Ydieresis 667 = Y, Uring 722 = U. The exceptions are the lowercase i forms and the
            // caron forms of d, t and l.
            res._glyphMetrics.Add("Idieresis", new GlyphMetrics() { GlyphName = "Idieresis", Width = 278 });
            res._glyphMetrics.Add("eacute", new GlyphMetrics() { GlyphName = "eacute", Width = 556 });
            res._glyphMetrics.Add("abreve", new GlyphMetrics() { GlyphName = "abreve", Width = 556 });
            res._glyphMetrics.Add("uhungarumlaut", new GlyphMetrics() { GlyphName = "uhungarumlaut", Width = 556 });
            res._glyphMetrics.Add("ecaron", new GlyphMetrics() { GlyphName = "ecaron", Width = 556 });
            res._glyphMetrics.Add("Ydieresis", new GlyphMetrics() { GlyphName = "Ydieresis", Width = 667 });
            res._glyphMetrics.Add("divide", new GlyphMetrics() { GlyphName = "divide", Width = 584 });
            res._glyphMetrics.Add("Yacute", new GlyphMetrics() { GlyphName = "Yacute", Width = 667 });
            res._glyphMetrics.Add("Acircumflex", new GlyphMetrics() { GlyphName = "Acircumflex", Width = 667 });
            res._glyphMetrics.Add("aacute", new GlyphMetrics() { GlyphName = "aacute", Width = 556 });
            res._glyphMetrics.Add("Ucircumflex", new GlyphMetrics() { GlyphName = "Ucircumflex", Width = 722 });
            res._glyphMetrics.Add("yacute", new GlyphMetrics() { GlyphName = "yacute", Width = 500 });
            res._glyphMetrics.Add("scommaaccent", new GlyphMetrics() { GlyphName = "scommaaccent", Width = 500 });
            res._glyphMetrics.Add("ecircumflex", new GlyphMetrics() { GlyphName = "ecircumflex", Width = 556 });
            res._glyphMetrics.Add("Uring", new GlyphMetrics() { GlyphName = "Uring", Width = 722 });
            res._glyphMetrics.Add("Udieresis", new GlyphMetrics() { GlyphName = "Udieresis", Width = 722 });
            res._glyphMetrics.Add("aogonek", new GlyphMetrics() { GlyphName = "aogonek", Width = 556 });
            res._glyphMetrics.Add("Uacute", new GlyphMetrics() { GlyphName = "Uacute", Width = 722 });
            res._glyphMetrics.Add("uogonek", new GlyphMetrics() { GlyphName = "uogonek", Width = 556 });
            res._glyphMetrics.Add("Edieresis", new GlyphMetrics() { GlyphName = "Edieresis", Width = 667 });
            res._glyphMetrics.Add("Dcroat", new GlyphMetrics() { GlyphName = "Dcroat", Width = 722 });
            // commaaccent, as a standalone glyph, is 250. The letters composed with it keep their
            // base widths: Ncommaaccent 722 = N, Tcommaaccent 611 = T, and gcommaaccent later is
            // 556 = g.
            res._glyphMetrics.Add("commaaccent", new GlyphMetrics() { GlyphName = "commaaccent", Width = 250 });
            res._glyphMetrics.Add("copyright", new GlyphMetrics() { GlyphName = "copyright", Width = 737 });
            res._glyphMetrics.Add("Emacron", new GlyphMetrics() { GlyphName = "Emacron", Width = 667 });
            res._glyphMetrics.Add("ccaron", new GlyphMetrics() { GlyphName = "ccaron", Width = 500 });
            res._glyphMetrics.Add("aring", new GlyphMetrics() { GlyphName = "aring", Width = 556 });
            res._glyphMetrics.Add("Ncommaaccent", new GlyphMetrics() { GlyphName = "Ncommaaccent", Width = 722 });
            res._glyphMetrics.Add("lacute", new GlyphMetrics() { GlyphName = "lacute", Width = 222 });
            res._glyphMetrics.Add("agrave", new GlyphMetrics() { GlyphName = "agrave", Width = 556 });
            res._glyphMetrics.Add("Tcommaaccent", new GlyphMetrics() { GlyphName = "Tcommaaccent", Width = 611 });
            res._glyphMetrics.Add("Cacute", new GlyphMetrics() { GlyphName = "Cacute", Width = 722 });
            res._glyphMetrics.Add("atilde", new GlyphMetrics() { GlyphName = "atilde", Width = 556 });
            res._glyphMetrics.Add("Edotaccent", new GlyphMetrics() { GlyphName = "Edotaccent", Width = 667 });
            res._glyphMetrics.Add("scaron", new GlyphMetrics() { GlyphName = "scaron", Width = 500 });
            res._glyphMetrics.Add("scedilla", new GlyphMetrics() { GlyphName = "scedilla", Width = 500 });
            res._glyphMetrics.Add("iacute", new GlyphMetrics() { GlyphName = "iacute", Width = 278 });
            // lozenge at 471 is one of several math glyphs whose widths fit no shared pattern:
            // partialdiff 476, radical 453, summation 600 and Delta 612.
            res._glyphMetrics.Add("lozenge", new GlyphMetrics() { GlyphName = "lozenge", Width = 471 });
            res._glyphMetrics.Add("Rcaron", new GlyphMetrics() { GlyphName = "Rcaron", Width = 722 });
            res._glyphMetrics.Add("Gcommaaccent", new GlyphMetrics() { GlyphName = "Gcommaaccent", Width = 778 });
            res._glyphMetrics.Add("ucircumflex", new GlyphMetrics() { GlyphName = "ucircumflex", Width = 556 });
            res._glyphMetrics.Add("acircumflex", new GlyphMetrics() { GlyphName = "acircumflex", Width = 556 });
            res._glyphMetrics.Add("Amacron", new GlyphMetrics() { GlyphName = "Amacron", Width = 667 });
            res._glyphMetrics.Add("rcaron", new GlyphMetrics() { GlyphName = "rcaron", Width = 333 });
            res._glyphMetrics.Add("ccedilla", new GlyphMetrics() { GlyphName = "ccedilla", Width = 500 });
            res._glyphMetrics.Add("Zdotaccent", new GlyphMetrics() { GlyphName = "Zdotaccent", Width = 611 });
            res._glyphMetrics.Add("Thorn", new GlyphMetrics() { GlyphName = "Thorn", Width = 667 });
            res._glyphMetrics.Add("Omacron", new GlyphMetrics() { GlyphName = "Omacron", Width = 778 });
            res._glyphMetrics.Add("Racute", new GlyphMetrics() { GlyphName = "Racute", Width = 722 });
            res._glyphMetrics.Add("Sacute", new GlyphMetrics() { GlyphName = "Sacute", Width = 667 });
            // dcaron at 643 is 87 units wider than d at 556. A width for a caron letter cannot be
            // assumed from its base; Dcaron, by contrast, matches D at 722.
            res._glyphMetrics.Add("dcaron", new GlyphMetrics() { GlyphName = "dcaron", Width = 643 });
            res._glyphMetrics.Add("Umacron", new GlyphMetrics() { GlyphName = "Umacron", Width = 722 });
            res._glyphMetrics.Add("uring", new GlyphMetrics() { GlyphName = "uring", Width = 556 });
            // threesuperior matches twosuperior and onesuperior at 333, so any superscript digit
            // measures the same.
            res._glyphMetrics.Add("threesuperior", new GlyphMetrics() { GlyphName = "threesuperior", Width = 333 });
            res._glyphMetrics.Add("Ograve", new GlyphMetrics() { GlyphName = "Ograve", Width = 778 });
            res._glyphMetrics.Add("Agrave", new GlyphMetrics() { GlyphName = "Agrave", Width = 667 });
            res._glyphMetrics.Add("Abreve", new GlyphMetrics() { GlyphName = "Abreve", Width = 667 });
            res._glyphMetrics.Add("multiply", new GlyphMetrics() { GlyphName = "multiply", Width = 584 });
            res._glyphMetrics.Add("uacute", new GlyphMetrics() { GlyphName = "uacute", Width = 556 });
            res._glyphMetrics.Add("Tcaron", new GlyphMetrics() { GlyphName = "Tcaron", Width = 611 });
            res._glyphMetrics.Add("partialdiff", new GlyphMetrics() { GlyphName = "partialdiff", Width = 476 });
            res._glyphMetrics.Add("ydieresis", new GlyphMetrics() { GlyphName = "ydieresis", Width = 500 });
            res._glyphMetrics.Add("Nacute", new GlyphMetrics() { GlyphName = "Nacute", Width = 722 });
            res._glyphMetrics.Add("icircumflex", new GlyphMetrics() { GlyphName = "icircumflex", Width = 278 });
            res._glyphMetrics.Add("Ecircumflex", new GlyphMetrics() { GlyphName = "Ecircumflex", Width = 667 });
            res._glyphMetrics.Add("adieresis", new GlyphMetrics() { GlyphName = "adieresis", Width = 556 });
            res._glyphMetrics.Add("edieresis", new GlyphMetrics() { GlyphName = "edieresis", Width = 556 });
            res._glyphMetrics.Add("cacute", new GlyphMetrics() { GlyphName = "cacute", Width = 500 });
            res._glyphMetrics.Add("nacute", new GlyphMetrics() { GlyphName = "nacute", Width = 556 });
            res._glyphMetrics.Add("umacron", new GlyphMetrics() { GlyphName = "umacron", Width = 556 });
            res._glyphMetrics.Add("Ncaron", new GlyphMetrics() { GlyphName = "Ncaron", Width = 722 });
            res._glyphMetrics.Add("Iacute", new GlyphMetrics() { GlyphName = "Iacute", Width = 278 });
            res._glyphMetrics.Add("plusminus", new GlyphMetrics() { GlyphName = "plusminus", Width = 584 });
            res._glyphMetrics.Add("brokenbar", new GlyphMetrics() { GlyphName = "brokenbar", Width = 260 });
            res._glyphMetrics.Add("registered", new GlyphMetrics() { GlyphName = "registered", Width = 737 });
            res._glyphMetrics.Add("Gbreve", new GlyphMetrics() { GlyphName = "Gbreve", Width = 778 });
            res._glyphMetrics.Add("Idotaccent", new GlyphMetrics() { GlyphName = "Idotaccent", Width = 278 });
            res._glyphMetrics.Add("summation", new GlyphMetrics() { GlyphName = "summation", Width = 600 });
            res._glyphMetrics.Add("Egrave", new GlyphMetrics() { GlyphName = "Egrave", Width = 667 });
            res._glyphMetrics.Add("racute", new GlyphMetrics() { GlyphName = "racute", Width = 333 });
            res._glyphMetrics.Add("omacron", new GlyphMetrics() { GlyphName = "omacron", Width = 556 });
            res._glyphMetrics.Add("Zacute", new GlyphMetrics() { GlyphName = "Zacute", Width = 611 });
            res._glyphMetrics.Add("Zcaron", new GlyphMetrics() { GlyphName = "Zcaron", Width = 611 });
            // greaterequal, lessequal and notequal are 549, narrower than the 584 of less, greater
            // and equal. For example, "a≥b" measures 35 units less than "a>b".
            res._glyphMetrics.Add("greaterequal", new GlyphMetrics() { GlyphName = "greaterequal", Width = 549 });
            res._glyphMetrics.Add("Eth", new GlyphMetrics() { GlyphName = "Eth", Width = 722 });
            res._glyphMetrics.Add("Ccedilla", new GlyphMetrics() { GlyphName = "Ccedilla", Width = 722 });
            res._glyphMetrics.Add("lcommaaccent", new GlyphMetrics() { GlyphName = "lcommaaccent", Width = 222 });
            // tcaron at 317 is 39 units wider than t at 278, while tcommaaccent keeps 278. Tcaron
            // matches T at 611.
            res._glyphMetrics.Add("tcaron", new GlyphMetrics() { GlyphName = "tcaron", Width = 317 });
            res._glyphMetrics.Add("eogonek", new GlyphMetrics() { GlyphName = "eogonek", Width = 556 });
            res._glyphMetrics.Add("Uogonek", new GlyphMetrics() { GlyphName = "Uogonek", Width = 722 });
            res._glyphMetrics.Add("Aacute", new GlyphMetrics() { GlyphName = "Aacute", Width = 667 });
            res._glyphMetrics.Add("Adieresis", new GlyphMetrics() { GlyphName = "Adieresis", Width = 667 });
            res._glyphMetrics.Add("egrave", new GlyphMetrics() { GlyphName = "egrave", Width = 556 });
            res._glyphMetrics.Add("zacute", new GlyphMetrics() { GlyphName = "zacute", Width = 500 });
            res._glyphMetrics.Add("iogonek", new GlyphMetrics() { GlyphName = "iogonek", Width = 222 });
            res._glyphMetrics.Add("Oacute", new GlyphMetrics() { GlyphName = "Oacute", Width = 778 });
            res._glyphMetrics.Add("oacute", new GlyphMetrics() { GlyphName = "oacute", Width = 556 });
            res._glyphMetrics.Add("amacron", new GlyphMetrics() { GlyphName = "amacron", Width = 556 });
            res._glyphMetrics.Add("sacute", new GlyphMetrics() { GlyphName = "sacute", Width = 500 });
            res._glyphMetrics.Add("idieresis", new GlyphMetrics() { GlyphName = "idieresis", Width = 278 });
            res._glyphMetrics.Add("Ocircumflex", new GlyphMetrics() { GlyphName = "Ocircumflex", Width = 778 });
            res._glyphMetrics.Add("Ugrave", new GlyphMetrics() { GlyphName = "Ugrave", Width = 722 });
            // Delta at 612 is narrower than D at 722, so it is kept as its own entry rather than
            // sharing a capital's width.
            res._glyphMetrics.Add("Delta", new GlyphMetrics() { GlyphName = "Delta", Width = 612 });
            res._glyphMetrics.Add("thorn", new GlyphMetrics() { GlyphName = "thorn", Width = 556 });
            res._glyphMetrics.Add("twosuperior", new GlyphMetrics() { GlyphName = "twosuperior", Width = 333 });
            res._glyphMetrics.Add("Odieresis", new GlyphMetrics() { GlyphName = "Odieresis", Width = 778 });
            res._glyphMetrics.Add("mu", new GlyphMetrics() { GlyphName = "mu", Width = 556 });
            res._glyphMetrics.Add("igrave", new GlyphMetrics() { GlyphName = "igrave", Width = 278 });
            res._glyphMetrics.Add("ohungarumlaut", new GlyphMetrics() { GlyphName = "ohungarumlaut", Width = 556 });
            res._glyphMetrics.Add("Eogonek", new GlyphMetrics() { GlyphName = "Eogonek", Width = 667 });
            res._glyphMetrics.Add("dcroat", new GlyphMetrics() { GlyphName = "dcroat", Width = 556 });
            // threequarters matches onehalf and onequarter at 834, so any of these fraction glyphs
            // can be swapped without changing line length.
            res._glyphMetrics.Add("threequarters", new GlyphMetrics() { GlyphName = "threequarters", Width = 834 });
            res._glyphMetrics.Add("Scedilla", new GlyphMetrics() { GlyphName = "Scedilla", Width = 667 });
            // lcaron at 299 is 77 units wider than l at 222, while Lcaron keeps L's 556. lacute
            // and lcommaaccent stay at 222.
            res._glyphMetrics.Add("lcaron", new GlyphMetrics() { GlyphName = "lcaron", Width = 299 });
            res._glyphMetrics.Add("Kcommaaccent", new GlyphMetrics() { GlyphName = "Kcommaaccent", Width = 667 });
            res._glyphMetrics.Add("Lacute", new GlyphMetrics() { GlyphName = "Lacute", Width = 556 });
            // trademark uses the full 1000 units, the same as emdash, ellipsis and perthousand.
            res._glyphMetrics.Add("trademark", new GlyphMetrics() { GlyphName = "trademark", Width = 1000 });
            res._glyphMetrics.Add("edotaccent", new GlyphMetrics() { GlyphName = "edotaccent", Width = 556 });
            res._glyphMetrics.Add("Igrave", new GlyphMetrics() { GlyphName = "Igrave", Width = 278 });
            res._glyphMetrics.Add("Imacron", new GlyphMetrics() { GlyphName = "Imacron", Width = 278 });
            res._glyphMetrics.Add("Lcaron", new GlyphMetrics() { GlyphName = "Lcaron", Width = 556 });
            res._glyphMetrics.Add("onehalf", new GlyphMetrics() { GlyphName = "onehalf", Width = 834 });
            res._glyphMetrics.Add("lessequal", new GlyphMetrics() { GlyphName = "lessequal", Width = 549 });
            res._glyphMetrics.Add("ocircumflex", new GlyphMetrics() { GlyphName = "ocircumflex", Width = 556 });
            res._glyphMetrics.Add("ntilde", new GlyphMetrics() { GlyphName = "ntilde", Width = 556 });
            res._glyphMetrics.Add("Uhungarumlaut", new GlyphMetrics() { GlyphName = "Uhungarumlaut", Width = 722 });
            res._glyphMetrics.Add("Eacute", new GlyphMetrics() { GlyphName = "Eacute", Width = 667 });
            res._glyphMetrics.Add("emacron", new GlyphMetrics() { GlyphName = "emacron", Width = 556 });
            res._glyphMetrics.Add("gbreve", new GlyphMetrics() { GlyphName = "gbreve", Width = 556 });
            res._glyphMetrics.Add("onequarter", new GlyphMetrics() { GlyphName = "onequarter", Width = 834 });
            res._glyphMetrics.Add("Scaron", new GlyphMetrics() { GlyphName = "Scaron", Width = 667 });
            res._glyphMetrics.Add("Scommaaccent", new GlyphMetrics() { GlyphName = "Scommaaccent", Width = 667 });
            res._glyphMetrics.Add("Ohungarumlaut", new GlyphMetrics() { GlyphName = "Ohungarumlaut", Width = 778 });
            // degree at 400 is wider than the 333 superscript digits, so "30°" measures 556 + 556
            // + 400 = 1512 units.
            res._glyphMetrics.Add("degree", new GlyphMetrics() { GlyphName = "degree", Width = 400 });
            res._glyphMetrics.Add("ograve", new GlyphMetrics() { GlyphName = "ograve", Width = 556 });
            res._glyphMetrics.Add("Ccaron", new GlyphMetrics() { GlyphName = "Ccaron", Width = 722 });
            res._glyphMetrics.Add("ugrave", new GlyphMetrics() { GlyphName = "ugrave", Width = 556 });
            res._glyphMetrics.Add("radical", new GlyphMetrics() { GlyphName = "radical", Width = 453 });
            res._glyphMetrics.Add("Dcaron", new GlyphMetrics() { GlyphName = "Dcaron", Width = 722 });
            res._glyphMetrics.Add("rcommaaccent", new GlyphMetrics() { GlyphName = "rcommaaccent", Width = 333 });
            res._glyphMetrics.Add("Ntilde", new GlyphMetrics() { GlyphName = "Ntilde", Width = 722 });
            res._glyphMetrics.Add("otilde", new GlyphMetrics() { GlyphName = "otilde", Width = 556 });
            res._glyphMetrics.Add("Rcommaaccent", new GlyphMetrics() { GlyphName = "Rcommaaccent", Width = 722 });
            res._glyphMetrics.Add("Lcommaaccent", new GlyphMetrics() { GlyphName = "Lcommaaccent", Width = 556 });
            res._glyphMetrics.Add("Atilde", new GlyphMetrics() { GlyphName = "Atilde", Width = 667 });
            res._glyphMetrics.Add("Aogonek", new GlyphMetrics() { GlyphName = "Aogonek", Width = 667 });
            res._glyphMetrics.Add("Aring", new GlyphMetrics() { GlyphName = "Aring", Width = 667 });
            res._glyphMetrics.Add("Otilde", new GlyphMetrics() { GlyphName = "Otilde", Width = 778 });
            res._glyphMetrics.Add("zdotaccent", new GlyphMetrics() { GlyphName = "zdotaccent", Width = 500 });
            res._glyphMetrics.Add("Ecaron", new GlyphMetrics() { GlyphName = "Ecaron", Width = 667 });
            res._glyphMetrics.Add("Iogonek", new GlyphMetrics() { GlyphName = "Iogonek", Width = 278 });
            res._glyphMetrics.Add("kcommaaccent", new GlyphMetrics() { GlyphName = "kcommaaccent", Width = 500 });
            // minus at 584 matches plus and is 251 units wider than hyphen. Text that uses hyphen
            // as a minus sign therefore measures narrower than text that uses this glyph.
            res._glyphMetrics.Add("minus", new GlyphMetrics() { GlyphName = "minus", Width = 584 });
            res._glyphMetrics.Add("Icircumflex", new GlyphMetrics() { GlyphName = "Icircumflex", Width = 278 });
            res._glyphMetrics.Add("ncaron", new GlyphMetrics() { GlyphName = "ncaron", Width = 556 });
            res._glyphMetrics.Add("tcommaaccent", new GlyphMetrics() { GlyphName = "tcommaaccent", Width = 278 });
            res._glyphMetrics.Add("logicalnot", new GlyphMetrics() { GlyphName = "logicalnot", Width = 584 });
            res._glyphMetrics.Add("odieresis", new GlyphMetrics() { GlyphName = "odieresis", Width = 556 });
            res._glyphMetrics.Add("udieresis", new GlyphMetrics() { GlyphName = "udieresis", Width = 556 });
            res._glyphMetrics.Add("notequal", new GlyphMetrics() { GlyphName = "notequal", Width = 549 });
            res._glyphMetrics.Add("gcommaaccent", new GlyphMetrics() { GlyphName = "gcommaaccent", Width = 556 });
            res._glyphMetrics.Add("eth", new GlyphMetrics() { GlyphName = "eth", Width = 556 });
            res._glyphMetrics.Add("zcaron", new GlyphMetrics() { GlyphName = "zcaron", Width = 500 });
            res._glyphMetrics.Add("ncommaaccent", new GlyphMetrics() { GlyphName = "ncommaaccent", Width = 556 });
            res._glyphMetrics.Add("onesuperior", new GlyphMetrics() { GlyphName = "onesuperior", Width = 333 });
            res._glyphMetrics.Add("imacron", new GlyphMetrics() { GlyphName = "imacron", Width = 278 });
            // Euro at 556 matches dollar, cent, sterling, yen, florin and currency, so every
            // currency symbol in the table measures the same.
            res._glyphMetrics.Add("Euro", new GlyphMetrics() { GlyphName = "Euro", Width = 556 });
            // The method adds nothing after the last entry, so the returned table holds exactly
            // the 315 glyphs above, and a name not in this list gets no width here. res is local,
            // so the caller holds the only reference, and changes it makes are not seen by later
            // calls.
            return res;
        }
    }
}
