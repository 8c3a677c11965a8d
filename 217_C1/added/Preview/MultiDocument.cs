using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using C1.Util.Licensing;

namespace C1.FenleVel
{
    // The multi-document, in no part: written from the preview pane's callers (026's file actions, outline
    // view, NewC1MultiDocument, and the multi-document handler of src/BELVIVAN/C1Viewer): several documents shown as
    // one, one after another (items, each with its document); their outlines made into one tree; busy while any of them
    // is or while it generates; its pages announced as they are generated (PagesClear, then PagesAdded for each item);
    // saved and loaded as its items' documents in the engine's binary form (.c1db), one after another in one stream.

    /// <summary>Handles the page events of a <see cref="C1MultiDocument"/>.</summary>
    public delegate void PagesEventHandler(C1MultiDocument sender, PagesEventArgs e);

    /// <summary>Several documents previewed and printed as one, in order.</summary>
    public partial class C1MultiDocument
    {
        /// <summary>The first four bytes of a saved multi-document ("C1MD").</summary>
        private const int c_Signature = 0x444D3143;

        private readonly List<C1MultiDocumentItem> _items = new List<C1MultiDocumentItem>();
        private readonly ModuleInfo _moduleInfo;
        private EventHandler _documentEnded;
        private EventHandler _busyStateChanged;
        private EventHandler _pagesClear;
        private PagesEventHandler _pagesAdded;
        private PagesEventHandler _pagesChanged;
        private C1.Win.LongOperationEventHandler _longOperation;
        private BusyStateEnum _ownBusyState = BusyStateEnum.Ready;
        private BusyStateEnum _lastBusyState = BusyStateEnum.Ready;
        private GenerateData _generateData;

        public C1MultiDocument()
        {
        }

        /// <summary>A multi-document made on behalf of the module <paramref name="moduleInfo"/> describes.</summary>
        internal C1MultiDocument(ModuleInfo moduleInfo)
        {
            _moduleInfo = moduleInfo;
        }

        /// <summary>The items (one document each), in the order they are shown.</summary>
        public IList<C1MultiDocumentItem> Items
        {
            get { return new ReadOnlyCollection<C1MultiDocumentItem>(_items); }
        }

        /// <summary>Adds a document at the end.</summary>
        public C1MultiDocumentItem Add(C1PrintDocument document)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            C1MultiDocumentItem item = new C1MultiDocumentItem(document);
            _items.Add(item);
            document.BusyStateChanged += ItemBusyStateChanged;
            document.LongOperation += ItemLongOperation;
            return item;
        }

        /// <summary>Removes every item (the pages shown are cleared).</summary>
        public void Clear()
        {
            bool hadPages = _items.Count > 0;
            foreach (C1MultiDocumentItem item in _items)
            {
                item.Document.BusyStateChanged -= ItemBusyStateChanged;
                item.Document.LongOperation -= ItemLongOperation;
            }
            _items.Clear();
            if (hadPages)
                OnPagesClear();
        }

        /// <summary>The name of the print job: the first document's title, if any.</summary>
        public string DocumentName
        {
            get
            {
                foreach (C1MultiDocumentItem item in _items)
                    if (item.Document.DocumentInfo != null && !string.IsNullOrEmpty(item.Document.DocumentInfo.Title))
                        return item.Document.DocumentInfo.Title;
                return string.Empty;
            }
        }

        /// <summary>Busy while generating, saving or loading, or when any document is (the first busy document's state); otherwise Ready.</summary>
        public BusyStateEnum BusyState
        {
            get
            {
                if (_ownBusyState != BusyStateEnum.Ready)
                    return _ownBusyState;
                foreach (C1MultiDocumentItem item in _items)
                    if (item.Document.BusyState != BusyStateEnum.Ready)
                        return item.Document.BusyState;
                return BusyStateEnum.Ready;
            }
        }

        /// <summary>Occurs when a document ends and none of the documents is busy any more.</summary>
        public event EventHandler DocumentEnded
        {
            add { _documentEnded += value; }
            remove { _documentEnded -= value; }
        }

        /// <summary>Occurs when <see cref="BusyState"/> changes.</summary>
        public event EventHandler BusyStateChanged
        {
            add { _busyStateChanged += value; }
            remove { _busyStateChanged -= value; }
        }

        /// <summary>Occurs when pages are appended or inserted (at their index among all pages).</summary>
        public event PagesEventHandler PagesAdded
        {
            add { _pagesAdded += value; }
            remove { _pagesAdded -= value; }
        }

        /// <summary>Occurs when pages are replaced by pages generated again in their place.</summary>
        public event PagesEventHandler PagesChanged
        {
            add { _pagesChanged += value; }
            remove { _pagesChanged -= value; }
        }

        /// <summary>Occurs when all pages are dropped (before the documents are generated again, or the items cleared).</summary>
        public event EventHandler PagesClear
        {
            add { _pagesClear += value; }
            remove { _pagesClear -= value; }
        }

        /// <summary>Occurs as a long operation (generating, saving, loading) progresses; a handler may cancel it.</summary>
        public event C1.Win.LongOperationEventHandler LongOperation
        {
            add { _longOperation += value; }
            remove { _longOperation -= value; }
        }

        private void SetBusyState(BusyStateEnum value)
        {
            _ownBusyState = value;
            CheckBusyStateChanged();
        }

        private void CheckBusyStateChanged()
        {
            BusyStateEnum state = BusyState;
            if (state == _lastBusyState)
                return;
            _lastBusyState = state;
            EventHandler handler = _busyStateChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
            handler = _documentEnded;
            if (handler != null && state == BusyStateEnum.Ready)
                handler(this, EventArgs.Empty);
        }

        private void ItemBusyStateChanged(object sender, EventArgs e)
        {
            CheckBusyStateChanged();
        }

        /// <summary>
        /// A document's progress while this multi-document generates it, within the part of the whole progress its item
        /// has; the document stops when the multi-document's handler cancels.
        /// </summary>
        private void ItemLongOperation(object sender, C1.Win.LongOperationEventArgs e)
        {
            GenerateData data = _generateData;
            if (data == null || data.GeneratedItem.Document != sender)
                return;
            if (!OnLongOperation(data.ProgressRange.ScaleComplete(e.Complete), e.CanCancel))
                e.Cancel = true;
        }

        /// <summary>Raises <see cref="LongOperation"/>; false when a handler cancelled.</summary>
        protected virtual bool OnLongOperation(double complete, bool canCancel)
        {
            C1.Win.LongOperationEventHandler handler = _longOperation;
            if (handler == null)
                return true;
            C1.Win.LongOperationEventArgs args = new C1.Win.LongOperationEventArgs(complete, canCancel);
            handler(this, args);
            return !args.Cancel;
        }

        private void OnPagesClear()
        {
            EventHandler handler = _pagesClear;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void OnPagesAdded(int firstPageIndex, int pageCount)
        {
            PagesEventHandler handler = _pagesAdded;
            if (handler != null && pageCount > 0)
                handler(this, new PagesEventArgs(firstPageIndex, pageCount));
        }

        /// <summary>The pages of all documents, in order.</summary>
        public IList<Page> GetPages()
        {
            List<Page> pages = new List<Page>();
            foreach (C1MultiDocumentItem item in _items)
                pages.AddRange(item.Document.Pages);
            return pages;
        }

        /// <summary>
        /// Lays each document out into pages again, in order: the pages shown are cleared, then each item's pages are
        /// announced (PagesAdded) as it is generated. A handler of <see cref="LongOperation"/> may cancel: the documents
        /// not generated yet keep the pages they had, and are not announced.
        /// </summary>
        public void Generate()
        {
            SetBusyState(BusyStateEnum.Generating);
            try
            {
                OnPagesClear();
                int pageIndex = 0;
                for (int i = 0; i < _items.Count; i++)
                {
                    C1MultiDocumentItem item = _items[i];
                    GenerateData data = new GenerateData();
                    data.GeneratedItem = item;
                    data.ProgressRange = new ProgressRange((double)i / _items.Count, (double)(i + 1) / _items.Count);
                    _generateData = data;
                    int count = item.Document.GeneratePages().Count;
                    _generateData = null;
                    OnPagesAdded(pageIndex, count);
                    pageIndex += count;
                    if (!OnLongOperation(data.ProgressRange.Max, true))
                    {
                        SetBusyState(BusyStateEnum.Cancelling);
                        break;
                    }
                }
            }
            finally
            {
                _generateData = null;
                SetBusyState(BusyStateEnum.Ready);
            }
        }

        /// <summary>The number of pages of all documents.</summary>
        public int PageCount
        {
            get
            {
                int count = 0;
                foreach (C1MultiDocumentItem item in _items)
                    count += item.Document.Pages.Count;
                return count;
            }
        }

        /// <summary>
        /// The item and the index in its document of the page at <paramref name="pageIndex"/> among all pages (null
        /// when there is none such).
        /// </summary>
        private C1MultiDocumentItem FindItem(int pageIndex, out int indexInItem)
        {
            indexInItem = -1;
            if (pageIndex < 0)
                return null;
            foreach (C1MultiDocumentItem item in _items)
            {
                int count = item.Document.Pages.Count;
                if (pageIndex < count)
                {
                    indexInItem = pageIndex;
                    return item;
                }
                pageIndex -= count;
            }
            return null;
        }

        /// <summary>
        /// The number printed on the page at <paramref name="pageIndex"/> among all pages (its own document's number)
        /// and its resolved page (its document and page settings).
        /// </summary>
        public void GetPageInfo(int pageIndex, out int pageNo, out ResolvedPage page)
        {
            int indexInItem;
            C1MultiDocumentItem item = FindItem(pageIndex, out indexInItem);
            if (item == null)
                throw new ArgumentOutOfRangeException("pageIndex");
            Page p = item.Document.Pages[indexInItem];
            pageNo = p.PageNo;
            page = p.ResolvedPage;
        }

        /// <summary>The index among all pages of the first page showing <paramref name="renderObject"/>, or -1.</summary>
        internal int FindPageIndex(RenderObject renderObject)
        {
            int offset = 0;
            foreach (C1MultiDocumentItem item in _items)
            {
                int pageIndex = item.Document.FindPageIndex(renderObject);
                if (pageIndex >= 0)
                    return offset + pageIndex;
                offset += item.Document.Pages.Count;
            }
            return -1;
        }

        /// <summary>
        /// The hyperlinks of the page at <paramref name="pageIndex"/> among all pages: the render objects with a
        /// hyperlink the page shows, each over its area in pixels of <paramref name="dpiX"/> x <paramref name="dpiY"/>.
        /// </summary>
        public C1HyperlinkInfoCollection GetPageHyperlinks(int pageIndex, float dpiX, float dpiY)
        {
            int indexInItem;
            C1MultiDocumentItem item = FindItem(pageIndex, out indexInItem);
            if (item == null)
                return new C1HyperlinkInfoCollection();
            return item.Document.Pages[indexInItem].GetHyperlinks(pageIndex, dpiX, dpiY, ResolveLinkTarget);
        }

        /// <summary>
        /// A link to a render object (or a paragraph run) of an item's document as a link to its place among all pages
        /// (a render object's own location counts the pages of its document only); null for other targets, and for
        /// objects on no page, which keep the hyperlink's own target.
        /// </summary>
        private C1LinkTarget ResolveLinkTarget(C1LinkTarget target)
        {
            C1LinkTargetDocumentLocation locationTarget = target as C1LinkTargetDocumentLocation;
            if (locationTarget == null)
                return null;
            RenderObject renderObject = locationTarget.DocumentLocation as RenderObject;
            ParagraphObject paragraphObject = locationTarget.DocumentLocation as ParagraphObject;
            if (renderObject == null && paragraphObject != null)
                renderObject = paragraphObject.RenderParagraph;
            int pageIndex = renderObject == null ? -1 : FindPageIndex(renderObject);
            if (pageIndex < 0)
                return null;
            int indexInItem;
            Page page = FindItem(pageIndex, out indexInItem).Document.Pages[indexInItem];
            System.Drawing.RectangleF bounds = page.GetObjectBounds(renderObject);
            return new C1LinkTargetDocumentLocation(new DocumentLocation(page.PageNo, pageIndex,
                new RectangleD(bounds.X, bounds.Y, bounds.Width, bounds.Height), UnitTypeEnum.Point, 72f));
        }

        /// <summary>
        /// <paramref name="location"/> as a place among all pages: a render object or paragraph run of an item's document
        /// (whose own location counts its document's pages only) as its page among all pages and its area there; any
        /// other location, and an object on no page, as it is.
        /// </summary>
        internal IDocumentLocation ResolveLocation(IDocumentLocation location)
        {
            C1LinkTargetDocumentLocation resolved = ResolveLinkTarget(new C1LinkTargetDocumentLocation(location)) as C1LinkTargetDocumentLocation;
            return resolved == null ? location : resolved.DocumentLocation;
        }

        /// <summary>
        /// The first anchor named <paramref name="anchorName"/> of the render objects the pages show (in page order), with
        /// its page among all pages and the object's area there in points; null when none has it.
        /// </summary>
        public C1AnchorInfo FindAnchor(string anchorName)
        {
            int offset = 0;
            foreach (C1MultiDocumentItem item in _items)
            {
                C1AnchorInfo anchor = item.Document.FindAnchor(anchorName, offset);
                if (anchor != null)
                    return anchor;
                offset += item.Document.Pages.Count;
            }
            return null;
        }

        /// <summary>The documents' outlines as one tree: each document's top nodes in order (the nodes are copied).</summary>
        public OutlineNodeCollection MakeOutlines()
        {
            OutlineNodeCollection result = new OutlineNodeCollection();
            foreach (C1MultiDocumentItem item in _items)
                CopyOutlines(item.Document.Outlines, result);
            return result;
        }

        private static void CopyOutlines(OutlineNodeCollection from, OutlineNodeCollection to)
        {
            foreach (OutlineNode node in from)
            {
                OutlineNode copy = new OutlineNode(node.Caption, node.Location);
                to.Add(copy);
                if (node.HasChildren)
                    CopyOutlines(node.Children, copy.Children);
            }
        }

        /// <summary>
        /// Saves the items' documents to <paramref name="stream"/>: a signature, their number, and each document in the
        /// engine's binary form (.c1db) after its length in bytes.
        /// </summary>
        public void Save(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            SetBusyState(BusyStateEnum.Saving);
            try
            {
                Utils.WriteInt(stream, c_Signature);
                Utils.WriteInt(stream, _items.Count);
                foreach (C1MultiDocumentItem item in _items)
                {
                    byte[] bytes = item.GetDocumentBytes();
                    Utils.WriteInt(stream, bytes.Length);
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            finally
            {
                SetBusyState(BusyStateEnum.Ready);
            }
        }

        /// <summary>Saves the multi-document to the file <paramref name="fileName"/> (see <see cref="Save(Stream)"/>).</summary>
        public void Save(string fileName)
        {
            using (FileStream stream = File.Create(fileName))
                Save(stream);
        }

        /// <summary>
        /// Replaces the items with the documents saved in <paramref name="stream"/> by <see cref="Save(Stream)"/>; a
        /// stream without the signature fails (FormatException) and leaves the items as they were.
        /// </summary>
        public void Load(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            SetBusyState(BusyStateEnum.Loading);
            try
            {
                if (Utils.ReadInt(stream) != c_Signature)
                    throw new FormatException("The stream holds no saved multi-document.");
                int count = Utils.ReadInt(stream);
                if (count < 0)
                    throw new FormatException("The stream holds no saved multi-document.");
                List<C1PrintDocument> documents = new List<C1PrintDocument>();
                for (int i = 0; i < count; i++)
                {
                    int length = Utils.ReadInt(stream);
                    if (length < 0)
                        throw new FormatException("The stream holds no saved multi-document.");
                    byte[] bytes = new byte[length];
                    int read = 0;
                    while (read < length)
                    {
                        int n = stream.Read(bytes, read, length - read);
                        if (n <= 0)
                            throw new EndOfStreamException();
                        read += n;
                    }
                    documents.Add(C1MultiDocumentItem.DocumentFromBytes(bytes));
                }
                Clear();
                foreach (C1PrintDocument document in documents)
                    Add(document);
            }
            finally
            {
                SetBusyState(BusyStateEnum.Ready);
            }
        }

        /// <summary>Loads a multi-document saved to the file <paramref name="fileName"/> (see <see cref="Load(Stream)"/>).</summary>
        public void Load(string fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            using (FileStream stream = File.OpenRead(fileName))
                Load(stream);
        }
    }
}
