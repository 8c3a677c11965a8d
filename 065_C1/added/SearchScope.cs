namespace C1.Win.FlexViewer
{
    /// <summary>
    /// What a text search of the viewer covers (the pane's names; the document source's own
    /// <see cref="C1.Win.Document.SearchScope"/> has other members).
    /// </summary>
    internal enum SearchScope
    {
        /// <summary>All pages, from the start page on, then the pages before it.</summary>
        WholeDocument,
        /// <summary>All pages, searched one page at a time (content that is not paginated).</summary>
        WholePage,
        /// <summary>Only the start page.</summary>
        WholePageSegment,
    }
}
