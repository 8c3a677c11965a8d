using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.DataFilter;
using Xunit;

// The data filter's drawn view over a table: ticking an item of a checklist and dragging the range
// filter's lower thumb to the middle of its slider, with the mouse on the control's element view,
// filter the bound rows.
public class DrawnViewTests
{
    static IEnumerable<Element> Walk(Element e) => new[] { e }.Concat(e.Children.Cast<Element>().SelectMany(Walk));

    static Point Middle(XView view, Element e)
    {
        view.Element.Layout();
        var p = new Point(e.Width / 2, e.Height / 2);
        for (var a = e; a != null; a = a.Parent)
            p.Offset(a.X, a.Y);
        return p;
    }

    // The filter is applied on the UI thread: its continuations run as the messages are pumped.
    static void Pump()
    {
        for (int i = 0; i < 20; i++)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }
    }

    static void Mouse(XView view, string method, Point p, MouseButtons button)
    {
        typeof(XViewLight).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(view, new object[] { new MouseEventArgs(button, 1, p.X, p.Y, 0) });
        Application.DoEvents();
    }

    // A data filter over four products, shown on the form.
    static C1DataFilter Shown(Form form)
    {
        var table = new DataTable();
        table.Columns.Add("Name", typeof(string));
        table.Columns.Add("Color", typeof(string));
        table.Columns.Add("Price", typeof(double));
        table.Rows.Add("Bolt", "Red", 2.0);
        table.Rows.Add("Nut", "Blue", 1.0);
        table.Rows.Add("Gear", "Red", 40.0);
        table.Rows.Add("Wheel", "Red", 100.0);
        C1DataFilter filter;
        try { filter = new C1DataFilter(); }
        catch (LicenseException) { filter = new C1DataFilter(); } // the first control reports the missing licence
        filter.Dock = DockStyle.Fill;
        filter.DataSource = table;
        form.Controls.Add(filter);
        form.Show();
        Application.DoEvents();
        return filter;
    }

    static string Names(C1DataFilter filter) => string.Join(",", filter.View.Select(r => r.GetType().GetProperty("Name").GetValue(r)));

    [Fact]
    public void TickingAChecklistItemAndDraggingTheRangeThumbFilterTheRows()
    {
        using (var form = new Form { ClientSize = new Size(300, 700) })
        {
            var filter = Shown(form);
            var view = filter.Controls.OfType<XView>().Single();
            view.Element.Layout();
            string Names() => DrawnViewTests.Names(filter);
            Assert.Equal("Bolt,Nut,Gear,Wheel", Names());

            // The Color checklist's Red item.
            var red = Walk(view.Element).First(e => e.Visible && e.GetType().Name == "CheckListItemElement"
                && Walk(e).OfType<TextElement>().Any(t => t.Text == "Red"));
            var p = Middle(view, red);
            Mouse(view, "OnMouseDown", p, MouseButtons.Left);
            Mouse(view, "OnMouseUp", p, MouseButtons.Left);
            Pump();
            Assert.Equal("Bolt,Gear,Wheel", Names());

            // The Price range's lower thumb, dragged to the middle of its slider.
            var slider = Walk(view.Element).First(e => e.Visible && e.GetType().Name == "RangeSliderElement");
            var thumb = slider.Children.Cast<Element>().First(e => e.GetType().Name == "DoubleThumbElement");
            var from = Middle(view, thumb);
            var to = new Point(Middle(view, slider).X, from.Y);
            Mouse(view, "OnMouseDown", from, MouseButtons.Left);
            Mouse(view, "OnMouseMove", to, MouseButtons.Left);
            Mouse(view, "OnMouseUp", to, MouseButtons.Left);
            Pump();
            var price = filter.Filters.OfType<RangeFilter>().Single();
            Assert.InRange(price.LowerValue, 45, 55);
            Assert.Equal("Wheel", Names());
        }
    }

    [Fact]
    public void AValueTypedIntoTheRangesFromBoxFiltersTheRows()
    {
        // The range's boxes did not pass their keys on to their element: Enter left the rows as they were.
        using (var form = new Form { ClientSize = new Size(300, 700) })
        {
            var filter = Shown(form);
            var from = Walk(filter.Controls.OfType<XView>().Single().Element).OfType<TextBoxElement>().First(e => e.GetType().Name == "NumericEditor");
            from.Text = "30";
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(from.TextBox, new object[] { new KeyEventArgs(Keys.Enter) });
            Pump();
            Assert.Equal("Gear,Wheel", Names(filter));
        }
    }

    [Fact]
    public void TheNameChecklistKeepsItsItemsInPlaceWhenOneIsTicked()
    {
        // It was laid out before its panel had a width (one column) and flowed into three at the first tick.
        using (var form = new Form { ClientSize = new Size(300, 700) })
        {
            var view = Shown(form).Controls.OfType<XView>().Single();
            var items = Walk(view.Element).First(e => e.GetType().Name == "CheckListElement").Children.Cast<Element>().ToList();
            var before = items.Select(e => Middle(view, e)).ToList();
            Mouse(view, "OnMouseDown", before[0], MouseButtons.Left);
            Mouse(view, "OnMouseUp", before[0], MouseButtons.Left);
            Pump();
            Assert.Equal(before, items.Select(e => Middle(view, e)));
        }
    }

    [Fact]
    public void OneClickOnTheFromBoxUpArrowStepsItOnce()
    {
        // The repeat button's click on the press ran the arrow's step twice.
        using (var form = new Form { ClientSize = new Size(300, 700) })
        {
            var filter = Shown(form);
            var view = filter.Controls.OfType<XView>().Single();
            var editor = Walk(view.Element).First(e => e.GetType().Name == "EditorElement");
            var p = Middle(view, Walk(editor).First(e => e.GetType().Name == "UpArrowButtonElement"));
            double Value() => (double)editor.GetType().GetProperty("Value").GetValue(editor);
            double from = Value();
            Mouse(view, "OnMouseDown", p, MouseButtons.Left);
            Mouse(view, "OnMouseUp", p, MouseButtons.Left);
            Assert.Equal(from + filter.Filters.OfType<RangeFilter>().Single().Increment, Value());
        }
    }

    [Fact]
    public void TheWheelOverTheToBoxClickedIntoStepsItANotchAtATime()
    {
        // The focused box kept the wheel from its element: the value and the rows stayed.
        using (var form = new Form { ClientSize = new Size(300, 700) })
        {
            var filter = Shown(form);
            var box = Walk(filter.Controls.OfType<XView>().Single().Element).OfType<TextBoxElement>().Last(e => e.GetType().Name == "NumericEditor").TextBox;
            box.Focus();
            Cursor.Position = box.PointToScreen(new Point(5, 5));
            void Wheel(int delta)
            {
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(box, new object[] { Message.Create(box.Handle, 0x020A, (IntPtr)(delta << 16), (IntPtr)(5 << 16 | 5)) });
                Pump();
            }
            Wheel(-120);
            Assert.Equal("99", box.Text);
            Assert.Equal("Bolt,Nut,Gear", Names(filter));
            Wheel(120);
            Assert.Equal("100", box.Text);
            Assert.Equal("Bolt,Nut,Gear,Wheel", Names(filter));
        }
    }
}
