// The binary Excel provider the report engine (090) lists among its export providers (ExportProvider.
// XlsExportProvider), written from that caller beside XlsxExportProvider: its filter is XlsFilter with OpenXml off,
// the choice the Excel options form offers.
using System;
using C1.Win.Document.Util;

namespace C1.Win.Document.Export
{
    /// <summary>
    /// Exports to the binary XLS format.
    /// </summary>
    public class XlsExportProvider : ExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new XlsFilter() { OpenXml = false };
        }

        public override string DefaultExtension
        {
            get { return "xls"; }
        }

        public override string FormatName
        {
            get { return Strings.ExportXls; }
        }

        public override Type OptionsFormClass
        {
            get { return typeof(XlsOptionsForm); }
        }

        public override DocumentInfoFields SupportedDocumentInfoFields
        {
            get { return DocumentInfoFields.Author; }
        }
    }

    public abstract partial class ExportProvider
    {
        public static readonly XlsExportProvider XlsExportProvider = new XlsExportProvider();
    }
}
