// Fills a worksheet, saves it as a BIFF8 worksheet stream and loads it back.
// The spreadsheet classes are internal to C1.FenleVel (it grants this example access).
using System;
using System.IO;
using C1.C1Excel;

class Program
{
    static void Main(string[] args)
    {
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

        using (var fs = File.Create(path))
            sheet.Save(new BiffWriter(fs));
        Console.WriteLine("Saved {0} ({1} bytes)", path, new FileInfo(path).Length);

        var loaded = new XLSheet(book);
        book.Sheets.Add(loaded);
        using (var fs = File.OpenRead(path))
            loaded.Load(new BiffReader(fs, fs.Length));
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
