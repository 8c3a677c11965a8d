using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.Themes.Shared")]
[assembly: InternalsVisibleTo("C1.Win.Input.DbNavigator")]
[assembly: InternalsVisibleTo("C1.Win.Accordion")]
[assembly: InternalsVisibleTo("C1.Win.C1Themes")]
