// Grants of the shared SmartAssembly.Attributes assembly: each user appends one line with `echo >>`.
using System.Runtime.CompilerServices;
[assembly: InternalsVisibleTo("Infrastructure.Tests")]
[assembly: InternalsVisibleTo("C1.Framework")]
[assembly: InternalsVisibleTo("C1.Win.Themes.Shared")]
[assembly: InternalsVisibleTo("C1.Win.Input.DbNavigator")]
[assembly: InternalsVisibleTo("C1.Util.Licensing")]
[assembly: InternalsVisibleTo("BELVIVAN.Themes")]
[assembly: InternalsVisibleTo("BELVIVAN.BarCode")]
