using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.InputPanel;
using Xunit;

public class NavigatorDisabledTests
{
    // At the last record Next is disabled: its arrow is drawn grayed, lighter than the enabled Previous arrow.
    [Fact]
    public void AtTheLastRecordNextDrawsItsArrowDisabled()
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
            ((CurrencyManager)panel.BindingContext[table]).Position = 2;
            Application.DoEvents();

            var navigator = panel.Items.OfType<InputDataNavigator>().Single();
            object view = typeof(InputDataNavigator).GetProperty("XInputDataNavigator", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(navigator);
            System.Func<string, Element> element = name => (Element)view.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            Assert.False(element("_moveNextButton").Enabled);
            using (var bmp = new Bitmap(panel.Width, panel.Height))
            {
                panel.DrawToBitmap(bmp, new Rectangle(Point.Empty, panel.Size));
                System.Func<string, int> darkest = name =>
                {
                    Rectangle r = panel.GetBounds(element(name));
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
