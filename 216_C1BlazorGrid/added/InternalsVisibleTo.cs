// The grid's tests reach the export's internal formatter (193's ExcelCellFormatter) and workbook helper.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BlazorGrid.Tests")]
