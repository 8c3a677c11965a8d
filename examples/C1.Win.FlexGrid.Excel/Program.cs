using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.FlexGrid;

// Saves a C1FlexGrid bound to a table of products (one name bold on yellow) to an .xlsx workbook
// and loads the workbook into a second grid beside it: the values and the style come back.
// With an argument the form is saved to that PNG file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var table = new DataTable("Products");
        table.Columns.Add("Name", typeof(string));
        table.Columns.Add("Price", typeof(decimal));
        table.Rows.Add("Chai", 18m);
        table.Rows.Add("Chang", 19m);
        table.Rows.Add("Aniseed Syrup", 10m);
        table.Rows.Add("Ikura", 31m);

        var form = new Form { Text = "C1FlexGrid Excel", ClientSize = new Size(520, 160) };
        var source = CreateGrid();
        source.Dock = DockStyle.Left;
        source.Width = 260;
        source.DataSource = table;
        var hot = source.Styles.Add("Hot");
        hot.Font = new Font(source.Font, FontStyle.Bold);
        hot.BackColor = Color.Yellow;
        source.SetCellStyle(2, source.Cols["Name"].Index, hot);

        var loaded = CreateGrid();
        loaded.Dock = DockStyle.Fill;
        form.Controls.Add(loaded);
        form.Controls.Add(source);

        string file = Path.Combine(Path.GetTempPath(), "FlexGridExcelExample.xlsx");
        source.SaveExcel(file, "Products");
        Console.WriteLine("Saved " + file + ": sheets " + string.Join(", ", source.LoadExcelSheetNames(file)));
        loaded.LoadExcel(file, "Products");
        for (int r = loaded.Rows.Fixed; r < loaded.Rows.Count; r++)
        {
            CellStyle style = loaded.GetCellStyle(r, 1);
            Console.WriteLine($"Loaded: {loaded[r, 1]} {loaded[r, 2]}" + (style != null && style.Font.Bold ? $" (bold on {style.BackColor.Name})" : ""));
        }

        form.Shown += (s, e) =>
        {
            if (args.Length > 0)
            {
                Application.DoEvents();
                // Taken from the screen, as the grid example does.
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    using (var g = Graphics.FromImage(bmp))
                        g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, bmp.Size);
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }

    static C1FlexGrid CreateGrid()
    {
        try { return new C1FlexGrid(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            return new C1FlexGrid();
        }
    }
}
