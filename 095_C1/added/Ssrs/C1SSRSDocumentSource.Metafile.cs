// The member of the document source base (C1DocumentSource.GetPageMetafile) that C1SSRSDocumentSource.cs leaves out:
// the server renders a page as a metafile (the EMF format the paginated mode reads its pages from).
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;

namespace C1.Win.Document
{
    public partial class C1SSRSDocumentSource
    {
        /// <summary>
        /// Asks the report server for the page as EMF, with the layout and resolution of the last generation; the
        /// caller owns the metafile. A page the server does not have gives null and nothing to dispose.
        /// </summary>
        public override void GetPageMetafile(int pageIndex, out Metafile metafile, out bool disposeMetafile)
        {
            metafile = null;
            disposeMetafile = false;
            byte[] content;
            try
            {
                content = _reportSession.GetContent(pageIndex, 1, C1.Win.Ssrs.ReportSession.ReportFormat.Emf, _generatingLayout,
                    _generatingDpiX, _generatingDpiY, CancellationToken.None);
            }
            catch (BELVIVAN.Ssrs.SecurityException e)
            {
                throw new C1.Win.Document.SecurityException(e.Path, e);
            }
            if (content == null || content.Length == 0)
                return;
            metafile = (Metafile)Image.FromStream(new MemoryStream(content));
            disposeMetafile = true;
        }
    }
}
