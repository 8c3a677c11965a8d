// Grants of the shared C1.Util.Localization assembly: each user appends one line with `echo >>`.
using System.Runtime.CompilerServices;
[assembly: InternalsVisibleTo("Infrastructure.Tests")]
[assembly: InternalsVisibleTo("AppRoot")]
[assembly: InternalsVisibleTo("BELVIVAN.Schedule.Design")]
[assembly: InternalsVisibleTo("C1.Win.Input.DbNavigator")]
[assembly: InternalsVisibleTo("BELVIVAN.PrintDocument.VisualStudio.Design")]
[assembly: InternalsVisibleTo("C1.Win.Input.DbNavigator")]
[assembly: InternalsVisibleTo("C1.Win.C1Themes")]
[assembly: InternalsVisibleTo("C1.Win.ExpressionEditor")]
[assembly: InternalsVisibleTo("C1.Win.Accordion")]
[assembly: InternalsVisibleTo("C1.Win.C1Chart3D")]
