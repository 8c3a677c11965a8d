using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Document.Tests")]
[assembly: InternalsVisibleTo("C1.Win.FlexReport")]
[assembly: InternalsVisibleTo("C1.Win.FlexReport.FlexDesigner")]
[assembly: InternalsVisibleTo("C1.FenleVel")]
[assembly: InternalsVisibleTo("C1.Win.TrueDBGrid")]
