using System.Printing;

namespace BELVIVAN.Document
{
    /// <summary>
    /// A source of document pages, as the WPF viewer (244) types its DocumentSource property; the document sources
    /// (<see cref="C1DocumentSource"/> and what derives from it) are its implementations. The viewer calls no member
    /// through it.
    /// </summary>
    public interface IC1DocumentSource
    {
    }

    public abstract partial class C1DocumentSource : IC1DocumentSource
    {
    }

    public partial class C1PrintOptions
    {
        /// <summary>
        /// Gets or sets the WPF print queue to print to (the WPF viewer sets the one chosen in its print dialog);
        /// null means the default queue.
        /// </summary>
        public PrintQueue PrintQueue { get; set; }

        /// <summary>
        /// Gets or sets the WPF print ticket with the page size, orientation and copies to print with (the WPF viewer
        /// sets the one chosen in its print dialog); null means the queue's default ticket.
        /// </summary>
        public PrintTicket PrintTicket { get; set; }
    }
}
