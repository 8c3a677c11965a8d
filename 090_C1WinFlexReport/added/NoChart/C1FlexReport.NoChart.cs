// The legacy import of a chart field (126's ImportLegacy calls it for a custom field of class ...Chart) when the legacy chart
// field is not built (it builds with -p:ReportChartTrial=true, which compiles C1FlexReport.PublicMembers.cs's own
// ImportChartField): such a report is refused, as an unloadable custom field is.
using System;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport
{
    public partial class C1FlexReport
    {
        private FieldBase ImportChartField(XmlNodeWrapperBase fieldNode, string typeName)
        {
            throw new NotSupportedException("The chart field (" + typeName + ") is not in this build of the report.");
        }
    }
}
