using System.Drawing;
using System.Linq;
using Xunit;

public class BarDrawingTests
{
    [Fact]
    public void TaskBarIsDrawnInOnePieceFromStartToEnd()
    {
        var p = GanttViewTests.CreateProject();
        try
        {
            var chart = p.View.Chart;
            Rectangle bar = chart.GetTaskRect(p.Build);
            using (var bmp = new Bitmap(chart.Width, chart.Height))
            {
                chart.DrawToBitmap(bmp, new Rectangle(0, 0, chart.Width, chart.Height));
                // Along the bar's middle row no pixel between its start and end x shows the
                // chart's background (taken in the same column just above the bar).
                int y = bar.Top + bar.Height / 2;
                var gaps = Enumerable.Range(bar.Left, bar.Width)
                    .Where(x => bmp.GetPixel(x, y) == bmp.GetPixel(x, bar.Top - 2)).ToArray();
                Assert.True(gaps.Length == 0, $"bar {bar}: background at x = {string.Join(", ", gaps)}");
            }
        }
        finally { p.Form.Dispose(); }
    }
}
