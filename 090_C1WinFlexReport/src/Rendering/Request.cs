using GrapeCity.FlexReport;
using System.Security;
using System.Security.Permissions;
#if XPM
using GrapeCity;
#endif

namespace C1.Win.FlexReport.Rendering
{
}
