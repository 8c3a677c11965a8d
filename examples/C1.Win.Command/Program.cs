using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command;

// Builds a main menu (File: Open, Bold, Exit) and a toolbar (Open, Bold) from the commands of a
// command holder, and a docking tab with three pages. Once shown it clicks Open through the toolbar
// link, toggles Bold, disables Open, selects the last page of the docking tab and opens a radial menu
// (Cut, Copy, Paste) in the middle of the form; a right click on a page opens it at the mouse.
// With an argument the form is drawn into that PNG file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "C1.Win.Command", ClientSize = new Size(420, 300) };
        CalviNixHolder holder;
        try { holder = new CalviNixHolder(); }
        catch (LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            holder = new CalviNixHolder();
        }
        holder.Owner = form;

        var open = new CalviNix { Text = "&Open" };
        var bold = new CalviNix { Text = "&Bold", CheckAutoToggle = true };
        var exit = new CalviNix { Text = "E&xit" };
        var file = new CalviNixMenu { Text = "&File" };
        foreach (var c in new CalviNix[] { open, bold, exit, file })
            holder.Commands.Add(c);
        open.Click += (s, e) => Console.WriteLine("Clicked: Open");
        bold.CheckedChanged += (s, e) => Console.WriteLine("Bold checked: " + bold.Checked);
        exit.Click += (s, e) => form.Close();
        file.CommandLinks.Add(new CalviNixLink(open));
        file.CommandLinks.Add(new CalviNixLink(bold));
        file.CommandLinks.Add(new CalviNixLink(exit));

        var tab = new C1DockingTab { Dock = DockStyle.Fill };
        foreach (var name in new[] { "Explorer", "Output", "Properties" })
        {
            var page = new C1DockingTabPage { Text = name };
            page.Controls.Add(new Label { Text = name + " content", Dock = DockStyle.Fill });
            tab.TabPages.Add(page);
        }
        var toolBar = new C1ToolBar { CommandHolder = holder };
        var openLink = new CalviNixLink(open) { ButtonLook = ButtonLookFlags.Text };
        toolBar.CommandLinks.Add(openLink);
        toolBar.CommandLinks.Add(new CalviNixLink(bold) { ButtonLook = ButtonLookFlags.Text });
        var mainMenu = new C1MainMenu { CommandHolder = holder, Dock = DockStyle.Top };
        mainMenu.CommandLinks.Add(new CalviNixLink(file));
        form.Controls.Add(tab);
        var dock = new CalviNixDock { Dock = DockStyle.Top };
        dock.Controls.Add(toolBar);
        form.Controls.Add(dock);
        form.Controls.Add(mainMenu);

        // A radial menu with three items: a right click on a page opens it at the mouse; choosing an item
        // prints its text.
        var radial = new C1RadialMenu { UseAnimation = false };
        foreach (var name in new[] { "Cut", "Copy", "Paste" })
        {
            var item = new RadialMenuItem { Text = name };
            item.Click += (s, e) => Console.WriteLine("Radial item clicked: " + ((RadialMenuItem)s).Text);
            radial.Items.Add(item);
        }
        radial.MenuClosed += (s, e) => Console.WriteLine("Radial menu closed");
        foreach (C1DockingTabPage page in tab.TabPages)
            page.Controls[0].MouseUp += (s, e) =>
            {
                if (e.Button == MouseButtons.Right)
                    radial.ShowMenu(form, Cursor.Position, expand: true);
            };

        form.Shown += (s, e) =>
        {
            open.PerformClick();
            bold.PerformClick();
            open.Enabled = false;
            Console.WriteLine("Open link enabled: " + openLink.Enabled);
            tab.SelectedIndex = 2;
            Console.WriteLine("Selected page: " + tab.SelectedTab.Text);
            radial.ShowMenu(form, form.PointToScreen(new Point(210, 150)), expand: true);
            Console.WriteLine("Radial menu shown: " + radial.Visible + ", expanded: " + radial.Expanded + ", items: " + radial.Items.Count);
            if (args.Length > 0)
            {
                radial.HideMenu();
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    foreach (Control c in new Control[] { tab, dock, mainMenu })
                        c.DrawToBitmap(bmp, c.Bounds);
                    toolBar.DrawToBitmap(bmp, new Rectangle(dock.Left + toolBar.Left, dock.Top + toolBar.Top, toolBar.Width, toolBar.Height));
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
