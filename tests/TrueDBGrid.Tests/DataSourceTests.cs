using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.TrueDBGrid;
using Xunit;

/// <summary>A data source that follows the grid bound to it (reached through its list's GetDataSource).</summary>
public class FollowingSource
{
    public object BoundControl;
    public string BoundName;

    public void SetBoundControl(object boundControl, string name) { BoundControl = boundControl; BoundName = name; }
    public int GetVirtualSegmentSize() { return 0; }
    public void SetVisibleRowCount(int value, string name) { }
    public void BoundControlScrolled() { }
}

public class FollowedList : BindingList<string>
{
    public readonly FollowingSource Source = new FollowingSource();

    public FollowingSource GetDataSource() { return Source; }
}

public class DataSourceTests
{
    [Fact]
    public void BoundGridIsMadeKnownToTheListsDataSource()
    {
        var list = new FollowedList { "a", "b" };
        C1TrueDBGrid grid;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { grid = new C1TrueDBGrid(); }
        catch (LicenseException) { grid = new C1TrueDBGrid(); }
        using (var form = new Form())
        {
            grid.Name = "ordersGrid";
            form.Controls.Add(grid);
            grid.DataSource = list;
            form.Show();
            Application.DoEvents();

            Assert.Same(grid, list.Source.BoundControl);
            Assert.Equal("ordersGrid", list.Source.BoundName);
        }
    }
}
