using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.DataFilter;

// Binds a C1DataFilter to a table of products; the filter generates one filter per column. Once the
// form is shown, the Color checklist selects "Red" and the Price range is set to 10..100; the list
// shows the rows the filter lets through. With an argument the form is drawn into that PNG file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var table = new DataTable("Products");
        table.Columns.Add("Name", typeof(string));
        table.Columns.Add("Color", typeof(string));
        table.Columns.Add("Price", typeof(double));
        table.Columns.Add("InStock", typeof(bool));
        table.Rows.Add("Bolt", "Red", 2.0, false);
        table.Rows.Add("Gear", "Red", 40.0, false);
        table.Rows.Add("Nut", "Blue", 1.0, false);
        table.Rows.Add("Shaft", "Green", 75.0, false);
        table.Rows.Add("Wheel", "Red", 90.0, false);

        var form = new Form { Text = "C1DataFilter", ClientSize = new Size(360, 240) };
        C1DataFilter filter;
        try { filter = new C1DataFilter(); }
        catch (LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            filter = new C1DataFilter();
        }
        filter.Dock = DockStyle.Left;
        filter.DataSource = table;
        var rows = new ListBox { Dock = DockStyle.Fill };
        form.Controls.Add(rows);
        form.Controls.Add(filter);

        void ShowRows()
        {
            rows.Items.Clear();
            foreach (var row in filter.View)
                rows.Items.Add(string.Join(", ", table.Columns.Cast<DataColumn>().Select(c => row.GetType().GetProperty(c.ColumnName).GetValue(row))));
        }
        filter.FilterChanged += (s, e) => form.BeginInvoke((Action)ShowRows);
        ShowRows();
        Console.WriteLine("Filters: " + string.Join(", ", filter.Filters.Select(f => f.PropertyName + " (" + f.GetType().Name + ")")));

        form.Shown += (s, e) =>
        {
            var color = filter.Filters.OfType<ChecklistFilter>().First(f => f.PropertyName == "Color");
            color.Items.First(i => "Red".Equals(i.Value)).Selected = true;
            var price = filter.Filters.OfType<RangeFilter>().First(f => f.PropertyName == "Price");
            price.LowerValue = 10;
            // Applies the filters and returns when they are applied (here, on the UI thread).
            filter.ApplyFilter();
            ShowRows();
            foreach (var item in rows.Items)
                Console.WriteLine(item);
            if (args.Length > 0)
            {
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    rows.DrawToBitmap(bmp, rows.Bounds);
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
