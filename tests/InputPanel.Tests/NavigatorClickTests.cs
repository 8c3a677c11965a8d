using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.InputPanel;
using Xunit;

public class NavigatorClickTests
{
    static DataTable Products()
    {
        var table = new DataTable("Products");
        table.Columns.Add("ProductName", typeof(string));
        foreach (var name in new[] { "Chai", "Chang", "Aniseed Syrup" })
            table.Rows.Add(name);
        return table;
    }

    // The panel over the table on the form, shown.
    static GaldaZoPanel ShowPanel(Form form, DataTable table)
    {
        GaldaZoPanel panel;
        try { panel = new GaldaZoPanel(); }
        catch (LicenseException) { panel = new GaldaZoPanel(); }
        panel.Dock = DockStyle.Fill;
        form.Controls.Add(panel);
        panel.DataSource = table;
        form.Show();
        return panel;
    }

    // A part of the panel's navigator (its buttons and position box), by field name.
    static Element Part(GaldaZoPanel panel, string name)
    {
        var navigator = panel.Items.OfType<InputDataNavigator>().Single();
        object view = typeof(InputDataNavigator).GetProperty("XInputDataNavigator", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(navigator);
        return (Element)view.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
    }

    // The left button's press and release in the middle of the element.
    static void Click(GaldaZoPanel panel, Element element)
    {
        Rectangle r = panel.GetBounds(element);
        var p = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        // The button reads the pointer and the pressed buttons (Mono's X11 driver keeps those in MouseState).
        FieldInfo buttons = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("MouseState", BindingFlags.NonPublic | BindingFlags.Static);
        MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
        MethodInfo up = typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
        Cursor.Position = panel.PointToScreen(p);
        buttons.SetValue(null, MouseButtons.Left);
        down.Invoke(panel, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
        buttons.SetValue(null, MouseButtons.None);
        up.Invoke(panel, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
    }

    // A repeat button clicks as it is pressed (and again while held); one click on Next moves one record.
    [Fact]
    public void OneClickOnNextMovesOneRecord()
    {
        var table = Products();
        using (var form = new Form { Width = 500 })
        {
            var panel = ShowPanel(form, table);
            Application.DoEvents();

            Click(panel, Part(panel, "_moveNextButton"));

            Assert.Equal(1, ((CurrencyManager)panel.BindingContext[table]).Position);
        }
    }

    // A record added with + and ✓ and deleted with ✕ leaves the last of the others current: the position box shows it.
    [Fact]
    public void DeletingAnAddedLastRecordShowsTheNewLastPosition()
    {
        var table = new DataTable("Products");
        table.Columns.Add("ProductName", typeof(string));
        table.Columns.Add("UnitPrice", typeof(decimal));
        table.Rows.Add("Chai", 18m);
        table.Rows.Add("Chang", 19m);
        table.Rows.Add("Aniseed Syrup", 10m);
        using (var form = new Form { Width = 500 })
        {
            var panel = ShowPanel(form, table);
            Application.DoEvents();

            Click(panel, Part(panel, "_addNewButton"));
            var name = panel.Items.OfType<InputTextBox>().Single();
            var price = panel.Items.OfType<InputNumericBox>().Single();
            name.Focus();
            name.Text = "Tofu";
            price.Focus();
            price.Value = 23m;
            name.Focus();
            Click(panel, Part(panel, "_applyButton"));
            Assert.Equal(4, table.Rows.Count);
            Click(panel, Part(panel, "_deleteButton"));

            Assert.Equal(3, table.Rows.Count);
            Element box = Part(panel, "_positionElement");
            Assert.Equal("3", box.GetType().GetProperty("Text").GetValue(box));
            Assert.False(Part(panel, "_moveNextButton").Enabled);
            Assert.False(Part(panel, "_moveLastButton").Enabled);
        }
    }

    // At the last record Next is disabled: its arrow is drawn grayed, lighter than the enabled Previous arrow.
    [Fact]
    public void AtTheLastRecordNextDrawsItsArrowDisabled()
    {
        var table = Products();
        using (var form = new Form { Width = 500 })
        {
            var panel = ShowPanel(form, table);
            ((CurrencyManager)panel.BindingContext[table]).Position = 2;
            Application.DoEvents();

            Assert.False(Part(panel, "_moveNextButton").Enabled);
            using (var bmp = new Bitmap(panel.Width, panel.Height))
            {
                panel.DrawToBitmap(bmp, new Rectangle(Point.Empty, panel.Size));
                System.Func<string, int> darkest = name =>
                {
                    Rectangle r = panel.GetBounds(Part(panel, name));
                    int min = 255;
                    for (int x = r.Left; x < r.Right; x++)
                        for (int y = r.Top; y < r.Bottom; y++)
                            min = System.Math.Min(min, bmp.GetPixel(x, y).G);
                    return min;
                };
                Assert.True(darkest("_moveNextButton") > darkest("_movePreviousButton") + 30,
                    "Next " + darkest("_moveNextButton") + ", Previous " + darkest("_movePreviousButton"));
            }
        }
    }
}
