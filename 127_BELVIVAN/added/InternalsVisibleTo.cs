using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Ssrs.Tests")]
[assembly: InternalsVisibleTo("C1.Win.Ssrs")]
