// Grants of the shared C1.Util.Localization assembly: each user appends one line with `echo >>`.
using System.Runtime.CompilerServices;
[assembly: InternalsVisibleTo("Infrastructure.Tests")]
[assembly: InternalsVisibleTo("AppRoot")]
