using System;
using System.ComponentModel;

namespace C1.FenleVel.Export
{
    /// <summary>
    /// <para>Represents a provider that converts preview document into xls format and saves it to a file or stream.</para>
    /// </summary>
    /// <remarks>
    /// <para><b>XlsExportProvider</b> classes allow exporting C1PrintDocument to xls.
    /// Classes derived from <see cref="XlsExportProvider"/> can provide additional means
    /// for initialization of the exporter,
    /// or can support additional properties of the document, though limiting the set
    /// of supported formats or devices.</para>
    /// </remarks>
    public class XlsExportProvider : ComplexExportProvider
    {
        /// <overload>
        /// <para>Gets the new instance of the exporter.</para>
        /// </overload>
        /// <summary>
        /// <para>Gets the new instance of the exporter.</para>
        /// </summary>
        public override Exporter NewExporter()
        {
            return new XlsExporter();
        }

		/// <summary>
		/// Every output range type is accepted, so any page range of the document can be exported
		/// to xls.
		/// </summary>
		public override bool CanExportRange(OutputRangeTypeEnum range)
        {
            return true;
        }

        /// <summary>
        /// Sort key among export providers. The xlsx provider returns 20, one less than this, so
        /// any ordering by this value places xlsx ahead of xls.
        /// </summary>
        public override int PreferredOrdinal
        {
            get { return 21; }
        }

        /// <summary>
        /// Gets the name of the defined format supported by the export provider.
        /// </summary>
        public override string FormatName
        {
            get { return Localization.Strings.Export.XlsFormatName; }
        }

        /// <summary>
        /// <para>Gets the common extension for files of the exported format.</para>
        /// </summary>
        public override string DefaultExtension
        {
            get { return "xls"; }
        }

        /// <summary>
        /// Gets the flags specifying the document information fields supported by the exporter.
        /// </summary>
        public override DocumentInfoFields SupportedDocumentInfoFields
        {
            // Author is the only document information field written to the workbook. Other fields
            // set on the document are not exported by this provider.
            get { return DocumentInfoFields.Author; }
        }

        /// <overload>
        /// <para>Gets a value indicating whether the exporter can write its output to a stream.</para>
        /// </overload>
        /// <summary>
        /// <para>Gets a value indicating whether the exporter can write its output to a stream.</para>
        /// </summary>
        public override bool CanExportToStream
        {
            get { return true; }
        }

        /// <overload>
        /// <para>Gets a value indicating whether the provider can show options form.</para>
        /// </overload>
        /// <summary>
        /// <para>Gets a value indicating whether the provider can show options form.</para>
        /// </summary>
        /// <remarks>
        /// <para>By default, XlsExportProvider shows the options form.
        /// This property may be overriden in descendant classes.</para>
        /// </remarks>
        public override bool CanShowOptions
        {
            get { return true; }
        }

        /// <overload>
        /// <para>Gets the default options UI class.</para>
        /// </overload>
        /// <summary>
        /// <para>Gets the default options UI class.</para>
        /// </summary>
        public override Type DefaultOptionsFormClass
        {
            // Derived providers that need different options should override this, as the xlsx
            // provider does.
            get { return typeof(XlsOptionsForm); }
        }

        /// <summary>
        /// Returning false tells the export machinery not to force document generation first. The
        /// caller must supply a document that is already generated, and derived classes inherit
        /// this behaviour unless they override it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override bool ShouldEnsureGeneratedDocument
        {
            get
            {
                return false;
            }
        }
    }
}
