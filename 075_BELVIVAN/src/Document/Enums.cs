using System;
using System.ComponentModel;

namespace BELVIVAN.Document
{
    public enum CollectionAction
    {
        Insert,
        Remove,
        Set,
        Clear,
    }

    /// <summary>
    /// All equals 4095, which is every bit from Title through Producer; a new field must update it
    /// as well.
    /// </summary>
    [Flags]
    public enum DocumentInfoFields
    {
        None = 0,
        Title = 1,
        Author = 2,
        Operator = 4,
        Manager = 8,
        Company = 16,
        Subject = 32,
        Comment = 64,
        CreationTime = 128,
        RevisionTime = 256,
        Creator = 512,
        Keywords = 1024,
        Producer = 2048,
        /// <summary>
        /// 4095 is 2 to the 12th power minus 1, covering the twelve flags above it.
        /// </summary>
        All = 4095,
    }

    public enum LogEntrySeverity
    {
        Info,
        Warning,
        Error,
        Critical,
        Cancelled,
    }

    public enum MeasurementDevice
    {
        Printer,
        Screen,
        // The name the WPF report engine (037) writes for this value.
        Monitor = Screen,
    }

    public enum OutputRangeType
    {
        All,
        PageList,
        PageRange,
    }

    public enum PageScaling
    {
        FitToPaper,
        FitToPrintableArea,
    }

    public enum ParameterType
    {
        Boolean,
        DateTime,
        Time,
        Date,
        Integer,
        Float,
        String,
        // The name the WPF report engine (037) writes for this value.
        Double = Float,
    }

    public enum SearchScope
    {
        WholeDocument,
        FirstOccurrence,
        SinglePage,
        // The WPF viewer's (244) names: the whole document, the current page alone, and the pages from the current one on.
        Document = WholeDocument,
        CurrentPage = SinglePage,
        CurrentPageOnwards,
    }

    /// <summary>
    /// Vertical placement of text relative to the normal baseline.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum TextPositionEnum
    {
        Normal,
        Subscript,
        Superscript,
    }

    /// <summary>
    /// Units for measurements; Document presumably means the document's own unit, so check before
    /// relying on it.
    /// </summary>
    public enum UnitTypeEnum
    {
        Document,
        Inch,
        Mm,
        Pica,
        Point,
        Twip,
        InHs,
        Display,
        Cm,
        Dip,
        // The WPF report engine's (037) coordinate unit, a ninetieth of an inch (Unit.Convert converts it).
        NinetiethsInch,
        // The names the WPF report engine (037) writes for these values.
        Twips = Twip, TWip = Twip, Millimeter = Mm, MM = Mm,
        // The WPF viewer's (244) names: its pixels and the print system's page-size units are device-independent pixels.
        Pixel = Dip,
        World = Dip,
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum WordWrapMode
    {
        Normal,
        BreakWord,
    }
}
