using System;
using System.Collections.ObjectModel;
using System.IO;

namespace C1.Win.FenleVel
{
    // The documents the preview pane has shown, in no part: written from the pane's callers
    // (FenleVelPane.DocumentAndHistory.cs) and the document handlers' storages (VisitedDocumentStorageImages, ...MultiDoc).

    /// <summary>
    /// A document the preview showed, kept so that the view history can go back to it: its caption, the action that
    /// made it (opening, or a change of an earlier document), and its saved copy.
    /// </summary>
    public partial class VisitedDocument
    {
        internal VisitedDocumentCollection Owner;

        /// <summary>The caption shown for the document in the history.</summary>
        public string DocumentCaption { get; set; }

        /// <summary>Whether the caption was made by the preview (not given by the document).</summary>
        public bool HasAutoDocumentCaption { get; set; }

        /// <summary>The action that made this document (DocumentOpen, or a change of the document before).</summary>
        public HistorySavedActionsEnum UserAction { get; set; }

        /// <summary>The saved copy of the document (null while it is the current document and not yet saved).</summary>
        public VisitedDocumentStorage Storage { get; set; }

        /// <summary>The index of the document among the pane's visited documents, or -1.</summary>
        public int Index
        {
            get { return Owner == null ? -1 : Owner.IndexOf(this); }
        }

        /// <summary>
        /// The caption with the change that made this document when it is not the opening of a document
        /// ("Report (DocumentReflow)"), so that the entries of one document can be told apart.
        /// </summary>
        public string GetFullDocumentCaption()
        {
            string caption = DocumentCaption ?? string.Empty;
            HistorySavedActionsEnum change = UserAction & HistorySavedActionsEnum.DocumentAction & ~HistorySavedActionsEnum.DocumentOpen;
            if (change == HistorySavedActionsEnum.None)
                return caption;
            return string.Format("{0} ({1})", caption, change);
        }
    }

    /// <summary>The pane's visited documents, the oldest first.</summary>
    public partial class VisitedDocumentCollection : Collection<VisitedDocument>
    {
        protected override void InsertItem(int index, VisitedDocument item)
        {
            base.InsertItem(index, item);
            if (item != null)
                item.Owner = this;
        }

        protected override void SetItem(int index, VisitedDocument item)
        {
            VisitedDocument old = this[index];
            base.SetItem(index, item);
            if (old != null && old != item)
                old.Owner = null;
            if (item != null)
                item.Owner = this;
        }

        protected override void RemoveItem(int index)
        {
            VisitedDocument old = this[index];
            base.RemoveItem(index);
            if (old != null)
                old.Owner = null;
        }

        protected override void ClearItems()
        {
            foreach (VisitedDocument d in this)
                if (d != null)
                    d.Owner = null;
            base.ClearItems();
        }
    }

    /// <summary>
    /// The saved copy of a visited document: the bytes a document handler wrote, from which a derived storage makes
    /// the document again.
    /// </summary>
    public abstract class VisitedDocumentStorage
    {
        private byte[] _data;

        /// <summary>Makes the document from the stream of its saved bytes.</summary>
        protected abstract object CreateDocument(Stream stream);

        /// <summary>Makes the document again from its saved copy.</summary>
        public object CreateDocument()
        {
            using (MemoryStream stream = new MemoryStream(_data ?? new byte[0], false))
                return CreateDocument(stream);
        }

        /// <summary>Keeps what a document handler writes as the saved copy.</summary>
        internal void Save(Action<Stream> write)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                write(stream);
                _data = stream.ToArray();
            }
        }
    }
}
