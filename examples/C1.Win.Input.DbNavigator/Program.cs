using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.Input.DbNavigator;
using C1.Win.Themes;

// Binds a C1DbNavigator and a grid to one table and themes the form with the Sea theme through
// C1ThemeController (C1.Win.Themes); once shown, moves, adds and edits a record
// through the navigator. With an argument the form is drawn into that PNG file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var table = new DataTable("Products");
        table.Columns.Add("Name");
        table.Columns.Add("Price", typeof(decimal));
        table.Rows.Add("Chai", 18m);
        table.Rows.Add("Chang", 19m);
        table.Rows.Add("Aniseed Syrup", 10m);

        var form = new Form { Text = "C1DbNavigator", ClientSize = new Size(520, 220) };
        var grid = new DataGridView { Dock = DockStyle.Fill, DataSource = table };
        C1DbNavigator nav;
        try { nav = new C1DbNavigator(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            nav = new C1DbNavigator();
        }
        nav.Dock = DockStyle.Top;
        nav.Height = 30;
        nav.DataSource = table;
        form.Controls.Add(grid);
        form.Controls.Add(nav);
        var theme = new C1Theme();
        theme.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sea.c1theme"));
        C1ThemeController.ApplyThemeToControlTree(form, theme);

        form.Shown += (s, e) =>
        {
            nav.RecordPosition = 1;
            nav.AddRecord();
            ((DataRowView)nav.Record)["Name"] = "Chef Anton's Gumbo Mix";
            nav.Apply();
            Console.WriteLine($"Record {nav.RecordPosition + 1} of {nav.RecordCount}: {((DataRowView)nav.Record)["Name"]}");
            Console.WriteLine($"Theme {theme.Name}: navigator {nav.Styles.Common.BackColor.Name}");
            if (args.Length > 0)
            {
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    foreach (Control c in form.Controls)
                        c.DrawToBitmap(bmp, c.Bounds);
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
