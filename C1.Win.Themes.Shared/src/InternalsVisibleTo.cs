using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.Input.DbNavigator")]
[assembly: InternalsVisibleTo("C1.Win.Accordion")]
[assembly: InternalsVisibleTo("C1.Win.C1Themes")]
[assembly: InternalsVisibleTo("C1.Win.Themes")]
[assembly: InternalsVisibleTo("WinForms.Tests")]
[assembly: InternalsVisibleTo("C1.Win.C1Chart")]
[assembly: InternalsVisibleTo("C1.Win.C1Chart3D")]
