// Written for the build from the calls of the metafile converter (src/PdfMetafileConverter.cs), which turns the
// marker comments of a metafile into bookmarks, links and named targets, and 217's PDF exporter, which names each page
// as a target: links over a rectangle of a page (to a target named by AddTarget, "#name", or to a URL), written as
// link annotations when the document is saved; a target on a given page; the deepest header level that becomes a
// bookmark; a page rectangle in PDF space.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Pdf
{
    public partial class C1PdfDocument
    {
        /// <summary>A link over a rectangle of a page (in PDF space) to a named target ("#name") or a URL.</summary>
        class PdfLink
        {
            internal int Page;
            internal RectangleF Rect;
            internal string Destination;
            internal int ObjID;
        }

        readonly List<PdfLink> _links = new List<PdfLink>();

        /// <summary>
        /// Gets or sets the deepest level of the headers (marked by "%PDFHdr|level|title" comments of a drawn metafile)
        /// that become bookmarks; with 0, the default, none do.
        /// </summary>
        public int MaxHeaderBookmarkLevel { get; set; }

        /// <summary>
        /// Adds a link over a rectangle of the current page: to the target <see cref="AddTarget"/> names when the
        /// destination is "#" and that name, else to the destination as a URL.
        /// </summary>
        /// <param name="destination">"#" and a target's name, or a URL.</param>
        /// <param name="rc">The area of the link, in points from the top-left corner of the page.</param>
        public void AddLink(string destination, RectangleF rc)
        {
            if (string.IsNullOrEmpty(destination))
                throw new ArgumentException("A link needs a destination.", "destination");
            _links.Add(new PdfLink { Page = _currentPage, Rect = ConvertCoordinates(rc), Destination = destination });
        }

        /// <summary>
        /// Names a place on a page (its index) that links and bookmarks can go to.
        /// </summary>
        /// <param name="name">The name of the target.</param>
        /// <param name="page">The index of the page.</param>
        /// <param name="rc">The area of the target, in points from the top-left corner of the page.</param>
        public void AddTarget(string name, int page, RectangleF rc)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (page < 0 || page >= _pages.Count)
                throw new ArgumentOutOfRangeException("page");
            _targets[name] = new KeyValuePair<int, double>(page, rc.Top);
        }

        /// <summary>
        /// The rectangle in PDF space (origin at the bottom left, its Y the bottom edge) of a rectangle of the current
        /// page; converting twice gives the page rectangle back.
        /// </summary>
        internal RectangleF ConvertCoordinates(RectangleF rc)
        {
            return new RectangleF(rc.X, PageSize.Height - rc.Bottom, rc.Width, rc.Height);
        }

        /// <summary>Numbers the links' annotations before the pages that list them are written.</summary>
        void PrepareLinks()
        {
            foreach (PdfLink link in _links)
                link.ObjID = NewObjID();
        }

        /// <summary>
        /// Writes the links' annotations: a link to a named target goes to the target's page and height; a link to a
        /// name no target has is written without an action, so it does nothing.
        /// </summary>
        void WriteLinks(int[] pageIDs)
        {
            foreach (PdfLink link in _links)
            {
                BeginObj(link.ObjID);
                BeginDict();
                AddDictEntry("Type", "/Annot");
                AddDictEntry("Subtype", "/Link");
                AddDictEntry("Rect", string.Format("[{0} {1} {2} {3}]", FmtDouble(link.Rect.Left), FmtDouble(link.Rect.Top), FmtDouble(link.Rect.Right), FmtDouble(link.Rect.Bottom)));
                AddDictEntry("P", FmtReference(pageIDs[link.Page]));
                AddDictEntry("Border", "[0 0 0]");
                if (link.Destination.StartsWith("#"))
                {
                    KeyValuePair<int, double> place;
                    if (_targets.TryGetValue(link.Destination.Substring(1), out place) && place.Key < pageIDs.Length)
                        AddDictEntry("Dest", string.Format("[{0} /XYZ 0 {1} 0]", FmtReference(pageIDs[place.Key]), FmtDouble(_pages[place.Key].Size.Height - place.Value)));
                }
                else
                    Write("/A << /S /URI /URI {0} >>\r\n", FmtString(TextToBytes(link.Destination)));
                EndDict();
                EndObj();
            }
        }

        /// <summary>The references of the links' annotations on a page.</summary>
        IEnumerable<string> LinkReferences(int page)
        {
            foreach (PdfLink link in _links)
            {
                if (link.Page == page)
                    yield return FmtReference(link.ObjID);
            }
        }
    }
}
