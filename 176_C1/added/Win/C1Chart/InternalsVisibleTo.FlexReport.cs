// The report's legacy chart field (090) colours its series from this chart's theme palettes (ColorPalette.GetOfficeColors).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("C1.Win.FlexReport")]
