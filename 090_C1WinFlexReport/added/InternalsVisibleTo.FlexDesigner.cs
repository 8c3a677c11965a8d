using System.Runtime.CompilerServices;

// The report designer library (121/236) works on the report model's internal members.
[assembly: InternalsVisibleTo("C1.Win.FlexReport.FlexDesigner")]
[assembly: InternalsVisibleTo("FlexDesigner.Tests")]
