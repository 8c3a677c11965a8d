// Replacement (not the maker's library) for the spreadsheet API's enumerations that the grids'
// Excel import/export call. Values follow the file format where it numbers them (paper sizes).
namespace GrapeCity.Documents.Excel
{
    /// <summary>File format a workbook is saved in.</summary>
    public enum SaveFileFormat
    {
        Xlsx,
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
    }
}
