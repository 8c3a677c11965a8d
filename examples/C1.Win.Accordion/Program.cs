using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Accordion;

// Fills a C1Accordion with three pages, styles it and, once shown, expands the second page.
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
        acc.Styles.Pages.Header.Default.BackColor = Color.LightSteelBlue;
        acc.Styles.ActivePage.Header.Default.BackColor = Color.SteelBlue;
        form.Controls.Add(acc);

        form.Shown += (s, e) =>
        {
            acc.ExpandAt(1);
            for (int i = 0; i < acc.Pages.Count; i++)
                Console.WriteLine($"{acc.Pages[i].HeaderText}: {(acc.Pages[i].IsExpanded ? "expanded" : "collapsed")}");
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
