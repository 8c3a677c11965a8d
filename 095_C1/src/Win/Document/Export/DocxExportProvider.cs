/*
 * Supplies Word export by reusing the RTF provider's document-info fields and options form. It
 * creates a GsWordFilter with OpenXml on and uses the docx extension.
 */
namespace C1.Win.Document.Export
{
    public class DocxExportProvider : RtfExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new GsWordFilter() { OpenXml = true };
        }

        public override string DefaultExtension
        {
            get
            {
                return "docx";
            }
        }

        public override string FormatName
        {
            get
            {
                return Strings.ExportDocx;
            }
        }
    }
}
