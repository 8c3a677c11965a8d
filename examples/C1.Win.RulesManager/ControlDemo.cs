// The C1RulesManager control beside a C1FlexGrid bound to the same table: a rule is added through the
// control's own elements (the Add rule button, its formula editor, the Bold button and Apply), the
// grid's cells take its style; the rule's Delete button removes it again.
// Clicks go to the control's element view as mouse events at the element's place.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.CoditionalFormatting;
using C1.Win.FlexGrid;
using C1.Win.RulesManager;

static class ControlDemo
{
    public static IEnumerable<Element> Walk(Element e) => new[] { e }.Concat(e.Children.Cast<Element>().SelectMany(Walk));

    public static string NameOf(Element e) => e.GetType().GetProperty("Name", typeof(string))?.GetValue(e) as string;

    public static Element Named(XView view, string name)
    {
        view.Element.Layout();
        return Walk(view.Element).FirstOrDefault(e => e.Visible && NameOf(e) == name);
    }

    static Point Middle(XView view, Element e)
    {
        view.Element.Layout();
        var p = new Point(e.Width / 2, e.Height / 2);
        for (var a = e; a != null; a = a.Parent)
            p.Offset(a.X, a.Y);
        return p;
    }

    /// <summary>Moves the mouse over the middle of the element.</summary>
    public static void Hover(XView view, Element e)
    {
        var p = Middle(view, e);
        typeof(XViewLight).GetMethod("OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0) });
        Application.DoEvents();
    }

    /// <summary>Presses and releases the left mouse button on the middle of the element.</summary>
    public static void Click(XView view, Element e, int clicks = 1)
    {
        var p = Middle(view, e);
        var args = new MouseEventArgs(MouseButtons.Left, clicks, p.X, p.Y, 0);
        foreach (var name in new[] { "OnMouseDown", "OnMouseUp" })
            typeof(XViewLight).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { args });
        Application.DoEvents();
    }

    /// <summary>The styles the grid's cells take when it paints: (row, column) to the rule style given.</summary>
    public static Dictionary<string, IItemStyle> PaintedStyles(C1FlexGrid grid)
    {
        var styles = new Dictionary<string, IItemStyle>();
        EventHandler<ItemFormattingEventArgs> record = (s, e) => { if (e.Style != null) styles[e.Item + "." + e.Field] = e.Style; };
        ((IFormattableView)grid).ItemFormatting += record;
        using (var bmp = new Bitmap(grid.Width, grid.Height))
            grid.DrawToBitmap(bmp, new Rectangle(Point.Empty, grid.Size));
        ((IFormattableView)grid).ItemFormatting -= record;
        return styles;
    }

    static void Wait(int milliseconds)
    {
        var end = DateTime.Now.AddMilliseconds(milliseconds);
        while (DateTime.Now < end)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }
    }

    static void Print(string caption, DataTable table, Dictionary<string, IItemStyle> styles)
    {
        Console.WriteLine(caption);
        foreach (var pair in styles.OrderBy(p => p.Key))
            Console.WriteLine("  row " + pair.Key + ": " + pair.Value.FontStyle);
    }

    /// <summary>With a .png name, draws the grid and the control into it (name + suffix).</summary>
    static void Shot(Form form, C1FlexGrid grid, XView view, string png, string suffix)
    {
        if (png == null)
            return;
        Application.DoEvents();
        using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
        {
            grid.DrawToBitmap(bmp, grid.Bounds);
            view.DrawToBitmap(bmp, new Rectangle(view.Parent.Left, view.Parent.Top, view.Width, view.Height));
            bmp.Save(png.Substring(0, png.Length - 4) + suffix + ".png");
        }
    }

    public static void Run(DataTable table, string png)
    {
        var form = new Form { Text = "C1RulesManager", ClientSize = new Size(720, 420) };
        C1FlexGrid grid;
        try { grid = new C1FlexGrid(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            grid = new C1FlexGrid();
        }
        grid.Dock = DockStyle.Fill;
        grid.DataSource = table;
        var manager = new C1RulesManager();
        manager.Dock = DockStyle.Right;
        manager.Width = 320;
        form.Controls.Add(grid);
        form.Controls.Add(manager);
        form.Shown += (s, e) =>
        {
            manager.SetC1RulesManager(grid, manager);
            var view = manager.XView;
            // Add rule: the editor opens on a new rule (a custom formula, applied to every cell).
            Click(view, Named(view, "AddRule"));
            // The condition: the new rule's condition is a custom formula; it is typed into its editor
            // (the editor takes it when the typing pauses).
            var valueEditor = Walk(view.Element).First(x => x.Visible && x.GetType().Name == "ExpressionEditorElement");
            var editorControl = (Control)Walk(valueEditor).OfType<ControlHostElement>().First().Control;
            var box = (RichTextBox)((ControlHostElement)((XView)editorControl.Controls[0]).Element.Children[0]).Control;
            box.Focus();
            box.Text = "[Price] > 10";
            Wait(1200);
            Click(view, Named(view, "Bold"));
            Click(view, Named(view, "Accept"));
            Print("After adding '" + manager.Rules[0].Expression + "' (bold):", table, PaintedStyles(grid));
            Shot(form, grid, view, png, "-added");

            // The rule's Delete button, shown in the list while the mouse is over the rule, removes it.
            Hover(view, Walk(view.Element).First(x => x.Visible && x.GetType().Name == "RuleElement"));
            Click(view, Named(view, "Delete"));
            Print("After deleting it (" + manager.Rules.Count + " rules):", table, PaintedStyles(grid));
            if (png != null)
                form.Close();
        };
        Application.Run(form);
    }
}
