// Namespaces named by using directives of the first-commit files whose types those files do not use
// (the maker's newer report definitions); declared so the directives resolve.
namespace GrapeCity.FlexReport { }
namespace GrapeCity.FlexReport.Definitions { }
namespace GrapeCity.FlexReport.DataProviders { }
// Namespaces of other editions named by using directives of the report's files, whose types those files do not use.
namespace C1.Win.Document.DocGen { }
namespace C1.Win.Document.Layout { }
namespace C1.Win.Document.Recordset { }
namespace C1.Win.Document.Script { }
namespace C1.Win.Document.Rendering { }
namespace C1.Win.Barcode { }
namespace C1.Win.C1Chart { }
namespace C1.Win.Converters { }
namespace C1.Win.Drawing.Configuration { }
namespace C1.Win.FlexChart { }
namespace C1.Win.Script.Util { }
namespace C1.Win.FlexReport.Chart { }
namespace C1.Win.FlexReport.FlexChart { }
namespace C1.Win.FlexReport.Enums { }
namespace C1.Win.FlexReport.ExcelNetStandard.Util { }
namespace C1.Win.FlexReport.Exceptions { }
namespace C1.Win.FlexReport.Localization { }
namespace C1.Win.FlexReport.Properties { }
namespace C1.Win.FlexReport.ScriptEngine.Library { }
namespace C1.Win.FlexReport.ScriptEngine.Runtime { }
namespace GrapeCity.FlexReport.Definitions.ScriptInternal { }
namespace C1.FenleVel { }
namespace C1.Win.FlexReport.Compiler { }
