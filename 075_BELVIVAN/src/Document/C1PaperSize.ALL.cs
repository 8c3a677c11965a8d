/*
 * Keeps a process-wide catalog of paper sizes and a two-way map between them and the
 * System.Printing PageMediaSizeName enumeration. Each catalog entry is keyed by a C1PaperSize
 * value and carries a width, a height and a display text. The static constructor fills the catalog
 * first and then registers the pairs, and no method in this class changes either afterwards.
 * Callers look a Paper up in three ways: by C1PaperSize; by PageMediaSizeName, which goes through
 * the map and then into the catalog; or by physical dimensions, which scans the catalog in
 * insertion order and returns the first entry whose converted size matches. Only part of the
 * catalog has a map entry, so a size can be found by dimensions yet have no PageMediaSizeName.
 */
using System;
using System.Printing;
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Static lookup class with no instances. All of its state lives in the static fields below and
    /// is built by the static constructor before the class is first used.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]

    internal static class C1PaperSizeConverter
    {
        /// <summary>
        /// Print media name that stands for a user-defined size. It is never passed to Register, so
        /// TryToC1PaperSize returns false for it and PaperByPaperSize(PageMediaSizeName) returns
        /// null.
        /// </summary>
        public const System.Printing.PageMediaSizeName CustomPaperSize = System.Printing.PageMediaSizeName.Unknown;

        /// <summary>
        /// Catalog of every Paper, keyed by its Size. Static field initializers run before the
        /// static constructor body, so this collection and both maps exist when the constructor
        /// starts adding to them. The field is readonly but the collection is not, so an Add from
        /// outside would also change what FindPaper(bool, Unit, Unit) scans.
        /// </summary>
        public static readonly PaperSizeCollection PaperSizes = new PaperSizeCollection();

        /// <summary>
        /// C1PaperSize-to-PageMediaSizeName direction of the map. Only Register fills it, and only
        /// TryFromC1PaperSize reads it.
        /// </summary>
        static private Dictionary<C1PaperSize, PageMediaSizeName> s_FromKnown = new Dictionary<C1PaperSize, PageMediaSizeName>();
        /// <summary>
        /// Reverse direction of the map, filled in step with s_FromKnown. Register keeps the two
        /// dictionaries exact inverses, so each key here is a value there and the other way round.
        /// </summary>
        static private Dictionary<PageMediaSizeName, C1PaperSize> s_ToKnown = new Dictionary<PageMediaSizeName, C1PaperSize>();

        /// <summary>
        /// Plain holder for one catalog entry. It is a class with public fields, so every lookup
        /// hands out the shared catalog object itself, and a change made through it is seen by all
        /// later lookups.
        /// </summary>
        public class Paper
        {
            /// <summary>
            /// Key of the entry in PaperSizes. The collection reads it once when the Paper is
            /// added, so changing it afterwards leaves the entry indexed under the old value.
            /// </summary>
            public C1PaperSize Size;
            /// <summary>
            /// Width and height as stored, not forced into any orientation; rotated entries simply
            /// hold the larger value first. Entries mix millimetre and inch Units, and FindPaper
            /// converts both sides to UnitTypeEnum.InHs before comparing, so entries in different
            /// units can still be compared.
            /// </summary>
            public Unit Width;
            public Unit Height;
            /// <summary>
            /// Display text only; no lookup in this class reads it.
            /// </summary>
            public string Description;

            /// <summary>
            /// Stores the four values as given, with no checks, so zero, equal or swapped
            /// dimensions are all accepted; the Custom entry passes Unit.Zero for both.
            /// </summary>
            public Paper(C1PaperSize size, Unit width, Unit height, string description)
            {
                Size = size;
                Width = width;
                Height = height;
                Description = description;
            }
        }

        /// <summary>
        /// KeyedCollection that gives both insertion-ordered enumeration, which FindPaper(bool,
        /// Unit, Unit) depends on, and lookup by C1PaperSize. Adding a second Paper with the same
        /// Size throws ArgumentException, so each C1PaperSize appears at most once.
        /// </summary>
        public class PaperSizeCollection : KeyedCollection<C1PaperSize, Paper>
        {
            /// <summary>
            /// The key is taken straight from the Paper's Size field.
            /// </summary>
            protected override C1PaperSize GetKeyForItem(Paper item)
            {
                return item.Size;
            }

            /// <summary>
            /// Key lookup that returns null instead of throwing. The collection's own indexer, used
            /// in PaperByPaperSize(PageMediaSizeName), throws KeyNotFoundException for an absent
            /// key.
            /// </summary>
            public Paper FindPaper(C1PaperSize ps)
            {
                // With the default threshold, KeyedCollection creates its internal dictionary only
                // when the first item is added. On an empty collection Dictionary is therefore
                // null, and the search ends here with null.
                if (this.Dictionary == null)
                    return null;
                Paper p;
                // A miss, such as a C1PaperSize value that was never added, gives null.
                if (!this.Dictionary.TryGetValue(ps, out p))
                    return null;
                return p;
            }
        }

        /// <summary>
        /// Runs once, before the first use of the class. Entries are added first and mapped second.
        /// PaperByPaperSize(PageMediaSizeName) indexes PaperSizes with the mapped key, so each
        /// value registered below must also have been added above. Any exception thrown here, such
        /// as a duplicate key in either step, surfaces as TypeInitializationException and leaves
        /// the class unusable for the rest of the process.
        /// </summary>
        static C1PaperSizeConverter()
        {
            // FindPaper(bool, Unit, Unit) searches in the order of these Add calls. When two
            // entries share dimensions, the one added earlier is the one returned, so moving a
            // line can change which entry a dimension search yields.
            PaperSizes.Add(new Paper(C1PaperSize.A2, new Unit(420, UnitTypeEnum.Mm), new Unit(594, UnitTypeEnum.Mm), "A2"));
            PaperSizes.Add(new Paper(C1PaperSize.A3, new Unit(297, UnitTypeEnum.Mm), new Unit(420, UnitTypeEnum.Mm), "A3"));
            PaperSizes.Add(new Paper(C1PaperSize.A3Extra, new Unit(322, UnitTypeEnum.Mm), new Unit(445, UnitTypeEnum.Mm), "A3 Extra"));
            // Same 322 by 445 mm as A3Extra on the line above, so a dimension search returns
            // A3Extra. This entry is reached only by its key.
            PaperSizes.Add(new Paper(C1PaperSize.A3ExtraTransverse, new Unit(322, UnitTypeEnum.Mm), new Unit(445, UnitTypeEnum.Mm), "A3 Extra Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.A3Rotated, new Unit(420, UnitTypeEnum.Mm), new Unit(297, UnitTypeEnum.Mm), "A3 Rotated"));
            // Same 297 by 420 mm as A3, which comes earlier and wins dimension searches. Only A3
            // is in the map.
            PaperSizes.Add(new Paper(C1PaperSize.A3Transverse, new Unit(297, UnitTypeEnum.Mm), new Unit(420, UnitTypeEnum.Mm), "A3 Transverse"));
            // Worked example: FindPaper(false, 210 mm, 297 mm) passes the A2 and A3 entries and
            // stops here, ahead of A4Small and A4Transverse, which have the same 210 by 297 mm. A4
            // is therefore the result for that size.
            PaperSizes.Add(new Paper(C1PaperSize.A4, new Unit(210, UnitTypeEnum.Mm), new Unit(297, UnitTypeEnum.Mm), "A4"));
            PaperSizes.Add(new Paper(C1PaperSize.A4Extra, new Unit(236, UnitTypeEnum.Mm), new Unit(322, UnitTypeEnum.Mm), "A4 Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.A4Plus, new Unit(210, UnitTypeEnum.Mm), new Unit(330, UnitTypeEnum.Mm), "A4 Plus"));
            // Width and height are already swapped in this entry. FindPaper(false, 297 mm, 210 mm)
            // matches here, because no earlier entry is 297 by 210. FindPaper(true, 297 mm, 210
            // mm) swaps the values to 210 by 297 and returns A4 instead.
            PaperSizes.Add(new Paper(C1PaperSize.A4Rotated, new Unit(297, UnitTypeEnum.Mm), new Unit(210, UnitTypeEnum.Mm), "A4 Rotated"));
            // Shares A4's 210 by 297 mm, so a dimension search reaches A4 first and returns it.
            // This entry is reached only by its key and has no map entry.
            PaperSizes.Add(new Paper(C1PaperSize.A4Small, new Unit(210, UnitTypeEnum.Mm), new Unit(297, UnitTypeEnum.Mm), "A4 Small"));
            PaperSizes.Add(new Paper(C1PaperSize.A4Transverse, new Unit(210, UnitTypeEnum.Mm), new Unit(297, UnitTypeEnum.Mm), "A4 Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.A5, new Unit(148, UnitTypeEnum.Mm), new Unit(210, UnitTypeEnum.Mm), "A5"));
            PaperSizes.Add(new Paper(C1PaperSize.A5Extra, new Unit(174, UnitTypeEnum.Mm), new Unit(235, UnitTypeEnum.Mm), "A5 Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.A5Rotated, new Unit(210, UnitTypeEnum.Mm), new Unit(148, UnitTypeEnum.Mm), "A5 Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.A5Transverse, new Unit(148, UnitTypeEnum.Mm), new Unit(210, UnitTypeEnum.Mm), "A5 Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.A6, new Unit(105, UnitTypeEnum.Mm), new Unit(148, UnitTypeEnum.Mm), "A6"));
            PaperSizes.Add(new Paper(C1PaperSize.A6Rotated, new Unit(148, UnitTypeEnum.Mm), new Unit(105, UnitTypeEnum.Mm), "A6 Rotated"));
            // Same 227 by 356 mm as NorthAmericaSuperA further down. A dimension search returns
            // this entry, but only NorthAmericaSuperA is mapped, so TryFromC1PaperSize fails for
            // the entry found here.
            PaperSizes.Add(new Paper(C1PaperSize.APlus, new Unit(227, UnitTypeEnum.Mm), new Unit(356, UnitTypeEnum.Mm), "A Plus"));
            // B4 is 257 by 364 mm, the same as JISB4 added later, so dimension searches return B4,
            // which is not mapped. IsoB4 is mapped but has 250 by 353 mm, the size of B4Envelope
            // on the next line, which comes first.
            PaperSizes.Add(new Paper(C1PaperSize.B4, new Unit(257, UnitTypeEnum.Mm), new Unit(364, UnitTypeEnum.Mm), "B4"));
            PaperSizes.Add(new Paper(C1PaperSize.B4Envelope, new Unit(250, UnitTypeEnum.Mm), new Unit(353, UnitTypeEnum.Mm), "B4 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.B4JisRotated, new Unit(364, UnitTypeEnum.Mm), new Unit(257, UnitTypeEnum.Mm), "JIS B4 Rotated"));
            // Same 182 by 257 mm as B5Transverse. B5 wins the dimension search, but only
            // B5Transverse is registered, and it is registered to JISB5.
            PaperSizes.Add(new Paper(C1PaperSize.B5, new Unit(182, UnitTypeEnum.Mm), new Unit(257, UnitTypeEnum.Mm), "B5"));
            PaperSizes.Add(new Paper(C1PaperSize.B5Envelope, new Unit(176, UnitTypeEnum.Mm), new Unit(250, UnitTypeEnum.Mm), "B5 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.B5Extra, new Unit(201, UnitTypeEnum.Mm), new Unit(276, UnitTypeEnum.Mm), "ISO B5 Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.B5JisRotated, new Unit(257, UnitTypeEnum.Mm), new Unit(182, UnitTypeEnum.Mm), "JIS B5 Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.B5Transverse, new Unit(182, UnitTypeEnum.Mm), new Unit(257, UnitTypeEnum.Mm), "JIS B5 Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.B6Envelope, new Unit(176, UnitTypeEnum.Mm), new Unit(125, UnitTypeEnum.Mm), "B6 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.B6Jis, new Unit(128, UnitTypeEnum.Mm), new Unit(182, UnitTypeEnum.Mm), "JIS B6"));
            PaperSizes.Add(new Paper(C1PaperSize.B6JisRotated, new Unit(182, UnitTypeEnum.Mm), new Unit(128, UnitTypeEnum.Mm), "JIS B6 Rotated"));
            // Same 305 by 487 mm as NorthAmericaSuperB, which is the mapped one of the two. A
            // dimension search stops here first.
            PaperSizes.Add(new Paper(C1PaperSize.BPlus, new Unit(305, UnitTypeEnum.Mm), new Unit(487, UnitTypeEnum.Mm), "B Plus"));
            // 324 by 458 mm is shared with PrcEnvelopeNumber10 and IsoC3, each mapped to its own
            // media name. A dimension search always returns this C3Envelope entry.
            PaperSizes.Add(new Paper(C1PaperSize.C3Envelope, new Unit(324, UnitTypeEnum.Mm), new Unit(458, UnitTypeEnum.Mm), "C3 Envelope"));
            // 229 by 324 mm is also held by PrcEnvelopeNumber9 and IsoC4. This entry is added
            // before both and wins dimension searches.
            PaperSizes.Add(new Paper(C1PaperSize.C4Envelope, new Unit(229, UnitTypeEnum.Mm), new Unit(324, UnitTypeEnum.Mm), "C4 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.C5Envelope, new Unit(162, UnitTypeEnum.Mm), new Unit(229, UnitTypeEnum.Mm), "C5 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.C65Envelope, new Unit(114, UnitTypeEnum.Mm), new Unit(229, UnitTypeEnum.Mm), "C65 Envelope"));
            // 114 by 162 mm is shared with IsoC6 and JapanYou2Envelope, both added later, so a
            // dimension search returns C6Envelope.
            PaperSizes.Add(new Paper(C1PaperSize.C6Envelope, new Unit(114, UnitTypeEnum.Mm), new Unit(162, UnitTypeEnum.Mm), "C6 Envelope"));
            // First entry given in inches. Because comparison happens after conversion in
            // FindPaper, inch and millimetre Units can sit side by side in one catalog.
            PaperSizes.Add(new Paper(C1PaperSize.CSheet, new Unit(17, UnitTypeEnum.Inch), new Unit(22, UnitTypeEnum.Inch), "C"));
            // Custom is the only entry built from Unit.Zero, and it is never registered.
            // TryFromC1PaperSize(Custom) is therefore false, and
            // PaperByPaperSize(PageMediaSizeName) cannot return it, while
            // PaperByPaperSize(C1PaperSize.Custom) still returns this zero-sized entry.
            PaperSizes.Add(new Paper(C1PaperSize.Custom, Unit.Zero, Unit.Zero, "The paper size is defined by the user."));
            // 110 by 220 mm, the same as PrcEnvelopeNumber5, which is added later, so a dimension
            // search gives DLEnvelope.
            PaperSizes.Add(new Paper(C1PaperSize.DLEnvelope, new Unit(110, UnitTypeEnum.Mm), new Unit(220, UnitTypeEnum.Mm), "DL Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.DSheet, new Unit(22, UnitTypeEnum.Inch), new Unit(34, UnitTypeEnum.Inch), "D Sheet"));
            PaperSizes.Add(new Paper(C1PaperSize.ESheet, new Unit(34, UnitTypeEnum.Inch), new Unit(44, UnitTypeEnum.Inch), "E Sheet"));
            PaperSizes.Add(new Paper(C1PaperSize.Executive, new Unit(7.25, UnitTypeEnum.Inch), new Unit(10.5, UnitTypeEnum.Inch), "Executive"));
            // Folio and GermanLegalFanfold on the next line are both 8.5 by 13 in. Folio comes
            // first and wins dimension searches, although each has its own media name.
            PaperSizes.Add(new Paper(C1PaperSize.Folio, new Unit(8.5, UnitTypeEnum.Inch), new Unit(13, UnitTypeEnum.Inch), "Folio"));
            PaperSizes.Add(new Paper(C1PaperSize.GermanLegalFanfold, new Unit(8.5, UnitTypeEnum.Inch), new Unit(13, UnitTypeEnum.Inch), "German Legal Fanfold"));
            PaperSizes.Add(new Paper(C1PaperSize.GermanStandardFanfold, new Unit(8.5, UnitTypeEnum.Inch), new Unit(12, UnitTypeEnum.Inch), "German Standard Fanfold"));
            // Square entry, so the landscape flag in FindPaper does not change the result for 220
            // by 220 mm.
            PaperSizes.Add(new Paper(C1PaperSize.InviteEnvelope, new Unit(220, UnitTypeEnum.Mm), new Unit(220, UnitTypeEnum.Mm), "Invite Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoB4, new Unit(250, UnitTypeEnum.Mm), new Unit(353, UnitTypeEnum.Mm), "ISO B4"));
            PaperSizes.Add(new Paper(C1PaperSize.ItalyEnvelope, new Unit(110, UnitTypeEnum.Mm), new Unit(230, UnitTypeEnum.Mm), "Italy Envelope"));
            // Stored wider than tall (200 by 148 mm) and mapped to JapanDoubleHagakiPostcard, so a
            // portrait request for that media only matches here when FindPaper is called with
            // landscape true.
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseDoublePostcard, new Unit(200, UnitTypeEnum.Mm), new Unit(148, UnitTypeEnum.Mm), "Japanese Double Postcard"));
            // 148 by 200 mm is shared with JapanQuadrupleHagakiPostcard and
            // JapanDoubleHagakiPostcardRotated further down. This unmapped entry comes first and
            // is the one a dimension search returns.
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseDoublePostcardRotated, new Unit(148, UnitTypeEnum.Mm), new Unit(200, UnitTypeEnum.Mm), "Japanese Rotated Double Postcard"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeChouNumber3, new Unit(120, UnitTypeEnum.Mm), new Unit(235, UnitTypeEnum.Mm), "Japanese Chou #3 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeChouNumber3Rotated, new Unit(235, UnitTypeEnum.Mm), new Unit(120, UnitTypeEnum.Mm), "Japanese Rotated Chou #3 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeChouNumber4, new Unit(90, UnitTypeEnum.Mm), new Unit(205, UnitTypeEnum.Mm), "Japanese Chou #4 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeChouNumber4Rotated, new Unit(205, UnitTypeEnum.Mm), new Unit(90, UnitTypeEnum.Mm), "Japanese Rotated Chou #4 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeKakuNumber2, new Unit(240, UnitTypeEnum.Mm), new Unit(332, UnitTypeEnum.Mm), "Japanese Kaku #2 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeKakuNumber2Rotated, new Unit(332, UnitTypeEnum.Mm), new Unit(240, UnitTypeEnum.Mm), "Japanese Rotated Kaku #2 envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeKakuNumber3, new Unit(216, UnitTypeEnum.Mm), new Unit(270, UnitTypeEnum.Mm), "Japanese Kaku #3 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeKakuNumber3Rotated, new Unit(270, UnitTypeEnum.Mm), new Unit(216, UnitTypeEnum.Mm), "Japanese Rotated Kaku #3 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeYouNumber4, new Unit(105, UnitTypeEnum.Mm), new Unit(235, UnitTypeEnum.Mm), "Japanese You #4 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeYouNumber4Rotated, new Unit(235, UnitTypeEnum.Mm), new Unit(105, UnitTypeEnum.Mm), "Japanese You #4 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanesePostcard, new Unit(100, UnitTypeEnum.Mm), new Unit(148, UnitTypeEnum.Mm), "Japanese Postcard"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanesePostcardRotated, new Unit(148, UnitTypeEnum.Mm), new Unit(100, UnitTypeEnum.Mm), "Japanese Rotated Postcard"));
            // Worked example: FindPaper(false, 17 in, 11 in) returns this Ledger entry, which has
            // no map entry. FindPaper(true, 17 in, 11 in) swaps the values to 11 by 17 and returns
            // Standard11x17, which is added before Tabloid with the same size.
            PaperSizes.Add(new Paper(C1PaperSize.Ledger, new Unit(17, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "Ledger"));
            PaperSizes.Add(new Paper(C1PaperSize.Legal, new Unit(8.5, UnitTypeEnum.Inch), new Unit(14, UnitTypeEnum.Inch), "Legal"));
            // Fractional inch values are kept exactly as written. Any rounding in the comparison
            // is decided by Utils.SamePaperSizes, not here.
            PaperSizes.Add(new Paper(C1PaperSize.LegalExtra, new Unit(9.275, UnitTypeEnum.Inch), new Unit(15, UnitTypeEnum.Inch), "Legal Extra"));
            // Letter, LetterSmall and Note all hold 8.5 by 11 in. Letter is added first, so a
            // dimension search for that size returns Letter, which maps to NorthAmericaLetter.
            PaperSizes.Add(new Paper(C1PaperSize.Letter, new Unit(8.5, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "Letter"));
            PaperSizes.Add(new Paper(C1PaperSize.LetterExtra, new Unit(9.275, UnitTypeEnum.Inch), new Unit(12, UnitTypeEnum.Inch), "Letter Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.LetterExtraTransverse, new Unit(9.275, UnitTypeEnum.Inch), new Unit(12, UnitTypeEnum.Inch), "Letter Extra Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.LetterPlus, new Unit(8.5, UnitTypeEnum.Inch), new Unit(12.69, UnitTypeEnum.Inch), "Letter Plus"));
            // Rotated counterpart of Letter, 11 by 8.5 in. It is what FindPaper(false, 11 in, 8.5
            // in) returns, and it maps to NorthAmericaLetterRotated.
            PaperSizes.Add(new Paper(C1PaperSize.LetterRotated, new Unit(11, UnitTypeEnum.Inch), new Unit(8.5, UnitTypeEnum.Inch), "Letter Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.LetterSmall, new Unit(8.5, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "Letter Small"));
            PaperSizes.Add(new Paper(C1PaperSize.LetterTransverse, new Unit(8.275, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "Letter Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.MonarchEnvelope, new Unit(3.875, UnitTypeEnum.Inch), new Unit(7.5, UnitTypeEnum.Inch), "Monarch Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.Note, new Unit(8.5, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "Note"));
            PaperSizes.Add(new Paper(C1PaperSize.Number10Envelope, new Unit(4.125, UnitTypeEnum.Inch), new Unit(9.5, UnitTypeEnum.Inch), "#10 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.Number11Envelope, new Unit(4.5, UnitTypeEnum.Inch), new Unit(10.375, UnitTypeEnum.Inch), "#11 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.Number12Envelope, new Unit(4.75, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "#12 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.Number14Envelope, new Unit(5, UnitTypeEnum.Inch), new Unit(11.5, UnitTypeEnum.Inch), "#14 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.Number9Envelope, new Unit(3.875, UnitTypeEnum.Inch), new Unit(8.875, UnitTypeEnum.Inch), "#9 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PersonalEnvelope, new Unit(3.625, UnitTypeEnum.Inch), new Unit(6.5, UnitTypeEnum.Inch), "6 3/4 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.Prc16K, new Unit(146, UnitTypeEnum.Mm), new Unit(215, UnitTypeEnum.Mm), "People's Republic of China 16K"));
            PaperSizes.Add(new Paper(C1PaperSize.Prc16KRotated, new Unit(215, UnitTypeEnum.Mm), new Unit(146, UnitTypeEnum.Mm), "People's Republic of China 16K Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.Prc32K, new Unit(97, UnitTypeEnum.Mm), new Unit(151, UnitTypeEnum.Mm), "People's Republic of China 32K"));
            // Same 97 by 151 mm as Prc32K on the line above, so a dimension search returns Prc32K.
            // Both are mapped, to PRC32K and PRC32KBig.
            PaperSizes.Add(new Paper(C1PaperSize.Prc32KBig, new Unit(97, UnitTypeEnum.Mm), new Unit(151, UnitTypeEnum.Mm), "People's Republic of China 32K Big"));
            // 151 by 97 mm is also held by Prc32KRotated on the next line. This entry comes first
            // and has no map entry, while Prc32KRotated is the one mapped to PRC32KRotated.
            PaperSizes.Add(new Paper(C1PaperSize.Prc32KBigRotated, new Unit(151, UnitTypeEnum.Mm), new Unit(97, UnitTypeEnum.Mm), "People's Republic of China 32K Big Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.Prc32KRotated, new Unit(151, UnitTypeEnum.Mm), new Unit(97, UnitTypeEnum.Mm), "People's Republic of China 32K Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber1, new Unit(102, UnitTypeEnum.Mm), new Unit(165, UnitTypeEnum.Mm), "People's Republic of China #1 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber10, new Unit(324, UnitTypeEnum.Mm), new Unit(458, UnitTypeEnum.Mm), "People's Republic of China #10 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber10Rotated, new Unit(458, UnitTypeEnum.Mm), new Unit(324, UnitTypeEnum.Mm), "People's Republic of China #10 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber1Rotated, new Unit(165, UnitTypeEnum.Mm), new Unit(102, UnitTypeEnum.Mm), "People's Republic of China #1 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber2, new Unit(102, UnitTypeEnum.Mm), new Unit(176, UnitTypeEnum.Mm), "People's Republic of China #2 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber2Rotated, new Unit(176, UnitTypeEnum.Mm), new Unit(102, UnitTypeEnum.Mm), "People's Republic of China #2 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber3, new Unit(125, UnitTypeEnum.Mm), new Unit(176, UnitTypeEnum.Mm), "People's Republic of China #3 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber3Rotated, new Unit(176, UnitTypeEnum.Mm), new Unit(125, UnitTypeEnum.Mm), "People's Republic of China #3 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber4, new Unit(110, UnitTypeEnum.Mm), new Unit(208, UnitTypeEnum.Mm), "People's Republic of China #4 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber4Rotated, new Unit(208, UnitTypeEnum.Mm), new Unit(110, UnitTypeEnum.Mm), "People's Republic of China #4 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber5, new Unit(110, UnitTypeEnum.Mm), new Unit(220, UnitTypeEnum.Mm), "People's Republic of China #5 Envelope"));
            // 220 by 110 mm is shared with ISODLEnvelopeRotated, which is added much later, so a
            // dimension search returns this entry.
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber5Rotated, new Unit(220, UnitTypeEnum.Mm), new Unit(110, UnitTypeEnum.Mm), "People's Republic of China #5 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber6, new Unit(120, UnitTypeEnum.Mm), new Unit(230, UnitTypeEnum.Mm), "People's Republic of China #6 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber6Rotated, new Unit(230, UnitTypeEnum.Mm), new Unit(120, UnitTypeEnum.Mm), "People's Republic of China #6 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber7, new Unit(160, UnitTypeEnum.Mm), new Unit(230, UnitTypeEnum.Mm), "People's Republic of China #7 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber7Rotated, new Unit(230, UnitTypeEnum.Mm), new Unit(160, UnitTypeEnum.Mm), "People's Republic of China #7 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber8, new Unit(120, UnitTypeEnum.Mm), new Unit(309, UnitTypeEnum.Mm), "People's Republic of China #8 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber8Rotated, new Unit(309, UnitTypeEnum.Mm), new Unit(120, UnitTypeEnum.Mm), "People's Republic of China #8 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber9, new Unit(229, UnitTypeEnum.Mm), new Unit(324, UnitTypeEnum.Mm), "People's Republic of China #9 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber9Rotated, new Unit(324, UnitTypeEnum.Mm), new Unit(229, UnitTypeEnum.Mm), "People's Republic of China #9 Rotated Envelope"));
            // Given in millimetres although it is mapped to NorthAmericaQuarto. Only the converted
            // value matters to FindPaper.
            PaperSizes.Add(new Paper(C1PaperSize.Quarto, new Unit(215, UnitTypeEnum.Mm), new Unit(275, UnitTypeEnum.Mm), "Quarto"));
            PaperSizes.Add(new Paper(C1PaperSize.Standard10x11, new Unit(10, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "10 x 11 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Standard10x14, new Unit(10, UnitTypeEnum.Inch), new Unit(14, UnitTypeEnum.Inch), "10 x 14 in."));
            // Same 11 by 17 in as Tabloid, which is added after it, so dimension searches return
            // Standard11x17. The two map to different media names.
            PaperSizes.Add(new Paper(C1PaperSize.Standard11x17, new Unit(11, UnitTypeEnum.Inch), new Unit(17, UnitTypeEnum.Inch), "11 x 17 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Standard12x11, new Unit(12, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "12 x 11 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Standard15x11, new Unit(15, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "15 x 11 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Standard9x11, new Unit(9, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "9 x 11 in."));
            // The description holds the dimensions as text. Nothing parses it, so editing the
            // Units without the text leaves the two out of step.
            PaperSizes.Add(new Paper(C1PaperSize.Statement, new Unit(5.5, UnitTypeEnum.Inch), new Unit(8.5, UnitTypeEnum.Inch), "5.5 x 8.5 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Tabloid, new Unit(11, UnitTypeEnum.Inch), new Unit(17, UnitTypeEnum.Inch), "Tabloid"));
            PaperSizes.Add(new Paper(C1PaperSize.TabloidExtra, new Unit(11.69, UnitTypeEnum.Inch), new Unit(18, UnitTypeEnum.Inch), "Tabloid Extra"));
            // Stored wider than tall and not mapped, so it is reachable only by key or by a
            // dimension search.
            PaperSizes.Add(new Paper(C1PaperSize.USStandardFanfold, new Unit(14.875, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "US Standard Fanfold"));
            // From here on the entries are not in alphabetical order. Since FindPaper returns the
            // first match, each entry below loses to any earlier entry with the same dimensions.
            PaperSizes.Add(new Paper(C1PaperSize.A0, new Unit(841, UnitTypeEnum.Mm), new Unit(1189, UnitTypeEnum.Mm), "A0"));
            PaperSizes.Add(new Paper(C1PaperSize.A1, new Unit(594, UnitTypeEnum.Mm), new Unit(841, UnitTypeEnum.Mm), "A1"));
            PaperSizes.Add(new Paper(C1PaperSize.A7, new Unit(74, UnitTypeEnum.Mm), new Unit(105, UnitTypeEnum.Mm), "A7"));
            PaperSizes.Add(new Paper(C1PaperSize.A8, new Unit(52, UnitTypeEnum.Mm), new Unit(74, UnitTypeEnum.Mm), "A8"));
            PaperSizes.Add(new Paper(C1PaperSize.A9, new Unit(37, UnitTypeEnum.Mm), new Unit(52, UnitTypeEnum.Mm), "A9"));
            PaperSizes.Add(new Paper(C1PaperSize.A10, new Unit(26, UnitTypeEnum.Mm), new Unit(37, UnitTypeEnum.Mm), "A10"));
            // ISO B sizes. They differ from the JIS B sizes added further down, except where a
            // size such as 257 by 364 mm already exists.
            PaperSizes.Add(new Paper(C1PaperSize.B0, new Unit(1000, UnitTypeEnum.Mm), new Unit(1414, UnitTypeEnum.Mm), "B0"));
            PaperSizes.Add(new Paper(C1PaperSize.B1, new Unit(707, UnitTypeEnum.Mm), new Unit(1000, UnitTypeEnum.Mm), "B1"));
            PaperSizes.Add(new Paper(C1PaperSize.B2, new Unit(500, UnitTypeEnum.Mm), new Unit(707, UnitTypeEnum.Mm), "B2"));
            PaperSizes.Add(new Paper(C1PaperSize.B3, new Unit(353, UnitTypeEnum.Mm), new Unit(500, UnitTypeEnum.Mm), "B3"));
            PaperSizes.Add(new Paper(C1PaperSize.B7, new Unit(88, UnitTypeEnum.Mm), new Unit(125, UnitTypeEnum.Mm), "B7"));
            PaperSizes.Add(new Paper(C1PaperSize.B8, new Unit(62, UnitTypeEnum.Mm), new Unit(88, UnitTypeEnum.Mm), "B8"));
            PaperSizes.Add(new Paper(C1PaperSize.B9, new Unit(44, UnitTypeEnum.Mm), new Unit(62, UnitTypeEnum.Mm), "B9"));
            PaperSizes.Add(new Paper(C1PaperSize.B10, new Unit(31, UnitTypeEnum.Mm), new Unit(44, UnitTypeEnum.Mm), "B10"));
            // The IsoC sizes repeat several envelope sizes above (C3 to C6). Their media names
            // differ from the envelope names, so both can be mapped without breaking the
            // one-to-one rule in Register.
            PaperSizes.Add(new Paper(C1PaperSize.IsoC0, new Unit(917, UnitTypeEnum.Mm), new Unit(1297, UnitTypeEnum.Mm), "IsoC0"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC1, new Unit(648, UnitTypeEnum.Mm), new Unit(917, UnitTypeEnum.Mm), "IsoC1"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC2, new Unit(458, UnitTypeEnum.Mm), new Unit(648, UnitTypeEnum.Mm), "IsoC2"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC3, new Unit(324, UnitTypeEnum.Mm), new Unit(458, UnitTypeEnum.Mm), "IsoC3"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC4, new Unit(229, UnitTypeEnum.Mm), new Unit(324, UnitTypeEnum.Mm), "IsoC4"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC5, new Unit(162, UnitTypeEnum.Mm), new Unit(229, UnitTypeEnum.Mm), "IsoC5"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC6, new Unit(114, UnitTypeEnum.Mm), new Unit(162, UnitTypeEnum.Mm), "IsoC6"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC7, new Unit(81, UnitTypeEnum.Mm), new Unit(114, UnitTypeEnum.Mm), "IsoC7"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC8, new Unit(57, UnitTypeEnum.Mm), new Unit(81, UnitTypeEnum.Mm), "IsoC8"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC9, new Unit(40, UnitTypeEnum.Mm), new Unit(57, UnitTypeEnum.Mm), "IsoC9"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC10, new Unit(28, UnitTypeEnum.Mm), new Unit(40, UnitTypeEnum.Mm), "IsoC10"));
            // A dimension search for 220 by 110 mm stops at PrcEnvelopeNumber5Rotated, which is
            // added earlier, so this entry is reached by key or through ISODLEnvelopeRotated.
            PaperSizes.Add(new Paper(C1PaperSize.ISODLEnvelopeRotated, new Unit(220, UnitTypeEnum.Mm), new Unit(110, UnitTypeEnum.Mm), "DL Envelope Rotated"));
            // Stored wider than tall, 450 by 320 mm. A portrait request matches only through the
            // landscape swap.
            PaperSizes.Add(new Paper(C1PaperSize.ISOSRA3, new Unit(450, UnitTypeEnum.Mm), new Unit(320, UnitTypeEnum.Mm), "SRA3"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanQuadrupleHagakiPostcard, new Unit(148, UnitTypeEnum.Mm), new Unit(200, UnitTypeEnum.Mm), "Japan Quadruple Hagaki Postcard"));
            // JIS B sizes are larger than the ISO B sizes with the same number, for example 1030
            // by 1456 mm against 1000 by 1414 mm for B0, so both series remain distinct to
            // dimension searches.
            PaperSizes.Add(new Paper(C1PaperSize.JISB0, new Unit(1030, UnitTypeEnum.Mm), new Unit(1456, UnitTypeEnum.Mm), "Jis B0"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB1, new Unit(728, UnitTypeEnum.Mm), new Unit(1030, UnitTypeEnum.Mm), "Jis B1"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB2, new Unit(515, UnitTypeEnum.Mm), new Unit(728, UnitTypeEnum.Mm), "Jis B2"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB3, new Unit(364, UnitTypeEnum.Mm), new Unit(515, UnitTypeEnum.Mm), "Jis B3"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB4, new Unit(257, UnitTypeEnum.Mm), new Unit(364, UnitTypeEnum.Mm), "Jis B4"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB7, new Unit(91, UnitTypeEnum.Mm), new Unit(128, UnitTypeEnum.Mm), "Jis B7"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB8, new Unit(64, UnitTypeEnum.Mm), new Unit(91, UnitTypeEnum.Mm), "Jis B8"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB9, new Unit(45, UnitTypeEnum.Mm), new Unit(64, UnitTypeEnum.Mm), "Jis B9"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB10, new Unit(32, UnitTypeEnum.Mm), new Unit(45, UnitTypeEnum.Mm), "Jis B10"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaArchitectureASheet, new Unit(9, UnitTypeEnum.Inch), new Unit(12, UnitTypeEnum.Inch), "Arch A"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaArchitectureBSheet, new Unit(12, UnitTypeEnum.Inch), new Unit(18, UnitTypeEnum.Inch), "Arch B"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaArchitectureCSheet, new Unit(18, UnitTypeEnum.Inch), new Unit(24, UnitTypeEnum.Inch), "Arch C"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaArchitectureDSheet, new Unit(24, UnitTypeEnum.Inch), new Unit(36, UnitTypeEnum.Inch), "Arch D"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaArchitectureESheet, new Unit(36, UnitTypeEnum.Inch), new Unit(48, UnitTypeEnum.Inch), "Arch E"));
            // The description repeats the enum name rather than a short label. It is display text
            // only.
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaNumber10EnvelopeRotated, new Unit(9.5, UnitTypeEnum.Inch), new Unit(4.125, UnitTypeEnum.Inch), "NorthAmericaNumber10EnvelopeRotated"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaSuperA, new Unit(227, UnitTypeEnum.Mm), new Unit(356, UnitTypeEnum.Mm), "Super A"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaSuperB, new Unit(305, UnitTypeEnum.Mm), new Unit(487, UnitTypeEnum.Mm), "Super B"));
            PaperSizes.Add(new Paper(C1PaperSize.A3Plus, new Unit(329, UnitTypeEnum.Mm), new Unit(483, UnitTypeEnum.Mm), "A3 Plus"));
            // The roll entries share one height and differ only in width, so a dimension search
            // separates them by the width alone.
            PaperSizes.Add(new Paper(C1PaperSize.Roll04Inch, new Unit(4, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 4 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll06Inch, new Unit(6, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 6 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll08Inch, new Unit(8, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 8 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll12Inch, new Unit(12, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 12 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll15Inch, new Unit(15, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 15 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll18Inch, new Unit(18, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 18 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll22Inch, new Unit(22, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 22 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll24Inch, new Unit(24, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 24 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll30Inch, new Unit(30, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 30 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll36Inch, new Unit(36, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 36 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll54Inch, new Unit(54, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 54 inch"));
            // 148 by 200 mm was already added twice above, so this entry is never the first match
            // of a dimension search. It is found by key or through its media name.
            PaperSizes.Add(new Paper(C1PaperSize.JapanDoubleHagakiPostcardRotated, new Unit(148, UnitTypeEnum.Mm), new Unit(200, UnitTypeEnum.Mm), "Japan Double Hagaki Postcard Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanLPhoto, new Unit(89, UnitTypeEnum.Mm), new Unit(130, UnitTypeEnum.Mm), "Japan L Photo"));
            PaperSizes.Add(new Paper(C1PaperSize.Japan2LPhoto, new Unit(127, UnitTypeEnum.Mm), new Unit(178, UnitTypeEnum.Mm), "Japan 2L Photo"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanYou1Envelope, new Unit(118, UnitTypeEnum.Mm), new Unit(173, UnitTypeEnum.Mm), "You 1"));
            // Same 114 by 162 mm as C6Envelope and IsoC6, so a dimension search returns
            // C6Envelope.
            PaperSizes.Add(new Paper(C1PaperSize.JapanYou2Envelope, new Unit(114, UnitTypeEnum.Mm), new Unit(162, UnitTypeEnum.Mm), "You 2"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanYou3Envelope, new Unit(98, UnitTypeEnum.Mm), new Unit(148, UnitTypeEnum.Mm), "You 3"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanYou6Envelope, new Unit(98, UnitTypeEnum.Mm), new Unit(190, UnitTypeEnum.Mm), "You 6"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanYou6EnvelopeRotated, new Unit(190, UnitTypeEnum.Mm), new Unit(98, UnitTypeEnum.Mm), "You 6 Rotated"));
            // North America photo and print sizes in whole inches. None of them repeats an earlier
            // entry's size.
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica4x6, new Unit(4, UnitTypeEnum.Inch), new Unit(6, UnitTypeEnum.Inch), "North America 4x6"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica4x8, new Unit(4, UnitTypeEnum.Inch), new Unit(8, UnitTypeEnum.Inch), "North America 4x8"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica5x7, new Unit(5, UnitTypeEnum.Inch), new Unit(7, UnitTypeEnum.Inch), "North America 5x7"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica8x10, new Unit(8, UnitTypeEnum.Inch), new Unit(10, UnitTypeEnum.Inch), "North America 8x10"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica10x12, new Unit(10, UnitTypeEnum.Inch), new Unit(12, UnitTypeEnum.Inch), "North America 10x12"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica14x17, new Unit(14, UnitTypeEnum.Inch), new Unit(17, UnitTypeEnum.Inch), "North America 14x17"));
            PaperSizes.Add(new Paper(C1PaperSize.BusinessCard, new Unit(55, UnitTypeEnum.Mm), new Unit(88, UnitTypeEnum.Mm), "Business Card"));
            // Last catalog entry. Fractional millimetre values are kept as written, and everything
            // after this line builds the map.
            PaperSizes.Add(new Paper(C1PaperSize.CreditCard, new Unit(53.98, UnitTypeEnum.Mm), new Unit(85.6, UnitTypeEnum.Mm), "Credit Card"));

            // Each line links one C1PaperSize to one PageMediaSizeName. Register throws if either
            // side was already used, so neither enum value may appear twice in this block. Catalog
            // entries such as A4Small, Ledger, APlus and Custom are left out, so
            // TryFromC1PaperSize returns false for them.
            Register(C1PaperSize.Letter, PageMediaSizeName.NorthAmericaLetter);
            Register(C1PaperSize.Tabloid, PageMediaSizeName.NorthAmericaTabloid);
            Register(C1PaperSize.Legal, PageMediaSizeName.NorthAmericaLegal);
            Register(C1PaperSize.Statement, PageMediaSizeName.NorthAmericaStatement);
            Register(C1PaperSize.Executive, PageMediaSizeName.NorthAmericaExecutive);
            Register(C1PaperSize.A2, PageMediaSizeName.ISOA2);
            Register(C1PaperSize.A3, PageMediaSizeName.ISOA3);
            Register(C1PaperSize.A4, PageMediaSizeName.ISOA4);
            Register(C1PaperSize.A5, PageMediaSizeName.ISOA5);
            Register(C1PaperSize.A6, PageMediaSizeName.ISOA6);
            Register(C1PaperSize.IsoB4, PageMediaSizeName.ISOB4);
            Register(C1PaperSize.A3Extra, PageMediaSizeName.ISOA3Extra);
            Register(C1PaperSize.A5Extra, PageMediaSizeName.ISOA5Extra);
            Register(C1PaperSize.B5Extra, PageMediaSizeName.ISOB5Extra);
            // Paired names need not match: Folio goes to OtherMetricFolio, and on the next line
            // Quarto goes to NorthAmericaQuarto.
            Register(C1PaperSize.Folio, PageMediaSizeName.OtherMetricFolio);
            Register(C1PaperSize.Quarto, PageMediaSizeName.NorthAmericaQuarto);
            Register(C1PaperSize.Standard10x14, PageMediaSizeName.NorthAmerica10x14);
            Register(C1PaperSize.Note, PageMediaSizeName.NorthAmericaNote);
            Register(C1PaperSize.Number9Envelope, PageMediaSizeName.NorthAmericaNumber9Envelope);
            Register(C1PaperSize.Number10Envelope, PageMediaSizeName.NorthAmericaNumber10Envelope);
            Register(C1PaperSize.Number11Envelope, PageMediaSizeName.NorthAmericaNumber11Envelope);
            Register(C1PaperSize.Number12Envelope, PageMediaSizeName.NorthAmericaNumber12Envelope);
            Register(C1PaperSize.Number14Envelope, PageMediaSizeName.NorthAmericaNumber14Envelope);
            Register(C1PaperSize.CSheet, PageMediaSizeName.NorthAmericaCSheet);
            Register(C1PaperSize.DSheet, PageMediaSizeName.NorthAmericaDSheet);
            Register(C1PaperSize.ESheet, PageMediaSizeName.NorthAmericaESheet);
            Register(C1PaperSize.DLEnvelope, PageMediaSizeName.ISODLEnvelope);
            Register(C1PaperSize.C5Envelope, PageMediaSizeName.ISOC5Envelope);
            Register(C1PaperSize.C3Envelope, PageMediaSizeName.ISOC3Envelope);
            Register(C1PaperSize.C4Envelope, PageMediaSizeName.ISOC4Envelope);
            Register(C1PaperSize.C6Envelope, PageMediaSizeName.ISOC6Envelope);
            // C65Envelope is paired with ISOC6C5Envelope, the only name for that envelope in this
            // block.
            Register(C1PaperSize.C65Envelope, PageMediaSizeName.ISOC6C5Envelope);
            Register(C1PaperSize.B4Envelope, PageMediaSizeName.ISOB4Envelope);
            Register(C1PaperSize.B5Envelope, PageMediaSizeName.ISOB5Envelope);
            Register(C1PaperSize.ItalyEnvelope, PageMediaSizeName.OtherMetricItalianEnvelope);
            Register(C1PaperSize.MonarchEnvelope, PageMediaSizeName.NorthAmericaMonarchEnvelope);
            Register(C1PaperSize.PersonalEnvelope, PageMediaSizeName.NorthAmericaPersonalEnvelope);
            Register(C1PaperSize.GermanStandardFanfold, PageMediaSizeName.NorthAmericaGermanStandardFanfold);
            Register(C1PaperSize.GermanLegalFanfold, PageMediaSizeName.NorthAmericaGermanLegalFanfold);
            Register(C1PaperSize.JapanesePostcard, PageMediaSizeName.JapanHagakiPostcard);
            Register(C1PaperSize.Standard9x11, PageMediaSizeName.NorthAmerica9x11);
            Register(C1PaperSize.Standard10x11, PageMediaSizeName.NorthAmerica10x11);
            Register(C1PaperSize.InviteEnvelope, PageMediaSizeName.OtherMetricInviteEnvelope);
            Register(C1PaperSize.LetterExtra, PageMediaSizeName.NorthAmericaLetterExtra);
            Register(C1PaperSize.LegalExtra, PageMediaSizeName.NorthAmericaLegalExtra);
            Register(C1PaperSize.TabloidExtra, PageMediaSizeName.NorthAmericaTabloidExtra);
            Register(C1PaperSize.A4Extra, PageMediaSizeName.ISOA4Extra);
            Register(C1PaperSize.LetterPlus, PageMediaSizeName.NorthAmericaLetterPlus);
            Register(C1PaperSize.A4Plus, PageMediaSizeName.OtherMetricA4Plus);
            // B5 itself is not registered. TryToC1PaperSize(JISB5) yields B5Transverse, and
            // PaperByPaperSize(JISB5) returns its 182 by 257 mm entry.
            Register(C1PaperSize.B5Transverse, PageMediaSizeName.JISB5);
            Register(C1PaperSize.JapaneseDoublePostcard, PageMediaSizeName.JapanDoubleHagakiPostcard);
            Register(C1PaperSize.JapaneseEnvelopeKakuNumber2, PageMediaSizeName.JapanKaku2Envelope);
            Register(C1PaperSize.JapaneseEnvelopeKakuNumber3, PageMediaSizeName.JapanKaku3Envelope);
            Register(C1PaperSize.JapaneseEnvelopeChouNumber3, PageMediaSizeName.JapanChou3Envelope);
            Register(C1PaperSize.JapaneseEnvelopeChouNumber4, PageMediaSizeName.JapanChou4Envelope);
            Register(C1PaperSize.LetterRotated, PageMediaSizeName.NorthAmericaLetterRotated);
            Register(C1PaperSize.A3Rotated, PageMediaSizeName.ISOA3Rotated);
            Register(C1PaperSize.A4Rotated, PageMediaSizeName.ISOA4Rotated);
            Register(C1PaperSize.A5Rotated, PageMediaSizeName.ISOA5Rotated);
            // Rotated JIS B4 is mapped, while the unrotated JISB4 pair appears further down.
            // C1PaperSize.B4, which a dimension search for 257 by 364 mm returns, is not mapped at
            // all.
            Register(C1PaperSize.B4JisRotated, PageMediaSizeName.JISB4Rotated);
            Register(C1PaperSize.B5JisRotated, PageMediaSizeName.JISB5Rotated);
            Register(C1PaperSize.JapanesePostcardRotated, PageMediaSizeName.JapanHagakiPostcardRotated);
            Register(C1PaperSize.A6Rotated, PageMediaSizeName.ISOA6Rotated);
            Register(C1PaperSize.JapaneseEnvelopeKakuNumber2Rotated, PageMediaSizeName.JapanKaku2EnvelopeRotated);
            Register(C1PaperSize.JapaneseEnvelopeKakuNumber3Rotated, PageMediaSizeName.JapanKaku3EnvelopeRotated);
            Register(C1PaperSize.JapaneseEnvelopeChouNumber3Rotated, PageMediaSizeName.JapanChou3EnvelopeRotated);
            Register(C1PaperSize.JapaneseEnvelopeChouNumber4Rotated, PageMediaSizeName.JapanChou4EnvelopeRotated);
            Register(C1PaperSize.B6Jis, PageMediaSizeName.JISB6);
            Register(C1PaperSize.B6JisRotated, PageMediaSizeName.JISB6Rotated);
            Register(C1PaperSize.JapaneseEnvelopeYouNumber4, PageMediaSizeName.JapanYou4Envelope);
            Register(C1PaperSize.JapaneseEnvelopeYouNumber4Rotated, PageMediaSizeName.JapanYou4EnvelopeRotated);
            Register(C1PaperSize.Prc16K, PageMediaSizeName.PRC16K);
            Register(C1PaperSize.Prc32K, PageMediaSizeName.PRC32K);
            // Prc32KBig is mapped, but Prc32KBigRotated is not; the rotated PRC 32K name below
            // goes to Prc32KRotated.
            Register(C1PaperSize.Prc32KBig, PageMediaSizeName.PRC32KBig);
            Register(C1PaperSize.PrcEnvelopeNumber1, PageMediaSizeName.PRC1Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber2, PageMediaSizeName.PRC2Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber3, PageMediaSizeName.PRC3Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber4, PageMediaSizeName.PRC4Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber5, PageMediaSizeName.PRC5Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber6, PageMediaSizeName.PRC6Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber7, PageMediaSizeName.PRC7Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber8, PageMediaSizeName.PRC8Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber9, PageMediaSizeName.PRC9Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber10, PageMediaSizeName.PRC10Envelope);
            // Rotated PRC sizes. Each pairs with its own rotated media name, separate from the
            // unrotated pairs above.
            Register(C1PaperSize.Prc16KRotated, PageMediaSizeName.PRC16KRotated);
            Register(C1PaperSize.Prc32KRotated, PageMediaSizeName.PRC32KRotated);
            Register(C1PaperSize.PrcEnvelopeNumber1Rotated, PageMediaSizeName.PRC1EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber2Rotated, PageMediaSizeName.PRC2EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber3Rotated, PageMediaSizeName.PRC3EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber4Rotated, PageMediaSizeName.PRC4EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber5Rotated, PageMediaSizeName.PRC5EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber6Rotated, PageMediaSizeName.PRC6EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber7Rotated, PageMediaSizeName.PRC7EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber8Rotated, PageMediaSizeName.PRC8EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber9Rotated, PageMediaSizeName.PRC9EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber10Rotated, PageMediaSizeName.PRC10EnvelopeRotated);
            Register(C1PaperSize.A0, PageMediaSizeName.ISOA0);
            Register(C1PaperSize.A1, PageMediaSizeName.ISOA1);
            Register(C1PaperSize.A7, PageMediaSizeName.ISOA7);
            Register(C1PaperSize.A8, PageMediaSizeName.ISOA8);
            Register(C1PaperSize.A9, PageMediaSizeName.ISOA9);
            Register(C1PaperSize.A10, PageMediaSizeName.ISOA10);
            Register(C1PaperSize.B0, PageMediaSizeName.ISOB0);
            Register(C1PaperSize.B1, PageMediaSizeName.ISOB1);
            Register(C1PaperSize.B2, PageMediaSizeName.ISOB2);
            Register(C1PaperSize.B3, PageMediaSizeName.ISOB3);
            Register(C1PaperSize.B7, PageMediaSizeName.ISOB7);
            Register(C1PaperSize.B8, PageMediaSizeName.ISOB8);
            Register(C1PaperSize.B9, PageMediaSizeName.ISOB9);
            Register(C1PaperSize.B10, PageMediaSizeName.ISOB10);
            // ISOC0 to ISOC10 are paired with the IsoC entries, while the ISOC3 to ISOC6 envelope
            // names above are paired with the envelope entries of the same size.
            Register(C1PaperSize.IsoC0, PageMediaSizeName.ISOC0);
            Register(C1PaperSize.IsoC1, PageMediaSizeName.ISOC1);
            Register(C1PaperSize.IsoC2, PageMediaSizeName.ISOC2);
            Register(C1PaperSize.IsoC3, PageMediaSizeName.ISOC3);
            Register(C1PaperSize.IsoC4, PageMediaSizeName.ISOC4);
            Register(C1PaperSize.IsoC5, PageMediaSizeName.ISOC5);
            Register(C1PaperSize.IsoC6, PageMediaSizeName.ISOC6);
            Register(C1PaperSize.IsoC7, PageMediaSizeName.ISOC7);
            Register(C1PaperSize.IsoC8, PageMediaSizeName.ISOC8);
            Register(C1PaperSize.IsoC9, PageMediaSizeName.ISOC9);
            Register(C1PaperSize.IsoC10, PageMediaSizeName.ISOC10);
            Register(C1PaperSize.ISODLEnvelopeRotated, PageMediaSizeName.ISODLEnvelopeRotated);
            Register(C1PaperSize.ISOSRA3, PageMediaSizeName.ISOSRA3);
            Register(C1PaperSize.JapanQuadrupleHagakiPostcard, PageMediaSizeName.JapanQuadrupleHagakiPostcard);
            Register(C1PaperSize.JISB0, PageMediaSizeName.JISB0);
            Register(C1PaperSize.JISB1, PageMediaSizeName.JISB1);
            Register(C1PaperSize.JISB2, PageMediaSizeName.JISB2);
            Register(C1PaperSize.JISB3, PageMediaSizeName.JISB3);
            Register(C1PaperSize.JISB4, PageMediaSizeName.JISB4);
            Register(C1PaperSize.JISB7, PageMediaSizeName.JISB7);
            Register(C1PaperSize.JISB8, PageMediaSizeName.JISB8);
            Register(C1PaperSize.JISB9, PageMediaSizeName.JISB9);
            Register(C1PaperSize.JISB10, PageMediaSizeName.JISB10);
            // Tabloid and Standard11x17 have the same size but are paired with different media
            // names, NorthAmericaTabloid and NorthAmerica11x17.
            Register(C1PaperSize.Standard11x17, PageMediaSizeName.NorthAmerica11x17);
            Register(C1PaperSize.NorthAmericaArchitectureASheet, PageMediaSizeName.NorthAmericaArchitectureASheet);
            Register(C1PaperSize.NorthAmericaArchitectureBSheet, PageMediaSizeName.NorthAmericaArchitectureBSheet);
            Register(C1PaperSize.NorthAmericaArchitectureCSheet, PageMediaSizeName.NorthAmericaArchitectureCSheet);
            Register(C1PaperSize.NorthAmericaArchitectureDSheet, PageMediaSizeName.NorthAmericaArchitectureDSheet);
            Register(C1PaperSize.NorthAmericaArchitectureESheet, PageMediaSizeName.NorthAmericaArchitectureESheet);
            Register(C1PaperSize.NorthAmericaNumber10EnvelopeRotated, PageMediaSizeName.NorthAmericaNumber10EnvelopeRotated);
            Register(C1PaperSize.NorthAmericaSuperA, PageMediaSizeName.NorthAmericaSuperA);
            Register(C1PaperSize.NorthAmericaSuperB, PageMediaSizeName.NorthAmericaSuperB);
            Register(C1PaperSize.A3Plus, PageMediaSizeName.OtherMetricA3Plus);
            // Each roll entry pairs with the roll media name of the same width.
            Register(C1PaperSize.Roll04Inch, PageMediaSizeName.Roll04Inch);
            Register(C1PaperSize.Roll06Inch, PageMediaSizeName.Roll06Inch);
            Register(C1PaperSize.Roll08Inch, PageMediaSizeName.Roll08Inch);
            Register(C1PaperSize.Roll12Inch, PageMediaSizeName.Roll12Inch);
            Register(C1PaperSize.Roll15Inch, PageMediaSizeName.Roll15Inch);
            Register(C1PaperSize.Roll18Inch, PageMediaSizeName.Roll18Inch);
            Register(C1PaperSize.Roll22Inch, PageMediaSizeName.Roll22Inch);
            Register(C1PaperSize.Roll24Inch, PageMediaSizeName.Roll24Inch);
            Register(C1PaperSize.Roll30Inch, PageMediaSizeName.Roll30Inch);
            Register(C1PaperSize.Roll36Inch, PageMediaSizeName.Roll36Inch);
            Register(C1PaperSize.Roll54Inch, PageMediaSizeName.Roll54Inch);
            Register(C1PaperSize.JapanDoubleHagakiPostcardRotated, PageMediaSizeName.JapanDoubleHagakiPostcardRotated);
            Register(C1PaperSize.JapanLPhoto, PageMediaSizeName.JapanLPhoto);
            Register(C1PaperSize.Japan2LPhoto, PageMediaSizeName.Japan2LPhoto);
            Register(C1PaperSize.JapanYou1Envelope, PageMediaSizeName.JapanYou1Envelope);
            Register(C1PaperSize.JapanYou2Envelope, PageMediaSizeName.JapanYou2Envelope);
            Register(C1PaperSize.JapanYou3Envelope, PageMediaSizeName.JapanYou3Envelope);
            Register(C1PaperSize.JapanYou6Envelope, PageMediaSizeName.JapanYou6Envelope);
            Register(C1PaperSize.JapanYou6EnvelopeRotated, PageMediaSizeName.JapanYou6EnvelopeRotated);
            Register(C1PaperSize.NorthAmerica4x6, PageMediaSizeName.NorthAmerica4x6);
            Register(C1PaperSize.NorthAmerica4x8, PageMediaSizeName.NorthAmerica4x8);
            Register(C1PaperSize.NorthAmerica5x7, PageMediaSizeName.NorthAmerica5x7);
            Register(C1PaperSize.NorthAmerica8x10, PageMediaSizeName.NorthAmerica8x10);
            Register(C1PaperSize.NorthAmerica10x12, PageMediaSizeName.NorthAmerica10x12);
            Register(C1PaperSize.NorthAmerica14x17, PageMediaSizeName.NorthAmerica14x17);
            Register(C1PaperSize.BusinessCard, PageMediaSizeName.BusinessCard);
            // Last pair. Once it is added, both maps are complete and stay unchanged for the life
            // of the process.
            Register(C1PaperSize.CreditCard, PageMediaSizeName.CreditCard);
        }


        /// <summary>
        /// Adds one pair to both maps. Both keys are checked before either Add, so a clash throws
        /// ArgumentException with neither map changed. For example, a second
        /// Register(C1PaperSize.Letter, ...) with any media name throws at the check.
        /// </summary>
        static private void Register(C1PaperSize cps, PageMediaSizeName ps)
        {
            // Both sides are checked because s_ToKnown.Add would otherwise throw after s_FromKnown
            // had already taken the pair, leaving the maps unequal when two C1PaperSize values
            // share one media name.
            if (s_FromKnown.ContainsKey(cps) || s_ToKnown.ContainsKey(ps))
                throw new ArgumentException();

            // Adding to both dictionaries together keeps them exact inverses, which both Try
            // methods rely on.
            s_FromKnown.Add(cps, ps);
            s_ToKnown.Add(ps, cps);
        }

        /// <summary>
        /// Reverse lookup. It returns false for any name that was not registered, including
        /// CustomPaperSize, and then leaves cps at the default C1PaperSize value.
        /// </summary>
        static public bool TryToC1PaperSize(PageMediaSizeName ps, out C1PaperSize cps)
        {
            return s_ToKnown.TryGetValue(ps, out cps);
        }

        /// <summary>
        /// Forward lookup. It returns false for catalog entries left out of the map, such as
        /// Custom, A4Small or Ledger, and then leaves ps at the default PageMediaSizeName value.
        /// </summary>
        static public bool TryFromC1PaperSize(C1PaperSize cps, out PageMediaSizeName ps)
        {
            return s_FromKnown.TryGetValue(cps, out ps);
        }

        /// <summary>
        /// Finds the catalog entry whose dimensions match the given width and height, or null. With
        /// landscape true the two are swapped first, so a landscape request is compared as its
        /// portrait equivalent. The result is the earliest-added of the matching entries, as traced
        /// on the A4 and Ledger entries.
        /// </summary>
        static public Paper FindPaper(bool landscape, Unit width, Unit height)
        {
            // Swap changes only these parameter copies; the caller's variables, passed by value,
            // are untouched.
            if (landscape)
                Utils.Swap(ref width, ref height);
            // Both sides go through the same Convert to UnitTypeEnum.InHs, which puts millimetre
            // and inch entries on one scale. System.Windows.Size throws ArgumentException for a
            // negative value, so a negative converted width or height throws here.
            var size = new Size(width.Convert(UnitTypeEnum.InHs), height.Convert(UnitTypeEnum.InHs));
            // Linear scan over the whole catalog in insertion order on each call. Each entry's
            // converted size is computed again every time.
            foreach (Paper ps in PaperSizes)
            {
                var psSize = new Size(ps.Width.Convert(UnitTypeEnum.InHs), ps.Height.Convert(UnitTypeEnum.InHs));
                // The decision of whether two sizes match is left to Utils.SamePaperSizes. The
                // first entry it accepts ends the loop.
                if (Utils.SamePaperSizes(size, psSize))
                    return ps;
            }
            // Null means no catalog entry matched the given dimensions, so callers must handle it.
            return null;
        }

        /// <summary>
        /// Maps a print media name to its catalog entry in two steps: through s_ToKnown, then
        /// through the PaperSizes indexer. An unmapped name gives null.
        /// </summary>
        static public Paper PaperByPaperSize(PageMediaSizeName ps)
        {
            C1PaperSize cps;
            // Custom is refused here too, so this overload never returns the zero-sized Custom
            // entry, even if a pair to Custom were added to the map.
            if (!TryToC1PaperSize(ps, out cps) || cps == C1PaperSize.Custom)
                return null;
            // The indexer throws KeyNotFoundException for a key that was never added. The static
            // constructor adds each key it registers, so this can only happen after a Register
            // call without a matching Add.
            return PaperSizes[cps];
        }

        /// <summary>
        /// Direct key lookup. Unlike the other overload, it returns the Custom entry for
        /// C1PaperSize.Custom, and it returns null only for values absent from the catalog.
        /// </summary>
        static public Paper PaperByPaperSize(C1PaperSize ps)
        {
            return PaperSizes.FindPaper(ps);
        }
    }
}
