using System.ComponentModel;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Specifies the busy state of a document source.
    /// </summary>
    public enum C1DocumentSourceBusyState
    {
        /// <summary>
        /// The document source is ready.
        /// </summary>
        Ready,
        /// <summary>
        /// The document is being generated.
        /// </summary>
        Generating,
        /// <summary>
        /// The document is being exported.
        /// </summary>
        Exporting,
        /// <summary>
        /// The document is being printed.
        /// </summary>
        Printing,
        // The WPF viewer's (244) name: not busy.
        None = Ready,
        // The names the WPF report engine (037) writes for these values.
        RenderingDocument = Generating, BuildingDocument = Generating, Initializing = Generating, Calculating = Generating,
    }

    /// <summary>
    /// Specifies the text search action.
    /// </summary>
    public enum C1FindTextAction
    {
        /// <summary>
        /// Starts a new search.
        /// </summary>
        Start,
        /// <summary>
        /// Finds the next occurrence.
        /// </summary>
        Next,
        /// <summary>
        /// Finds the previous occurrence.
        /// </summary>
        Previous
    }

    /// <summary>
    /// Specifies the state of a hyperlink.
    /// </summary>
    internal enum C1HyperlinkStateEnum
    {
        /// <summary>
        /// Normal is zero, so it holds no bit of its own: it is the value when no other bit is set,
        /// and testing for it with a bitwise AND always gives 0. Compare with equality instead.
        /// </summary>
        Normal = 0,
        Visited = 1,
        Hover = 2,
        /// <summary>
        /// Active is 4, not 3, so that each non-zero member has its own bit. If it were 3 it would
        /// equal Visited | Hover. With these values any OR of members can be taken apart again; for
        /// example, Visited | Hover is 3 and Visited | Active is 5.
        /// </summary>
        Active = 4
    }

    /// <summary>
    /// Specifies the format of an image.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum C1ImageFormat
    {
        /// <summary>
        /// Unknown format.
        /// </summary>
        Unknown,
        /// <summary>
        /// BMP format.
        /// </summary>
        Bmp,
        /// <summary>
        /// GIF format.
        /// </summary>
        Gif,
        /// <summary>
        /// Icon format.
        /// </summary>
        Icon,
        /// <summary>
        /// JPEG format.
        /// </summary>
        Jpeg,
        /// <summary>
        /// PNG format.
        /// </summary>
        Png,
        /// <summary>
        /// TIFF format.
        /// </summary>
        Tiff,
        /// <summary>
        /// EMF format.
        /// </summary>
        Emf,
        /// <summary>
        /// WMP format.
        /// </summary>
        Wmp
    }
}
