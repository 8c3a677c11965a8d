using System.ComponentModel;
using System.Drawing;
using C1.Win.Sparkline;
using Xunit;

public class SparklineThemeTests
{
    [Fact]
    public void ResetLineWeightLeavesADrawableLine()
    {
        C1Sparkline sl;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { sl = new C1Sparkline(); }
        catch (LicenseException) { sl = new C1Sparkline(); }
        sl.Size = new Size(100, 30);
        sl.SparklineType = SparklineType.Line;
        sl.Data = new[] { 1.0, 5, 2 };
        sl.Styles.LineWeight = 3;
        // What the designer's Reset command does.
        TypeDescriptor.GetProperties(sl.Styles)["LineWeight"].ResetValue(sl.Styles);
        Assert.Equal(0.0, sl.Styles.LineWeight);
        using (var bmp = new Bitmap(100, 30))
            sl.DrawToBitmap(bmp, new Rectangle(0, 0, 100, 30));
    }
}
