// Replacement (not the maker's library) for the spreadsheet API's enumerations that the grids'
// Excel import/export call. Values follow the file format where it numbers them (paper sizes).
namespace GrapeCity.Documents.Excel
{
    /// <summary>File format a workbook is saved in.</summary>
    public enum SaveFileFormat
    {
        Xlsx,
        // Named by the Blazor grid's export (193); Save writes only Xlsx.
        Csv,
        Pdf,
        // Named by the WPF grid's export (146), which writes no gradients for them; Save writes only Xlsx.
        SpreadsheetMLXml,
        Html,
    }

    public enum HorizontalAlignment
    {
        General,
        Left,
        Center,
        Right,
        Fill,
        Justify,
        CenterContinuous,
        Distributed,
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Justify,
        Distributed,
    }

    /// <summary>Fill pattern of a cell interior.</summary>
    public enum Pattern
    {
        None,
        Solid,
        // Named by the Blazor grid's export (193); stored as a solid fill (see Sheets.cs).
        LinearGradient,
    }

    public enum UnderlineType
    {
        None,
        Single,
        Double,
        SingleAccounting,
        DoubleAccounting,
    }

    public enum PageOrientation
    {
        Portrait,
        Landscape,
    }

    /// <summary>Where the summary row of an outline group stands.</summary>
    public enum SummaryRow
    {
        Above,
        Below,
    }

    /// <summary>Paper sizes, numbered as the file format numbers them (1..118); other sizes are PaperUser.</summary>
    public enum PaperSize
    {
        Letter = 1,
        LetterSmall = 2,
        Tabloid = 3,
        Ledger = 4,
        Legal = 5,
        Statement = 6,
        Executive = 7,
        A3 = 8,
        A4 = 9,
        A4Small = 10,
        A5 = 11,
        B4 = 12,
        B5 = 13,
        PaperUser = 256,
        // The names of the Blazor grid's export (193), one per paper kind it maps; same numbers as the file format's.
        PaperLetter = 1,
        PaperLetterSmall = 2,
        PaperTabloid = 3,
        PaperLedger = 4,
        PaperLegal = 5,
        PaperStatement = 6,
        PaperExecutive = 7,
        PaperA3 = 8,
        PaperA4 = 9,
        PaperA4Small = 10,
        PaperA5 = 11,
        PaperB4 = 12,
        PaperB5 = 13,
        PaperFolio = 14,
        PaperQuarto = 15,
        Paper10x14 = 16,
        Paper11x17 = 17,
        PaperNote = 18,
        PaperEnvelope9 = 19,
        PaperEnvelope10 = 20,
        PaperEnvelope11 = 21,
        PaperEnvelope12 = 22,
        PaperEnvelope14 = 23,
        PaperCsheet = 24,
        PaperDsheet = 25,
        PaperEsheet = 26,
        PaperEnvelopeDL = 27,
        PaperEnvelopeC5 = 28,
        PaperEnvelopeC3 = 29,
        PaperEnvelopeC4 = 30,
        PaperEnvelopeC6 = 31,
        PaperEnvelopeC65 = 32,
        PaperEnvelopeB4 = 33,
        PaperEnvelopeB5 = 34,
        PaperEnvelopeB6 = 35,
        PaperEnvelopeItaly = 36,
        PaperEnvelopeMonarch = 37,
        PaperEnvelopePersonal = 38,
        PaperFanfoldUS = 39,
        PaperFanfoldStdGerman = 40,
        PaperFanfoldLegalGerman = 41,
        PaperISOB4 = 42,
        PaperJapanesePostcard = 43,
        PaperStandardSize3 = 44,
        PaperStandardSize4 = 45,
        PaperStandardSize5 = 46,
        PaperInviteEnvelope = 47,
        PaperLetterExtra = 50,
        PaperLegalExtra = 51,
        PaperTabloidExtra = 52,
        PaperA4Extra = 53,
        PaperLetterTransverse = 54,
        PaperA4Transverse = 55,
        PaperLetterExtraTransverse = 56,
        PaperAPlus = 57,
        PaperBPlus = 58,
        PaperLetterPlus = 59,
        PaperA4Plus = 60,
        PaperA5Transverse = 61,
        PaperJISB5Transverse = 62,
        PaperA3Extra = 63,
        PaperA5Extra = 64,
        PaperB5Extra = 65,
        PaperA2 = 66,
        PaperA3Transverse = 67,
        PaperA3ExtraTransverse = 68,
        PaperJapaneseDoublePostcard = 69,
        PaperA6 = 70,
        PaperEnvelopeKaku2 = 71,
        PaperEnvelopeKaku3 = 72,
        PaperEnvelopeChou3 = 73,
        PaperEnvelopeChou4 = 74,
        PaperLetterRotated = 75,
        PaperA3Rotated = 76,
        PaperA4Rotated = 77,
        PaperA5Rotated = 78,
        PaperJISB4Rotated = 79,
        PaperJISB5Rotated = 80,
        PaperJapanesePostcardRotated = 81,
        PaperJapaneseDoublePostcardRotated = 82,
        PaperA6Rotated = 83,
        PaperEnvelopeKaku2Rotated = 84,
        PaperEnvelopeKaku3Rotated = 85,
        PaperEnvelopeChou3Rotated = 86,
        PaperEnvelopeChou4Rotated = 87,
        PaperB6JIS = 88,
        PaperB6JISRotated = 89,
        PaperStandardSize6 = 90,
        PaperJapaneseEnvelopeYou4 = 91,
        PaperJapaneseEnvelopeYou4Rotated = 92,
        Paper16KPRC = 93,
        Paper32KPRC = 94,
        Paper32KBigPRC = 95,
        PaperEnvelopePRC1 = 96,
        PaperEnvelopePRC2 = 97,
        PaperEnvelopePRC3 = 98,
        PaperEnvelopePRC4 = 99,
        PaperEnvelopePRC5 = 100,
        PaperEnvelopePRC6 = 101,
        PaperEnvelopePRC7 = 102,
        PaperEnvelopePRC8 = 103,
        PaperEnvelopePRC9 = 104,
        PaperEnvelopePRC10 = 105,
        PaperPRC16KRotated = 106,
        PaperPRC32KRotated = 107,
        PaperPRC32KBigRotated = 108,
        PaperEnvelopePRC1Rotated = 109,
        PaperEnvelopePRC2Rotated = 110,
        PaperEnvelopePRC3Rotated = 111,
        PaperEnvelopePRC4Rotated = 112,
        PaperEnvelopePRC5Rotated = 113,
        PaperEnvelopePRC6Rotated = 114,
        PaperEnvelopePRC7Rotated = 115,
        PaperEnvelopePRC8Rotated = 116,
        PaperEnvelopePRC9Rotated = 117,
        PaperEnvelopePRC10Rotated = 118,
        // The names of the WPF grid's export (146) for the paper kinds it maps; same numbers as the file format's.
        PaperStandard1014 = 16,
        PaperStandard1117 = 17,
        PaperC = 24,
        PaperD = 25,
        PaperE = 26,
        PaperStandard911 = 44,
        PaperStandard1011 = 45,
        PaperStandard1511 = 46,
        PaperEnvelopeInvite = 47,
        PaperB5Transverse = 62,
        PaperB4JISRotated = 79,
        PaperB5JISRotated = 80,
        PaperStandard1211 = 90,
        PaperEnvelopeYou4 = 91,
        PaperEnvelopeYou4Rotated = 92,
        PaperPRC16K = 93,
        PaperPRC32K = 94,
        PaperPRC32KBig = 95,
    }
}

namespace GrapeCity.Documents.Excel.Drawing
{
    /// <summary>Image format of a picture added to a sheet.</summary>
    public enum ImageType
    {
        Png,
        Bmp,
        Jpeg,
        Gif,
        Tiff,
        Wmf,
        Emf,
        // The names the Blazor grid's export (193) uses.
        PNG = Png,
        BMP = Bmp,
        JPG = Jpeg,
        GIF = Gif,
        WMF = Wmf,
    }
}
