/*
 * Adds SaveAsync extension methods to FlexGrid that write the grid to an Excel-format file or
 * stream. Each overload builds a new Exporter over the grid and awaits its SaveGridExcel, passing
 * every option through unchanged.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using GrapeCity.Documents.Excel;
using BELVIVAN.Core;

namespace BELVIVAN.Grid
{
    public static class Extensions
    {
        public static async Task SaveAsync(this FlexGrid grid, string fileName, string sheetName, SaveFileFormat saveFileFormat, GridRowColRanges rows = null, GridRowColRanges columns = null, GridHeadersVisibility headers = GridHeadersVisibility.None, bool merged = false, bool formatted = false, bool renderImages = false, System.Drawing.Printing.PrinterSettings printerSettings = null)
        {
            // A new Exporter is made on each call, so no exporter state carries over from one save
            // to the next.
            await new Exporter(grid).SaveGridExcel(fileName, sheetName, saveFileFormat, rows, columns, headers, merged, formatted, renderImages, printerSettings);
        }
        /// <summary>
        /// The stream overload has the same defaults and forwarding as the file version; only the
        /// destination differs.
        /// </summary>
        public static async Task SaveAsync(this FlexGrid grid, System.IO.Stream stream, string sheetName, SaveFileFormat saveFileFormat, GridRowColRanges rows = null, GridRowColRanges columns = null, GridHeadersVisibility headers = GridHeadersVisibility.None, bool merged = false, bool formatted = false, bool renderImages = false, System.Drawing.Printing.PrinterSettings printerSettings = null)
        {
            await new Exporter(grid).SaveGridExcel(stream, sheetName, saveFileFormat, rows, columns, headers, merged, formatted, renderImages, printerSettings);
        }
    }
}
