// Namespaces named by using directives of 037's files whose types those files do not use (other editions' and
// newer editions' namespaces); declared so the directives resolve.
namespace BELVIVAN.Util { }
namespace BELVIVAN.Document.Drawing { }
namespace BELVIVAN.Document.Rendering { }
namespace BELVIVAN.Report.Export { }
namespace BELVIVAN.Report.Normalization { }
namespace BELVIVAN.Report.Outlines { }
namespace BELVIVAN.Report.ScriptEngine.VisualBasic { }
namespace BELVIVAN.Report.ToHtml { }
namespace C1.Report.Rendering { }
