using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1Themes;

// Registers the Ocean theme from its file, lets a C1ThemeController theme a small form, then
// saves the theme as a compressed copy. With an argument the form is drawn into that PNG file
// and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        string name = C1ThemeController.RegisterTheme(Path.Combine(dir, "Ocean.c1theme"));

        var form = new Form { Text = "C1ThemeController", ClientSize = new Size(360, 160) };
        var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(12) };
        var label = new Label { Text = "Theme: " + name, Dock = DockStyle.Top, Height = 30, TextAlign = ContentAlignment.MiddleCenter };
        var box = new TextBox { Text = "Themed text box", Dock = DockStyle.Top };
        panel.Controls.Add(box);
        panel.Controls.Add(label);
        form.Controls.Add(panel);

        C1ThemeController controller;
        try { controller = new C1ThemeController(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first component of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            controller = new C1ThemeController();
        }
        foreach (Control c in new Control[] { panel, label, box })
            controller.SetTheme(c, name);

        form.Shown += (s, e) =>
        {
            Console.WriteLine($"Panel {panel.BackColor.Name}, label {label.BackColor.Name}/{label.ForeColor.Name}, text box {box.BackColor.Name}");
            string copy = Path.Combine(Path.GetTempPath(), name + "." + C1Theme.CompressedExt);
            C1ThemeController.GetThemeByName(name, true).Save(copy);
            Console.WriteLine("Saved " + copy + " (" + C1Theme.GetThemeName(copy) + ")");
            if (args.Length > 0)
            {
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    panel.DrawToBitmap(bmp, panel.Bounds);
                    foreach (Control c in panel.Controls)
                        c.DrawToBitmap(bmp, c.Bounds);
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
