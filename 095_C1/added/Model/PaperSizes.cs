// The paper sizes of the page settings (C1PageSettings): the catalogue of named paper sizes with their
// dimensions, found by size, and their mapping to GDI+'s PaperKind. The WPF edition (075's
// C1PaperSize.ALL.cs) has the same catalogue mapped to WPF's PageMediaSizeName, which GDI+ printing
// can't use, so this edition's converter is written here with that catalogue; a paper size maps to the
// PaperKind of the same name, where GDI+ has one.
using System;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using C1.Win.Interop;

namespace C1.Win.Document
{
    /// <summary>Named paper sizes: GDI+'s PaperKind values under their PaperKind names, and further sizes after them.</summary>
    public enum C1PaperSize
    {
        A0 = 1000,
        A1 = 1001,
        A10 = 1002,
        A2 = 66,
        A3 = 8,
        A3Extra = 63,
        A3ExtraTransverse = 68,
        A3Plus = 1003,
        A3Rotated = 76,
        A3Transverse = 67,
        A4 = 9,
        A4Extra = 53,
        A4Plus = 60,
        A4Rotated = 77,
        A4Small = 10,
        A4Transverse = 55,
        A5 = 11,
        A5Extra = 64,
        A5Rotated = 78,
        A5Transverse = 61,
        A6 = 70,
        A6Rotated = 83,
        A7 = 1004,
        A8 = 1005,
        A9 = 1006,
        APlus = 57,
        B0 = 1007,
        B1 = 1008,
        B10 = 1009,
        B2 = 1010,
        B3 = 1011,
        B4 = 12,
        B4Envelope = 33,
        B4JisRotated = 79,
        B5 = 13,
        B5Envelope = 34,
        B5Extra = 65,
        B5JisRotated = 80,
        B5Transverse = 62,
        B6Envelope = 35,
        B6Jis = 88,
        B6JisRotated = 89,
        B7 = 1012,
        B8 = 1013,
        B9 = 1014,
        BPlus = 58,
        BusinessCard = 1015,
        C3Envelope = 29,
        C4Envelope = 30,
        C5Envelope = 28,
        C65Envelope = 32,
        C6Envelope = 31,
        CSheet = 24,
        CreditCard = 1016,
        Custom = 0,
        DLEnvelope = 27,
        DSheet = 25,
        ESheet = 26,
        Executive = 7,
        Folio = 14,
        GermanLegalFanfold = 41,
        GermanStandardFanfold = 40,
        ISODLEnvelopeRotated = 1017,
        ISOSRA3 = 1018,
        InviteEnvelope = 47,
        IsoB4 = 42,
        IsoC0 = 1019,
        IsoC1 = 1020,
        IsoC10 = 1021,
        IsoC2 = 1022,
        IsoC3 = 1023,
        IsoC4 = 1024,
        IsoC5 = 1025,
        IsoC6 = 1026,
        IsoC7 = 1027,
        IsoC8 = 1028,
        IsoC9 = 1029,
        ItalyEnvelope = 36,
        JISB0 = 1030,
        JISB1 = 1031,
        JISB10 = 1032,
        JISB2 = 1033,
        JISB3 = 1034,
        JISB4 = 1035,
        JISB7 = 1036,
        JISB8 = 1037,
        JISB9 = 1038,
        Japan2LPhoto = 1039,
        JapanDoubleHagakiPostcardRotated = 1040,
        JapanLPhoto = 1041,
        JapanQuadrupleHagakiPostcard = 1042,
        JapanYou1Envelope = 1043,
        JapanYou2Envelope = 1044,
        JapanYou3Envelope = 1045,
        JapanYou6Envelope = 1046,
        JapanYou6EnvelopeRotated = 1047,
        JapaneseDoublePostcard = 69,
        JapaneseDoublePostcardRotated = 82,
        JapaneseEnvelopeChouNumber3 = 73,
        JapaneseEnvelopeChouNumber3Rotated = 86,
        JapaneseEnvelopeChouNumber4 = 74,
        JapaneseEnvelopeChouNumber4Rotated = 87,
        JapaneseEnvelopeKakuNumber2 = 71,
        JapaneseEnvelopeKakuNumber2Rotated = 84,
        JapaneseEnvelopeKakuNumber3 = 72,
        JapaneseEnvelopeKakuNumber3Rotated = 85,
        JapaneseEnvelopeYouNumber4 = 91,
        JapaneseEnvelopeYouNumber4Rotated = 92,
        JapanesePostcard = 43,
        JapanesePostcardRotated = 81,
        Ledger = 4,
        Legal = 5,
        LegalExtra = 51,
        Letter = 1,
        LetterExtra = 50,
        LetterExtraTransverse = 56,
        LetterPlus = 59,
        LetterRotated = 75,
        LetterSmall = 2,
        LetterTransverse = 54,
        MonarchEnvelope = 37,
        NorthAmerica10x12 = 1048,
        NorthAmerica14x17 = 1049,
        NorthAmerica4x6 = 1050,
        NorthAmerica4x8 = 1051,
        NorthAmerica5x7 = 1052,
        NorthAmerica8x10 = 1053,
        NorthAmericaArchitectureASheet = 1054,
        NorthAmericaArchitectureBSheet = 1055,
        NorthAmericaArchitectureCSheet = 1056,
        NorthAmericaArchitectureDSheet = 1057,
        NorthAmericaArchitectureESheet = 1058,
        NorthAmericaNumber10EnvelopeRotated = 1059,
        NorthAmericaSuperA = 1060,
        NorthAmericaSuperB = 1061,
        Note = 18,
        Number10Envelope = 20,
        Number11Envelope = 21,
        Number12Envelope = 22,
        Number14Envelope = 23,
        Number9Envelope = 19,
        PersonalEnvelope = 38,
        Prc16K = 93,
        Prc16KRotated = 106,
        Prc32K = 94,
        Prc32KBig = 95,
        Prc32KBigRotated = 108,
        Prc32KRotated = 107,
        PrcEnvelopeNumber1 = 96,
        PrcEnvelopeNumber10 = 105,
        PrcEnvelopeNumber10Rotated = 118,
        PrcEnvelopeNumber1Rotated = 109,
        PrcEnvelopeNumber2 = 97,
        PrcEnvelopeNumber2Rotated = 110,
        PrcEnvelopeNumber3 = 98,
        PrcEnvelopeNumber3Rotated = 111,
        PrcEnvelopeNumber4 = 99,
        PrcEnvelopeNumber4Rotated = 112,
        PrcEnvelopeNumber5 = 100,
        PrcEnvelopeNumber5Rotated = 113,
        PrcEnvelopeNumber6 = 101,
        PrcEnvelopeNumber6Rotated = 114,
        PrcEnvelopeNumber7 = 102,
        PrcEnvelopeNumber7Rotated = 115,
        PrcEnvelopeNumber8 = 103,
        PrcEnvelopeNumber8Rotated = 116,
        PrcEnvelopeNumber9 = 104,
        PrcEnvelopeNumber9Rotated = 117,
        Quarto = 15,
        Roll04Inch = 1062,
        Roll06Inch = 1063,
        Roll08Inch = 1064,
        Roll12Inch = 1065,
        Roll15Inch = 1066,
        Roll18Inch = 1067,
        Roll22Inch = 1068,
        Roll24Inch = 1069,
        Roll30Inch = 1070,
        Roll36Inch = 1071,
        Roll54Inch = 1072,
        Standard10x11 = 45,
        Standard10x14 = 16,
        Standard11x17 = 17,
        Standard12x11 = 90,
        Standard15x11 = 46,
        Standard9x11 = 44,
        Statement = 6,
        Tabloid = 3,
        TabloidExtra = 52,
        USStandardFanfold = 39,
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal static class C1PaperSizeConverter
    {
        public static readonly PaperSizeCollection PaperSizes = new PaperSizeCollection();

        public class Paper
        {
            public C1PaperSize Size;
            public Unit Width;
            public Unit Height;
            public string Description;

            public Paper(C1PaperSize size, Unit width, Unit height, string description)
            {
                Size = size;
                Width = width;
                Height = height;
                Description = description;
            }
        }

        public class PaperSizeCollection : KeyedCollection<C1PaperSize, Paper>
        {
            protected override C1PaperSize GetKeyForItem(Paper item)
            {
                return item.Size;
            }

            public Paper FindPaper(C1PaperSize ps)
            {
                // The lookup dictionary exists only once items are added.
                if (this.Dictionary == null)
                    return null;
                Paper p;
                if (!this.Dictionary.TryGetValue(ps, out p))
                    return null;
                return p;
            }
        }

        static C1PaperSizeConverter()
        {
            // The first entry of a size wins in FindPaper (A4 before A4Small and A4Transverse).
            PaperSizes.Add(new Paper(C1PaperSize.A2, new Unit(420, UnitTypeEnum.Mm), new Unit(594, UnitTypeEnum.Mm), "A2"));
            PaperSizes.Add(new Paper(C1PaperSize.A3, new Unit(297, UnitTypeEnum.Mm), new Unit(420, UnitTypeEnum.Mm), "A3"));
            PaperSizes.Add(new Paper(C1PaperSize.A3Extra, new Unit(322, UnitTypeEnum.Mm), new Unit(445, UnitTypeEnum.Mm), "A3 Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.A3ExtraTransverse, new Unit(322, UnitTypeEnum.Mm), new Unit(445, UnitTypeEnum.Mm), "A3 Extra Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.A3Rotated, new Unit(420, UnitTypeEnum.Mm), new Unit(297, UnitTypeEnum.Mm), "A3 Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.A3Transverse, new Unit(297, UnitTypeEnum.Mm), new Unit(420, UnitTypeEnum.Mm), "A3 Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.A4, new Unit(210, UnitTypeEnum.Mm), new Unit(297, UnitTypeEnum.Mm), "A4"));
            PaperSizes.Add(new Paper(C1PaperSize.A4Extra, new Unit(236, UnitTypeEnum.Mm), new Unit(322, UnitTypeEnum.Mm), "A4 Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.A4Plus, new Unit(210, UnitTypeEnum.Mm), new Unit(330, UnitTypeEnum.Mm), "A4 Plus"));
            PaperSizes.Add(new Paper(C1PaperSize.A4Rotated, new Unit(297, UnitTypeEnum.Mm), new Unit(210, UnitTypeEnum.Mm), "A4 Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.A4Small, new Unit(210, UnitTypeEnum.Mm), new Unit(297, UnitTypeEnum.Mm), "A4 Small"));
            PaperSizes.Add(new Paper(C1PaperSize.A4Transverse, new Unit(210, UnitTypeEnum.Mm), new Unit(297, UnitTypeEnum.Mm), "A4 Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.A5, new Unit(148, UnitTypeEnum.Mm), new Unit(210, UnitTypeEnum.Mm), "A5"));
            PaperSizes.Add(new Paper(C1PaperSize.A5Extra, new Unit(174, UnitTypeEnum.Mm), new Unit(235, UnitTypeEnum.Mm), "A5 Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.A5Rotated, new Unit(210, UnitTypeEnum.Mm), new Unit(148, UnitTypeEnum.Mm), "A5 Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.A5Transverse, new Unit(148, UnitTypeEnum.Mm), new Unit(210, UnitTypeEnum.Mm), "A5 Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.A6, new Unit(105, UnitTypeEnum.Mm), new Unit(148, UnitTypeEnum.Mm), "A6"));
            PaperSizes.Add(new Paper(C1PaperSize.A6Rotated, new Unit(148, UnitTypeEnum.Mm), new Unit(105, UnitTypeEnum.Mm), "A6 Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.APlus, new Unit(227, UnitTypeEnum.Mm), new Unit(356, UnitTypeEnum.Mm), "A Plus"));
            PaperSizes.Add(new Paper(C1PaperSize.B4, new Unit(257, UnitTypeEnum.Mm), new Unit(364, UnitTypeEnum.Mm), "B4"));
            PaperSizes.Add(new Paper(C1PaperSize.B4Envelope, new Unit(250, UnitTypeEnum.Mm), new Unit(353, UnitTypeEnum.Mm), "B4 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.B4JisRotated, new Unit(364, UnitTypeEnum.Mm), new Unit(257, UnitTypeEnum.Mm), "JIS B4 Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.B5, new Unit(182, UnitTypeEnum.Mm), new Unit(257, UnitTypeEnum.Mm), "B5"));
            PaperSizes.Add(new Paper(C1PaperSize.B5Envelope, new Unit(176, UnitTypeEnum.Mm), new Unit(250, UnitTypeEnum.Mm), "B5 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.B5Extra, new Unit(201, UnitTypeEnum.Mm), new Unit(276, UnitTypeEnum.Mm), "ISO B5 Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.B5JisRotated, new Unit(257, UnitTypeEnum.Mm), new Unit(182, UnitTypeEnum.Mm), "JIS B5 Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.B5Transverse, new Unit(182, UnitTypeEnum.Mm), new Unit(257, UnitTypeEnum.Mm), "JIS B5 Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.B6Envelope, new Unit(176, UnitTypeEnum.Mm), new Unit(125, UnitTypeEnum.Mm), "B6 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.B6Jis, new Unit(128, UnitTypeEnum.Mm), new Unit(182, UnitTypeEnum.Mm), "JIS B6"));
            PaperSizes.Add(new Paper(C1PaperSize.B6JisRotated, new Unit(182, UnitTypeEnum.Mm), new Unit(128, UnitTypeEnum.Mm), "JIS B6 Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.BPlus, new Unit(305, UnitTypeEnum.Mm), new Unit(487, UnitTypeEnum.Mm), "B Plus"));
            PaperSizes.Add(new Paper(C1PaperSize.C3Envelope, new Unit(324, UnitTypeEnum.Mm), new Unit(458, UnitTypeEnum.Mm), "C3 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.C4Envelope, new Unit(229, UnitTypeEnum.Mm), new Unit(324, UnitTypeEnum.Mm), "C4 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.C5Envelope, new Unit(162, UnitTypeEnum.Mm), new Unit(229, UnitTypeEnum.Mm), "C5 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.C65Envelope, new Unit(114, UnitTypeEnum.Mm), new Unit(229, UnitTypeEnum.Mm), "C65 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.C6Envelope, new Unit(114, UnitTypeEnum.Mm), new Unit(162, UnitTypeEnum.Mm), "C6 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.CSheet, new Unit(17, UnitTypeEnum.Inch), new Unit(22, UnitTypeEnum.Inch), "C"));
            PaperSizes.Add(new Paper(C1PaperSize.Custom, Unit.Zero, Unit.Zero, "The paper size is defined by the user."));
            PaperSizes.Add(new Paper(C1PaperSize.DLEnvelope, new Unit(110, UnitTypeEnum.Mm), new Unit(220, UnitTypeEnum.Mm), "DL Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.DSheet, new Unit(22, UnitTypeEnum.Inch), new Unit(34, UnitTypeEnum.Inch), "D Sheet"));
            PaperSizes.Add(new Paper(C1PaperSize.ESheet, new Unit(34, UnitTypeEnum.Inch), new Unit(44, UnitTypeEnum.Inch), "E Sheet"));
            PaperSizes.Add(new Paper(C1PaperSize.Executive, new Unit(7.25, UnitTypeEnum.Inch), new Unit(10.5, UnitTypeEnum.Inch), "Executive"));
            PaperSizes.Add(new Paper(C1PaperSize.Folio, new Unit(8.5, UnitTypeEnum.Inch), new Unit(13, UnitTypeEnum.Inch), "Folio"));
            PaperSizes.Add(new Paper(C1PaperSize.GermanLegalFanfold, new Unit(8.5, UnitTypeEnum.Inch), new Unit(13, UnitTypeEnum.Inch), "German Legal Fanfold"));
            PaperSizes.Add(new Paper(C1PaperSize.GermanStandardFanfold, new Unit(8.5, UnitTypeEnum.Inch), new Unit(12, UnitTypeEnum.Inch), "German Standard Fanfold"));
            PaperSizes.Add(new Paper(C1PaperSize.InviteEnvelope, new Unit(220, UnitTypeEnum.Mm), new Unit(220, UnitTypeEnum.Mm), "Invite Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoB4, new Unit(250, UnitTypeEnum.Mm), new Unit(353, UnitTypeEnum.Mm), "ISO B4"));
            PaperSizes.Add(new Paper(C1PaperSize.ItalyEnvelope, new Unit(110, UnitTypeEnum.Mm), new Unit(230, UnitTypeEnum.Mm), "Italy Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseDoublePostcard, new Unit(200, UnitTypeEnum.Mm), new Unit(148, UnitTypeEnum.Mm), "Japanese Double Postcard"));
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
            PaperSizes.Add(new Paper(C1PaperSize.Ledger, new Unit(17, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "Ledger"));
            PaperSizes.Add(new Paper(C1PaperSize.Legal, new Unit(8.5, UnitTypeEnum.Inch), new Unit(14, UnitTypeEnum.Inch), "Legal"));
            PaperSizes.Add(new Paper(C1PaperSize.LegalExtra, new Unit(9.275, UnitTypeEnum.Inch), new Unit(15, UnitTypeEnum.Inch), "Legal Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.Letter, new Unit(8.5, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "Letter"));
            PaperSizes.Add(new Paper(C1PaperSize.LetterExtra, new Unit(9.275, UnitTypeEnum.Inch), new Unit(12, UnitTypeEnum.Inch), "Letter Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.LetterExtraTransverse, new Unit(9.275, UnitTypeEnum.Inch), new Unit(12, UnitTypeEnum.Inch), "Letter Extra Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.LetterPlus, new Unit(8.5, UnitTypeEnum.Inch), new Unit(12.69, UnitTypeEnum.Inch), "Letter Plus"));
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
            PaperSizes.Add(new Paper(C1PaperSize.Prc16KRotated, new Unit(146, UnitTypeEnum.Mm), new Unit(215, UnitTypeEnum.Mm), "People's Republic of China 16K Eotated"));
            PaperSizes.Add(new Paper(C1PaperSize.Prc32K, new Unit(97, UnitTypeEnum.Mm), new Unit(151, UnitTypeEnum.Mm), "People's Republic of China 32K"));
            PaperSizes.Add(new Paper(C1PaperSize.Prc32KBig, new Unit(97, UnitTypeEnum.Mm), new Unit(151, UnitTypeEnum.Mm), "People's Republic of China 32K Big"));
            PaperSizes.Add(new Paper(C1PaperSize.Prc32KBigRotated, new Unit(97, UnitTypeEnum.Mm), new Unit(151, UnitTypeEnum.Mm), "People's Republic of China 32K Big"));
            PaperSizes.Add(new Paper(C1PaperSize.Prc32KRotated, new Unit(97, UnitTypeEnum.Mm), new Unit(151, UnitTypeEnum.Mm), "People's Republic of China 32K Rotated"));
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
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber5Rotated, new Unit(220, UnitTypeEnum.Mm), new Unit(110, UnitTypeEnum.Mm), "People's Republic of China #5 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber6, new Unit(120, UnitTypeEnum.Mm), new Unit(230, UnitTypeEnum.Mm), "People's Republic of China #6 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber6Rotated, new Unit(230, UnitTypeEnum.Mm), new Unit(120, UnitTypeEnum.Mm), "People's Republic of China #6 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber7, new Unit(160, UnitTypeEnum.Mm), new Unit(230, UnitTypeEnum.Mm), "People's Republic of China #7 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber7Rotated, new Unit(230, UnitTypeEnum.Mm), new Unit(160, UnitTypeEnum.Mm), "People's Republic of China #7 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber8, new Unit(120, UnitTypeEnum.Mm), new Unit(309, UnitTypeEnum.Mm), "People's Republic of China #8 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber8Rotated, new Unit(309, UnitTypeEnum.Mm), new Unit(120, UnitTypeEnum.Mm), "People's Republic of China #8 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber9, new Unit(229, UnitTypeEnum.Mm), new Unit(324, UnitTypeEnum.Mm), "People's Republic of China #9 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber9Rotated, new Unit(324, UnitTypeEnum.Mm), new Unit(229, UnitTypeEnum.Mm), "People's Republic of China #9 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.Quarto, new Unit(215, UnitTypeEnum.Mm), new Unit(275, UnitTypeEnum.Mm), "Quarto"));
            PaperSizes.Add(new Paper(C1PaperSize.Standard10x11, new Unit(10, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "10 x 11 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Standard10x14, new Unit(10, UnitTypeEnum.Inch), new Unit(14, UnitTypeEnum.Inch), "10 x 14 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Standard11x17, new Unit(11, UnitTypeEnum.Inch), new Unit(17, UnitTypeEnum.Inch), "11 x 17 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Standard12x11, new Unit(12, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "12 x 11 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Standard15x11, new Unit(15, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "15 x 11 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Standard9x11, new Unit(9, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "9 x 11 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Statement, new Unit(5.5, UnitTypeEnum.Inch), new Unit(8.5, UnitTypeEnum.Inch), "5.5 x 8.5 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Tabloid, new Unit(11, UnitTypeEnum.Inch), new Unit(17, UnitTypeEnum.Inch), "Tabloid"));
            PaperSizes.Add(new Paper(C1PaperSize.TabloidExtra, new Unit(11.69, UnitTypeEnum.Inch), new Unit(18, UnitTypeEnum.Inch), "Tabloid Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.USStandardFanfold, new Unit(14.875, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "US Standard Fanfold"));
            PaperSizes.Add(new Paper(C1PaperSize.A0, new Unit(841, UnitTypeEnum.Mm), new Unit(1189, UnitTypeEnum.Mm), "A0"));
            PaperSizes.Add(new Paper(C1PaperSize.A1, new Unit(594, UnitTypeEnum.Mm), new Unit(841, UnitTypeEnum.Mm), "A1"));
            PaperSizes.Add(new Paper(C1PaperSize.A7, new Unit(74, UnitTypeEnum.Mm), new Unit(105, UnitTypeEnum.Mm), "A7"));
            PaperSizes.Add(new Paper(C1PaperSize.A8, new Unit(52, UnitTypeEnum.Mm), new Unit(74, UnitTypeEnum.Mm), "A8"));
            PaperSizes.Add(new Paper(C1PaperSize.A9, new Unit(37, UnitTypeEnum.Mm), new Unit(52, UnitTypeEnum.Mm), "A9"));
            PaperSizes.Add(new Paper(C1PaperSize.A10, new Unit(26, UnitTypeEnum.Mm), new Unit(37, UnitTypeEnum.Mm), "A10"));
            PaperSizes.Add(new Paper(C1PaperSize.B0, new Unit(1000, UnitTypeEnum.Mm), new Unit(1414, UnitTypeEnum.Mm), "B0"));
            PaperSizes.Add(new Paper(C1PaperSize.B1, new Unit(707, UnitTypeEnum.Mm), new Unit(1000, UnitTypeEnum.Mm), "B1"));
            PaperSizes.Add(new Paper(C1PaperSize.B2, new Unit(500, UnitTypeEnum.Mm), new Unit(707, UnitTypeEnum.Mm), "B2"));
            PaperSizes.Add(new Paper(C1PaperSize.B3, new Unit(353, UnitTypeEnum.Mm), new Unit(500, UnitTypeEnum.Mm), "B3"));
            PaperSizes.Add(new Paper(C1PaperSize.B7, new Unit(88, UnitTypeEnum.Mm), new Unit(125, UnitTypeEnum.Mm), "B7"));
            PaperSizes.Add(new Paper(C1PaperSize.B8, new Unit(62, UnitTypeEnum.Mm), new Unit(88, UnitTypeEnum.Mm), "B8"));
            PaperSizes.Add(new Paper(C1PaperSize.B9, new Unit(44, UnitTypeEnum.Mm), new Unit(62, UnitTypeEnum.Mm), "B9"));
            PaperSizes.Add(new Paper(C1PaperSize.B10, new Unit(31, UnitTypeEnum.Mm), new Unit(44, UnitTypeEnum.Mm), "B10"));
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
            PaperSizes.Add(new Paper(C1PaperSize.ISODLEnvelopeRotated, new Unit(220, UnitTypeEnum.Mm), new Unit(110, UnitTypeEnum.Mm), "DL Envelope Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.ISOSRA3, new Unit(450, UnitTypeEnum.Mm), new Unit(320, UnitTypeEnum.Mm), "SRA3"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanQuadrupleHagakiPostcard, new Unit(148, UnitTypeEnum.Mm), new Unit(200, UnitTypeEnum.Mm), "Japan Quadruple Hagaki Postcard"));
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
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaNumber10EnvelopeRotated, new Unit(9.5, UnitTypeEnum.Inch), new Unit(4.125, UnitTypeEnum.Inch), "NorthAmericaNumber10EnvelopeRotated"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaSuperA, new Unit(227, UnitTypeEnum.Mm), new Unit(356, UnitTypeEnum.Mm), "Super A"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaSuperB, new Unit(305, UnitTypeEnum.Mm), new Unit(487, UnitTypeEnum.Mm), "Super B"));
            PaperSizes.Add(new Paper(C1PaperSize.A3Plus, new Unit(329, UnitTypeEnum.Mm), new Unit(483, UnitTypeEnum.Mm), "A3 Plus"));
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
            PaperSizes.Add(new Paper(C1PaperSize.JapanDoubleHagakiPostcardRotated, new Unit(100, UnitTypeEnum.Mm), new Unit(148, UnitTypeEnum.Mm), "Japan Double Hagaki Postcard Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanLPhoto, new Unit(89, UnitTypeEnum.Mm), new Unit(130, UnitTypeEnum.Mm), "Japan L Photo"));
            PaperSizes.Add(new Paper(C1PaperSize.Japan2LPhoto, new Unit(127, UnitTypeEnum.Mm), new Unit(130, UnitTypeEnum.Mm), "Japan L Photo"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanYou1Envelope, new Unit(118, UnitTypeEnum.Mm), new Unit(173, UnitTypeEnum.Mm), "You 1"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanYou2Envelope, new Unit(114, UnitTypeEnum.Mm), new Unit(162, UnitTypeEnum.Mm), "You 2"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanYou3Envelope, new Unit(98, UnitTypeEnum.Mm), new Unit(148, UnitTypeEnum.Mm), "You 3"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanYou6Envelope, new Unit(98, UnitTypeEnum.Mm), new Unit(190, UnitTypeEnum.Mm), "You 6"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanYou6EnvelopeRotated, new Unit(190, UnitTypeEnum.Mm), new Unit(98, UnitTypeEnum.Mm), "You 6 Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica4x6, new Unit(4, UnitTypeEnum.Inch), new Unit(6, UnitTypeEnum.Inch), "North America 4x6"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica4x8, new Unit(4, UnitTypeEnum.Inch), new Unit(8, UnitTypeEnum.Inch), "North America 4x8"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica5x7, new Unit(5, UnitTypeEnum.Inch), new Unit(7, UnitTypeEnum.Inch), "North America 5x7"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica8x10, new Unit(8, UnitTypeEnum.Inch), new Unit(10, UnitTypeEnum.Inch), "North America 8x10"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica10x12, new Unit(10, UnitTypeEnum.Inch), new Unit(12, UnitTypeEnum.Inch), "North America 10x12"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica14x17, new Unit(14, UnitTypeEnum.Inch), new Unit(17, UnitTypeEnum.Inch), "North America 14x17"));
            PaperSizes.Add(new Paper(C1PaperSize.BusinessCard, new Unit(55, UnitTypeEnum.Mm), new Unit(88, UnitTypeEnum.Mm), "Business Card"));
            PaperSizes.Add(new Paper(C1PaperSize.CreditCard, new Unit(53.98, UnitTypeEnum.Mm), new Unit(85.6, UnitTypeEnum.Mm), "Credit Card"));
        }

        /// <summary>The PaperKind of the same name as the paper size, if GDI+ has one.</summary>
        public static bool TryFromC1PaperSize(C1PaperSize cps, out PaperKind ps)
        {
            ps = PaperKind.Custom;
            if (cps == C1PaperSize.Custom)
                return false;
            return Enum.TryParse(cps.ToString(), false, out ps) && Enum.IsDefined(typeof(PaperKind), ps);
        }

        /// <summary>The paper size of the same name as the PaperKind, if there is one.</summary>
        public static bool TryToC1PaperSize(PaperKind ps, out C1PaperSize cps)
        {
            cps = C1PaperSize.Custom;
            if (ps == PaperKind.Custom)
                return false;
            return Enum.TryParse(ps.ToString(), false, out cps) && Enum.IsDefined(typeof(C1PaperSize), cps);
        }

        /// <summary>The first catalogue paper of the given size (width and height swapped for landscape), or null.</summary>
        public static Paper FindPaper(bool landscape, Unit width, Unit height)
        {
            if (landscape)
                Utils.Swap(ref width, ref height);
            var size = new Size(width.Convert(UnitTypeEnum.InHs), height.Convert(UnitTypeEnum.InHs));
            foreach (Paper ps in PaperSizes)
            {
                var psSize = new Size(ps.Width.Convert(UnitTypeEnum.InHs), ps.Height.Convert(UnitTypeEnum.InHs));
                if (Utils.SamePaperSizes(size, psSize))
                    return ps;
            }
            return null;
        }

        /// <summary>The catalogue paper of the PaperKind, or null for Custom and kinds without one.</summary>
        public static Paper PaperByPaperSize(PaperKind ps)
        {
            C1PaperSize cps;
            if (!TryToC1PaperSize(ps, out cps))
                return null;
            return PaperSizes.FindPaper(cps);
        }

        public static Paper PaperByPaperSize(C1PaperSize ps)
        {
            return PaperSizes.FindPaper(ps);
        }
    }
}
