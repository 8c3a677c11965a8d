using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.InputPanel;
using Xunit;

public class NavigatorDeleteTests
{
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

        GaldaZoPanel panel;
        try { panel = new GaldaZoPanel(); }
        catch (LicenseException) { panel = new GaldaZoPanel(); }
        using (var form = new Form { Width = 500 })
        {
            panel.Dock = DockStyle.Fill;
            form.Controls.Add(panel);
            panel.DataSource = table;
            form.Show();
            Application.DoEvents();

            var navigator = panel.Items.OfType<InputDataNavigator>().Single();
            object view = typeof(InputDataNavigator).GetProperty("XInputDataNavigator", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(navigator);
            FieldInfo buttons = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("MouseState", BindingFlags.NonPublic | BindingFlags.Static);
            MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo up = typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
            System.Func<string, Element> element = name => (Element)view.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            System.Action<string> click = name =>
            {
                Rectangle r = panel.GetBounds(element(name));
                var p = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
                Cursor.Position = panel.PointToScreen(p);
                buttons.SetValue(null, MouseButtons.Left);
                down.Invoke(panel, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
                buttons.SetValue(null, MouseButtons.None);
                up.Invoke(panel, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
            };

            click("_addNewButton");
            var name = panel.Items.OfType<InputTextBox>().Single();
            var price = panel.Items.OfType<InputNumericBox>().Single();
            name.Focus();
            name.Text = "Tofu";
            price.Focus();
            price.Value = 23m;
            name.Focus();
            click("_applyButton");
            Assert.Equal(4, table.Rows.Count);
            click("_deleteButton");

            Assert.Equal(3, table.Rows.Count);
            Element box = element("_positionElement");
            Assert.Equal("3", box.GetType().GetProperty("Text").GetValue(box));
            Assert.False(element("_moveNextButton").Enabled);
            Assert.False(element("_moveLastButton").Enabled);
        }
    }
}
