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
    // A repeat button clicks as it is pressed (and again while held); one click on Next moves one record.
    [Fact]
    public void OneClickOnNextMovesOneRecord()
    {
        var table = new DataTable("Products");
        table.Columns.Add("ProductName", typeof(string));
        foreach (var name in new[] { "Chai", "Chang", "Aniseed Syrup" })
            table.Rows.Add(name);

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
            var next = (Element)view.GetType().GetField("_moveNextButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            Rectangle r = panel.GetBounds(next);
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

            Assert.Equal(1, ((CurrencyManager)panel.BindingContext[table]).Position);
        }
    }
}
