// Written for the build from the form-field writer's calls (src/PdfAcrofield.cs: PdfAcrofield : PdfAnnotation,
// base(page, rc)): an annotation placed on a page of the document being written. The notes' annotations
// (added/Writer/PdfAnnot.cs) keep their own class: they hold a note, these are the fields' widgets.
using System.Drawing;

namespace C1.Pdf.Internal
{
    internal abstract class PdfAnnotation
    {
        /// <summary>
        /// The page the annotation is on.
        /// </summary>
        internal PdfPage _page;

        /// <summary>
        /// The rectangle in PDF page space (origin at the bottom left; Top is the lower edge).
        /// </summary>
        internal RectangleF _rc;

        /// <summary>
        /// The number of the annotation's dictionary, once written.
        /// </summary>
        internal int _objID;

        protected PdfAnnotation(PdfPage page, RectangleF rc)
        {
            _page = page;
            _rc = rc;
        }

        /// <summary>
        /// Registers what the annotation's streams use (graphics states) before those are written.
        /// </summary>
        internal abstract void Prepare(C1PdfDocumentBase doc);
    }
}
