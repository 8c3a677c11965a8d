using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.Accordion;
using C1.Win.Themes;

// Fills a C1Accordion with three pages, themes it with the Sea theme through C1ThemeController
// (C1.Win.Themes) and, once shown, expands the second page.
// With an argument the form is drawn into that PNG file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "C1Accordion", ClientSize = new Size(320, 360) };
        C1Accordion acc;
        try { acc = new C1Accordion(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            acc = new C1Accordion();
        }
        acc.Dock = DockStyle.Fill;
        foreach (var name in new[] { "Mail", "Calendar", "Contacts" })
        {
            var page = new C1AccordionPage(name);
            page.Controls.Add(new Label { Text = name + " content", Dock = DockStyle.Fill });
            acc.Pages.Add(page);
        }
        form.Controls.Add(acc);
        var theme = new C1Theme();
        theme.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sea.c1theme"));
        C1ThemeController.ApplyThemeToControlTree(form, theme);

        form.Shown += (s, e) =>
        {
            acc.ExpandAt(1);
            for (int i = 0; i < acc.Pages.Count; i++)
                Console.WriteLine($"{acc.Pages[i].HeaderText}: {(acc.Pages[i].IsExpanded ? "expanded" : "collapsed")}");
            Console.WriteLine($"Theme {theme.Name}: headers {acc.Styles.Pages.Header.Default.BackColor.Name}, active {acc.Styles.ActivePage.Header.Default.BackColor.Name}");
            if (args.Length > 0)
            {
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    acc.DrawToBitmap(bmp, acc.Bounds);
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
