using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Win.C1Chart3D;

// Shows a C1Chart3D surface of a 10x10 grid of values z = sin(x) * cos(y). With an argument the chart is
// saved into that PNG file; with a second argument (degrees) the view is first turned about Z by that much.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        C1Chart3D chart;
        try { chart = new C1Chart3D(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            chart = new C1Chart3D();
        }
        chart.Dock = DockStyle.Fill;

        double[,] z = new double[10, 10];
        for (int i = 0; i < 10; i++)
            for (int j = 0; j < 10; j++)
                z[i, j] = Math.Sin(i * 0.6) * Math.Cos(j * 0.6);
        Chart3DGroup group = chart.ChartGroups[0];
        group.ChartType = Chart3DTypeEnum.Surface;
        group.ChartData.Set = new Chart3DDataSetGrid(0, 0, 1, 1, z);
        if (args.Length > 1)
            chart.ChartArea.View.RotationZ += int.Parse(args[1]);

        var form = new Form { Text = "C1Chart3D", ClientSize = new Size(520, 420) };
        form.Controls.Add(chart);
        form.Shown += (s, e) =>
        {
            Application.DoEvents();
            Chart3DDataSet set = group.ChartData.Set;
            Console.WriteLine($"Surface {group.ChartData.SetGrid.ColumnCount}x{group.ChartData.SetGrid.RowCount}, z from {set.MinZ:0.###} to {set.MaxZ:0.###}; view {chart.ChartArea.View.RotationX}/{chart.ChartArea.View.RotationY}/{chart.ChartArea.View.RotationZ}");
            if (args.Length > 0)
            {
                using (var stream = System.IO.File.Create(args[0]))
                    chart.SaveImage(stream, ImageFormat.Png, chart.Size);
                form.Close();
            }
        };
        Application.Run(form);
    }
}
