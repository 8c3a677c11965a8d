using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using C1.Framework;
using System.Windows.Forms;
using C1.Win.DataFilter;

// Binds a C1DataFilter to a table of products; the filter generates one filter per column and draws
// them. Once the form is shown, the mouse ticks "Red" in the drawn Color checklist and drags the Price
// range's lower thumb to the middle of its slider; the list shows the rows the filter lets through.
// With an argument the form (the drawn filters beside the rows) is drawn into that PNG file and closed.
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

        var form = new Form { Text = "C1DataFilter", ClientSize = new Size(520, 620) };
        C1DataFilter filter;
        try { filter = new C1DataFilter(); }
        catch (LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            filter = new C1DataFilter();
        }
        filter.Dock = DockStyle.Left;
        filter.Width = 300;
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
            var view = filter.Controls.OfType<XView>().Single();
            var red = Walk(view.Element).First(x => x.Visible && x.GetType().Name == "CheckListItemElement"
                && Walk(x).OfType<TextElement>().Any(t => t.Text == "Red"));
            Mouse(view, "OnMouseDown", Middle(view, red));
            Mouse(view, "OnMouseUp", Middle(view, red));
            var slider = Walk(view.Element).First(x => x.Visible && x.GetType().Name == "RangeSliderElement");
            var thumb = slider.Children.Cast<Element>().First();
            var to = new Point(Middle(view, slider).X, Middle(view, thumb).Y);
            Mouse(view, "OnMouseDown", Middle(view, thumb));
            Mouse(view, "OnMouseMove", to);
            Mouse(view, "OnMouseUp", to);
            var price = filter.Filters.OfType<RangeFilter>().First(f => f.PropertyName == "Price");
            Console.WriteLine("Color: Red ticked; Price from " + price.LowerValue);
            ShowRows();
            foreach (var item in rows.Items)
                Console.WriteLine(item);
            if (args.Length > 0)
            {
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    rows.DrawToBitmap(bmp, rows.Bounds);
                    view.DrawToBitmap(bmp, new Rectangle(filter.Location, view.Size));
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }

    static System.Collections.Generic.IEnumerable<Element> Walk(Element e) => new[] { e }.Concat(e.Children.Cast<Element>().SelectMany(Walk));

    static Point Middle(XView view, Element e)
    {
        view.Element.Layout();
        var p = new Point(e.Width / 2, e.Height / 2);
        for (var a = e; a != null; a = a.Parent)
            p.Offset(a.X, a.Y);
        return p;
    }

    /// <summary>A left-button mouse event on the element view at p; the filter applies as the messages are pumped.</summary>
    static void Mouse(XView view, string method, Point p)
    {
        typeof(XViewLight).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
        for (int i = 0; i < 10; i++)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }
    }
}
