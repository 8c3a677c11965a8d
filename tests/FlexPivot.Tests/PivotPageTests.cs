using System.Linq;
using System.Windows.Forms;
using C1.Win.Command;
using C1.Win.FlexPivot;
using Xunit;

namespace FlexPivot.Tests
{
    public class PivotPageTests
    {
        static double Number(object value) => value is double d ? d : System.Convert.ToDouble(value);

        static CalviNix ToolbarCommand(FlexPivotPage page, string name) =>
            page.ToolBar.CommandLinks.Cast<CalviNixLink>().Select(l => l.Command).Single(c => c.Name == name);

        [Fact]
        public void PageShowsThePivotAndUndoRestoresThePreviousView()
        {
            Controls.OnUiThread(() =>
            {
                // Wide enough for the toolbar's links: 111's toolbar fails to lay out its overflow link.
                using (var form = new Form { ClientSize = new System.Drawing.Size(1000, 600) })
                {
                    var page = Controls.Create(() => new FlexPivotPage());
                    page.Dock = DockStyle.Fill;
                    form.Controls.Add(page);
                    form.Show();
                    page.DataSource = Sales.Table();
                    var panel = page.FlexPivotPanel;
                    Controls.BuildView(panel);

                    var grid = page.FlexPivotGrid;
                    Assert.Equal(5, grid.Rows.Count); // header, three regions, total
                    Assert.Equal(Sales.Sum("South", "Pears"), Number(grid[2, grid.Cols.Fixed + 1]), 6);
                    var undo = ToolbarCommand(page, "_cmdUndo");
                    Assert.True(undo.Enabled);

                    // Take the products off the columns: one total column is left.
                    Controls.Pump(panel, () => panel.PivotEngine.ColumnFields.Clear());
                    Assert.Equal(grid.Cols.Fixed + 1, grid.Cols.Count);

                    // Undo puts the product columns back.
                    Controls.Pump(panel, () => undo.PerformClick());
                    Assert.Equal(new[] { "Product" }, panel.PivotEngine.ColumnFields.Cast<C1.PivotEngine.PivotField>().Select(f => f.Name));
                    Assert.Equal(grid.Cols.Fixed + 4, grid.Cols.Count);
                    Assert.Equal(Sales.Sum("South", "Pears"), Number(grid[2, grid.Cols.Fixed + 1]), 6);
                    Assert.True(ToolbarCommand(page, "_cmdRedo").Enabled);
                }
            });
        }

        [Fact]
        public void PrintSettingsWithAMalformedFontSizeKeepTheDefaultSize()
        {
            var doc = new C1FlexPivotPrintDocument();
            doc.ReadXml(System.Xml.XmlReader.Create(new System.IO.StringReader(
                "<C1FlexPivotPrintDocument><Header Text=\"T\" FontSize=\"ten\" /></C1FlexPivotPrintDocument>")));
            Assert.Equal(10f, doc.HeaderFont.Size);
        }
    }
}
