// Grants of the licensing framework stand-in: each user appends one line with `echo >>`.
using System.Runtime.CompilerServices;
[assembly: InternalsVisibleTo("C1.Util.Licensing")]
[assembly: InternalsVisibleTo("Infrastructure.Tests")]
[assembly: InternalsVisibleTo("C1.Win.Input.DbNavigator")]
