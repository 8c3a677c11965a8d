// The reader's classes are internal (its public document class is not in the tree); the example and tests reach them here.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Pdf.Tests")]
[assembly: InternalsVisibleTo("PdfExample")]
