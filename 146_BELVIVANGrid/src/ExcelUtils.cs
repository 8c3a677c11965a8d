/*
 * Creates new GrapeCity Documents Excel workbooks, passing a fixed key string.
 */
using GrapeCity.Documents.Excel;

namespace BELVIVAN.Grid;

internal static class ExcelUtils
{
    public static IWorkbook CreateBook()
    {
        return new Workbook("YOUR-LICENSE-KEY");
    }
}
