/*
 * Maps the single-byte character codes of a PDF font to glyph names and Unicode text. The base
 * constructor sets all 256 codes to ".notdef" with no Unicode. Subclasses then call Register for
 * each code they define. Register keeps the code-to-name array, the name-to-code dictionary and
 * the Unicode array in step, using a shared static glyph-name table. GetPredefinedEncoding returns
 * a shared instance chosen by its PDF name. PredefinedWithDifferencesEncoding copies a base
 * encoding's tables and overlays the runs of a PDF Differences array on them.
 */
namespace C1.Pdf.Reader.Font
{
    internal abstract partial class PredefinedEncoding
    {
        /// <summary>
        /// Static table that Register uses to turn a glyph name into one Unicode character; every
        /// encoding instance shares it.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<System.String, System.Char> s_GlyphNameToUnicode = default;
        /// <summary>
        /// Indexed by byte code, with 256 entries; codes that were never assigned hold ".notdef"
        /// rather than null.
        /// </summary>
        public System.String[] CodeToGlyphName = default;
        /// <summary>
        /// Reverse lookup; when one name is registered under several codes, it keeps the code that
        /// was registered last.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.String, System.Byte> GlyphNameToCode = default;
        /// <summary>
        /// Unicode text for each byte code; a null entry means there is no mapping, which
        /// TryGetUnicode reports as false.
        /// </summary>
        public System.String[] CodeToUnicode = default;

        /// <summary>
        /// Fills all 256 codes with ".notdef" and no Unicode, so subclasses only need to register
        /// the codes they define.
        /// </summary>
        protected PredefinedEncoding()
        {
            GlyphNameToCode = new System.Collections.Generic.Dictionary<System.String, System.Byte>();
            CodeToGlyphName = new System.String[256];
            CodeToUnicode = new System.String[256];
            for (System.Int32 code = 0; code < 256; code++)
            {
                CodeToGlyphName[code] = ".notdef";
                CodeToUnicode[code] = null;
            }
        }

        /// <summary>
        /// Updates both lookup directions and the Unicode slot in one step. If the glyph name is
        /// not in the static table, CodeToUnicode[code] keeps whatever it held before, so a code
        /// re-registered under an unknown name keeps its earlier Unicode text.
        /// </summary>
        protected void Register(System.Byte code, System.String glyphName)
        {
            CodeToGlyphName[code] = glyphName;
            GlyphNameToCode[glyphName] = code;
            System.Char unicode;
            if (s_GlyphNameToUnicode.TryGetValue(glyphName, out unicode))
            {
                CodeToUnicode[code] = new System.String(unicode, 1);
            }
        }

        /// <summary>
        /// No bounds check is needed because a byte always falls within the 256-entry array.
        /// Returns false for codes never registered and for codes whose glyph name had no Unicode
        /// entry.
        /// </summary>
        public System.Boolean TryGetUnicode(System.Byte pdfCode, out System.String value)
        {
            value = CodeToUnicode[pdfCode];
            return value != null;
        }

        /// <summary>
        /// The PDF name must match exactly, including the leading slash and the letter case; any
        /// other name, or null, returns null, and the caller must handle that.
        /// </summary>
        public static PredefinedEncoding GetPredefinedEncoding(System.String encoding)
        {
            switch (encoding)
            {
                case "/StandardEncoding":
                    return StandardEncoding.Instance;
                case "/MacRomanEncoding":
                    return MacRomanEncoding.Instance;
                case "/WinAnsiEncoding":
                    return WinAnsiEncoding.Instance;
                case "/PdfDocEncoding":
                    return PDFDocEncoding.Instance;
                default:
                    return null;
            }
        }
    }

    internal class StandardEncoding : PredefinedEncoding
    {
        /// <summary>
        /// Each code below is registered only once, so the order of the Register calls does not
        /// change the result. Codes left out, such as 0 to 31 and 176, stay ".notdef" with no
        /// Unicode.
        /// </summary>
        private StandardEncoding()
        {
            Register(179, "daggerdbl");
            Register(100, "d");
            Register(101, "e");
            Register(102, "f");
            Register(103, "g");
            Register(104, "h");
            Register(105, "i");
            Register(106, "j");
            Register(107, "k");
            Register(108, "l");
            Register(109, "m");
            Register(110, "n");
            Register(111, "o");
            Register(112, "p");
            Register(113, "q");
            Register(114, "r");
            Register(115, "s");
            Register(116, "t");
            Register(117, "u");
            Register(118, "v");
            Register(119, "w");
            Register(120, "x");
            Register(121, "y");
            Register(122, "z");
            Register(123, "braceleft");
            Register(124, "bar");
            Register(125, "braceright");
            Register(126, "asciitilde");
            Register(161, "exclamdown");
            Register(162, "cent");
            Register(163, "sterling");
            Register(164, "fraction");
            Register(165, "yen");
            Register(166, "florin");
            Register(167, "section");
            Register(168, "currency");
            Register(169, "quotesingle");
            Register(170, "quotedblleft");
            Register(171, "guillemotleft");
            Register(172, "guilsinglleft");
            Register(173, "guilsinglright");
            Register(174, "fi");
            Register(175, "fl");
            Register(177, "endash");
            Register(178, "dagger");
            Register(180, "middot");
            Register(182, "paragraph");
            Register(183, "bullet");
            Register(184, "quotesinglbase");
            Register(185, "quotedblbase");
            Register(186, "quotedblright");
            Register(187, "guillemotright");
            Register(188, "ellipsis");
            Register(189, "perthousand");
            Register(191, "questiondown");
            Register(193, "grave");
            Register(194, "acute");
            Register(195, "circumflex");
            Register(196, "tilde");
            Register(197, "macron");
            Register(198, "breve");
            Register(199, "dotaccent");
            Register(200, "dieresis");
            Register(202, "ring");
            Register(203, "cedilla");
            Register(205, "hungarumlaut");
            Register(206, "ogonek");
            Register(207, "caron");
            Register(208, "emdash");
            Register(225, "AE");
            Register(227, "ordfeminine");
            Register(232, "Lslash");
            Register(233, "Oslash");
            Register(234, "OE");
            Register(235, "ordmasculine");
            Register(241, "ae");
            Register(245, "dotlessi");
            Register(248, "lslash");
            Register(249, "oslash");
            Register(250, "oe");
            Register(251, "germandbls");
            Register(32, "space");
            Register(33, "exclam");
            Register(34, "quotedbl");
            Register(35, "numbersign");
            Register(36, "dollar");
            Register(37, "percent");
            Register(38, "ampersand");
            Register(39, "quoteright");
            Register(40, "parenleft");
            Register(41, "parenright");
            Register(42, "asterisk");
            Register(43, "plus");
            Register(44, "comma");
            Register(45, "hyphen");
            Register(46, "period");
            Register(47, "slash");
            Register(48, "zero");
            Register(49, "one");
            Register(50, "two");
            Register(51, "three");
            Register(52, "four");
            Register(53, "five");
            Register(54, "six");
            Register(55, "seven");
            Register(56, "eight");
            Register(57, "nine");
            Register(58, "colon");
            Register(59, "semicolon");
            Register(60, "less");
            Register(61, "equal");
            Register(62, "greater");
            Register(63, "question");
            Register(64, "at");
            Register(65, "A");
            Register(66, "B");
            Register(67, "C");
            Register(68, "D");
            Register(69, "E");
            Register(70, "F");
            Register(71, "G");
            Register(72, "H");
            Register(73, "I");
            Register(74, "J");
            Register(75, "K");
            Register(76, "L");
            Register(77, "M");
            Register(78, "N");
            Register(79, "O");
            Register(80, "P");
            Register(81, "Q");
            Register(82, "R");
            Register(83, "S");
            Register(84, "T");
            Register(85, "U");
            Register(86, "V");
            Register(87, "W");
            Register(88, "X");
            Register(89, "Y");
            Register(90, "Z");
            Register(91, "bracketleft");
            Register(92, "backslash");
            Register(93, "bracketright");
            Register(94, "asciicircum");
            Register(95, "underscore");
            Register(96, "quoteleft");
            Register(97, "a");
            Register(98, "b");
            Register(99, "c");
        }
        /// <summary>
        /// Created once when the class is initialized. GetPredefinedEncoding hands out this same
        /// object, so any change to its public tables would be seen by every user.
        /// </summary>
        public static readonly StandardEncoding Instance = new StandardEncoding();
    }

    /// <summary>
    /// Builds an encoding from a base encoding plus a PDF Differences array, leaving the base's
    /// tables unchanged.
    /// </summary>
    internal class PredefinedWithDifferencesEncoding : PredefinedEncoding
    {
        private PredefinedEncoding _baseEncoding = default;

        public PredefinedWithDifferencesEncoding(PredefinedEncoding baseEncoding, System.Collections.Generic.List<System.Object> differences)
        {
            _baseEncoding = baseEncoding;
            // The base constructor has already built fresh tables. They are replaced with copies
            // of the base's tables so that the Register calls below write into this object and not
            // into a shared singleton.
            CodeToGlyphName = (System.String[])baseEncoding.CodeToGlyphName.Clone();
            GlyphNameToCode = new System.Collections.Generic.Dictionary<System.String, System.Byte>();
            foreach (var pair in baseEncoding.GlyphNameToCode)
            {
                GlyphNameToCode.Add(pair.Key, pair.Value);
            }
            CodeToUnicode = (System.String[])baseEncoding.CodeToUnicode.Clone();

            System.Int32 index = 0;
            while (index < differences.Count)
            {
                // each run starts with a code, followed by the glyph names for consecutive codes
                System.Int32 code;
                // A code element may be a plain number or a PdfObject whose Content holds the
                // number. An element of any other type that TryParseInt rejects makes the cast
                // throw InvalidCastException.
                if (!C1.Pdf.Reader.Util.TryParseInt(differences[index], out code))
                {
                    code = C1.Pdf.Reader.Util.ParseInt(((PdfObject)differences[index]).Content);
                }
                // Trace for [24, "/a", "/b", 40, "/c"]: 24 starts a run, so "a" goes to 24 and "b"
                // to 25. Element 40 has no slash, so the inner loop stops and the outer loop reads
                // 40 as the next starting code, putting "c" at 40. A trailing number with no names
                // simply ends the loop, and an empty list leaves a plain copy of the base.
                for (index++; index < differences.Count; index++, code++)
                {
                    System.String glyphName = differences[index].ToString();
                    if (!glyphName.StartsWith("/"))
                    {
                        // Leaves index on this element so the outer loop parses it as the next
                        // starting code.
                        break;
                    }
                    // The slash is removed so the name matches the slash-free names used by the
                    // base tables and the static lookup.
                    Register((System.Byte)code, glyphName.Substring(1));
                }
            }
        }
    }
}
