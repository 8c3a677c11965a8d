using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.Accordion.Design.Server")]
[assembly: InternalsVisibleTo("C1.Win.Input.DbNavigator.Design.Server")]
[assembly: InternalsVisibleTo("C1.Win.TreeView.Design.Server")]
[assembly: InternalsVisibleTo("C1.Win.SplitContainer.Design.Server")]
[assembly: InternalsVisibleTo("C1.Win.Input.MultiSelect.Design.Server")]
[assembly: InternalsVisibleTo("C1.Win.Calendar.Design.Server")]
