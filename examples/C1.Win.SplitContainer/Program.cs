using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.SplitContainer;

// Splits a form into a collapsible navigation panel on the left, a top panel and a content panel
// that fills the rest; once shown, widens the navigation panel and collapses the top panel.
// With an argument the form is drawn into that PNG file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "C1SplitContainer", ClientSize = new Size(480, 320) };
        C1SplitContainer split;
        try { split = new C1SplitContainer(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            split = new C1SplitContainer();
        }
        split.Dock = DockStyle.Fill;
        split.SplitterColor = Color.SteelBlue;
        var nav = new C1SplitterPanel { Text = "Navigation", Dock = PanelDockStyle.Left, Width = 120, KeepRelativeSize = false, Collapsible = true, MinWidth = 60 };
        var top = new C1SplitterPanel { Text = "Toolbar", Dock = PanelDockStyle.Top, Height = 60, KeepRelativeSize = false, Collapsible = true };
        var content = new C1SplitterPanel { Text = "Content", BackColor = Color.White };
        foreach (var p in new[] { nav, top, content })
        {
            p.Controls.Add(new Label { Text = p.Text + " area", Dock = DockStyle.Fill });
            split.Panels.Add(p);
        }
        form.Controls.Add(split);

        form.Shown += (s, e) =>
        {
            nav.Width = 160;
            top.Collapsed = true;
            foreach (var p in split.Panels)
                Console.WriteLine($"{p.Text}: {p.Dock} {p.Width}x{p.Height}{(p.Collapsed ? " collapsed" : "")}");
            if (args.Length > 0)
            {
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    // Mono draws a control without its children: the container, then each panel.
                    split.DrawToBitmap(bmp, split.Bounds);
                    foreach (var p in split.Panels)
                        if (p.Visible)
                            p.DrawToBitmap(bmp, p.Bounds);
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
