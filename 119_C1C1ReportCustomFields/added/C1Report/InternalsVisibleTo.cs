using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.C1Report.CustomFields")]
[assembly: InternalsVisibleTo("C1.Win.C1ReportDesigner")]
[assembly: InternalsVisibleTo("C1Report.Tests")]
