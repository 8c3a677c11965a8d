/*
 * Builds, on each call, a new AfmInfo holding the built-in advance widths of the Times-Bold font.
 * The single static factory sets the font name and then fills the instance's glyph table with one
 * GlyphMetrics per PostScript glyph name, using that same name as the key. Only the name and the
 * width of each glyph are set here; nothing in this method sets kerning pairs, bounding boxes or
 * other font-wide values. Widths follow the AFM convention of 1000 units per em, so a glyph of
 * width 500 drawn at 12 points advances 6 points.
 */
namespace C1.Pdf.Reader.Font
{
    /// <summary>
    /// Represents an AFM (adobe font metrics) file containing adobe font metrics for a font.
    /// </summary>
    internal partial class AfmInfo
	{
		#region built-in base 14 fonts metrics
		/// <summary>
		/// Takes no arguments, so it has no bad-input cases. Each call allocates a new AfmInfo and
		/// 315 new GlyphMetrics objects and caches nothing. A caller that needs the table often
		/// pays that cost on every call unless it keeps the returned instance.
		/// </summary>
		static AfmInfo CreateTimesBold()
		{
			// The instance comes from the parameterless constructor and is then filled through its
			// private fields. This static member of the same class can reach those fields
			// directly.
			AfmInfo mi = new AfmInfo();
			// The name uses the hyphenated form with no space, as the base 14 font names are
			// written. Code that matches a font against this name needs the same spelling and
			// case.
			mi._fontName = "Times-Bold";
			// In every entry below, the key passed to Add and the GlyphName inside the value are
			// the same string; keep them identical when editing one. Space is 250, a quarter of
			// the 1000-unit em, so four spaces at 10 points advance 1000 units, which is 10
			// points.
			mi._glyphMetrics.Add("space", new GlyphMetrics() { GlyphName = "space", Width = 250 } );
			mi._glyphMetrics.Add("exclam", new GlyphMetrics() { GlyphName = "exclam", Width = 333 } );
			mi._glyphMetrics.Add("quotedbl", new GlyphMetrics() { GlyphName = "quotedbl", Width = 555 } );
			mi._glyphMetrics.Add("numbersign", new GlyphMetrics() { GlyphName = "numbersign", Width = 500 } );
			mi._glyphMetrics.Add("dollar", new GlyphMetrics() { GlyphName = "dollar", Width = 500 } );
			// Percent takes the full 1000-unit em, the same as W, emdash, ellipsis and trademark
			// further down.
			mi._glyphMetrics.Add("percent", new GlyphMetrics() { GlyphName = "percent", Width = 1000 } );
			mi._glyphMetrics.Add("ampersand", new GlyphMetrics() { GlyphName = "ampersand", Width = 833 } );
			mi._glyphMetrics.Add("quoteright", new GlyphMetrics() { GlyphName = "quoteright", Width = 333 } );
			mi._glyphMetrics.Add("parenleft", new GlyphMetrics() { GlyphName = "parenleft", Width = 333 } );
			mi._glyphMetrics.Add("parenright", new GlyphMetrics() { GlyphName = "parenright", Width = 333 } );
			mi._glyphMetrics.Add("asterisk", new GlyphMetrics() { GlyphName = "asterisk", Width = 500 } );
			// Plus is 570, and so are less, equal, greater, multiply, divide, plusminus, minus and
			// logicalnot. Arithmetic and comparison signs therefore take equal space, so swapping
			// one for another in a formula does not shift the following text.
			mi._glyphMetrics.Add("plus", new GlyphMetrics() { GlyphName = "plus", Width = 570 } );
			mi._glyphMetrics.Add("comma", new GlyphMetrics() { GlyphName = "comma", Width = 250 } );
			mi._glyphMetrics.Add("hyphen", new GlyphMetrics() { GlyphName = "hyphen", Width = 333 } );
			mi._glyphMetrics.Add("period", new GlyphMetrics() { GlyphName = "period", Width = 250 } );
			// Slash and backslash share 278, the same width as lowercase i and l.
			mi._glyphMetrics.Add("slash", new GlyphMetrics() { GlyphName = "slash", Width = 278 } );
			// All ten digits are 500 wide, so numbers with the same count of digits have the same
			// width. For example, 1999 and 2000 both measure 2000 units, which is 20 points at
			// 10-point size, so columns of figures line up.
			mi._glyphMetrics.Add("zero", new GlyphMetrics() { GlyphName = "zero", Width = 500 } );
			mi._glyphMetrics.Add("one", new GlyphMetrics() { GlyphName = "one", Width = 500 } );
			mi._glyphMetrics.Add("two", new GlyphMetrics() { GlyphName = "two", Width = 500 } );
			mi._glyphMetrics.Add("three", new GlyphMetrics() { GlyphName = "three", Width = 500 } );
			mi._glyphMetrics.Add("four", new GlyphMetrics() { GlyphName = "four", Width = 500 } );
			mi._glyphMetrics.Add("five", new GlyphMetrics() { GlyphName = "five", Width = 500 } );
			mi._glyphMetrics.Add("six", new GlyphMetrics() { GlyphName = "six", Width = 500 } );
			mi._glyphMetrics.Add("seven", new GlyphMetrics() { GlyphName = "seven", Width = 500 } );
			mi._glyphMetrics.Add("eight", new GlyphMetrics() { GlyphName = "eight", Width = 500 } );
			mi._glyphMetrics.Add("nine", new GlyphMetrics() { GlyphName = "nine", Width = 500 } );
			mi._glyphMetrics.Add("colon", new GlyphMetrics() { GlyphName = "colon", Width = 333 } );
			mi._glyphMetrics.Add("semicolon", new GlyphMetrics() { GlyphName = "semicolon", Width = 333 } );
			mi._glyphMetrics.Add("less", new GlyphMetrics() { GlyphName = "less", Width = 570 } );
			mi._glyphMetrics.Add("equal", new GlyphMetrics() { GlyphName = "equal", Width = 570 } );
			mi._glyphMetrics.Add("greater", new GlyphMetrics() { GlyphName = "greater", Width = 570 } );
			mi._glyphMetrics.Add("question", new GlyphMetrics() { GlyphName = "question", Width = 500 } );
			mi._glyphMetrics.Add("at", new GlyphMetrics() { GlyphName = "at", Width = 930 } );
			mi._glyphMetrics.Add("A", new GlyphMetrics() { GlyphName = "A", Width = 722 } );
			mi._glyphMetrics.Add("B", new GlyphMetrics() { GlyphName = "B", Width = 667 } );
			mi._glyphMetrics.Add("C", new GlyphMetrics() { GlyphName = "C", Width = 722 } );
			mi._glyphMetrics.Add("D", new GlyphMetrics() { GlyphName = "D", Width = 722 } );
			mi._glyphMetrics.Add("E", new GlyphMetrics() { GlyphName = "E", Width = 667 } );
			mi._glyphMetrics.Add("F", new GlyphMetrics() { GlyphName = "F", Width = 611 } );
			mi._glyphMetrics.Add("G", new GlyphMetrics() { GlyphName = "G", Width = 778 } );
			mi._glyphMetrics.Add("H", new GlyphMetrics() { GlyphName = "H", Width = 778 } );
			mi._glyphMetrics.Add("I", new GlyphMetrics() { GlyphName = "I", Width = 389 } );
			mi._glyphMetrics.Add("J", new GlyphMetrics() { GlyphName = "J", Width = 500 } );
			mi._glyphMetrics.Add("K", new GlyphMetrics() { GlyphName = "K", Width = 778 } );
			mi._glyphMetrics.Add("L", new GlyphMetrics() { GlyphName = "L", Width = 667 } );
			mi._glyphMetrics.Add("M", new GlyphMetrics() { GlyphName = "M", Width = 944 } );
			mi._glyphMetrics.Add("N", new GlyphMetrics() { GlyphName = "N", Width = 722 } );
			mi._glyphMetrics.Add("O", new GlyphMetrics() { GlyphName = "O", Width = 778 } );
			mi._glyphMetrics.Add("P", new GlyphMetrics() { GlyphName = "P", Width = 611 } );
			mi._glyphMetrics.Add("Q", new GlyphMetrics() { GlyphName = "Q", Width = 778 } );
			mi._glyphMetrics.Add("R", new GlyphMetrics() { GlyphName = "R", Width = 722 } );
			// S at 556 is narrower than most capitals, which are mostly 667 to 778.
			mi._glyphMetrics.Add("S", new GlyphMetrics() { GlyphName = "S", Width = 556 } );
			mi._glyphMetrics.Add("T", new GlyphMetrics() { GlyphName = "T", Width = 667 } );
			mi._glyphMetrics.Add("U", new GlyphMetrics() { GlyphName = "U", Width = 722 } );
			mi._glyphMetrics.Add("V", new GlyphMetrics() { GlyphName = "V", Width = 722 } );
			mi._glyphMetrics.Add("W", new GlyphMetrics() { GlyphName = "W", Width = 1000 } );
			mi._glyphMetrics.Add("X", new GlyphMetrics() { GlyphName = "X", Width = 722 } );
			mi._glyphMetrics.Add("Y", new GlyphMetrics() { GlyphName = "Y", Width = 722 } );
			mi._glyphMetrics.Add("Z", new GlyphMetrics() { GlyphName = "Z", Width = 667 } );
			// Square brackets and parentheses all share 333, so a matched pair of either kind adds
			// 666 units around its contents.
			mi._glyphMetrics.Add("bracketleft", new GlyphMetrics() { GlyphName = "bracketleft", Width = 333 } );
			mi._glyphMetrics.Add("backslash", new GlyphMetrics() { GlyphName = "backslash", Width = 278 } );
			mi._glyphMetrics.Add("bracketright", new GlyphMetrics() { GlyphName = "bracketright", Width = 333 } );
			mi._glyphMetrics.Add("asciicircum", new GlyphMetrics() { GlyphName = "asciicircum", Width = 581 } );
			mi._glyphMetrics.Add("underscore", new GlyphMetrics() { GlyphName = "underscore", Width = 500 } );
			mi._glyphMetrics.Add("quoteleft", new GlyphMetrics() { GlyphName = "quoteleft", Width = 333 } );
			// The lowercase letters follow. As a worked sum, the word Times is T 667 + i 278 + m
			// 833 + e 444 + s 389 = 2611 units, or 26.11 points at 10-point size.
			mi._glyphMetrics.Add("a", new GlyphMetrics() { GlyphName = "a", Width = 500 } );
			mi._glyphMetrics.Add("b", new GlyphMetrics() { GlyphName = "b", Width = 556 } );
			mi._glyphMetrics.Add("c", new GlyphMetrics() { GlyphName = "c", Width = 444 } );
			mi._glyphMetrics.Add("d", new GlyphMetrics() { GlyphName = "d", Width = 556 } );
			mi._glyphMetrics.Add("e", new GlyphMetrics() { GlyphName = "e", Width = 444 } );
			mi._glyphMetrics.Add("f", new GlyphMetrics() { GlyphName = "f", Width = 333 } );
			mi._glyphMetrics.Add("g", new GlyphMetrics() { GlyphName = "g", Width = 500 } );
			mi._glyphMetrics.Add("h", new GlyphMetrics() { GlyphName = "h", Width = 556 } );
			// At 278, i and l are the narrowest lowercase letters; j, f and t are slightly wider
			// at 333.
			mi._glyphMetrics.Add("i", new GlyphMetrics() { GlyphName = "i", Width = 278 } );
			mi._glyphMetrics.Add("j", new GlyphMetrics() { GlyphName = "j", Width = 333 } );
			mi._glyphMetrics.Add("k", new GlyphMetrics() { GlyphName = "k", Width = 556 } );
			mi._glyphMetrics.Add("l", new GlyphMetrics() { GlyphName = "l", Width = 278 } );
			// At 833, m is the widest lowercase letter, ahead of w at 722.
			mi._glyphMetrics.Add("m", new GlyphMetrics() { GlyphName = "m", Width = 833 } );
			mi._glyphMetrics.Add("n", new GlyphMetrics() { GlyphName = "n", Width = 556 } );
			mi._glyphMetrics.Add("o", new GlyphMetrics() { GlyphName = "o", Width = 500 } );
			mi._glyphMetrics.Add("p", new GlyphMetrics() { GlyphName = "p", Width = 556 } );
			mi._glyphMetrics.Add("q", new GlyphMetrics() { GlyphName = "q", Width = 556 } );
			mi._glyphMetrics.Add("r", new GlyphMetrics() { GlyphName = "r", Width = 444 } );
			mi._glyphMetrics.Add("s", new GlyphMetrics() { GlyphName = "s", Width = 389 } );
			mi._glyphMetrics.Add("t", new GlyphMetrics() { GlyphName = "t", Width = 333 } );
			mi._glyphMetrics.Add("u", new GlyphMetrics() { GlyphName = "u", Width = 556 } );
			mi._glyphMetrics.Add("v", new GlyphMetrics() { GlyphName = "v", Width = 500 } );
			mi._glyphMetrics.Add("w", new GlyphMetrics() { GlyphName = "w", Width = 722 } );
			mi._glyphMetrics.Add("x", new GlyphMetrics() { GlyphName = "x", Width = 500 } );
			mi._glyphMetrics.Add("y", new GlyphMetrics() { GlyphName = "y", Width = 500 } );
			mi._glyphMetrics.Add("z", new GlyphMetrics() { GlyphName = "z", Width = 444 } );
			// Both braces are 394, while the vertical bar is only 220, matching brokenbar further
			// down.
			mi._glyphMetrics.Add("braceleft", new GlyphMetrics() { GlyphName = "braceleft", Width = 394 } );
			mi._glyphMetrics.Add("bar", new GlyphMetrics() { GlyphName = "bar", Width = 220 } );
			mi._glyphMetrics.Add("braceright", new GlyphMetrics() { GlyphName = "braceright", Width = 394 } );
			// Asciitilde is the last of the printable ASCII characters. The block from space down
			// to here covers them in character-code order; the entries after it are glyphs outside
			// that range.
			mi._glyphMetrics.Add("asciitilde", new GlyphMetrics() { GlyphName = "asciitilde", Width = 520 } );
			mi._glyphMetrics.Add("exclamdown", new GlyphMetrics() { GlyphName = "exclamdown", Width = 333 } );
			mi._glyphMetrics.Add("cent", new GlyphMetrics() { GlyphName = "cent", Width = 500 } );
			mi._glyphMetrics.Add("sterling", new GlyphMetrics() { GlyphName = "sterling", Width = 500 } );
			// The fraction slash is only 167 wide. A built fraction such as one, fraction, two
			// therefore measures 500 + 167 + 500 = 1167 units.
			mi._glyphMetrics.Add("fraction", new GlyphMetrics() { GlyphName = "fraction", Width = 167 } );
			mi._glyphMetrics.Add("yen", new GlyphMetrics() { GlyphName = "yen", Width = 500 } );
			mi._glyphMetrics.Add("florin", new GlyphMetrics() { GlyphName = "florin", Width = 500 } );
			mi._glyphMetrics.Add("section", new GlyphMetrics() { GlyphName = "section", Width = 500 } );
			mi._glyphMetrics.Add("currency", new GlyphMetrics() { GlyphName = "currency", Width = 500 } );
			// The straight single quote is 278, narrower than the curly quoteleft and quoteright
			// at 333.
			mi._glyphMetrics.Add("quotesingle", new GlyphMetrics() { GlyphName = "quotesingle", Width = 278 } );
			mi._glyphMetrics.Add("quotedblleft", new GlyphMetrics() { GlyphName = "quotedblleft", Width = 500 } );
			mi._glyphMetrics.Add("guillemotleft", new GlyphMetrics() { GlyphName = "guillemotleft", Width = 500 } );
			mi._glyphMetrics.Add("guilsinglleft", new GlyphMetrics() { GlyphName = "guilsinglleft", Width = 333 } );
			mi._glyphMetrics.Add("guilsinglright", new GlyphMetrics() { GlyphName = "guilsinglright", Width = 333 } );
			// The fi ligature is 556, while f followed by i is 333 + 278 = 611. Drawing the
			// ligature instead of the two letters shortens the run by 55 units; fl gives the same
			// 55-unit saving.
			mi._glyphMetrics.Add("fi", new GlyphMetrics() { GlyphName = "fi", Width = 556 } );
			mi._glyphMetrics.Add("fl", new GlyphMetrics() { GlyphName = "fl", Width = 556 } );
			// Endash is 500, exactly half of emdash at 1000.
			mi._glyphMetrics.Add("endash", new GlyphMetrics() { GlyphName = "endash", Width = 500 } );
			mi._glyphMetrics.Add("dagger", new GlyphMetrics() { GlyphName = "dagger", Width = 500 } );
			mi._glyphMetrics.Add("daggerdbl", new GlyphMetrics() { GlyphName = "daggerdbl", Width = 500 } );
			mi._glyphMetrics.Add("periodcentered", new GlyphMetrics() { GlyphName = "periodcentered", Width = 250 } );
			mi._glyphMetrics.Add("paragraph", new GlyphMetrics() { GlyphName = "paragraph", Width = 540 } );
			mi._glyphMetrics.Add("bullet", new GlyphMetrics() { GlyphName = "bullet", Width = 350 } );
			mi._glyphMetrics.Add("quotesinglbase", new GlyphMetrics() { GlyphName = "quotesinglbase", Width = 333 } );
			mi._glyphMetrics.Add("quotedblbase", new GlyphMetrics() { GlyphName = "quotedblbase", Width = 500 } );
			mi._glyphMetrics.Add("quotedblright", new GlyphMetrics() { GlyphName = "quotedblright", Width = 500 } );
			mi._glyphMetrics.Add("guillemotright", new GlyphMetrics() { GlyphName = "guillemotright", Width = 500 } );
			// Ellipsis is 1000, wider than three periods at 3 × 250 = 750. Measuring "..." and the
			// ellipsis glyph gives different results.
			mi._glyphMetrics.Add("ellipsis", new GlyphMetrics() { GlyphName = "ellipsis", Width = 1000 } );
			mi._glyphMetrics.Add("perthousand", new GlyphMetrics() { GlyphName = "perthousand", Width = 1000 } );
			mi._glyphMetrics.Add("questiondown", new GlyphMetrics() { GlyphName = "questiondown", Width = 500 } );
			// Every spacing accent from grave through caron is 333. An accent set on its own
			// advances the same amount whichever accent it is.
			mi._glyphMetrics.Add("grave", new GlyphMetrics() { GlyphName = "grave", Width = 333 } );
			mi._glyphMetrics.Add("acute", new GlyphMetrics() { GlyphName = "acute", Width = 333 } );
			mi._glyphMetrics.Add("circumflex", new GlyphMetrics() { GlyphName = "circumflex", Width = 333 } );
			mi._glyphMetrics.Add("tilde", new GlyphMetrics() { GlyphName = "tilde", Width = 333 } );
			mi._glyphMetrics.Add("macron", new GlyphMetrics() { GlyphName = "macron", Width = 333 } );
			mi._glyphMetrics.Add("breve", new GlyphMetrics() { GlyphName = "breve", Width = 333 } );
			mi._glyphMetrics.Add("dotaccent", new GlyphMetrics() { GlyphName = "dotaccent", Width = 333 } );
			mi._glyphMetrics.Add("dieresis", new GlyphMetrics() { GlyphName = "dieresis", Width = 333 } );
			mi._glyphMetrics.Add("ring", new GlyphMetrics() { GlyphName = "ring", Width = 333 } );
			mi._glyphMetrics.Add("cedilla", new GlyphMetrics() { GlyphName = "cedilla", Width = 333 } );
			mi._glyphMetrics.Add("hungarumlaut", new GlyphMetrics() { GlyphName = "hungarumlaut", Width = 333 } );
			mi._glyphMetrics.Add("ogonek", new GlyphMetrics() { GlyphName = "ogonek", Width = 333 } );
			mi._glyphMetrics.Add("caron", new GlyphMetrics() { GlyphName = "caron", Width = 333 } );
			mi._glyphMetrics.Add("emdash", new GlyphMetrics() { GlyphName = "emdash", Width = 1000 } );
			// The capital ligatures AE and OE are both a full 1000. The lowercase ae and oe are
			// both 722.
			mi._glyphMetrics.Add("AE", new GlyphMetrics() { GlyphName = "AE", Width = 1000 } );
			mi._glyphMetrics.Add("ordfeminine", new GlyphMetrics() { GlyphName = "ordfeminine", Width = 300 } );
			// The slashed letters keep their base widths: Lslash equals L at 667, and lslash
			// equals l at 278. Oslash equals O at 778, and oslash equals o at 500.
			mi._glyphMetrics.Add("Lslash", new GlyphMetrics() { GlyphName = "Lslash", Width = 667 } );
			mi._glyphMetrics.Add("Oslash", new GlyphMetrics() { GlyphName = "Oslash", Width = 778 } );
			mi._glyphMetrics.Add("OE", new GlyphMetrics() { GlyphName = "OE", Width = 1000 } );
			mi._glyphMetrics.Add("ordmasculine", new GlyphMetrics() { GlyphName = "ordmasculine", Width = 330 } );
			mi._glyphMetrics.Add("ae", new GlyphMetrics() { GlyphName = "ae", Width = 722 } );
			// Dotlessi keeps the 278 width of i, so the two can be swapped without changing line
			// length.
			mi._glyphMetrics.Add("dotlessi", new GlyphMetrics() { GlyphName = "dotlessi", Width = 278 } );
			mi._glyphMetrics.Add("lslash", new GlyphMetrics() { GlyphName = "lslash", Width = 278 } );
			mi._glyphMetrics.Add("oslash", new GlyphMetrics() { GlyphName = "oslash", Width = 500 } );
			mi._glyphMetrics.Add("oe", new GlyphMetrics() { GlyphName = "oe", Width = 722 } );
			mi._glyphMetrics.Add("germandbls", new GlyphMetrics() { GlyphName = "germandbls", Width = 556 } );
			// From here to the end, accented letters are mixed with symbols in no sorted order, so
			// an entry is best found by searching for its name. Most accented letters repeat the
			// width of their base letter; for example, Idieresis is 389 like I, and eacute is 444
			// like e.
			mi._glyphMetrics.Add("Idieresis", new GlyphMetrics() { GlyphName = "Idieresis", Width = 389 } );
			mi._glyphMetrics.Add("eacute", new GlyphMetrics() { GlyphName = "eacute", Width = 444 } );
			mi._glyphMetrics.Add("abreve", new GlyphMetrics() { GlyphName = "abreve", Width = 500 } );
			mi._glyphMetrics.Add("uhungarumlaut", new GlyphMetrics() { GlyphName = "uhungarumlaut", Width = 556 } );
			mi._glyphMetrics.Add("ecaron", new GlyphMetrics() { GlyphName = "ecaron", Width = 444 } );
			// Ydieresis and Yacute both keep Y's 722, so accenting a capital does not widen it.
			mi._glyphMetrics.Add("Ydieresis", new GlyphMetrics() { GlyphName = "Ydieresis", Width = 722 } );
			mi._glyphMetrics.Add("divide", new GlyphMetrics() { GlyphName = "divide", Width = 570 } );
			mi._glyphMetrics.Add("Yacute", new GlyphMetrics() { GlyphName = "Yacute", Width = 722 } );
			mi._glyphMetrics.Add("Acircumflex", new GlyphMetrics() { GlyphName = "Acircumflex", Width = 722 } );
			mi._glyphMetrics.Add("aacute", new GlyphMetrics() { GlyphName = "aacute", Width = 500 } );
			mi._glyphMetrics.Add("Ucircumflex", new GlyphMetrics() { GlyphName = "Ucircumflex", Width = 722 } );
			mi._glyphMetrics.Add("yacute", new GlyphMetrics() { GlyphName = "yacute", Width = 500 } );
			// Comma-accented, cedilla, caron and acute forms of s all stay at 389, the width of s.
			mi._glyphMetrics.Add("scommaaccent", new GlyphMetrics() { GlyphName = "scommaaccent", Width = 389 } );
			mi._glyphMetrics.Add("ecircumflex", new GlyphMetrics() { GlyphName = "ecircumflex", Width = 444 } );
			mi._glyphMetrics.Add("Uring", new GlyphMetrics() { GlyphName = "Uring", Width = 722 } );
			mi._glyphMetrics.Add("Udieresis", new GlyphMetrics() { GlyphName = "Udieresis", Width = 722 } );
			mi._glyphMetrics.Add("aogonek", new GlyphMetrics() { GlyphName = "aogonek", Width = 500 } );
			mi._glyphMetrics.Add("Uacute", new GlyphMetrics() { GlyphName = "Uacute", Width = 722 } );
			mi._glyphMetrics.Add("uogonek", new GlyphMetrics() { GlyphName = "uogonek", Width = 556 } );
			mi._glyphMetrics.Add("Edieresis", new GlyphMetrics() { GlyphName = "Edieresis", Width = 667 } );
			mi._glyphMetrics.Add("Dcroat", new GlyphMetrics() { GlyphName = "Dcroat", Width = 722 } );
			// Commaaccent on its own is 250, narrower than the 333 of the other spacing accents.
			mi._glyphMetrics.Add("commaaccent", new GlyphMetrics() { GlyphName = "commaaccent", Width = 250 } );
			mi._glyphMetrics.Add("copyright", new GlyphMetrics() { GlyphName = "copyright", Width = 747 } );
			mi._glyphMetrics.Add("Emacron", new GlyphMetrics() { GlyphName = "Emacron", Width = 667 } );
			mi._glyphMetrics.Add("ccaron", new GlyphMetrics() { GlyphName = "ccaron", Width = 444 } );
			mi._glyphMetrics.Add("aring", new GlyphMetrics() { GlyphName = "aring", Width = 500 } );
			mi._glyphMetrics.Add("Ncommaaccent", new GlyphMetrics() { GlyphName = "Ncommaaccent", Width = 722 } );
			mi._glyphMetrics.Add("lacute", new GlyphMetrics() { GlyphName = "lacute", Width = 278 } );
			mi._glyphMetrics.Add("agrave", new GlyphMetrics() { GlyphName = "agrave", Width = 500 } );
			mi._glyphMetrics.Add("Tcommaaccent", new GlyphMetrics() { GlyphName = "Tcommaaccent", Width = 667 } );
			mi._glyphMetrics.Add("Cacute", new GlyphMetrics() { GlyphName = "Cacute", Width = 722 } );
			mi._glyphMetrics.Add("atilde", new GlyphMetrics() { GlyphName = "atilde", Width = 500 } );
			mi._glyphMetrics.Add("Edotaccent", new GlyphMetrics() { GlyphName = "Edotaccent", Width = 667 } );
			mi._glyphMetrics.Add("scaron", new GlyphMetrics() { GlyphName = "scaron", Width = 389 } );
			mi._glyphMetrics.Add("scedilla", new GlyphMetrics() { GlyphName = "scedilla", Width = 389 } );
			mi._glyphMetrics.Add("iacute", new GlyphMetrics() { GlyphName = "iacute", Width = 278 } );
			// Lozenge and partialdiff share 494.
			mi._glyphMetrics.Add("lozenge", new GlyphMetrics() { GlyphName = "lozenge", Width = 494 } );
			mi._glyphMetrics.Add("Rcaron", new GlyphMetrics() { GlyphName = "Rcaron", Width = 722 } );
			mi._glyphMetrics.Add("Gcommaaccent", new GlyphMetrics() { GlyphName = "Gcommaaccent", Width = 778 } );
			mi._glyphMetrics.Add("ucircumflex", new GlyphMetrics() { GlyphName = "ucircumflex", Width = 556 } );
			mi._glyphMetrics.Add("acircumflex", new GlyphMetrics() { GlyphName = "acircumflex", Width = 500 } );
			mi._glyphMetrics.Add("Amacron", new GlyphMetrics() { GlyphName = "Amacron", Width = 722 } );
			mi._glyphMetrics.Add("rcaron", new GlyphMetrics() { GlyphName = "rcaron", Width = 444 } );
			mi._glyphMetrics.Add("ccedilla", new GlyphMetrics() { GlyphName = "ccedilla", Width = 444 } );
			mi._glyphMetrics.Add("Zdotaccent", new GlyphMetrics() { GlyphName = "Zdotaccent", Width = 667 } );
			mi._glyphMetrics.Add("Thorn", new GlyphMetrics() { GlyphName = "Thorn", Width = 611 } );
			mi._glyphMetrics.Add("Omacron", new GlyphMetrics() { GlyphName = "Omacron", Width = 778 } );
			mi._glyphMetrics.Add("Racute", new GlyphMetrics() { GlyphName = "Racute", Width = 722 } );
			mi._glyphMetrics.Add("Sacute", new GlyphMetrics() { GlyphName = "Sacute", Width = 556 } );
			// Dcaron is 672, which is 116 more than d at 556. It is one of the few accented
			// letters that do not keep their base width; lcaron below gains the same 116 units.
			mi._glyphMetrics.Add("dcaron", new GlyphMetrics() { GlyphName = "dcaron", Width = 672 } );
			mi._glyphMetrics.Add("Umacron", new GlyphMetrics() { GlyphName = "Umacron", Width = 722 } );
			mi._glyphMetrics.Add("uring", new GlyphMetrics() { GlyphName = "uring", Width = 556 } );
			// The superior figures threesuperior, twosuperior and onesuperior are all 300. That is
			// 60 percent of the 500 used by full-size digits.
			mi._glyphMetrics.Add("threesuperior", new GlyphMetrics() { GlyphName = "threesuperior", Width = 300 } );
			mi._glyphMetrics.Add("Ograve", new GlyphMetrics() { GlyphName = "Ograve", Width = 778 } );
			mi._glyphMetrics.Add("Agrave", new GlyphMetrics() { GlyphName = "Agrave", Width = 722 } );
			mi._glyphMetrics.Add("Abreve", new GlyphMetrics() { GlyphName = "Abreve", Width = 722 } );
			// Multiply stays in the 570 group of arithmetic signs.
			mi._glyphMetrics.Add("multiply", new GlyphMetrics() { GlyphName = "multiply", Width = 570 } );
			mi._glyphMetrics.Add("uacute", new GlyphMetrics() { GlyphName = "uacute", Width = 556 } );
			mi._glyphMetrics.Add("Tcaron", new GlyphMetrics() { GlyphName = "Tcaron", Width = 667 } );
			mi._glyphMetrics.Add("partialdiff", new GlyphMetrics() { GlyphName = "partialdiff", Width = 494 } );
			mi._glyphMetrics.Add("ydieresis", new GlyphMetrics() { GlyphName = "ydieresis", Width = 500 } );
			mi._glyphMetrics.Add("Nacute", new GlyphMetrics() { GlyphName = "Nacute", Width = 722 } );
			mi._glyphMetrics.Add("icircumflex", new GlyphMetrics() { GlyphName = "icircumflex", Width = 278 } );
			mi._glyphMetrics.Add("Ecircumflex", new GlyphMetrics() { GlyphName = "Ecircumflex", Width = 667 } );
			mi._glyphMetrics.Add("adieresis", new GlyphMetrics() { GlyphName = "adieresis", Width = 500 } );
			mi._glyphMetrics.Add("edieresis", new GlyphMetrics() { GlyphName = "edieresis", Width = 444 } );
			mi._glyphMetrics.Add("cacute", new GlyphMetrics() { GlyphName = "cacute", Width = 444 } );
			mi._glyphMetrics.Add("nacute", new GlyphMetrics() { GlyphName = "nacute", Width = 556 } );
			mi._glyphMetrics.Add("umacron", new GlyphMetrics() { GlyphName = "umacron", Width = 556 } );
			mi._glyphMetrics.Add("Ncaron", new GlyphMetrics() { GlyphName = "Ncaron", Width = 722 } );
			mi._glyphMetrics.Add("Iacute", new GlyphMetrics() { GlyphName = "Iacute", Width = 389 } );
			mi._glyphMetrics.Add("plusminus", new GlyphMetrics() { GlyphName = "plusminus", Width = 570 } );
			mi._glyphMetrics.Add("brokenbar", new GlyphMetrics() { GlyphName = "brokenbar", Width = 220 } );
			mi._glyphMetrics.Add("registered", new GlyphMetrics() { GlyphName = "registered", Width = 747 } );
			mi._glyphMetrics.Add("Gbreve", new GlyphMetrics() { GlyphName = "Gbreve", Width = 778 } );
			mi._glyphMetrics.Add("Idotaccent", new GlyphMetrics() { GlyphName = "Idotaccent", Width = 389 } );
			// Summation is 600, wider than the 570 operators.
			mi._glyphMetrics.Add("summation", new GlyphMetrics() { GlyphName = "summation", Width = 600 } );
			mi._glyphMetrics.Add("Egrave", new GlyphMetrics() { GlyphName = "Egrave", Width = 667 } );
			mi._glyphMetrics.Add("racute", new GlyphMetrics() { GlyphName = "racute", Width = 444 } );
			mi._glyphMetrics.Add("omacron", new GlyphMetrics() { GlyphName = "omacron", Width = 500 } );
			mi._glyphMetrics.Add("Zacute", new GlyphMetrics() { GlyphName = "Zacute", Width = 667 } );
			mi._glyphMetrics.Add("Zcaron", new GlyphMetrics() { GlyphName = "Zcaron", Width = 667 } );
			// Greaterequal is 549, as are lessequal, notequal and radical. These do not share the
			// 570 width of plus, less and greater, so a less sign and a lessequal sign differ by
			// 21 units.
			mi._glyphMetrics.Add("greaterequal", new GlyphMetrics() { GlyphName = "greaterequal", Width = 549 } );
			mi._glyphMetrics.Add("Eth", new GlyphMetrics() { GlyphName = "Eth", Width = 722 } );
			mi._glyphMetrics.Add("Ccedilla", new GlyphMetrics() { GlyphName = "Ccedilla", Width = 722 } );
			mi._glyphMetrics.Add("lcommaaccent", new GlyphMetrics() { GlyphName = "lcommaaccent", Width = 278 } );
			// Tcaron is 416, which is 83 more than t at 333. Tcommaaccent further down keeps t's
			// 333.
			mi._glyphMetrics.Add("tcaron", new GlyphMetrics() { GlyphName = "tcaron", Width = 416 } );
			mi._glyphMetrics.Add("eogonek", new GlyphMetrics() { GlyphName = "eogonek", Width = 444 } );
			mi._glyphMetrics.Add("Uogonek", new GlyphMetrics() { GlyphName = "Uogonek", Width = 722 } );
			mi._glyphMetrics.Add("Aacute", new GlyphMetrics() { GlyphName = "Aacute", Width = 722 } );
			mi._glyphMetrics.Add("Adieresis", new GlyphMetrics() { GlyphName = "Adieresis", Width = 722 } );
			mi._glyphMetrics.Add("egrave", new GlyphMetrics() { GlyphName = "egrave", Width = 444 } );
			mi._glyphMetrics.Add("zacute", new GlyphMetrics() { GlyphName = "zacute", Width = 444 } );
			mi._glyphMetrics.Add("iogonek", new GlyphMetrics() { GlyphName = "iogonek", Width = 278 } );
			mi._glyphMetrics.Add("Oacute", new GlyphMetrics() { GlyphName = "Oacute", Width = 778 } );
			mi._glyphMetrics.Add("oacute", new GlyphMetrics() { GlyphName = "oacute", Width = 500 } );
			mi._glyphMetrics.Add("amacron", new GlyphMetrics() { GlyphName = "amacron", Width = 500 } );
			mi._glyphMetrics.Add("sacute", new GlyphMetrics() { GlyphName = "sacute", Width = 389 } );
			mi._glyphMetrics.Add("idieresis", new GlyphMetrics() { GlyphName = "idieresis", Width = 278 } );
			mi._glyphMetrics.Add("Ocircumflex", new GlyphMetrics() { GlyphName = "Ocircumflex", Width = 778 } );
			mi._glyphMetrics.Add("Ugrave", new GlyphMetrics() { GlyphName = "Ugrave", Width = 722 } );
			// Delta is 612, a width that no other glyph in this table uses.
			mi._glyphMetrics.Add("Delta", new GlyphMetrics() { GlyphName = "Delta", Width = 612 } );
			mi._glyphMetrics.Add("thorn", new GlyphMetrics() { GlyphName = "thorn", Width = 556 } );
			mi._glyphMetrics.Add("twosuperior", new GlyphMetrics() { GlyphName = "twosuperior", Width = 300 } );
			mi._glyphMetrics.Add("Odieresis", new GlyphMetrics() { GlyphName = "Odieresis", Width = 778 } );
			// Mu is 556, the same as u.
			mi._glyphMetrics.Add("mu", new GlyphMetrics() { GlyphName = "mu", Width = 556 } );
			mi._glyphMetrics.Add("igrave", new GlyphMetrics() { GlyphName = "igrave", Width = 278 } );
			mi._glyphMetrics.Add("ohungarumlaut", new GlyphMetrics() { GlyphName = "ohungarumlaut", Width = 500 } );
			mi._glyphMetrics.Add("Eogonek", new GlyphMetrics() { GlyphName = "Eogonek", Width = 667 } );
			mi._glyphMetrics.Add("dcroat", new GlyphMetrics() { GlyphName = "dcroat", Width = 556 } );
			// The built fractions threequarters, onehalf and onequarter are each 750. That is less
			// than the 1167 units of a fraction assembled from two digits and the fraction slash.
			mi._glyphMetrics.Add("threequarters", new GlyphMetrics() { GlyphName = "threequarters", Width = 750 } );
			mi._glyphMetrics.Add("Scedilla", new GlyphMetrics() { GlyphName = "Scedilla", Width = 556 } );
			// Lcaron is 394, which is 116 more than l at 278. The capital Lcaron keeps L's 667.
			mi._glyphMetrics.Add("lcaron", new GlyphMetrics() { GlyphName = "lcaron", Width = 394 } );
			mi._glyphMetrics.Add("Kcommaaccent", new GlyphMetrics() { GlyphName = "Kcommaaccent", Width = 778 } );
			mi._glyphMetrics.Add("Lacute", new GlyphMetrics() { GlyphName = "Lacute", Width = 667 } );
			// Trademark takes the full 1000-unit em.
			mi._glyphMetrics.Add("trademark", new GlyphMetrics() { GlyphName = "trademark", Width = 1000 } );
			mi._glyphMetrics.Add("edotaccent", new GlyphMetrics() { GlyphName = "edotaccent", Width = 444 } );
			mi._glyphMetrics.Add("Igrave", new GlyphMetrics() { GlyphName = "Igrave", Width = 389 } );
			mi._glyphMetrics.Add("Imacron", new GlyphMetrics() { GlyphName = "Imacron", Width = 389 } );
			mi._glyphMetrics.Add("Lcaron", new GlyphMetrics() { GlyphName = "Lcaron", Width = 667 } );
			mi._glyphMetrics.Add("onehalf", new GlyphMetrics() { GlyphName = "onehalf", Width = 750 } );
			mi._glyphMetrics.Add("lessequal", new GlyphMetrics() { GlyphName = "lessequal", Width = 549 } );
			mi._glyphMetrics.Add("ocircumflex", new GlyphMetrics() { GlyphName = "ocircumflex", Width = 500 } );
			mi._glyphMetrics.Add("ntilde", new GlyphMetrics() { GlyphName = "ntilde", Width = 556 } );
			mi._glyphMetrics.Add("Uhungarumlaut", new GlyphMetrics() { GlyphName = "Uhungarumlaut", Width = 722 } );
			mi._glyphMetrics.Add("Eacute", new GlyphMetrics() { GlyphName = "Eacute", Width = 667 } );
			mi._glyphMetrics.Add("emacron", new GlyphMetrics() { GlyphName = "emacron", Width = 444 } );
			mi._glyphMetrics.Add("gbreve", new GlyphMetrics() { GlyphName = "gbreve", Width = 500 } );
			mi._glyphMetrics.Add("onequarter", new GlyphMetrics() { GlyphName = "onequarter", Width = 750 } );
			mi._glyphMetrics.Add("Scaron", new GlyphMetrics() { GlyphName = "Scaron", Width = 556 } );
			mi._glyphMetrics.Add("Scommaaccent", new GlyphMetrics() { GlyphName = "Scommaaccent", Width = 556 } );
			mi._glyphMetrics.Add("Ohungarumlaut", new GlyphMetrics() { GlyphName = "Ohungarumlaut", Width = 778 } );
			// Degree is 400, between the superior figures at 300 and a full digit at 500.
			mi._glyphMetrics.Add("degree", new GlyphMetrics() { GlyphName = "degree", Width = 400 } );
			mi._glyphMetrics.Add("ograve", new GlyphMetrics() { GlyphName = "ograve", Width = 500 } );
			mi._glyphMetrics.Add("Ccaron", new GlyphMetrics() { GlyphName = "Ccaron", Width = 722 } );
			mi._glyphMetrics.Add("ugrave", new GlyphMetrics() { GlyphName = "ugrave", Width = 556 } );
			mi._glyphMetrics.Add("radical", new GlyphMetrics() { GlyphName = "radical", Width = 549 } );
			mi._glyphMetrics.Add("Dcaron", new GlyphMetrics() { GlyphName = "Dcaron", Width = 722 } );
			mi._glyphMetrics.Add("rcommaaccent", new GlyphMetrics() { GlyphName = "rcommaaccent", Width = 444 } );
			mi._glyphMetrics.Add("Ntilde", new GlyphMetrics() { GlyphName = "Ntilde", Width = 722 } );
			mi._glyphMetrics.Add("otilde", new GlyphMetrics() { GlyphName = "otilde", Width = 500 } );
			mi._glyphMetrics.Add("Rcommaaccent", new GlyphMetrics() { GlyphName = "Rcommaaccent", Width = 722 } );
			mi._glyphMetrics.Add("Lcommaaccent", new GlyphMetrics() { GlyphName = "Lcommaaccent", Width = 667 } );
			mi._glyphMetrics.Add("Atilde", new GlyphMetrics() { GlyphName = "Atilde", Width = 722 } );
			mi._glyphMetrics.Add("Aogonek", new GlyphMetrics() { GlyphName = "Aogonek", Width = 722 } );
			// All capital A variants, including Atilde, Aogonek and Aring, are 722 like A.
			mi._glyphMetrics.Add("Aring", new GlyphMetrics() { GlyphName = "Aring", Width = 722 } );
			mi._glyphMetrics.Add("Otilde", new GlyphMetrics() { GlyphName = "Otilde", Width = 778 } );
			mi._glyphMetrics.Add("zdotaccent", new GlyphMetrics() { GlyphName = "zdotaccent", Width = 444 } );
			mi._glyphMetrics.Add("Ecaron", new GlyphMetrics() { GlyphName = "Ecaron", Width = 667 } );
			mi._glyphMetrics.Add("Iogonek", new GlyphMetrics() { GlyphName = "Iogonek", Width = 389 } );
			mi._glyphMetrics.Add("kcommaaccent", new GlyphMetrics() { GlyphName = "kcommaaccent", Width = 556 } );
			mi._glyphMetrics.Add("minus", new GlyphMetrics() { GlyphName = "minus", Width = 570 } );
			mi._glyphMetrics.Add("Icircumflex", new GlyphMetrics() { GlyphName = "Icircumflex", Width = 389 } );
			mi._glyphMetrics.Add("ncaron", new GlyphMetrics() { GlyphName = "ncaron", Width = 556 } );
			// Tcommaaccent keeps t's 333, unlike tcaron's 416.
			mi._glyphMetrics.Add("tcommaaccent", new GlyphMetrics() { GlyphName = "tcommaaccent", Width = 333 } );
			mi._glyphMetrics.Add("logicalnot", new GlyphMetrics() { GlyphName = "logicalnot", Width = 570 } );
			mi._glyphMetrics.Add("odieresis", new GlyphMetrics() { GlyphName = "odieresis", Width = 500 } );
			mi._glyphMetrics.Add("udieresis", new GlyphMetrics() { GlyphName = "udieresis", Width = 556 } );
			mi._glyphMetrics.Add("notequal", new GlyphMetrics() { GlyphName = "notequal", Width = 549 } );
			mi._glyphMetrics.Add("gcommaaccent", new GlyphMetrics() { GlyphName = "gcommaaccent", Width = 500 } );
			// Eth is 500 while the capital Eth above is 722, and thorn is 556 while Thorn is 611.
			// The table relies on names that differ only in case being separate entries.
			mi._glyphMetrics.Add("eth", new GlyphMetrics() { GlyphName = "eth", Width = 500 } );
			mi._glyphMetrics.Add("zcaron", new GlyphMetrics() { GlyphName = "zcaron", Width = 444 } );
			mi._glyphMetrics.Add("ncommaaccent", new GlyphMetrics() { GlyphName = "ncommaaccent", Width = 556 } );
			mi._glyphMetrics.Add("onesuperior", new GlyphMetrics() { GlyphName = "onesuperior", Width = 300 } );
			mi._glyphMetrics.Add("imacron", new GlyphMetrics() { GlyphName = "imacron", Width = 278 } );
			// Euro is 500, the same as dollar, cent, sterling, yen, florin and currency, so
			// swapping one currency sign for another keeps the same width.
			mi._glyphMetrics.Add("Euro", new GlyphMetrics() { GlyphName = "Euro", Width = 500 } );
			#endregion
			// Returns the only reference to the new instance. Nothing is kept in this method, so
			// two calls produce two separate AfmInfo objects.
			return mi;
		}
	}
}
