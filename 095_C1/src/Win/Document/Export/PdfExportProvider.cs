using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Pdf;
using C1.Win.Document.Util;

namespace C1.Win.Document.Export
{
    /// <summary>
    /// Provides export to PDF image format.
    /// </summary>
    public class PdfExportProvider : ExportProvider
    {
        /// <summary>
        /// Returns a new instance of <see cref="PdfFilter"/>.
        /// </summary>
        public override ExportFilter NewExporter()
        {
            // This provider produces the same PdfOptionsForm and document info fields as
            // C1PdfExportProvider but creates a PdfFilter.
            return new PdfFilter();
        }
        /// <summary>
        /// Gets "pdf".
        /// </summary>
        public override string DefaultExtension
        {
            get { return "pdf"; }
        }

        /// <summary>
        /// Gets format name.
        /// </summary>
        public override string FormatName
        {
            get { return Strings.ExportPdf; }
        }

        /// <summary>
        /// Gets <see cref="PdfOptionsForm"/>.
        /// </summary>
        public override Type OptionsFormClass
        {
            get { return typeof(PdfOptionsForm); }
        }

        /// <summary>
        /// Gets supported <see cref="DocumentInfo"/> fields.
        /// </summary>
        public override DocumentInfoFields SupportedDocumentInfoFields
        {
            get
            {
                return DocumentInfoFields.Title | DocumentInfoFields.Author | DocumentInfoFields.Subject |
                    DocumentInfoFields.Creator | DocumentInfoFields.Keywords;
            }
        }
    }
}
