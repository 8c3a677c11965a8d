using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Pdf")]
[assembly: InternalsVisibleTo("C1.Win.Map")]
[assembly: InternalsVisibleTo("C1.Win.Document")]
[assembly: InternalsVisibleTo("C1.Win.FlexViewer")]
[assembly: InternalsVisibleTo("C1.Win.FlexReport")]
[assembly: InternalsVisibleTo("C1.Win.FlexReport.FlexDesigner")]
[assembly: InternalsVisibleTo("C1.Win.OblaRex")]
