using System;
using System.Drawing;
using System.Windows.Forms;
#if RIBBON120
// The newer edition (part 120, built by Ribbon120/RibbonExample120.csproj).
using C1.Win.Ribbon;
#else
using C1.Win.C1Ribbon;
#endif

// A form with a ribbon: an application menu, two tabs with groups of buttons, a toggle button and a combo box, the
// quick-access toolbar and a status bar. Clicking "Paste" counts in the status bar, as does choosing an item of the
// application menu; the second tab shows its own groups.
// With an argument the form is drawn into that PNG file (after switching to the second tab and back) and closed.
static class Program
{
    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            return create();
        }
    }

    // Mono's DrawToBitmap draws the control alone, so its children are drawn after it.
    static void Draw(Control c, Bitmap bmp, Point origin)
    {
        var bounds = new Rectangle(origin.X + c.Left, origin.Y + c.Top, c.Width, c.Height);
        c.DrawToBitmap(bmp, bounds);
        foreach (Control child in c.Controls)
            if (child.Visible)
                Draw(child, bmp, bounds.Location);
    }

    [STAThread]
    static void Main(string[] args)
    {
        // A plain form: C1RibbonForm draws its frame with Windows-only calls (glow windows, desktop composition).
        var form = new Form { Text = "C1.Win.Ribbon", ClientSize = new Size(640, 360) };
        var ribbon = Create(() => new C1Ribbon());
        var statusBar = Create(() => new C1StatusBar());
        // The style built from the ribbon's colour settings; the Office visual styles draw with theme images that the
        // tree does not hold.
        ribbon.VisualStyle = VisualStyle.Custom;
        statusBar.VisualStyle = VisualStyle.Custom;

        var newItem = new RibbonButton("New");
        var openItem = new RibbonButton("Open");
        ribbon.ApplicationMenu.LeftPaneItems.Add(newItem);
        ribbon.ApplicationMenu.LeftPaneItems.Add(openItem);

        var home = new RibbonTab("Home");
        var clipboard = new RibbonGroup("Clipboard");
        var paste = new RibbonButton("Paste");
        clipboard.Items.Add(paste);
        clipboard.Items.Add(new RibbonButton("Copy"));
        var font = new RibbonGroup("Font");
        var bold = new RibbonToggleButton { Text = "Bold" };
        var size = new RibbonComboBox { Text = "11" };
        size.Items.Add(new RibbonButton("9"));
        size.Items.Add(new RibbonButton("11"));
        font.Items.Add(bold);
        font.Items.Add(size);
        home.Groups.Add(clipboard);
        home.Groups.Add(font);

        var view = new RibbonTab("View");
        var zoom = new RibbonGroup("Zoom");
        zoom.Items.Add(new RibbonButton("Zoom In"));
        zoom.Items.Add(new RibbonButton("Zoom Out"));
        view.Groups.Add(zoom);

        ribbon.Tabs.Add(home);
        ribbon.Tabs.Add(view);
        ribbon.Qat.Items.Add(paste);

        var status = new RibbonLabel("Ready");
        statusBar.LeftPaneItems.Add(status);
        int pastes = 0;
        paste.Click += (s, e) => status.Text = "Pasted " + (++pastes) + " time(s)";
        newItem.Click += (s, e) => status.Text = "New chosen";
        openItem.Click += (s, e) => status.Text = "Open chosen";

        form.Controls.Add(ribbon);
        form.Controls.Add(statusBar);

        if (args.Length > 0)
        {
            form.Shown += (s, e) =>
            {
                ribbon.SelectedTab = view;
                Console.WriteLine("Selected tab: " + ribbon.SelectedTab.Text + ", groups: " + ribbon.SelectedTab.Groups.Count);
                ribbon.SelectedTab = home;
                Application.DoEvents();
                Console.WriteLine("Ribbon: " + ribbon.Bounds + ", status bar: " + statusBar.Bounds);
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    foreach (Control c in form.Controls)
                        Draw(c, bmp, Point.Empty);
                    bmp.Save(args[0]);
                }
                Console.WriteLine("Saved " + args[0]);
                form.Close();
            };
        }
        Application.Run(form);
    }
}
