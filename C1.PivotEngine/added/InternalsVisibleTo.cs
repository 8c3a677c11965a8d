using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.FlexPivot")]
[assembly: InternalsVisibleTo("FlexPivot.Tests")]
[assembly: InternalsVisibleTo("BELVIVAN.Pivot")]
