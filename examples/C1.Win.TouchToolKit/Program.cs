using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.TouchToolKit;

// A form whose contents C1Zoom zooms: once shown it zooms to 200% (fonts and bounds grow) and
// then back to 100%. With an argument the zoomed form is drawn into that PNG file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "C1Zoom", ClientSize = new Size(360, 240) };
        var label = new Label { Text = "Name:", Location = new Point(12, 16), AutoSize = true };
        var box = new TextBox { Location = new Point(80, 12), Width = 160 };
        var button = new Button { Text = "OK", Location = new Point(80, 48), Size = new Size(75, 25) };
        form.Controls.AddRange(new Control[] { label, box, button });

        C1Zoom zoom;
        try { zoom = new C1Zoom(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first component of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            zoom = new C1Zoom();
        }
        zoom.Target = form;
        zoom.ZoomFactorChanged += (s, e) => Console.WriteLine($"ZoomFactor {zoom.ZoomFactor:0.##}: button {button.Bounds}, font {button.Font.Size:0.##}pt");

        form.Shown += (s, e) =>
        {
            Console.WriteLine($"ZoomFactor {zoom.ZoomFactor:0.##}: button {button.Bounds}, font {button.Font.Size:0.##}pt");
            zoom.ZoomFactor = 2f;
            Application.DoEvents();
            if (args.Length > 0)
            {
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    using (var g = Graphics.FromImage(bmp))
                        g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, bmp.Size);
                    bmp.Save(args[0]);
                }
            }
            zoom.ZoomFactor = 1f;
            if (args.Length > 0)
                form.Close();
        };
        Application.Run(form);
    }
}
