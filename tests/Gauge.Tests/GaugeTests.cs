using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Gauge;
using Xunit;

public class GaugeTests
{
    // Routes mouse input through the control's own handling.
    class MouseGauge : C1Gauge
    {
        public void Move(Point p) => OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
    }

    static Bitmap Draw(Control c)
    {
        var bmp = new Bitmap(c.Width, c.Height);
        c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
        return bmp;
    }

    static bool Near(Color a, Color b) => Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B) < 40;

    // The color is found at p or next to it (drawn edges are antialiased).
    static bool Has(Bitmap bmp, Point p, Color c) =>
        Enumerable.Range(-2, 5).Any(dx => Enumerable.Range(-2, 5).Any(dy => Near(bmp.GetPixel(p.X + dx, p.Y + dy), c)));

    // A 200x200 radial gauge: center (100, 100), about 0.92 pixels per logical unit; value 50
    // points straight up, the scale runs from -140 to +140 degrees.
    static (MouseGauge, C1RadialGauge) Radial()
    {
        var gauge = Controls.Create(() => new MouseGauge());
        gauge.Size = new Size(200, 200);
        gauge.BackColor = Color.White;
        var radial = new C1RadialGauge();
        radial.Pointer.Filling.Color = Color.Blue;
        gauge.Gauges.Add(radial);
        gauge.CreateControl();
        return (gauge, radial);
    }

    static Point AtValue(double value, double radius)
    {
        double a = (-140 + 280 * value / 100) * Math.PI / 180;
        return new Point((int)Math.Round(100 + radius * Math.Sin(a)), (int)Math.Round(100 - radius * Math.Cos(a)));
    }

    [Fact]
    public void RadialGaugeDrawsPointersAndRangesAtTheirValues()
    {
        var (gauge, radial) = Radial();
        radial.Decorators.Add(new C1GaugeRange { From = 60, To = 100, Location = 80, Width = 10, Filling = { Color = Color.Red } });
        radial.MorePointers.Add(new C1GaugePointer { Value = 20, Filling = { Color = Color.Lime } });
        radial.Value = 50;

        using (var bmp = Draw(gauge))
        {
            Assert.True(Has(bmp, AtValue(50, 40), Color.Blue));
            Assert.True(Has(bmp, AtValue(20, 40), Color.Lime));
            Assert.True(Has(bmp, AtValue(80, 73), Color.Red));
            Assert.True(Near(bmp.GetPixel(AtValue(50, 73).X, AtValue(50, 73).Y), Color.White));
        }

        radial.Value = 0;
        using (var bmp = Draw(gauge))
        {
            Assert.True(Near(bmp.GetPixel(AtValue(50, 40).X, AtValue(50, 40).Y), Color.White));
            Assert.True(Has(bmp, AtValue(0, 40), Color.Blue));
        }
    }

    [Fact]
    public void LinearGaugeMovesItsPointerWithTheValue()
    {
        var gauge = Controls.Create(() => new C1Gauge());
        gauge.Size = new Size(300, 60);
        gauge.BackColor = Color.White;
        var linear = new C1LinearGauge();
        linear.Pointer.Filling.Color = Color.Blue;
        gauge.Gauges.Add(linear);
        gauge.CreateControl();

        int PointerX()
        {
            using (var bmp = Draw(gauge))
                return Enumerable.Range(0, 300).First(x => Enumerable.Range(0, 60).Any(y => Near(bmp.GetPixel(x, y), Color.Blue)));
        }

        linear.Value = 25;
        int x25 = PointerX();
        linear.Value = 75;
        int x75 = PointerX();
        Assert.InRange(x75 - x25, 100, 160);
    }

    [Fact]
    public void ValuesOutsideTheScaleAreDrawnAtItsEnds()
    {
        var (gauge, radial) = Radial();
        radial.Value = 100;
        using (var atMax = Draw(gauge))
        {
            radial.Value = 150;
            using (var above = Draw(gauge))
                Assert.True(Has(above, AtValue(100, 40), Color.Blue));
            radial.Value = -50;
            using (var below = Draw(gauge))
                Assert.True(Has(below, AtValue(0, 40), Color.Blue));
        }
    }

    [Fact]
    public void RangeEndsAreOrderedAndBoundToPointers()
    {
        var (gauge, radial) = Radial();
        // From after To: the range still spans 20..60.
        var range = new C1GaugeRange { From = 60, To = 20, Location = 80, Width = 10, Filling = { Color = Color.Red } };
        radial.Decorators.Add(range);
        using (var bmp = Draw(gauge))
        {
            Assert.True(Has(bmp, AtValue(40, 73), Color.Red));
            Assert.True(Near(bmp.GetPixel(AtValue(80, 73).X, AtValue(80, 73).Y), Color.White));
        }

        // To bound to the main pointer (an index past MorePointers) follows its value.
        range.From = 0;
        range.To = double.NaN;
        range.ToPointerIndex = 1;
        radial.Value = 90;
        using (var bmp = Draw(gauge))
            Assert.True(Has(bmp, AtValue(80, 73), Color.Red));
    }

    [Fact]
    public void MouseOverAGaugeItemIsReportedByTheGaugeAndTheControl()
    {
        var (gauge, radial) = Radial();
        object byGauge = null, byControl = null;
        radial.ItemMouseEnter += (s, e) => byGauge = e.Item;
        gauge.ItemMouseEnter += (s, e) => byControl = e.Item;
        Draw(gauge).Dispose();

        gauge.Move(new Point(5, 5));
        Assert.Null(byGauge);
        // The pointer cap sits on the center.
        gauge.Move(new Point(100, 100));
        Assert.Same(radial.Cap, byGauge);
        Assert.Same(radial.Cap, byControl);
    }

    [Fact]
    public void BulletGraphDrawsValueAndTarget()
    {
        var bullet = Controls.Create(() => new C1BulletGraph());
        bullet.Size = new Size(400, 130);
        bullet.CreateControl();

        // The value bar is the widest black run in the middle row; the target mark is the only
        // black in a row above the value bar.
        (int valueEnd, int target) Measure()
        {
            using (var bmp = Draw(bullet))
            {
                int mid = Enumerable.Range(0, 130).First(y => Enumerable.Range(0, 400).Count(x => Near(bmp.GetPixel(x, y), Color.Black)) > 50) + 5;
                int end = Enumerable.Range(0, 400).Last(x => Near(bmp.GetPixel(x, mid), Color.Black) && Near(bmp.GetPixel(x - 10, mid), Color.Black));
                int top = mid - 12;
                int t = Enumerable.Range(0, 400).Where(x => Near(bmp.GetPixel(x, top), Color.Black)).DefaultIfEmpty(-1).Average() is double a ? (int)a : -1;
                return (end, t);
            }
        }

        bullet.Value = 30;
        bullet.Target = 80;
        var (end30, target80) = Measure();
        bullet.Value = 60;
        bullet.Target = 40;
        var (end60, target40) = Measure();

        Assert.InRange(end60 - end30, 90, 130);
        Assert.InRange(target80 - target40, 120, 170);
    }
}
