using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Sparkline;
using Xunit;

public class SparklineTests
{
    const int W = 100, H = 30;

    static C1Sparkline Sparkline(SparklineType type, object data)
    {
        C1Sparkline sl;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { sl = new C1Sparkline(); }
        catch (LicenseException) { sl = new C1Sparkline(); }
        sl.Size = new Size(W, H);
        sl.BackColor = Color.White;
        sl.SparklineType = type;
        sl.Data = data;
        return sl;
    }

    static Bitmap Draw(C1Sparkline sl)
    {
        var bmp = new Bitmap(W, H);
        sl.DrawToBitmap(bmp, new Rectangle(0, 0, W, H));
        return bmp;
    }

    // Middle of bar i of n in the 94-pixel work area, bars 4 pixels apart.
    static int BarX(int i, int n) => (int)(3 + i * (94.0 / n) + 2 + (94.0 / n - 4) / 2);

    // Color of the first painted pixel from the top in column x, or White where nothing is painted.
    static Color BarColor(Bitmap bmp, int x)
    {
        for (int y = 0; y < H; y++)
            if (bmp.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
                return bmp.GetPixel(x, y);
        return Color.White;
    }

    static bool Same(Color a, Color b) => a.ToArgb() == b.ToArgb();

    [Fact]
    public void FillsColumnsWithValues()
    {
        var sl = Sparkline(SparklineType.Column, new object[] { 2, "x", 4.0, 6m });
        using (var bmp = Draw(sl))
        {
            // The string takes no slot: three bars in the series color, the lowest kept 1 px high.
            for (int i = 0; i < 3; i++)
                Assert.True(Same(sl.Styles.SeriesColor, BarColor(bmp, BarX(i, 3))), "bar " + i);
            Assert.True(Same(Color.White, bmp.GetPixel(BarX(0, 3), H / 2)));
        }
    }

    [Fact]
    public void SwitchingToWinLossDrawsFullHeightBars()
    {
        var sl = Sparkline(SparklineType.Column, new[] { 5.0, -1, 0.5 });
        int x = BarX(2, 3);
        using (var bmp = Draw(sl))
            Assert.True(Same(Color.White, bmp.GetPixel(x, 4)));
        sl.SparklineType = SparklineType.WinLoss;
        using (var bmp = Draw(sl))
        {
            Assert.True(Same(sl.Styles.SeriesColor, bmp.GetPixel(x, 4)));
            // A loss runs from the middle to the bottom.
            Assert.True(Same(sl.Styles.SeriesColor, bmp.GetPixel(BarX(1, 3), H - 4)));
            Assert.True(Same(Color.White, bmp.GetPixel(BarX(1, 3), 4)));
        }
    }

    [Fact]
    public void LineMarksTheHighPoint()
    {
        var sl = Sparkline(SparklineType.Line, new[] { 1.0, 5, 2 });
        using (var bmp = Draw(sl))
            Assert.False(Same(sl.Styles.HighMarkerColor, bmp.GetPixel(50, 4)));
        sl.ShowHigh = true;
        // The highest value sits at the top edge of the work area, in the middle.
        using (var bmp = Draw(sl))
            Assert.True(Same(sl.Styles.HighMarkerColor, bmp.GetPixel(50, 4)));
    }

    [Fact]
    public void MarksHighLowAndNegativeBars()
    {
        var sl = Sparkline(SparklineType.Column, new[] { 2.0, -1, 5, -3, 1 });
        sl.ShowHigh = sl.ShowLow = sl.ShowNegative = true;
        sl.Styles.NegativeColor = Color.Orange;
        using (var bmp = Draw(sl))
        {
            var expected = new[] { sl.Styles.SeriesColor, Color.Orange, sl.Styles.HighMarkerColor, sl.Styles.LowMarkerColor, sl.Styles.SeriesColor };
            for (int i = 0; i < 5; i++)
                Assert.True(Same(expected[i], BarColor(bmp, BarX(i, 5))), "bar " + i);
        }
    }

    [Fact]
    public void FirstWinsOverHigh()
    {
        var sl = Sparkline(SparklineType.Column, new[] { 9.0, 1, 9 });
        sl.ShowFirst = sl.ShowHigh = true;
        using (var bmp = Draw(sl))
        {
            Assert.True(Same(sl.Styles.FirstMarkerColor, BarColor(bmp, BarX(0, 3))));
            Assert.True(Same(sl.Styles.HighMarkerColor, BarColor(bmp, BarX(2, 3))));
        }
    }

    [Fact]
    public void BoundCollectionRedrawsWithNewValues()
    {
        var data = new ObservableCollection<int> { 1, 3, 2 };
        var sl = Sparkline(SparklineType.Column, data);
        sl.ShowHigh = true;
        data.Add(9);
        using (var bmp = Draw(sl))
        {
            Assert.True(Same(sl.Styles.HighMarkerColor, BarColor(bmp, BarX(3, 4))));
            Assert.True(Same(sl.Styles.SeriesColor, BarColor(bmp, BarX(1, 4))));
        }
    }

    [Fact]
    public void LineWithOneValueDrawsItsMarkerInTheMiddle()
    {
        var sl = Sparkline(SparklineType.Line, new[] { 4.0 });
        sl.ShowMarkers = true;
        using (var bmp = Draw(sl))
            Assert.True(Same(sl.Styles.MarkersColor, bmp.GetPixel(4, 15)));
    }
}
