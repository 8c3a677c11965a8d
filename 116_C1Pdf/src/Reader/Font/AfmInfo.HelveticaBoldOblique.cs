/*
 * Builds an in-memory font metrics record for the bold oblique Helvetica face by filling a fresh
 * AfmInfo with a font name and a table of per-glyph advance widths keyed by glyph name. The single
 * private static factory creates the object, assigns the private _fontName field, then calls Add
 * on _glyphMetrics once per glyph and returns the object it filled. Every width is an integer on
 * the AFM scale of 1000 units per em, so a width is turned into text-space distance by multiplying
 * it by the font size and dividing by 1000. Nothing here is cached, and each call builds a
 * separate table.
 */
namespace C1.Pdf.Reader.Font
{
    internal partial class AfmInfo
    {
        /// <summary>
        /// Returns a new, fully populated instance on every call rather than a shared one, so
        /// callers that keep the result own it. Being private and static, it can be reached only
        /// from code inside AfmInfo, including its other partial parts. Its only inputs are the
        /// literals below, so the result is the same on every call; changing a width here changes
        /// every measurement made with the returned object.
        /// </summary>
        private static AfmInfo CreateHelveticaBoldOblique()
        {
            // The parameterless constructor must leave _glyphMetrics non-null, because the calls
            // below use Add on it directly with no check. If that field started out null, the
            // first Add would throw before any width was stored and nothing would be returned.
            AfmInfo afmInfoHelveticaBO = new AfmInfo();
            // The name is set before any metrics are added, but nothing below reads it, so the
            // order of this line against the Add calls does not matter. It is the only descriptive
            // field this method assigns; the rest of the object holds whatever the constructor
            // gave it.
            afmInfoHelveticaBO._fontName = "Helvetica-BoldOblique";
            // Every entry repeats its dictionary key as GlyphName, so a glyph found by name also
            // reports that name. Only Width is set in each initializer, and any other member of
            // GlyphMetrics keeps its default value. On the 1000-unit scale a space of 278 advances
            // 2.78 points at 10-point size, or 3.336 points at 12-point size.
            afmInfoHelveticaBO._glyphMetrics.Add("space", new GlyphMetrics { GlyphName = "space", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("exclam", new GlyphMetrics { GlyphName = "exclam", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("quotedbl", new GlyphMetrics { GlyphName = "quotedbl", Width = 474 });
            // The number sign, dollar and the ten digit glyphs below all share the width 556, so a
            // column of figures lines up whatever digits it contains. At 10-point size each of
            // those glyphs advances exactly 5.56 points.
            afmInfoHelveticaBO._glyphMetrics.Add("numbersign", new GlyphMetrics { GlyphName = "numbersign", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("dollar", new GlyphMetrics { GlyphName = "dollar", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("percent", new GlyphMetrics { GlyphName = "percent", Width = 889 });
            afmInfoHelveticaBO._glyphMetrics.Add("ampersand", new GlyphMetrics { GlyphName = "ampersand", Width = 722 });
            // The apostrophe-like quoteright here takes 278, the same as quoteleft further down,
            // while quotesingle further down is narrower at 238. Keep these three apart when
            // changing quote handling, since swapping one name for another changes the measured
            // width.
            afmInfoHelveticaBO._glyphMetrics.Add("quoteright", new GlyphMetrics { GlyphName = "quoteright", Width = 278 });
            // Both parentheses take 333, and the brackets and the colon and semicolon below use
            // the same value. Matching widths keep paired punctuation symmetric in measured text.
            afmInfoHelveticaBO._glyphMetrics.Add("parenleft", new GlyphMetrics { GlyphName = "parenleft", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("parenright", new GlyphMetrics { GlyphName = "parenright", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("asterisk", new GlyphMetrics { GlyphName = "asterisk", Width = 389 });
            // Plus takes 584, and the same width recurs for less, equal, greater, asciicircum,
            // asciitilde and, further down, minus, multiply, divide, plusminus and logicalnot. A
            // line of mixed arithmetic operators therefore measures the same whichever of these
            // operators it uses.
            afmInfoHelveticaBO._glyphMetrics.Add("plus", new GlyphMetrics { GlyphName = "plus", Width = 584 });
            afmInfoHelveticaBO._glyphMetrics.Add("comma", new GlyphMetrics { GlyphName = "comma", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("hyphen", new GlyphMetrics { GlyphName = "hyphen", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("period", new GlyphMetrics { GlyphName = "period", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("slash", new GlyphMetrics { GlyphName = "slash", Width = 278 });
            // From zero through nine every width is 556. Worked example: the string "2024" is four
            // digits, so 4 times 556 gives 2224 units, which at 12-point size is 2224 times 12
            // divided by 1000, or about 26.69 points.
            afmInfoHelveticaBO._glyphMetrics.Add("zero", new GlyphMetrics { GlyphName = "zero", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("one", new GlyphMetrics { GlyphName = "one", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("two", new GlyphMetrics { GlyphName = "two", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("three", new GlyphMetrics { GlyphName = "three", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("four", new GlyphMetrics { GlyphName = "four", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("five", new GlyphMetrics { GlyphName = "five", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("six", new GlyphMetrics { GlyphName = "six", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("seven", new GlyphMetrics { GlyphName = "seven", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("eight", new GlyphMetrics { GlyphName = "eight", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("nine", new GlyphMetrics { GlyphName = "nine", Width = 556 });
            // Colon and semicolon are 333 here, wider than the period and comma at 278 above; code
            // that measures punctuation should look each name up rather than assume one shared
            // punctuation width.
            afmInfoHelveticaBO._glyphMetrics.Add("colon", new GlyphMetrics { GlyphName = "colon", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("semicolon", new GlyphMetrics { GlyphName = "semicolon", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("less", new GlyphMetrics { GlyphName = "less", Width = 584 });
            afmInfoHelveticaBO._glyphMetrics.Add("equal", new GlyphMetrics { GlyphName = "equal", Width = 584 });
            afmInfoHelveticaBO._glyphMetrics.Add("greater", new GlyphMetrics { GlyphName = "greater", Width = 584 });
            afmInfoHelveticaBO._glyphMetrics.Add("question", new GlyphMetrics { GlyphName = "question", Width = 611 });
            // At 975 this is the widest glyph that is not a full 1000-unit width; the only wider
            // entries are the six glyphs at exactly 1000 further down.
            afmInfoHelveticaBO._glyphMetrics.Add("at", new GlyphMetrics { GlyphName = "at", Width = 975 });
            // Capitals fall into a few width groups: 722 for A B C D H K N R U, 667 for E P S V X
            // Y, 611 for F L T Z, 778 for G O Q, plus single values for I, J, M and W. Example:
            // "HELLO" sums 722 + 667 + 611 + 611 + 778 = 3389 units, or about 40.67 points at
            // 12-point size.
            afmInfoHelveticaBO._glyphMetrics.Add("A", new GlyphMetrics { GlyphName = "A", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("B", new GlyphMetrics { GlyphName = "B", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("C", new GlyphMetrics { GlyphName = "C", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("D", new GlyphMetrics { GlyphName = "D", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("E", new GlyphMetrics { GlyphName = "E", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("F", new GlyphMetrics { GlyphName = "F", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("G", new GlyphMetrics { GlyphName = "G", Width = 778 });
            afmInfoHelveticaBO._glyphMetrics.Add("H", new GlyphMetrics { GlyphName = "H", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("I", new GlyphMetrics { GlyphName = "I", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("J", new GlyphMetrics { GlyphName = "J", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("K", new GlyphMetrics { GlyphName = "K", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("L", new GlyphMetrics { GlyphName = "L", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("M", new GlyphMetrics { GlyphName = "M", Width = 833 });
            afmInfoHelveticaBO._glyphMetrics.Add("N", new GlyphMetrics { GlyphName = "N", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("O", new GlyphMetrics { GlyphName = "O", Width = 778 });
            afmInfoHelveticaBO._glyphMetrics.Add("P", new GlyphMetrics { GlyphName = "P", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("Q", new GlyphMetrics { GlyphName = "Q", Width = 778 });
            afmInfoHelveticaBO._glyphMetrics.Add("R", new GlyphMetrics { GlyphName = "R", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("S", new GlyphMetrics { GlyphName = "S", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("T", new GlyphMetrics { GlyphName = "T", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("U", new GlyphMetrics { GlyphName = "U", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("V", new GlyphMetrics { GlyphName = "V", Width = 667 });
            // W at 944 is the widest capital letter in this table, wider than M at 833; only the
            // 1000-wide AE and OE and the at sign at 975 are wider among the letter-like glyphs.
            afmInfoHelveticaBO._glyphMetrics.Add("W", new GlyphMetrics { GlyphName = "W", Width = 944 });
            afmInfoHelveticaBO._glyphMetrics.Add("X", new GlyphMetrics { GlyphName = "X", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("Y", new GlyphMetrics { GlyphName = "Y", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("Z", new GlyphMetrics { GlyphName = "Z", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("bracketleft", new GlyphMetrics { GlyphName = "bracketleft", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("backslash", new GlyphMetrics { GlyphName = "backslash", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("bracketright", new GlyphMetrics { GlyphName = "bracketright", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("asciicircum", new GlyphMetrics { GlyphName = "asciicircum", Width = 584 });
            afmInfoHelveticaBO._glyphMetrics.Add("underscore", new GlyphMetrics { GlyphName = "underscore", Width = 556 });
            // The left quote is 278, equal to the right quote above, so a balanced pair of single
            // curly quotes measures 556 units in total.
            afmInfoHelveticaBO._glyphMetrics.Add("quoteleft", new GlyphMetrics { GlyphName = "quoteleft", Width = 278 });
            // Lowercase widths group as 611 for b d g h n o p q u, 556 for a c e k s v x y, 278
            // for i j l, 333 for f and t, with r, w, m and z each on their own. Example: "Hello"
            // is 722 + 556 + 278 + 278 + 611 = 2445 units, about 29.34 points at 12-point size.
            afmInfoHelveticaBO._glyphMetrics.Add("a", new GlyphMetrics { GlyphName = "a", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("b", new GlyphMetrics { GlyphName = "b", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("c", new GlyphMetrics { GlyphName = "c", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("d", new GlyphMetrics { GlyphName = "d", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("e", new GlyphMetrics { GlyphName = "e", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("f", new GlyphMetrics { GlyphName = "f", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("g", new GlyphMetrics { GlyphName = "g", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("h", new GlyphMetrics { GlyphName = "h", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("i", new GlyphMetrics { GlyphName = "i", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("j", new GlyphMetrics { GlyphName = "j", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("k", new GlyphMetrics { GlyphName = "k", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("l", new GlyphMetrics { GlyphName = "l", Width = 278 });
            // Lowercase m at 889 is the widest lowercase letter here, three times the 278 of the
            // narrow i, j and l only in round terms; the exact ratio is not a whole number, so
            // sums must be computed, not estimated.
            afmInfoHelveticaBO._glyphMetrics.Add("m", new GlyphMetrics { GlyphName = "m", Width = 889 });
            afmInfoHelveticaBO._glyphMetrics.Add("n", new GlyphMetrics { GlyphName = "n", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("o", new GlyphMetrics { GlyphName = "o", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("p", new GlyphMetrics { GlyphName = "p", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("q", new GlyphMetrics { GlyphName = "q", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("r", new GlyphMetrics { GlyphName = "r", Width = 389 });
            afmInfoHelveticaBO._glyphMetrics.Add("s", new GlyphMetrics { GlyphName = "s", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("t", new GlyphMetrics { GlyphName = "t", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("u", new GlyphMetrics { GlyphName = "u", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("v", new GlyphMetrics { GlyphName = "v", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("w", new GlyphMetrics { GlyphName = "w", Width = 778 });
            afmInfoHelveticaBO._glyphMetrics.Add("x", new GlyphMetrics { GlyphName = "x", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("y", new GlyphMetrics { GlyphName = "y", Width = 556 });
            // Lowercase z is 500, narrower than the 556 of most round lowercase letters, and its
            // accented forms zacute, zcaron and zdotaccent further down keep that same 500.
            afmInfoHelveticaBO._glyphMetrics.Add("z", new GlyphMetrics { GlyphName = "z", Width = 500 });
            afmInfoHelveticaBO._glyphMetrics.Add("braceleft", new GlyphMetrics { GlyphName = "braceleft", Width = 389 });
            // The bar and the brokenbar further down both take 280, slightly wider than the 278 of
            // the period, slash and backslash, so these glyphs are not interchangeable when
            // measuring.
            afmInfoHelveticaBO._glyphMetrics.Add("bar", new GlyphMetrics { GlyphName = "bar", Width = 280 });
            afmInfoHelveticaBO._glyphMetrics.Add("braceright", new GlyphMetrics { GlyphName = "braceright", Width = 389 });
            afmInfoHelveticaBO._glyphMetrics.Add("asciitilde", new GlyphMetrics { GlyphName = "asciitilde", Width = 584 });
            // From here on the entries cover glyphs outside plain ASCII punctuation and letters,
            // in no alphabetical order; a lookup by name does not depend on where an entry appears
            // in this list.
            afmInfoHelveticaBO._glyphMetrics.Add("exclamdown", new GlyphMetrics { GlyphName = "exclamdown", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("cent", new GlyphMetrics { GlyphName = "cent", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("sterling", new GlyphMetrics { GlyphName = "sterling", Width = 556 });
            // The fraction slash at 167 is the narrowest width in the whole table, well under the
            // 250 of commaaccent and the 238 of quotesingle.
            afmInfoHelveticaBO._glyphMetrics.Add("fraction", new GlyphMetrics { GlyphName = "fraction", Width = 167 });
            afmInfoHelveticaBO._glyphMetrics.Add("yen", new GlyphMetrics { GlyphName = "yen", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("florin", new GlyphMetrics { GlyphName = "florin", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("section", new GlyphMetrics { GlyphName = "section", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("currency", new GlyphMetrics { GlyphName = "currency", Width = 556 });
            // The straight single quote is 238, narrower than both curly single quotes at 278,
            // while the curly double quotes below all use 500, less than twice the single curly
            // width.
            afmInfoHelveticaBO._glyphMetrics.Add("quotesingle", new GlyphMetrics { GlyphName = "quotesingle", Width = 238 });
            afmInfoHelveticaBO._glyphMetrics.Add("quotedblleft", new GlyphMetrics { GlyphName = "quotedblleft", Width = 500 });
            afmInfoHelveticaBO._glyphMetrics.Add("guillemotleft", new GlyphMetrics { GlyphName = "guillemotleft", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("guilsinglleft", new GlyphMetrics { GlyphName = "guilsinglleft", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("guilsinglright", new GlyphMetrics { GlyphName = "guilsinglright", Width = 333 });
            // The fi and fl ligatures each take 611 as one glyph, less than the 333 of f plus the
            // 278 of i or l, which would be 611 as well, so measuring either the ligature or the
            // separate letters yields the same total here.
            afmInfoHelveticaBO._glyphMetrics.Add("fi", new GlyphMetrics { GlyphName = "fi", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("fl", new GlyphMetrics { GlyphName = "fl", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("endash", new GlyphMetrics { GlyphName = "endash", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("dagger", new GlyphMetrics { GlyphName = "dagger", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("daggerdbl", new GlyphMetrics { GlyphName = "daggerdbl", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("periodcentered", new GlyphMetrics { GlyphName = "periodcentered", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("paragraph", new GlyphMetrics { GlyphName = "paragraph", Width = 556 });
            // The bullet is 350, a width no other glyph in this table shares, so measurements of
            // bulleted text cannot borrow the period or periodcentered value of 278.
            afmInfoHelveticaBO._glyphMetrics.Add("bullet", new GlyphMetrics { GlyphName = "bullet", Width = 350 });
            afmInfoHelveticaBO._glyphMetrics.Add("quotesinglbase", new GlyphMetrics { GlyphName = "quotesinglbase", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("quotedblbase", new GlyphMetrics { GlyphName = "quotedblbase", Width = 500 });
            afmInfoHelveticaBO._glyphMetrics.Add("quotedblright", new GlyphMetrics { GlyphName = "quotedblright", Width = 500 });
            afmInfoHelveticaBO._glyphMetrics.Add("guillemotright", new GlyphMetrics { GlyphName = "guillemotright", Width = 556 });
            // Ellipsis is one of exactly six glyphs at 1000 units, together with perthousand,
            // emdash, AE, OE and trademark. At 1000 a glyph advances by exactly the font size, so
            // an ellipsis at 12-point size moves 12 points; no width in this table exceeds 1000.
            afmInfoHelveticaBO._glyphMetrics.Add("ellipsis", new GlyphMetrics { GlyphName = "ellipsis", Width = 1000 });
            afmInfoHelveticaBO._glyphMetrics.Add("perthousand", new GlyphMetrics { GlyphName = "perthousand", Width = 1000 });
            afmInfoHelveticaBO._glyphMetrics.Add("questiondown", new GlyphMetrics { GlyphName = "questiondown", Width = 611 });
            // The thirteen spacing accent glyphs from grave through caron all take 333, so a
            // standalone accent measures the same whichever accent it is.
            afmInfoHelveticaBO._glyphMetrics.Add("grave", new GlyphMetrics { GlyphName = "grave", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("acute", new GlyphMetrics { GlyphName = "acute", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("circumflex", new GlyphMetrics { GlyphName = "circumflex", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("tilde", new GlyphMetrics { GlyphName = "tilde", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("macron", new GlyphMetrics { GlyphName = "macron", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("breve", new GlyphMetrics { GlyphName = "breve", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("dotaccent", new GlyphMetrics { GlyphName = "dotaccent", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("dieresis", new GlyphMetrics { GlyphName = "dieresis", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("ring", new GlyphMetrics { GlyphName = "ring", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("cedilla", new GlyphMetrics { GlyphName = "cedilla", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("hungarumlaut", new GlyphMetrics { GlyphName = "hungarumlaut", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("ogonek", new GlyphMetrics { GlyphName = "ogonek", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("caron", new GlyphMetrics { GlyphName = "caron", Width = 333 });
            // The em dash takes the full 1000, while the en dash above takes 556; at 10-point size
            // that is 10 points against 5.56 points.
            afmInfoHelveticaBO._glyphMetrics.Add("emdash", new GlyphMetrics { GlyphName = "emdash", Width = 1000 });
            // The AE and OE ligatures are full width at 1000, while their lowercase forms ae and
            // oe below take 889 and 944, so the case pairs do not share a width.
            afmInfoHelveticaBO._glyphMetrics.Add("AE", new GlyphMetrics { GlyphName = "AE", Width = 1000 });
            // The two ordinal indicators differ slightly, 370 for ordfeminine and 365 for
            // ordmasculine, so they cannot share one stored value.
            afmInfoHelveticaBO._glyphMetrics.Add("ordfeminine", new GlyphMetrics { GlyphName = "ordfeminine", Width = 370 });
            afmInfoHelveticaBO._glyphMetrics.Add("Lslash", new GlyphMetrics { GlyphName = "Lslash", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("Oslash", new GlyphMetrics { GlyphName = "Oslash", Width = 778 });
            afmInfoHelveticaBO._glyphMetrics.Add("OE", new GlyphMetrics { GlyphName = "OE", Width = 1000 });
            afmInfoHelveticaBO._glyphMetrics.Add("ordmasculine", new GlyphMetrics { GlyphName = "ordmasculine", Width = 365 });
            afmInfoHelveticaBO._glyphMetrics.Add("ae", new GlyphMetrics { GlyphName = "ae", Width = 889 });
            // Dotless i keeps the 278 of the normal i, and the slashed l forms differ by case:
            // lslash at 278 matches l, while Lslash at 611 matches capital L.
            afmInfoHelveticaBO._glyphMetrics.Add("dotlessi", new GlyphMetrics { GlyphName = "dotlessi", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("lslash", new GlyphMetrics { GlyphName = "lslash", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("oslash", new GlyphMetrics { GlyphName = "oslash", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("oe", new GlyphMetrics { GlyphName = "oe", Width = 944 });
            afmInfoHelveticaBO._glyphMetrics.Add("germandbls", new GlyphMetrics { GlyphName = "germandbls", Width = 611 });
            // Accented letters mostly copy the width of their base letter: Idieresis 278 like I,
            // eacute 556 like e, uhungarumlaut 611 like u, Ydieresis 667 like Y. A name not added
            // anywhere in this method gets no entry from it, so an accented glyph is measurable
            // only if it appears in this list.
            afmInfoHelveticaBO._glyphMetrics.Add("Idieresis", new GlyphMetrics { GlyphName = "Idieresis", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("eacute", new GlyphMetrics { GlyphName = "eacute", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("abreve", new GlyphMetrics { GlyphName = "abreve", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("uhungarumlaut", new GlyphMetrics { GlyphName = "uhungarumlaut", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("ecaron", new GlyphMetrics { GlyphName = "ecaron", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("Ydieresis", new GlyphMetrics { GlyphName = "Ydieresis", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("divide", new GlyphMetrics { GlyphName = "divide", Width = 584 });
            afmInfoHelveticaBO._glyphMetrics.Add("Yacute", new GlyphMetrics { GlyphName = "Yacute", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("Acircumflex", new GlyphMetrics { GlyphName = "Acircumflex", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("aacute", new GlyphMetrics { GlyphName = "aacute", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("Ucircumflex", new GlyphMetrics { GlyphName = "Ucircumflex", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("yacute", new GlyphMetrics { GlyphName = "yacute", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("scommaaccent", new GlyphMetrics { GlyphName = "scommaaccent", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("ecircumflex", new GlyphMetrics { GlyphName = "ecircumflex", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("Uring", new GlyphMetrics { GlyphName = "Uring", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("Udieresis", new GlyphMetrics { GlyphName = "Udieresis", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("aogonek", new GlyphMetrics { GlyphName = "aogonek", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("Uacute", new GlyphMetrics { GlyphName = "Uacute", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("uogonek", new GlyphMetrics { GlyphName = "uogonek", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("Edieresis", new GlyphMetrics { GlyphName = "Edieresis", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("Dcroat", new GlyphMetrics { GlyphName = "Dcroat", Width = 722 });
            // The detached commaaccent glyph is 250, a width not used by any letter, while the
            // letters carrying that accent below keep their base widths.
            afmInfoHelveticaBO._glyphMetrics.Add("commaaccent", new GlyphMetrics { GlyphName = "commaaccent", Width = 250 });
            afmInfoHelveticaBO._glyphMetrics.Add("copyright", new GlyphMetrics { GlyphName = "copyright", Width = 737 });
            afmInfoHelveticaBO._glyphMetrics.Add("Emacron", new GlyphMetrics { GlyphName = "Emacron", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("ccaron", new GlyphMetrics { GlyphName = "ccaron", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("aring", new GlyphMetrics { GlyphName = "aring", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("Ncommaaccent", new GlyphMetrics { GlyphName = "Ncommaaccent", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("lacute", new GlyphMetrics { GlyphName = "lacute", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("agrave", new GlyphMetrics { GlyphName = "agrave", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("Tcommaaccent", new GlyphMetrics { GlyphName = "Tcommaaccent", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("Cacute", new GlyphMetrics { GlyphName = "Cacute", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("atilde", new GlyphMetrics { GlyphName = "atilde", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("Edotaccent", new GlyphMetrics { GlyphName = "Edotaccent", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("scaron", new GlyphMetrics { GlyphName = "scaron", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("scedilla", new GlyphMetrics { GlyphName = "scedilla", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("iacute", new GlyphMetrics { GlyphName = "iacute", Width = 278 });
            // The lozenge and partialdiff further down both take 494, and Delta further down takes
            // 612, so the mathematical symbols use widths that differ from the nearby letter
            // groups.
            afmInfoHelveticaBO._glyphMetrics.Add("lozenge", new GlyphMetrics { GlyphName = "lozenge", Width = 494 });
            afmInfoHelveticaBO._glyphMetrics.Add("Rcaron", new GlyphMetrics { GlyphName = "Rcaron", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("Gcommaaccent", new GlyphMetrics { GlyphName = "Gcommaaccent", Width = 778 });
            afmInfoHelveticaBO._glyphMetrics.Add("ucircumflex", new GlyphMetrics { GlyphName = "ucircumflex", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("acircumflex", new GlyphMetrics { GlyphName = "acircumflex", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("Amacron", new GlyphMetrics { GlyphName = "Amacron", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("rcaron", new GlyphMetrics { GlyphName = "rcaron", Width = 389 });
            afmInfoHelveticaBO._glyphMetrics.Add("ccedilla", new GlyphMetrics { GlyphName = "ccedilla", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("Zdotaccent", new GlyphMetrics { GlyphName = "Zdotaccent", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("Thorn", new GlyphMetrics { GlyphName = "Thorn", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("Omacron", new GlyphMetrics { GlyphName = "Omacron", Width = 778 });
            afmInfoHelveticaBO._glyphMetrics.Add("Racute", new GlyphMetrics { GlyphName = "Racute", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("Sacute", new GlyphMetrics { GlyphName = "Sacute", Width = 667 });
            // Lowercase dcaron is 743, wider than plain d at 611, unlike most accented letters;
            // capital Dcaron further down stays at 722 like D. Code that approximates an accented
            // glyph by its base letter would undercount this one by 132 units.
            afmInfoHelveticaBO._glyphMetrics.Add("dcaron", new GlyphMetrics { GlyphName = "dcaron", Width = 743 });
            afmInfoHelveticaBO._glyphMetrics.Add("Umacron", new GlyphMetrics { GlyphName = "Umacron", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("uring", new GlyphMetrics { GlyphName = "uring", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("threesuperior", new GlyphMetrics { GlyphName = "threesuperior", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("Ograve", new GlyphMetrics { GlyphName = "Ograve", Width = 778 });
            afmInfoHelveticaBO._glyphMetrics.Add("Agrave", new GlyphMetrics { GlyphName = "Agrave", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("Abreve", new GlyphMetrics { GlyphName = "Abreve", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("multiply", new GlyphMetrics { GlyphName = "multiply", Width = 584 });
            afmInfoHelveticaBO._glyphMetrics.Add("uacute", new GlyphMetrics { GlyphName = "uacute", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("Tcaron", new GlyphMetrics { GlyphName = "Tcaron", Width = 611 });
            // The comparison and root symbols greaterequal, lessequal, notequal and radical each
            // take 549, narrower than the 584 used by plus, minus and equal.
            afmInfoHelveticaBO._glyphMetrics.Add("partialdiff", new GlyphMetrics { GlyphName = "partialdiff", Width = 494 });
            afmInfoHelveticaBO._glyphMetrics.Add("ydieresis", new GlyphMetrics { GlyphName = "ydieresis", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("Nacute", new GlyphMetrics { GlyphName = "Nacute", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("icircumflex", new GlyphMetrics { GlyphName = "icircumflex", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("Ecircumflex", new GlyphMetrics { GlyphName = "Ecircumflex", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("adieresis", new GlyphMetrics { GlyphName = "adieresis", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("edieresis", new GlyphMetrics { GlyphName = "edieresis", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("cacute", new GlyphMetrics { GlyphName = "cacute", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("nacute", new GlyphMetrics { GlyphName = "nacute", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("umacron", new GlyphMetrics { GlyphName = "umacron", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("Ncaron", new GlyphMetrics { GlyphName = "Ncaron", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("Iacute", new GlyphMetrics { GlyphName = "Iacute", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("plusminus", new GlyphMetrics { GlyphName = "plusminus", Width = 584 });
            afmInfoHelveticaBO._glyphMetrics.Add("brokenbar", new GlyphMetrics { GlyphName = "brokenbar", Width = 280 });
            afmInfoHelveticaBO._glyphMetrics.Add("registered", new GlyphMetrics { GlyphName = "registered", Width = 737 });
            afmInfoHelveticaBO._glyphMetrics.Add("Gbreve", new GlyphMetrics { GlyphName = "Gbreve", Width = 778 });
            afmInfoHelveticaBO._glyphMetrics.Add("Idotaccent", new GlyphMetrics { GlyphName = "Idotaccent", Width = 278 });
            // Summation is 600, a width unique to it in this table.
            afmInfoHelveticaBO._glyphMetrics.Add("summation", new GlyphMetrics { GlyphName = "summation", Width = 600 });
            afmInfoHelveticaBO._glyphMetrics.Add("Egrave", new GlyphMetrics { GlyphName = "Egrave", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("racute", new GlyphMetrics { GlyphName = "racute", Width = 389 });
            afmInfoHelveticaBO._glyphMetrics.Add("omacron", new GlyphMetrics { GlyphName = "omacron", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("Zacute", new GlyphMetrics { GlyphName = "Zacute", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("Zcaron", new GlyphMetrics { GlyphName = "Zcaron", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("greaterequal", new GlyphMetrics { GlyphName = "greaterequal", Width = 549 });
            afmInfoHelveticaBO._glyphMetrics.Add("Eth", new GlyphMetrics { GlyphName = "Eth", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("Ccedilla", new GlyphMetrics { GlyphName = "Ccedilla", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("lcommaaccent", new GlyphMetrics { GlyphName = "lcommaaccent", Width = 278 });
            // Lowercase tcaron is 389, wider than plain t at 333, while tcommaaccent below keeps
            // 333 and capital Tcaron keeps the 611 of T; the caron form is the exception.
            afmInfoHelveticaBO._glyphMetrics.Add("tcaron", new GlyphMetrics { GlyphName = "tcaron", Width = 389 });
            afmInfoHelveticaBO._glyphMetrics.Add("eogonek", new GlyphMetrics { GlyphName = "eogonek", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("Uogonek", new GlyphMetrics { GlyphName = "Uogonek", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("Aacute", new GlyphMetrics { GlyphName = "Aacute", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("Adieresis", new GlyphMetrics { GlyphName = "Adieresis", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("egrave", new GlyphMetrics { GlyphName = "egrave", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("zacute", new GlyphMetrics { GlyphName = "zacute", Width = 500 });
            afmInfoHelveticaBO._glyphMetrics.Add("iogonek", new GlyphMetrics { GlyphName = "iogonek", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("Oacute", new GlyphMetrics { GlyphName = "Oacute", Width = 778 });
            afmInfoHelveticaBO._glyphMetrics.Add("oacute", new GlyphMetrics { GlyphName = "oacute", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("amacron", new GlyphMetrics { GlyphName = "amacron", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("sacute", new GlyphMetrics { GlyphName = "sacute", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("idieresis", new GlyphMetrics { GlyphName = "idieresis", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("Ocircumflex", new GlyphMetrics { GlyphName = "Ocircumflex", Width = 778 });
            afmInfoHelveticaBO._glyphMetrics.Add("Ugrave", new GlyphMetrics { GlyphName = "Ugrave", Width = 722 });
            // Delta is 612, one unit more than the 611 of letters such as F, L and T, so the two
            // must not be merged into one shared value.
            afmInfoHelveticaBO._glyphMetrics.Add("Delta", new GlyphMetrics { GlyphName = "Delta", Width = 612 });
            afmInfoHelveticaBO._glyphMetrics.Add("thorn", new GlyphMetrics { GlyphName = "thorn", Width = 611 });
            // The superior figures onesuperior, twosuperior and threesuperior all take 333, and
            // the three vulgar fractions onequarter, onehalf and threequarters all take 834.
            afmInfoHelveticaBO._glyphMetrics.Add("twosuperior", new GlyphMetrics { GlyphName = "twosuperior", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("Odieresis", new GlyphMetrics { GlyphName = "Odieresis", Width = 778 });
            afmInfoHelveticaBO._glyphMetrics.Add("mu", new GlyphMetrics { GlyphName = "mu", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("igrave", new GlyphMetrics { GlyphName = "igrave", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("ohungarumlaut", new GlyphMetrics { GlyphName = "ohungarumlaut", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("Eogonek", new GlyphMetrics { GlyphName = "Eogonek", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("dcroat", new GlyphMetrics { GlyphName = "dcroat", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("threequarters", new GlyphMetrics { GlyphName = "threequarters", Width = 834 });
            afmInfoHelveticaBO._glyphMetrics.Add("Scedilla", new GlyphMetrics { GlyphName = "Scedilla", Width = 667 });
            // Lowercase lcaron is 400, far wider than plain l at 278, while Lcaron keeps the 611
            // of L; degree below also takes 400.
            afmInfoHelveticaBO._glyphMetrics.Add("lcaron", new GlyphMetrics { GlyphName = "lcaron", Width = 400 });
            afmInfoHelveticaBO._glyphMetrics.Add("Kcommaaccent", new GlyphMetrics { GlyphName = "Kcommaaccent", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("Lacute", new GlyphMetrics { GlyphName = "Lacute", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("trademark", new GlyphMetrics { GlyphName = "trademark", Width = 1000 });
            afmInfoHelveticaBO._glyphMetrics.Add("edotaccent", new GlyphMetrics { GlyphName = "edotaccent", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("Igrave", new GlyphMetrics { GlyphName = "Igrave", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("Imacron", new GlyphMetrics { GlyphName = "Imacron", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("Lcaron", new GlyphMetrics { GlyphName = "Lcaron", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("onehalf", new GlyphMetrics { GlyphName = "onehalf", Width = 834 });
            afmInfoHelveticaBO._glyphMetrics.Add("lessequal", new GlyphMetrics { GlyphName = "lessequal", Width = 549 });
            afmInfoHelveticaBO._glyphMetrics.Add("ocircumflex", new GlyphMetrics { GlyphName = "ocircumflex", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("ntilde", new GlyphMetrics { GlyphName = "ntilde", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("Uhungarumlaut", new GlyphMetrics { GlyphName = "Uhungarumlaut", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("Eacute", new GlyphMetrics { GlyphName = "Eacute", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("emacron", new GlyphMetrics { GlyphName = "emacron", Width = 556 });
            afmInfoHelveticaBO._glyphMetrics.Add("gbreve", new GlyphMetrics { GlyphName = "gbreve", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("onequarter", new GlyphMetrics { GlyphName = "onequarter", Width = 834 });
            afmInfoHelveticaBO._glyphMetrics.Add("Scaron", new GlyphMetrics { GlyphName = "Scaron", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("Scommaaccent", new GlyphMetrics { GlyphName = "Scommaaccent", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("Ohungarumlaut", new GlyphMetrics { GlyphName = "Ohungarumlaut", Width = 778 });
            // The degree sign shares 400 with lcaron and no other glyph, so at 10-point size it
            // advances 4 points.
            afmInfoHelveticaBO._glyphMetrics.Add("degree", new GlyphMetrics { GlyphName = "degree", Width = 400 });
            afmInfoHelveticaBO._glyphMetrics.Add("ograve", new GlyphMetrics { GlyphName = "ograve", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("Ccaron", new GlyphMetrics { GlyphName = "Ccaron", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("ugrave", new GlyphMetrics { GlyphName = "ugrave", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("radical", new GlyphMetrics { GlyphName = "radical", Width = 549 });
            afmInfoHelveticaBO._glyphMetrics.Add("Dcaron", new GlyphMetrics { GlyphName = "Dcaron", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("rcommaaccent", new GlyphMetrics { GlyphName = "rcommaaccent", Width = 389 });
            afmInfoHelveticaBO._glyphMetrics.Add("Ntilde", new GlyphMetrics { GlyphName = "Ntilde", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("otilde", new GlyphMetrics { GlyphName = "otilde", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("Rcommaaccent", new GlyphMetrics { GlyphName = "Rcommaaccent", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("Lcommaaccent", new GlyphMetrics { GlyphName = "Lcommaaccent", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("Atilde", new GlyphMetrics { GlyphName = "Atilde", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("Aogonek", new GlyphMetrics { GlyphName = "Aogonek", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("Aring", new GlyphMetrics { GlyphName = "Aring", Width = 722 });
            afmInfoHelveticaBO._glyphMetrics.Add("Otilde", new GlyphMetrics { GlyphName = "Otilde", Width = 778 });
            afmInfoHelveticaBO._glyphMetrics.Add("zdotaccent", new GlyphMetrics { GlyphName = "zdotaccent", Width = 500 });
            afmInfoHelveticaBO._glyphMetrics.Add("Ecaron", new GlyphMetrics { GlyphName = "Ecaron", Width = 667 });
            afmInfoHelveticaBO._glyphMetrics.Add("Iogonek", new GlyphMetrics { GlyphName = "Iogonek", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("kcommaaccent", new GlyphMetrics { GlyphName = "kcommaaccent", Width = 556 });
            // Minus takes 584 like plus, not the 333 of the hyphen, so a minus sign and a hyphen
            // measure differently even though they can look alike.
            afmInfoHelveticaBO._glyphMetrics.Add("minus", new GlyphMetrics { GlyphName = "minus", Width = 584 });
            afmInfoHelveticaBO._glyphMetrics.Add("Icircumflex", new GlyphMetrics { GlyphName = "Icircumflex", Width = 278 });
            afmInfoHelveticaBO._glyphMetrics.Add("ncaron", new GlyphMetrics { GlyphName = "ncaron", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("tcommaaccent", new GlyphMetrics { GlyphName = "tcommaaccent", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("logicalnot", new GlyphMetrics { GlyphName = "logicalnot", Width = 584 });
            afmInfoHelveticaBO._glyphMetrics.Add("odieresis", new GlyphMetrics { GlyphName = "odieresis", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("udieresis", new GlyphMetrics { GlyphName = "udieresis", Width = 611 });
            // Not-equal takes 549 like greaterequal and lessequal, not the 584 of equal itself.
            afmInfoHelveticaBO._glyphMetrics.Add("notequal", new GlyphMetrics { GlyphName = "notequal", Width = 549 });
            afmInfoHelveticaBO._glyphMetrics.Add("gcommaaccent", new GlyphMetrics { GlyphName = "gcommaaccent", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("eth", new GlyphMetrics { GlyphName = "eth", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("zcaron", new GlyphMetrics { GlyphName = "zcaron", Width = 500 });
            afmInfoHelveticaBO._glyphMetrics.Add("ncommaaccent", new GlyphMetrics { GlyphName = "ncommaaccent", Width = 611 });
            afmInfoHelveticaBO._glyphMetrics.Add("onesuperior", new GlyphMetrics { GlyphName = "onesuperior", Width = 333 });
            afmInfoHelveticaBO._glyphMetrics.Add("imacron", new GlyphMetrics { GlyphName = "imacron", Width = 278 });
            // The euro sign takes 556, the same as the other currency glyphs dollar, cent,
            // sterling, yen and currency in this table. It is the last Add, so once this line runs
            // the table is complete.
            afmInfoHelveticaBO._glyphMetrics.Add("Euro", new GlyphMetrics { GlyphName = "Euro", Width = 556 });
            // The populated instance is handed back directly with no further checks or copying, so
            // the caller receives the same object whose fields were filled above.
            return afmInfoHelveticaBO;
        }
    }
}
