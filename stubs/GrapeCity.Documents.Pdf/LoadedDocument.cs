// Plain stand-in of the maker's PDF library (GcPdf): what 095's PDF document source (C1PdfDocumentSource) and its page
// fragment (RenderPdfFragment) name of a loaded document: its pages with their render size and link annotations, the
// outline tree, destinations and actions, the information dictionary's dates, named destinations and fonts. They are
// held as data; reading a PDF file, a page's content or its stream objects needs the whole engine and throws
// NotSupportedException.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using GrapeCity.Documents.Pdf.Actions;
using GrapeCity.Documents.Pdf.Annotations;

namespace GrapeCity.Documents.Pdf
{
    /// <summary>Thrown when a document is opened without the password it is encrypted with, or with a wrong one.</summary>
    public class PdfPasswordException : Exception
    {
        public PdfPasswordException(string message) : base(message)
        {
        }
    }

    /// <summary>A date of the information dictionary: a date, or the text as written when it does not parse.</summary>
    public struct PdfDateTime
    {
        public PdfDateTime(DateTime value)
        {
            DateTimeValue = value;
            StringValue = null;
        }

        public PdfDateTime(string value)
        {
            DateTimeValue = default(DateTime);
            StringValue = value;
        }

        /// <summary>True when the date is kept as the text it was written as.</summary>
        public bool IsString { get { return StringValue != null; } }

        public DateTime DateTimeValue { get; }

        public string StringValue { get; }
    }

    public partial class DocumentInfo
    {
        public PdfDateTime? CreationDate { get; set; }
        public PdfDateTime? ModifyDate { get; set; }
    }

    /// <summary>An entry of the document outline: its title, target and child entries.</summary>
    public class OutlineNode
    {
        private List<OutlineNode> _children;

        public OutlineNode(string title = null)
        {
            Title = title;
        }

        public string Title { get; set; }

        /// <summary>The action run when the entry is clicked; when set, it wins over Dest.</summary>
        public ActionBase Action { get; set; }

        public DestinationBase Dest { get; set; }

        public bool HasChildren { get { return _children != null && _children.Count > 0; } }

        public IList<OutlineNode> Children
        {
            get { return _children ?? (_children = new List<OutlineNode>()); }
        }
    }

    /// <summary>A link destination: an explicit one (Destination) or a name looked up in the document (DestinationRef).</summary>
    public abstract class DestinationBase
    {
    }

    /// <summary>A named destination, resolved through the document's NamedDestinations.</summary>
    public class DestinationRef : DestinationBase
    {
        public DestinationRef(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    /// <summary>An explicit destination: a page of this document, or a page index (for another document), and a view.</summary>
    public abstract class Destination : DestinationBase
    {
        public Page Page { get; set; }
        public int? PageIndex { get; set; }
    }

    /// <summary>The whole page fits the window.</summary>
    public class DestinationFit : Destination
    {
    }

    /// <summary>The page's bounding box fits the window.</summary>
    public class DestinationFitB : Destination
    {
    }

    /// <summary>The bounding box's width fits the window, Top at the window's top edge.</summary>
    public class DestinationFitBH : Destination
    {
        public float? Top { get; set; }
    }

    /// <summary>The bounding box's height fits the window, Left at the window's left edge.</summary>
    public class DestinationFitBV : Destination
    {
        public float? Left { get; set; }
    }

    /// <summary>The page's width fits the window, Top at the window's top edge.</summary>
    public class DestinationFitH : Destination
    {
        public float? Top { get; set; }
    }

    /// <summary>The rectangle Bounds fits the window.</summary>
    public class DestinationFitR : Destination
    {
        public RectangleF Bounds { get; set; }
    }

    /// <summary>The page's height fits the window, Left at the window's left edge.</summary>
    public class DestinationFitV : Destination
    {
        public float? Left { get; set; }
    }

    /// <summary>Left and Top at the window's top left corner (a missing one is left as it is).</summary>
    public class DestinationXYZ : Destination
    {
        public float? Left { get; set; }
        public float? Top { get; set; }
    }

    public partial class Page
    {
        private readonly List<AnnotationBase> _annotations = new List<AnnotationBase>();

        /// <summary>The document the page belongs to.</summary>
        public GcPdfDocument Doc { get; internal set; }

        /// <summary>The page's index in its document, -1 when it is in none.</summary>
        public int Index
        {
            get { return Doc == null ? -1 : Doc.PageList.IndexOf(this); }
        }

        /// <summary>The page's annotations, with their bounds in points from the page's top left corner.</summary>
        public IList<AnnotationBase> Annotations
        {
            get { return _annotations; }
        }

        /// <summary>The page's size in pixels at the given resolution (the size in points is at 72 dpi).</summary>
        public SizeF GetRenderSize(float dpiX, float dpiY)
        {
            return new SizeF(Size.Width * dpiX / 72f, Size.Height * dpiY / 72f);
        }

        /// <summary>
        /// The page's annotations with their bounds where the page is drawn into the given rectangle at the given
        /// resolution (the resolution only sets the page's render size; the bounds scale from it to the rectangle).
        /// </summary>
        public IList<Tuple<AnnotationBase, RectangleF>> GetAnnotations(RectangleF bounds, float dpiX, float dpiY)
        {
            SizeF size = GetRenderSize(dpiX, dpiY);
            float sx = size.Width > 0 ? bounds.Width / size.Width * dpiX / 72f : 0f;
            float sy = size.Height > 0 ? bounds.Height / size.Height * dpiY / 72f : 0f;
            var result = new List<Tuple<AnnotationBase, RectangleF>>(_annotations.Count);
            foreach (var a in _annotations)
            {
                RectangleF r = a.Rect;
                result.Add(Tuple.Create(a, new RectangleF(bounds.X + r.X * sx, bounds.Y + r.Y * sy, r.Width * sx, r.Height * sy)));
            }
            return result;
        }
    }

    public partial class GcPdfDocument
    {
        private readonly List<OutlineNode> _outlines = new List<OutlineNode>();
        private readonly Dictionary<string, Destination> _namedDestinations = new Dictionary<string, Destination>();

        internal List<Page> PageList
        {
            get { return _pages; }
        }

        /// <summary>The document's pages, in order.</summary>
        public ReadOnlyCollection<Page> Pages
        {
            get { return _pages.AsReadOnly(); }
        }

        /// <summary>The top level of the document outline.</summary>
        public IList<OutlineNode> Outlines
        {
            get { return _outlines; }
        }

        /// <summary>The destinations that DestinationRef names look up.</summary>
        public Dictionary<string, Destination> NamedDestinations
        {
            get { return _namedDestinations; }
        }

        /// <summary>Reads a PDF file (decrypted with the password when it is encrypted): that needs the whole engine.</summary>
        public void Load(Stream stream, string password = null)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            throw new NotSupportedException("Reading a PDF needs the GcPdf engine; this is a plain stand-in.");
        }

        /// <summary>The fonts of the document's pages; a document that was not read from a file has none.</summary>
        public ICollection<GrapeCity.Documents.Pdf.Text.Font> GetFonts()
        {
            return new List<GrapeCity.Documents.Pdf.Text.Font>();
        }

        /// <summary>The data of a stream object of the file read (decoded when asked): that needs the whole engine.</summary>
        public Stream GetStreamObjectData(int objectId, bool decode)
        {
            throw new NotSupportedException("Reading a PDF's objects needs the GcPdf engine; this is a plain stand-in.");
        }
    }
}

namespace GrapeCity.Documents.Pdf.Text
{
    /// <summary>A font that the document's pages use (named by the document source; no member is called).</summary>
    public class Font
    {
    }
}

namespace GrapeCity.Documents.Pdf.Actions
{
    /// <summary>An action run by a link or an outline entry.</summary>
    public abstract class ActionBase
    {
    }

    /// <summary>Goes to a destination in the document.</summary>
    public class ActionGoTo : ActionBase
    {
        public ActionGoTo(DestinationBase dest = null)
        {
            Dest = dest;
        }

        public DestinationBase Dest { get; set; }
    }

    /// <summary>Opens a URI.</summary>
    public class ActionURI : ActionBase
    {
        public ActionURI(string uri = null)
        {
            URI = uri;
        }

        public string URI { get; set; }
    }
}

namespace GrapeCity.Documents.Pdf.Annotations
{
    /// <summary>An annotation of a page: its bounds (in points from the page's top left corner) and its text.</summary>
    public abstract class AnnotationBase
    {
        public RectangleF Rect { get; set; }
        public string Contents { get; set; }
    }

    /// <summary>A link: an action, or a destination when it has no action.</summary>
    public class LinkAnnotation : AnnotationBase
    {
        public ActionBase Action { get; set; }
        public DestinationBase Dest { get; set; }
    }
}
