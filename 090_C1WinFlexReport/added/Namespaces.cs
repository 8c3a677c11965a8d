// Namespaces named by using directives of the first-commit files whose types those files do not use
// (the maker's newer report definitions); declared so the directives resolve.
namespace GrapeCity.FlexReport { }
namespace GrapeCity.FlexReport.Definitions { }
namespace GrapeCity.FlexReport.DataProviders { }
