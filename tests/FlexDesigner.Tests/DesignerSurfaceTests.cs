using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.FlexReport;
using Xunit;

// The designer's surface (DxControlBase) renders on its own thread through the Direct2D stand-in and presents to the
// screen: the fields of the example's report definition (examples/FlexReport/Sales.flxr) are drawn with their texts.
public class DesignerSurfaceTests
{
    static T Licensed<T>(Func<T> make)
    {
        try
        {
            return make();
        }
        catch (LicenseException)
        {
            return make();
        }
    }

    static void WithDesigner(Action<Form, C1FlexReportDesigner> check)
    {
        var report = Licensed(() => new C1FlexReport());
        report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
        var form = new Form { Size = new Size(800, 600) };
        var designer = Licensed(() => new C1FlexReportDesigner());
        designer.Dock = DockStyle.Fill;
        form.Controls.Add(designer);
        designer.Report = report;
        form.Show();
        check(form, designer);
    }

    [Fact]
    public void FieldTextsAreDrawn()
    {
        WithDesigner((form, designer) =>
        {
            using (form)
            {
                // Field texts are black; the section captions and the marks around the fields are not.
                int black = 0;
                var until = DateTime.Now.AddSeconds(10);
                while (black < 200 && DateTime.Now < until)
                {
                    Application.DoEvents();
                    using (var shot = new Bitmap(designer.Width, designer.Height))
                    {
                        using (var g = Graphics.FromImage(shot))
                            g.CopyFromScreen(designer.PointToScreen(Point.Empty), Point.Empty, designer.Size);
                        black = 0;
                        for (int y = 0; y < shot.Height; y++)
                            for (int x = 0; x < shot.Width; x++)
                            {
                                var c = shot.GetPixel(x, y);
                                if (c.R < 16 && c.G < 16 && c.B < 16)
                                    black++;
                            }
                    }
                }
                Assert.True(black >= 200, "no field text drawn (" + black + " black pixels)");
            }
        });
    }

    [Fact]
    public void DisposedDesignerLeavesNoThreadHoldingTheProcess()
    {
        WithDesigner((form, designer) =>
        {
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            var thread = (Thread)typeof(DxControlBase).GetField("_renderThread", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(designer);
            // A frame is asked for and the form closes before the UI thread runs it: the render thread waits in Invoke.
            designer.Refresh();
            Thread.Sleep(50);
            form.Dispose();
            Assert.True(!thread.IsAlive || thread.IsBackground, "the render thread keeps the process alive");
        });
    }
}
