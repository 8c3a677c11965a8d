using GrapeCity.Documents.Excel;
using System;
using System.Drawing.Printing;
using System.IO;
using System.Threading.Tasks;


namespace C1.Blazor.Grid
{
    /// <summary>
    /// Entry points that add export to FlexGrid as extension methods. Each call builds a new
    /// Exporter for the grid, so no export state is shared between calls.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Performs the export to Excel document of the grid.
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="fileName">The destination file name.</param> 
        /// <param name="sheetName">Sheetname where the grid will be exported.</param>
        /// <param name="saveFileFormat">Excel format for export (Only accepts `GrapeCity.Documents.Excel.SaveFileFormat.Xlsx` or `GrapeCity.Documents.Excel.SaveFileFormat.CommaSeparatedValue`).</param>
        /// <param name="rows">If specified, only these rows will be exported, according to settings made in GridRowColRanges.Options.</param>
        /// <param name="columns">If specified, only these columns will be exported, according to settings made in GridRowColRanges.Options.</param>
        /// <param name="headers">Defines the headers to export, when <paramref name="rows"/> or <paramref name="columns"/> are indicated.</param>
        /// <param name="merged">If true: merged FlexGrid.Cells and (FlexGrid.AllowMerging = MergeRange.Cells) will be merged in Excel.</param>
        /// <param name="formatted">If true: TextAlign, Color and BackgroundColor style will be exported.</param>
        /// <param name="renderImages">If true: grid images will be exported to Excel.</param>
        /// <param name="printerSettings">Printer Settings x</param>
        public static async Task SaveAsync(
            this FlexGrid grid,
            string fileName,
            string sheetName,
            SaveFileFormat saveFileFormat,
            GridRowColRanges rows = null,
            GridRowColRanges columns = null,
            GridHeadersVisibility headers = GridHeadersVisibility.None,
            bool merged = false,
            bool formatted = false,
            bool renderImages = false,
            PrinterSettings printerSettings = null)
        {
            // Passes every argument through unchanged and awaits it, so any exception from the
            // export reaches the caller. A null rows or columns stays null here, and the Exporter
            // decides what that means.
            await new Exporter(grid).SaveGridExcel(fileName, sheetName, saveFileFormat, rows, columns, headers, merged, formatted, renderImages, printerSettings);
        }

        /// <summary>
        /// Performs the export to Excel document of the grid.
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="stream">The stream where file will be saved.</param>
        /// <param name="sheetName">Sheetname where the grid will be exported.</param>
        /// <param name="saveFileFormat">Excel format for export (Only accepts `GrapeCity.Documents.Excel.SaveFileFormat.Xlsx` or `GrapeCity.Documents.Excel.SaveFileFormat.CommaSeparatedValue`).</param>
        /// <param name="rows">if specified, only these rows will be exported, according to settings made in GridRowColRanges.Options.</param>
        /// <param name="columns">if specified, only these columns will be exported, according to settings made in GridRowColRanges.Options.</param>
        /// <param name="headers">Defines the headers to export, when rows or columns are indicated.</param>
        /// <param name="merged">If true: merged FlexGrid.Cells and (FlexGrid.AllowMerging = MergeRange.Cells) will be merged in Excel.</param>
        /// <param name="formatted">If true: TextAlign, Color and BackgroundColor style will be exported.</param>
        /// <param name="renderImages">If true: grid images will be exported to Excel.</param>
        /// <param name="printerSettings">Printer Settings x</param>
        public static async Task SaveAsync(
            this FlexGrid grid,
            Stream stream,
            string sheetName,
            SaveFileFormat saveFileFormat,
            GridRowColRanges rows = null,
            GridRowColRanges columns = null,
            GridHeadersVisibility headers = GridHeadersVisibility.None,
            bool merged = false,
            bool formatted = false,
            bool renderImages = false,
            PrinterSettings printerSettings = null)
        {
            // Same as the file overload, except the output goes to the caller's stream. The stream
            // is handed over as it is, and this method never disposes it, so the caller keeps
            // ownership and must close it.
            await new Exporter(grid).SaveGridExcel(stream, sheetName, saveFileFormat, rows, columns, headers, merged, formatted, renderImages, printerSettings);
        }
    }
}
