using GrapeCity.FlexReport;
using GrapeCity.FlexReport.DataProviders;
using GrapeCity.FlexReport.Definitions;

namespace C1.Win.FlexReport
{
}
