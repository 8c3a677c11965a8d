// Parts of 217's full print document that its InitDocument makes and no part holds, written from
// that caller: the document-wide header, footer, overlay and watermark (each of the document, of the document; the page layouts' own header/footer/overlay/watermark are what the layout draws), the system tags,
// the fonts the document names (saved with it), and its saved pages. This edition lays the pages out from the body
// (C1PrintDocument.Pages, 204's layout): the saved page collection stays empty, and a loaded document is laid out again.
using System.Collections;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Util;

namespace C1.FenleVel
{
    /// <summary>The render object shown at the top of every page of the document.</summary>
    public class DocumentHeader
    {
        private readonly C1PrintDocument _document;

        public DocumentHeader(C1PrintDocument document)
        {
            _document = document;
        }
    }

    /// <summary>The render object shown at the bottom of every page of the document.</summary>
    public class DocumentFooter
    {
        private readonly C1PrintDocument _document;

        public DocumentFooter(C1PrintDocument document)
        {
            _document = document;
        }
    }

    /// <summary>The render object drawn over every page of the document.</summary>
    public class DocumentOverlay
    {
        private readonly C1PrintDocument _document;

        public DocumentOverlay(C1PrintDocument document)
        {
            _document = document;
        }
    }

    /// <summary>The render object drawn under the content of every page of the document.</summary>
    public class DocumentWatermark
    {
        private readonly C1PrintDocument _document;

        public DocumentWatermark(C1PrintDocument document)
        {
            _document = document;
        }
    }

    /// <summary>The tags the document defines itself (page number, page count), owned by the document.</summary>
    public class SystemTagCollection : OwnedCollectionBase
    {
        public SystemTagCollection(C1PrintDocument document)
            : base(document)
        {
        }
    }

    /// <summary>The fonts the document's objects name, saved with the document.</summary>
    public class DocumentFontCollection : OwnedCollectionBase
    {
        public DocumentFontCollection(C1PrintDocument document)
            : base(document)
        {
        }
    }

    /// <summary>The document's saved pages (see the file comment: empty in this edition).</summary>
    public class C1PageCollection : FastList
    {
        private readonly C1PrintDocument _document;

        public C1PageCollection(C1PrintDocument document)
        {
            _document = document;
        }

        public int Count
        {
            get { return ((ICollection)this).Count; }
        }

        /// <summary>
        /// Clearing the document's pages (as Clear and loading do) also drops the pages the layout made, so that they
        /// are laid out again from the body on next use.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            _document.DropLayoutPages();
        }
    }

    public sealed partial class C1Page
    {
        /// <summary>Whether the page shows any fragment.</summary>
        internal bool HasFragments
        {
            get { return _page.Items.Count > 0; }
        }

        /// <summary>The top fragments the page shows (their children are theirs).</summary>
        internal IList Fragments
        {
            get
            {
                ArrayList fragments = new ArrayList();
                foreach (PageItem item in _page.Items)
                    if (item.Fragment != null)
                        fragments.Add(item.Fragment);
                return fragments;
            }
        }
    }
}
