// The report designer's legacy chart field designer (236) keeps the chart's visual effects as the field's text (SmartPainter.SaveToString).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("C1.Win.FlexReport.FlexDesigner")]
