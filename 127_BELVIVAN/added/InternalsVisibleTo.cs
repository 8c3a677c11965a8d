using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Ssrs.Tests")]
[assembly: InternalsVisibleTo("C1.Win.Ssrs")]
[assembly: InternalsVisibleTo("C1.Win.Document")]
