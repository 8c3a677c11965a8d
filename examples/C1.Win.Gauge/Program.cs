using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Gauge;

// A C1Gauge with a radial gauge (ranges, marks, labels, two pointers) and a linear gauge, and a
// C1BulletGraph below them. With an argument the form is drawn into that PNG file and closed.
static class Program
{
    // The first control of a process reports the missing licence; later ones run unlicensed.
    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (LicenseException ex)
        {
            Console.WriteLine("Licence: " + ex.Message);
            return create();
        }
    }

    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "C1Gauge", ClientSize = new Size(420, 450) };

        var gauge = Create(() => new C1Gauge());
        gauge.SetBounds(0, 0, 420, 300);
        var radial = new C1RadialGauge();
        radial.Viewport.Width = 300;
        radial.FaceShapes.Add(new C1GaugeEllipse { Filling = { Color = Color.WhiteSmoke }, Border = { Color = Color.Gray } });
        radial.Decorators.Add(new C1GaugeRange { From = 0, To = 60, Location = 80, Width = 8, Filling = { Color = Color.LightGreen } });
        radial.Decorators.Add(new C1GaugeRange { From = 60, To = 100, Location = 80, Width = 8, Filling = { Color = Color.IndianRed } });
        radial.Decorators.Add(new C1GaugeMarks { Interval = 10, Location = 70, Length = 8, Width = 2, Filling = { Color = Color.Black } });
        radial.Decorators.Add(new C1GaugeLabels { Interval = 20, Location = 52 });
        radial.Pointer.Filling.Color = Color.SteelBlue;
        radial.MorePointers.Add(new C1GaugePointer { Value = 30, Filling = { Color = Color.Orange } });
        radial.Value = 72;
        var linear = new C1LinearGauge();
        linear.Viewport.X = 310;
        linear.Orientation = C1GaugeOrientation.Vertical;
        linear.Decorators.Add(new C1GaugeRange { Location = 50, Width = 20, Filling = { Color = Color.LightGray } });
        linear.Pointer.Filling.Color = Color.SteelBlue;
        linear.Value = 40;
        gauge.Gauges.Add(radial);
        gauge.Gauges.Add(linear);
        form.Controls.Add(gauge);

        var bullet = Create(() => new C1BulletGraph());
        bullet.SetBounds(10, 310, 400, 130);
        bullet.Good.To = 80;
        bullet.Bad.To = 40;
        bullet.Target = 75;
        bullet.Value = 62;
        bullet.Caption.Text = "Revenue";
        form.Controls.Add(bullet);

        form.Shown += (s, e) =>
        {
            Application.DoEvents();
            Console.WriteLine($"Radial: value {radial.Value}, pointers {1 + radial.MorePointers.Count}, decorators {radial.Decorators.Count}, bounds {radial.Bounds}");
            Console.WriteLine($"Linear: value {linear.Value}, bounds {linear.Bounds}");
            Console.WriteLine($"Bullet graph: value {bullet.Value}, target {bullet.Target}");
            if (args.Length > 0)
            {
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(form.BackColor);
                    foreach (Control c in form.Controls)
                        using (var part = new Bitmap(c.Width, c.Height))
                        {
                            c.DrawToBitmap(part, new Rectangle(0, 0, c.Width, c.Height));
                            g.DrawImage(part, c.Location);
                        }
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
