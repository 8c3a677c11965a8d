using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Layout;

// Fills a C1DashboardLayout with four items in a flow layout, then, once shown, turns the flow
// top-down and switches to the grid and split layouts, printing where the items stand each time.
// With an argument the form is drawn into that PNG file and closed.
static class Program
{
    static void Print(C1DashboardLayout layout, string title)
    {
        Application.DoEvents();
        Console.Write(title + ":");
        foreach (DashboardItem item in layout.Items)
            Console.Write(" " + item.Id + ((Control)item.ItemContainer).Bounds);
        Console.WriteLine();
    }

    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "C1DashboardLayout", ClientSize = new Size(640, 420) };
        C1DashboardLayout layout;
        try { layout = new C1DashboardLayout(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            layout = new C1DashboardLayout();
        }
        layout.Dock = DockStyle.Fill;
        layout.LayoutType = LayoutType.Flow;
        form.Controls.Add(layout);
        foreach (var name in new[] { "Sales", "Orders", "Stock", "Returns" })
        {
            var item = layout.Items.Add(name, new Control[] { new Label { Text = name + " chart", Dock = DockStyle.Fill } });
            layout.SetCaption(item.ItemContainer, name);
        }
        layout.Styles.ItemContainer.Padding = 4;

        form.Shown += (s, e) =>
        {
            Print(layout, "Flow left-to-right");
            layout.FlowLayoutControl.FlowDirection = FlowDirection.TopDown;
            Print(layout, "Flow top-down");
            layout.LayoutType = LayoutType.Grid;
            Print(layout, "Grid");
            layout.LayoutType = LayoutType.Split;
            Print(layout, "Split");
            if (args.Length > 0)
            {
                // The items are child windows, so the screen (Xvfb's under CI) is copied rather than one control drawn.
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
