using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.Accordion.Design.Server")]
[assembly: InternalsVisibleTo("C1.Win.Input.DbNavigator.Design.Server")]
[assembly: InternalsVisibleTo("C1.Win.TreeView.Design.Server")]
[assembly: InternalsVisibleTo("C1.Win.SplitContainer.Design.Server")]
[assembly: InternalsVisibleTo("C1.Win.Input.MultiSelect.Design.Server")]
[assembly: InternalsVisibleTo("C1.Win.Calendar.Design.Server")]
[assembly: InternalsVisibleTo("C1.Win.Map.Design.Server")]
[assembly: InternalsVisibleTo("C1.Win.Tile.Design.Server")]
[assembly: InternalsVisibleTo("C1.Win.Editor.Design.Server")]
[assembly: InternalsVisibleTo("C1.Win.Sizer.Design.Server")]
[assembly: InternalsVisibleTo("C1.Win.DataFilter.Design.Server")]
[assembly: InternalsVisibleTo("C1.Win.ExpressionEditor.Design.Server")]
