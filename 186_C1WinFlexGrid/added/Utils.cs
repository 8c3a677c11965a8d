using GrapeCity.Documents.Excel;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Workbook helpers of the grid's Excel import and export.
    /// </summary>
    internal static class Utils
    {
        /// <summary>
        /// Every workbook the importer and exporter use is made here: a new workbook holding one
        /// empty sheet.
        /// </summary>
        public static IWorkbook CreateBook()
        {
            return new Workbook();
        }
    }
}
