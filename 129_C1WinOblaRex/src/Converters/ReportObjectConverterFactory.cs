/*
 * Chooses the converter class for a Crystal report object from its Kind. Field headings are
 * handled like text. Every unlisted kind gets the placeholder converter.
 */
using CrystalDecisions.ReportAppServer.ReportDefModel;

namespace C1.Win.OblaRex.Converters
{
    internal class ReportObjectConverterFactory
    {
        public static ReportObjectConverter GetReportObjectConverter(ImportContext context, ISCRReportObject crObject)
        {
            switch (crObject.Kind)
            {
                case CrReportObjectKindEnum.crReportObjectKindField:
                    return new FieldObjectConverter(context, crObject);
                case CrReportObjectKindEnum.crReportObjectKindText:
                case CrReportObjectKindEnum.crReportObjectKindFieldHeading:
                    return new TextObjectConverter(context, crObject);
                case CrReportObjectKindEnum.crReportObjectKindLine:
                    return new LineObjectConverter(context, crObject);
                case CrReportObjectKindEnum.crReportObjectKindBox:
                    return new BoxObjectConverter(context, crObject);
                case CrReportObjectKindEnum.crReportObjectKindSubreport:
                    // When the current context is already a subreport, nested subreports are not
                    // imported and get the placeholder converter instead.
                    return context.IsSubReport ? new UnsupportedObjectConverter(context, crObject) : (ReportObjectConverter)new SubreportObjectConverter(context, crObject);
                case CrReportObjectKindEnum.crReportObjectKindPicture:
                    return new PictureObjectConverter(context, crObject);
                case CrReportObjectKindEnum.crReportObjectKindBlob:
                    return new BlobObjectConverter(context, crObject);
                case CrReportObjectKindEnum.crReportObjectKindChart:
                    return new ChartObjectConverter(context, crObject);
                // Any kind without a dedicated converter becomes a visible placeholder text field.
                default:
                    return new UnsupportedObjectConverter(context, crObject);
            }
        }
    }
}
