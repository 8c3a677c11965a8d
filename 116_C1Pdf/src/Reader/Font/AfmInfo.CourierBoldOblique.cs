/*
 * Builds the built-in glyph width table for the Courier-BoldOblique font, so text in that font can
 * be measured without reading a metrics file. One factory method makes a new AfmInfo, sets its
 * font name, and fills its glyph metrics with 315 entries, each keyed by a PostScript glyph name.
 * Every entry has a width of 600, so every listed glyph advances by the same amount. Each entry
 * sets only GlyphName and Width, and the dictionary key always matches the GlyphName. The method
 * is private and static, so it is reached only from other members of the partial AfmInfo class.
 */
namespace C1.Pdf.Reader.Font
{
    internal partial class AfmInfo
    {
        /// <summary>
        /// Each call builds and fills a new instance from scratch. Nothing here caches the result,
        /// so any reuse or sharing of the returned object is up to the caller. The body only
        /// creates objects and adds to a collection; it reads no input, so any call gets the same
        /// entries.
        /// </summary>
        private static AfmInfo CreateCourierBoldOblique()
        {
            // Starts from an empty AfmInfo. The rest of the method writes straight into its
            // private fields, which works because this code sits inside the same partial class.
            AfmInfo cc = new AfmInfo();
            // The name is written before any glyph is added. Nothing in this method reads it back,
            // so the order of this line and the Add calls has no effect on the result.
            cc._fontName = "Courier-BoldOblique";
            // The entries from space down to asciitilde, 95 in all, follow the order of the
            // printable ASCII codes 32 through 126. The space glyph gets the same 600 as letters,
            // so a blank moves the pen as far as any character. For example, "a b" is 3 × 600 =
            // 1800 units, the same as "abc".
            cc._glyphMetrics.Add("space", new GlyphMetrics { GlyphName = "space", Width = 600 });
            cc._glyphMetrics.Add("exclam", new GlyphMetrics { GlyphName = "exclam", Width = 600 });
            // The straight double quote gets its own key here, separate from the curly
            // quotedblleft and quotedblright entries further down. A lookup must use the exact
            // glyph name, because the three quotes are kept apart even though all are 600 wide.
            cc._glyphMetrics.Add("quotedbl", new GlyphMetrics { GlyphName = "quotedbl", Width = 600 });
            cc._glyphMetrics.Add("numbersign", new GlyphMetrics { GlyphName = "numbersign", Width = 600 });
            cc._glyphMetrics.Add("dollar", new GlyphMetrics { GlyphName = "dollar", Width = 600 });
            cc._glyphMetrics.Add("percent", new GlyphMetrics { GlyphName = "percent", Width = 600 });
            cc._glyphMetrics.Add("ampersand", new GlyphMetrics { GlyphName = "ampersand", Width = 600 });
            // quoteright sits where ASCII has the apostrophe (code 39). quotesingle, further down,
            // is a separate key for the straight form. Text that maps the apostrophe to either
            // name gets the same 600 width.
            cc._glyphMetrics.Add("quoteright", new GlyphMetrics { GlyphName = "quoteright", Width = 600 });
            cc._glyphMetrics.Add("parenleft", new GlyphMetrics { GlyphName = "parenleft", Width = 600 });
            cc._glyphMetrics.Add("parenright", new GlyphMetrics { GlyphName = "parenright", Width = 600 });
            cc._glyphMetrics.Add("asterisk", new GlyphMetrics { GlyphName = "asterisk", Width = 600 });
            cc._glyphMetrics.Add("plus", new GlyphMetrics { GlyphName = "plus", Width = 600 });
            cc._glyphMetrics.Add("comma", new GlyphMetrics { GlyphName = "comma", Width = 600 });
            // hyphen and the later minus, endash and emdash are four separate keys, all 600 wide.
            // With equal widths, swapping one dash for another never changes a line's length. An
            // em dash is no wider here than a hyphen.
            cc._glyphMetrics.Add("hyphen", new GlyphMetrics { GlyphName = "hyphen", Width = 600 });
            cc._glyphMetrics.Add("period", new GlyphMetrics { GlyphName = "period", Width = 600 });
            cc._glyphMetrics.Add("slash", new GlyphMetrics { GlyphName = "slash", Width = 600 });
            // The ten digits zero through nine, in this order, all have width 600. So any number
            // of n digits is 600 × n units wide: "1234" is 2400, and columns of figures line up
            // without tabular-figure handling.
            cc._glyphMetrics.Add("zero", new GlyphMetrics { GlyphName = "zero", Width = 600 });
            cc._glyphMetrics.Add("one", new GlyphMetrics { GlyphName = "one", Width = 600 });
            cc._glyphMetrics.Add("two", new GlyphMetrics { GlyphName = "two", Width = 600 });
            cc._glyphMetrics.Add("three", new GlyphMetrics { GlyphName = "three", Width = 600 });
            cc._glyphMetrics.Add("four", new GlyphMetrics { GlyphName = "four", Width = 600 });
            cc._glyphMetrics.Add("five", new GlyphMetrics { GlyphName = "five", Width = 600 });
            cc._glyphMetrics.Add("six", new GlyphMetrics { GlyphName = "six", Width = 600 });
            cc._glyphMetrics.Add("seven", new GlyphMetrics { GlyphName = "seven", Width = 600 });
            cc._glyphMetrics.Add("eight", new GlyphMetrics { GlyphName = "eight", Width = 600 });
            cc._glyphMetrics.Add("nine", new GlyphMetrics { GlyphName = "nine", Width = 600 });
            // colon through at complete the ASCII punctuation run between the digits and the
            // capitals. Their keys are the spelled-out glyph names, not the characters. A caller
            // that has a character must first map it to a name before it can find an entry.
            cc._glyphMetrics.Add("colon", new GlyphMetrics { GlyphName = "colon", Width = 600 });
            cc._glyphMetrics.Add("semicolon", new GlyphMetrics { GlyphName = "semicolon", Width = 600 });
            cc._glyphMetrics.Add("less", new GlyphMetrics { GlyphName = "less", Width = 600 });
            cc._glyphMetrics.Add("equal", new GlyphMetrics { GlyphName = "equal", Width = 600 });
            cc._glyphMetrics.Add("greater", new GlyphMetrics { GlyphName = "greater", Width = 600 });
            cc._glyphMetrics.Add("question", new GlyphMetrics { GlyphName = "question", Width = 600 });
            cc._glyphMetrics.Add("at", new GlyphMetrics { GlyphName = "at", Width = 600 });
            // The 26 capitals A through Z are keyed by their single-letter names. Because every
            // width is 600, a wide letter and a narrow one measure the same: "WM" and "Il" are
            // both 2 × 600 = 1200 units.
            cc._glyphMetrics.Add("A", new GlyphMetrics { GlyphName = "A", Width = 600 });
            cc._glyphMetrics.Add("B", new GlyphMetrics { GlyphName = "B", Width = 600 });
            cc._glyphMetrics.Add("C", new GlyphMetrics { GlyphName = "C", Width = 600 });
            cc._glyphMetrics.Add("D", new GlyphMetrics { GlyphName = "D", Width = 600 });
            cc._glyphMetrics.Add("E", new GlyphMetrics { GlyphName = "E", Width = 600 });
            cc._glyphMetrics.Add("F", new GlyphMetrics { GlyphName = "F", Width = 600 });
            cc._glyphMetrics.Add("G", new GlyphMetrics { GlyphName = "G", Width = 600 });
            cc._glyphMetrics.Add("H", new GlyphMetrics { GlyphName = "H", Width = 600 });
            cc._glyphMetrics.Add("I", new GlyphMetrics { GlyphName = "I", Width = 600 });
            cc._glyphMetrics.Add("J", new GlyphMetrics { GlyphName = "J", Width = 600 });
            cc._glyphMetrics.Add("K", new GlyphMetrics { GlyphName = "K", Width = 600 });
            cc._glyphMetrics.Add("L", new GlyphMetrics { GlyphName = "L", Width = 600 });
            cc._glyphMetrics.Add("M", new GlyphMetrics { GlyphName = "M", Width = 600 });
            cc._glyphMetrics.Add("N", new GlyphMetrics { GlyphName = "N", Width = 600 });
            cc._glyphMetrics.Add("O", new GlyphMetrics { GlyphName = "O", Width = 600 });
            cc._glyphMetrics.Add("P", new GlyphMetrics { GlyphName = "P", Width = 600 });
            cc._glyphMetrics.Add("Q", new GlyphMetrics { GlyphName = "Q", Width = 600 });
            cc._glyphMetrics.Add("R", new GlyphMetrics { GlyphName = "R", Width = 600 });
            cc._glyphMetrics.Add("S", new GlyphMetrics { GlyphName = "S", Width = 600 });
            cc._glyphMetrics.Add("T", new GlyphMetrics { GlyphName = "T", Width = 600 });
            cc._glyphMetrics.Add("U", new GlyphMetrics { GlyphName = "U", Width = 600 });
            cc._glyphMetrics.Add("V", new GlyphMetrics { GlyphName = "V", Width = 600 });
            cc._glyphMetrics.Add("W", new GlyphMetrics { GlyphName = "W", Width = 600 });
            cc._glyphMetrics.Add("X", new GlyphMetrics { GlyphName = "X", Width = 600 });
            cc._glyphMetrics.Add("Y", new GlyphMetrics { GlyphName = "Y", Width = 600 });
            cc._glyphMetrics.Add("Z", new GlyphMetrics { GlyphName = "Z", Width = 600 });
            // bracketleft through quoteleft fill ASCII codes 91 through 96. This run sits between
            // the capitals and the lowercase letters, which keeps the ASCII-ordered block
            // unbroken.
            cc._glyphMetrics.Add("bracketleft", new GlyphMetrics { GlyphName = "bracketleft", Width = 600 });
            cc._glyphMetrics.Add("backslash", new GlyphMetrics { GlyphName = "backslash", Width = 600 });
            cc._glyphMetrics.Add("bracketright", new GlyphMetrics { GlyphName = "bracketright", Width = 600 });
            cc._glyphMetrics.Add("asciicircum", new GlyphMetrics { GlyphName = "asciicircum", Width = 600 });
            cc._glyphMetrics.Add("underscore", new GlyphMetrics { GlyphName = "underscore", Width = 600 });
            // quoteleft takes the ASCII grave position (code 96). A separate grave key appears
            // later among the accents. Both are 600, so either mapping measures the same.
            cc._glyphMetrics.Add("quoteleft", new GlyphMetrics { GlyphName = "quoteleft", Width = 600 });
            // The 26 lowercase letters a through z use keys that differ from the capitals above
            // only by case. Later pairs such as AE/ae, OE/oe, Lslash/lslash and Thorn/thorn do the
            // same. So the keys must be compared case-sensitively; if case were ignored, each pair
            // would collide.
            cc._glyphMetrics.Add("a", new GlyphMetrics { GlyphName = "a", Width = 600 });
            cc._glyphMetrics.Add("b", new GlyphMetrics { GlyphName = "b", Width = 600 });
            cc._glyphMetrics.Add("c", new GlyphMetrics { GlyphName = "c", Width = 600 });
            cc._glyphMetrics.Add("d", new GlyphMetrics { GlyphName = "d", Width = 600 });
            cc._glyphMetrics.Add("e", new GlyphMetrics { GlyphName = "e", Width = 600 });
            cc._glyphMetrics.Add("f", new GlyphMetrics { GlyphName = "f", Width = 600 });
            cc._glyphMetrics.Add("g", new GlyphMetrics { GlyphName = "g", Width = 600 });
            cc._glyphMetrics.Add("h", new GlyphMetrics { GlyphName = "h", Width = 600 });
            cc._glyphMetrics.Add("i", new GlyphMetrics { GlyphName = "i", Width = 600 });
            cc._glyphMetrics.Add("j", new GlyphMetrics { GlyphName = "j", Width = 600 });
            cc._glyphMetrics.Add("k", new GlyphMetrics { GlyphName = "k", Width = 600 });
            cc._glyphMetrics.Add("l", new GlyphMetrics { GlyphName = "l", Width = 600 });
            cc._glyphMetrics.Add("m", new GlyphMetrics { GlyphName = "m", Width = 600 });
            cc._glyphMetrics.Add("n", new GlyphMetrics { GlyphName = "n", Width = 600 });
            cc._glyphMetrics.Add("o", new GlyphMetrics { GlyphName = "o", Width = 600 });
            cc._glyphMetrics.Add("p", new GlyphMetrics { GlyphName = "p", Width = 600 });
            cc._glyphMetrics.Add("q", new GlyphMetrics { GlyphName = "q", Width = 600 });
            cc._glyphMetrics.Add("r", new GlyphMetrics { GlyphName = "r", Width = 600 });
            cc._glyphMetrics.Add("s", new GlyphMetrics { GlyphName = "s", Width = 600 });
            cc._glyphMetrics.Add("t", new GlyphMetrics { GlyphName = "t", Width = 600 });
            cc._glyphMetrics.Add("u", new GlyphMetrics { GlyphName = "u", Width = 600 });
            cc._glyphMetrics.Add("v", new GlyphMetrics { GlyphName = "v", Width = 600 });
            cc._glyphMetrics.Add("w", new GlyphMetrics { GlyphName = "w", Width = 600 });
            cc._glyphMetrics.Add("x", new GlyphMetrics { GlyphName = "x", Width = 600 });
            cc._glyphMetrics.Add("y", new GlyphMetrics { GlyphName = "y", Width = 600 });
            cc._glyphMetrics.Add("z", new GlyphMetrics { GlyphName = "z", Width = 600 });
            cc._glyphMetrics.Add("braceleft", new GlyphMetrics { GlyphName = "braceleft", Width = 600 });
            cc._glyphMetrics.Add("bar", new GlyphMetrics { GlyphName = "bar", Width = 600 });
            cc._glyphMetrics.Add("braceright", new GlyphMetrics { GlyphName = "braceright", Width = 600 });
            cc._glyphMetrics.Add("asciitilde", new GlyphMetrics { GlyphName = "asciitilde", Width = 600 });
            // From here on the names are outside printable ASCII: currency signs, typographic
            // quotes, ligatures, dashes, accents and accented letters. They are still all 600
            // wide. Their position in the list does not matter, since each is found by its name.
            cc._glyphMetrics.Add("exclamdown", new GlyphMetrics { GlyphName = "exclamdown", Width = 600 });
            cc._glyphMetrics.Add("cent", new GlyphMetrics { GlyphName = "cent", Width = 600 });
            cc._glyphMetrics.Add("sterling", new GlyphMetrics { GlyphName = "sterling", Width = 600 });
            cc._glyphMetrics.Add("fraction", new GlyphMetrics { GlyphName = "fraction", Width = 600 });
            cc._glyphMetrics.Add("yen", new GlyphMetrics { GlyphName = "yen", Width = 600 });
            cc._glyphMetrics.Add("florin", new GlyphMetrics { GlyphName = "florin", Width = 600 });
            cc._glyphMetrics.Add("section", new GlyphMetrics { GlyphName = "section", Width = 600 });
            cc._glyphMetrics.Add("currency", new GlyphMetrics { GlyphName = "currency", Width = 600 });
            // quotesingle is the straight apostrophe and is a different key from quoteright above.
            // Mapping code 39 to quotesingle instead of quoteright still gives a width of 600.
            cc._glyphMetrics.Add("quotesingle", new GlyphMetrics { GlyphName = "quotesingle", Width = 600 });
            cc._glyphMetrics.Add("quotedblleft", new GlyphMetrics { GlyphName = "quotedblleft", Width = 600 });
            cc._glyphMetrics.Add("guillemotleft", new GlyphMetrics { GlyphName = "guillemotleft", Width = 600 });
            cc._glyphMetrics.Add("guilsinglleft", new GlyphMetrics { GlyphName = "guilsinglleft", Width = 600 });
            cc._glyphMetrics.Add("guilsinglright", new GlyphMetrics { GlyphName = "guilsinglright", Width = 600 });
            // The fi and fl ligatures are single glyphs of 600 each, while the separate letters f
            // and i take 1200 together. A caller that swaps a letter pair for a ligature glyph
            // would therefore shrink that text by 600 units per swap.
            cc._glyphMetrics.Add("fi", new GlyphMetrics { GlyphName = "fi", Width = 600 });
            cc._glyphMetrics.Add("fl", new GlyphMetrics { GlyphName = "fl", Width = 600 });
            // endash sits among the typographic marks. emdash, a few lines down, is also 600, so
            // this table gives the two dashes the same advance as a hyphen.
            cc._glyphMetrics.Add("endash", new GlyphMetrics { GlyphName = "endash", Width = 600 });
            cc._glyphMetrics.Add("dagger", new GlyphMetrics { GlyphName = "dagger", Width = 600 });
            cc._glyphMetrics.Add("daggerdbl", new GlyphMetrics { GlyphName = "daggerdbl", Width = 600 });
            cc._glyphMetrics.Add("periodcentered", new GlyphMetrics { GlyphName = "periodcentered", Width = 600 });
            cc._glyphMetrics.Add("paragraph", new GlyphMetrics { GlyphName = "paragraph", Width = 600 });
            cc._glyphMetrics.Add("bullet", new GlyphMetrics { GlyphName = "bullet", Width = 600 });
            cc._glyphMetrics.Add("quotesinglbase", new GlyphMetrics { GlyphName = "quotesinglbase", Width = 600 });
            cc._glyphMetrics.Add("quotedblbase", new GlyphMetrics { GlyphName = "quotedblbase", Width = 600 });
            cc._glyphMetrics.Add("quotedblright", new GlyphMetrics { GlyphName = "quotedblright", Width = 600 });
            cc._glyphMetrics.Add("guillemotright", new GlyphMetrics { GlyphName = "guillemotright", Width = 600 });
            // ellipsis is one glyph of 600. Three periods in a row measure 3 × 600 = 1800, so
            // which form a string uses changes its width by 1200 units.
            cc._glyphMetrics.Add("ellipsis", new GlyphMetrics { GlyphName = "ellipsis", Width = 600 });
            // perthousand is 600 like percent, even though it is drawn as a wider mark. In this
            // table the name, not the shape, decides nothing about width.
            cc._glyphMetrics.Add("perthousand", new GlyphMetrics { GlyphName = "perthousand", Width = 600 });
            cc._glyphMetrics.Add("questiondown", new GlyphMetrics { GlyphName = "questiondown", Width = 600 });
            // grave through caron are the standalone spacing accents. Each gets a full 600
            // advance. An accent drawn as its own glyph beside a letter therefore adds 600 units,
            // unlike the precomposed accented letters later, which count once.
            cc._glyphMetrics.Add("grave", new GlyphMetrics { GlyphName = "grave", Width = 600 });
            cc._glyphMetrics.Add("acute", new GlyphMetrics { GlyphName = "acute", Width = 600 });
            cc._glyphMetrics.Add("circumflex", new GlyphMetrics { GlyphName = "circumflex", Width = 600 });
            cc._glyphMetrics.Add("tilde", new GlyphMetrics { GlyphName = "tilde", Width = 600 });
            cc._glyphMetrics.Add("macron", new GlyphMetrics { GlyphName = "macron", Width = 600 });
            cc._glyphMetrics.Add("breve", new GlyphMetrics { GlyphName = "breve", Width = 600 });
            cc._glyphMetrics.Add("dotaccent", new GlyphMetrics { GlyphName = "dotaccent", Width = 600 });
            cc._glyphMetrics.Add("dieresis", new GlyphMetrics { GlyphName = "dieresis", Width = 600 });
            cc._glyphMetrics.Add("ring", new GlyphMetrics { GlyphName = "ring", Width = 600 });
            cc._glyphMetrics.Add("cedilla", new GlyphMetrics { GlyphName = "cedilla", Width = 600 });
            cc._glyphMetrics.Add("hungarumlaut", new GlyphMetrics { GlyphName = "hungarumlaut", Width = 600 });
            cc._glyphMetrics.Add("ogonek", new GlyphMetrics { GlyphName = "ogonek", Width = 600 });
            cc._glyphMetrics.Add("caron", new GlyphMetrics { GlyphName = "caron", Width = 600 });
            // emdash ends the accent-and-dash run. The entries from AE through germandbls that
            // follow are the remaining letters in this block, each still 600.
            cc._glyphMetrics.Add("emdash", new GlyphMetrics { GlyphName = "emdash", Width = 600 });
            // AE and, a few lines down, OE are single ligature glyphs of 600, half the 1200 that
            // the two separate capitals would take. ae and oe follow the same rule in lowercase.
            cc._glyphMetrics.Add("AE", new GlyphMetrics { GlyphName = "AE", Width = 600 });
            cc._glyphMetrics.Add("ordfeminine", new GlyphMetrics { GlyphName = "ordfeminine", Width = 600 });
            cc._glyphMetrics.Add("Lslash", new GlyphMetrics { GlyphName = "Lslash", Width = 600 });
            cc._glyphMetrics.Add("Oslash", new GlyphMetrics { GlyphName = "Oslash", Width = 600 });
            cc._glyphMetrics.Add("OE", new GlyphMetrics { GlyphName = "OE", Width = 600 });
            cc._glyphMetrics.Add("ordmasculine", new GlyphMetrics { GlyphName = "ordmasculine", Width = 600 });
            cc._glyphMetrics.Add("ae", new GlyphMetrics { GlyphName = "ae", Width = 600 });
            // dotlessi is a separate key from i with the same width. A caller that places an
            // accent over a dotless i gets 600 for the base, plus 600 more only if the accent is
            // measured as its own glyph.
            cc._glyphMetrics.Add("dotlessi", new GlyphMetrics { GlyphName = "dotlessi", Width = 600 });
            cc._glyphMetrics.Add("lslash", new GlyphMetrics { GlyphName = "lslash", Width = 600 });
            cc._glyphMetrics.Add("oslash", new GlyphMetrics { GlyphName = "oslash", Width = 600 });
            cc._glyphMetrics.Add("oe", new GlyphMetrics { GlyphName = "oe", Width = 600 });
            cc._glyphMetrics.Add("germandbls", new GlyphMetrics { GlyphName = "germandbls", Width = 600 });
            // From here to the end, the accented and extra glyphs are in neither alphabetical nor
            // code order. Any lookup must go by key, never by position. New entries can be added
            // anywhere in this run, as long as each name stays unique.
            cc._glyphMetrics.Add("Idieresis", new GlyphMetrics { GlyphName = "Idieresis", Width = 600 });
            cc._glyphMetrics.Add("eacute", new GlyphMetrics { GlyphName = "eacute", Width = 600 });
            cc._glyphMetrics.Add("abreve", new GlyphMetrics { GlyphName = "abreve", Width = 600 });
            cc._glyphMetrics.Add("uhungarumlaut", new GlyphMetrics { GlyphName = "uhungarumlaut", Width = 600 });
            cc._glyphMetrics.Add("ecaron", new GlyphMetrics { GlyphName = "ecaron", Width = 600 });
            // Ydieresis here and ydieresis further down are a case-only pair. Each precomposed
            // accented letter measures 600 as one glyph, so "ÿ" costs the same as "y".
            cc._glyphMetrics.Add("Ydieresis", new GlyphMetrics { GlyphName = "Ydieresis", Width = 600 });
            cc._glyphMetrics.Add("divide", new GlyphMetrics { GlyphName = "divide", Width = 600 });
            cc._glyphMetrics.Add("Yacute", new GlyphMetrics { GlyphName = "Yacute", Width = 600 });
            cc._glyphMetrics.Add("Acircumflex", new GlyphMetrics { GlyphName = "Acircumflex", Width = 600 });
            cc._glyphMetrics.Add("aacute", new GlyphMetrics { GlyphName = "aacute", Width = 600 });
            cc._glyphMetrics.Add("Ucircumflex", new GlyphMetrics { GlyphName = "Ucircumflex", Width = 600 });
            cc._glyphMetrics.Add("yacute", new GlyphMetrics { GlyphName = "yacute", Width = 600 });
            // scommaaccent and scedilla are separate keys for two similar forms. A caller that
            // maps one character to either name gets 600 either way.
            cc._glyphMetrics.Add("scommaaccent", new GlyphMetrics { GlyphName = "scommaaccent", Width = 600 });
            cc._glyphMetrics.Add("ecircumflex", new GlyphMetrics { GlyphName = "ecircumflex", Width = 600 });
            cc._glyphMetrics.Add("Uring", new GlyphMetrics { GlyphName = "Uring", Width = 600 });
            cc._glyphMetrics.Add("Udieresis", new GlyphMetrics { GlyphName = "Udieresis", Width = 600 });
            cc._glyphMetrics.Add("aogonek", new GlyphMetrics { GlyphName = "aogonek", Width = 600 });
            cc._glyphMetrics.Add("Uacute", new GlyphMetrics { GlyphName = "Uacute", Width = 600 });
            cc._glyphMetrics.Add("uogonek", new GlyphMetrics { GlyphName = "uogonek", Width = 600 });
            cc._glyphMetrics.Add("Edieresis", new GlyphMetrics { GlyphName = "Edieresis", Width = 600 });
            // Dcroat here and dcroat further down form another pair that differs only by case.
            // Adding a key that already exists, in either case form, would create a duplicate of
            // an existing entry.
            cc._glyphMetrics.Add("Dcroat", new GlyphMetrics { GlyphName = "Dcroat", Width = 600 });
            // commaaccent is a standalone accent of 600, separate from the precomposed
            // comma-accent letters such as Ncommaaccent and Tcommaaccent. Those letters count once
            // at 600, not as a letter plus an accent.
            cc._glyphMetrics.Add("commaaccent", new GlyphMetrics { GlyphName = "commaaccent", Width = 600 });
            cc._glyphMetrics.Add("copyright", new GlyphMetrics { GlyphName = "copyright", Width = 600 });
            cc._glyphMetrics.Add("Emacron", new GlyphMetrics { GlyphName = "Emacron", Width = 600 });
            cc._glyphMetrics.Add("ccaron", new GlyphMetrics { GlyphName = "ccaron", Width = 600 });
            cc._glyphMetrics.Add("aring", new GlyphMetrics { GlyphName = "aring", Width = 600 });
            cc._glyphMetrics.Add("Ncommaaccent", new GlyphMetrics { GlyphName = "Ncommaaccent", Width = 600 });
            cc._glyphMetrics.Add("lacute", new GlyphMetrics { GlyphName = "lacute", Width = 600 });
            cc._glyphMetrics.Add("agrave", new GlyphMetrics { GlyphName = "agrave", Width = 600 });
            cc._glyphMetrics.Add("Tcommaaccent", new GlyphMetrics { GlyphName = "Tcommaaccent", Width = 600 });
            cc._glyphMetrics.Add("Cacute", new GlyphMetrics { GlyphName = "Cacute", Width = 600 });
            cc._glyphMetrics.Add("atilde", new GlyphMetrics { GlyphName = "atilde", Width = 600 });
            cc._glyphMetrics.Add("Edotaccent", new GlyphMetrics { GlyphName = "Edotaccent", Width = 600 });
            cc._glyphMetrics.Add("scaron", new GlyphMetrics { GlyphName = "scaron", Width = 600 });
            cc._glyphMetrics.Add("scedilla", new GlyphMetrics { GlyphName = "scedilla", Width = 600 });
            cc._glyphMetrics.Add("iacute", new GlyphMetrics { GlyphName = "iacute", Width = 600 });
            // lozenge is the first of several math and symbol names spread through this run, along
            // with partialdiff, summation, Delta, radical, notequal, lessequal, greaterequal and
            // minus. All share the 600 width, so a formula is measured purely by its glyph count.
            cc._glyphMetrics.Add("lozenge", new GlyphMetrics { GlyphName = "lozenge", Width = 600 });
            cc._glyphMetrics.Add("Rcaron", new GlyphMetrics { GlyphName = "Rcaron", Width = 600 });
            cc._glyphMetrics.Add("Gcommaaccent", new GlyphMetrics { GlyphName = "Gcommaaccent", Width = 600 });
            cc._glyphMetrics.Add("ucircumflex", new GlyphMetrics { GlyphName = "ucircumflex", Width = 600 });
            cc._glyphMetrics.Add("acircumflex", new GlyphMetrics { GlyphName = "acircumflex", Width = 600 });
            cc._glyphMetrics.Add("Amacron", new GlyphMetrics { GlyphName = "Amacron", Width = 600 });
            cc._glyphMetrics.Add("rcaron", new GlyphMetrics { GlyphName = "rcaron", Width = 600 });
            cc._glyphMetrics.Add("ccedilla", new GlyphMetrics { GlyphName = "ccedilla", Width = 600 });
            cc._glyphMetrics.Add("Zdotaccent", new GlyphMetrics { GlyphName = "Zdotaccent", Width = 600 });
            // Thorn and thorn, like Eth and eth, are case-only pairs. The table holds both forms,
            // so case mapping never changes a measured width.
            cc._glyphMetrics.Add("Thorn", new GlyphMetrics { GlyphName = "Thorn", Width = 600 });
            cc._glyphMetrics.Add("Omacron", new GlyphMetrics { GlyphName = "Omacron", Width = 600 });
            cc._glyphMetrics.Add("Racute", new GlyphMetrics { GlyphName = "Racute", Width = 600 });
            cc._glyphMetrics.Add("Sacute", new GlyphMetrics { GlyphName = "Sacute", Width = 600 });
            cc._glyphMetrics.Add("dcaron", new GlyphMetrics { GlyphName = "dcaron", Width = 600 });
            cc._glyphMetrics.Add("Umacron", new GlyphMetrics { GlyphName = "Umacron", Width = 600 });
            cc._glyphMetrics.Add("uring", new GlyphMetrics { GlyphName = "uring", Width = 600 });
            // threesuperior, twosuperior and onesuperior are single glyphs of 600. Superscript "2"
            // written as twosuperior is 600, the same as a normal two, so the line width does not
            // change.
            cc._glyphMetrics.Add("threesuperior", new GlyphMetrics { GlyphName = "threesuperior", Width = 600 });
            cc._glyphMetrics.Add("Ograve", new GlyphMetrics { GlyphName = "Ograve", Width = 600 });
            cc._glyphMetrics.Add("Agrave", new GlyphMetrics { GlyphName = "Agrave", Width = 600 });
            cc._glyphMetrics.Add("Abreve", new GlyphMetrics { GlyphName = "Abreve", Width = 600 });
            cc._glyphMetrics.Add("multiply", new GlyphMetrics { GlyphName = "multiply", Width = 600 });
            cc._glyphMetrics.Add("uacute", new GlyphMetrics { GlyphName = "uacute", Width = 600 });
            cc._glyphMetrics.Add("Tcaron", new GlyphMetrics { GlyphName = "Tcaron", Width = 600 });
            // partialdiff and the later summation, Delta and radical are symbol glyphs with the
            // same 600 advance. A run of three such symbols is 1800 units.
            cc._glyphMetrics.Add("partialdiff", new GlyphMetrics { GlyphName = "partialdiff", Width = 600 });
            cc._glyphMetrics.Add("ydieresis", new GlyphMetrics { GlyphName = "ydieresis", Width = 600 });
            cc._glyphMetrics.Add("Nacute", new GlyphMetrics { GlyphName = "Nacute", Width = 600 });
            cc._glyphMetrics.Add("icircumflex", new GlyphMetrics { GlyphName = "icircumflex", Width = 600 });
            cc._glyphMetrics.Add("Ecircumflex", new GlyphMetrics { GlyphName = "Ecircumflex", Width = 600 });
            cc._glyphMetrics.Add("adieresis", new GlyphMetrics { GlyphName = "adieresis", Width = 600 });
            cc._glyphMetrics.Add("edieresis", new GlyphMetrics { GlyphName = "edieresis", Width = 600 });
            cc._glyphMetrics.Add("cacute", new GlyphMetrics { GlyphName = "cacute", Width = 600 });
            cc._glyphMetrics.Add("nacute", new GlyphMetrics { GlyphName = "nacute", Width = 600 });
            cc._glyphMetrics.Add("umacron", new GlyphMetrics { GlyphName = "umacron", Width = 600 });
            cc._glyphMetrics.Add("Ncaron", new GlyphMetrics { GlyphName = "Ncaron", Width = 600 });
            cc._glyphMetrics.Add("Iacute", new GlyphMetrics { GlyphName = "Iacute", Width = 600 });
            // plusminus, brokenbar and registered are single symbols. Each replaces what might
            // otherwise be written as several ASCII characters. For example, plusminus is 600,
            // while "+/-" is 3 × 600 = 1800.
            cc._glyphMetrics.Add("plusminus", new GlyphMetrics { GlyphName = "plusminus", Width = 600 });
            cc._glyphMetrics.Add("brokenbar", new GlyphMetrics { GlyphName = "brokenbar", Width = 600 });
            cc._glyphMetrics.Add("registered", new GlyphMetrics { GlyphName = "registered", Width = 600 });
            cc._glyphMetrics.Add("Gbreve", new GlyphMetrics { GlyphName = "Gbreve", Width = 600 });
            cc._glyphMetrics.Add("Idotaccent", new GlyphMetrics { GlyphName = "Idotaccent", Width = 600 });
            cc._glyphMetrics.Add("summation", new GlyphMetrics { GlyphName = "summation", Width = 600 });
            cc._glyphMetrics.Add("Egrave", new GlyphMetrics { GlyphName = "Egrave", Width = 600 });
            cc._glyphMetrics.Add("racute", new GlyphMetrics { GlyphName = "racute", Width = 600 });
            cc._glyphMetrics.Add("omacron", new GlyphMetrics { GlyphName = "omacron", Width = 600 });
            cc._glyphMetrics.Add("Zacute", new GlyphMetrics { GlyphName = "Zacute", Width = 600 });
            cc._glyphMetrics.Add("Zcaron", new GlyphMetrics { GlyphName = "Zcaron", Width = 600 });
            cc._glyphMetrics.Add("greaterequal", new GlyphMetrics { GlyphName = "greaterequal", Width = 600 });
            cc._glyphMetrics.Add("Eth", new GlyphMetrics { GlyphName = "Eth", Width = 600 });
            cc._glyphMetrics.Add("Ccedilla", new GlyphMetrics { GlyphName = "Ccedilla", Width = 600 });
            cc._glyphMetrics.Add("lcommaaccent", new GlyphMetrics { GlyphName = "lcommaaccent", Width = 600 });
            cc._glyphMetrics.Add("tcaron", new GlyphMetrics { GlyphName = "tcaron", Width = 600 });
            cc._glyphMetrics.Add("eogonek", new GlyphMetrics { GlyphName = "eogonek", Width = 600 });
            cc._glyphMetrics.Add("Uogonek", new GlyphMetrics { GlyphName = "Uogonek", Width = 600 });
            cc._glyphMetrics.Add("Aacute", new GlyphMetrics { GlyphName = "Aacute", Width = 600 });
            cc._glyphMetrics.Add("Adieresis", new GlyphMetrics { GlyphName = "Adieresis", Width = 600 });
            cc._glyphMetrics.Add("egrave", new GlyphMetrics { GlyphName = "egrave", Width = 600 });
            cc._glyphMetrics.Add("zacute", new GlyphMetrics { GlyphName = "zacute", Width = 600 });
            cc._glyphMetrics.Add("iogonek", new GlyphMetrics { GlyphName = "iogonek", Width = 600 });
            cc._glyphMetrics.Add("Oacute", new GlyphMetrics { GlyphName = "Oacute", Width = 600 });
            cc._glyphMetrics.Add("oacute", new GlyphMetrics { GlyphName = "oacute", Width = 600 });
            cc._glyphMetrics.Add("amacron", new GlyphMetrics { GlyphName = "amacron", Width = 600 });
            cc._glyphMetrics.Add("sacute", new GlyphMetrics { GlyphName = "sacute", Width = 600 });
            cc._glyphMetrics.Add("idieresis", new GlyphMetrics { GlyphName = "idieresis", Width = 600 });
            cc._glyphMetrics.Add("Ocircumflex", new GlyphMetrics { GlyphName = "Ocircumflex", Width = 600 });
            cc._glyphMetrics.Add("Ugrave", new GlyphMetrics { GlyphName = "Ugrave", Width = 600 });
            // The Delta key begins with a capital. Because lookups are by exact name, a request
            // for "delta" in lowercase would not match this entry.
            cc._glyphMetrics.Add("Delta", new GlyphMetrics { GlyphName = "Delta", Width = 600 });
            cc._glyphMetrics.Add("thorn", new GlyphMetrics { GlyphName = "thorn", Width = 600 });
            cc._glyphMetrics.Add("twosuperior", new GlyphMetrics { GlyphName = "twosuperior", Width = 600 });
            cc._glyphMetrics.Add("Odieresis", new GlyphMetrics { GlyphName = "Odieresis", Width = 600 });
            cc._glyphMetrics.Add("mu", new GlyphMetrics { GlyphName = "mu", Width = 600 });
            cc._glyphMetrics.Add("igrave", new GlyphMetrics { GlyphName = "igrave", Width = 600 });
            cc._glyphMetrics.Add("ohungarumlaut", new GlyphMetrics { GlyphName = "ohungarumlaut", Width = 600 });
            cc._glyphMetrics.Add("Eogonek", new GlyphMetrics { GlyphName = "Eogonek", Width = 600 });
            cc._glyphMetrics.Add("dcroat", new GlyphMetrics { GlyphName = "dcroat", Width = 600 });
            // threequarters, onehalf and onequarter are one glyph each at 600. Writing the same
            // value as "3/4" takes three glyphs and 1800 units.
            cc._glyphMetrics.Add("threequarters", new GlyphMetrics { GlyphName = "threequarters", Width = 600 });
            cc._glyphMetrics.Add("Scedilla", new GlyphMetrics { GlyphName = "Scedilla", Width = 600 });
            cc._glyphMetrics.Add("lcaron", new GlyphMetrics { GlyphName = "lcaron", Width = 600 });
            cc._glyphMetrics.Add("Kcommaaccent", new GlyphMetrics { GlyphName = "Kcommaaccent", Width = 600 });
            cc._glyphMetrics.Add("Lacute", new GlyphMetrics { GlyphName = "Lacute", Width = 600 });
            cc._glyphMetrics.Add("trademark", new GlyphMetrics { GlyphName = "trademark", Width = 600 });
            cc._glyphMetrics.Add("edotaccent", new GlyphMetrics { GlyphName = "edotaccent", Width = 600 });
            cc._glyphMetrics.Add("Igrave", new GlyphMetrics { GlyphName = "Igrave", Width = 600 });
            cc._glyphMetrics.Add("Imacron", new GlyphMetrics { GlyphName = "Imacron", Width = 600 });
            cc._glyphMetrics.Add("Lcaron", new GlyphMetrics { GlyphName = "Lcaron", Width = 600 });
            // onehalf is 600 wide, like the other fractions. lessequal right after it is another
            // symbol in the same scattered group, with the same width.
            cc._glyphMetrics.Add("onehalf", new GlyphMetrics { GlyphName = "onehalf", Width = 600 });
            cc._glyphMetrics.Add("lessequal", new GlyphMetrics { GlyphName = "lessequal", Width = 600 });
            cc._glyphMetrics.Add("ocircumflex", new GlyphMetrics { GlyphName = "ocircumflex", Width = 600 });
            cc._glyphMetrics.Add("ntilde", new GlyphMetrics { GlyphName = "ntilde", Width = 600 });
            cc._glyphMetrics.Add("Uhungarumlaut", new GlyphMetrics { GlyphName = "Uhungarumlaut", Width = 600 });
            cc._glyphMetrics.Add("Eacute", new GlyphMetrics { GlyphName = "Eacute", Width = 600 });
            cc._glyphMetrics.Add("emacron", new GlyphMetrics { GlyphName = "emacron", Width = 600 });
            cc._glyphMetrics.Add("gbreve", new GlyphMetrics { GlyphName = "gbreve", Width = 600 });
            cc._glyphMetrics.Add("onequarter", new GlyphMetrics { GlyphName = "onequarter", Width = 600 });
            cc._glyphMetrics.Add("Scaron", new GlyphMetrics { GlyphName = "Scaron", Width = 600 });
            cc._glyphMetrics.Add("Scommaaccent", new GlyphMetrics { GlyphName = "Scommaaccent", Width = 600 });
            cc._glyphMetrics.Add("Ohungarumlaut", new GlyphMetrics { GlyphName = "Ohungarumlaut", Width = 600 });
            // degree and the nearby radical are single symbol glyphs with a 600 advance. A value
            // with a degree sign, such as "90" plus degree, is 3 × 600 = 1800 units.
            cc._glyphMetrics.Add("degree", new GlyphMetrics { GlyphName = "degree", Width = 600 });
            cc._glyphMetrics.Add("ograve", new GlyphMetrics { GlyphName = "ograve", Width = 600 });
            cc._glyphMetrics.Add("Ccaron", new GlyphMetrics { GlyphName = "Ccaron", Width = 600 });
            cc._glyphMetrics.Add("ugrave", new GlyphMetrics { GlyphName = "ugrave", Width = 600 });
            cc._glyphMetrics.Add("radical", new GlyphMetrics { GlyphName = "radical", Width = 600 });
            cc._glyphMetrics.Add("Dcaron", new GlyphMetrics { GlyphName = "Dcaron", Width = 600 });
            cc._glyphMetrics.Add("rcommaaccent", new GlyphMetrics { GlyphName = "rcommaaccent", Width = 600 });
            cc._glyphMetrics.Add("Ntilde", new GlyphMetrics { GlyphName = "Ntilde", Width = 600 });
            cc._glyphMetrics.Add("otilde", new GlyphMetrics { GlyphName = "otilde", Width = 600 });
            cc._glyphMetrics.Add("Rcommaaccent", new GlyphMetrics { GlyphName = "Rcommaaccent", Width = 600 });
            cc._glyphMetrics.Add("Lcommaaccent", new GlyphMetrics { GlyphName = "Lcommaaccent", Width = 600 });
            cc._glyphMetrics.Add("Atilde", new GlyphMetrics { GlyphName = "Atilde", Width = 600 });
            cc._glyphMetrics.Add("Aogonek", new GlyphMetrics { GlyphName = "Aogonek", Width = 600 });
            cc._glyphMetrics.Add("Aring", new GlyphMetrics { GlyphName = "Aring", Width = 600 });
            cc._glyphMetrics.Add("Otilde", new GlyphMetrics { GlyphName = "Otilde", Width = 600 });
            cc._glyphMetrics.Add("zdotaccent", new GlyphMetrics { GlyphName = "zdotaccent", Width = 600 });
            cc._glyphMetrics.Add("Ecaron", new GlyphMetrics { GlyphName = "Ecaron", Width = 600 });
            cc._glyphMetrics.Add("Iogonek", new GlyphMetrics { GlyphName = "Iogonek", Width = 600 });
            cc._glyphMetrics.Add("kcommaaccent", new GlyphMetrics { GlyphName = "kcommaaccent", Width = 600 });
            // minus is a separate key from hyphen. Both are 600, so choosing the true minus sign
            // over a hyphen for negative numbers does not move any later character.
            cc._glyphMetrics.Add("minus", new GlyphMetrics { GlyphName = "minus", Width = 600 });
            cc._glyphMetrics.Add("Icircumflex", new GlyphMetrics { GlyphName = "Icircumflex", Width = 600 });
            cc._glyphMetrics.Add("ncaron", new GlyphMetrics { GlyphName = "ncaron", Width = 600 });
            cc._glyphMetrics.Add("tcommaaccent", new GlyphMetrics { GlyphName = "tcommaaccent", Width = 600 });
            cc._glyphMetrics.Add("logicalnot", new GlyphMetrics { GlyphName = "logicalnot", Width = 600 });
            cc._glyphMetrics.Add("odieresis", new GlyphMetrics { GlyphName = "odieresis", Width = 600 });
            cc._glyphMetrics.Add("udieresis", new GlyphMetrics { GlyphName = "udieresis", Width = 600 });
            // notequal and logicalnot round out the math symbols. A two-character "!=" is 1200
            // units, while notequal alone is 600.
            cc._glyphMetrics.Add("notequal", new GlyphMetrics { GlyphName = "notequal", Width = 600 });
            cc._glyphMetrics.Add("gcommaaccent", new GlyphMetrics { GlyphName = "gcommaaccent", Width = 600 });
            cc._glyphMetrics.Add("eth", new GlyphMetrics { GlyphName = "eth", Width = 600 });
            cc._glyphMetrics.Add("zcaron", new GlyphMetrics { GlyphName = "zcaron", Width = 600 });
            cc._glyphMetrics.Add("ncommaaccent", new GlyphMetrics { GlyphName = "ncommaaccent", Width = 600 });
            // onesuperior completes the three superior digits, which are scattered through the
            // list rather than kept together. Each one is 600.
            cc._glyphMetrics.Add("onesuperior", new GlyphMetrics { GlyphName = "onesuperior", Width = 600 });
            cc._glyphMetrics.Add("imacron", new GlyphMetrics { GlyphName = "imacron", Width = 600 });
            cc._glyphMetrics.Add("Euro", new GlyphMetrics { GlyphName = "Euro", Width = 600 });
            // The filled instance goes back to the caller with its name and all 315 widths set.
            // Nothing else on the object is touched here, so any other field keeps the value the
            // constructor gave it.
            return cc;
        }
    }
}
