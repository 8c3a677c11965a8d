// The namespaces the preview's files (the pane, the preview control, the tools) import and take no type from:
// this edition's resources, forms, export and UI namespaces, and the other libraries the older edition
// previewed or opened dialogs of (calculator, dialogs, reports). Empty namespaces put
// nothing into the assembly.
namespace C1.Win.FenleVel.Resources { }
namespace C1.Win.FenleVel.Resources2 { }
namespace C1.Win.FenleVel.Properties { }
namespace C1.Win.FenleVel.Localization { }
namespace C1.Win.FenleVel.Forms { }
namespace C1.Win.FenleVel.UI { }
namespace C1.Win.FenleVel.Core { }
namespace C1.Win.FenleVel.Export.Fixed { }
namespace C1.Win.Calculator { }
namespace C1.Win.Dialogs { }
namespace C1.C1Report { }
