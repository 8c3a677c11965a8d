using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.BandedView;
using Xunit;

public class BandedViewTests
{
    static DataTable Employees()
    {
        var table = new DataTable();
        table.Columns.Add("Id", typeof(int));
        table.Columns.Add("First", typeof(string));
        table.Columns.Add("Last", typeof(string));
        table.Columns.Add("City", typeof(string));
        table.Rows.Add(1, "Nancy", "Davolio", "Seattle");
        table.Rows.Add(2, "Andrew", "Fuller", "Tacoma");
        return table;
    }

    [Fact]
    public void BandHeaderSpansItsColumnsAboveTheColumnHeaders()
    {
        using (var form = new Form { ClientSize = new Size(400, 200) })
        {
            var grid = Controls.Create(() => new C1FlexGrid());
            grid.Dock = DockStyle.Fill;
            form.Controls.Add(grid);
            grid.DataSource = Employees();
            form.Show();
            Application.DoEvents();

            var view = new C1FlexGridBandedView();
            var name = view.Bands.Add("Name", "Full name");
            name.Children.Add("Last", null);
            name.Children.Add("First", null);
            view.Bands.Add("City", null);
            var image = new Bitmap(8, 8);
            name.Image = image;
            view.FlexGrid = grid;

            // One band row above the column header row; the data follows.
            Assert.Equal(2, grid.Rows.Fixed);
            // The leaf bands put their columns in band order.
            Assert.Equal(new[] { "Last", "First", "City" }, new[] { grid.Cols[1].Name, grid.Cols[2].Name, grid.Cols[3].Name });
            Assert.Equal("Fuller", grid[3, "Last"]);

            // "Name" spans its two columns in the band row; its children have their own headers below.
            var range = grid.GetMergedRange(0, 1);
            Assert.Equal((0, 1, 0, 2), (range.r1, range.c1, range.r2, range.c2));
            Assert.Equal("Full name", grid[0, 2]);
            Assert.Equal("First", grid[1, 2]);
            Assert.Same(image, grid.GetCellImage(0, 1));
            // A top band without children runs down through both header rows.
            range = grid.GetMergedRange(0, 3);
            Assert.Equal((0, 3, 1, 3), (range.r1, range.c1, range.r2, range.c2));

            // A band removed at run time leaves one header row.
            view.Bands.Remove(name);
            view.Bands.Add("Id", null);
            Assert.Equal(1, grid.Rows.Fixed);
            // The column header row shows the columns' captions again, in their first order.
            Assert.Equal(new[] { "Id", "First", "Last", "City" }, new[] { grid[0, 1], grid[0, 2], grid[0, 3], grid[0, 4] });
        }
    }
}
