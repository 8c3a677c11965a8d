using System.Drawing.Printing;
using C1.Win.Document;
using Xunit;

// The page settings' paper sizes: a page size is looked up in the paper catalogue (075's, shared) and named by
// GDI+'s PaperKind.
public class PaperSizeTests
{
    [Fact]
    public void PageSettings_SizedAsTurnedLegal_TakeLegalInLandscape()
    {
        var settings = new C1PageSettings { Width = "14in", Height = "8.5in" };

        Assert.Equal(PaperKind.Legal, settings.PaperSize);
        Assert.True(settings.Landscape);
        Assert.Equal(14, settings.Width.Convert(UnitTypeEnum.Inch), 3);
        Assert.Equal(8.5, settings.Height.Convert(UnitTypeEnum.Inch), 3);
    }
}
