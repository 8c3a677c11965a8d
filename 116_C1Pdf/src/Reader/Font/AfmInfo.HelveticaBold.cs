/*
 * Provides a fixed table of advance widths for the Helvetica-Bold font, built entirely from
 * literals with nothing read at run time. The one static factory here creates an AfmInfo, stores
 * the font name in its _fontName field, and then adds one GlyphMetrics per glyph to its
 * _glyphMetrics collection, keyed by the glyph's name. Each entry holds only a name and an integer
 * width, and the method sets no other member of the instance. Every call builds and returns a new
 * instance, and this file keeps no reference to it afterwards.
 */
namespace C1.Pdf.Reader.Font
{
    internal partial class AfmInfo
    {
        #region ** static methods
        /// <summary>
        /// Takes no arguments, so there is no null, empty or out-of-range input to handle; the
        /// result depends only on the literals below. Nothing here caches the result: each call
        /// creates a new AfmInfo and a new GlyphMetrics object for every glyph. A caller that needs
        /// the table repeatedly should keep the returned instance rather than call this again. When
        /// adding a glyph, first check that its name is not already listed. Several names differ
        /// from others only in case, such as "Scaron" and "scaron", and those are separate entries
        /// with their own widths.
        /// </summary>
        private static AfmInfo CreateHelveticaBold()
        {
            // The first Add below runs right after construction with no setup step of its own.
            // This method therefore depends on the constructor leaving _glyphMetrics as a non-null
            // collection that it can add to. If that collection were not created, the very first
            // glyph would fail and no instance would be returned.
            AfmInfo afmInfo = new AfmInfo();
            // The exact hyphenated string is what gets stored, and nothing here trims or
            // normalizes it. Nothing else in this method reads the name back, so setting it before
            // the glyphs has no effect on them. It is the only identifying value written on the
            // instance apart from the glyph table.
            afmInfo._fontName = "Helvetica-Bold";
            // Every entry follows one pattern: the collection key and GlyphName hold the same
            // string, and Width is a whole number in the font's metric units. When editing, keep
            // both strings identical. A typo in only one of them leaves a lookup that succeeds
            // under one name but returns an object reporting another. For example, looking up
            // "space" yields GlyphName "space" with Width 278. That matches comma, period and
            // slash, so "a b" and "a.b" measure the same: 556 + 278 + 556 = 1390.
            afmInfo._glyphMetrics.Add("space", new GlyphMetrics
            {
                GlyphName = "space",
                Width = 278
            });
            // The entries from "space" through "asciitilde" follow printable ASCII order, codes 32
            // to 126, with one glyph for each code. That gives 95 entries, which makes it easy to
            // confirm that the basic range is fully covered. Every glyph after "asciitilde" lies
            // outside that range, and those later entries follow neither alphabetical nor width
            // order.
            afmInfo._glyphMetrics.Add("exclam", new GlyphMetrics
            {
                GlyphName = "exclam",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("quotedbl", new GlyphMetrics
            {
                GlyphName = "quotedbl",
                Width = 474
            });
            afmInfo._glyphMetrics.Add("numbersign", new GlyphMetrics
            {
                GlyphName = "numbersign",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("dollar", new GlyphMetrics
            {
                GlyphName = "dollar",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("percent", new GlyphMetrics
            {
                GlyphName = "percent",
                Width = 889
            });
            afmInfo._glyphMetrics.Add("ampersand", new GlyphMetrics
            {
                GlyphName = "ampersand",
                Width = 722
            });
            // The glyph in the ASCII apostrophe slot is named "quoteright" and has a width of 278.
            // The straight "quotesingle" further down is 238. A mapping that sends the ASCII
            // apostrophe to one name or the other changes the measured width by 40 units per
            // apostrophe. For example, "it's" measures 278 + 333 + 278 + 556 = 1445 with
            // quoteright, but 1405 with quotesingle.
            afmInfo._glyphMetrics.Add("quoteright", new GlyphMetrics
            {
                GlyphName = "quoteright",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("parenleft", new GlyphMetrics
            {
                GlyphName = "parenleft",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("parenright", new GlyphMetrics
            {
                GlyphName = "parenright",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("asterisk", new GlyphMetrics
            {
                GlyphName = "asterisk",
                Width = 389
            });
            afmInfo._glyphMetrics.Add("plus", new GlyphMetrics
            {
                GlyphName = "plus",
                Width = 584
            });
            // Comma and period have the same width, so a decimal written with either separator
            // measures the same. For example, "1,5" and "1.5" both come to 556 + 278 + 556 = 1390.
            // That equality holds only for these two marks; colon and semicolon are 333.
            afmInfo._glyphMetrics.Add("comma", new GlyphMetrics
            {
                GlyphName = "comma",
                Width = 278
            });
            // The hyphen is 333, narrower than endash (556), minus (584) and emdash (1000).
            // Swapping one dash glyph for another changes line width. For example, "a-b" measures
            // 556 + 333 + 611 = 1500 with hyphen, 1723 with endash, 1751 with minus, and 2167 with
            // emdash.
            afmInfo._glyphMetrics.Add("hyphen", new GlyphMetrics
            {
                GlyphName = "hyphen",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("period", new GlyphMetrics
            {
                GlyphName = "period",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("slash", new GlyphMetrics
            {
                GlyphName = "slash",
                Width = 278
            });
            // The digits zero through nine all share the width 556. Any run of digits therefore
            // measures 556 times its length, whichever digits it holds: "1234" and "9999" both
            // come to 2224. As a result, numbers with the same digit count line up in columns. The
            // same 556 is also used by dollar, cent, sterling, yen, florin and Euro.
            afmInfo._glyphMetrics.Add("zero", new GlyphMetrics
            {
                GlyphName = "zero",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("one", new GlyphMetrics
            {
                GlyphName = "one",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("two", new GlyphMetrics
            {
                GlyphName = "two",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("three", new GlyphMetrics
            {
                GlyphName = "three",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("four", new GlyphMetrics
            {
                GlyphName = "four",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("five", new GlyphMetrics
            {
                GlyphName = "five",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("six", new GlyphMetrics
            {
                GlyphName = "six",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("seven", new GlyphMetrics
            {
                GlyphName = "seven",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("eight", new GlyphMetrics
            {
                GlyphName = "eight",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("nine", new GlyphMetrics
            {
                GlyphName = "nine",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("colon", new GlyphMetrics
            {
                GlyphName = "colon",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("semicolon", new GlyphMetrics
            {
                GlyphName = "semicolon",
                Width = 333
            });
            // The arithmetic signs less, equal and greater sit on a shared width of 584. So do
            // plus, minus, multiply, divide, plusminus, logicalnot, asciicircum and asciitilde.
            // The relational glyphs lessequal, greaterequal and notequal, along with radical, use
            // 549 instead. A formula that switches between "<" and "≤" therefore shifts by 35
            // units per sign.
            afmInfo._glyphMetrics.Add("less", new GlyphMetrics
            {
                GlyphName = "less",
                Width = 584
            });
            afmInfo._glyphMetrics.Add("equal", new GlyphMetrics
            {
                GlyphName = "equal",
                Width = 584
            });
            afmInfo._glyphMetrics.Add("greater", new GlyphMetrics
            {
                GlyphName = "greater",
                Width = 584
            });
            afmInfo._glyphMetrics.Add("question", new GlyphMetrics
            {
                GlyphName = "question",
                Width = 611
            });
            // The "at" glyph, at 975, is the widest entry in the ASCII run. No width anywhere in
            // this table goes above 1000. That maximum is shared by ellipsis, perthousand, emdash,
            // AE, OE and trademark. The smallest width in the table is fraction at 167.
            afmInfo._glyphMetrics.Add("at", new GlyphMetrics
            {
                GlyphName = "at",
                Width = 975
            });
            afmInfo._glyphMetrics.Add("A", new GlyphMetrics
            {
                GlyphName = "A",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("B", new GlyphMetrics
            {
                GlyphName = "B",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("C", new GlyphMetrics
            {
                GlyphName = "C",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("D", new GlyphMetrics
            {
                GlyphName = "D",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("E", new GlyphMetrics
            {
                GlyphName = "E",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("F", new GlyphMetrics
            {
                GlyphName = "F",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("G", new GlyphMetrics
            {
                GlyphName = "G",
                Width = 778
            });
            afmInfo._glyphMetrics.Add("H", new GlyphMetrics
            {
                GlyphName = "H",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("I", new GlyphMetrics
            {
                GlyphName = "I",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("J", new GlyphMetrics
            {
                GlyphName = "J",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("K", new GlyphMetrics
            {
                GlyphName = "K",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("L", new GlyphMetrics
            {
                GlyphName = "L",
                Width = 611
            });
            // M at 833 and W at 944 are the widest plain capitals. W matches the oe ligature at
            // 944, and "WW" measures 1888. By contrast, lowercase w is 778, so case changes alter
            // width sharply: "W" to "w" drops 166 units.
            afmInfo._glyphMetrics.Add("M", new GlyphMetrics
            {
                GlyphName = "M",
                Width = 833
            });
            afmInfo._glyphMetrics.Add("N", new GlyphMetrics
            {
                GlyphName = "N",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("O", new GlyphMetrics
            {
                GlyphName = "O",
                Width = 778
            });
            afmInfo._glyphMetrics.Add("P", new GlyphMetrics
            {
                GlyphName = "P",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("Q", new GlyphMetrics
            {
                GlyphName = "Q",
                Width = 778
            });
            afmInfo._glyphMetrics.Add("R", new GlyphMetrics
            {
                GlyphName = "R",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("S", new GlyphMetrics
            {
                GlyphName = "S",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("T", new GlyphMetrics
            {
                GlyphName = "T",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("U", new GlyphMetrics
            {
                GlyphName = "U",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("V", new GlyphMetrics
            {
                GlyphName = "V",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("W", new GlyphMetrics
            {
                GlyphName = "W",
                Width = 944
            });
            afmInfo._glyphMetrics.Add("X", new GlyphMetrics
            {
                GlyphName = "X",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("Y", new GlyphMetrics
            {
                GlyphName = "Y",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("Z", new GlyphMetrics
            {
                GlyphName = "Z",
                Width = 611
            });
            // Paired delimiters share a width between their left and right forms. Parentheses and
            // brackets are 333, braces are 389, the single guillemets are 333, and the double
            // guillemets are 556. A bracketed string therefore gains a symmetric margin: "(x)"
            // measures 333 + 556 + 333 = 1222. Backslash, at 278, matches slash.
            afmInfo._glyphMetrics.Add("bracketleft", new GlyphMetrics
            {
                GlyphName = "bracketleft",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("backslash", new GlyphMetrics
            {
                GlyphName = "backslash",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("bracketright", new GlyphMetrics
            {
                GlyphName = "bracketright",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("asciicircum", new GlyphMetrics
            {
                GlyphName = "asciicircum",
                Width = 584
            });
            afmInfo._glyphMetrics.Add("underscore", new GlyphMetrics
            {
                GlyphName = "underscore",
                Width = 556
            });
            // The glyph in the ASCII grave-accent slot is named "quoteleft" and has a width of
            // 278. The spacing "grave" accent added further down is 333. Text that uses the ASCII
            // code for this character gets a different width depending on which glyph name it is
            // mapped to.
            afmInfo._glyphMetrics.Add("quoteleft", new GlyphMetrics
            {
                GlyphName = "quoteleft",
                Width = 278
            });
            // Lowercase letters mostly use 556 or 611. As a worked example, "Hello" measures 722 +
            // 556 + 278 + 278 + 611 = 2445 units. A caller that scales widths by size/1000 would
            // get 24.45 at size 10 from that total.
            afmInfo._glyphMetrics.Add("a", new GlyphMetrics
            {
                GlyphName = "a",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("b", new GlyphMetrics
            {
                GlyphName = "b",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("c", new GlyphMetrics
            {
                GlyphName = "c",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("d", new GlyphMetrics
            {
                GlyphName = "d",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("e", new GlyphMetrics
            {
                GlyphName = "e",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("f", new GlyphMetrics
            {
                GlyphName = "f",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("g", new GlyphMetrics
            {
                GlyphName = "g",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("h", new GlyphMetrics
            {
                GlyphName = "h",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("i", new GlyphMetrics
            {
                GlyphName = "i",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("j", new GlyphMetrics
            {
                GlyphName = "j",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("k", new GlyphMetrics
            {
                GlyphName = "k",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("l", new GlyphMetrics
            {
                GlyphName = "l",
                Width = 278
            });
            // At 889, m is the widest of a through z, followed by w at 778. Narrow letters go as
            // low as 278 for i, j and l. Strings of equal length can therefore differ a lot in
            // width: "mm" measures 1778, while "ii" measures 556.
            afmInfo._glyphMetrics.Add("m", new GlyphMetrics
            {
                GlyphName = "m",
                Width = 889
            });
            afmInfo._glyphMetrics.Add("n", new GlyphMetrics
            {
                GlyphName = "n",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("o", new GlyphMetrics
            {
                GlyphName = "o",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("p", new GlyphMetrics
            {
                GlyphName = "p",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("q", new GlyphMetrics
            {
                GlyphName = "q",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("r", new GlyphMetrics
            {
                GlyphName = "r",
                Width = 389
            });
            afmInfo._glyphMetrics.Add("s", new GlyphMetrics
            {
                GlyphName = "s",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("t", new GlyphMetrics
            {
                GlyphName = "t",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("u", new GlyphMetrics
            {
                GlyphName = "u",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("v", new GlyphMetrics
            {
                GlyphName = "v",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("w", new GlyphMetrics
            {
                GlyphName = "w",
                Width = 778
            });
            afmInfo._glyphMetrics.Add("x", new GlyphMetrics
            {
                GlyphName = "x",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("y", new GlyphMetrics
            {
                GlyphName = "y",
                Width = 556
            });
            // z, at 500, is the only letter from a to z with that width. Its accented forms
            // zacute, zcaron and zdotaccent keep 500. A check that assumes every lowercase letter
            // is 278, 333, 389, 556, 611, 778 or 889 would miss this one.
            afmInfo._glyphMetrics.Add("z", new GlyphMetrics
            {
                GlyphName = "z",
                Width = 500
            });
            afmInfo._glyphMetrics.Add("braceleft", new GlyphMetrics
            {
                GlyphName = "braceleft",
                Width = 389
            });
            // The bar and brokenbar glyphs are 280, two units wider than the 278 used by several
            // narrow glyphs. Rounding either value to match the other changes measured totals.
            afmInfo._glyphMetrics.Add("bar", new GlyphMetrics
            {
                GlyphName = "bar",
                Width = 280
            });
            afmInfo._glyphMetrics.Add("braceright", new GlyphMetrics
            {
                GlyphName = "braceright",
                Width = 389
            });
            afmInfo._glyphMetrics.Add("asciitilde", new GlyphMetrics
            {
                GlyphName = "asciitilde",
                Width = 584
            });
            // All entries from here on are outside printable ASCII. They are listed in an order
            // that is neither alphabetical nor by width, so find an entry by searching for its
            // exact name rather than by its position.
            afmInfo._glyphMetrics.Add("exclamdown", new GlyphMetrics
            {
                GlyphName = "exclamdown",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("cent", new GlyphMetrics
            {
                GlyphName = "cent",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("sterling", new GlyphMetrics
            {
                GlyphName = "sterling",
                Width = 556
            });
            // At 167, fraction is the narrowest glyph in the table, well below slash at 278.
            // Composed fractions therefore measure differently depending on the separator. "1⁄2"
            // built from one, fraction and two comes to 556 + 167 + 556 = 1279. Using slash as the
            // separator gives 1390, and the single glyph onehalf is 834.
            afmInfo._glyphMetrics.Add("fraction", new GlyphMetrics
            {
                GlyphName = "fraction",
                Width = 167
            });
            afmInfo._glyphMetrics.Add("yen", new GlyphMetrics
            {
                GlyphName = "yen",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("florin", new GlyphMetrics
            {
                GlyphName = "florin",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("section", new GlyphMetrics
            {
                GlyphName = "section",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("currency", new GlyphMetrics
            {
                GlyphName = "currency",
                Width = 556
            });
            // The straight single quote is 238, narrower than the curly quoteleft, quoteright and
            // quotesinglbase, which are all 278. Replacing straight quotes with curly ones widens
            // the text by 40 units per mark.
            afmInfo._glyphMetrics.Add("quotesingle", new GlyphMetrics
            {
                GlyphName = "quotesingle",
                Width = 238
            });
            // The double quotes quotedblleft, quotedblright and quotedblbase all have a width of
            // 500. A quoted word therefore gains exactly 1000 units: “x” measures 500 + 556 + 500
            // = 1556.
            afmInfo._glyphMetrics.Add("quotedblleft", new GlyphMetrics
            {
                GlyphName = "quotedblleft",
                Width = 500
            });
            afmInfo._glyphMetrics.Add("guillemotleft", new GlyphMetrics
            {
                GlyphName = "guillemotleft",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("guilsinglleft", new GlyphMetrics
            {
                GlyphName = "guilsinglleft",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("guilsinglright", new GlyphMetrics
            {
                GlyphName = "guilsinglright",
                Width = 333
            });
            // The widths of the fi and fl ligatures equal the sums of their letters: f + i = 333 +
            // 278 = 611, and f + l = 333 + 278 = 611. As a result, substituting either ligature
            // for its two letters leaves the measured line width unchanged.
            afmInfo._glyphMetrics.Add("fi", new GlyphMetrics
            {
                GlyphName = "fi",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("fl", new GlyphMetrics
            {
                GlyphName = "fl",
                Width = 611
            });
            // The endash matches the digit width of 556, so a number range such as "1–2" measures
            // 556 × 3 = 1668. The emdash is listed further down at 1000.
            afmInfo._glyphMetrics.Add("endash", new GlyphMetrics
            {
                GlyphName = "endash",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("dagger", new GlyphMetrics
            {
                GlyphName = "dagger",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("daggerdbl", new GlyphMetrics
            {
                GlyphName = "daggerdbl",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("periodcentered", new GlyphMetrics
            {
                GlyphName = "periodcentered",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("paragraph", new GlyphMetrics
            {
                GlyphName = "paragraph",
                Width = 556
            });
            // The bullet is 350 and the periodcentered glyph is 278. A list marker drawn with one
            // instead of the other shifts the text after it by 72 units.
            afmInfo._glyphMetrics.Add("bullet", new GlyphMetrics
            {
                GlyphName = "bullet",
                Width = 350
            });
            afmInfo._glyphMetrics.Add("quotesinglbase", new GlyphMetrics
            {
                GlyphName = "quotesinglbase",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("quotedblbase", new GlyphMetrics
            {
                GlyphName = "quotedblbase",
                Width = 500
            });
            afmInfo._glyphMetrics.Add("quotedblright", new GlyphMetrics
            {
                GlyphName = "quotedblright",
                Width = 500
            });
            afmInfo._glyphMetrics.Add("guillemotright", new GlyphMetrics
            {
                GlyphName = "guillemotright",
                Width = 556
            });
            // The ellipsis is 1000, while three separate periods measure 3 × 278 = 834. Replacing
            // "..." with the single glyph, or the reverse, changes the width by 166 units.
            afmInfo._glyphMetrics.Add("ellipsis", new GlyphMetrics
            {
                GlyphName = "ellipsis",
                Width = 1000
            });
            afmInfo._glyphMetrics.Add("perthousand", new GlyphMetrics
            {
                GlyphName = "perthousand",
                Width = 1000
            });
            afmInfo._glyphMetrics.Add("questiondown", new GlyphMetrics
            {
                GlyphName = "questiondown",
                Width = 611
            });
            // All thirteen spacing accents from grave through caron share the width 333. These are
            // grave, acute, circumflex, tilde, macron, breve, dotaccent, dieresis, ring, cedilla,
            // hungarumlaut, ogonek and caron. The commaaccent entry further down is the exception
            // at 250.
            afmInfo._glyphMetrics.Add("grave", new GlyphMetrics
            {
                GlyphName = "grave",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("acute", new GlyphMetrics
            {
                GlyphName = "acute",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("circumflex", new GlyphMetrics
            {
                GlyphName = "circumflex",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("tilde", new GlyphMetrics
            {
                GlyphName = "tilde",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("macron", new GlyphMetrics
            {
                GlyphName = "macron",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("breve", new GlyphMetrics
            {
                GlyphName = "breve",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("dotaccent", new GlyphMetrics
            {
                GlyphName = "dotaccent",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("dieresis", new GlyphMetrics
            {
                GlyphName = "dieresis",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("ring", new GlyphMetrics
            {
                GlyphName = "ring",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("cedilla", new GlyphMetrics
            {
                GlyphName = "cedilla",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("hungarumlaut", new GlyphMetrics
            {
                GlyphName = "hungarumlaut",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("ogonek", new GlyphMetrics
            {
                GlyphName = "ogonek",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("caron", new GlyphMetrics
            {
                GlyphName = "caron",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("emdash", new GlyphMetrics
            {
                GlyphName = "emdash",
                Width = 1000
            });
            // The AE ligature is 1000, whereas A plus E separately measures 722 + 667 = 1389.
            // Likewise OE is 1000 against 778 + 667 = 1445. The lowercase forms ae (889) and oe
            // (944) do not follow a single ratio to their capitals.
            afmInfo._glyphMetrics.Add("AE", new GlyphMetrics
            {
                GlyphName = "AE",
                Width = 1000
            });
            afmInfo._glyphMetrics.Add("ordfeminine", new GlyphMetrics
            {
                GlyphName = "ordfeminine",
                Width = 370
            });
            // The stroked letters take the width of their base letter. Lslash matches L at 611,
            // Oslash matches O at 778, lslash matches l at 278, and oslash matches o at 611. The
            // same is true of dotlessi, which matches i at 278.
            afmInfo._glyphMetrics.Add("Lslash", new GlyphMetrics
            {
                GlyphName = "Lslash",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("Oslash", new GlyphMetrics
            {
                GlyphName = "Oslash",
                Width = 778
            });
            afmInfo._glyphMetrics.Add("OE", new GlyphMetrics
            {
                GlyphName = "OE",
                Width = 1000
            });
            // The two ordinal indicators differ slightly, with ordfeminine at 370 and ordmasculine
            // at 365. Treat them as separate values rather than one shared width.
            afmInfo._glyphMetrics.Add("ordmasculine", new GlyphMetrics
            {
                GlyphName = "ordmasculine",
                Width = 365
            });
            afmInfo._glyphMetrics.Add("ae", new GlyphMetrics
            {
                GlyphName = "ae",
                Width = 889
            });
            afmInfo._glyphMetrics.Add("dotlessi", new GlyphMetrics
            {
                GlyphName = "dotlessi",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("lslash", new GlyphMetrics
            {
                GlyphName = "lslash",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("oslash", new GlyphMetrics
            {
                GlyphName = "oslash",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("oe", new GlyphMetrics
            {
                GlyphName = "oe",
                Width = 944
            });
            // The germandbls glyph is 611, whereas "ss" spelled out measures 556 × 2 = 1112.
            // Expanding one into the other roughly halves or doubles that part of the line.
            afmInfo._glyphMetrics.Add("germandbls", new GlyphMetrics
            {
                GlyphName = "germandbls",
                Width = 611
            });
            // From here the entries are mostly precomposed accented letters, in no fixed order.
            // Every one of them takes the width of its base letter except dcaron, lcaron and
            // tcaron. For example, Idieresis is 278 like I, eacute is 556 like e, and Ydieresis is
            // 667 like Y. When adding an accented letter, its base letter's width is the value to
            // check it against.
            afmInfo._glyphMetrics.Add("Idieresis", new GlyphMetrics
            {
                GlyphName = "Idieresis",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("eacute", new GlyphMetrics
            {
                GlyphName = "eacute",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("abreve", new GlyphMetrics
            {
                GlyphName = "abreve",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("uhungarumlaut", new GlyphMetrics
            {
                GlyphName = "uhungarumlaut",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("ecaron", new GlyphMetrics
            {
                GlyphName = "ecaron",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("Ydieresis", new GlyphMetrics
            {
                GlyphName = "Ydieresis",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("divide", new GlyphMetrics
            {
                GlyphName = "divide",
                Width = 584
            });
            afmInfo._glyphMetrics.Add("Yacute", new GlyphMetrics
            {
                GlyphName = "Yacute",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("Acircumflex", new GlyphMetrics
            {
                GlyphName = "Acircumflex",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("aacute", new GlyphMetrics
            {
                GlyphName = "aacute",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("Ucircumflex", new GlyphMetrics
            {
                GlyphName = "Ucircumflex",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("yacute", new GlyphMetrics
            {
                GlyphName = "yacute",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("scommaaccent", new GlyphMetrics
            {
                GlyphName = "scommaaccent",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("ecircumflex", new GlyphMetrics
            {
                GlyphName = "ecircumflex",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("Uring", new GlyphMetrics
            {
                GlyphName = "Uring",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("Udieresis", new GlyphMetrics
            {
                GlyphName = "Udieresis",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("aogonek", new GlyphMetrics
            {
                GlyphName = "aogonek",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("Uacute", new GlyphMetrics
            {
                GlyphName = "Uacute",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("uogonek", new GlyphMetrics
            {
                GlyphName = "uogonek",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("Edieresis", new GlyphMetrics
            {
                GlyphName = "Edieresis",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("Dcroat", new GlyphMetrics
            {
                GlyphName = "Dcroat",
                Width = 722
            });
            // The commaaccent glyph is 250, below the 333 used by cedilla, ogonek and the other
            // spacing accents. The letters that carry a comma accent do not add this value:
            // Scommaaccent (667) and tcommaaccent (333) equal their base letters.
            afmInfo._glyphMetrics.Add("commaaccent", new GlyphMetrics
            {
                GlyphName = "commaaccent",
                Width = 250
            });
            afmInfo._glyphMetrics.Add("copyright", new GlyphMetrics
            {
                GlyphName = "copyright",
                Width = 737
            });
            afmInfo._glyphMetrics.Add("Emacron", new GlyphMetrics
            {
                GlyphName = "Emacron",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("ccaron", new GlyphMetrics
            {
                GlyphName = "ccaron",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("aring", new GlyphMetrics
            {
                GlyphName = "aring",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("Ncommaaccent", new GlyphMetrics
            {
                GlyphName = "Ncommaaccent",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("lacute", new GlyphMetrics
            {
                GlyphName = "lacute",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("agrave", new GlyphMetrics
            {
                GlyphName = "agrave",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("Tcommaaccent", new GlyphMetrics
            {
                GlyphName = "Tcommaaccent",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("Cacute", new GlyphMetrics
            {
                GlyphName = "Cacute",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("atilde", new GlyphMetrics
            {
                GlyphName = "atilde",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("Edotaccent", new GlyphMetrics
            {
                GlyphName = "Edotaccent",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("scaron", new GlyphMetrics
            {
                GlyphName = "scaron",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("scedilla", new GlyphMetrics
            {
                GlyphName = "scedilla",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("iacute", new GlyphMetrics
            {
                GlyphName = "iacute",
                Width = 278
            });
            // The mathematical glyphs here do not share the 584 used by plus and equal. Lozenge
            // and partialdiff are 494, summation is 600, and Delta is 612. Any code that groups
            // math signs by width needs these separate values.
            afmInfo._glyphMetrics.Add("lozenge", new GlyphMetrics
            {
                GlyphName = "lozenge",
                Width = 494
            });
            afmInfo._glyphMetrics.Add("Rcaron", new GlyphMetrics
            {
                GlyphName = "Rcaron",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("Gcommaaccent", new GlyphMetrics
            {
                GlyphName = "Gcommaaccent",
                Width = 778
            });
            afmInfo._glyphMetrics.Add("ucircumflex", new GlyphMetrics
            {
                GlyphName = "ucircumflex",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("acircumflex", new GlyphMetrics
            {
                GlyphName = "acircumflex",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("Amacron", new GlyphMetrics
            {
                GlyphName = "Amacron",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("rcaron", new GlyphMetrics
            {
                GlyphName = "rcaron",
                Width = 389
            });
            afmInfo._glyphMetrics.Add("ccedilla", new GlyphMetrics
            {
                GlyphName = "ccedilla",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("Zdotaccent", new GlyphMetrics
            {
                GlyphName = "Zdotaccent",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("Thorn", new GlyphMetrics
            {
                GlyphName = "Thorn",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("Omacron", new GlyphMetrics
            {
                GlyphName = "Omacron",
                Width = 778
            });
            afmInfo._glyphMetrics.Add("Racute", new GlyphMetrics
            {
                GlyphName = "Racute",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("Sacute", new GlyphMetrics
            {
                GlyphName = "Sacute",
                Width = 667
            });
            // The dcaron glyph is 743, which is 132 units wider than d at 611. It is one of the
            // three accented letters that do not match their base letter. Its capital Dcaron is
            // 722, the same as D.
            afmInfo._glyphMetrics.Add("dcaron", new GlyphMetrics
            {
                GlyphName = "dcaron",
                Width = 743
            });
            afmInfo._glyphMetrics.Add("Umacron", new GlyphMetrics
            {
                GlyphName = "Umacron",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("uring", new GlyphMetrics
            {
                GlyphName = "uring",
                Width = 611
            });
            // The superior digits onesuperior, twosuperior and threesuperior are each 333, against
            // 556 for the normal digits. A raised exponent is therefore 223 units narrower than
            // the same digit set on the line.
            afmInfo._glyphMetrics.Add("threesuperior", new GlyphMetrics
            {
                GlyphName = "threesuperior",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("Ograve", new GlyphMetrics
            {
                GlyphName = "Ograve",
                Width = 778
            });
            afmInfo._glyphMetrics.Add("Agrave", new GlyphMetrics
            {
                GlyphName = "Agrave",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("Abreve", new GlyphMetrics
            {
                GlyphName = "Abreve",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("multiply", new GlyphMetrics
            {
                GlyphName = "multiply",
                Width = 584
            });
            afmInfo._glyphMetrics.Add("uacute", new GlyphMetrics
            {
                GlyphName = "uacute",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("Tcaron", new GlyphMetrics
            {
                GlyphName = "Tcaron",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("partialdiff", new GlyphMetrics
            {
                GlyphName = "partialdiff",
                Width = 494
            });
            afmInfo._glyphMetrics.Add("ydieresis", new GlyphMetrics
            {
                GlyphName = "ydieresis",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("Nacute", new GlyphMetrics
            {
                GlyphName = "Nacute",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("icircumflex", new GlyphMetrics
            {
                GlyphName = "icircumflex",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("Ecircumflex", new GlyphMetrics
            {
                GlyphName = "Ecircumflex",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("adieresis", new GlyphMetrics
            {
                GlyphName = "adieresis",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("edieresis", new GlyphMetrics
            {
                GlyphName = "edieresis",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("cacute", new GlyphMetrics
            {
                GlyphName = "cacute",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("nacute", new GlyphMetrics
            {
                GlyphName = "nacute",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("umacron", new GlyphMetrics
            {
                GlyphName = "umacron",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("Ncaron", new GlyphMetrics
            {
                GlyphName = "Ncaron",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("Iacute", new GlyphMetrics
            {
                GlyphName = "Iacute",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("plusminus", new GlyphMetrics
            {
                GlyphName = "plusminus",
                Width = 584
            });
            afmInfo._glyphMetrics.Add("brokenbar", new GlyphMetrics
            {
                GlyphName = "brokenbar",
                Width = 280
            });
            afmInfo._glyphMetrics.Add("registered", new GlyphMetrics
            {
                GlyphName = "registered",
                Width = 737
            });
            afmInfo._glyphMetrics.Add("Gbreve", new GlyphMetrics
            {
                GlyphName = "Gbreve",
                Width = 778
            });
            afmInfo._glyphMetrics.Add("Idotaccent", new GlyphMetrics
            {
                GlyphName = "Idotaccent",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("summation", new GlyphMetrics
            {
                GlyphName = "summation",
                Width = 600
            });
            afmInfo._glyphMetrics.Add("Egrave", new GlyphMetrics
            {
                GlyphName = "Egrave",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("racute", new GlyphMetrics
            {
                GlyphName = "racute",
                Width = 389
            });
            afmInfo._glyphMetrics.Add("omacron", new GlyphMetrics
            {
                GlyphName = "omacron",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("Zacute", new GlyphMetrics
            {
                GlyphName = "Zacute",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("Zcaron", new GlyphMetrics
            {
                GlyphName = "Zcaron",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("greaterequal", new GlyphMetrics
            {
                GlyphName = "greaterequal",
                Width = 549
            });
            afmInfo._glyphMetrics.Add("Eth", new GlyphMetrics
            {
                GlyphName = "Eth",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("Ccedilla", new GlyphMetrics
            {
                GlyphName = "Ccedilla",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("lcommaaccent", new GlyphMetrics
            {
                GlyphName = "lcommaaccent",
                Width = 278
            });
            // The tcaron glyph is 389, which is 56 units wider than t at 333. The comma-accented
            // tcommaaccent stays at 333, and the capital Tcaron equals T at 611.
            afmInfo._glyphMetrics.Add("tcaron", new GlyphMetrics
            {
                GlyphName = "tcaron",
                Width = 389
            });
            afmInfo._glyphMetrics.Add("eogonek", new GlyphMetrics
            {
                GlyphName = "eogonek",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("Uogonek", new GlyphMetrics
            {
                GlyphName = "Uogonek",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("Aacute", new GlyphMetrics
            {
                GlyphName = "Aacute",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("Adieresis", new GlyphMetrics
            {
                GlyphName = "Adieresis",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("egrave", new GlyphMetrics
            {
                GlyphName = "egrave",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("zacute", new GlyphMetrics
            {
                GlyphName = "zacute",
                Width = 500
            });
            afmInfo._glyphMetrics.Add("iogonek", new GlyphMetrics
            {
                GlyphName = "iogonek",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("Oacute", new GlyphMetrics
            {
                GlyphName = "Oacute",
                Width = 778
            });
            afmInfo._glyphMetrics.Add("oacute", new GlyphMetrics
            {
                GlyphName = "oacute",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("amacron", new GlyphMetrics
            {
                GlyphName = "amacron",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("sacute", new GlyphMetrics
            {
                GlyphName = "sacute",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("idieresis", new GlyphMetrics
            {
                GlyphName = "idieresis",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("Ocircumflex", new GlyphMetrics
            {
                GlyphName = "Ocircumflex",
                Width = 778
            });
            afmInfo._glyphMetrics.Add("Ugrave", new GlyphMetrics
            {
                GlyphName = "Ugrave",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("Delta", new GlyphMetrics
            {
                GlyphName = "Delta",
                Width = 612
            });
            afmInfo._glyphMetrics.Add("thorn", new GlyphMetrics
            {
                GlyphName = "thorn",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("twosuperior", new GlyphMetrics
            {
                GlyphName = "twosuperior",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("Odieresis", new GlyphMetrics
            {
                GlyphName = "Odieresis",
                Width = 778
            });
            afmInfo._glyphMetrics.Add("mu", new GlyphMetrics
            {
                GlyphName = "mu",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("igrave", new GlyphMetrics
            {
                GlyphName = "igrave",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("ohungarumlaut", new GlyphMetrics
            {
                GlyphName = "ohungarumlaut",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("Eogonek", new GlyphMetrics
            {
                GlyphName = "Eogonek",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("dcroat", new GlyphMetrics
            {
                GlyphName = "dcroat",
                Width = 611
            });
            // The three built-in fraction glyphs onequarter, onehalf and threequarters are each
            // 834. Writing any of them out from digits and slash instead gives 556 + 278 + 556 =
            // 1390.
            afmInfo._glyphMetrics.Add("threequarters", new GlyphMetrics
            {
                GlyphName = "threequarters",
                Width = 834
            });
            afmInfo._glyphMetrics.Add("Scedilla", new GlyphMetrics
            {
                GlyphName = "Scedilla",
                Width = 667
            });
            // The lcaron glyph is 400, which is 122 units wider than l at 278. It is the third
            // accented letter that departs from its base width. The capital Lcaron equals L at
            // 611, and the other accented l forms, lacute and lcommaaccent, stay at 278.
            afmInfo._glyphMetrics.Add("lcaron", new GlyphMetrics
            {
                GlyphName = "lcaron",
                Width = 400
            });
            afmInfo._glyphMetrics.Add("Kcommaaccent", new GlyphMetrics
            {
                GlyphName = "Kcommaaccent",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("Lacute", new GlyphMetrics
            {
                GlyphName = "Lacute",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("trademark", new GlyphMetrics
            {
                GlyphName = "trademark",
                Width = 1000
            });
            afmInfo._glyphMetrics.Add("edotaccent", new GlyphMetrics
            {
                GlyphName = "edotaccent",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("Igrave", new GlyphMetrics
            {
                GlyphName = "Igrave",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("Imacron", new GlyphMetrics
            {
                GlyphName = "Imacron",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("Lcaron", new GlyphMetrics
            {
                GlyphName = "Lcaron",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("onehalf", new GlyphMetrics
            {
                GlyphName = "onehalf",
                Width = 834
            });
            afmInfo._glyphMetrics.Add("lessequal", new GlyphMetrics
            {
                GlyphName = "lessequal",
                Width = 549
            });
            afmInfo._glyphMetrics.Add("ocircumflex", new GlyphMetrics
            {
                GlyphName = "ocircumflex",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("ntilde", new GlyphMetrics
            {
                GlyphName = "ntilde",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("Uhungarumlaut", new GlyphMetrics
            {
                GlyphName = "Uhungarumlaut",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("Eacute", new GlyphMetrics
            {
                GlyphName = "Eacute",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("emacron", new GlyphMetrics
            {
                GlyphName = "emacron",
                Width = 556
            });
            afmInfo._glyphMetrics.Add("gbreve", new GlyphMetrics
            {
                GlyphName = "gbreve",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("onequarter", new GlyphMetrics
            {
                GlyphName = "onequarter",
                Width = 834
            });
            afmInfo._glyphMetrics.Add("Scaron", new GlyphMetrics
            {
                GlyphName = "Scaron",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("Scommaaccent", new GlyphMetrics
            {
                GlyphName = "Scommaaccent",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("Ohungarumlaut", new GlyphMetrics
            {
                GlyphName = "Ohungarumlaut",
                Width = 778
            });
            afmInfo._glyphMetrics.Add("degree", new GlyphMetrics
            {
                GlyphName = "degree",
                Width = 400
            });
            afmInfo._glyphMetrics.Add("ograve", new GlyphMetrics
            {
                GlyphName = "ograve",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("Ccaron", new GlyphMetrics
            {
                GlyphName = "Ccaron",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("ugrave", new GlyphMetrics
            {
                GlyphName = "ugrave",
                Width = 611
            });
            // The radical glyph shares 549 with lessequal, greaterequal and notequal. None of
            // these four follows the 584 width of the basic arithmetic signs.
            afmInfo._glyphMetrics.Add("radical", new GlyphMetrics
            {
                GlyphName = "radical",
                Width = 549
            });
            afmInfo._glyphMetrics.Add("Dcaron", new GlyphMetrics
            {
                GlyphName = "Dcaron",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("rcommaaccent", new GlyphMetrics
            {
                GlyphName = "rcommaaccent",
                Width = 389
            });
            afmInfo._glyphMetrics.Add("Ntilde", new GlyphMetrics
            {
                GlyphName = "Ntilde",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("otilde", new GlyphMetrics
            {
                GlyphName = "otilde",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("Rcommaaccent", new GlyphMetrics
            {
                GlyphName = "Rcommaaccent",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("Lcommaaccent", new GlyphMetrics
            {
                GlyphName = "Lcommaaccent",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("Atilde", new GlyphMetrics
            {
                GlyphName = "Atilde",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("Aogonek", new GlyphMetrics
            {
                GlyphName = "Aogonek",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("Aring", new GlyphMetrics
            {
                GlyphName = "Aring",
                Width = 722
            });
            afmInfo._glyphMetrics.Add("Otilde", new GlyphMetrics
            {
                GlyphName = "Otilde",
                Width = 778
            });
            afmInfo._glyphMetrics.Add("zdotaccent", new GlyphMetrics
            {
                GlyphName = "zdotaccent",
                Width = 500
            });
            afmInfo._glyphMetrics.Add("Ecaron", new GlyphMetrics
            {
                GlyphName = "Ecaron",
                Width = 667
            });
            afmInfo._glyphMetrics.Add("Iogonek", new GlyphMetrics
            {
                GlyphName = "Iogonek",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("kcommaaccent", new GlyphMetrics
            {
                GlyphName = "kcommaaccent",
                Width = 556
            });
            // The minus glyph is 584, the same as plus, so "+1" and "−1" both measure 584 + 556 =
            // 1140. Using the hyphen (333) as a minus sign would instead measure 889.
            afmInfo._glyphMetrics.Add("minus", new GlyphMetrics
            {
                GlyphName = "minus",
                Width = 584
            });
            afmInfo._glyphMetrics.Add("Icircumflex", new GlyphMetrics
            {
                GlyphName = "Icircumflex",
                Width = 278
            });
            afmInfo._glyphMetrics.Add("ncaron", new GlyphMetrics
            {
                GlyphName = "ncaron",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("tcommaaccent", new GlyphMetrics
            {
                GlyphName = "tcommaaccent",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("logicalnot", new GlyphMetrics
            {
                GlyphName = "logicalnot",
                Width = 584
            });
            afmInfo._glyphMetrics.Add("odieresis", new GlyphMetrics
            {
                GlyphName = "odieresis",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("udieresis", new GlyphMetrics
            {
                GlyphName = "udieresis",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("notequal", new GlyphMetrics
            {
                GlyphName = "notequal",
                Width = 549
            });
            afmInfo._glyphMetrics.Add("gcommaaccent", new GlyphMetrics
            {
                GlyphName = "gcommaaccent",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("eth", new GlyphMetrics
            {
                GlyphName = "eth",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("zcaron", new GlyphMetrics
            {
                GlyphName = "zcaron",
                Width = 500
            });
            afmInfo._glyphMetrics.Add("ncommaaccent", new GlyphMetrics
            {
                GlyphName = "ncommaaccent",
                Width = 611
            });
            afmInfo._glyphMetrics.Add("onesuperior", new GlyphMetrics
            {
                GlyphName = "onesuperior",
                Width = 333
            });
            afmInfo._glyphMetrics.Add("imacron", new GlyphMetrics
            {
                GlyphName = "imacron",
                Width = 278
            });
            // The Euro glyph matches the other currency glyphs at 556. A price prefixed with Euro,
            // dollar, sterling or yen therefore measures the same: "€5" comes to 556 + 556 = 1112.
            afmInfo._glyphMetrics.Add("Euro", new GlyphMetrics
            {
                GlyphName = "Euro",
                Width = 556
            });
            // The returned instance holds only the glyphs added above; any other name has no entry
            // in this table. What a lookup does for a missing name is decided by the code that
            // reads _glyphMetrics, not here.
            return afmInfo;
        }
        #endregion
    }
}
