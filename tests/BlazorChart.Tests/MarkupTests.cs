using Bunit;
using C1.Blazor.Chart;
using Xunit;

namespace BlazorChart.Tests
{
    // Chart parts declared in markup take the parameter values their documentation names.
    public class MarkupTests
    {
        // A bare "*" is the documented width and height of an area that takes the space left.
        [Fact]
        public void PlotAreaTakesBareStar()
        {
            using var ctx = new BunitContext();
            var cut = ctx.Render<PlotArea>(p => p.Add(c => c.Width, "*").Add(c => c.Height, "*"));
            Assert.Equal("*", cut.Instance.Width);
        }

        // Bin width and bin count are set in markup like the histogram's other settings.
        [Fact]
        public void RangedHistogramTakesBinsFromMarkup()
        {
            using var ctx = new BunitContext();
            var cut = ctx.Render<RangedHistogram>(p => p.Add(c => c.BinWidth, 2.0).Add(c => c.NumberOfBins, 5));
            Assert.Equal(5, cut.Instance.NumberOfBins);
        }
    }
}
