// Grants of the shared C1.Util.Licensing assembly: each user appends one line with `echo >>`.
using System.Runtime.CompilerServices;
[assembly: InternalsVisibleTo("Infrastructure.Tests")]
[assembly: InternalsVisibleTo("BELVIVAN.Controls.Design")]
[assembly: InternalsVisibleTo("C1.Win.Input.DbNavigator")]
