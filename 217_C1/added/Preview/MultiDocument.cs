using System;
using System.Collections.Generic;
using C1.Util.Licensing;

namespace C1.FenleVel
{
    // The multi-document (issue 22), in no part: written from the preview pane's callers (026's file actions, outline
    // view, NewC1MultiDocument): several documents shown as one, one after another; their outlines made into one tree;
    // busy while any of them is; ended when the last of them ends. Like C1PrintDocument.Load, loading a saved
    // multi-document fails (this engine reads no saved documents).

    /// <summary>Several documents previewed and printed as one, in order.</summary>
    public partial class C1MultiDocument
    {
        private readonly List<C1PrintDocument> _items = new List<C1PrintDocument>();
        private readonly ModuleInfo _moduleInfo;
        private EventHandler _documentEnded;

        public C1MultiDocument()
        {
        }

        /// <summary>A multi-document made on behalf of the module <paramref name="moduleInfo"/> describes.</summary>
        internal C1MultiDocument(ModuleInfo moduleInfo)
        {
            _moduleInfo = moduleInfo;
        }

        /// <summary>The documents, in the order they are shown.</summary>
        public IList<C1PrintDocument> Items
        {
            get { return _items; }
        }

        /// <summary>Adds a document at the end.</summary>
        public void Add(C1PrintDocument document)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            _items.Add(document);
            document.BusyStateChanged += ItemBusyStateChanged;
        }

        /// <summary>The name of the print job: the first document's title, if any.</summary>
        public string DocumentName
        {
            get
            {
                foreach (C1PrintDocument doc in _items)
                    if (doc.DocumentInfo != null && !string.IsNullOrEmpty(doc.DocumentInfo.Title))
                        return doc.DocumentInfo.Title;
                return string.Empty;
            }
        }

        /// <summary>Busy when any document is (the first busy document's state), otherwise Ready.</summary>
        public BusyStateEnum BusyState
        {
            get
            {
                foreach (C1PrintDocument doc in _items)
                    if (doc.BusyState != BusyStateEnum.Ready)
                        return doc.BusyState;
                return BusyStateEnum.Ready;
            }
        }

        /// <summary>Occurs when a document ends and none of the documents is busy any more.</summary>
        public event EventHandler DocumentEnded
        {
            add { _documentEnded += value; }
            remove { _documentEnded -= value; }
        }

        private void ItemBusyStateChanged(object sender, EventArgs e)
        {
            EventHandler handler = _documentEnded;
            if (handler != null && BusyState == BusyStateEnum.Ready)
                handler(this, EventArgs.Empty);
        }

        /// <summary>The pages of all documents, in order.</summary>
        public IList<Page> GetPages()
        {
            List<Page> pages = new List<Page>();
            foreach (C1PrintDocument doc in _items)
                pages.AddRange(doc.Pages);
            return pages;
        }

        /// <summary>Generates each document (the exporters generate a multi-document that has no pages yet).</summary>
        public void Generate()
        {
            foreach (C1PrintDocument doc in _items)
                doc.Generate();
        }

        /// <summary>The number of pages of all documents.</summary>
        public int PageCount
        {
            get
            {
                int count = 0;
                foreach (C1PrintDocument doc in _items)
                    count += doc.Pages.Count;
                return count;
            }
        }

        /// <summary>The index among all pages of the first page showing <paramref name="renderObject"/>, or -1.</summary>
        internal int FindPageIndex(RenderObject renderObject)
        {
            int offset = 0;
            foreach (C1PrintDocument doc in _items)
            {
                int pageIndex = doc.FindPageIndex(renderObject);
                if (pageIndex >= 0)
                    return offset + pageIndex;
                offset += doc.Pages.Count;
            }
            return -1;
        }

        /// <summary>The documents' outlines as one tree: each document's top nodes in order (the nodes are copied).</summary>
        public OutlineNodeCollection MakeOutlines()
        {
            OutlineNodeCollection result = new OutlineNodeCollection();
            foreach (C1PrintDocument doc in _items)
                CopyOutlines(doc.Outlines, result);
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

        /// <summary>Loads a saved multi-document: this engine reads no saved documents, so this fails.</summary>
        public void Load(string fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            throw new NotSupportedException(string.Format("The multi-document '{0}' cannot be read by this edition of the engine.", fileName));
        }
    }
}
