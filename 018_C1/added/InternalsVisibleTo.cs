using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.Chart.Finance")]
[assembly: InternalsVisibleTo("C1.Win.Document")]
