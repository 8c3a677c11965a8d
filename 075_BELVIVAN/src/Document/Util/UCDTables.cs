/*
 * Answers Unicode character-property questions for single code points, such as bidi class, bracket
 * pairs, mirroring, joining, width, category, break classes, script and vertical orientation. The
 * static constructor builds a few small tables in memory and then loads eleven interval tables
 * from embedded resources. Each lookup finds the interval that holds the code point and casts its
 * stored value to the matching enum. When the code point is not in a table, a hard-coded default
 * or range check takes over. Script lookups go through two translation arrays. All state is
 * static, is set once during type initialization and is only read afterwards, so no call order is
 * needed beyond the first access.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace BELVIVAN.Document.Util
{
    static class UCDTables
    {
        /// <summary>
        /// Fallback set for GetVerticalOrientation. It is consulted only when a code point is not
        /// in the VerticalOrientation.dat table. Membership gives VerticalOrientation.U; anything
        /// outside it gives R.
        /// </summary>
        static UCDCodeSet _uVertOrient;
        /// <summary>
        /// Indexed by the byte value of a ScriptExtension. Each slot holds the scripts that
        /// extension stands for. Slots 0 and 1 stay null.
        /// </summary>
        static ScriptCode[][] _extScriptCodes;
        /// <summary>
        /// Indexed by the value stored in a Scripts.dat interval, and yields the ScriptCode that
        /// GetScriptCode returns.
        /// </summary>
        static ScriptCode[] _uScriptToCode;
        /// <summary>
        /// Bracket pairs with the bracket type encoded in the sign. An opening bracket maps to its
        /// closing partner as a positive number, and a closing bracket maps to its opening partner
        /// negated.
        /// </summary>
        static Dictionary<int, int> _bidiBrackets;
        /// <summary>
        /// Maps a code point to the code point of its mirrored form. Every pair is entered in both
        /// directions.
        /// </summary>
        static Dictionary<int, int> _bidiMirroring;
        /// <summary>
        /// The eleven interval tables are all filled by Load, each from one embedded .dat resource.
        /// Lookups call IndexOf, which gives a negative index when the code point is in no
        /// interval, and then read the interval's value.
        /// </summary>
        static UCDLookup _bidiClasses;
        static UCDLookup _joiningGroups;
        static UCDLookup _joiningTypes;
        static UCDLookup _eaWidths;
        static UCDLookup _generalCats;
        static UCDLookup _graphemeBreaks;
        static UCDLookup _lineBreaks;
        /// <summary>
        /// Its values are ScriptExtension values, which ExtensionToScriptCodes turns into script
        /// lists.
        /// </summary>
        static UCDLookup _scriptExtensions;
        /// <summary>
        /// Its values are positions in _uScriptToCode, not ScriptCode values. GetScriptCode
        /// therefore needs both this table and that array.
        /// </summary>
        static UCDLookup _scripts;
        static UCDLookup _vertOrientation;
        static UCDLookup _wordBreaks;

        /// <summary>
        /// Runs once, before any member is first used. The in-memory tables are built first and the
        /// embedded resources are read last. Any exception thrown here, for example a duplicate key
        /// in either dictionary initializer, surfaces as a TypeInitializationException, and every
        /// later use of the type fails the same way.
        /// </summary>
        static UCDTables()
        {
            // Ranges are given as start and end, and single points are written with equal start
            // and end. The list is kept in ascending order without overlaps.
            _uVertOrient = new UCDCodeSet(new UCDSetRange[]
            {
                new UCDSetRange(0x18B0, 0x18FF),
                new UCDSetRange(0x2065, 0x2065),
                new UCDSetRange(0x2150, 0x218F),
                new UCDSetRange(0x2400, 0x245F),
                new UCDSetRange(0x2BB8, 0x2BFF),
                new UCDSetRange(0x2E80, 0xA4CF),
                new UCDSetRange(0xA960, 0xA97F),
                new UCDSetRange(0xAC00, 0xD7FF),
                new UCDSetRange(0xE000, 0xFAFF),
                new UCDSetRange(0xFE10, 0xFE1F),
                new UCDSetRange(0xFE50, 0xFE6F),
                new UCDSetRange(0xFFE7, 0xFFE7),
                new UCDSetRange(0xFFF0, 0xFFF8),
                new UCDSetRange(0x11580, 0x115FF),
                new UCDSetRange(0x11A00, 0x11AAF),
                new UCDSetRange(0x13000, 0x1342F),
                new UCDSetRange(0x14400, 0x1467F),
                new UCDSetRange(0x16FE0, 0x18AFF),
                new UCDSetRange(0x1B100, 0x1B12F),
                new UCDSetRange(0x1B170, 0x1B2FF),
                new UCDSetRange(0x1D000, 0x1D1FF),
                new UCDSetRange(0x1D300, 0x1D37F),
                new UCDSetRange(0x1D800, 0x1DAAF),
                new UCDSetRange(0x1F000, 0x1F0FF),
                new UCDSetRange(0x1F100, 0x1F2FF),
                new UCDSetRange(0x1F680, 0x1F7FF),
                new UCDSetRange(0x1F900, 0x1F9FF),
                new UCDSetRange(0x20000, 0x2FFFD),
                new UCDSetRange(0x30000, 0x3FFFD),
                new UCDSetRange(0xF0000, 0xFFFFD),
                new UCDSetRange(0x100000, 0x10FFFD),
            });

            // the first two extensions have no script list
            ScriptCode[][] extensions = new ScriptCode[][]
            {
                new[] { ScriptCode.Beng },
                new[] { ScriptCode.Deva },
                new[] { ScriptCode.Dupl },
                new[] { ScriptCode.Grek },
                new[] { ScriptCode.Hani },
                new[] { ScriptCode.Latn },
                new[] { ScriptCode.Arab, ScriptCode.Copt },
                new[] { ScriptCode.Arab, ScriptCode.Syrc },
                new[] { ScriptCode.Arab, ScriptCode.Thaa },
                new[] { ScriptCode.Armn, ScriptCode.Geor },
                new[] { ScriptCode.Beng, ScriptCode.Deva },
                new[] { ScriptCode.Bopo, ScriptCode.Hani },
                new[] { ScriptCode.Bugi, ScriptCode.Java },
                new[] { ScriptCode.Cprt, ScriptCode.Linb },
                new[] { ScriptCode.Cyrl, ScriptCode.Glag },
                new[] { ScriptCode.Cyrl, ScriptCode.Latn },
                new[] { ScriptCode.Cyrl, ScriptCode.Perm },
                new[] { ScriptCode.Deva, ScriptCode.Gran },
                new[] { ScriptCode.Deva, ScriptCode.Knda },
                new[] { ScriptCode.Deva, ScriptCode.Shrd },
                new[] { ScriptCode.Deva, ScriptCode.Taml },
                new[] { ScriptCode.Geor, ScriptCode.Latn },
                new[] { ScriptCode.Gran, ScriptCode.Taml },
                new[] { ScriptCode.Gujr, ScriptCode.Khoj },
                new[] { ScriptCode.Guru, ScriptCode.Mult },
                new[] { ScriptCode.Hira, ScriptCode.Kana },
                new[] { ScriptCode.Mong, ScriptCode.Phag },
                new[] { ScriptCode.Arab, ScriptCode.Syrc, ScriptCode.Thaa },
                new[] { ScriptCode.Beng, ScriptCode.Cakm, ScriptCode.Sylo },
                new[] { ScriptCode.Cakm, ScriptCode.Mymr, ScriptCode.Tale },
                new[] { ScriptCode.Cprt, ScriptCode.Lina, ScriptCode.Linb },
                new[] { ScriptCode.Deva, ScriptCode.Gran, ScriptCode.Latn },
                new[] { ScriptCode.Deva, ScriptCode.Kthi, ScriptCode.Mahj },
                new[] { ScriptCode.Hani, ScriptCode.Hira, ScriptCode.Kana },
                new[] { ScriptCode.Kali, ScriptCode.Latn, ScriptCode.Mymr },
                new[] { ScriptCode.Buhd, ScriptCode.Hano, ScriptCode.Tagb, ScriptCode.Tglg },
                new[] { ScriptCode.Bopo, ScriptCode.Hang, ScriptCode.Hani, ScriptCode.Hira, ScriptCode.Kana },
                new[] { ScriptCode.Deva, ScriptCode.Knda, ScriptCode.Mlym, ScriptCode.Taml, ScriptCode.Telu },
                new[] { ScriptCode.Adlm, ScriptCode.Arab, ScriptCode.Mand, ScriptCode.Mani, ScriptCode.Phlp, ScriptCode.Syrc },
                new[] { ScriptCode.Bopo, ScriptCode.Hang, ScriptCode.Hani, ScriptCode.Hira, ScriptCode.Kana, ScriptCode.Yiii },
                new[] { ScriptCode.Deva, ScriptCode.Gujr, ScriptCode.Guru, ScriptCode.Kthi, ScriptCode.Mahj, ScriptCode.Modi, ScriptCode.Sind, ScriptCode.Takr, ScriptCode.Tirh },
                new[] { ScriptCode.Deva, ScriptCode.Gujr, ScriptCode.Guru, ScriptCode.Knda, ScriptCode.Kthi, ScriptCode.Mahj, ScriptCode.Modi, ScriptCode.Sind, ScriptCode.Takr, ScriptCode.Tirh },
                new[] { ScriptCode.Beng, ScriptCode.Deva, ScriptCode.Gran, ScriptCode.Gujr, ScriptCode.Guru, ScriptCode.Knda, ScriptCode.Latn, ScriptCode.Mlym, ScriptCode.Orya, ScriptCode.Taml, ScriptCode.Telu },
                new[] { ScriptCode.Beng, ScriptCode.Deva, ScriptCode.Gran, ScriptCode.Gujr, ScriptCode.Guru, ScriptCode.Knda, ScriptCode.Latn, ScriptCode.Mlym, ScriptCode.Orya, ScriptCode.Shrd, ScriptCode.Taml, ScriptCode.Telu },
                new[] { ScriptCode.Beng, ScriptCode.Deva, ScriptCode.Gran, ScriptCode.Gujr, ScriptCode.Guru, ScriptCode.Knda, ScriptCode.Mahj, ScriptCode.Mlym, ScriptCode.Orya, ScriptCode.Sind, ScriptCode.Sinh, ScriptCode.Sylo, ScriptCode.Takr, ScriptCode.Taml, ScriptCode.Telu, ScriptCode.Tirh },
                new[] { ScriptCode.Beng, ScriptCode.Deva, ScriptCode.Gran, ScriptCode.Gujr, ScriptCode.Guru, ScriptCode.Knda, ScriptCode.Limb, ScriptCode.Mahj, ScriptCode.Mlym, ScriptCode.Orya, ScriptCode.Sind, ScriptCode.Sinh, ScriptCode.Sylo, ScriptCode.Takr, ScriptCode.Taml, ScriptCode.Telu, ScriptCode.Tirh },
            };
            // Sized by the number of names in ScriptExtension, so the array grows with the enum
            // without edits here. If the enum ever has fewer than extensions.Length + 2 names, the
            // copy below throws.
            _extScriptCodes = new ScriptCode[Enum.GetNames(typeof(ScriptExtension)).Length][];
            // Copying to destination index 2 lines the list up with the enum values. The first
            // list, { Beng }, lands in slot 2, so ScriptExtension value 2 maps to Beng. Slots 0
            // and 1 remain null, and ExtensionToScriptCodes returns null for those two values.
            Array.Copy(extensions, 0, _extScriptCodes, 2, extensions.Length);

            // Position i must hold the ScriptCode for the UnicodeScript value i, because
            // GetScriptCode indexes by that value. For example, a stored value of 3 reads Adlm 0,
            // Aghb 1, Ahom 2, Arab 3 and gives ScriptCode.Arab. Inserting or removing an entry
            // shifts every later mapping.
            ScriptCode[] scriptCodes = new ScriptCode[]
            {
                ScriptCode.Adlm, ScriptCode.Aghb, ScriptCode.Ahom, ScriptCode.Arab, ScriptCode.Armi, ScriptCode.Armn,
                ScriptCode.Avst, ScriptCode.Bali, ScriptCode.Bamu, ScriptCode.Bass, ScriptCode.Batk, ScriptCode.Beng,
                ScriptCode.Bhks, ScriptCode.Bopo, ScriptCode.Brah, ScriptCode.Brai, ScriptCode.Bugi, ScriptCode.Buhd,
                ScriptCode.Cakm, ScriptCode.Cans, ScriptCode.Cari, ScriptCode.Cham, ScriptCode.Cher, ScriptCode.Copt,
                ScriptCode.Cprt, ScriptCode.Cyrl, ScriptCode.Deva, ScriptCode.Dsrt, ScriptCode.Dupl, ScriptCode.Egyp,
                ScriptCode.Elba, ScriptCode.Ethi, ScriptCode.Geor, ScriptCode.Glag, ScriptCode.Gonm, ScriptCode.Goth,
                ScriptCode.Gran, ScriptCode.Grek, ScriptCode.Gujr, ScriptCode.Guru, ScriptCode.Hang, ScriptCode.Hani,
                ScriptCode.Hano, ScriptCode.Hatr, ScriptCode.Hebr, ScriptCode.Hira, ScriptCode.Hluw, ScriptCode.Hmng,
                ScriptCode.Hrkt, ScriptCode.Hung, ScriptCode.Ital, ScriptCode.Java, ScriptCode.Kali, ScriptCode.Kana,
                ScriptCode.Khar, ScriptCode.Khmr, ScriptCode.Khoj, ScriptCode.Knda, ScriptCode.Kthi, ScriptCode.Lana,
                ScriptCode.Laoo, ScriptCode.Latn, ScriptCode.Lepc, ScriptCode.Limb, ScriptCode.Lina, ScriptCode.Linb,
                ScriptCode.Lisu, ScriptCode.Lyci, ScriptCode.Lydi, ScriptCode.Mahj, ScriptCode.Mand, ScriptCode.Mani,
                ScriptCode.Marc, ScriptCode.Mend, ScriptCode.Merc, ScriptCode.Mero, ScriptCode.Mlym, ScriptCode.Modi,
                ScriptCode.Mong, ScriptCode.Mroo, ScriptCode.Mtei, ScriptCode.Mult, ScriptCode.Mymr, ScriptCode.Narb,
                ScriptCode.Nbat, ScriptCode.Newa, ScriptCode.Nkoo, ScriptCode.Nshu, ScriptCode.Ogam, ScriptCode.Olck,
                ScriptCode.Orkh, ScriptCode.Orya, ScriptCode.Osge, ScriptCode.Osma, ScriptCode.Palm, ScriptCode.Pauc,
                ScriptCode.Perm, ScriptCode.Phag, ScriptCode.Phli, ScriptCode.Phlp, ScriptCode.Phnx, ScriptCode.Plrd,
                ScriptCode.Prti, ScriptCode.Rjng, ScriptCode.Runr, ScriptCode.Samr, ScriptCode.Sarb, ScriptCode.Saur,
                ScriptCode.Sgnw, ScriptCode.Shaw, ScriptCode.Shrd, ScriptCode.Sidd, ScriptCode.Sind, ScriptCode.Sinh,
                ScriptCode.Sora, ScriptCode.Soyo, ScriptCode.Sund, ScriptCode.Sylo, ScriptCode.Syrc, ScriptCode.Tagb,
                ScriptCode.Takr, ScriptCode.Tale, ScriptCode.Talu, ScriptCode.Taml, ScriptCode.Tang, ScriptCode.Tavt,
                ScriptCode.Telu, ScriptCode.Tfng, ScriptCode.Tglg, ScriptCode.Thaa, ScriptCode.Thai, ScriptCode.Tibt,
                ScriptCode.Tirh, ScriptCode.Ugar, ScriptCode.Vaii, ScriptCode.Wara, ScriptCode.Xpeo, ScriptCode.Xsux,
                ScriptCode.Yiii, ScriptCode.Zanb, ScriptCode.Inherited, ScriptCode.Common, ScriptCode.Unknown,
            };
            // Sized by the UnicodeScript name count. If the enum has more names than the list, the
            // trailing slots keep the default ScriptCode value.
            _uScriptToCode = new ScriptCode[Enum.GetNames(typeof(UnicodeScript)).Length];
            Array.Copy(scriptCodes, _uScriptToCode, scriptCodes.Length);

            // The capacity of 120 is only an initial size; the dictionary grows if more pairs are
            // added. Pairs are not always neighbours. 0x298D opens and pairs with 0x2990, while
            // 0x298F opens and pairs with 0x298E, so 0x298E maps to -0x298F. No entry maps to 0,
            // which lets GetPairedBracket use 0 to mean "not a bracket".
            _bidiBrackets = new Dictionary<int, int>(120)
            {
                { 0x0028, 0x0029 }, { 0x0029, -0x0028 },
                { 0x005B, 0x005D }, { 0x005D, -0x005B },
                { 0x007B, 0x007D }, { 0x007D, -0x007B },
                { 0x0F3A, 0x0F3B }, { 0x0F3B, -0x0F3A },
                { 0x0F3C, 0x0F3D }, { 0x0F3D, -0x0F3C },
                { 0x169B, 0x169C }, { 0x169C, -0x169B },
                { 0x2045, 0x2046 }, { 0x2046, -0x2045 },
                { 0x207D, 0x207E }, { 0x207E, -0x207D },
                { 0x208D, 0x208E }, { 0x208E, -0x208D },
                { 0x2308, 0x2309 }, { 0x2309, -0x2308 },
                { 0x230A, 0x230B }, { 0x230B, -0x230A },
                { 0x2329, 0x232A }, { 0x232A, -0x2329 },
                { 0x2768, 0x2769 }, { 0x2769, -0x2768 },
                { 0x276A, 0x276B }, { 0x276B, -0x276A },
                { 0x276C, 0x276D }, { 0x276D, -0x276C },
                { 0x276E, 0x276F }, { 0x276F, -0x276E },
                { 0x2770, 0x2771 }, { 0x2771, -0x2770 },
                { 0x2772, 0x2773 }, { 0x2773, -0x2772 },
                { 0x2774, 0x2775 }, { 0x2775, -0x2774 },
                { 0x27C5, 0x27C6 }, { 0x27C6, -0x27C5 },
                { 0x27E6, 0x27E7 }, { 0x27E7, -0x27E6 },
                { 0x27E8, 0x27E9 }, { 0x27E9, -0x27E8 },
                { 0x27EA, 0x27EB }, { 0x27EB, -0x27EA },
                { 0x27EC, 0x27ED }, { 0x27ED, -0x27EC },
                { 0x27EE, 0x27EF }, { 0x27EF, -0x27EE },
                { 0x2983, 0x2984 }, { 0x2984, -0x2983 },
                { 0x2985, 0x2986 }, { 0x2986, -0x2985 },
                { 0x2987, 0x2988 }, { 0x2988, -0x2987 },
                { 0x2989, 0x298A }, { 0x298A, -0x2989 },
                { 0x298B, 0x298C }, { 0x298C, -0x298B },
                { 0x298D, 0x2990 }, { 0x298E, -0x298F },
                { 0x298F, 0x298E }, { 0x2990, -0x298D },
                { 0x2991, 0x2992 }, { 0x2992, -0x2991 },
                { 0x2993, 0x2994 }, { 0x2994, -0x2993 },
                { 0x2995, 0x2996 }, { 0x2996, -0x2995 },
                { 0x2997, 0x2998 }, { 0x2998, -0x2997 },
                { 0x29D8, 0x29D9 }, { 0x29D9, -0x29D8 },
                { 0x29DA, 0x29DB }, { 0x29DB, -0x29DA },
                { 0x29FC, 0x29FD }, { 0x29FD, -0x29FC },
                { 0x2E22, 0x2E23 }, { 0x2E23, -0x2E22 },
                { 0x2E24, 0x2E25 }, { 0x2E25, -0x2E24 },
                { 0x2E26, 0x2E27 }, { 0x2E27, -0x2E26 },
                { 0x2E28, 0x2E29 }, { 0x2E29, -0x2E28 },
                { 0x3008, 0x3009 }, { 0x3009, -0x3008 },
                { 0x300A, 0x300B }, { 0x300B, -0x300A },
                { 0x300C, 0x300D }, { 0x300D, -0x300C },
                { 0x300E, 0x300F }, { 0x300F, -0x300E },
                { 0x3010, 0x3011 }, { 0x3011, -0x3010 },
                { 0x3014, 0x3015 }, { 0x3015, -0x3014 },
                { 0x3016, 0x3017 }, { 0x3017, -0x3016 },
                { 0x3018, 0x3019 }, { 0x3019, -0x3018 },
                { 0x301A, 0x301B }, { 0x301B, -0x301A },
                { 0xFE59, 0xFE5A }, { 0xFE5A, -0xFE59 },
                { 0xFE5B, 0xFE5C }, { 0xFE5C, -0xFE5B },
                { 0xFE5D, 0xFE5E }, { 0xFE5E, -0xFE5D },
                { 0xFF08, 0xFF09 }, { 0xFF09, -0xFF08 },
                { 0xFF3B, 0xFF3D }, { 0xFF3D, -0xFF3B },
                { 0xFF5B, 0xFF5D }, { 0xFF5D, -0xFF5B },
                { 0xFF5F, 0xFF60 }, { 0xFF60, -0xFF5F },
                { 0xFF62, 0xFF63 }, { 0xFF63, -0xFF62 },
            };

            // Every entry here has a partner entry in the opposite direction, including far-apart
            // pairs such as 0x2215 and 0x29F5 or 0x22A6 and 0x2ADE. Adding one side without the
            // other would make mirroring not reversible. Values are plain code points with no sign
            // encoding.
            _bidiMirroring = new Dictionary<int, int>(364)
            {
                { 0x0028, 0x0029 }, { 0x0029, 0x0028 },
                { 0x003C, 0x003E }, { 0x003E, 0x003C },
                { 0x005B, 0x005D }, { 0x005D, 0x005B },
                { 0x007B, 0x007D }, { 0x007D, 0x007B },
                { 0x00AB, 0x00BB }, { 0x00BB, 0x00AB },
                { 0x0F3A, 0x0F3B }, { 0x0F3B, 0x0F3A },
                { 0x0F3C, 0x0F3D }, { 0x0F3D, 0x0F3C },
                { 0x169B, 0x169C }, { 0x169C, 0x169B },
                { 0x2039, 0x203A }, { 0x203A, 0x2039 },
                { 0x2045, 0x2046 }, { 0x2046, 0x2045 },
                { 0x207D, 0x207E }, { 0x207E, 0x207D },
                { 0x208D, 0x208E }, { 0x208E, 0x208D },
                { 0x2208, 0x220B }, { 0x2209, 0x220C }, { 0x220A, 0x220D },
                { 0x220B, 0x2208 }, { 0x220C, 0x2209 }, { 0x220D, 0x220A },
                { 0x2215, 0x29F5 },
                { 0x223C, 0x223D }, { 0x223D, 0x223C },
                { 0x2243, 0x22CD },
                { 0x2252, 0x2253 }, { 0x2253, 0x2252 },
                { 0x2254, 0x2255 }, { 0x2255, 0x2254 },
                { 0x2264, 0x2265 }, { 0x2265, 0x2264 },
                { 0x2266, 0x2267 }, { 0x2267, 0x2266 },
                { 0x2268, 0x2269 }, { 0x2269, 0x2268 },
                { 0x226A, 0x226B }, { 0x226B, 0x226A },
                { 0x226E, 0x226F }, { 0x226F, 0x226E },
                { 0x2270, 0x2271 }, { 0x2271, 0x2270 },
                { 0x2272, 0x2273 }, { 0x2273, 0x2272 },
                { 0x2274, 0x2275 }, { 0x2275, 0x2274 },
                { 0x2276, 0x2277 }, { 0x2277, 0x2276 },
                { 0x2278, 0x2279 }, { 0x2279, 0x2278 },
                { 0x227A, 0x227B }, { 0x227B, 0x227A },
                { 0x227C, 0x227D }, { 0x227D, 0x227C },
                { 0x227E, 0x227F }, { 0x227F, 0x227E },
                { 0x2280, 0x2281 }, { 0x2281, 0x2280 },
                { 0x2282, 0x2283 }, { 0x2283, 0x2282 },
                { 0x2284, 0x2285 }, { 0x2285, 0x2284 },
                { 0x2286, 0x2287 }, { 0x2287, 0x2286 },
                { 0x2288, 0x2289 }, { 0x2289, 0x2288 },
                { 0x228A, 0x228B }, { 0x228B, 0x228A },
                { 0x228F, 0x2290 }, { 0x2290, 0x228F },
                { 0x2291, 0x2292 }, { 0x2292, 0x2291 },
                { 0x2298, 0x29B8 },
                { 0x22A2, 0x22A3 }, { 0x22A3, 0x22A2 },
                { 0x22A6, 0x2ADE },
                { 0x22A8, 0x2AE4 },
                { 0x22A9, 0x2AE3 },
                { 0x22AB, 0x2AE5 },
                { 0x22B0, 0x22B1 }, { 0x22B1, 0x22B0 },
                { 0x22B2, 0x22B3 }, { 0x22B3, 0x22B2 },
                { 0x22B4, 0x22B5 }, { 0x22B5, 0x22B4 },
                { 0x22B6, 0x22B7 }, { 0x22B7, 0x22B6 },
                { 0x22C9, 0x22CA }, { 0x22CA, 0x22C9 },
                { 0x22CB, 0x22CC }, { 0x22CC, 0x22CB },
                { 0x22CD, 0x2243 },
                { 0x22D0, 0x22D1 }, { 0x22D1, 0x22D0 },
                { 0x22D6, 0x22D7 }, { 0x22D7, 0x22D6 },
                { 0x22D8, 0x22D9 }, { 0x22D9, 0x22D8 },
                { 0x22DA, 0x22DB }, { 0x22DB, 0x22DA },
                { 0x22DC, 0x22DD }, { 0x22DD, 0x22DC },
                { 0x22DE, 0x22DF }, { 0x22DF, 0x22DE },
                { 0x22E0, 0x22E1 }, { 0x22E1, 0x22E0 },
                { 0x22E2, 0x22E3 }, { 0x22E3, 0x22E2 },
                { 0x22E4, 0x22E5 }, { 0x22E5, 0x22E4 },
                { 0x22E6, 0x22E7 }, { 0x22E7, 0x22E6 },
                { 0x22E8, 0x22E9 }, { 0x22E9, 0x22E8 },
                { 0x22EA, 0x22EB }, { 0x22EB, 0x22EA },
                { 0x22EC, 0x22ED }, { 0x22ED, 0x22EC },
                { 0x22F0, 0x22F1 }, { 0x22F1, 0x22F0 },
                { 0x22F2, 0x22FA }, { 0x22F3, 0x22FB }, { 0x22F4, 0x22FC },
                { 0x22F6, 0x22FD }, { 0x22F7, 0x22FE },
                { 0x22FA, 0x22F2 }, { 0x22FB, 0x22F3 }, { 0x22FC, 0x22F4 },
                { 0x22FD, 0x22F6 }, { 0x22FE, 0x22F7 },
                { 0x2308, 0x2309 }, { 0x2309, 0x2308 },
                { 0x230A, 0x230B }, { 0x230B, 0x230A },
                { 0x2329, 0x232A }, { 0x232A, 0x2329 },
                { 0x2768, 0x2769 }, { 0x2769, 0x2768 },
                { 0x276A, 0x276B }, { 0x276B, 0x276A },
                { 0x276C, 0x276D }, { 0x276D, 0x276C },
                { 0x276E, 0x276F }, { 0x276F, 0x276E },
                { 0x2770, 0x2771 }, { 0x2771, 0x2770 },
                { 0x2772, 0x2773 }, { 0x2773, 0x2772 },
                { 0x2774, 0x2775 }, { 0x2775, 0x2774 },
                { 0x27C3, 0x27C4 }, { 0x27C4, 0x27C3 },
                { 0x27C5, 0x27C6 }, { 0x27C6, 0x27C5 },
                { 0x27C8, 0x27C9 }, { 0x27C9, 0x27C8 },
                { 0x27CB, 0x27CD }, { 0x27CD, 0x27CB },
                { 0x27D5, 0x27D6 }, { 0x27D6, 0x27D5 },
                { 0x27DD, 0x27DE }, { 0x27DE, 0x27DD },
                { 0x27E2, 0x27E3 }, { 0x27E3, 0x27E2 },
                { 0x27E4, 0x27E5 }, { 0x27E5, 0x27E4 },
                { 0x27E6, 0x27E7 }, { 0x27E7, 0x27E6 },
                { 0x27E8, 0x27E9 }, { 0x27E9, 0x27E8 },
                { 0x27EA, 0x27EB }, { 0x27EB, 0x27EA },
                { 0x27EC, 0x27ED }, { 0x27ED, 0x27EC },
                { 0x27EE, 0x27EF }, { 0x27EF, 0x27EE },
                { 0x2983, 0x2984 }, { 0x2984, 0x2983 },
                { 0x2985, 0x2986 }, { 0x2986, 0x2985 },
                { 0x2987, 0x2988 }, { 0x2988, 0x2987 },
                { 0x2989, 0x298A }, { 0x298A, 0x2989 },
                { 0x298B, 0x298C }, { 0x298C, 0x298B },
                { 0x298D, 0x2990 }, { 0x298E, 0x298F },
                { 0x298F, 0x298E }, { 0x2990, 0x298D },
                { 0x2991, 0x2992 }, { 0x2992, 0x2991 },
                { 0x2993, 0x2994 }, { 0x2994, 0x2993 },
                { 0x2995, 0x2996 }, { 0x2996, 0x2995 },
                { 0x2997, 0x2998 }, { 0x2998, 0x2997 },
                { 0x29B8, 0x2298 },
                { 0x29C0, 0x29C1 }, { 0x29C1, 0x29C0 },
                { 0x29C4, 0x29C5 }, { 0x29C5, 0x29C4 },
                { 0x29CF, 0x29D0 }, { 0x29D0, 0x29CF },
                { 0x29D1, 0x29D2 }, { 0x29D2, 0x29D1 },
                { 0x29D4, 0x29D5 }, { 0x29D5, 0x29D4 },
                { 0x29D8, 0x29D9 }, { 0x29D9, 0x29D8 },
                { 0x29DA, 0x29DB }, { 0x29DB, 0x29DA },
                { 0x29F5, 0x2215 },
                { 0x29F8, 0x29F9 }, { 0x29F9, 0x29F8 },
                { 0x29FC, 0x29FD }, { 0x29FD, 0x29FC },
                { 0x2A2B, 0x2A2C }, { 0x2A2C, 0x2A2B },
                { 0x2A2D, 0x2A2E }, { 0x2A2E, 0x2A2D },
                { 0x2A34, 0x2A35 }, { 0x2A35, 0x2A34 },
                { 0x2A3C, 0x2A3D }, { 0x2A3D, 0x2A3C },
                { 0x2A64, 0x2A65 }, { 0x2A65, 0x2A64 },
                { 0x2A79, 0x2A7A }, { 0x2A7A, 0x2A79 },
                { 0x2A7D, 0x2A7E }, { 0x2A7E, 0x2A7D },
                { 0x2A7F, 0x2A80 }, { 0x2A80, 0x2A7F },
                { 0x2A81, 0x2A82 }, { 0x2A82, 0x2A81 },
                { 0x2A83, 0x2A84 }, { 0x2A84, 0x2A83 },
                { 0x2A8B, 0x2A8C }, { 0x2A8C, 0x2A8B },
                { 0x2A91, 0x2A92 }, { 0x2A92, 0x2A91 },
                { 0x2A93, 0x2A94 }, { 0x2A94, 0x2A93 },
                { 0x2A95, 0x2A96 }, { 0x2A96, 0x2A95 },
                { 0x2A97, 0x2A98 }, { 0x2A98, 0x2A97 },
                { 0x2A99, 0x2A9A }, { 0x2A9A, 0x2A99 },
                { 0x2A9B, 0x2A9C }, { 0x2A9C, 0x2A9B },
                { 0x2AA1, 0x2AA2 }, { 0x2AA2, 0x2AA1 },
                { 0x2AA6, 0x2AA7 }, { 0x2AA7, 0x2AA6 },
                { 0x2AA8, 0x2AA9 }, { 0x2AA9, 0x2AA8 },
                { 0x2AAA, 0x2AAB }, { 0x2AAB, 0x2AAA },
                { 0x2AAC, 0x2AAD }, { 0x2AAD, 0x2AAC },
                { 0x2AAF, 0x2AB0 }, { 0x2AB0, 0x2AAF },
                { 0x2AB3, 0x2AB4 }, { 0x2AB4, 0x2AB3 },
                { 0x2ABB, 0x2ABC }, { 0x2ABC, 0x2ABB },
                { 0x2ABD, 0x2ABE }, { 0x2ABE, 0x2ABD },
                { 0x2ABF, 0x2AC0 }, { 0x2AC0, 0x2ABF },
                { 0x2AC1, 0x2AC2 }, { 0x2AC2, 0x2AC1 },
                { 0x2AC3, 0x2AC4 }, { 0x2AC4, 0x2AC3 },
                { 0x2AC5, 0x2AC6 }, { 0x2AC6, 0x2AC5 },
                { 0x2ACD, 0x2ACE }, { 0x2ACE, 0x2ACD },
                { 0x2ACF, 0x2AD0 }, { 0x2AD0, 0x2ACF },
                { 0x2AD1, 0x2AD2 }, { 0x2AD2, 0x2AD1 },
                { 0x2AD3, 0x2AD4 }, { 0x2AD4, 0x2AD3 },
                { 0x2AD5, 0x2AD6 }, { 0x2AD6, 0x2AD5 },
                { 0x2ADE, 0x22A6 },
                { 0x2AE3, 0x22A9 },
                { 0x2AE4, 0x22A8 },
                { 0x2AE5, 0x22AB },
                { 0x2AEC, 0x2AED }, { 0x2AED, 0x2AEC },
                { 0x2AF7, 0x2AF8 }, { 0x2AF8, 0x2AF7 },
                { 0x2AF9, 0x2AFA }, { 0x2AFA, 0x2AF9 },
                { 0x2E02, 0x2E03 }, { 0x2E03, 0x2E02 },
                { 0x2E04, 0x2E05 }, { 0x2E05, 0x2E04 },
                { 0x2E09, 0x2E0A }, { 0x2E0A, 0x2E09 },
                { 0x2E0C, 0x2E0D }, { 0x2E0D, 0x2E0C },
                { 0x2E1C, 0x2E1D }, { 0x2E1D, 0x2E1C },
                { 0x2E20, 0x2E21 }, { 0x2E21, 0x2E20 },
                { 0x2E22, 0x2E23 }, { 0x2E23, 0x2E22 },
                { 0x2E24, 0x2E25 }, { 0x2E25, 0x2E24 },
                { 0x2E26, 0x2E27 }, { 0x2E27, 0x2E26 },
                { 0x2E28, 0x2E29 }, { 0x2E29, 0x2E28 },
                { 0x3008, 0x3009 }, { 0x3009, 0x3008 },
                { 0x300A, 0x300B }, { 0x300B, 0x300A },
                { 0x300C, 0x300D }, { 0x300D, 0x300C },
                { 0x300E, 0x300F }, { 0x300F, 0x300E },
                { 0x3010, 0x3011 }, { 0x3011, 0x3010 },
                { 0x3014, 0x3015 }, { 0x3015, 0x3014 },
                { 0x3016, 0x3017 }, { 0x3017, 0x3016 },
                { 0x3018, 0x3019 }, { 0x3019, 0x3018 },
                { 0x301A, 0x301B }, { 0x301B, 0x301A },
                { 0xFE59, 0xFE5A }, { 0xFE5A, 0xFE59 },
                { 0xFE5B, 0xFE5C }, { 0xFE5C, 0xFE5B },
                { 0xFE5D, 0xFE5E }, { 0xFE5E, 0xFE5D },
                { 0xFE64, 0xFE65 }, { 0xFE65, 0xFE64 },
                { 0xFF08, 0xFF09 }, { 0xFF09, 0xFF08 },
                { 0xFF1C, 0xFF1E }, { 0xFF1E, 0xFF1C },
                { 0xFF3B, 0xFF3D }, { 0xFF3D, 0xFF3B },
                { 0xFF5B, 0xFF5D }, { 0xFF5D, 0xFF5B },
                { 0xFF5F, 0xFF60 }, { 0xFF60, 0xFF5F },
                { 0xFF62, 0xFF63 }, { 0xFF63, 0xFF62 },
            };

            // Loads from the assembly that contains this class, so the .dat files must be embedded
            // resources of this same assembly.
            Load(typeof(UCDTables).Assembly);
        }

        /// <summary>
        /// Returns the first manifest resource whose name ends with resNameEnd. The match ignores
        /// case and ignores whatever namespace or folder prefix the build gave the name. The caller
        /// owns the returned stream and must dispose it.
        /// </summary>
        internal static System.IO.Stream GetResourceStreamEndsWith(System.Reflection.Assembly assembly, string resNameEnd)
        {
            // Names come back in manifest order. If two resources share the suffix, the one listed
            // first wins.
            var a = assembly.GetManifestResourceNames();
            foreach (var s in a)
            {
                // The ordinal, case-insensitive comparison means "scripts.dat" and "Scripts.dat"
                // both match, and the result does not depend on the current culture.
                if (s.EndsWith(resNameEnd, System.StringComparison.OrdinalIgnoreCase))
                    return assembly.GetManifestResourceStream(s);
            }
            // No resource has the suffix. The caller receives null rather than an exception.
            return null;
        }

        /// <summary>
        /// Each stream is disposed as soon as its using block ends. Whatever a UCDLookup needs from
        /// its stream must therefore be read inside its constructor.
        /// </summary>
        static void Load(Assembly asm)
        {
            // A C# using statement accepts a null resource and simply skips Dispose. A missing
            // resource therefore reaches the UCDLookup constructor as null.
            using (var stm = GetResourceStreamEndsWith(asm, "DerivedBidiClass.dat"))
            {
                _bidiClasses = new UCDLookup(stm);
            }
            using (var stm = GetResourceStreamEndsWith(asm, "DerivedJoiningGroup.dat"))
            {
                _joiningGroups = new UCDLookup(stm);
            }
            using (var stm = GetResourceStreamEndsWith(asm, "DerivedJoiningType.dat"))
            {
                _joiningTypes = new UCDLookup(stm);
            }
            using (var stm = GetResourceStreamEndsWith(asm, "EastAsianWidth.dat"))
            {
                _eaWidths = new UCDLookup(stm);
            }
            using (var stm = GetResourceStreamEndsWith(asm, "GeneralCategory.dat"))
            {
                _generalCats = new UCDLookup(stm);
            }
            using (var stm = GetResourceStreamEndsWith(asm, "GraphemeBreak.dat"))
            {
                _graphemeBreaks = new UCDLookup(stm);
            }
            using (var stm = GetResourceStreamEndsWith(asm, "LineBreak.dat"))
            {
                _lineBreaks = new UCDLookup(stm);
            }
            // The suffix "Scripts.dat" is not a suffix of "ScriptExtensions.dat", so the two
            // resources cannot be mistaken for each other by the ends-with match.
            using (var stm = GetResourceStreamEndsWith(asm, "ScriptExtensions.dat"))
            {
                _scriptExtensions = new UCDLookup(stm);
            }
            using (var stm = GetResourceStreamEndsWith(asm, "Scripts.dat"))
            {
                _scripts = new UCDLookup(stm);
            }
            using (var stm = GetResourceStreamEndsWith(asm, "VerticalOrientation.dat"))
            {
                _vertOrientation = new UCDLookup(stm);
            }
            using (var stm = GetResourceStreamEndsWith(asm, "WordBreaks.dat"))
            {
                _wordBreaks = new UCDLookup(stm);
            }
        }

        #region bidi

        /// <summary>
        /// Returns the signed partner from _bidiBrackets, or 0 when the code point is not a
        /// bracket. A result of 0x0029 for 0x0028 marks an opening bracket. A result of -0x0028 for
        /// 0x0029 marks a closing bracket; the partner is the absolute value.
        /// </summary>
        internal static int GetPairedBracket(int code)
        {
            // A single dictionary probe both tests membership and fetches the pair.
            if (_bidiBrackets.TryGetValue(code, out int pair))
            {
                return pair;
            }
            return 0;
        }

        /// <summary>
        /// Links the two code points of each angle-bracket pair in both directions. 0x2329 gives
        /// 0x3008, and 0x3008 gives 0x2329. Both sides appear in _bidiBrackets, so a bracket
        /// matcher can compare a bracket with its counterpart through this mapping. Every other
        /// input gives 0.
        /// </summary>
        internal static int GetCanonicalBracketEquivalent(int code)
        {
            switch (code)
            {
                // 0x2329 LEFT-POINTING ANGLE BRACKET (CJK)
                case 0x2329:
                    return 0x3008;
                // 0x232A RIGHT-POINTING ANGLE BRACKET (CJK)
                case 0x232A:
                    return 0x3009;
                // 0x3008 LEFT ANGLE BRACKET (CJK)
                case 0x3008:
                    return 0x2329;
                // 0x3009 RIGHT ANGLE BRACKET (CJK)
                case 0x3009:
                    return 0x232A;

                // 0 means "no equivalent", because no bracket code point is 0.
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns the mirrored code point from _bidiMirroring, for example 0x003C gives 0x003E and
        /// 0x003E gives 0x003C. Code points without a mirror give 0.
        /// </summary>
        internal static int GetMirroringCodePoint(int code)
        {
            if (_bidiMirroring.TryGetValue(code, out int pair))
            {
                return pair;
            }
            // 0 stands for "no mirror", so callers must test for 0 before substituting a glyph.
            return 0;
        }

        #endregion

        #region uba_classes

        /// <summary>
        /// True only when the code point is listed in DerivedBidiClass.dat with class NSM. A code
        /// point missing from the table gives false, which agrees with GetBidiClass, since none of
        /// its fallback classes is NSM.
        /// </summary>
        internal static bool IsNSM(int code)
        {
            int index = _bidiClasses.IndexOf(code);
            // The short-circuit && keeps a negative index from reaching Intervals.
            return index >= 0 && _bidiClasses.Intervals[index].Value == (int)BidiClass.NSM;
        }

        /// <summary>
        /// Table values win. The range checks below run only for code points absent from
        /// DerivedBidiClass.dat, and they are tested in order: AL, then R, then ET, then BN, and L
        /// for everything else.
        /// </summary>
        internal static BidiClass GetBidiClass(int code)
        {
            // A negative index means the code point lies in no interval of the table.
            int index = _bidiClasses.IndexOf(code);
            if (index >= 0)
            {
                return (BidiClass)_bidiClasses.Intervals[index].Value;
            }

            // defaults for code points missing from the table
            if ((code >= 0x0600 && code <= 0x07BF) ||
                (code >= 0x0860 && code <= 0x086F) ||
                (code >= 0x08A0 && code <= 0x08FF) ||
                (code >= 0xFB50 && code <= 0xFDCF) ||
                (code >= 0xFDF0 && code <= 0xFDFF) ||
                (code >= 0xFE70 && code <= 0xFEFF) ||
                (code >= 0x1EE00 && code <= 0x1EEFF))
            {
                // 0x1EE10 missing from the table lands here through the 0x1EE00..0x1EEFF range,
                // before the R test runs. The R ranges 0x1E800..0x1EDFF and 0x1EF00..0x1EFFF sit
                // on both sides of that AL range.
                return BidiClass.AL;
            }
            else if ((code >= 0x0590 && code <= 0x05ff) ||
                     (code >= 0x07C0 && code <= 0x085f) ||
                     (code >= 0x0870 && code <= 0x089f) ||
                     (code >= 0xFB1D && code <= 0xFB4F) ||
                     (code >= 0x10800 && code <= 0x10fff) ||
                     (code >= 0x1e800 && code <= 0x1edff) ||
                     (code >= 0x1ef00 && code <= 0x1efff))
            {
                // The R range 0x07C0..0x085F lies between the AL ranges 0x0600..0x07BF and
                // 0x0860..0x086F, so a missing 0x07C0 gives R while a missing 0x07BF gives AL.
                return BidiClass.R;
            }
            else if (code >= 0x20A0 && code <= 0x20Cf)
            {
                // A missing code point from 0x20A0 through 0x20CF gets ET. This is the same range
                // GetLineBreaking treats as PR.
                return BidiClass.ET;
            }
            else if (IsNoncharacterCodePoint(code) || IsDefaultIgnorableCodePoint(code))
            {
                // 0xFDD0 missing from the table falls past the AL ranges, since 0xFB50..0xFDCF
                // ends just before it and 0xFDF0 starts after. It is then caught here as a
                // noncharacter and given BN.
                return BidiClass.BN;
            }
            else return BidiClass.L;
        }

        /// <summary>
        /// Pure range test with no table. It is true for 0x200E, 0x200F, 0x061C and the four code
        /// points from 0x2066 through 0x2069.
        /// </summary>
        internal static bool IsBidiFormattingCharacter(int code)
        {
            return code == 0x200E || code == 0x200F || code == 0x061C || (code >= 0x2066 && code <= 0x2069);
        }

        #endregion

        #region UCDLookup_Tables

        /// <summary>
        /// Reads DerivedJoiningGroup.dat. A code point not listed there gets No_Joining_Group.
        /// </summary>
        internal static JoiningGroup GetJoiningGroup(int code)
        {
            int index = _joiningGroups.IndexOf(code);
            if (index >= 0)
            {
                return (JoiningGroup)_joiningGroups.Intervals[index].Value;
            }
            // Every code point outside the table is treated as having no joining group.
            return JoiningGroup.No_Joining_Group;
        }

        /// <summary>
        /// Reads DerivedJoiningType.dat. A code point not listed there gets JoiningType.U.
        /// </summary>
        internal static JoiningType GetJoiningType(int code)
        {
            int index = _joiningTypes.IndexOf(code);
            if (index >= 0)
            {
                return (JoiningType)_joiningTypes.Intervals[index].Value;
            }
            return JoiningType.U;
        }

        /// <summary>
        /// Reads EastAsianWidth.dat. For a code point not listed there, five fixed ranges default
        /// to W and everything else to N.
        /// </summary>
        internal static EastAsianWidth GetEastAsianWidth(int code)
        {
            int index = _eaWidths.IndexOf(code);
            if (index >= 0)
            {
                // This lookup, like GetGeneralCategory and GetLineBreaking, passes the code point
                // to GetValue together with the interval index, instead of reading
                // Intervals[index].Value as the other lookups do.
                return (EastAsianWidth)_eaWidths.GetValue(index, code);
            }
            // https://www.unicode.org/reports/tr11/
            // @missing: 3400..4DBF; W
            // @missing: 4E00..9FFF; W
            // @missing: F900..FAFF; W
            // @missing: 20000..2FFFD; W
            // @missing: 30000..3FFFD; W
            if ((code >= 0x3400 && code <= 0x4dbf) || (code >= 0x4e00 && code <= 0x9fff)
                || (code >= 0xf900 && code <= 0xfaff) || (code >= 0x20000 && code <= 0x2fffd)
                || (code >= 0x30000 && code <= 0x3fffd))
            {
                // For example, a missing 0x4E00 lies in 0x4E00..0x9FFF and gives W.
                return EastAsianWidth.W;
            }
            // For example, a missing 0x0041 is in none of the ranges and gives N.
            return EastAsianWidth.N;
        }

        /// <summary>
        /// Reads GeneralCategory.dat. A code point not listed there gets Cn.
        /// </summary>
        internal static GeneralCategory GetGeneralCategory(int code)
        {
            int index = _generalCats.IndexOf(code);
            if (index >= 0)
            {
                // Uses GetValue with the code point, like the width and line-break lookups.
                return (GeneralCategory)_generalCats.GetValue(index, code);
            }
            return GeneralCategory.Cn;
        }

        /// <summary>
        /// Reads GraphemeBreak.dat. A code point not listed there gets GraphemeBreak.Other.
        /// </summary>
        internal static GraphemeBreak GetGraphemeBreak(int code)
        {
            int index = _graphemeBreaks.IndexOf(code);
            if (index >= 0)
            {
                return (GraphemeBreak)_graphemeBreaks.Intervals[index].Value;
            }
            return GraphemeBreak.Other;
        }

        /// <summary>
        /// Reads WordBreaks.dat. A code point not listed there gets WordBreak.Other.
        /// </summary>
        internal static WordBreak GetWordBreak(int code)
        {
            int index = _wordBreaks.IndexOf(code);
            if (index >= 0)
            {
                return (WordBreak)_wordBreaks.Intervals[index].Value;
            }
            return WordBreak.Other;
        }

        /// <summary>
        /// Reads LineBreak.dat first. For a missing code point, the currency range is tested before
        /// the ideographic ranges, and anything else gets XX.
        /// </summary>
        internal static LineBreakingClass GetLineBreaking(int code)
        {
            int index = _lineBreaks.IndexOf(code);
            if (index >= 0)
            {
                return (LineBreakingClass)_lineBreaks.GetValue(index, code);
            }
            // https://www.unicode.org/reports/tr14/
            // @missing 1F000..1FFFD;
            // @missing 20000..2FFFD;
            // @missing 30000..3FFFD;
            // @missing 4E00..9FFF;
            // @missing 3400..4DBF;
            // @missing F900..FAFF;
            if ((code >= 0x20a0 && code <= 0x20cf)) // Currency Symbols
            {
                // The 0x20A0..0x20CF range is checked first, although it is not among the @missing
                // ranges listed above. A missing 0x20B0 gives PR.
                return LineBreakingClass.PR;
            }
            else if ((code >= 0x4E00 && code <= 0x9FFF)
                || (code >= 0x3400 && code <= 0x4DBF)
                || (code >= 0xF900 && code <= 0xFAFF)
                || (code >= 0x1F000 && code <= 0x1FFFD)
                || (code >= 0x20000 && code <= 0x2FFFD)
                || (code >= 0x30000 && code <= 0x3FFFD))
            {
                // For example, a missing 0x1F000 lies in 0x1F000..0x1FFFD and gives ID.
                return LineBreakingClass.ID;
            }
            else return LineBreakingClass.XX;
        }

        /// <summary>
        /// Reads ScriptExtensions.dat. A code point not listed there gets NoExtension. Pass the
        /// result to ExtensionToScriptCodes to get the actual scripts.
        /// </summary>
        internal static ScriptExtension GetScriptExtension(int code)
        {
            int index = _scriptExtensions.IndexOf(code);
            if (index >= 0)
            {
                return (ScriptExtension)_scriptExtensions.Intervals[index].Value;
            }
            return ScriptExtension.NoExtension;
        }

        /// <summary>
        /// Returns the shared array stored for the extension, not a copy, so callers must not
        /// modify it. The result is null for extension values 0 and 1.
        /// </summary>
        internal static ScriptCode[] ExtensionToScriptCodes(ScriptExtension ext)
        {
            // The enum is cast to byte and used directly as the array index. This relies on the
            // ScriptExtension values running from 0 upwards in the same order as the list in the
            // constructor.
            return _extScriptCodes[(byte)ext];
        }

        /// <summary>
        /// Two-step mapping: Scripts.dat gives a UnicodeScript position, and _uScriptToCode turns
        /// that position into a ScriptCode. A code point absent from the table gets
        /// ScriptCode.Unknown.
        /// </summary>
        internal static ScriptCode GetScriptCode(int code)
        {
            int index = _scripts.IndexOf(code);
            if (index >= 0)
            {
                // A stored value of 3 gives _uScriptToCode[3], which is ScriptCode.Arab.
                return _uScriptToCode[(int)_scripts.Intervals[index].Value];
            }
            return ScriptCode.Unknown;
        }

        /// <summary>
        /// Three-level lookup: the VerticalOrientation.dat table first, then membership in
        /// _uVertOrient, and R for everything else.
        /// </summary>
        internal static VerticalOrientation GetVerticalOrientation(int code)
        {
            int index = _vertOrientation.IndexOf(code);
            if (index >= 0)
            {
                return (VerticalOrientation)_vertOrientation.Intervals[index].Value;
            }

            // For example, a missing 0x20000 is inside the 0x20000..0x2FFFD fallback range and
            // gives U.
            if (_uVertOrient.Contains(code))
            {
                return VerticalOrientation.U;
            }
            // For example, a missing 0x0041 is outside every fallback range and gives R.
            return VerticalOrientation.R;
        }

        #endregion

        #region Custom

        /// <summary>
        /// Fixed test with no table lookup. Negative or out-of-range input simply returns false.
        /// </summary>
        internal static bool IsWhitespace(int code)
        {
            // https://unicode.org/Public/UCD/latest/ucd/PropList.txt
            if (code == 0x20) return true;
            // Covers 0x09 through 0x0D and 0x1C through 0x1F. Tab (0x09) is therefore also
            // whitespace, so a caller that tests IsWhitespace before IsTabulation never reaches
            // the tab case.
            if ((code >= 0x9 && code <= 0xD) || (code >= 0x1c && code <= 0x1f)) return true;
            // Within 0x2000..0x200A only 0x2007 is excluded. For example, 0x2006 gives true and
            // 0x2007 gives false, without checking the later list.
            if (code >= 0x2000 && code <= 0x200A) return code != 0x2007;
            // The remaining single code points. Anything not listed here or above gives false.
            return code == 0x0085 || code == 0x1680 ||
                   code == 0x2028 || code == 0x2029 ||
                   code == 0x205F || code == 0x3000;
        }

        /// <summary>
        /// True only for 0xFFFC.
        /// </summary>
        internal static bool IsInlineObject(int code)
        {
            return code == 0xFFFC;
        }

        /// <summary>
        /// True only for 0x09, which IsWhitespace also accepts.
        /// </summary>
        internal static bool IsTabulation(int code)
        {
            return code == 0x09;
        }

        /// <summary>
        /// True only for 0xAD.
        /// </summary>
        internal static bool IsSoftHyphen(int code)
        {
            return code == 0xAD;
        }

        /// <summary>
        /// Three range tests and no table. Any other code point, including negatives, gives false.
        /// </summary>
        internal static bool IsVariationSelector(int code)
        {
            return
                (code >= 0x180B && code <= 0x180D) || // Mongolian free variation selectors
                (code >= 0xFE00 && code <= 0xFE0F) || // Variation Selector-1..-16
                (code >= 0xE0100 && code <= 0xE01EF); // Variation Selector-17..-256
        }

        /// <summary>Default_Ignorable_Code_Point
        /// http://www.unicode.org/Public/UNIDATA/DerivedCoreProperties.txt</summary>
        internal static bool IsDefaultIgnorableCodePoint(int code)
        {
            // Single code points are handled by the switch cases. Ranges are handled in the
            // default branch.
            switch (code)
            {
                case 0x034F:
                case 0x115F:
                case 0x1160:
                case 0x17B4:
                case 0x17B5:
                case 0x2065:
                case 0x3164:
                case 0xFFA0:
                case 0xE0000:
                    return true;
                default:
                    {
                        // The ranges are tested in ascending order and the first hit returns. For
                        // example, 0xE0010 fails the first range and is caught by
                        // 0xE0002..0xE001F.
                        if (code >= 0xFFF0 && code <= 0xFFF8) return true; // Specials
                        if (code >= 0xE0002 && code <= 0xE001F) return true;
                        if (code >= 0xE0080 && code <= 0xE00FF) return true;
                        if (code >= 0xE01F0 && code <= 0xE0FFF) return true;
                        return false;
                    }
            }
        }

        /// <summary>Noncharacter_Code_Point
        /// http://www.unicode.org/Public/UNIDATA/PropList.txt</summary>
        internal static bool IsNoncharacterCodePoint(int code)
        {
            // Masking with 0xFFFE clears the lowest bit and drops bits above 16. That matches the
            // last two code points of every plane: 0x1FFFF & 0xFFFE = 0xFFFE gives true, while
            // 0xFFFD & 0xFFFE = 0xFFFC gives false. && binds tighter than ||, so the second clause
            // is the 0xFDD0..0xFDEF range. A negative input such as -1 also passes the mask test.
            return ((code & 0xFFFE) == 0xFFFE) // this is faster test for FFFE or FFFF
                   || code >= 0xFDD0 && code <= 0xFDEF;
        }

        #endregion
    }
}
