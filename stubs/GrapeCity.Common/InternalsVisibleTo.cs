// Grants of the licensing framework stand-in: each user appends one line with `echo >>`.
using System.Runtime.CompilerServices;
[assembly: InternalsVisibleTo("C1.Util.Licensing")]
[assembly: InternalsVisibleTo("Infrastructure.Tests")]
[assembly: InternalsVisibleTo("C1.Win.Input.DbNavigator")]
[assembly: InternalsVisibleTo("C1.WinUI.Core")]
[assembly: InternalsVisibleTo("C1.WinUI.Input")]
[assembly: InternalsVisibleTo("C1.WinUI.DataPager")]
[assembly: InternalsVisibleTo("C1.WinUI.Accordion")]
[assembly: InternalsVisibleTo("C1.WinUI.Calendar")]
[assembly: InternalsVisibleTo("BELVIVAN.Input")]
[assembly: InternalsVisibleTo("BELVIVAN.ExpressionEditor")]
[assembly: InternalsVisibleTo("C1.Win.ExpressionEditor")]
[assembly: InternalsVisibleTo("C1.Win.C1Chart")]
