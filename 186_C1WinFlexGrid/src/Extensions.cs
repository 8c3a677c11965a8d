/*
 * Extension methods that give C1FlexGridBase load and save calls for delimited text and Excel
 * files or streams. Each call builds a fresh Importer or Exporter around the grid and forwards to
 * it, so no state is kept between calls. Shorter overloads fill in defaults: FileFlags.None, a
 * null sheet name, a null PrinterSettings or a fixed encoding.
 */
namespace C1.Win.FlexGrid
{
    using System.IO;
    using System.Text;
    using System.Drawing.Printing;

    public static class Extensions
    {
        #region C1FlexGridBase Extensions
        public static void LoadGrid(this C1FlexGridBase grid, string fileName, FileFormatEnum format, FileFlags flags, Encoding encoding)
        {
            // Importer.LoadGrid handles FileFormatEnum.Excel itself and sends it to the workbook
            // loader with the first worksheet, so the encoding matters only for the text formats.
            new Importer(grid).LoadGrid(fileName, format, flags, encoding);
        }

        public static void LoadGrid(this C1FlexGridBase grid, Stream stream, FileFormatEnum format, FileFlags flags, Encoding encoding)
        {
            new Importer(grid).LoadGrid(stream, format, flags, encoding);
        }

        public static void LoadGrid(this C1FlexGridBase grid, Stream stream, FileFormatEnum format, FileFlags flags)
        {
            // Without an encoding argument, text loads use ASCII; a byte order mark in the data
            // still takes precedence because Importer opens its StreamReader with BOM detection.
            new Importer(grid).LoadGrid(stream, format, flags, Encoding.ASCII);
        }

        public static void LoadGrid(this C1FlexGridBase grid, string fileName, FileFormatEnum format, FileFlags flags)
        {
            new Importer(grid).LoadGrid(fileName, format, flags, Encoding.ASCII);
        }

        public static void LoadGrid(this C1FlexGridBase grid, string fileName, FileFormatEnum format)
        {
            new Importer(grid).LoadGrid(fileName, format, FileFlags.None, Encoding.ASCII);
        }

        public static void LoadExcel(this C1FlexGridBase grid, string fileName, string sheetName, FileFlags flags)
        {
            new Importer(grid).LoadGridExcel(fileName, sheetName, flags);
        }

        public static void LoadExcel(this C1FlexGridBase grid, Stream stream, string sheetName, FileFlags flags)
        {
            new Importer(grid).LoadGridExcel(stream, sheetName, flags);
        }

        public static void LoadExcel(this C1FlexGridBase grid, string fileName, string sheetName)
        {
            // A null sheet name in these shorter overloads makes the importer read the first
            // worksheet.
            LoadExcel(grid, fileName, sheetName, FileFlags.None);
        }

        public static void LoadExcel(this C1FlexGridBase grid, string fileName, FileFlags flags)
        {
            LoadExcel(grid, fileName, null, flags);
        }

        public static void LoadExcel(this C1FlexGridBase grid, string fileName)
        {
            LoadExcel(grid, fileName, null, FileFlags.None);
        }

        public static string[] LoadExcelSheetNames(this C1FlexGridBase grid, string fileName)
        {
            // The grid argument is unused; the names come from a separately opened workbook, in
            // worksheet order.
            return Importer.LoadExcelSheetNames(fileName);
        }

        public static string[] LoadExcelSheetNames(this C1FlexGridBase grid, Stream stream)
        {
            return Importer.LoadExcelSheetNames(stream);
        }

        public static void SaveGrid(this C1FlexGridBase grid, string fileName, FileFormatEnum format, FileFlags flags, Encoding encoding)
        {
            new Exporter(grid).SaveGrid(fileName, format, flags, encoding);
        }

        public static void SaveGrid(this C1FlexGridBase grid, Stream stream, FileFormatEnum format, FileFlags flags, Encoding encoding)
        {
            new Exporter(grid).SaveGrid(stream, format, flags, encoding);
        }

        public static void SaveGrid(this C1FlexGridBase grid, Stream stream, FileFormatEnum format, FileFlags flags)
        {
            // Stream saves without an encoding default to ASCII, while the file-name overloads
            // below default to UTF8.
            new Exporter(grid).SaveGrid(stream, format, flags, Encoding.ASCII);
        }

        public static void SaveGrid(this C1FlexGridBase grid, string fileName, FileFormatEnum format, FileFlags flags)
        {
            // Chains through the five-argument overload, so a file save given only format and
            // flags writes UTF8.
            SaveGrid(grid, fileName, format, flags, Encoding.UTF8);
        }

        public static void SaveGrid(this C1FlexGridBase grid, string fileName, FileFormatEnum format)
        {
            SaveGrid(grid, fileName, format, FileFlags.None);
        }

        public static void SaveExcel(this C1FlexGridBase grid, string fileName, string sheetName, FileFlags flags, PrinterSettings ps)
        {
            new Exporter(grid).SaveGridExcel(fileName, sheetName, flags, ps);
        }

        /// <summary>
        /// Only this stream overload makes PrinterSettings optional; the file-name overloads
        /// without it pass null explicitly.
        /// </summary>
        public static void SaveExcel(this C1FlexGridBase grid, Stream stream, string sheetName, FileFlags flags, PrinterSettings? ps = null)
        {
            new Exporter(grid).SaveGridExcel(stream, sheetName, flags, ps);
        }

        public static void SaveExcel(this C1FlexGridBase grid, string fileName, string sheetName, FileFlags flags)
        {
            new Exporter(grid).SaveGridExcel(fileName, sheetName, flags, null);
        }

        public static void SaveExcel(this C1FlexGridBase grid, string fileName, string sheetName)
        {
            new Exporter(grid).SaveGridExcel(fileName, sheetName, FileFlags.None, null);
        }

        public static void SaveExcel(this C1FlexGridBase grid, string fileName, FileFlags flags)
        {
            new Exporter(grid).SaveGridExcel(fileName, null, flags, null);
        }

        public static void SaveExcel(this C1FlexGridBase grid, string fileName)
        {
            new Exporter(grid).SaveGridExcel(fileName, null, FileFlags.None, null);
        }

        #endregion
    }
}
