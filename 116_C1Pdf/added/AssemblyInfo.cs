// The reader's classes and the writer's inner parts are internal; the example and tests reach them here.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Pdf.Tests")]
[assembly: InternalsVisibleTo("PdfExample")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("C1.Win.Document")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("FenleVel.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Document.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("FlexReportExample")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("FlexReport.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("OblaRexExample")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("C1.FenleVel")]
