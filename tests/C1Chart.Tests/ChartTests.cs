using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using C1.Win.C1Chart;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ChartTests
{
    static C1Chart NewChart(double[] x, double[] y)
    {
        C1Chart chart = new C1Chart();
        chart.Size = new Size(400, 300);
        if (x != null)
        {
            ChartDataSeries s = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
            s.X.CopyDataIn(x);
            s.Y.CopyDataIn(y);
        }
        return chart;
    }

    static ChartDataSeries Series(C1Chart chart) { return chart.ChartGroups[0].ChartData.SeriesList[0]; }

    [Fact]
    public void SeriesData_ReadsBackThroughTheDataArrays()
    {
        C1Chart chart = NewChart(new double[] { 1, 2, 3 }, new double[] { 10, 20, 15 });
        ChartDataSeries s = Series(chart);
        Assert.Equal(3, s.Length);
        Assert.Equal(new double[] { 10, 20, 15 }, (double[])s.Y.CopyDataOut());
        Assert.Equal(20.0, s.Y[1]);
        Assert.Equal(new PointF(3, 15), s.PointData[2]);
        s.Y[1] = 25.0;
        Assert.Equal(25.0, s.MaxY);
        Assert.Equal(10.0, s.MinY);
    }

    [Fact]
    public void AutomaticHistogramIntervals_CoverAllNegativeData()
    {
        C1Chart chart = NewChart(new double[] { 1, 2, 3, 4 }, new double[] { -8, -6, -4, -2 });
        ChartHistogram h = Series(chart).Histogram;
        double start, width;
        h.calculateAutomaticIntervals(out start, out width);
        Assert.True(start + width * h.IntervalNumber >= -2, "top " + (start + width * h.IntervalNumber));
    }

    [Fact]
    public void HistogramData_WithBoundaries_FillsTheResultArrays()
    {
        double[] bounds = null, counts = null, outside = null;
        Assert.True(C1Chart.GenerateHistogramData(new double[] { -1, 1, 2, 3, 3, 5 }, new double[] { 0, 2, 4 }, 0,
            ref bounds, ref counts, ref outside));
        Assert.Equal(new double[] { 0, 2, 4 }, bounds);
        Assert.Equal(new double[] { 1, 3 }, counts);
        Assert.Equal(new double[] { 1, 1 }, outside);
    }

    [Fact]
    public void TemplateLoad_ThatFails_KeepsTheSeriesData()
    {
        C1Chart chart = NewChart(new double[] { 1, 2, 3 }, new double[] { 10, 20, 15 });
        Assert.ThrowsAny<Exception>(() => chart.LoadChartTemplateFromFile("/nonexistent/template.chart2dxml"));
        Assert.Equal(new double[] { 10, 20, 15 }, (double[])Series(chart).Y.CopyDataOut());
    }

    [Fact]
    public void Holes_AreLeftOutOfTheSeriesRange()
    {
        C1Chart chart = NewChart(new double[] { 1, 2, 3 }, new double[] { 10, 0, 15 });
        ChartData data = chart.ChartGroups[0].ChartData;
        data.Hole = 0;
        ChartDataSeries s = Series(chart);
        Assert.True(s.Y.IsHole(0.0));
        Assert.Equal(10.0, s.MinY);
        Assert.Equal(12.5, s.Y.Statistics.Mean);
    }

    [Fact]
    public void Axes_ScaleAutomaticallyToTheData()
    {
        C1Chart chart = NewChart(new double[] { 1, 2, 3, 4, 5, 6 }, new double[] { 12, 19, 15, 24, 21, 30 });
        chart.GetImage().Dispose();
        Assert.Equal(1.0, chart.ChartArea.AxisX.Min);
        Assert.Equal(6.0, chart.ChartArea.AxisX.Max);
        Assert.Equal(12.0, chart.ChartArea.AxisY.Min);
        Assert.Equal(30.0, chart.ChartArea.AxisY.Max);

        chart.ChartArea.AxisY.Min = 0;
        Assert.False(chart.ChartArea.AxisY.AutoMin);
        chart.GetImage().Dispose();
        Assert.Equal(0.0, chart.ChartArea.AxisY.Min);
    }

    class DragChart : C1Chart
    {
        public void Mouse(bool down, int x, int y)
        {
            var e = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Right, 1, x, y, 0);
            if (down) OnMouseDown(e); else OnMouseMove(e);
        }
    }

    [Fact]
    public void ScaleDrag_KeepsTheAnchorAtItsPlaceInTheAxisSpan()
    {
        var chart = new DragChart { Size = new Size(400, 300) };
        ChartDataSeries s = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
        s.X.CopyDataIn(new double[] { 0, 10 });
        s.Y.CopyDataIn(new double[] { 0, 100 });
        chart.GetImage().Dispose();
        C1.Win.C1Chart.Action scale = chart.Interaction.Actions["Scale"];
        scale.Modifier = System.Windows.Forms.Keys.None;
        scale.MouseButton = System.Windows.Forms.MouseButtons.Right;
        chart.Interaction.Enabled = true;
        int px = 0, py = 0;
        double ax = 0, ay = 0;
        chart.ChartGroups[0].DataCoordToCoord(7.5, 75, ref px, ref py);
        chart.ChartGroups[0].CoordToDataCoord(px, py, ref ax, ref ay);
        Axis x = chart.ChartArea.AxisX;
        double ratio = (ax - x.Min) / (x.Max - x.Min);
        chart.Mouse(true, px, py);
        chart.Mouse(false, px, py + 20);
        Assert.True(x.Max - x.Min > 10.5, "span " + (x.Max - x.Min));
        Assert.Equal(ratio, (ax - x.Min) / (x.Max - x.Min), 6);
    }

    [Fact]
    public void PolarStart_SetInTheOtherUnit_IsConverted()
    {
        Polar polar = new C1Chart().ChartGroups[0].Polar;
        polar.Degrees = false;
        polar.SetStartDegrees(90);
        Assert.Equal(90, polar.GetStartDegrees(), 6);
        polar.Degrees = true;
        polar.SetStartRadians(Math.PI);
        Assert.Equal(180, polar.Start, 6);
    }

    [Fact]
    public void Render_DrawsTheSeriesLineIntoThePng()
    {
        C1Chart chart = NewChart(new double[] { 0, 10 }, new double[] { 0, 10 });
        ChartDataSeries s = Series(chart);
        s.LineStyle.Color = Color.Red;
        s.LineStyle.Thickness = 3;
        s.SymbolStyle.Shape = SymbolShapeEnum.None;
        var ms = new MemoryStream();
        chart.SaveImage(ms, ImageFormat.Png);
        ms.Position = 0;
        using (var bmp = new Bitmap(ms))
        {
            Assert.Equal(new Size(400, 300), bmp.Size);
            int red = 0;
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                {
                    Color c = bmp.GetPixel(x, y);
                    if (c.R > 200 && c.G < 60 && c.B < 60) red++;
                }
            Assert.True(red > 100, "red pixels: " + red);
        }
    }

    [Fact]
    public void FillStyle_Dispose_LeavesTheCallersImageUsable()
    {
        using (var bmp = new Bitmap(4, 4))
        {
            FillStyle fs = Series(NewChart(new double[] { 1, 2 }, new double[] { 1, 2 })).FillStyle;
            fs.FillType = FillTypeEnum.Texture;
            fs.Image = bmp;
            fs.Dispose();
            Assert.Equal(4, bmp.Width);
        }
    }

    [Fact]
    public void SavedChart_LoadsBackIntoANewChart()
    {
        C1Chart chart = NewChart(new double[] { 1, 2, 3 }, new double[] { 5, 7, 9 });
        chart.Header.Text = "Saved";
        Series(chart).Label = "S1";
        string xml = chart.SaveChartToString();

        C1Chart copy = NewChart(null, null);
        copy.LoadChartFromString(xml);
        Assert.Equal("Saved", copy.Header.Text);
        ChartDataSeries s = Series(copy);
        Assert.Equal("S1", s.Label);
        Assert.Equal(new double[] { 5, 7, 9 }, (double[])s.Y.CopyDataOut(typeof(double[])));
    }

    [Fact]
    public void SavedChart_WithAnUnknownEmptyElement_LoadsTheMembersAfterIt()
    {
        C1Chart chart = NewChart(new double[] { 1, 2, 3 }, new double[] { 5, 7, 9 });
        chart.Header.Text = "Saved";
        string xml = chart.SaveChartToString().Replace("<Header ", "<NoSuchSetting /><Header ");

        C1Chart copy = NewChart(null, null);
        copy.LoadChartFromString(xml);
        Assert.Equal("Saved", copy.Header.Text);
    }

    [Fact]
    public void ColorGeneration_GivesSeriesTheThemeAccentsInTurn()
    {
        C1Chart chart = NewChart(new double[] { 1, 2 }, new double[] { 1, 2 });
        chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
        chart.ColorGeneration = ColorGeneration.Office;
        var list = chart.ChartGroups[0].ChartData.SeriesList;
        Assert.Equal(Color.FromArgb(0x4F, 0x81, 0xBD).ToArgb(), list[0].LineStyle.Color.ToArgb());
        Assert.Equal(Color.FromArgb(0xC0, 0x50, 0x4D).ToArgb(), list[1].LineStyle.Color.ToArgb());
    }

    [Fact]
    public void ValueLabels_WithAnEmptyTextAmongEqualValues_GiveNoExtraLabel()
    {
        C1Chart chart = NewChart(null, null);
        ValueLabelsCollection labels = chart.ChartArea.AxisX.ValueLabels;
        labels.Add(5.0, "a");
        labels.Add(5.0, "");
        labels.Add(5.0, "b");
        Assert.Equal(new double[] { 5 }, labels.getSortedDataValues(0, 10));
    }

    [Fact]
    public void TickValues_OnANegativeMinimum_StayInsideTheAxis()
    {
        double[] ticks = C1.Win.C1ChartBase.baseChartUtils.getTickValues(2.0, -2.5, 1.0, 0);
        Assert.Equal(new double[] { -2, -1, 0, 1, 2 }, ticks);
        ticks = C1.Win.C1ChartBase.baseChartUtils.getTickValues(0.3, -0.3, 0.1, 1);
        Assert.Equal(-0.3, ticks[0], 10);
    }
}

public class LocalizationTests
{
    [Fact]
    public void UserTranslations_LoadAndReplaceTheChartStrings()
    {
        C1Chart chart = new C1Chart();
        string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><C1ChartLocalization><Strings>" +
            "<C1ChartTranslation><KeyStr>Invalid index specified</KeyStr><Trans>Indice non valido</Trans></C1ChartTranslation>" +
            "</Strings><Forms /></C1ChartLocalization>";
        Assert.True(chart.LoadLocalizations(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml))));
        try
        {
            Assert.Equal("Indice non valido", C1.Util.Localization.C1Localizer.GetString("Invalid index specified"));
            byte[] saved;
            Assert.True(chart.SaveLocalizations(out saved));
            Assert.Contains("Indice non valido", System.Text.Encoding.UTF8.GetString(saved));
        }
        finally
        {
            C1.Util.Localization.C1Localizer.ResetLocalizations();
        }
    }

    [Fact]
    public void UserTranslations_WithoutFormsSection_LoadAndLocalizeAForm()
    {
        string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><C1ChartLocalization><Strings>" +
            "<C1ChartTranslation><KeyStr>Invalid index specified</KeyStr><Trans>Indice non valido</Trans></C1ChartTranslation>" +
            "</Strings></C1ChartLocalization>";
        Assert.True(new C1Chart().LoadLocalizations(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml))));
        try
        {
            using (var form = new System.Windows.Forms.Form { Name = "PropertiesForm" })
                C1.Util.Localization.C1Localizer.LocalizeForm(form, null);
        }
        finally
        {
            C1.Util.Localization.C1Localizer.ResetLocalizations();
        }
    }
}
