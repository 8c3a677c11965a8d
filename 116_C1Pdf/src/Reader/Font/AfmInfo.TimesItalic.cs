/*
 * Builds a fixed table of glyph widths for the Times-Italic font, so text in that font can be
 * measured without reading a font metrics file. A private static factory on the partial AfmInfo
 * class creates a fresh instance, sets its font name, fills its glyph table with 315 name-to-width
 * entries, and returns it. Glyph names are the keys, and each value carries the same name plus an
 * advance width in the 1000-units-per-em system of the AFM format. The method has no inputs,
 * branches or shared state, and no call order is needed: each call builds and returns a separate
 * object.
 */
namespace C1.Pdf.Reader.Font
{
    internal partial class AfmInfo
    {
        /// <summary>
        /// Returns a newly built AfmInfo on every call rather than a cached one, so a caller that
        /// changes the result cannot affect the table later calls return. Holding on to one
        /// instance is left to whoever calls this. Because the method is private and static, only
        /// code inside AfmInfo can reach it, and it writes fields declared in the other partial
        /// parts of the class. It takes no arguments and checks nothing, so its result depends only
        /// on the entries listed below.
        /// </summary>
        static private AfmInfo CreateTimesItalic()
        {
            // The default constructor does all setup except the two fields written afterwards,
            // _fontName and _glyphMetrics. The constructor must leave _glyphMetrics as a usable
            // collection, or the first Add below fails with a NullReferenceException before any
            // entry is stored.
            AfmInfo f = new AfmInfo();
            // The name is stored exactly as written, with its hyphen and capitals. The verbatim @
            // prefix changes nothing here, or in any glyph name below, because none of these
            // strings contains a backslash or a quote.
            f._fontName = @"Times-Italic";
            // Every entry follows one pattern: the key passed to Add equals the GlyphName inside
            // the value, so a metric found by key reports the same name it was stored under. Only
            // GlyphName and Width are set, and any other member of GlyphMetrics keeps its default.
            // Widths use the AFM scale of 1000 units per em, so this space, at 250 units, advances
            // 250 × 12 / 1000 = 3 points at a 12-point size.
            f._glyphMetrics.Add(@"space", new AfmInfo.GlyphMetrics { GlyphName = @"space", Width = 250, });
            // From space through asciitilde, the entries follow printable ASCII order, character
            // codes 32 to 126. That block has 95 entries, one per code, which makes a gap or a
            // repeated name in this part easy to spot.
            f._glyphMetrics.Add(@"exclam", new AfmInfo.GlyphMetrics { GlyphName = @"exclam", Width = 333, });
            f._glyphMetrics.Add(@"quotedbl", new AfmInfo.GlyphMetrics { GlyphName = @"quotedbl", Width = 420, });
            f._glyphMetrics.Add(@"numbersign", new AfmInfo.GlyphMetrics { GlyphName = @"numbersign", Width = 500, });
            f._glyphMetrics.Add(@"dollar", new AfmInfo.GlyphMetrics { GlyphName = @"dollar", Width = 500, });
            f._glyphMetrics.Add(@"percent", new AfmInfo.GlyphMetrics { GlyphName = @"percent", Width = 833, });
            f._glyphMetrics.Add(@"ampersand", new AfmInfo.GlyphMetrics { GlyphName = @"ampersand", Width = 778, });
            // The slot for code 39 holds quoteright, not quotesingle, and the slot for code 96
            // further down holds quoteleft. Both are 333 wide. The separate quotesingle entry
            // later is only 214 wide, so an apostrophe is measured differently depending on which
            // glyph name a caller maps it to.
            f._glyphMetrics.Add(@"quoteright", new AfmInfo.GlyphMetrics { GlyphName = @"quoteright", Width = 333, });
            f._glyphMetrics.Add(@"parenleft", new AfmInfo.GlyphMetrics { GlyphName = @"parenleft", Width = 333, });
            f._glyphMetrics.Add(@"parenright", new AfmInfo.GlyphMetrics { GlyphName = @"parenright", Width = 333, });
            f._glyphMetrics.Add(@"asterisk", new AfmInfo.GlyphMetrics { GlyphName = @"asterisk", Width = 500, });
            // The symbols plus, less, equal and greater share 675 units, as do multiply, divide,
            // plusminus, minus and logicalnot later on. A row of these operators therefore has a
            // width that depends only on how many there are: five of them at 10 points take 5 ×
            // 675 × 10 / 1000 = 33.75 points.
            f._glyphMetrics.Add(@"plus", new AfmInfo.GlyphMetrics { GlyphName = @"plus", Width = 675, });
            f._glyphMetrics.Add(@"comma", new AfmInfo.GlyphMetrics { GlyphName = @"comma", Width = 250, });
            f._glyphMetrics.Add(@"hyphen", new AfmInfo.GlyphMetrics { GlyphName = @"hyphen", Width = 333, });
            f._glyphMetrics.Add(@"period", new AfmInfo.GlyphMetrics { GlyphName = @"period", Width = 250, });
            f._glyphMetrics.Add(@"slash", new AfmInfo.GlyphMetrics { GlyphName = @"slash", Width = 278, });
            // All ten digits, zero through nine, are 500 units wide, so a number's width depends
            // only on its digit count. At 10 points, 3857 and 1111 both take 4 × 500 × 10 / 1000 =
            // 20 points, which keeps columns of figures aligned.
            f._glyphMetrics.Add(@"zero", new AfmInfo.GlyphMetrics { GlyphName = @"zero", Width = 500, });
            f._glyphMetrics.Add(@"one", new AfmInfo.GlyphMetrics { GlyphName = @"one", Width = 500, });
            f._glyphMetrics.Add(@"two", new AfmInfo.GlyphMetrics { GlyphName = @"two", Width = 500, });
            f._glyphMetrics.Add(@"three", new AfmInfo.GlyphMetrics { GlyphName = @"three", Width = 500, });
            f._glyphMetrics.Add(@"four", new AfmInfo.GlyphMetrics { GlyphName = @"four", Width = 500, });
            f._glyphMetrics.Add(@"five", new AfmInfo.GlyphMetrics { GlyphName = @"five", Width = 500, });
            f._glyphMetrics.Add(@"six", new AfmInfo.GlyphMetrics { GlyphName = @"six", Width = 500, });
            f._glyphMetrics.Add(@"seven", new AfmInfo.GlyphMetrics { GlyphName = @"seven", Width = 500, });
            f._glyphMetrics.Add(@"eight", new AfmInfo.GlyphMetrics { GlyphName = @"eight", Width = 500, });
            f._glyphMetrics.Add(@"nine", new AfmInfo.GlyphMetrics { GlyphName = @"nine", Width = 500, });
            f._glyphMetrics.Add(@"colon", new AfmInfo.GlyphMetrics { GlyphName = @"colon", Width = 333, });
            f._glyphMetrics.Add(@"semicolon", new AfmInfo.GlyphMetrics { GlyphName = @"semicolon", Width = 333, });
            f._glyphMetrics.Add(@"less", new AfmInfo.GlyphMetrics { GlyphName = @"less", Width = 675, });
            f._glyphMetrics.Add(@"equal", new AfmInfo.GlyphMetrics { GlyphName = @"equal", Width = 675, });
            f._glyphMetrics.Add(@"greater", new AfmInfo.GlyphMetrics { GlyphName = @"greater", Width = 675, });
            f._glyphMetrics.Add(@"question", new AfmInfo.GlyphMetrics { GlyphName = @"question", Width = 500, });
            f._glyphMetrics.Add(@"at", new AfmInfo.GlyphMetrics { GlyphName = @"at", Width = 920, });
            f._glyphMetrics.Add(@"A", new AfmInfo.GlyphMetrics { GlyphName = @"A", Width = 611, });
            f._glyphMetrics.Add(@"B", new AfmInfo.GlyphMetrics { GlyphName = @"B", Width = 611, });
            f._glyphMetrics.Add(@"C", new AfmInfo.GlyphMetrics { GlyphName = @"C", Width = 667, });
            f._glyphMetrics.Add(@"D", new AfmInfo.GlyphMetrics { GlyphName = @"D", Width = 722, });
            f._glyphMetrics.Add(@"E", new AfmInfo.GlyphMetrics { GlyphName = @"E", Width = 611, });
            f._glyphMetrics.Add(@"F", new AfmInfo.GlyphMetrics { GlyphName = @"F", Width = 611, });
            f._glyphMetrics.Add(@"G", new AfmInfo.GlyphMetrics { GlyphName = @"G", Width = 722, });
            f._glyphMetrics.Add(@"H", new AfmInfo.GlyphMetrics { GlyphName = @"H", Width = 722, });
            f._glyphMetrics.Add(@"I", new AfmInfo.GlyphMetrics { GlyphName = @"I", Width = 333, });
            f._glyphMetrics.Add(@"J", new AfmInfo.GlyphMetrics { GlyphName = @"J", Width = 444, });
            f._glyphMetrics.Add(@"K", new AfmInfo.GlyphMetrics { GlyphName = @"K", Width = 667, });
            f._glyphMetrics.Add(@"L", new AfmInfo.GlyphMetrics { GlyphName = @"L", Width = 556, });
            f._glyphMetrics.Add(@"M", new AfmInfo.GlyphMetrics { GlyphName = @"M", Width = 833, });
            f._glyphMetrics.Add(@"N", new AfmInfo.GlyphMetrics { GlyphName = @"N", Width = 667, });
            f._glyphMetrics.Add(@"O", new AfmInfo.GlyphMetrics { GlyphName = @"O", Width = 722, });
            f._glyphMetrics.Add(@"P", new AfmInfo.GlyphMetrics { GlyphName = @"P", Width = 611, });
            f._glyphMetrics.Add(@"Q", new AfmInfo.GlyphMetrics { GlyphName = @"Q", Width = 722, });
            f._glyphMetrics.Add(@"R", new AfmInfo.GlyphMetrics { GlyphName = @"R", Width = 611, });
            f._glyphMetrics.Add(@"S", new AfmInfo.GlyphMetrics { GlyphName = @"S", Width = 500, });
            // Worked example using this table: the word Times sums T 556, i 278, m 722, e 444 and
            // s 389 to 2389 units. At 10 points that is 2389 × 10 / 1000 = 23.89 points. Widths
            // are simply added, with no kerning pairs read or applied in this method.
            f._glyphMetrics.Add(@"T", new AfmInfo.GlyphMetrics { GlyphName = @"T", Width = 556, });
            f._glyphMetrics.Add(@"U", new AfmInfo.GlyphMetrics { GlyphName = @"U", Width = 722, });
            f._glyphMetrics.Add(@"V", new AfmInfo.GlyphMetrics { GlyphName = @"V", Width = 611, });
            f._glyphMetrics.Add(@"W", new AfmInfo.GlyphMetrics { GlyphName = @"W", Width = 833, });
            f._glyphMetrics.Add(@"X", new AfmInfo.GlyphMetrics { GlyphName = @"X", Width = 611, });
            f._glyphMetrics.Add(@"Y", new AfmInfo.GlyphMetrics { GlyphName = @"Y", Width = 556, });
            f._glyphMetrics.Add(@"Z", new AfmInfo.GlyphMetrics { GlyphName = @"Z", Width = 556, });
            f._glyphMetrics.Add(@"bracketleft", new AfmInfo.GlyphMetrics { GlyphName = @"bracketleft", Width = 389, });
            f._glyphMetrics.Add(@"backslash", new AfmInfo.GlyphMetrics { GlyphName = @"backslash", Width = 278, });
            f._glyphMetrics.Add(@"bracketright", new AfmInfo.GlyphMetrics { GlyphName = @"bracketright", Width = 389, });
            f._glyphMetrics.Add(@"asciicircum", new AfmInfo.GlyphMetrics { GlyphName = @"asciicircum", Width = 422, });
            f._glyphMetrics.Add(@"underscore", new AfmInfo.GlyphMetrics { GlyphName = @"underscore", Width = 500, });
            f._glyphMetrics.Add(@"quoteleft", new AfmInfo.GlyphMetrics { GlyphName = @"quoteleft", Width = 333, });
            // Lower-case widths run from 278 for f, i, j, l and t up to 722 for m. Several letters
            // share 500 (a, b, d, g, h, n, o, p, q, u), so a string made only of those letters
            // measures 0.5 em per character.
            f._glyphMetrics.Add(@"a", new AfmInfo.GlyphMetrics { GlyphName = @"a", Width = 500, });
            f._glyphMetrics.Add(@"b", new AfmInfo.GlyphMetrics { GlyphName = @"b", Width = 500, });
            f._glyphMetrics.Add(@"c", new AfmInfo.GlyphMetrics { GlyphName = @"c", Width = 444, });
            f._glyphMetrics.Add(@"d", new AfmInfo.GlyphMetrics { GlyphName = @"d", Width = 500, });
            f._glyphMetrics.Add(@"e", new AfmInfo.GlyphMetrics { GlyphName = @"e", Width = 444, });
            f._glyphMetrics.Add(@"f", new AfmInfo.GlyphMetrics { GlyphName = @"f", Width = 278, });
            f._glyphMetrics.Add(@"g", new AfmInfo.GlyphMetrics { GlyphName = @"g", Width = 500, });
            f._glyphMetrics.Add(@"h", new AfmInfo.GlyphMetrics { GlyphName = @"h", Width = 500, });
            f._glyphMetrics.Add(@"i", new AfmInfo.GlyphMetrics { GlyphName = @"i", Width = 278, });
            f._glyphMetrics.Add(@"j", new AfmInfo.GlyphMetrics { GlyphName = @"j", Width = 278, });
            f._glyphMetrics.Add(@"k", new AfmInfo.GlyphMetrics { GlyphName = @"k", Width = 444, });
            f._glyphMetrics.Add(@"l", new AfmInfo.GlyphMetrics { GlyphName = @"l", Width = 278, });
            f._glyphMetrics.Add(@"m", new AfmInfo.GlyphMetrics { GlyphName = @"m", Width = 722, });
            f._glyphMetrics.Add(@"n", new AfmInfo.GlyphMetrics { GlyphName = @"n", Width = 500, });
            f._glyphMetrics.Add(@"o", new AfmInfo.GlyphMetrics { GlyphName = @"o", Width = 500, });
            f._glyphMetrics.Add(@"p", new AfmInfo.GlyphMetrics { GlyphName = @"p", Width = 500, });
            f._glyphMetrics.Add(@"q", new AfmInfo.GlyphMetrics { GlyphName = @"q", Width = 500, });
            f._glyphMetrics.Add(@"r", new AfmInfo.GlyphMetrics { GlyphName = @"r", Width = 389, });
            f._glyphMetrics.Add(@"s", new AfmInfo.GlyphMetrics { GlyphName = @"s", Width = 389, });
            f._glyphMetrics.Add(@"t", new AfmInfo.GlyphMetrics { GlyphName = @"t", Width = 278, });
            f._glyphMetrics.Add(@"u", new AfmInfo.GlyphMetrics { GlyphName = @"u", Width = 500, });
            f._glyphMetrics.Add(@"v", new AfmInfo.GlyphMetrics { GlyphName = @"v", Width = 444, });
            f._glyphMetrics.Add(@"w", new AfmInfo.GlyphMetrics { GlyphName = @"w", Width = 667, });
            f._glyphMetrics.Add(@"x", new AfmInfo.GlyphMetrics { GlyphName = @"x", Width = 444, });
            f._glyphMetrics.Add(@"y", new AfmInfo.GlyphMetrics { GlyphName = @"y", Width = 444, });
            f._glyphMetrics.Add(@"z", new AfmInfo.GlyphMetrics { GlyphName = @"z", Width = 389, });
            f._glyphMetrics.Add(@"braceleft", new AfmInfo.GlyphMetrics { GlyphName = @"braceleft", Width = 400, });
            // bar and brokenbar, which comes later, are both 275 wide. This makes bar the
            // narrowest glyph in the ASCII block apart from the quotes and punctuation of similar
            // size.
            f._glyphMetrics.Add(@"bar", new AfmInfo.GlyphMetrics { GlyphName = @"bar", Width = 275, });
            f._glyphMetrics.Add(@"braceright", new AfmInfo.GlyphMetrics { GlyphName = @"braceright", Width = 400, });
            // asciitilde closes the run for codes 32 to 126. The entries after it follow no
            // character-code order.
            f._glyphMetrics.Add(@"asciitilde", new AfmInfo.GlyphMetrics { GlyphName = @"asciitilde", Width = 541, });
            // From exclamdown onward, the list covers glyphs outside ASCII: inverted punctuation,
            // currency signs, typographic quotes and guillemets, ligatures, dashes, daggers,
            // bullets and spacing accents. After those come the Latin letters with accents and a
            // few math symbols.
            f._glyphMetrics.Add(@"exclamdown", new AfmInfo.GlyphMetrics { GlyphName = @"exclamdown", Width = 389, });
            f._glyphMetrics.Add(@"cent", new AfmInfo.GlyphMetrics { GlyphName = @"cent", Width = 500, });
            f._glyphMetrics.Add(@"sterling", new AfmInfo.GlyphMetrics { GlyphName = @"sterling", Width = 500, });
            // fraction is the narrowest entry in the table at 167 units, and perthousand is the
            // widest at 1000. Every width here therefore lies between 167 and 1000, and none is
            // zero or negative, so every listed glyph advances the pen by a positive amount.
            f._glyphMetrics.Add(@"fraction", new AfmInfo.GlyphMetrics { GlyphName = @"fraction", Width = 167, });
            f._glyphMetrics.Add(@"yen", new AfmInfo.GlyphMetrics { GlyphName = @"yen", Width = 500, });
            f._glyphMetrics.Add(@"florin", new AfmInfo.GlyphMetrics { GlyphName = @"florin", Width = 500, });
            f._glyphMetrics.Add(@"section", new AfmInfo.GlyphMetrics { GlyphName = @"section", Width = 500, });
            f._glyphMetrics.Add(@"currency", new AfmInfo.GlyphMetrics { GlyphName = @"currency", Width = 500, });
            // quotesingle is the plain straight quote at 214 units, narrower than the curly
            // quoteright at 333. quotedblleft, quotedblright and quotedblbase are each 556 wide,
            // while quotedbl in the ASCII block is 420.
            f._glyphMetrics.Add(@"quotesingle", new AfmInfo.GlyphMetrics { GlyphName = @"quotesingle", Width = 214, });
            f._glyphMetrics.Add(@"quotedblleft", new AfmInfo.GlyphMetrics { GlyphName = @"quotedblleft", Width = 556, });
            f._glyphMetrics.Add(@"guillemotleft", new AfmInfo.GlyphMetrics { GlyphName = @"guillemotleft", Width = 500, });
            f._glyphMetrics.Add(@"guilsinglleft", new AfmInfo.GlyphMetrics { GlyphName = @"guilsinglleft", Width = 333, });
            f._glyphMetrics.Add(@"guilsinglright", new AfmInfo.GlyphMetrics { GlyphName = @"guilsinglright", Width = 333, });
            // The fi and fl ligatures are 500 each. That is narrower than the 556 that f plus i
            // (278 + 278) or f plus l gives, so text measured with a ligature comes out 56 units
            // per ligature shorter than the same letters measured one by one.
            f._glyphMetrics.Add(@"fi", new AfmInfo.GlyphMetrics { GlyphName = @"fi", Width = 500, });
            f._glyphMetrics.Add(@"fl", new AfmInfo.GlyphMetrics { GlyphName = @"fl", Width = 500, });
            // endash here is 500 and emdash further down is 889, so neither dash is a full
            // 1000-unit em in this font.
            f._glyphMetrics.Add(@"endash", new AfmInfo.GlyphMetrics { GlyphName = @"endash", Width = 500, });
            f._glyphMetrics.Add(@"dagger", new AfmInfo.GlyphMetrics { GlyphName = @"dagger", Width = 500, });
            f._glyphMetrics.Add(@"daggerdbl", new AfmInfo.GlyphMetrics { GlyphName = @"daggerdbl", Width = 500, });
            f._glyphMetrics.Add(@"periodcentered", new AfmInfo.GlyphMetrics { GlyphName = @"periodcentered", Width = 250, });
            f._glyphMetrics.Add(@"paragraph", new AfmInfo.GlyphMetrics { GlyphName = @"paragraph", Width = 523, });
            // bullet is 350 and periodcentered just above is 250. These are two distinct glyphs,
            // so a list marker measures differently depending on which name a caller maps it to.
            f._glyphMetrics.Add(@"bullet", new AfmInfo.GlyphMetrics { GlyphName = @"bullet", Width = 350, });
            f._glyphMetrics.Add(@"quotesinglbase", new AfmInfo.GlyphMetrics { GlyphName = @"quotesinglbase", Width = 333, });
            f._glyphMetrics.Add(@"quotedblbase", new AfmInfo.GlyphMetrics { GlyphName = @"quotedblbase", Width = 556, });
            f._glyphMetrics.Add(@"quotedblright", new AfmInfo.GlyphMetrics { GlyphName = @"quotedblright", Width = 556, });
            f._glyphMetrics.Add(@"guillemotright", new AfmInfo.GlyphMetrics { GlyphName = @"guillemotright", Width = 500, });
            // ellipsis is a single glyph of 889 units. Three separate period glyphs would add to 3
            // × 250 = 750, so the two spellings of the same mark differ by 139 units.
            f._glyphMetrics.Add(@"ellipsis", new AfmInfo.GlyphMetrics { GlyphName = @"ellipsis", Width = 889, });
            f._glyphMetrics.Add(@"perthousand", new AfmInfo.GlyphMetrics { GlyphName = @"perthousand", Width = 1000, });
            f._glyphMetrics.Add(@"questiondown", new AfmInfo.GlyphMetrics { GlyphName = @"questiondown", Width = 500, });
            // The thirteen spacing accents from grave to caron all share 333 units. They are
            // separate glyphs from the accented letters later in the table, which carry their own
            // widths and are not built by adding an accent to a base letter.
            f._glyphMetrics.Add(@"grave", new AfmInfo.GlyphMetrics { GlyphName = @"grave", Width = 333, });
            f._glyphMetrics.Add(@"acute", new AfmInfo.GlyphMetrics { GlyphName = @"acute", Width = 333, });
            f._glyphMetrics.Add(@"circumflex", new AfmInfo.GlyphMetrics { GlyphName = @"circumflex", Width = 333, });
            f._glyphMetrics.Add(@"tilde", new AfmInfo.GlyphMetrics { GlyphName = @"tilde", Width = 333, });
            f._glyphMetrics.Add(@"macron", new AfmInfo.GlyphMetrics { GlyphName = @"macron", Width = 333, });
            f._glyphMetrics.Add(@"breve", new AfmInfo.GlyphMetrics { GlyphName = @"breve", Width = 333, });
            f._glyphMetrics.Add(@"dotaccent", new AfmInfo.GlyphMetrics { GlyphName = @"dotaccent", Width = 333, });
            f._glyphMetrics.Add(@"dieresis", new AfmInfo.GlyphMetrics { GlyphName = @"dieresis", Width = 333, });
            f._glyphMetrics.Add(@"ring", new AfmInfo.GlyphMetrics { GlyphName = @"ring", Width = 333, });
            f._glyphMetrics.Add(@"cedilla", new AfmInfo.GlyphMetrics { GlyphName = @"cedilla", Width = 333, });
            f._glyphMetrics.Add(@"hungarumlaut", new AfmInfo.GlyphMetrics { GlyphName = @"hungarumlaut", Width = 333, });
            f._glyphMetrics.Add(@"ogonek", new AfmInfo.GlyphMetrics { GlyphName = @"ogonek", Width = 333, });
            f._glyphMetrics.Add(@"caron", new AfmInfo.GlyphMetrics { GlyphName = @"caron", Width = 333, });
            // emdash at 889 equals the width of AE and ellipsis. It is the longest dash in the
            // table.
            f._glyphMetrics.Add(@"emdash", new AfmInfo.GlyphMetrics { GlyphName = @"emdash", Width = 889, });
            // AE, OE, ae and oe are single glyphs with their own widths of 889, 944, 667 and 667.
            // These are not sums of two letters: A plus E would give 611 + 611 = 1222 units, not
            // 889.
            f._glyphMetrics.Add(@"AE", new AfmInfo.GlyphMetrics { GlyphName = @"AE", Width = 889, });
            // ordfeminine (276) and ordmasculine (310) are narrow raised letters with widths close
            // to the superior digits further down, which are 300 each.
            f._glyphMetrics.Add(@"ordfeminine", new AfmInfo.GlyphMetrics { GlyphName = @"ordfeminine", Width = 276, });
            f._glyphMetrics.Add(@"Lslash", new AfmInfo.GlyphMetrics { GlyphName = @"Lslash", Width = 556, });
            f._glyphMetrics.Add(@"Oslash", new AfmInfo.GlyphMetrics { GlyphName = @"Oslash", Width = 722, });
            f._glyphMetrics.Add(@"OE", new AfmInfo.GlyphMetrics { GlyphName = @"OE", Width = 944, });
            f._glyphMetrics.Add(@"ordmasculine", new AfmInfo.GlyphMetrics { GlyphName = @"ordmasculine", Width = 310, });
            f._glyphMetrics.Add(@"ae", new AfmInfo.GlyphMetrics { GlyphName = @"ae", Width = 667, });
            // dotlessi matches i at 278. The stroked forms Lslash, lslash, Oslash and oslash also
            // match their base letters: L 556, l 278, O 722 and o 500.
            f._glyphMetrics.Add(@"dotlessi", new AfmInfo.GlyphMetrics { GlyphName = @"dotlessi", Width = 278, });
            f._glyphMetrics.Add(@"lslash", new AfmInfo.GlyphMetrics { GlyphName = @"lslash", Width = 278, });
            f._glyphMetrics.Add(@"oslash", new AfmInfo.GlyphMetrics { GlyphName = @"oslash", Width = 500, });
            f._glyphMetrics.Add(@"oe", new AfmInfo.GlyphMetrics { GlyphName = @"oe", Width = 667, });
            f._glyphMetrics.Add(@"germandbls", new AfmInfo.GlyphMetrics { GlyphName = @"germandbls", Width = 500, });
            // From Idieresis onward, the accented letters appear in no alphabetical or code order.
            // Lookups are by name, so the order has no effect on results. Before adding a glyph,
            // though, search the whole list for its name, because a name written twice reaches Add
            // twice.
            f._glyphMetrics.Add(@"Idieresis", new AfmInfo.GlyphMetrics { GlyphName = @"Idieresis", Width = 333, });
            // Most accented letters reuse their base letter's width: eacute matches e at 444,
            // Aacute matches A at 611, and Udieresis matches U at 722. A string with accents
            // therefore usually measures the same as its unaccented form.
            f._glyphMetrics.Add(@"eacute", new AfmInfo.GlyphMetrics { GlyphName = @"eacute", Width = 444, });
            f._glyphMetrics.Add(@"abreve", new AfmInfo.GlyphMetrics { GlyphName = @"abreve", Width = 500, });
            f._glyphMetrics.Add(@"uhungarumlaut", new AfmInfo.GlyphMetrics { GlyphName = @"uhungarumlaut", Width = 500, });
            f._glyphMetrics.Add(@"ecaron", new AfmInfo.GlyphMetrics { GlyphName = @"ecaron", Width = 444, });
            f._glyphMetrics.Add(@"Ydieresis", new AfmInfo.GlyphMetrics { GlyphName = @"Ydieresis", Width = 556, });
            f._glyphMetrics.Add(@"divide", new AfmInfo.GlyphMetrics { GlyphName = @"divide", Width = 675, });
            f._glyphMetrics.Add(@"Yacute", new AfmInfo.GlyphMetrics { GlyphName = @"Yacute", Width = 556, });
            f._glyphMetrics.Add(@"Acircumflex", new AfmInfo.GlyphMetrics { GlyphName = @"Acircumflex", Width = 611, });
            f._glyphMetrics.Add(@"aacute", new AfmInfo.GlyphMetrics { GlyphName = @"aacute", Width = 500, });
            f._glyphMetrics.Add(@"Ucircumflex", new AfmInfo.GlyphMetrics { GlyphName = @"Ucircumflex", Width = 722, });
            f._glyphMetrics.Add(@"yacute", new AfmInfo.GlyphMetrics { GlyphName = @"yacute", Width = 444, });
            // The comma-accent, cedilla and caron forms of s (scommaaccent, scedilla, scaron,
            // sacute) are all 389, the same as s. Their capitals are all 500, the same as S.
            f._glyphMetrics.Add(@"scommaaccent", new AfmInfo.GlyphMetrics { GlyphName = @"scommaaccent", Width = 389, });
            f._glyphMetrics.Add(@"ecircumflex", new AfmInfo.GlyphMetrics { GlyphName = @"ecircumflex", Width = 444, });
            f._glyphMetrics.Add(@"Uring", new AfmInfo.GlyphMetrics { GlyphName = @"Uring", Width = 722, });
            f._glyphMetrics.Add(@"Udieresis", new AfmInfo.GlyphMetrics { GlyphName = @"Udieresis", Width = 722, });
            f._glyphMetrics.Add(@"aogonek", new AfmInfo.GlyphMetrics { GlyphName = @"aogonek", Width = 500, });
            f._glyphMetrics.Add(@"Uacute", new AfmInfo.GlyphMetrics { GlyphName = @"Uacute", Width = 722, });
            f._glyphMetrics.Add(@"uogonek", new AfmInfo.GlyphMetrics { GlyphName = @"uogonek", Width = 500, });
            f._glyphMetrics.Add(@"Edieresis", new AfmInfo.GlyphMetrics { GlyphName = @"Edieresis", Width = 611, });
            f._glyphMetrics.Add(@"Dcroat", new AfmInfo.GlyphMetrics { GlyphName = @"Dcroat", Width = 722, });
            f._glyphMetrics.Add(@"commaaccent", new AfmInfo.GlyphMetrics { GlyphName = @"commaaccent", Width = 250, });
            f._glyphMetrics.Add(@"copyright", new AfmInfo.GlyphMetrics { GlyphName = @"copyright", Width = 760, });
            f._glyphMetrics.Add(@"Emacron", new AfmInfo.GlyphMetrics { GlyphName = @"Emacron", Width = 611, });
            f._glyphMetrics.Add(@"ccaron", new AfmInfo.GlyphMetrics { GlyphName = @"ccaron", Width = 444, });
            f._glyphMetrics.Add(@"aring", new AfmInfo.GlyphMetrics { GlyphName = @"aring", Width = 500, });
            f._glyphMetrics.Add(@"Ncommaaccent", new AfmInfo.GlyphMetrics { GlyphName = @"Ncommaaccent", Width = 667, });
            f._glyphMetrics.Add(@"lacute", new AfmInfo.GlyphMetrics { GlyphName = @"lacute", Width = 278, });
            f._glyphMetrics.Add(@"agrave", new AfmInfo.GlyphMetrics { GlyphName = @"agrave", Width = 500, });
            f._glyphMetrics.Add(@"Tcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = @"Tcommaaccent", Width = 556, });
            f._glyphMetrics.Add(@"Cacute", new AfmInfo.GlyphMetrics { GlyphName = @"Cacute", Width = 667, });
            f._glyphMetrics.Add(@"atilde", new AfmInfo.GlyphMetrics { GlyphName = @"atilde", Width = 500, });
            f._glyphMetrics.Add(@"Edotaccent", new AfmInfo.GlyphMetrics { GlyphName = @"Edotaccent", Width = 611, });
            f._glyphMetrics.Add(@"scaron", new AfmInfo.GlyphMetrics { GlyphName = @"scaron", Width = 389, });
            f._glyphMetrics.Add(@"scedilla", new AfmInfo.GlyphMetrics { GlyphName = @"scedilla", Width = 389, });
            f._glyphMetrics.Add(@"iacute", new AfmInfo.GlyphMetrics { GlyphName = @"iacute", Width = 278, });
            // lozenge (471), partialdiff (476), radical (453), summation (600) and Delta (612) do
            // not share one width. Measuring math text needs each of their entries rather than a
            // common symbol width.
            f._glyphMetrics.Add(@"lozenge", new AfmInfo.GlyphMetrics { GlyphName = @"lozenge", Width = 471, });
            f._glyphMetrics.Add(@"Rcaron", new AfmInfo.GlyphMetrics { GlyphName = @"Rcaron", Width = 611, });
            f._glyphMetrics.Add(@"Gcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = @"Gcommaaccent", Width = 722, });
            f._glyphMetrics.Add(@"ucircumflex", new AfmInfo.GlyphMetrics { GlyphName = @"ucircumflex", Width = 500, });
            f._glyphMetrics.Add(@"acircumflex", new AfmInfo.GlyphMetrics { GlyphName = @"acircumflex", Width = 500, });
            f._glyphMetrics.Add(@"Amacron", new AfmInfo.GlyphMetrics { GlyphName = @"Amacron", Width = 611, });
            f._glyphMetrics.Add(@"rcaron", new AfmInfo.GlyphMetrics { GlyphName = @"rcaron", Width = 389, });
            f._glyphMetrics.Add(@"ccedilla", new AfmInfo.GlyphMetrics { GlyphName = @"ccedilla", Width = 444, });
            f._glyphMetrics.Add(@"Zdotaccent", new AfmInfo.GlyphMetrics { GlyphName = @"Zdotaccent", Width = 556, });
            f._glyphMetrics.Add(@"Thorn", new AfmInfo.GlyphMetrics { GlyphName = @"Thorn", Width = 611, });
            f._glyphMetrics.Add(@"Omacron", new AfmInfo.GlyphMetrics { GlyphName = @"Omacron", Width = 722, });
            f._glyphMetrics.Add(@"Racute", new AfmInfo.GlyphMetrics { GlyphName = @"Racute", Width = 611, });
            f._glyphMetrics.Add(@"Sacute", new AfmInfo.GlyphMetrics { GlyphName = @"Sacute", Width = 500, });
            // dcaron is an exception to the base-letter rule: it is 544 while d is 500. tcaron and
            // lcaron (300 against 278) and Lcaron (611 against 556) also differ from their base
            // letters. This is why every accented glyph carries its own entry instead of borrowing
            // its base letter's width.
            f._glyphMetrics.Add(@"dcaron", new AfmInfo.GlyphMetrics { GlyphName = @"dcaron", Width = 544, });
            f._glyphMetrics.Add(@"Umacron", new AfmInfo.GlyphMetrics { GlyphName = @"Umacron", Width = 722, });
            f._glyphMetrics.Add(@"uring", new AfmInfo.GlyphMetrics { GlyphName = @"uring", Width = 500, });
            // The superior digits threesuperior, twosuperior and onesuperior are 300 each, three
            // fifths of a full-size digit's 500.
            f._glyphMetrics.Add(@"threesuperior", new AfmInfo.GlyphMetrics { GlyphName = @"threesuperior", Width = 300, });
            f._glyphMetrics.Add(@"Ograve", new AfmInfo.GlyphMetrics { GlyphName = @"Ograve", Width = 722, });
            f._glyphMetrics.Add(@"Agrave", new AfmInfo.GlyphMetrics { GlyphName = @"Agrave", Width = 611, });
            f._glyphMetrics.Add(@"Abreve", new AfmInfo.GlyphMetrics { GlyphName = @"Abreve", Width = 611, });
            f._glyphMetrics.Add(@"multiply", new AfmInfo.GlyphMetrics { GlyphName = @"multiply", Width = 675, });
            f._glyphMetrics.Add(@"uacute", new AfmInfo.GlyphMetrics { GlyphName = @"uacute", Width = 500, });
            f._glyphMetrics.Add(@"Tcaron", new AfmInfo.GlyphMetrics { GlyphName = @"Tcaron", Width = 556, });
            f._glyphMetrics.Add(@"partialdiff", new AfmInfo.GlyphMetrics { GlyphName = @"partialdiff", Width = 476, });
            f._glyphMetrics.Add(@"ydieresis", new AfmInfo.GlyphMetrics { GlyphName = @"ydieresis", Width = 444, });
            f._glyphMetrics.Add(@"Nacute", new AfmInfo.GlyphMetrics { GlyphName = @"Nacute", Width = 667, });
            f._glyphMetrics.Add(@"icircumflex", new AfmInfo.GlyphMetrics { GlyphName = @"icircumflex", Width = 278, });
            f._glyphMetrics.Add(@"Ecircumflex", new AfmInfo.GlyphMetrics { GlyphName = @"Ecircumflex", Width = 611, });
            f._glyphMetrics.Add(@"adieresis", new AfmInfo.GlyphMetrics { GlyphName = @"adieresis", Width = 500, });
            f._glyphMetrics.Add(@"edieresis", new AfmInfo.GlyphMetrics { GlyphName = @"edieresis", Width = 444, });
            f._glyphMetrics.Add(@"cacute", new AfmInfo.GlyphMetrics { GlyphName = @"cacute", Width = 444, });
            f._glyphMetrics.Add(@"nacute", new AfmInfo.GlyphMetrics { GlyphName = @"nacute", Width = 500, });
            f._glyphMetrics.Add(@"umacron", new AfmInfo.GlyphMetrics { GlyphName = @"umacron", Width = 500, });
            f._glyphMetrics.Add(@"Ncaron", new AfmInfo.GlyphMetrics { GlyphName = @"Ncaron", Width = 667, });
            f._glyphMetrics.Add(@"Iacute", new AfmInfo.GlyphMetrics { GlyphName = @"Iacute", Width = 333, });
            f._glyphMetrics.Add(@"plusminus", new AfmInfo.GlyphMetrics { GlyphName = @"plusminus", Width = 675, });
            f._glyphMetrics.Add(@"brokenbar", new AfmInfo.GlyphMetrics { GlyphName = @"brokenbar", Width = 275, });
            f._glyphMetrics.Add(@"registered", new AfmInfo.GlyphMetrics { GlyphName = @"registered", Width = 760, });
            f._glyphMetrics.Add(@"Gbreve", new AfmInfo.GlyphMetrics { GlyphName = @"Gbreve", Width = 722, });
            f._glyphMetrics.Add(@"Idotaccent", new AfmInfo.GlyphMetrics { GlyphName = @"Idotaccent", Width = 333, });
            f._glyphMetrics.Add(@"summation", new AfmInfo.GlyphMetrics { GlyphName = @"summation", Width = 600, });
            f._glyphMetrics.Add(@"Egrave", new AfmInfo.GlyphMetrics { GlyphName = @"Egrave", Width = 611, });
            f._glyphMetrics.Add(@"racute", new AfmInfo.GlyphMetrics { GlyphName = @"racute", Width = 389, });
            f._glyphMetrics.Add(@"omacron", new AfmInfo.GlyphMetrics { GlyphName = @"omacron", Width = 500, });
            f._glyphMetrics.Add(@"Zacute", new AfmInfo.GlyphMetrics { GlyphName = @"Zacute", Width = 556, });
            f._glyphMetrics.Add(@"Zcaron", new AfmInfo.GlyphMetrics { GlyphName = @"Zcaron", Width = 556, });
            // greaterequal, lessequal and notequal share 549 units, narrower than the 675 used for
            // less, greater and equal. A comparison sign therefore measures differently depending
            // on whether the combined glyph or the plain one is used.
            f._glyphMetrics.Add(@"greaterequal", new AfmInfo.GlyphMetrics { GlyphName = @"greaterequal", Width = 549, });
            f._glyphMetrics.Add(@"Eth", new AfmInfo.GlyphMetrics { GlyphName = @"Eth", Width = 722, });
            f._glyphMetrics.Add(@"Ccedilla", new AfmInfo.GlyphMetrics { GlyphName = @"Ccedilla", Width = 667, });
            f._glyphMetrics.Add(@"lcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = @"lcommaaccent", Width = 278, });
            f._glyphMetrics.Add(@"tcaron", new AfmInfo.GlyphMetrics { GlyphName = @"tcaron", Width = 300, });
            f._glyphMetrics.Add(@"eogonek", new AfmInfo.GlyphMetrics { GlyphName = @"eogonek", Width = 444, });
            f._glyphMetrics.Add(@"Uogonek", new AfmInfo.GlyphMetrics { GlyphName = @"Uogonek", Width = 722, });
            f._glyphMetrics.Add(@"Aacute", new AfmInfo.GlyphMetrics { GlyphName = @"Aacute", Width = 611, });
            f._glyphMetrics.Add(@"Adieresis", new AfmInfo.GlyphMetrics { GlyphName = @"Adieresis", Width = 611, });
            f._glyphMetrics.Add(@"egrave", new AfmInfo.GlyphMetrics { GlyphName = @"egrave", Width = 444, });
            f._glyphMetrics.Add(@"zacute", new AfmInfo.GlyphMetrics { GlyphName = @"zacute", Width = 389, });
            f._glyphMetrics.Add(@"iogonek", new AfmInfo.GlyphMetrics { GlyphName = @"iogonek", Width = 278, });
            f._glyphMetrics.Add(@"Oacute", new AfmInfo.GlyphMetrics { GlyphName = @"Oacute", Width = 722, });
            f._glyphMetrics.Add(@"oacute", new AfmInfo.GlyphMetrics { GlyphName = @"oacute", Width = 500, });
            f._glyphMetrics.Add(@"amacron", new AfmInfo.GlyphMetrics { GlyphName = @"amacron", Width = 500, });
            f._glyphMetrics.Add(@"sacute", new AfmInfo.GlyphMetrics { GlyphName = @"sacute", Width = 389, });
            f._glyphMetrics.Add(@"idieresis", new AfmInfo.GlyphMetrics { GlyphName = @"idieresis", Width = 278, });
            f._glyphMetrics.Add(@"Ocircumflex", new AfmInfo.GlyphMetrics { GlyphName = @"Ocircumflex", Width = 722, });
            f._glyphMetrics.Add(@"Ugrave", new AfmInfo.GlyphMetrics { GlyphName = @"Ugrave", Width = 722, });
            // Delta is 612 wide, one unit more than the 611 used by A, E, P and several other
            // capitals.
            f._glyphMetrics.Add(@"Delta", new AfmInfo.GlyphMetrics { GlyphName = @"Delta", Width = 612, });
            f._glyphMetrics.Add(@"thorn", new AfmInfo.GlyphMetrics { GlyphName = @"thorn", Width = 500, });
            f._glyphMetrics.Add(@"twosuperior", new AfmInfo.GlyphMetrics { GlyphName = @"twosuperior", Width = 300, });
            f._glyphMetrics.Add(@"Odieresis", new AfmInfo.GlyphMetrics { GlyphName = @"Odieresis", Width = 722, });
            f._glyphMetrics.Add(@"mu", new AfmInfo.GlyphMetrics { GlyphName = @"mu", Width = 500, });
            f._glyphMetrics.Add(@"igrave", new AfmInfo.GlyphMetrics { GlyphName = @"igrave", Width = 278, });
            f._glyphMetrics.Add(@"ohungarumlaut", new AfmInfo.GlyphMetrics { GlyphName = @"ohungarumlaut", Width = 500, });
            f._glyphMetrics.Add(@"Eogonek", new AfmInfo.GlyphMetrics { GlyphName = @"Eogonek", Width = 611, });
            f._glyphMetrics.Add(@"dcroat", new AfmInfo.GlyphMetrics { GlyphName = @"dcroat", Width = 500, });
            // onequarter, onehalf and threequarters all take 750 units, so a fraction glyph is
            // always 750 wide here. A fraction set as separate digits around the fraction glyph,
            // such as one plus fraction plus two, adds up to 500 + 167 + 500 = 1167 units instead.
            f._glyphMetrics.Add(@"threequarters", new AfmInfo.GlyphMetrics { GlyphName = @"threequarters", Width = 750, });
            f._glyphMetrics.Add(@"Scedilla", new AfmInfo.GlyphMetrics { GlyphName = @"Scedilla", Width = 500, });
            f._glyphMetrics.Add(@"lcaron", new AfmInfo.GlyphMetrics { GlyphName = @"lcaron", Width = 300, });
            f._glyphMetrics.Add(@"Kcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = @"Kcommaaccent", Width = 667, });
            f._glyphMetrics.Add(@"Lacute", new AfmInfo.GlyphMetrics { GlyphName = @"Lacute", Width = 556, });
            // trademark at 980 is the second-widest entry, after perthousand at 1000, and wider
            // than the at sign at 920.
            f._glyphMetrics.Add(@"trademark", new AfmInfo.GlyphMetrics { GlyphName = @"trademark", Width = 980, });
            f._glyphMetrics.Add(@"edotaccent", new AfmInfo.GlyphMetrics { GlyphName = @"edotaccent", Width = 444, });
            f._glyphMetrics.Add(@"Igrave", new AfmInfo.GlyphMetrics { GlyphName = @"Igrave", Width = 333, });
            f._glyphMetrics.Add(@"Imacron", new AfmInfo.GlyphMetrics { GlyphName = @"Imacron", Width = 333, });
            f._glyphMetrics.Add(@"Lcaron", new AfmInfo.GlyphMetrics { GlyphName = @"Lcaron", Width = 611, });
            f._glyphMetrics.Add(@"onehalf", new AfmInfo.GlyphMetrics { GlyphName = @"onehalf", Width = 750, });
            f._glyphMetrics.Add(@"lessequal", new AfmInfo.GlyphMetrics { GlyphName = @"lessequal", Width = 549, });
            f._glyphMetrics.Add(@"ocircumflex", new AfmInfo.GlyphMetrics { GlyphName = @"ocircumflex", Width = 500, });
            f._glyphMetrics.Add(@"ntilde", new AfmInfo.GlyphMetrics { GlyphName = @"ntilde", Width = 500, });
            f._glyphMetrics.Add(@"Uhungarumlaut", new AfmInfo.GlyphMetrics { GlyphName = @"Uhungarumlaut", Width = 722, });
            f._glyphMetrics.Add(@"Eacute", new AfmInfo.GlyphMetrics { GlyphName = @"Eacute", Width = 611, });
            f._glyphMetrics.Add(@"emacron", new AfmInfo.GlyphMetrics { GlyphName = @"emacron", Width = 444, });
            f._glyphMetrics.Add(@"gbreve", new AfmInfo.GlyphMetrics { GlyphName = @"gbreve", Width = 500, });
            f._glyphMetrics.Add(@"onequarter", new AfmInfo.GlyphMetrics { GlyphName = @"onequarter", Width = 750, });
            f._glyphMetrics.Add(@"Scaron", new AfmInfo.GlyphMetrics { GlyphName = @"Scaron", Width = 500, });
            f._glyphMetrics.Add(@"Scommaaccent", new AfmInfo.GlyphMetrics { GlyphName = @"Scommaaccent", Width = 500, });
            f._glyphMetrics.Add(@"Ohungarumlaut", new AfmInfo.GlyphMetrics { GlyphName = @"Ohungarumlaut", Width = 722, });
            f._glyphMetrics.Add(@"degree", new AfmInfo.GlyphMetrics { GlyphName = @"degree", Width = 400, });
            f._glyphMetrics.Add(@"ograve", new AfmInfo.GlyphMetrics { GlyphName = @"ograve", Width = 500, });
            f._glyphMetrics.Add(@"Ccaron", new AfmInfo.GlyphMetrics { GlyphName = @"Ccaron", Width = 667, });
            f._glyphMetrics.Add(@"ugrave", new AfmInfo.GlyphMetrics { GlyphName = @"ugrave", Width = 500, });
            f._glyphMetrics.Add(@"radical", new AfmInfo.GlyphMetrics { GlyphName = @"radical", Width = 453, });
            f._glyphMetrics.Add(@"Dcaron", new AfmInfo.GlyphMetrics { GlyphName = @"Dcaron", Width = 722, });
            f._glyphMetrics.Add(@"rcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = @"rcommaaccent", Width = 389, });
            f._glyphMetrics.Add(@"Ntilde", new AfmInfo.GlyphMetrics { GlyphName = @"Ntilde", Width = 667, });
            f._glyphMetrics.Add(@"otilde", new AfmInfo.GlyphMetrics { GlyphName = @"otilde", Width = 500, });
            f._glyphMetrics.Add(@"Rcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = @"Rcommaaccent", Width = 611, });
            f._glyphMetrics.Add(@"Lcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = @"Lcommaaccent", Width = 556, });
            f._glyphMetrics.Add(@"Atilde", new AfmInfo.GlyphMetrics { GlyphName = @"Atilde", Width = 611, });
            f._glyphMetrics.Add(@"Aogonek", new AfmInfo.GlyphMetrics { GlyphName = @"Aogonek", Width = 611, });
            f._glyphMetrics.Add(@"Aring", new AfmInfo.GlyphMetrics { GlyphName = @"Aring", Width = 611, });
            f._glyphMetrics.Add(@"Otilde", new AfmInfo.GlyphMetrics { GlyphName = @"Otilde", Width = 722, });
            f._glyphMetrics.Add(@"zdotaccent", new AfmInfo.GlyphMetrics { GlyphName = @"zdotaccent", Width = 389, });
            f._glyphMetrics.Add(@"Ecaron", new AfmInfo.GlyphMetrics { GlyphName = @"Ecaron", Width = 611, });
            f._glyphMetrics.Add(@"Iogonek", new AfmInfo.GlyphMetrics { GlyphName = @"Iogonek", Width = 333, });
            f._glyphMetrics.Add(@"kcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = @"kcommaaccent", Width = 444, });
            // minus is 675, matching plus, not the 333 hyphen. Text measured with a hyphen
            // standing in for a minus sign comes out 342 units narrower per sign.
            f._glyphMetrics.Add(@"minus", new AfmInfo.GlyphMetrics { GlyphName = @"minus", Width = 675, });
            f._glyphMetrics.Add(@"Icircumflex", new AfmInfo.GlyphMetrics { GlyphName = @"Icircumflex", Width = 333, });
            f._glyphMetrics.Add(@"ncaron", new AfmInfo.GlyphMetrics { GlyphName = @"ncaron", Width = 500, });
            f._glyphMetrics.Add(@"tcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = @"tcommaaccent", Width = 278, });
            f._glyphMetrics.Add(@"logicalnot", new AfmInfo.GlyphMetrics { GlyphName = @"logicalnot", Width = 675, });
            f._glyphMetrics.Add(@"odieresis", new AfmInfo.GlyphMetrics { GlyphName = @"odieresis", Width = 500, });
            f._glyphMetrics.Add(@"udieresis", new AfmInfo.GlyphMetrics { GlyphName = @"udieresis", Width = 500, });
            f._glyphMetrics.Add(@"notequal", new AfmInfo.GlyphMetrics { GlyphName = @"notequal", Width = 549, });
            f._glyphMetrics.Add(@"gcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = @"gcommaaccent", Width = 500, });
            f._glyphMetrics.Add(@"eth", new AfmInfo.GlyphMetrics { GlyphName = @"eth", Width = 500, });
            f._glyphMetrics.Add(@"zcaron", new AfmInfo.GlyphMetrics { GlyphName = @"zcaron", Width = 389, });
            f._glyphMetrics.Add(@"ncommaaccent", new AfmInfo.GlyphMetrics { GlyphName = @"ncommaaccent", Width = 500, });
            f._glyphMetrics.Add(@"onesuperior", new AfmInfo.GlyphMetrics { GlyphName = @"onesuperior", Width = 300, });
            f._glyphMetrics.Add(@"imacron", new AfmInfo.GlyphMetrics { GlyphName = @"imacron", Width = 278, });
            // Euro is the final entry and, at 500 units, matches dollar, cent, sterling, yen,
            // florin and currency, so every currency sign in this table has the same width.
            f._glyphMetrics.Add(@"Euro", new AfmInfo.GlyphMetrics { GlyphName = @"Euro", Width = 500, });
            // The filled object goes back to the caller without any check of its entry count. The
            // 315 entries above are the only glyph widths this method supplies for Times-Italic,
            // so a glyph name not listed here has no width in the returned table.
            return f;
        }
    }
}
