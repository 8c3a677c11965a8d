using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.Input")]
[assembly: InternalsVisibleTo("C1.Win.Input.Pickers")]
[assembly: InternalsVisibleTo("C1.Win.Accordion")]
[assembly: InternalsVisibleTo("C1.Win.FlexGrid")]
