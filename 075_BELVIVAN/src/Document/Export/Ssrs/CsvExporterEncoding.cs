/*
 * Four text encodings a CSV export can select, numbered 0 to 3 in declaration order.
 */
namespace BELVIVAN.Document.Export.Ssrs
{
    public enum CsvExporterEncoding
    {
        UTF8, UTF7, ASCII, Unicode
    }
}
