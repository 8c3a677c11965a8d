using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using C1.C1Report;
using C1.C1Report.CustomFields;
using Xunit;

public class ChartFieldTests
{
    [Fact]
    public void ChartFieldDrawsInItsSection()
    {
        // the first chart control of a process reports the missing licence; later ones run unlicensed
        try { new C1.Win.C1Chart.C1Chart().Dispose(); } catch (LicenseException) { }

        C1Report report = ReportTests.Load(ReportTests.Sales());
        Assert.IsType<Chart>(report.Fields["RegionChart"]);
        report.Render();

        PageItem title = report.Pages[0].Items.Single(i => i.Field != null && i.Field.Name == "Title");
        PageItem chart = report.Pages[0].Items.Single(i => i.Field != null && i.Field.Name == "RegionChart");
        Assert.Equal(PageItemKind.Image, chart.Kind);
        Assert.NotNull(chart.Image);
        Assert.Equal(SectionTypeEnum.Header, chart.Section);
        // placed in the report header below the title, inside the header's height
        Assert.True(chart.Bounds.Top >= title.Bounds.Bottom);
        Assert.True(chart.Bounds.Bottom <= title.Bounds.Top + report.Sections.Header.Height);
    }

    [Fact]
    public void PngChartFieldGivesTheChartsPicture()
    {
        try { new C1.Win.C1Chart.C1Chart().Dispose(); } catch (LicenseException) { }

        C1Report report = ReportTests.Load(ReportTests.Sales());
        ((Chart)report.Fields["RegionChart"]).ImageType = ImageTypeEnum.Png;
        report.Render();

        var image = Assert.IsType<Bitmap>(report.Pages[0].Items.Single(i => i.Field != null && i.Field.Name == "RegionChart").Image);
        // bars, axes and labels on the background: more than one colour
        var colors = new HashSet<int>();
        for (int x = 0; x < image.Width; x += 4)
            for (int y = 0; y < image.Height; y += 4)
                colors.Add(image.GetPixel(x, y).ToArgb());
        Assert.True(colors.Count > 2);
    }
}
