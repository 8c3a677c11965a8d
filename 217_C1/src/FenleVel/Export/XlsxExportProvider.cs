using System;

namespace C1.FenleVel.Export
{
    /// <summary>
    /// Reuses every xls setting except the exporter mode, ordinal, name, extension and options
    /// form. Range, stream, author and generation behaviour are inherited unchanged.
    /// </summary>
    public class XlsxExportProvider : XlsExportProvider
    {
        /// <summary>
        /// <para>Gets the new instance of the exporter.</para>
        /// </summary>
        public override Exporter NewExporter()
        {
            // The same exporter class writes the open XML format when OpenXmlDocument is set.
            return new XlsExporter() { OpenXmlDocument = true };
        }

        public override int PreferredOrdinal
        {
            get { return 20; }
        }

        /// <summary>
        /// Gets the name of the defined format supported by the export provider.
        /// </summary>
        public override string FormatName
        {
            get { return Localization.Strings.Export.XlsxFormatName; }
        }

        /// <summary>
        /// <para>Gets the common extension for files of the exported format.</para>
        /// </summary>
        public override string DefaultExtension
        {
            get { return "xlsx"; }
        }


        /// <summary>
        /// Gets the default options UI class.
        /// </summary>
        public override Type DefaultOptionsFormClass
        {
            // Keeps xlsx from showing the xls options form inherited from the base class.
            get { return typeof(XlsxOptionsForm); }
        }
    }
}
