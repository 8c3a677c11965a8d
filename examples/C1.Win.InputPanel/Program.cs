using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.InputPanel;

// Binds an input panel to a table of three products: the panel builds a header, a navigator and a
// label and an input for each column. The example then moves to the second record, changes its
// name and price in their boxes and moves on, and prints the table's rows before and after.
// With an argument the form is drawn into that PNG file and closed.
static class Program
{
    static DataTable Products()
    {
        var table = new DataTable("Products");
        table.Columns.Add("ProductName", typeof(string));
        table.Columns.Add("UnitPrice", typeof(decimal));
        table.Columns.Add("UnitsInStock", typeof(int));
        table.Columns.Add("Discontinued", typeof(bool));
        table.Columns.Add("FirstSold", typeof(DateTime));
        table.Rows.Add("Chai", 18m, 39, false, new DateTime(2020, 1, 6));
        table.Rows.Add("Chang", 19m, 17, false, new DateTime(2021, 3, 15));
        table.Rows.Add("Aniseed Syrup", 10m, 13, true, new DateTime(2019, 11, 2));
        return table;
    }

    static void Print(DataTable table, string title)
    {
        Console.WriteLine(title + ":");
        foreach (DataRow row in table.Rows)
            Console.WriteLine("  " + string.Join(" | ", row.ItemArray));
    }

    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "GaldaZoPanel", ClientSize = new Size(420, 330) };
        GaldaZoPanel panel;
        try { panel = new GaldaZoPanel(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            panel = new GaldaZoPanel();
        }
        panel.Dock = DockStyle.Fill;
        form.Controls.Add(panel);

        DataTable table = Products();
        Print(table, "Before");
        panel.DataSource = table;
        foreach (InputComponent item in panel.Items)
            Console.WriteLine("  " + item.GetType().Name + " " + item.Text);

        form.Shown += (s, e) =>
        {
            CurrencyManager cm = (CurrencyManager)panel.BindingContext[table];
            cm.Position = 1;
            Application.DoEvents();
            InputTextBox name = null;
            InputNumericBox price = null;
            foreach (InputComponent item in panel.Items)
            {
                if (name == null) name = item as InputTextBox;
                if (price == null) price = item as InputNumericBox;
            }
            Console.WriteLine("Record " + cm.Position + ": " + name.Text + ", " + price.Value);
            // Typing goes into the focused box; leaving it validates the box and writes its value.
            name.Focus();
            name.Text = "Chang Tea";
            price.Focus();
            price.Value = 21.5m;
            name.Focus();
            cm.Position = 2;
            Application.DoEvents();
            Print(table, "After");
            Console.WriteLine("Record " + cm.Position + ": " + name.Text + ", " + price.Value);
            panel.Refresh();
            Application.DoEvents();
            if (args.Length > 0)
            {
                // The panel's text boxes are child windows, so the screen (Xvfb's under CI) is copied.
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                using (var g = Graphics.FromImage(bmp))
                {
                    g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, form.ClientSize);
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
