// Namespaces named by using directives of the legacy chart field's files whose types those files do not use.
global using Reflection = System.Reflection; // [Reflection.Obfuscation] of ChartLineStyle and ChartSymbolStyle
namespace C1.Win.FlexReport.Design.Strings { }
namespace C1.Win.FlexReport.Buffer { }
namespace C1.Win.FlexReport.ExpressionCustomizable { }
namespace C1.C1Report { }
namespace C1.Win.Design { }
namespace C1.Win.Document.Designers { }
namespace C1.Win.C1Chart3DBase { }
