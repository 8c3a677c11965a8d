using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1Chart3D;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SurfaceTests
{
    static readonly Color SurfaceColor = Color.FromArgb(0, 160, 0);

    static C1Chart3D NewSurfaceChart()
    {
        C1Chart3D chart = new C1Chart3D();
        chart.Size = new Size(400, 320);
        double[,] z = new double[10, 10];
        for (int i = 0; i < 10; i++)
            for (int j = 0; j < 10; j++)
                z[i, j] = Math.Sin(i * 0.6) * Math.Cos(j * 0.6);
        Chart3DGroup group = chart.ChartGroups[0];
        group.ChartType = Chart3DTypeEnum.Surface;
        group.ChartData.Set = new Chart3DDataSetGrid(0, 0, 1, 1, z);
        // the mesh on the top of the surface gets a colour of its own, so its pixels can be counted
        group.Elevation.IsMeshed = true;
        group.Elevation.MeshTopColor = SurfaceColor;
        return chart;
    }

    static Bitmap Render(C1Chart3D chart)
    {
        var stream = new System.IO.MemoryStream();
        chart.SaveImage(stream, System.Drawing.Imaging.ImageFormat.Png, chart.Size);
        stream.Position = 0;
        return new Bitmap(stream);
    }

    static int Count(Bitmap b, Color c)
    {
        int n = 0;
        for (int y = 0; y < b.Height; y++)
            for (int x = 0; x < b.Width; x++)
                if (b.GetPixel(x, y).ToArgb() == c.ToArgb())
                    n++;
        return n;
    }

    [Fact]
    public void Surface_OfA10x10Grid_IsDrawnAndTurnsWithTheView()
    {
        C1Chart3D chart = NewSurfaceChart();
        using (Bitmap before = Render(chart))
        {
            int surface = Count(before, SurfaceColor);
            // 18 mesh lines across a 400x320 chart, not a few edges of one cell
            Assert.True(surface > 1000, "surface pixels: " + surface);

            chart.ChartArea.View.RotationZ += 60;
            using (Bitmap after = Render(chart))
            {
                int changed = 0;
                for (int y = 0; y < before.Height; y++)
                    for (int x = 0; x < before.Width; x++)
                        if (before.GetPixel(x, y) != after.GetPixel(x, y))
                            changed++;
                Assert.True(changed > 5000, "changed pixels: " + changed);
                Assert.True(Count(after, SurfaceColor) > 1000);
            }
        }
    }

    [Fact]
    public void View3D_NamesThePredefinedViewAndCustomAfterARotation()
    {
        C1Chart3D chart = NewSurfaceChart();
        Chart3DView view = chart.ChartArea.View;
        Assert.Equal(View3DEnum.Default, view.View3D);
        view.View3D = View3DEnum.XY_2D_Pos;
        Assert.Equal(0, view.RotationX);
        Assert.Equal(180, view.RotationZ);
        Assert.Equal(View3DEnum.XY_2D_Pos, view.View3D);
        view.RotationX = 30;
        Assert.Equal(View3DEnum.Custom, view.View3D);
    }

    [Fact]
    public void Scatter_OfPointSeries_TakesItsRangesFromAllSeries()
    {
        C1Chart3D chart = new C1Chart3D();
        chart.Size = new Size(400, 320);
        Chart3DDataSetPoint set = new Chart3DDataSetPoint(new Chart3DPoint[][]
        {
            new Chart3DPoint[] { new Chart3DPoint(1, 2, 3), new Chart3DPoint(4, -5, 6) },
            new Chart3DPoint[] { new Chart3DPoint(-7, 8, float.MaxValue), new Chart3DPoint(0, 0, -9) }
        });
        chart.ChartGroups[0].ChartType = Chart3DTypeEnum.Scatter;
        chart.ChartGroups[0].ChartData.Set = set;
        Assert.Equal(DataLayoutEnum.PointData, chart.ChartGroups[0].ChartData.Layout);
        Assert.Equal(2, set.SeriesCollection.Count);
        // the point with a hole (Single.MaxValue) in z takes no part in any range
        Assert.Equal(0.0, set.MinX);
        Assert.Equal(4.0, set.MaxX);
        Assert.Equal(-5.0, set.MinY);
        Assert.Equal(2.0, set.MaxY);
        Assert.Equal(-9.0, set.MinZ);
        Assert.Equal(6.0, set.MaxZ);
        Render(chart).Dispose();
    }

    static void Raise(Control c, string method, EventArgs e)
    {
        typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
    }

    [Fact]
    public void Drag_WithTheLeftButton_RotatesTheView()
    {
        C1Chart3D chart = NewSurfaceChart();
        Chart3DView view = chart.ChartArea.View;
        view.IsInteractive = true;
        Render(chart).Dispose();
        int rotationZ = view.RotationZ;
        // a move reports the button that is held down
        Raise(chart, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 200, 150, 0));
        Raise(chart, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 240, 150, 0));
        Raise(chart, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 240, 150, 0));
        Assert.NotEqual(rotationZ, view.RotationZ);
    }

    [Fact]
    public void TemplateLoad_ThatFails_KeepsTheChartData()
    {
        C1Chart3D chart = NewSurfaceChart();
        Chart3DDataSet set = chart.ChartGroups[0].ChartData.Set;
        Assert.ThrowsAny<Exception>(() => chart.LoadChartTemplateFromFile("/nonexistent/template.xml"));
        Assert.Same(set, chart.ChartGroups[0].ChartData.Set);
        Assert.ThrowsAny<Exception>(() => chart.LoadChartTemplateFromString("<not xml"));
        Assert.Same(set, chart.ChartGroups[0].ChartData.Set);
        // a later full save still holds the data
        Assert.Contains("<Data>", chart.SaveChartToString());
    }

    [Fact]
    public void DatFile_IsReadBackUnderACommaDecimalCulture()
    {
        C1Chart3D chart = new C1Chart3D();
        Chart3DData data = chart.ChartGroups[0].ChartData;
        data.Set = new Chart3DDataSetGrid(0, 0, 1, 1, new double[,] { { 1.5, 2.25 }, { -0.75, 3 } });
        string file = Path.Combine(Path.GetTempPath(), "surface-test.dat");
        data.SaveDataToFile(file);
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        try
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            data.LoadDataFromFile(file);
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
            File.Delete(file);
        }
        Assert.Equal(new double[,] { { 1.5, 2.25 }, { -0.75, 3 } }, ((Chart3DDataSetGrid)data.Set).GridData);
    }

    [Fact]
    public void BandSaddle_WithOffCornersAboveAndCentreInTheBand_DrawsItsLinesBetweenCrossings()
    {
        // corners p00, p01, p11, p10 with z 1.2, 2.5, 1.2, 2.5 in the band 1..2: code "1212", mean 1.85 in the band
        Assembly asm = typeof(C1Chart3D).Assembly;
        Type point = asm.GetType("C1.Win.C1Chart3D.C1Chart3DPoint");
        Func<double, double, double, object> corner = (x, y, z) => Activator.CreateInstance(point,
            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new Chart3DPoint(x, y, z) }, null);
        object result = asm.GetType("C1.Win.C1Chart3D.MarchingSquares").GetMethod("CreateIsobands3D", BindingFlags.Public | BindingFlags.Static)
            .Invoke(null, new object[] { corner(0, 0, 1.2), corner(0, 1, 2.5), corner(1, 1, 1.2), corner(1, 0, 2.5), 1.2, 2.5, 1.2, 2.5, 1.0, 2.0 });
        var zones = (System.Collections.IList)result.GetType().GetProperty("Zones").GetValue(result);
        Assert.Equal(1, zones.Count);
        Array points = (Array)zones[0].GetType().GetProperty("Points").GetValue(zones[0]);
        int[] lines = (int[])zones[0].GetType().GetProperty("Lines").GetValue(zones[0]);
        // each contour line runs between two crossings of the upper level, none from a corner
        foreach (int i in lines)
            Assert.Equal(2.0, (double)points.GetValue(i).GetType().GetProperty("Z").GetValue(points.GetValue(i)), 6);
    }
}
