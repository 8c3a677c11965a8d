/*
 * Supplies the glyph widths of the Courier-Oblique font as a table built in code. The single
 * factory method creates an empty AfmInfo, sets its font name, then fills the instance's glyph
 * table with one GlyphMetrics record per glyph name and returns the result. Every record in the
 * table carries a width of 600, so the face is monospaced and the advance of a run of glyphs is
 * simply its glyph count times 600. Each call builds and fills a new object, and nothing in this
 * method keeps a reference to it, so holding on to the result or reusing it is left to the caller.
 */
namespace C1.Pdf.Reader.Font
{
    internal partial class AfmInfo
    {
        /// <summary>
        /// Returns a new AfmInfo whose only state set here is the font name and the glyph table;
        /// other members keep whatever the parameterless constructor gives them. Because it is
        /// private and static, only code inside AfmInfo can call it. Every call allocates and fills
        /// a new table with the same 315 entries, so repeated calls repeat the same work and
        /// produce separate objects.
        /// </summary>
        private static AfmInfo CreateCourierOblique()
        {
            // The instance comes from the parameterless constructor, so _glyphMetrics must already
            // refer to a collection by the time the Add calls below run; if it were still null,
            // the first Add would throw a NullReferenceException before any entry is stored.
            AfmInfo courierOblique = new AfmInfo();
            // Stored verbatim in the instance field, hyphen and capitals included, so a caller
            // reading the name back gets exactly this spelling; it is the only text on the
            // returned object that tells this table apart, because the glyph entries carry no font
            // name of their own.
            courierOblique._fontName = "Courier-Oblique";
			// Each Add pairs a key with a record whose GlyphName repeats that key, so the result
			// of a lookup by name and the name read off the found record agree; when adding or
			// editing an entry, both strings must be changed together. Width follows the AFM
			// convention of 1000 units per em: 600 is 0.6 of the font size, so at 10 points one
			// glyph advances 6 points.
			courierOblique._glyphMetrics.Add("space", new AfmInfo.GlyphMetrics { GlyphName = "space" , Width = 600 });
			courierOblique._glyphMetrics.Add("exclam", new AfmInfo.GlyphMetrics { GlyphName = "exclam" , Width = 600 });
			courierOblique._glyphMetrics.Add("quotedbl", new AfmInfo.GlyphMetrics { GlyphName = "quotedbl" , Width = 600 });
			courierOblique._glyphMetrics.Add("numbersign", new AfmInfo.GlyphMetrics { GlyphName = "numbersign" , Width = 600 });
			courierOblique._glyphMetrics.Add("dollar", new AfmInfo.GlyphMetrics { GlyphName = "dollar" , Width = 600 });
			courierOblique._glyphMetrics.Add("percent", new AfmInfo.GlyphMetrics { GlyphName = "percent" , Width = 600 });
			courierOblique._glyphMetrics.Add("ampersand", new AfmInfo.GlyphMetrics { GlyphName = "ampersand" , Width = 600 });
			// The glyph in the apostrophe position of this ASCII-ordered run is named quoteright,
			// not quotesingle; a separate quotesingle entry appears further down, and both give
			// 600, so either name measures the same.
			courierOblique._glyphMetrics.Add("quoteright", new AfmInfo.GlyphMetrics { GlyphName = "quoteright" , Width = 600 });
			courierOblique._glyphMetrics.Add("parenleft", new AfmInfo.GlyphMetrics { GlyphName = "parenleft" , Width = 600 });
			courierOblique._glyphMetrics.Add("parenright", new AfmInfo.GlyphMetrics { GlyphName = "parenright" , Width = 600 });
			courierOblique._glyphMetrics.Add("asterisk", new AfmInfo.GlyphMetrics { GlyphName = "asterisk" , Width = 600 });
			courierOblique._glyphMetrics.Add("plus", new AfmInfo.GlyphMetrics { GlyphName = "plus" , Width = 600 });
			courierOblique._glyphMetrics.Add("comma", new AfmInfo.GlyphMetrics { GlyphName = "comma" , Width = 600 });
			courierOblique._glyphMetrics.Add("hyphen", new AfmInfo.GlyphMetrics { GlyphName = "hyphen" , Width = 600 });
			courierOblique._glyphMetrics.Add("period", new AfmInfo.GlyphMetrics { GlyphName = "period" , Width = 600 });
			courierOblique._glyphMetrics.Add("slash", new AfmInfo.GlyphMetrics { GlyphName = "slash" , Width = 600 });
			// The ten digits are keyed by spelled-out names, zero through nine, not by the digit
			// characters themselves, so a lookup with the key "0" finds no entry; callers must
			// pass the glyph name. Each digit is 600, so "2024" written with these glyphs measures
			// 4 × 600 = 2400 units.
			courierOblique._glyphMetrics.Add("zero", new AfmInfo.GlyphMetrics { GlyphName = "zero" , Width = 600 });
			courierOblique._glyphMetrics.Add("one", new AfmInfo.GlyphMetrics { GlyphName = "one" , Width = 600 });
			courierOblique._glyphMetrics.Add("two", new AfmInfo.GlyphMetrics { GlyphName = "two" , Width = 600 });
			courierOblique._glyphMetrics.Add("three", new AfmInfo.GlyphMetrics { GlyphName = "three" , Width = 600 });
			courierOblique._glyphMetrics.Add("four", new AfmInfo.GlyphMetrics { GlyphName = "four" , Width = 600 });
			courierOblique._glyphMetrics.Add("five", new AfmInfo.GlyphMetrics { GlyphName = "five" , Width = 600 });
			courierOblique._glyphMetrics.Add("six", new AfmInfo.GlyphMetrics { GlyphName = "six" , Width = 600 });
			courierOblique._glyphMetrics.Add("seven", new AfmInfo.GlyphMetrics { GlyphName = "seven" , Width = 600 });
			courierOblique._glyphMetrics.Add("eight", new AfmInfo.GlyphMetrics { GlyphName = "eight" , Width = 600 });
			courierOblique._glyphMetrics.Add("nine", new AfmInfo.GlyphMetrics { GlyphName = "nine" , Width = 600 });
			courierOblique._glyphMetrics.Add("colon", new AfmInfo.GlyphMetrics { GlyphName = "colon" , Width = 600 });
			courierOblique._glyphMetrics.Add("semicolon", new AfmInfo.GlyphMetrics { GlyphName = "semicolon" , Width = 600 });
			courierOblique._glyphMetrics.Add("less", new AfmInfo.GlyphMetrics { GlyphName = "less" , Width = 600 });
			courierOblique._glyphMetrics.Add("equal", new AfmInfo.GlyphMetrics { GlyphName = "equal" , Width = 600 });
			courierOblique._glyphMetrics.Add("greater", new AfmInfo.GlyphMetrics { GlyphName = "greater" , Width = 600 });
			courierOblique._glyphMetrics.Add("question", new AfmInfo.GlyphMetrics { GlyphName = "question" , Width = 600 });
			courierOblique._glyphMetrics.Add("at", new AfmInfo.GlyphMetrics { GlyphName = "at" , Width = 600 });
			// Capitals are keyed by single letters and are distinct keys from the lowercase
			// letters further down; a lookup for "A" and one for "a" reach two different records,
			// even though both report a width of 600.
			courierOblique._glyphMetrics.Add("A", new AfmInfo.GlyphMetrics { GlyphName = "A" , Width = 600 });
			courierOblique._glyphMetrics.Add("B", new AfmInfo.GlyphMetrics { GlyphName = "B" , Width = 600 });
			courierOblique._glyphMetrics.Add("C", new AfmInfo.GlyphMetrics { GlyphName = "C" , Width = 600 });
			courierOblique._glyphMetrics.Add("D", new AfmInfo.GlyphMetrics { GlyphName = "D" , Width = 600 });
			courierOblique._glyphMetrics.Add("E", new AfmInfo.GlyphMetrics { GlyphName = "E" , Width = 600 });
			courierOblique._glyphMetrics.Add("F", new AfmInfo.GlyphMetrics { GlyphName = "F" , Width = 600 });
			courierOblique._glyphMetrics.Add("G", new AfmInfo.GlyphMetrics { GlyphName = "G" , Width = 600 });
			courierOblique._glyphMetrics.Add("H", new AfmInfo.GlyphMetrics { GlyphName = "H" , Width = 600 });
			courierOblique._glyphMetrics.Add("I", new AfmInfo.GlyphMetrics { GlyphName = "I" , Width = 600 });
			courierOblique._glyphMetrics.Add("J", new AfmInfo.GlyphMetrics { GlyphName = "J" , Width = 600 });
			courierOblique._glyphMetrics.Add("K", new AfmInfo.GlyphMetrics { GlyphName = "K" , Width = 600 });
			courierOblique._glyphMetrics.Add("L", new AfmInfo.GlyphMetrics { GlyphName = "L" , Width = 600 });
			courierOblique._glyphMetrics.Add("M", new AfmInfo.GlyphMetrics { GlyphName = "M" , Width = 600 });
			courierOblique._glyphMetrics.Add("N", new AfmInfo.GlyphMetrics { GlyphName = "N" , Width = 600 });
			courierOblique._glyphMetrics.Add("O", new AfmInfo.GlyphMetrics { GlyphName = "O" , Width = 600 });
			courierOblique._glyphMetrics.Add("P", new AfmInfo.GlyphMetrics { GlyphName = "P" , Width = 600 });
			courierOblique._glyphMetrics.Add("Q", new AfmInfo.GlyphMetrics { GlyphName = "Q" , Width = 600 });
			courierOblique._glyphMetrics.Add("R", new AfmInfo.GlyphMetrics { GlyphName = "R" , Width = 600 });
			courierOblique._glyphMetrics.Add("S", new AfmInfo.GlyphMetrics { GlyphName = "S" , Width = 600 });
			courierOblique._glyphMetrics.Add("T", new AfmInfo.GlyphMetrics { GlyphName = "T" , Width = 600 });
			courierOblique._glyphMetrics.Add("U", new AfmInfo.GlyphMetrics { GlyphName = "U" , Width = 600 });
			courierOblique._glyphMetrics.Add("V", new AfmInfo.GlyphMetrics { GlyphName = "V" , Width = 600 });
			courierOblique._glyphMetrics.Add("W", new AfmInfo.GlyphMetrics { GlyphName = "W" , Width = 600 });
			courierOblique._glyphMetrics.Add("X", new AfmInfo.GlyphMetrics { GlyphName = "X" , Width = 600 });
			courierOblique._glyphMetrics.Add("Y", new AfmInfo.GlyphMetrics { GlyphName = "Y" , Width = 600 });
			courierOblique._glyphMetrics.Add("Z", new AfmInfo.GlyphMetrics { GlyphName = "Z" , Width = 600 });
			courierOblique._glyphMetrics.Add("bracketleft", new AfmInfo.GlyphMetrics { GlyphName = "bracketleft" , Width = 600 });
			courierOblique._glyphMetrics.Add("backslash", new AfmInfo.GlyphMetrics { GlyphName = "backslash" , Width = 600 });
			courierOblique._glyphMetrics.Add("bracketright", new AfmInfo.GlyphMetrics { GlyphName = "bracketright" , Width = 600 });
			courierOblique._glyphMetrics.Add("asciicircum", new AfmInfo.GlyphMetrics { GlyphName = "asciicircum" , Width = 600 });
			courierOblique._glyphMetrics.Add("underscore", new AfmInfo.GlyphMetrics { GlyphName = "underscore" , Width = 600 });
			// The glyph in the grave-accent position of the ASCII-ordered run is named quoteleft;
			// the standalone accent called grave is a separate entry further down. Both are 600,
			// so which name a caller uses does not change the measured width.
			courierOblique._glyphMetrics.Add("quoteleft", new AfmInfo.GlyphMetrics { GlyphName = "quoteleft" , Width = 600 });
			// Lowercase letters are 600 wide like every other glyph: the word "abc" measures 3 ×
			// 600 = 1800 units, which at a 12-point size is 1800 / 1000 × 12 = 21.6 points.
			courierOblique._glyphMetrics.Add("a", new AfmInfo.GlyphMetrics { GlyphName = "a" , Width = 600 });
			courierOblique._glyphMetrics.Add("b", new AfmInfo.GlyphMetrics { GlyphName = "b" , Width = 600 });
			courierOblique._glyphMetrics.Add("c", new AfmInfo.GlyphMetrics { GlyphName = "c" , Width = 600 });
			courierOblique._glyphMetrics.Add("d", new AfmInfo.GlyphMetrics { GlyphName = "d" , Width = 600 });
			courierOblique._glyphMetrics.Add("e", new AfmInfo.GlyphMetrics { GlyphName = "e" , Width = 600 });
			courierOblique._glyphMetrics.Add("f", new AfmInfo.GlyphMetrics { GlyphName = "f" , Width = 600 });
			courierOblique._glyphMetrics.Add("g", new AfmInfo.GlyphMetrics { GlyphName = "g" , Width = 600 });
			courierOblique._glyphMetrics.Add("h", new AfmInfo.GlyphMetrics { GlyphName = "h" , Width = 600 });
			courierOblique._glyphMetrics.Add("i", new AfmInfo.GlyphMetrics { GlyphName = "i" , Width = 600 });
			courierOblique._glyphMetrics.Add("j", new AfmInfo.GlyphMetrics { GlyphName = "j" , Width = 600 });
			courierOblique._glyphMetrics.Add("k", new AfmInfo.GlyphMetrics { GlyphName = "k" , Width = 600 });
			courierOblique._glyphMetrics.Add("l", new AfmInfo.GlyphMetrics { GlyphName = "l" , Width = 600 });
			courierOblique._glyphMetrics.Add("m", new AfmInfo.GlyphMetrics { GlyphName = "m" , Width = 600 });
			courierOblique._glyphMetrics.Add("n", new AfmInfo.GlyphMetrics { GlyphName = "n" , Width = 600 });
			courierOblique._glyphMetrics.Add("o", new AfmInfo.GlyphMetrics { GlyphName = "o" , Width = 600 });
			courierOblique._glyphMetrics.Add("p", new AfmInfo.GlyphMetrics { GlyphName = "p" , Width = 600 });
			courierOblique._glyphMetrics.Add("q", new AfmInfo.GlyphMetrics { GlyphName = "q" , Width = 600 });
			courierOblique._glyphMetrics.Add("r", new AfmInfo.GlyphMetrics { GlyphName = "r" , Width = 600 });
			courierOblique._glyphMetrics.Add("s", new AfmInfo.GlyphMetrics { GlyphName = "s" , Width = 600 });
			courierOblique._glyphMetrics.Add("t", new AfmInfo.GlyphMetrics { GlyphName = "t" , Width = 600 });
			courierOblique._glyphMetrics.Add("u", new AfmInfo.GlyphMetrics { GlyphName = "u" , Width = 600 });
			courierOblique._glyphMetrics.Add("v", new AfmInfo.GlyphMetrics { GlyphName = "v" , Width = 600 });
			courierOblique._glyphMetrics.Add("w", new AfmInfo.GlyphMetrics { GlyphName = "w" , Width = 600 });
			courierOblique._glyphMetrics.Add("x", new AfmInfo.GlyphMetrics { GlyphName = "x" , Width = 600 });
			courierOblique._glyphMetrics.Add("y", new AfmInfo.GlyphMetrics { GlyphName = "y" , Width = 600 });
			courierOblique._glyphMetrics.Add("z", new AfmInfo.GlyphMetrics { GlyphName = "z" , Width = 600 });
			courierOblique._glyphMetrics.Add("braceleft", new AfmInfo.GlyphMetrics { GlyphName = "braceleft" , Width = 600 });
			// bar and the later brokenbar are separate keys with the same 600 width, so choosing
			// one over the other changes the glyph drawn but never the measured advance.
			courierOblique._glyphMetrics.Add("bar", new AfmInfo.GlyphMetrics { GlyphName = "bar" , Width = 600 });
			courierOblique._glyphMetrics.Add("braceright", new AfmInfo.GlyphMetrics { GlyphName = "braceright" , Width = 600 });
			// asciitilde closes the run that follows printable ASCII order from space onward; the
			// entries after it follow neither name nor code order. Lookups by key do not depend on
			// where an entry sits, so the order matters only for reading this list.
			courierOblique._glyphMetrics.Add("asciitilde", new AfmInfo.GlyphMetrics { GlyphName = "asciitilde" , Width = 600 });
			// From here the table moves past ASCII into currency signs, typographic punctuation,
			// accents and Latin letters with diacritics, all still at 600. A name that is not
			// listed anywhere in this method has no entry at all, and what a lookup then returns
			// is decided by the code that reads the table.
			courierOblique._glyphMetrics.Add("exclamdown", new AfmInfo.GlyphMetrics { GlyphName = "exclamdown" , Width = 600 });
			courierOblique._glyphMetrics.Add("cent", new AfmInfo.GlyphMetrics { GlyphName = "cent" , Width = 600 });
			courierOblique._glyphMetrics.Add("sterling", new AfmInfo.GlyphMetrics { GlyphName = "sterling" , Width = 600 });
			// fraction is its own glyph name, separate from slash near the top; both are 600, so a
			// fraction bar and an ordinary slash measure the same.
			courierOblique._glyphMetrics.Add("fraction", new AfmInfo.GlyphMetrics { GlyphName = "fraction" , Width = 600 });
			courierOblique._glyphMetrics.Add("yen", new AfmInfo.GlyphMetrics { GlyphName = "yen" , Width = 600 });
			courierOblique._glyphMetrics.Add("florin", new AfmInfo.GlyphMetrics { GlyphName = "florin" , Width = 600 });
			courierOblique._glyphMetrics.Add("section", new AfmInfo.GlyphMetrics { GlyphName = "section" , Width = 600 });
			courierOblique._glyphMetrics.Add("currency", new AfmInfo.GlyphMetrics { GlyphName = "currency" , Width = 600 });
			courierOblique._glyphMetrics.Add("quotesingle", new AfmInfo.GlyphMetrics { GlyphName = "quotesingle" , Width = 600 });
			courierOblique._glyphMetrics.Add("quotedblleft", new AfmInfo.GlyphMetrics { GlyphName = "quotedblleft" , Width = 600 });
			courierOblique._glyphMetrics.Add("guillemotleft", new AfmInfo.GlyphMetrics { GlyphName = "guillemotleft" , Width = 600 });
			courierOblique._glyphMetrics.Add("guilsinglleft", new AfmInfo.GlyphMetrics { GlyphName = "guilsinglleft" , Width = 600 });
			courierOblique._glyphMetrics.Add("guilsinglright", new AfmInfo.GlyphMetrics { GlyphName = "guilsinglright" , Width = 600 });
			// A ligature such as fi counts as one glyph of 600, the same as a single letter.
			// Measuring "fi" as the ligature gives 600, while measuring it as f plus i gives 1200,
			// so the glyph sequence a caller passes decides the result.
			courierOblique._glyphMetrics.Add("fi", new AfmInfo.GlyphMetrics { GlyphName = "fi" , Width = 600 });
			courierOblique._glyphMetrics.Add("fl", new AfmInfo.GlyphMetrics { GlyphName = "fl" , Width = 600 });
			// endash here and emdash further down are both 600, the same as hyphen, so in this
			// face the length of a dash has no effect on the measured advance.
			courierOblique._glyphMetrics.Add("endash", new AfmInfo.GlyphMetrics { GlyphName = "endash" , Width = 600 });
			courierOblique._glyphMetrics.Add("dagger", new AfmInfo.GlyphMetrics { GlyphName = "dagger" , Width = 600 });
			courierOblique._glyphMetrics.Add("daggerdbl", new AfmInfo.GlyphMetrics { GlyphName = "daggerdbl" , Width = 600 });
			courierOblique._glyphMetrics.Add("periodcentered", new AfmInfo.GlyphMetrics { GlyphName = "periodcentered" , Width = 600 });
			courierOblique._glyphMetrics.Add("paragraph", new AfmInfo.GlyphMetrics { GlyphName = "paragraph" , Width = 600 });
			courierOblique._glyphMetrics.Add("bullet", new AfmInfo.GlyphMetrics { GlyphName = "bullet" , Width = 600 });
			courierOblique._glyphMetrics.Add("quotesinglbase", new AfmInfo.GlyphMetrics { GlyphName = "quotesinglbase" , Width = 600 });
			courierOblique._glyphMetrics.Add("quotedblbase", new AfmInfo.GlyphMetrics { GlyphName = "quotedblbase" , Width = 600 });
			courierOblique._glyphMetrics.Add("quotedblright", new AfmInfo.GlyphMetrics { GlyphName = "quotedblright" , Width = 600 });
			courierOblique._glyphMetrics.Add("guillemotright", new AfmInfo.GlyphMetrics { GlyphName = "guillemotright" , Width = 600 });
			courierOblique._glyphMetrics.Add("ellipsis", new AfmInfo.GlyphMetrics { GlyphName = "ellipsis" , Width = 600 });
			courierOblique._glyphMetrics.Add("perthousand", new AfmInfo.GlyphMetrics { GlyphName = "perthousand" , Width = 600 });
			courierOblique._glyphMetrics.Add("questiondown", new AfmInfo.GlyphMetrics { GlyphName = "questiondown" , Width = 600 });
			// The spacing accent glyphs from grave through caron each take a full 600. Measured
			// alone, an accent occupies a whole cell; it does not overlap the glyph next to it the
			// way a combining mark would.
			courierOblique._glyphMetrics.Add("grave", new AfmInfo.GlyphMetrics { GlyphName = "grave" , Width = 600 });
			courierOblique._glyphMetrics.Add("acute", new AfmInfo.GlyphMetrics { GlyphName = "acute" , Width = 600 });
			courierOblique._glyphMetrics.Add("circumflex", new AfmInfo.GlyphMetrics { GlyphName = "circumflex" , Width = 600 });
			courierOblique._glyphMetrics.Add("tilde", new AfmInfo.GlyphMetrics { GlyphName = "tilde" , Width = 600 });
			courierOblique._glyphMetrics.Add("macron", new AfmInfo.GlyphMetrics { GlyphName = "macron" , Width = 600 });
			courierOblique._glyphMetrics.Add("breve", new AfmInfo.GlyphMetrics { GlyphName = "breve" , Width = 600 });
			courierOblique._glyphMetrics.Add("dotaccent", new AfmInfo.GlyphMetrics { GlyphName = "dotaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("dieresis", new AfmInfo.GlyphMetrics { GlyphName = "dieresis" , Width = 600 });
			courierOblique._glyphMetrics.Add("ring", new AfmInfo.GlyphMetrics { GlyphName = "ring" , Width = 600 });
			courierOblique._glyphMetrics.Add("cedilla", new AfmInfo.GlyphMetrics { GlyphName = "cedilla" , Width = 600 });
			courierOblique._glyphMetrics.Add("hungarumlaut", new AfmInfo.GlyphMetrics { GlyphName = "hungarumlaut" , Width = 600 });
			courierOblique._glyphMetrics.Add("ogonek", new AfmInfo.GlyphMetrics { GlyphName = "ogonek" , Width = 600 });
			courierOblique._glyphMetrics.Add("caron", new AfmInfo.GlyphMetrics { GlyphName = "caron" , Width = 600 });
			courierOblique._glyphMetrics.Add("emdash", new AfmInfo.GlyphMetrics { GlyphName = "emdash" , Width = 600 });
			// AE and ae, OE and oe, Lslash and lslash, Oslash and oslash differ only in letter
			// case. Both members of each pair can be added only because the table compares its
			// keys with case sensitivity; a case-insensitive comparer would make the second Add of
			// each pair collide with the first.
			courierOblique._glyphMetrics.Add("AE", new AfmInfo.GlyphMetrics { GlyphName = "AE" , Width = 600 });
			courierOblique._glyphMetrics.Add("ordfeminine", new AfmInfo.GlyphMetrics { GlyphName = "ordfeminine" , Width = 600 });
			courierOblique._glyphMetrics.Add("Lslash", new AfmInfo.GlyphMetrics { GlyphName = "Lslash" , Width = 600 });
			courierOblique._glyphMetrics.Add("Oslash", new AfmInfo.GlyphMetrics { GlyphName = "Oslash" , Width = 600 });
			courierOblique._glyphMetrics.Add("OE", new AfmInfo.GlyphMetrics { GlyphName = "OE" , Width = 600 });
			courierOblique._glyphMetrics.Add("ordmasculine", new AfmInfo.GlyphMetrics { GlyphName = "ordmasculine" , Width = 600 });
			courierOblique._glyphMetrics.Add("ae", new AfmInfo.GlyphMetrics { GlyphName = "ae" , Width = 600 });
			courierOblique._glyphMetrics.Add("dotlessi", new AfmInfo.GlyphMetrics { GlyphName = "dotlessi" , Width = 600 });
			courierOblique._glyphMetrics.Add("lslash", new AfmInfo.GlyphMetrics { GlyphName = "lslash" , Width = 600 });
			courierOblique._glyphMetrics.Add("oslash", new AfmInfo.GlyphMetrics { GlyphName = "oslash" , Width = 600 });
			courierOblique._glyphMetrics.Add("oe", new AfmInfo.GlyphMetrics { GlyphName = "oe" , Width = 600 });
			courierOblique._glyphMetrics.Add("germandbls", new AfmInfo.GlyphMetrics { GlyphName = "germandbls" , Width = 600 });
			// The accented Latin letters that follow interleave upper and lower case in no
			// alphabetical order. Since every width is 600, the order changes no lookup result,
			// but a key added a second time anywhere in this list would collide with its earlier
			// entry.
			courierOblique._glyphMetrics.Add("Idieresis", new AfmInfo.GlyphMetrics { GlyphName = "Idieresis" , Width = 600 });
			courierOblique._glyphMetrics.Add("eacute", new AfmInfo.GlyphMetrics { GlyphName = "eacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("abreve", new AfmInfo.GlyphMetrics { GlyphName = "abreve" , Width = 600 });
			courierOblique._glyphMetrics.Add("uhungarumlaut", new AfmInfo.GlyphMetrics { GlyphName = "uhungarumlaut" , Width = 600 });
			courierOblique._glyphMetrics.Add("ecaron", new AfmInfo.GlyphMetrics { GlyphName = "ecaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("Ydieresis", new AfmInfo.GlyphMetrics { GlyphName = "Ydieresis" , Width = 600 });
			courierOblique._glyphMetrics.Add("divide", new AfmInfo.GlyphMetrics { GlyphName = "divide" , Width = 600 });
			courierOblique._glyphMetrics.Add("Yacute", new AfmInfo.GlyphMetrics { GlyphName = "Yacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("Acircumflex", new AfmInfo.GlyphMetrics { GlyphName = "Acircumflex" , Width = 600 });
			courierOblique._glyphMetrics.Add("aacute", new AfmInfo.GlyphMetrics { GlyphName = "aacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("Ucircumflex", new AfmInfo.GlyphMetrics { GlyphName = "Ucircumflex" , Width = 600 });
			courierOblique._glyphMetrics.Add("yacute", new AfmInfo.GlyphMetrics { GlyphName = "yacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("scommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "scommaaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("ecircumflex", new AfmInfo.GlyphMetrics { GlyphName = "ecircumflex" , Width = 600 });
			courierOblique._glyphMetrics.Add("Uring", new AfmInfo.GlyphMetrics { GlyphName = "Uring" , Width = 600 });
			courierOblique._glyphMetrics.Add("Udieresis", new AfmInfo.GlyphMetrics { GlyphName = "Udieresis" , Width = 600 });
			courierOblique._glyphMetrics.Add("aogonek", new AfmInfo.GlyphMetrics { GlyphName = "aogonek" , Width = 600 });
			courierOblique._glyphMetrics.Add("Uacute", new AfmInfo.GlyphMetrics { GlyphName = "Uacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("uogonek", new AfmInfo.GlyphMetrics { GlyphName = "uogonek" , Width = 600 });
			courierOblique._glyphMetrics.Add("Edieresis", new AfmInfo.GlyphMetrics { GlyphName = "Edieresis" , Width = 600 });
			courierOblique._glyphMetrics.Add("Dcroat", new AfmInfo.GlyphMetrics { GlyphName = "Dcroat" , Width = 600 });
			// commaaccent is the standalone mark, separate from precomposed letters such as
			// scommaaccent above or Gcommaaccent below. Each of those letters is one glyph of 600,
			// not a letter plus a mark of 1200.
			courierOblique._glyphMetrics.Add("commaaccent", new AfmInfo.GlyphMetrics { GlyphName = "commaaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("copyright", new AfmInfo.GlyphMetrics { GlyphName = "copyright" , Width = 600 });
			courierOblique._glyphMetrics.Add("Emacron", new AfmInfo.GlyphMetrics { GlyphName = "Emacron" , Width = 600 });
			courierOblique._glyphMetrics.Add("ccaron", new AfmInfo.GlyphMetrics { GlyphName = "ccaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("aring", new AfmInfo.GlyphMetrics { GlyphName = "aring" , Width = 600 });
			courierOblique._glyphMetrics.Add("Ncommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "Ncommaaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("lacute", new AfmInfo.GlyphMetrics { GlyphName = "lacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("agrave", new AfmInfo.GlyphMetrics { GlyphName = "agrave" , Width = 600 });
			courierOblique._glyphMetrics.Add("Tcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "Tcommaaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("Cacute", new AfmInfo.GlyphMetrics { GlyphName = "Cacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("atilde", new AfmInfo.GlyphMetrics { GlyphName = "atilde" , Width = 600 });
			courierOblique._glyphMetrics.Add("Edotaccent", new AfmInfo.GlyphMetrics { GlyphName = "Edotaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("scaron", new AfmInfo.GlyphMetrics { GlyphName = "scaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("scedilla", new AfmInfo.GlyphMetrics { GlyphName = "scedilla" , Width = 600 });
			courierOblique._glyphMetrics.Add("iacute", new AfmInfo.GlyphMetrics { GlyphName = "iacute" , Width = 600 });
			// Mathematical and symbol glyphs such as lozenge, partialdiff, summation, Delta,
			// radical and notequal appear among the letters and take the same 600 width, so a
			// formula measures by glyph count like plain text.
			courierOblique._glyphMetrics.Add("lozenge", new AfmInfo.GlyphMetrics { GlyphName = "lozenge" , Width = 600 });
			courierOblique._glyphMetrics.Add("Rcaron", new AfmInfo.GlyphMetrics { GlyphName = "Rcaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("Gcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "Gcommaaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("ucircumflex", new AfmInfo.GlyphMetrics { GlyphName = "ucircumflex" , Width = 600 });
			courierOblique._glyphMetrics.Add("acircumflex", new AfmInfo.GlyphMetrics { GlyphName = "acircumflex" , Width = 600 });
			courierOblique._glyphMetrics.Add("Amacron", new AfmInfo.GlyphMetrics { GlyphName = "Amacron" , Width = 600 });
			courierOblique._glyphMetrics.Add("rcaron", new AfmInfo.GlyphMetrics { GlyphName = "rcaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("ccedilla", new AfmInfo.GlyphMetrics { GlyphName = "ccedilla" , Width = 600 });
			courierOblique._glyphMetrics.Add("Zdotaccent", new AfmInfo.GlyphMetrics { GlyphName = "Zdotaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("Thorn", new AfmInfo.GlyphMetrics { GlyphName = "Thorn" , Width = 600 });
			courierOblique._glyphMetrics.Add("Omacron", new AfmInfo.GlyphMetrics { GlyphName = "Omacron" , Width = 600 });
			courierOblique._glyphMetrics.Add("Racute", new AfmInfo.GlyphMetrics { GlyphName = "Racute" , Width = 600 });
			courierOblique._glyphMetrics.Add("Sacute", new AfmInfo.GlyphMetrics { GlyphName = "Sacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("dcaron", new AfmInfo.GlyphMetrics { GlyphName = "dcaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("Umacron", new AfmInfo.GlyphMetrics { GlyphName = "Umacron" , Width = 600 });
			courierOblique._glyphMetrics.Add("uring", new AfmInfo.GlyphMetrics { GlyphName = "uring" , Width = 600 });
			// Superior figures such as threesuperior, twosuperior and onesuperior take the full
			// 600 like ordinary digits; a raised 3 advances exactly as far as a normal three.
			courierOblique._glyphMetrics.Add("threesuperior", new AfmInfo.GlyphMetrics { GlyphName = "threesuperior" , Width = 600 });
			courierOblique._glyphMetrics.Add("Ograve", new AfmInfo.GlyphMetrics { GlyphName = "Ograve" , Width = 600 });
			courierOblique._glyphMetrics.Add("Agrave", new AfmInfo.GlyphMetrics { GlyphName = "Agrave" , Width = 600 });
			courierOblique._glyphMetrics.Add("Abreve", new AfmInfo.GlyphMetrics { GlyphName = "Abreve" , Width = 600 });
			courierOblique._glyphMetrics.Add("multiply", new AfmInfo.GlyphMetrics { GlyphName = "multiply" , Width = 600 });
			courierOblique._glyphMetrics.Add("uacute", new AfmInfo.GlyphMetrics { GlyphName = "uacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("Tcaron", new AfmInfo.GlyphMetrics { GlyphName = "Tcaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("partialdiff", new AfmInfo.GlyphMetrics { GlyphName = "partialdiff" , Width = 600 });
			courierOblique._glyphMetrics.Add("ydieresis", new AfmInfo.GlyphMetrics { GlyphName = "ydieresis" , Width = 600 });
			courierOblique._glyphMetrics.Add("Nacute", new AfmInfo.GlyphMetrics { GlyphName = "Nacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("icircumflex", new AfmInfo.GlyphMetrics { GlyphName = "icircumflex" , Width = 600 });
			courierOblique._glyphMetrics.Add("Ecircumflex", new AfmInfo.GlyphMetrics { GlyphName = "Ecircumflex" , Width = 600 });
			courierOblique._glyphMetrics.Add("adieresis", new AfmInfo.GlyphMetrics { GlyphName = "adieresis" , Width = 600 });
			courierOblique._glyphMetrics.Add("edieresis", new AfmInfo.GlyphMetrics { GlyphName = "edieresis" , Width = 600 });
			courierOblique._glyphMetrics.Add("cacute", new AfmInfo.GlyphMetrics { GlyphName = "cacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("nacute", new AfmInfo.GlyphMetrics { GlyphName = "nacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("umacron", new AfmInfo.GlyphMetrics { GlyphName = "umacron" , Width = 600 });
			courierOblique._glyphMetrics.Add("Ncaron", new AfmInfo.GlyphMetrics { GlyphName = "Ncaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("Iacute", new AfmInfo.GlyphMetrics { GlyphName = "Iacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("plusminus", new AfmInfo.GlyphMetrics { GlyphName = "plusminus" , Width = 600 });
			courierOblique._glyphMetrics.Add("brokenbar", new AfmInfo.GlyphMetrics { GlyphName = "brokenbar" , Width = 600 });
			courierOblique._glyphMetrics.Add("registered", new AfmInfo.GlyphMetrics { GlyphName = "registered" , Width = 600 });
			courierOblique._glyphMetrics.Add("Gbreve", new AfmInfo.GlyphMetrics { GlyphName = "Gbreve" , Width = 600 });
			courierOblique._glyphMetrics.Add("Idotaccent", new AfmInfo.GlyphMetrics { GlyphName = "Idotaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("summation", new AfmInfo.GlyphMetrics { GlyphName = "summation" , Width = 600 });
			courierOblique._glyphMetrics.Add("Egrave", new AfmInfo.GlyphMetrics { GlyphName = "Egrave" , Width = 600 });
			courierOblique._glyphMetrics.Add("racute", new AfmInfo.GlyphMetrics { GlyphName = "racute" , Width = 600 });
			courierOblique._glyphMetrics.Add("omacron", new AfmInfo.GlyphMetrics { GlyphName = "omacron" , Width = 600 });
			courierOblique._glyphMetrics.Add("Zacute", new AfmInfo.GlyphMetrics { GlyphName = "Zacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("Zcaron", new AfmInfo.GlyphMetrics { GlyphName = "Zcaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("greaterequal", new AfmInfo.GlyphMetrics { GlyphName = "greaterequal" , Width = 600 });
			courierOblique._glyphMetrics.Add("Eth", new AfmInfo.GlyphMetrics { GlyphName = "Eth" , Width = 600 });
			courierOblique._glyphMetrics.Add("Ccedilla", new AfmInfo.GlyphMetrics { GlyphName = "Ccedilla" , Width = 600 });
			courierOblique._glyphMetrics.Add("lcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "lcommaaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("tcaron", new AfmInfo.GlyphMetrics { GlyphName = "tcaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("eogonek", new AfmInfo.GlyphMetrics { GlyphName = "eogonek" , Width = 600 });
			courierOblique._glyphMetrics.Add("Uogonek", new AfmInfo.GlyphMetrics { GlyphName = "Uogonek" , Width = 600 });
			courierOblique._glyphMetrics.Add("Aacute", new AfmInfo.GlyphMetrics { GlyphName = "Aacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("Adieresis", new AfmInfo.GlyphMetrics { GlyphName = "Adieresis" , Width = 600 });
			courierOblique._glyphMetrics.Add("egrave", new AfmInfo.GlyphMetrics { GlyphName = "egrave" , Width = 600 });
			courierOblique._glyphMetrics.Add("zacute", new AfmInfo.GlyphMetrics { GlyphName = "zacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("iogonek", new AfmInfo.GlyphMetrics { GlyphName = "iogonek" , Width = 600 });
			courierOblique._glyphMetrics.Add("Oacute", new AfmInfo.GlyphMetrics { GlyphName = "Oacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("oacute", new AfmInfo.GlyphMetrics { GlyphName = "oacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("amacron", new AfmInfo.GlyphMetrics { GlyphName = "amacron" , Width = 600 });
			courierOblique._glyphMetrics.Add("sacute", new AfmInfo.GlyphMetrics { GlyphName = "sacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("idieresis", new AfmInfo.GlyphMetrics { GlyphName = "idieresis" , Width = 600 });
			courierOblique._glyphMetrics.Add("Ocircumflex", new AfmInfo.GlyphMetrics { GlyphName = "Ocircumflex" , Width = 600 });
			courierOblique._glyphMetrics.Add("Ugrave", new AfmInfo.GlyphMetrics { GlyphName = "Ugrave" , Width = 600 });
			courierOblique._glyphMetrics.Add("Delta", new AfmInfo.GlyphMetrics { GlyphName = "Delta" , Width = 600 });
			courierOblique._glyphMetrics.Add("thorn", new AfmInfo.GlyphMetrics { GlyphName = "thorn" , Width = 600 });
			courierOblique._glyphMetrics.Add("twosuperior", new AfmInfo.GlyphMetrics { GlyphName = "twosuperior" , Width = 600 });
			courierOblique._glyphMetrics.Add("Odieresis", new AfmInfo.GlyphMetrics { GlyphName = "Odieresis" , Width = 600 });
			// mu is the only Greek-named lowercase glyph in the table, besides the capital Delta
			// and summation symbol; like them it is 600.
			courierOblique._glyphMetrics.Add("mu", new AfmInfo.GlyphMetrics { GlyphName = "mu" , Width = 600 });
			courierOblique._glyphMetrics.Add("igrave", new AfmInfo.GlyphMetrics { GlyphName = "igrave" , Width = 600 });
			courierOblique._glyphMetrics.Add("ohungarumlaut", new AfmInfo.GlyphMetrics { GlyphName = "ohungarumlaut" , Width = 600 });
			courierOblique._glyphMetrics.Add("Eogonek", new AfmInfo.GlyphMetrics { GlyphName = "Eogonek" , Width = 600 });
			courierOblique._glyphMetrics.Add("dcroat", new AfmInfo.GlyphMetrics { GlyphName = "dcroat" , Width = 600 });
			// Fraction glyphs such as threequarters, onehalf and onequarter are single 600-unit
			// glyphs. Measuring three-quarters as this one glyph gives 600, while writing it as
			// three, slash and four gives 3 × 600 = 1800.
			courierOblique._glyphMetrics.Add("threequarters", new AfmInfo.GlyphMetrics { GlyphName = "threequarters" , Width = 600 });
			courierOblique._glyphMetrics.Add("Scedilla", new AfmInfo.GlyphMetrics { GlyphName = "Scedilla" , Width = 600 });
			courierOblique._glyphMetrics.Add("lcaron", new AfmInfo.GlyphMetrics { GlyphName = "lcaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("Kcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "Kcommaaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("Lacute", new AfmInfo.GlyphMetrics { GlyphName = "Lacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("trademark", new AfmInfo.GlyphMetrics { GlyphName = "trademark" , Width = 600 });
			courierOblique._glyphMetrics.Add("edotaccent", new AfmInfo.GlyphMetrics { GlyphName = "edotaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("Igrave", new AfmInfo.GlyphMetrics { GlyphName = "Igrave" , Width = 600 });
			courierOblique._glyphMetrics.Add("Imacron", new AfmInfo.GlyphMetrics { GlyphName = "Imacron" , Width = 600 });
			courierOblique._glyphMetrics.Add("Lcaron", new AfmInfo.GlyphMetrics { GlyphName = "Lcaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("onehalf", new AfmInfo.GlyphMetrics { GlyphName = "onehalf" , Width = 600 });
			courierOblique._glyphMetrics.Add("lessequal", new AfmInfo.GlyphMetrics { GlyphName = "lessequal" , Width = 600 });
			courierOblique._glyphMetrics.Add("ocircumflex", new AfmInfo.GlyphMetrics { GlyphName = "ocircumflex" , Width = 600 });
			courierOblique._glyphMetrics.Add("ntilde", new AfmInfo.GlyphMetrics { GlyphName = "ntilde" , Width = 600 });
			courierOblique._glyphMetrics.Add("Uhungarumlaut", new AfmInfo.GlyphMetrics { GlyphName = "Uhungarumlaut" , Width = 600 });
			courierOblique._glyphMetrics.Add("Eacute", new AfmInfo.GlyphMetrics { GlyphName = "Eacute" , Width = 600 });
			courierOblique._glyphMetrics.Add("emacron", new AfmInfo.GlyphMetrics { GlyphName = "emacron" , Width = 600 });
			courierOblique._glyphMetrics.Add("gbreve", new AfmInfo.GlyphMetrics { GlyphName = "gbreve" , Width = 600 });
			courierOblique._glyphMetrics.Add("onequarter", new AfmInfo.GlyphMetrics { GlyphName = "onequarter" , Width = 600 });
			courierOblique._glyphMetrics.Add("Scaron", new AfmInfo.GlyphMetrics { GlyphName = "Scaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("Scommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "Scommaaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("Ohungarumlaut", new AfmInfo.GlyphMetrics { GlyphName = "Ohungarumlaut" , Width = 600 });
			courierOblique._glyphMetrics.Add("degree", new AfmInfo.GlyphMetrics { GlyphName = "degree" , Width = 600 });
			courierOblique._glyphMetrics.Add("ograve", new AfmInfo.GlyphMetrics { GlyphName = "ograve" , Width = 600 });
			courierOblique._glyphMetrics.Add("Ccaron", new AfmInfo.GlyphMetrics { GlyphName = "Ccaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("ugrave", new AfmInfo.GlyphMetrics { GlyphName = "ugrave" , Width = 600 });
			courierOblique._glyphMetrics.Add("radical", new AfmInfo.GlyphMetrics { GlyphName = "radical" , Width = 600 });
			courierOblique._glyphMetrics.Add("Dcaron", new AfmInfo.GlyphMetrics { GlyphName = "Dcaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("rcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "rcommaaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("Ntilde", new AfmInfo.GlyphMetrics { GlyphName = "Ntilde" , Width = 600 });
			courierOblique._glyphMetrics.Add("otilde", new AfmInfo.GlyphMetrics { GlyphName = "otilde" , Width = 600 });
			courierOblique._glyphMetrics.Add("Rcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "Rcommaaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("Lcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "Lcommaaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("Atilde", new AfmInfo.GlyphMetrics { GlyphName = "Atilde" , Width = 600 });
			courierOblique._glyphMetrics.Add("Aogonek", new AfmInfo.GlyphMetrics { GlyphName = "Aogonek" , Width = 600 });
			courierOblique._glyphMetrics.Add("Aring", new AfmInfo.GlyphMetrics { GlyphName = "Aring" , Width = 600 });
			courierOblique._glyphMetrics.Add("Otilde", new AfmInfo.GlyphMetrics { GlyphName = "Otilde" , Width = 600 });
			courierOblique._glyphMetrics.Add("zdotaccent", new AfmInfo.GlyphMetrics { GlyphName = "zdotaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("Ecaron", new AfmInfo.GlyphMetrics { GlyphName = "Ecaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("Iogonek", new AfmInfo.GlyphMetrics { GlyphName = "Iogonek" , Width = 600 });
			courierOblique._glyphMetrics.Add("kcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "kcommaaccent" , Width = 600 });
			// minus is a separate key from hyphen near the top; text using either glyph measures
			// 600 per occurrence in this face.
			courierOblique._glyphMetrics.Add("minus", new AfmInfo.GlyphMetrics { GlyphName = "minus" , Width = 600 });
			courierOblique._glyphMetrics.Add("Icircumflex", new AfmInfo.GlyphMetrics { GlyphName = "Icircumflex" , Width = 600 });
			courierOblique._glyphMetrics.Add("ncaron", new AfmInfo.GlyphMetrics { GlyphName = "ncaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("tcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "tcommaaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("logicalnot", new AfmInfo.GlyphMetrics { GlyphName = "logicalnot" , Width = 600 });
			courierOblique._glyphMetrics.Add("odieresis", new AfmInfo.GlyphMetrics { GlyphName = "odieresis" , Width = 600 });
			courierOblique._glyphMetrics.Add("udieresis", new AfmInfo.GlyphMetrics { GlyphName = "udieresis" , Width = 600 });
			courierOblique._glyphMetrics.Add("notequal", new AfmInfo.GlyphMetrics { GlyphName = "notequal" , Width = 600 });
			courierOblique._glyphMetrics.Add("gcommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "gcommaaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("eth", new AfmInfo.GlyphMetrics { GlyphName = "eth" , Width = 600 });
			courierOblique._glyphMetrics.Add("zcaron", new AfmInfo.GlyphMetrics { GlyphName = "zcaron" , Width = 600 });
			courierOblique._glyphMetrics.Add("ncommaaccent", new AfmInfo.GlyphMetrics { GlyphName = "ncommaaccent" , Width = 600 });
			courierOblique._glyphMetrics.Add("onesuperior", new AfmInfo.GlyphMetrics { GlyphName = "onesuperior" , Width = 600 });
			courierOblique._glyphMetrics.Add("imacron", new AfmInfo.GlyphMetrics { GlyphName = "imacron" , Width = 600 });
			// Euro is the last of 315 Add calls; each one stores a width of 600, so the table
			// offers no glyph that is wider or narrower than any other.
			courierOblique._glyphMetrics.Add("Euro", new AfmInfo.GlyphMetrics { GlyphName = "Euro" , Width = 600 });
			// The caller receives the filled object directly; nothing in this method stores it, so
			// every call produces a separate instance with its own filled table.
			return courierOblique;
		}
	}
}
