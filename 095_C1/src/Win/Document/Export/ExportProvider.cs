using System;

namespace C1.Win.Document.Export
{
    /// <summary>
    /// Describes an export format and creates filters for it.
    /// </summary>
    public abstract partial class ExportProvider
    {
        /// <summary>
        /// Gets the user-friendly name of the export format.
        /// </summary>
        public abstract string FormatName { get; }

        /// <summary>
        /// Gets the default file extension of the export format.
        /// </summary>
        public abstract string DefaultExtension { get; }

        /// <summary>
        /// Creates a new filter for the export format.
        /// </summary>
        /// <returns>The new filter.</returns>
        public abstract ExportFilter NewExporter();

        /// <summary>
        /// Internal so that only this assembly can derive providers; outside code uses the shared
        /// instances below.
        /// </summary>
        internal ExportProvider()
        {
        }

        /// <summary>
        /// Gets the document info fields supported by the export format.
        /// </summary>
        public virtual DocumentInfoFields SupportedDocumentInfoFields
        {
            get
            {
                // The default advertises no document info fields, so a format that supports any of
                // them has to override this.
                return DocumentInfoFields.None;
            }
        }

        /// <summary>
        /// Gets the type of the options form, or null if there is none.
        /// </summary>
        public virtual Type OptionsFormClass
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a flag that indicates whether the options form can be shown.
        /// </summary>
        public virtual bool CanShowOptions
        {
            get
            {
                // This follows OptionsFormClass, so a provider that returns a form type can show
                // options without overriding this property.
                return OptionsFormClass != null;
            }
        }

        /// <summary>
        /// These are shared single instances. Filters return them from their ExportProvider
        /// property, so comparing a filter's provider with these fields works by reference.
        /// </summary>
        public static readonly HtmlExportProvider HtmlExportProvider = new HtmlExportProvider();
        public static readonly MetafileExportProvider MetafileExportProvider = new MetafileExportProvider();
        public static readonly PdfExportProvider PdfExportProvider = new PdfExportProvider();
        public static readonly C1PdfExportProvider PdfExportProviderC1Pdf = new C1PdfExportProvider();
        public static readonly RtfExportProvider RtfExportProvider = new RtfExportProvider();
        public static readonly DocxExportProvider DocxExportProvider = new DocxExportProvider();
        public static readonly XlsxExportProvider XlsxExportProvider = new XlsxExportProvider();
        public static readonly CsvExportProvider CsvExportProvider = new CsvExportProvider();
        public static readonly TiffExportProvider TiffExportProvider = new TiffExportProvider();
        public static readonly BmpExportProvider BmpExportProvider = new BmpExportProvider();
        public static readonly PngExportProvider PngExportProvider = new PngExportProvider();
        public static readonly JpegExportProvider JpegExportProvider = new JpegExportProvider();
        public static readonly GifExportProvider GifExportProvider = new GifExportProvider();
    }
}
