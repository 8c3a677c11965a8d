/*
 * Describes the RTF export format: it creates an RtfFilter with OpenXml off and reports the rtf
 * extension and the display name. It also lists the document-info fields the format can hold and
 * names RtfOptionsForm as its options dialog. DocxExportProvider derives from it and keeps the
 * fields and the form.
 */
namespace C1.Win.Document.Export
{
    using System;

    public class RtfExportProvider : ExportProvider
    {
        public override ExportFilter NewExporter()
        {
            return new RtfFilter() { OpenXml = false };
        }
        
        public override string DefaultExtension
        {
            get
            {
                return "rtf";
            }
        }

        public override string FormatName
        {
            get
            {
                return Strings.ExportRtf;
            }
        }

        public override DocumentInfoFields SupportedDocumentInfoFields
        {
            get
            {
                // Combines eleven document-info flags; fields outside this set are not offered for
                // this format or for docx.
                return
					C1.Win.Document.DocumentInfoFields.Author | C1.Win.Document.DocumentInfoFields.Comment |
					C1.Win.Document.DocumentInfoFields.Company | C1.Win.Document.DocumentInfoFields.CreationTime |
					C1.Win.Document.DocumentInfoFields.Creator | C1.Win.Document.DocumentInfoFields.Keywords |
					C1.Win.Document.DocumentInfoFields.Manager | C1.Win.Document.DocumentInfoFields.Operator |
					C1.Win.Document.DocumentInfoFields.RevisionTime | C1.Win.Document.DocumentInfoFields.Subject |
					C1.Win.Document.DocumentInfoFields.Title;
            }
        }

        public override Type OptionsFormClass
        {
            get { return typeof(RtfOptionsForm); }
        }
    }
}
