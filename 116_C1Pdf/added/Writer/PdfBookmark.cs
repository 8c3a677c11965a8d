// Written for the build: the document's outline (bookmarks) and information dictionary, from the calls
// of the metafile converter, the viewer preferences and the report exporters. No part holds them.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.Pdf
{
    /// <summary>
    /// One outline entry: its text, level (0 is the top), page and vertical position on the page.
    /// </summary>
    public class PdfBookmark
    {
        internal int _objID;

        internal PdfBookmark(string text, int level, int page, double position)
        {
            Text = text;
            Level = level;
            Page = page;
            Position = position;
        }

        /// <summary>Gets the text shown in the outline.</summary>
        public string Text { get; private set; }

        /// <summary>Gets the level of the entry; 0 is the top level.</summary>
        public int Level { get; private set; }

        /// <summary>Gets the index of the page the entry goes to.</summary>
        public int Page { get; private set; }

        /// <summary>Gets the distance in points from the top of the page to the target.</summary>
        public double Position { get; private set; }
    }

    /// <summary>
    /// The bookmarks of a document, in outline order.
    /// </summary>
    public class PdfBookmarkCollection : Collection<PdfBookmark>
    {
        /// <summary>
        /// The bookmarks written to the file: those whose page exists, set when the document is saved.
        /// </summary>
        internal List<PdfBookmark> _valid = new List<PdfBookmark>();

        internal void Validate(int pageCount)
        {
            _valid.Clear();
            foreach (PdfBookmark bookmark in this)
            {
                if (bookmark.Page >= 0 && bookmark.Page < pageCount)
                    _valid.Add(bookmark);
            }
        }
    }

    /// <summary>
    /// The document information written to the file (title, author, ...).
    /// </summary>
    public class PdfDocumentInfo
    {
        /// <summary>Gets or sets the title of the document.</summary>
        public string Title { get; set; }

        /// <summary>Gets or sets the name of the person who created the document.</summary>
        public string Author { get; set; }

        /// <summary>Gets or sets the subject of the document.</summary>
        public string Subject { get; set; }

        /// <summary>Gets or sets the keywords of the document.</summary>
        public string Keywords { get; set; }

        /// <summary>Gets or sets the application that created the original document.</summary>
        public string Creator { get; set; }

        /// <summary>Gets or sets the application that produced the PDF file.</summary>
        public string Producer { get; set; }
    }
}
