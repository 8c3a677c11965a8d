// Export of a document laid out by C1DocumentLayout: the pages are lent to an export filter as a document
// source lends its pages (C1PdfDocumentSource.InternalExport), and the filter runs without progress or cancelling.
// It names the export filters, so it builds with them (the export group of C1.Win.Document.csproj).
using System.Threading;
using C1.Win.Document.Export;

namespace C1.Win.Document
{
    public partial class C1DocumentLayout
    {
        /// <summary>
        /// Exports the pages (laid out first if <see cref="Paginate"/> has not run) through the given filter, to its
        /// <see cref="ExportFilter.FileName"/> or <see cref="ExportFilter.Stream"/>.
        /// </summary>
        public void Export(ExportFilter filter)
        {
            if (_pages.Count == 0)
                Paginate();
            filter.Pages = _pages;
            filter.Document = _document;
            try
            {
                filter.Export(new SynchronousContext());
            }
            finally
            {
                filter.Document = null;
                filter.Pages = null;
            }
        }

        private class SynchronousContext : IExecutionContext
        {
            public CancellationToken CancellationToken
            {
                get { return CancellationToken.None; }
            }

            public bool OnLongOperation(double complete, bool canCancel)
            {
                return true;
            }
        }
    }
}
