// The member of the export filter base that the SSRS exporters (Export/Ssrs/Exporter.cs, in the other edition a
// virtual of the base) leave out: whether the export goes page by page.
namespace C1.Win.Document.Export.Ssrs
{
    public abstract partial class Exporter
    {
        /// <summary>
        /// The server renders the export; it is paginated when the document source is (as the SVG exporter says).
        /// </summary>
        internal override bool IsPaginated()
        {
            return DocumentSource != null && DocumentSource.Paginated;
        }
    }
}
