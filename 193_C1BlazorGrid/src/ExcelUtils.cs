using GrapeCity.Documents.Excel;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Utility class to help workbooks and templates, mainly.
    /// </summary>
    internal static class ExcelUtils
    {
        /// <summary>
        /// Create a workbook with license key included.
        /// </summary>
        /// <returns></returns>
        public static IWorkbook CreateBook()
        {
            // Every workbook is created through this one place so the license key is applied
            // consistently; callers should not construct Workbook directly.
            return new Workbook("<license-key>");
        }
    }
}
