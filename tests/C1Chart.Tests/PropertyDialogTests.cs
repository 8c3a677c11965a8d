using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Chart;
using Xunit;

// The 2D chart's property dialog: a page for each page the flags select, with a grid on that page's chart object.
public class PropertyDialogTests
{
    [Fact]
    public void Dialog_ShowsThePagesTheFlagsSelect()
    {
        using (C1Chart chart = new C1Chart())
        using (ChartPropertiesDialog dialog = new ChartPropertiesDialog(chart, PropertyPageFlags.ChartArea | PropertyPageFlags.Group0Data | PropertyPageFlags.Legend))
        {
            TabPage[] pages = dialog.Pages.TabPages.Cast<TabPage>().ToArray();
            Assert.Equal(new[] { "tpChartArea", "tpGroup0Data", "tpLegend" }, pages.Select(p => p.Name));
            PropertyGrid grid = pages[1].Controls[0].Controls.OfType<PropertyGrid>().Single();
            Assert.Same(chart.ChartGroups.Group0.ChartData, grid.SelectedObject);
        }
    }
}
