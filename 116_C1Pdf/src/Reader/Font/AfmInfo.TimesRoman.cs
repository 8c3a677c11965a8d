/*
 * Builds the Times-Roman font metrics in code, so widths for that font are available without
 * reading any metrics file. CreateTimesRoman creates an AfmInfo, sets its font name, and adds 315
 * glyph entries. Each entry is keyed by a PostScript glyph name and holds that same name plus an
 * advance width. It then returns the filled object. Only the name and width of each glyph are set;
 * every other field keeps the value the constructor gave it. Widths use the AFM convention of
 * thousandths of the em, so a glyph's width at size s points is Width × s / 1000.
 */
namespace C1.Pdf.Reader.Font
{
	/// <summary>
	/// Represents an AFM (Adobe Font Metrics) file.
	/// </summary>
	internal partial class AfmInfo
	{
		#region Well-known AFM

		/// <summary>
		/// Each call builds and returns a new, fully populated AfmInfo, and nothing here is cached,
		/// so two calls give two separate objects. Changing one object's glyph collection does not
		/// affect the other. The method takes no arguments, so its result is the same fixed table
		/// every time: same name, same 315 entries, same widths.
		/// </summary>
		static AfmInfo CreateTimesRoman()
		{
			// The Add calls below assume the parameterless constructor has already created
			// _glyphMetrics. This method never assigns that collection itself, so if the
			// constructor left it null, the first Add on the next lines would fail before any
			// entry was stored.
			AfmInfo afm = new AfmInfo();
			// This is the hyphenated PostScript name, the same spelling a PDF uses for this base
			// font. Any comparison against this field has to use exactly this form, so a spelling
			// with a space or without the hyphen would not match.
			afm._fontName = "Times-Roman";
			// From here through asciitilde, the entries follow printable ASCII order, codes 32 to
			// 126: one name per code, 95 entries in all. In every entry the key repeats the
			// GlyphName of its value, so a lookup by name returns a record whose GlyphName equals
			// the key. Only Width is filled in each record.
			afm._glyphMetrics.Add("space", new AfmInfo.GlyphMetrics { GlyphName = "space", Width = 250 });
			afm._glyphMetrics.Add("exclam", new AfmInfo.GlyphMetrics { GlyphName = "exclam", Width = 333 });
			afm._glyphMetrics.Add("quotedbl", new AfmInfo.GlyphMetrics { GlyphName = "quotedbl", Width = 408 });
			afm._glyphMetrics.Add("numbersign", new AfmInfo.GlyphMetrics { GlyphName = "numbersign", Width = 500 });
			afm._glyphMetrics.Add("dollar", new AfmInfo.GlyphMetrics { GlyphName = "dollar", Width = 500 });
			afm._glyphMetrics.Add("percent", new AfmInfo.GlyphMetrics { GlyphName = "percent", Width = 833 });
			afm._glyphMetrics.Add("ampersand", new AfmInfo.GlyphMetrics { GlyphName = "ampersand", Width = 778 });
			// The apostrophe position uses the name quoteright, with width 333, not quotesingle,
			// which appears later with width 180. Mapping the ASCII apostrophe to the other name
			// changes its width by 153 units, about 1.8 points at a 12-point size.
			afm._glyphMetrics.Add("quoteright", new AfmInfo.GlyphMetrics { GlyphName = "quoteright", Width = 333 });
			afm._glyphMetrics.Add("parenleft", new AfmInfo.GlyphMetrics { GlyphName = "parenleft", Width = 333 });
			afm._glyphMetrics.Add("parenright", new AfmInfo.GlyphMetrics { GlyphName = "parenright", Width = 333 });
			afm._glyphMetrics.Add("asterisk", new AfmInfo.GlyphMetrics { GlyphName = "asterisk", Width = 500 });
			// plus shares width 564 with less, equal, greater and the later minus, multiply,
			// divide, plusminus and logicalnot entries. For example, the run a+b measures 444 +
			// 564 + 500 = 1508 units, about 18.1 points at 12 points.
			afm._glyphMetrics.Add("plus", new AfmInfo.GlyphMetrics { GlyphName = "plus", Width = 564 });
			afm._glyphMetrics.Add("comma", new AfmInfo.GlyphMetrics { GlyphName = "comma", Width = 250 });
			afm._glyphMetrics.Add("hyphen", new AfmInfo.GlyphMetrics { GlyphName = "hyphen", Width = 333 });
			afm._glyphMetrics.Add("period", new AfmInfo.GlyphMetrics { GlyphName = "period", Width = 250 });
			afm._glyphMetrics.Add("slash", new AfmInfo.GlyphMetrics { GlyphName = "slash", Width = 278 });
			// All ten digits have the same width, 500, so a number with n digits measures n × 500
			// units whatever the digits are. For example, 1234 at 10 points is 4 × 500 × 10 / 1000
			// = 20 points wide.
			afm._glyphMetrics.Add("zero", new AfmInfo.GlyphMetrics { GlyphName = "zero", Width = 500 });
			afm._glyphMetrics.Add("one", new AfmInfo.GlyphMetrics { GlyphName = "one", Width = 500 });
			afm._glyphMetrics.Add("two", new AfmInfo.GlyphMetrics { GlyphName = "two", Width = 500 });
			afm._glyphMetrics.Add("three", new AfmInfo.GlyphMetrics { GlyphName = "three", Width = 500 });
			afm._glyphMetrics.Add("four", new AfmInfo.GlyphMetrics { GlyphName = "four", Width = 500 });
			afm._glyphMetrics.Add("five", new AfmInfo.GlyphMetrics { GlyphName = "five", Width = 500 });
			afm._glyphMetrics.Add("six", new AfmInfo.GlyphMetrics { GlyphName = "six", Width = 500 });
			afm._glyphMetrics.Add("seven", new AfmInfo.GlyphMetrics { GlyphName = "seven", Width = 500 });
			afm._glyphMetrics.Add("eight", new AfmInfo.GlyphMetrics { GlyphName = "eight", Width = 500 });
			afm._glyphMetrics.Add("nine", new AfmInfo.GlyphMetrics { GlyphName = "nine", Width = 500 });
			// colon and semicolon are 278, slightly wider than comma and period at 250, so
			// punctuation widths cannot be treated as one shared value.
			afm._glyphMetrics.Add("colon", new AfmInfo.GlyphMetrics { GlyphName = "colon", Width = 278 });
			afm._glyphMetrics.Add("semicolon", new AfmInfo.GlyphMetrics { GlyphName = "semicolon", Width = 278 });
			afm._glyphMetrics.Add("less", new AfmInfo.GlyphMetrics { GlyphName = "less", Width = 564 });
			afm._glyphMetrics.Add("equal", new AfmInfo.GlyphMetrics { GlyphName = "equal", Width = 564 });
			afm._glyphMetrics.Add("greater", new AfmInfo.GlyphMetrics { GlyphName = "greater", Width = 564 });
			afm._glyphMetrics.Add("question", new AfmInfo.GlyphMetrics { GlyphName = "question", Width = 444 });
			afm._glyphMetrics.Add("at", new AfmInfo.GlyphMetrics { GlyphName = "at", Width = 921 });
			afm._glyphMetrics.Add("A", new AfmInfo.GlyphMetrics { GlyphName = "A", Width = 722 });
			afm._glyphMetrics.Add("B", new AfmInfo.GlyphMetrics { GlyphName = "B", Width = 667 });
			afm._glyphMetrics.Add("C", new AfmInfo.GlyphMetrics { GlyphName = "C", Width = 667 });
			afm._glyphMetrics.Add("D", new AfmInfo.GlyphMetrics { GlyphName = "D", Width = 722 });
			afm._glyphMetrics.Add("E", new AfmInfo.GlyphMetrics { GlyphName = "E", Width = 611 });
			afm._glyphMetrics.Add("F", new AfmInfo.GlyphMetrics { GlyphName = "F", Width = 556 });
			afm._glyphMetrics.Add("G", new AfmInfo.GlyphMetrics { GlyphName = "G", Width = 722 });
			afm._glyphMetrics.Add("H", new AfmInfo.GlyphMetrics { GlyphName = "H", Width = 722 });
			afm._glyphMetrics.Add("I", new AfmInfo.GlyphMetrics { GlyphName = "I", Width = 333 });
			afm._glyphMetrics.Add("J", new AfmInfo.GlyphMetrics { GlyphName = "J", Width = 389 });
			afm._glyphMetrics.Add("K", new AfmInfo.GlyphMetrics { GlyphName = "K", Width = 722 });
			afm._glyphMetrics.Add("L", new AfmInfo.GlyphMetrics { GlyphName = "L", Width = 611 });
			afm._glyphMetrics.Add("M", new AfmInfo.GlyphMetrics { GlyphName = "M", Width = 889 });
			afm._glyphMetrics.Add("N", new AfmInfo.GlyphMetrics { GlyphName = "N", Width = 722 });
			afm._glyphMetrics.Add("O", new AfmInfo.GlyphMetrics { GlyphName = "O", Width = 722 });
			afm._glyphMetrics.Add("P", new AfmInfo.GlyphMetrics { GlyphName = "P", Width = 556 });
			afm._glyphMetrics.Add("Q", new AfmInfo.GlyphMetrics { GlyphName = "Q", Width = 722 });
			afm._glyphMetrics.Add("R", new AfmInfo.GlyphMetrics { GlyphName = "R", Width = 667 });
			afm._glyphMetrics.Add("S", new AfmInfo.GlyphMetrics { GlyphName = "S", Width = 556 });
			afm._glyphMetrics.Add("T", new AfmInfo.GlyphMetrics { GlyphName = "T", Width = 611 });
			afm._glyphMetrics.Add("U", new AfmInfo.GlyphMetrics { GlyphName = "U", Width = 722 });
			afm._glyphMetrics.Add("V", new AfmInfo.GlyphMetrics { GlyphName = "V", Width = 722 });
			afm._glyphMetrics.Add("W", new AfmInfo.GlyphMetrics { GlyphName = "W", Width = 944 });
			afm._glyphMetrics.Add("X", new AfmInfo.GlyphMetrics { GlyphName = "X", Width = 722 });
			afm._glyphMetrics.Add("Y", new AfmInfo.GlyphMetrics { GlyphName = "Y", Width = 722 });
			afm._glyphMetrics.Add("Z", new AfmInfo.GlyphMetrics { GlyphName = "Z", Width = 611 });
			// bracketleft and bracketright are 333, while backslash is 278, the same as slash. The
			// paired brackets match each other, but not the backslash between them.
			afm._glyphMetrics.Add("bracketleft", new AfmInfo.GlyphMetrics { GlyphName = "bracketleft", Width = 333 });
			afm._glyphMetrics.Add("backslash", new AfmInfo.GlyphMetrics { GlyphName = "backslash", Width = 278 });
			afm._glyphMetrics.Add("bracketright", new AfmInfo.GlyphMetrics { GlyphName = "bracketright", Width = 333 });
			afm._glyphMetrics.Add("asciicircum", new AfmInfo.GlyphMetrics { GlyphName = "asciicircum", Width = 469 });
			afm._glyphMetrics.Add("underscore", new AfmInfo.GlyphMetrics { GlyphName = "underscore", Width = 500 });
			// The backtick position again uses a quote name, quoteleft, rather than grave. Both
			// carry width 333 in this table, so either name gives the same width for that
			// character.
			afm._glyphMetrics.Add("quoteleft", new AfmInfo.GlyphMetrics { GlyphName = "quoteleft", Width = 333 });
			// The lowercase letters a to z follow. Note i, j, l and t at 278 and m at 778. For
			// example, the word time measures 278 + 278 + 778 + 444 = 1778 units, about 17.8
			// points at 10 points.
			afm._glyphMetrics.Add("a", new AfmInfo.GlyphMetrics { GlyphName = "a", Width = 444 });
			afm._glyphMetrics.Add("b", new AfmInfo.GlyphMetrics { GlyphName = "b", Width = 500 });
			afm._glyphMetrics.Add("c", new AfmInfo.GlyphMetrics { GlyphName = "c", Width = 444 });
			afm._glyphMetrics.Add("d", new AfmInfo.GlyphMetrics { GlyphName = "d", Width = 500 });
			afm._glyphMetrics.Add("e", new AfmInfo.GlyphMetrics { GlyphName = "e", Width = 444 });
			afm._glyphMetrics.Add("f", new AfmInfo.GlyphMetrics { GlyphName = "f", Width = 333 });
			afm._glyphMetrics.Add("g", new AfmInfo.GlyphMetrics { GlyphName = "g", Width = 500 });
			afm._glyphMetrics.Add("h", new AfmInfo.GlyphMetrics { GlyphName = "h", Width = 500 });
			afm._glyphMetrics.Add("i", new AfmInfo.GlyphMetrics { GlyphName = "i", Width = 278 });
			afm._glyphMetrics.Add("j", new AfmInfo.GlyphMetrics { GlyphName = "j", Width = 278 });
			afm._glyphMetrics.Add("k", new AfmInfo.GlyphMetrics { GlyphName = "k", Width = 500 });
			afm._glyphMetrics.Add("l", new AfmInfo.GlyphMetrics { GlyphName = "l", Width = 278 });
			afm._glyphMetrics.Add("m", new AfmInfo.GlyphMetrics { GlyphName = "m", Width = 778 });
			afm._glyphMetrics.Add("n", new AfmInfo.GlyphMetrics { GlyphName = "n", Width = 500 });
			afm._glyphMetrics.Add("o", new AfmInfo.GlyphMetrics { GlyphName = "o", Width = 500 });
			afm._glyphMetrics.Add("p", new AfmInfo.GlyphMetrics { GlyphName = "p", Width = 500 });
			afm._glyphMetrics.Add("q", new AfmInfo.GlyphMetrics { GlyphName = "q", Width = 500 });
			afm._glyphMetrics.Add("r", new AfmInfo.GlyphMetrics { GlyphName = "r", Width = 333 });
			afm._glyphMetrics.Add("s", new AfmInfo.GlyphMetrics { GlyphName = "s", Width = 389 });
			afm._glyphMetrics.Add("t", new AfmInfo.GlyphMetrics { GlyphName = "t", Width = 278 });
			afm._glyphMetrics.Add("u", new AfmInfo.GlyphMetrics { GlyphName = "u", Width = 500 });
			afm._glyphMetrics.Add("v", new AfmInfo.GlyphMetrics { GlyphName = "v", Width = 500 });
			afm._glyphMetrics.Add("w", new AfmInfo.GlyphMetrics { GlyphName = "w", Width = 722 });
			afm._glyphMetrics.Add("x", new AfmInfo.GlyphMetrics { GlyphName = "x", Width = 500 });
			afm._glyphMetrics.Add("y", new AfmInfo.GlyphMetrics { GlyphName = "y", Width = 500 });
			afm._glyphMetrics.Add("z", new AfmInfo.GlyphMetrics { GlyphName = "z", Width = 444 });
			// The braces are 480 each and bar is 200, so a brace pair around one character such as
			// {x} measures 480 + 500 + 480 = 1460 units.
			afm._glyphMetrics.Add("braceleft", new AfmInfo.GlyphMetrics { GlyphName = "braceleft", Width = 480 });
			afm._glyphMetrics.Add("bar", new AfmInfo.GlyphMetrics { GlyphName = "bar", Width = 200 });
			afm._glyphMetrics.Add("braceright", new AfmInfo.GlyphMetrics { GlyphName = "braceright", Width = 480 });
			// asciitilde, at 541, is the last of the 95 entries for codes 32 to 126.
			afm._glyphMetrics.Add("asciitilde", new AfmInfo.GlyphMetrics { GlyphName = "asciitilde", Width = 541 });
			// The entries from exclamdown through emdash carry names for codes above 127, in the
			// order of the standard encoding's upper half. Their names, not ASCII codes, are what
			// identify them in this table.
			afm._glyphMetrics.Add("exclamdown", new AfmInfo.GlyphMetrics { GlyphName = "exclamdown", Width = 333 });
			afm._glyphMetrics.Add("cent", new AfmInfo.GlyphMetrics { GlyphName = "cent", Width = 500 });
			afm._glyphMetrics.Add("sterling", new AfmInfo.GlyphMetrics { GlyphName = "sterling", Width = 500 });
			// fraction, at 167, is the narrowest width in the whole table. Any minimum width taken
			// from this data is therefore 167 units, about 2 points at 12 points.
			afm._glyphMetrics.Add("fraction", new AfmInfo.GlyphMetrics { GlyphName = "fraction", Width = 167 });
			afm._glyphMetrics.Add("yen", new AfmInfo.GlyphMetrics { GlyphName = "yen", Width = 500 });
			afm._glyphMetrics.Add("florin", new AfmInfo.GlyphMetrics { GlyphName = "florin", Width = 500 });
			afm._glyphMetrics.Add("section", new AfmInfo.GlyphMetrics { GlyphName = "section", Width = 500 });
			afm._glyphMetrics.Add("currency", new AfmInfo.GlyphMetrics { GlyphName = "currency", Width = 500 });
			// quotesingle, at 180, is much narrower than quoteright at 333. These two names give
			// different widths for similar-looking marks, so the name chosen for a character code
			// matters.
			afm._glyphMetrics.Add("quotesingle", new AfmInfo.GlyphMetrics { GlyphName = "quotesingle", Width = 180 });
			// The double quotes quotedblleft, quotedblbase and quotedblright are all 444. The
			// single guillemets are 333, and the double guillemets are 500.
			afm._glyphMetrics.Add("quotedblleft", new AfmInfo.GlyphMetrics { GlyphName = "quotedblleft", Width = 444 });
			afm._glyphMetrics.Add("guillemotleft", new AfmInfo.GlyphMetrics { GlyphName = "guillemotleft", Width = 500 });
			afm._glyphMetrics.Add("guilsinglleft", new AfmInfo.GlyphMetrics { GlyphName = "guilsinglleft", Width = 333 });
			afm._glyphMetrics.Add("guilsinglright", new AfmInfo.GlyphMetrics { GlyphName = "guilsinglright", Width = 333 });
			// The fi and fl ligatures are 556 each. Measuring the separate letters instead gives f
			// + i = 333 + 278 = 611 and f + l = 333 + 278 = 611, which is 55 units wider than the
			// ligature.
			afm._glyphMetrics.Add("fi", new AfmInfo.GlyphMetrics { GlyphName = "fi", Width = 556 });
			afm._glyphMetrics.Add("fl", new AfmInfo.GlyphMetrics { GlyphName = "fl", Width = 556 });
			afm._glyphMetrics.Add("endash", new AfmInfo.GlyphMetrics { GlyphName = "endash", Width = 500 });
			afm._glyphMetrics.Add("dagger", new AfmInfo.GlyphMetrics { GlyphName = "dagger", Width = 500 });
			afm._glyphMetrics.Add("daggerdbl", new AfmInfo.GlyphMetrics { GlyphName = "daggerdbl", Width = 500 });
			// periodcentered is 250, the same as period, while bullet, at 350, is wider by 100
			// units.
			afm._glyphMetrics.Add("periodcentered", new AfmInfo.GlyphMetrics { GlyphName = "periodcentered", Width = 250 });
			afm._glyphMetrics.Add("paragraph", new AfmInfo.GlyphMetrics { GlyphName = "paragraph", Width = 453 });
			afm._glyphMetrics.Add("bullet", new AfmInfo.GlyphMetrics { GlyphName = "bullet", Width = 350 });
			afm._glyphMetrics.Add("quotesinglbase", new AfmInfo.GlyphMetrics { GlyphName = "quotesinglbase", Width = 333 });
			afm._glyphMetrics.Add("quotedblbase", new AfmInfo.GlyphMetrics { GlyphName = "quotedblbase", Width = 444 });
			afm._glyphMetrics.Add("quotedblright", new AfmInfo.GlyphMetrics { GlyphName = "quotedblright", Width = 444 });
			afm._glyphMetrics.Add("guillemotright", new AfmInfo.GlyphMetrics { GlyphName = "guillemotright", Width = 500 });
			// ellipsis is 1000 units, whereas three period glyphs measure 3 × 250 = 750. Drawing
			// the single glyph therefore takes a quarter of an em more than three dots.
			afm._glyphMetrics.Add("ellipsis", new AfmInfo.GlyphMetrics { GlyphName = "ellipsis", Width = 1000 });
			afm._glyphMetrics.Add("perthousand", new AfmInfo.GlyphMetrics { GlyphName = "perthousand", Width = 1000 });
			afm._glyphMetrics.Add("questiondown", new AfmInfo.GlyphMetrics { GlyphName = "questiondown", Width = 444 });
			// The thirteen spacing accents, grave through caron, all have the same width, 333, so
			// any one of them measures 4 points at 12 points.
			afm._glyphMetrics.Add("grave", new AfmInfo.GlyphMetrics { GlyphName = "grave", Width = 333 });
			afm._glyphMetrics.Add("acute", new AfmInfo.GlyphMetrics { GlyphName = "acute", Width = 333 });
			afm._glyphMetrics.Add("circumflex", new AfmInfo.GlyphMetrics { GlyphName = "circumflex", Width = 333 });
			afm._glyphMetrics.Add("tilde", new AfmInfo.GlyphMetrics { GlyphName = "tilde", Width = 333 });
			afm._glyphMetrics.Add("macron", new AfmInfo.GlyphMetrics { GlyphName = "macron", Width = 333 });
			afm._glyphMetrics.Add("breve", new AfmInfo.GlyphMetrics { GlyphName = "breve", Width = 333 });
			afm._glyphMetrics.Add("dotaccent", new AfmInfo.GlyphMetrics { GlyphName = "dotaccent", Width = 333 });
			afm._glyphMetrics.Add("dieresis", new AfmInfo.GlyphMetrics { GlyphName = "dieresis", Width = 333 });
			afm._glyphMetrics.Add("ring", new AfmInfo.GlyphMetrics { GlyphName = "ring", Width = 333 });
			afm._glyphMetrics.Add("cedilla", new AfmInfo.GlyphMetrics { GlyphName = "cedilla", Width = 333 });
			afm._glyphMetrics.Add("hungarumlaut", new AfmInfo.GlyphMetrics { GlyphName = "hungarumlaut", Width = 333 });
			afm._glyphMetrics.Add("ogonek", new AfmInfo.GlyphMetrics { GlyphName = "ogonek", Width = 333 });
			afm._glyphMetrics.Add("caron", new AfmInfo.GlyphMetrics { GlyphName = "caron", Width = 333 });
			// emdash is 1000, a full em, and endash is 500. At 12 points these come to 12 and 6
			// points.
			afm._glyphMetrics.Add("emdash", new AfmInfo.GlyphMetrics { GlyphName = "emdash", Width = 1000 });
			// AE through germandbls finish the upper-half names with the standalone ligature
			// letters, slashed letters and ordinal indicators. AE and OE are 889, ae is 667, and
			// oe is 722.
			afm._glyphMetrics.Add("AE", new AfmInfo.GlyphMetrics { GlyphName = "AE", Width = 889 });
			afm._glyphMetrics.Add("ordfeminine", new AfmInfo.GlyphMetrics { GlyphName = "ordfeminine", Width = 276 });
			afm._glyphMetrics.Add("Lslash", new AfmInfo.GlyphMetrics { GlyphName = "Lslash", Width = 611 });
			afm._glyphMetrics.Add("Oslash", new AfmInfo.GlyphMetrics { GlyphName = "Oslash", Width = 722 });
			afm._glyphMetrics.Add("OE", new AfmInfo.GlyphMetrics { GlyphName = "OE", Width = 889 });
			afm._glyphMetrics.Add("ordmasculine", new AfmInfo.GlyphMetrics { GlyphName = "ordmasculine", Width = 310 });
			afm._glyphMetrics.Add("ae", new AfmInfo.GlyphMetrics { GlyphName = "ae", Width = 667 });
			// dotlessi and lslash are both 278, the same as i and l. Removing or crossing the
			// stroke leaves the advance unchanged.
			afm._glyphMetrics.Add("dotlessi", new AfmInfo.GlyphMetrics { GlyphName = "dotlessi", Width = 278 });
			afm._glyphMetrics.Add("lslash", new AfmInfo.GlyphMetrics { GlyphName = "lslash", Width = 278 });
			afm._glyphMetrics.Add("oslash", new AfmInfo.GlyphMetrics { GlyphName = "oslash", Width = 500 });
			afm._glyphMetrics.Add("oe", new AfmInfo.GlyphMetrics { GlyphName = "oe", Width = 722 });
			afm._glyphMetrics.Add("germandbls", new AfmInfo.GlyphMetrics { GlyphName = "germandbls", Width = 500 });
			// From here to the end, the list holds accented letters and extra symbols beyond the
			// standard encoding's set. They are in no alphabetical order, so checking whether a
			// name is present means searching this whole block.
			afm._glyphMetrics.Add("Idieresis", new AfmInfo.GlyphMetrics { GlyphName = "Idieresis", Width = 333 });
			// Most accented letters take the width of their base letter. For example, eacute is
			// 444 like e, and Aacute is 722 like A, so exchanging a plain letter for its accented
			// form leaves the line length unchanged.
			afm._glyphMetrics.Add("eacute", new AfmInfo.GlyphMetrics { GlyphName = "eacute", Width = 444 });
			afm._glyphMetrics.Add("abreve", new AfmInfo.GlyphMetrics { GlyphName = "abreve", Width = 444 });
			afm._glyphMetrics.Add("uhungarumlaut", new AfmInfo.GlyphMetrics { GlyphName = "uhungarumlaut", Width = 500 });
			afm._glyphMetrics.Add("ecaron", new AfmInfo.GlyphMetrics { GlyphName = "ecaron", Width = 444 });
			afm._glyphMetrics.Add("Ydieresis", new AfmInfo.GlyphMetrics { GlyphName = "Ydieresis", Width = 722 });
			afm._glyphMetrics.Add("divide", new AfmInfo.GlyphMetrics { GlyphName = "divide", Width = 564 });
			afm._glyphMetrics.Add("Yacute", new AfmInfo.GlyphMetrics { GlyphName = "Yacute", Width = 722 });
			afm._glyphMetrics.Add("Acircumflex", new AfmInfo.GlyphMetrics { GlyphName = "Acircumflex", Width = 722 });
			afm._glyphMetrics.Add("aacute", new AfmInfo.GlyphMetrics { GlyphName = "aacute", Width = 444 });
			afm._glyphMetrics.Add("Ucircumflex", new AfmInfo.GlyphMetrics { GlyphName = "Ucircumflex", Width = 722 });
			afm._glyphMetrics.Add("yacute", new AfmInfo.GlyphMetrics { GlyphName = "yacute", Width = 500 });
			afm._glyphMetrics.Add("scommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "scommaaccent", Width = 389 });
			afm._glyphMetrics.Add("ecircumflex", new AfmInfo.GlyphMetrics { GlyphName = "ecircumflex", Width = 444 });
			afm._glyphMetrics.Add("Uring", new AfmInfo.GlyphMetrics { GlyphName = "Uring", Width = 722 });
			afm._glyphMetrics.Add("Udieresis", new AfmInfo.GlyphMetrics { GlyphName = "Udieresis", Width = 722 });
			afm._glyphMetrics.Add("aogonek", new AfmInfo.GlyphMetrics { GlyphName = "aogonek", Width = 444 });
			afm._glyphMetrics.Add("Uacute", new AfmInfo.GlyphMetrics { GlyphName = "Uacute", Width = 722 });
			afm._glyphMetrics.Add("uogonek", new AfmInfo.GlyphMetrics { GlyphName = "uogonek", Width = 500 });
			afm._glyphMetrics.Add("Edieresis", new AfmInfo.GlyphMetrics { GlyphName = "Edieresis", Width = 611 });
			afm._glyphMetrics.Add("Dcroat", new AfmInfo.GlyphMetrics { GlyphName = "Dcroat", Width = 722 });
			// commaaccent is 250, the same width as comma, and is listed apart from the letters
			// that carry it, such as scommaaccent at 389, which matches s.
			afm._glyphMetrics.Add("commaaccent", new AfmInfo.GlyphMetrics { GlyphName = "commaaccent", Width = 250 });
			afm._glyphMetrics.Add("copyright", new AfmInfo.GlyphMetrics { GlyphName = "copyright", Width = 760 });
			afm._glyphMetrics.Add("Emacron", new AfmInfo.GlyphMetrics { GlyphName = "Emacron", Width = 611 });
			afm._glyphMetrics.Add("ccaron", new AfmInfo.GlyphMetrics { GlyphName = "ccaron", Width = 444 });
			afm._glyphMetrics.Add("aring", new AfmInfo.GlyphMetrics { GlyphName = "aring", Width = 444 });
			afm._glyphMetrics.Add("Ncommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "Ncommaaccent", Width = 722 });
			afm._glyphMetrics.Add("lacute", new AfmInfo.GlyphMetrics { GlyphName = "lacute", Width = 278 });
			afm._glyphMetrics.Add("agrave", new AfmInfo.GlyphMetrics { GlyphName = "agrave", Width = 444 });
			afm._glyphMetrics.Add("Tcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "Tcommaaccent", Width = 611 });
			afm._glyphMetrics.Add("Cacute", new AfmInfo.GlyphMetrics { GlyphName = "Cacute", Width = 667 });
			afm._glyphMetrics.Add("atilde", new AfmInfo.GlyphMetrics { GlyphName = "atilde", Width = 444 });
			afm._glyphMetrics.Add("Edotaccent", new AfmInfo.GlyphMetrics { GlyphName = "Edotaccent", Width = 611 });
			afm._glyphMetrics.Add("scaron", new AfmInfo.GlyphMetrics { GlyphName = "scaron", Width = 389 });
			afm._glyphMetrics.Add("scedilla", new AfmInfo.GlyphMetrics { GlyphName = "scedilla", Width = 389 });
			afm._glyphMetrics.Add("iacute", new AfmInfo.GlyphMetrics { GlyphName = "iacute", Width = 278 });
			// lozenge is 471, one of several symbol widths in this block that match no letter.
			// Each symbol has to be looked up by its own name.
			afm._glyphMetrics.Add("lozenge", new AfmInfo.GlyphMetrics { GlyphName = "lozenge", Width = 471 });
			afm._glyphMetrics.Add("Rcaron", new AfmInfo.GlyphMetrics { GlyphName = "Rcaron", Width = 667 });
			afm._glyphMetrics.Add("Gcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "Gcommaaccent", Width = 722 });
			afm._glyphMetrics.Add("ucircumflex", new AfmInfo.GlyphMetrics { GlyphName = "ucircumflex", Width = 500 });
			afm._glyphMetrics.Add("acircumflex", new AfmInfo.GlyphMetrics { GlyphName = "acircumflex", Width = 444 });
			afm._glyphMetrics.Add("Amacron", new AfmInfo.GlyphMetrics { GlyphName = "Amacron", Width = 722 });
			afm._glyphMetrics.Add("rcaron", new AfmInfo.GlyphMetrics { GlyphName = "rcaron", Width = 333 });
			afm._glyphMetrics.Add("ccedilla", new AfmInfo.GlyphMetrics { GlyphName = "ccedilla", Width = 444 });
			afm._glyphMetrics.Add("Zdotaccent", new AfmInfo.GlyphMetrics { GlyphName = "Zdotaccent", Width = 611 });
			afm._glyphMetrics.Add("Thorn", new AfmInfo.GlyphMetrics { GlyphName = "Thorn", Width = 556 });
			afm._glyphMetrics.Add("Omacron", new AfmInfo.GlyphMetrics { GlyphName = "Omacron", Width = 722 });
			afm._glyphMetrics.Add("Racute", new AfmInfo.GlyphMetrics { GlyphName = "Racute", Width = 667 });
			afm._glyphMetrics.Add("Sacute", new AfmInfo.GlyphMetrics { GlyphName = "Sacute", Width = 556 });
			// dcaron, at 588, breaks the base-letter rule: it is 88 units wider than d at 500.
			// Text using it cannot be measured by substituting d.
			afm._glyphMetrics.Add("dcaron", new AfmInfo.GlyphMetrics { GlyphName = "dcaron", Width = 588 });
			afm._glyphMetrics.Add("Umacron", new AfmInfo.GlyphMetrics { GlyphName = "Umacron", Width = 722 });
			afm._glyphMetrics.Add("uring", new AfmInfo.GlyphMetrics { GlyphName = "uring", Width = 500 });
			// threesuperior, twosuperior and onesuperior are all 300, narrower than the 500 of the
			// full-size digits.
			afm._glyphMetrics.Add("threesuperior", new AfmInfo.GlyphMetrics { GlyphName = "threesuperior", Width = 300 });
			afm._glyphMetrics.Add("Ograve", new AfmInfo.GlyphMetrics { GlyphName = "Ograve", Width = 722 });
			afm._glyphMetrics.Add("Agrave", new AfmInfo.GlyphMetrics { GlyphName = "Agrave", Width = 722 });
			afm._glyphMetrics.Add("Abreve", new AfmInfo.GlyphMetrics { GlyphName = "Abreve", Width = 722 });
			afm._glyphMetrics.Add("multiply", new AfmInfo.GlyphMetrics { GlyphName = "multiply", Width = 564 });
			afm._glyphMetrics.Add("uacute", new AfmInfo.GlyphMetrics { GlyphName = "uacute", Width = 500 });
			afm._glyphMetrics.Add("Tcaron", new AfmInfo.GlyphMetrics { GlyphName = "Tcaron", Width = 611 });
			afm._glyphMetrics.Add("partialdiff", new AfmInfo.GlyphMetrics { GlyphName = "partialdiff", Width = 476 });
			afm._glyphMetrics.Add("ydieresis", new AfmInfo.GlyphMetrics { GlyphName = "ydieresis", Width = 500 });
			afm._glyphMetrics.Add("Nacute", new AfmInfo.GlyphMetrics { GlyphName = "Nacute", Width = 722 });
			afm._glyphMetrics.Add("icircumflex", new AfmInfo.GlyphMetrics { GlyphName = "icircumflex", Width = 278 });
			afm._glyphMetrics.Add("Ecircumflex", new AfmInfo.GlyphMetrics { GlyphName = "Ecircumflex", Width = 611 });
			afm._glyphMetrics.Add("adieresis", new AfmInfo.GlyphMetrics { GlyphName = "adieresis", Width = 444 });
			afm._glyphMetrics.Add("edieresis", new AfmInfo.GlyphMetrics { GlyphName = "edieresis", Width = 444 });
			afm._glyphMetrics.Add("cacute", new AfmInfo.GlyphMetrics { GlyphName = "cacute", Width = 444 });
			afm._glyphMetrics.Add("nacute", new AfmInfo.GlyphMetrics { GlyphName = "nacute", Width = 500 });
			afm._glyphMetrics.Add("umacron", new AfmInfo.GlyphMetrics { GlyphName = "umacron", Width = 500 });
			afm._glyphMetrics.Add("Ncaron", new AfmInfo.GlyphMetrics { GlyphName = "Ncaron", Width = 722 });
			afm._glyphMetrics.Add("Iacute", new AfmInfo.GlyphMetrics { GlyphName = "Iacute", Width = 333 });
			afm._glyphMetrics.Add("plusminus", new AfmInfo.GlyphMetrics { GlyphName = "plusminus", Width = 564 });
			afm._glyphMetrics.Add("brokenbar", new AfmInfo.GlyphMetrics { GlyphName = "brokenbar", Width = 200 });
			afm._glyphMetrics.Add("registered", new AfmInfo.GlyphMetrics { GlyphName = "registered", Width = 760 });
			afm._glyphMetrics.Add("Gbreve", new AfmInfo.GlyphMetrics { GlyphName = "Gbreve", Width = 722 });
			afm._glyphMetrics.Add("Idotaccent", new AfmInfo.GlyphMetrics { GlyphName = "Idotaccent", Width = 333 });
			// The mathematical symbols in this block have their own widths: summation 600,
			// partialdiff 476, Delta 612, radical 453, and greaterequal, lessequal and notequal at
			// 549. These differ from the 564 of the ASCII operators.
			afm._glyphMetrics.Add("summation", new AfmInfo.GlyphMetrics { GlyphName = "summation", Width = 600 });
			afm._glyphMetrics.Add("Egrave", new AfmInfo.GlyphMetrics { GlyphName = "Egrave", Width = 611 });
			afm._glyphMetrics.Add("racute", new AfmInfo.GlyphMetrics { GlyphName = "racute", Width = 333 });
			afm._glyphMetrics.Add("omacron", new AfmInfo.GlyphMetrics { GlyphName = "omacron", Width = 500 });
			afm._glyphMetrics.Add("Zacute", new AfmInfo.GlyphMetrics { GlyphName = "Zacute", Width = 611 });
			afm._glyphMetrics.Add("Zcaron", new AfmInfo.GlyphMetrics { GlyphName = "Zcaron", Width = 611 });
			afm._glyphMetrics.Add("greaterequal", new AfmInfo.GlyphMetrics { GlyphName = "greaterequal", Width = 549 });
			afm._glyphMetrics.Add("Eth", new AfmInfo.GlyphMetrics { GlyphName = "Eth", Width = 722 });
			afm._glyphMetrics.Add("Ccedilla", new AfmInfo.GlyphMetrics { GlyphName = "Ccedilla", Width = 667 });
			afm._glyphMetrics.Add("lcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "lcommaaccent", Width = 278 });
			// tcaron, at 326, is wider than t at 278 by 48 units, another caron letter that does
			// not share its base width.
			afm._glyphMetrics.Add("tcaron", new AfmInfo.GlyphMetrics { GlyphName = "tcaron", Width = 326 });
			afm._glyphMetrics.Add("eogonek", new AfmInfo.GlyphMetrics { GlyphName = "eogonek", Width = 444 });
			afm._glyphMetrics.Add("Uogonek", new AfmInfo.GlyphMetrics { GlyphName = "Uogonek", Width = 722 });
			afm._glyphMetrics.Add("Aacute", new AfmInfo.GlyphMetrics { GlyphName = "Aacute", Width = 722 });
			afm._glyphMetrics.Add("Adieresis", new AfmInfo.GlyphMetrics { GlyphName = "Adieresis", Width = 722 });
			afm._glyphMetrics.Add("egrave", new AfmInfo.GlyphMetrics { GlyphName = "egrave", Width = 444 });
			afm._glyphMetrics.Add("zacute", new AfmInfo.GlyphMetrics { GlyphName = "zacute", Width = 444 });
			afm._glyphMetrics.Add("iogonek", new AfmInfo.GlyphMetrics { GlyphName = "iogonek", Width = 278 });
			afm._glyphMetrics.Add("Oacute", new AfmInfo.GlyphMetrics { GlyphName = "Oacute", Width = 722 });
			afm._glyphMetrics.Add("oacute", new AfmInfo.GlyphMetrics { GlyphName = "oacute", Width = 500 });
			afm._glyphMetrics.Add("amacron", new AfmInfo.GlyphMetrics { GlyphName = "amacron", Width = 444 });
			afm._glyphMetrics.Add("sacute", new AfmInfo.GlyphMetrics { GlyphName = "sacute", Width = 389 });
			afm._glyphMetrics.Add("idieresis", new AfmInfo.GlyphMetrics { GlyphName = "idieresis", Width = 278 });
			afm._glyphMetrics.Add("Ocircumflex", new AfmInfo.GlyphMetrics { GlyphName = "Ocircumflex", Width = 722 });
			afm._glyphMetrics.Add("Ugrave", new AfmInfo.GlyphMetrics { GlyphName = "Ugrave", Width = 722 });
			afm._glyphMetrics.Add("Delta", new AfmInfo.GlyphMetrics { GlyphName = "Delta", Width = 612 });
			afm._glyphMetrics.Add("thorn", new AfmInfo.GlyphMetrics { GlyphName = "thorn", Width = 500 });
			afm._glyphMetrics.Add("twosuperior", new AfmInfo.GlyphMetrics { GlyphName = "twosuperior", Width = 300 });
			afm._glyphMetrics.Add("Odieresis", new AfmInfo.GlyphMetrics { GlyphName = "Odieresis", Width = 722 });
			afm._glyphMetrics.Add("mu", new AfmInfo.GlyphMetrics { GlyphName = "mu", Width = 500 });
			afm._glyphMetrics.Add("igrave", new AfmInfo.GlyphMetrics { GlyphName = "igrave", Width = 278 });
			afm._glyphMetrics.Add("ohungarumlaut", new AfmInfo.GlyphMetrics { GlyphName = "ohungarumlaut", Width = 500 });
			afm._glyphMetrics.Add("Eogonek", new AfmInfo.GlyphMetrics { GlyphName = "Eogonek", Width = 611 });
			afm._glyphMetrics.Add("dcroat", new AfmInfo.GlyphMetrics { GlyphName = "dcroat", Width = 500 });
			afm._glyphMetrics.Add("threequarters", new AfmInfo.GlyphMetrics { GlyphName = "threequarters", Width = 750 });
			afm._glyphMetrics.Add("Scedilla", new AfmInfo.GlyphMetrics { GlyphName = "Scedilla", Width = 556 });
			// lcaron, at 344, is wider than l at 278 by 66 units, matching the pattern of dcaron
			// and tcaron.
			afm._glyphMetrics.Add("lcaron", new AfmInfo.GlyphMetrics { GlyphName = "lcaron", Width = 344 });
			afm._glyphMetrics.Add("Kcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "Kcommaaccent", Width = 722 });
			afm._glyphMetrics.Add("Lacute", new AfmInfo.GlyphMetrics { GlyphName = "Lacute", Width = 611 });
			// trademark, at 980, is close to a full em. A single trademark glyph takes nearly as
			// much room as an emdash at 1000.
			afm._glyphMetrics.Add("trademark", new AfmInfo.GlyphMetrics { GlyphName = "trademark", Width = 980 });
			afm._glyphMetrics.Add("edotaccent", new AfmInfo.GlyphMetrics { GlyphName = "edotaccent", Width = 444 });
			afm._glyphMetrics.Add("Igrave", new AfmInfo.GlyphMetrics { GlyphName = "Igrave", Width = 333 });
			afm._glyphMetrics.Add("Imacron", new AfmInfo.GlyphMetrics { GlyphName = "Imacron", Width = 333 });
			afm._glyphMetrics.Add("Lcaron", new AfmInfo.GlyphMetrics { GlyphName = "Lcaron", Width = 611 });
			// onehalf, onequarter and threequarters all measure 750. Each is narrower than writing
			// the fraction out as 1/2, which measures 500 + 278 + 500 = 1278 units.
			afm._glyphMetrics.Add("onehalf", new AfmInfo.GlyphMetrics { GlyphName = "onehalf", Width = 750 });
			afm._glyphMetrics.Add("lessequal", new AfmInfo.GlyphMetrics { GlyphName = "lessequal", Width = 549 });
			afm._glyphMetrics.Add("ocircumflex", new AfmInfo.GlyphMetrics { GlyphName = "ocircumflex", Width = 500 });
			afm._glyphMetrics.Add("ntilde", new AfmInfo.GlyphMetrics { GlyphName = "ntilde", Width = 500 });
			afm._glyphMetrics.Add("Uhungarumlaut", new AfmInfo.GlyphMetrics { GlyphName = "Uhungarumlaut", Width = 722 });
			afm._glyphMetrics.Add("Eacute", new AfmInfo.GlyphMetrics { GlyphName = "Eacute", Width = 611 });
			afm._glyphMetrics.Add("emacron", new AfmInfo.GlyphMetrics { GlyphName = "emacron", Width = 444 });
			afm._glyphMetrics.Add("gbreve", new AfmInfo.GlyphMetrics { GlyphName = "gbreve", Width = 500 });
			afm._glyphMetrics.Add("onequarter", new AfmInfo.GlyphMetrics { GlyphName = "onequarter", Width = 750 });
			afm._glyphMetrics.Add("Scaron", new AfmInfo.GlyphMetrics { GlyphName = "Scaron", Width = 556 });
			afm._glyphMetrics.Add("Scommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "Scommaaccent", Width = 556 });
			afm._glyphMetrics.Add("Ohungarumlaut", new AfmInfo.GlyphMetrics { GlyphName = "Ohungarumlaut", Width = 722 });
			afm._glyphMetrics.Add("degree", new AfmInfo.GlyphMetrics { GlyphName = "degree", Width = 400 });
			afm._glyphMetrics.Add("ograve", new AfmInfo.GlyphMetrics { GlyphName = "ograve", Width = 500 });
			afm._glyphMetrics.Add("Ccaron", new AfmInfo.GlyphMetrics { GlyphName = "Ccaron", Width = 667 });
			afm._glyphMetrics.Add("ugrave", new AfmInfo.GlyphMetrics { GlyphName = "ugrave", Width = 500 });
			afm._glyphMetrics.Add("radical", new AfmInfo.GlyphMetrics { GlyphName = "radical", Width = 453 });
			afm._glyphMetrics.Add("Dcaron", new AfmInfo.GlyphMetrics { GlyphName = "Dcaron", Width = 722 });
			afm._glyphMetrics.Add("rcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "rcommaaccent", Width = 333 });
			afm._glyphMetrics.Add("Ntilde", new AfmInfo.GlyphMetrics { GlyphName = "Ntilde", Width = 722 });
			afm._glyphMetrics.Add("otilde", new AfmInfo.GlyphMetrics { GlyphName = "otilde", Width = 500 });
			afm._glyphMetrics.Add("Rcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "Rcommaaccent", Width = 667 });
			afm._glyphMetrics.Add("Lcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "Lcommaaccent", Width = 611 });
			afm._glyphMetrics.Add("Atilde", new AfmInfo.GlyphMetrics { GlyphName = "Atilde", Width = 722 });
			afm._glyphMetrics.Add("Aogonek", new AfmInfo.GlyphMetrics { GlyphName = "Aogonek", Width = 722 });
			afm._glyphMetrics.Add("Aring", new AfmInfo.GlyphMetrics { GlyphName = "Aring", Width = 722 });
			afm._glyphMetrics.Add("Otilde", new AfmInfo.GlyphMetrics { GlyphName = "Otilde", Width = 722 });
			afm._glyphMetrics.Add("zdotaccent", new AfmInfo.GlyphMetrics { GlyphName = "zdotaccent", Width = 444 });
			afm._glyphMetrics.Add("Ecaron", new AfmInfo.GlyphMetrics { GlyphName = "Ecaron", Width = 611 });
			afm._glyphMetrics.Add("Iogonek", new AfmInfo.GlyphMetrics { GlyphName = "Iogonek", Width = 333 });
			afm._glyphMetrics.Add("kcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "kcommaaccent", Width = 500 });
			afm._glyphMetrics.Add("minus", new AfmInfo.GlyphMetrics { GlyphName = "minus", Width = 564 });
			afm._glyphMetrics.Add("Icircumflex", new AfmInfo.GlyphMetrics { GlyphName = "Icircumflex", Width = 333 });
			afm._glyphMetrics.Add("ncaron", new AfmInfo.GlyphMetrics { GlyphName = "ncaron", Width = 500 });
			afm._glyphMetrics.Add("tcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "tcommaaccent", Width = 278 });
			afm._glyphMetrics.Add("logicalnot", new AfmInfo.GlyphMetrics { GlyphName = "logicalnot", Width = 564 });
			afm._glyphMetrics.Add("odieresis", new AfmInfo.GlyphMetrics { GlyphName = "odieresis", Width = 500 });
			afm._glyphMetrics.Add("udieresis", new AfmInfo.GlyphMetrics { GlyphName = "udieresis", Width = 500 });
			afm._glyphMetrics.Add("notequal", new AfmInfo.GlyphMetrics { GlyphName = "notequal", Width = 549 });
			afm._glyphMetrics.Add("gcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "gcommaaccent", Width = 500 });
			afm._glyphMetrics.Add("eth", new AfmInfo.GlyphMetrics { GlyphName = "eth", Width = 500 });
			afm._glyphMetrics.Add("zcaron", new AfmInfo.GlyphMetrics { GlyphName = "zcaron", Width = 444 });
			afm._glyphMetrics.Add("ncommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "ncommaaccent", Width = 500 });
			afm._glyphMetrics.Add("onesuperior", new AfmInfo.GlyphMetrics { GlyphName = "onesuperior", Width = 300 });
			afm._glyphMetrics.Add("imacron", new AfmInfo.GlyphMetrics { GlyphName = "imacron", Width = 278 });
			// Euro is the 315th and last entry, with width 500, the same as the digits and the
			// other currency signs such as cent, sterling and yen.
			afm._glyphMetrics.Add("Euro", new AfmInfo.GlyphMetrics { GlyphName = "Euro", Width = 500 });
			// The filled object goes to the caller, and this method keeps no reference to it. Any
			// later change the caller makes to its name or glyph table affects only that instance.
			return afm;
		}

		#endregion Well-known AFM
	}
}
