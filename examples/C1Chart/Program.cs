using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Chart;

// Shows a C1Chart with one XY series of monthly sales. With an argument the chart is also saved
// into that PNG file and the form closes.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        C1Chart chart;
        try { chart = new C1Chart(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            chart = new C1Chart();
        }
        chart.Dock = DockStyle.Fill;
        chart.Header.Text = "Monthly sales";
        ChartGroup group = chart.ChartGroups[0];
        group.ChartType = Chart2DTypeEnum.XYPlot;
        ChartDataSeries series = group.ChartData.SeriesList.AddNewSeries();
        series.Label = "Sales";
        series.X.CopyDataIn(new double[] { 1, 2, 3, 4, 5, 6 });
        series.Y.CopyDataIn(new double[] { 12, 19, 15, 24, 21, 30 });
        series.LineStyle.Thickness = 2;
        series.SymbolStyle.Shape = SymbolShapeEnum.Circle;
        series.SymbolStyle.Size = 8;

        var form = new Form { Text = "C1Chart", ClientSize = new Size(520, 360) };
        form.Controls.Add(chart);
        form.Shown += (s, e) =>
        {
            Application.DoEvents();
            Console.WriteLine($"Series '{series.Label}': {series.Length} points, Y axis {chart.ChartArea.AxisY.Min} to {chart.ChartArea.AxisY.Max}");
            if (args.Length > 0)
            {
                chart.SaveImage(args[0], System.Drawing.Imaging.ImageFormat.Png);
                form.Close();
            }
        };
        Application.Run(form);
    }
}
