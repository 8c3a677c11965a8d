using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1Report.Tests")]
