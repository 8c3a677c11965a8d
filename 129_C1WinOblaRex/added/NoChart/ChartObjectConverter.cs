using CrystalDecisions.ReportAppServer.ReportDefModel;

namespace C1.Win.OblaRex.Converters
{
    /// <summary>
    /// The chart converter's place while src/Converters/ChartObjectConverter.cs is out of the build (it converts to
    /// 090's chart field, built only with -p:ReportChartTrial=true, from the runtime's chart model, which the stand-in
    /// does not hold): a chart becomes the placeholder of an object that is not converted.
    /// </summary>
    internal class ChartObjectConverter : UnsupportedObjectConverter
    {
        internal ChartObjectConverter(ImportContext context, ISCRReportObject crObject)
            : base(context, crObject)
        {
        }
    }
}
