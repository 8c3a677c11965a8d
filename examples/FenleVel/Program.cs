// Fills a worksheet, saves it as a BIFF8 worksheet stream and loads it back; with a path ending
// in ".xls" it saves the whole book as an .xls file (with a bold row of column titles under the
// data) and loads that back.
// With --export file.pdf|file.rtf|file.xls it exports a print document's pages instead (Export.cs).
// With --preview out.png it shows a print document in the print preview control, goes to page 2 and writes a PNG
// (Preview.cs).
// The spreadsheet classes are internal to C1.FenleVel (it grants this example access).
using System;
using System.Drawing;
using System.IO;
using C1.C1Excel;

class Program
{
    static void Main(string[] args)
    {
        if (args.Length > 1 && args[0] == "--export")
        {
            ExportExample.Run(args[1]);
            return;
        }
        if (args.Length > 1 && args[0] == "--preview")
        {
            PreviewExample.Run(args[1]);
            return;
        }
        string path = args.Length > 0 ? args[0] : "sheet.biff";
        var book = new C1XLBook();
        XLSheet sheet = book.Sheets[0];
        var money = new XLStyle(book) { Format = "0.00" };
        var date = new XLStyle(book) { Format = "yyyy-mm-dd" };

        string[] items = { "Paper", "Ink", "Stapler" };
        for (int i = 0; i < items.Length; i++)
        {
            sheet[i, 0].Value = items[i];
            sheet[i, 1].Value = (i + 1) * 3;
            sheet[i, 2].SetValue(1.25 * (i + 1), money);
            sheet[i, 3].SetValue(new DateTime(2024, 1, 10 + i), date);
        }
        sheet[0, 4].Hyperlink = "http://localhost/paper";

        XLSheet loaded;
        if (path.EndsWith(".xls", StringComparison.OrdinalIgnoreCase))
        {
            sheet.Name = "Supplies";
            var bold = new XLStyle(book) { Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold) };
            string[] titles = { "Item", "Count", "Price", "Ordered" };
            for (int c = 0; c < titles.Length; c++)
                sheet[items.Length, c].SetValue(titles[c], bold);
            book.Save(path);
            Console.WriteLine("Saved {0} ({1} bytes)", path, new FileInfo(path).Length);

            var copy = new C1XLBook();
            copy.Load(path);
            loaded = copy.Sheets[0];
            Console.WriteLine("Sheet {0}, bold titles: {1}", loaded.Name, loaded[items.Length, 0].Style.Font.Bold);
        }
        else
        {
            using (var fs = File.Create(path))
                sheet.Save(new BiffWriter(fs));
            Console.WriteLine("Saved {0} ({1} bytes)", path, new FileInfo(path).Length);

            loaded = new XLSheet(book);
            book.Sheets.Add(loaded);
            using (var fs = File.OpenRead(path))
                loaded.Load(new BiffReader(fs, fs.Length));
        }
        for (int r = 0; r < loaded.Rows.Count; r++)
        {
            var parts = new string[4];
            for (int c = 0; c < parts.Length; c++)
            {
                var cell = loaded.GetCell(r, c);
                parts[c] = cell == null ? "" : cell.Value is DateTime ? ((DateTime)cell.Value).ToString("yyyy-MM-dd") : cell.Text;
            }
            Console.WriteLine(string.Join(" | ", parts));
        }
    }
}
