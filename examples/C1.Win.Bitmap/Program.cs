using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.Bitmap;
using C1.Win.Themes;

// Draws a small picture into a PNG, loads it with C1Bitmap, rotates, scales and crops it, shows
// the result in a PictureBox on a panel themed with the Sea theme and saves it as PNG and JPEG. With an argument the files go to that
// folder and the form closes once shown.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        string dir = args.Length > 0 ? args[0] : Path.GetTempPath();
        string source = Path.Combine(dir, "source.png");
        using (var bmp = new System.Drawing.Bitmap(160, 100))
        using (var g = Graphics.FromImage(bmp))
        {
            g.Clear(Color.White);
            g.FillEllipse(Brushes.OrangeRed, 10, 10, 80, 80);
            g.FillRectangle(Brushes.SteelBlue, 100, 20, 50, 60);
            bmp.Save(source, System.Drawing.Imaging.ImageFormat.Png);
        }

        using (var c1bmp = new C1Bitmap())
        {
            c1bmp.Load(source);
            Console.WriteLine($"Loaded {c1bmp.ContainerFormat} {c1bmp.PixelWidth}x{c1bmp.PixelHeight} {c1bmp.PixelFormat}");
            using (var result = c1bmp.Transform(
                new FlipRotator(TransformOptions.Rotate90),
                new Scaler(200, 320, InterpolationMode.HighQualityCubic),
                new Clipper(new ImageRect(0, 0, 200, 300))))
            {
                Console.WriteLine($"Transformed {result.PixelWidth}x{result.PixelHeight} {result.PixelFormat}");
                result.SaveAsPng(Path.Combine(dir, "result.png"), null);
                result.SaveAsJpeg(Path.Combine(dir, "result.jpg"), new JpegOptions { ImageQuality = 0.8f });
                Console.WriteLine("Saved result.png and result.jpg in " + dir);

                var form = new Form { Text = "C1Bitmap", ClientSize = new Size(240, 340) };
                var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10) };
                panel.Controls.Add(new PictureBox { Dock = DockStyle.Fill, Image = result.ToGdiBitmap() });
                form.Controls.Add(panel);
                var theme = new C1Theme();
                theme.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sea.c1theme"));
                C1ThemeController.ApplyThemeToControlTree(form, theme);
                Console.WriteLine($"Theme {theme.Name}: panel {panel.BackColor.Name}");
                if (args.Length > 0)
                    form.Shown += (s, e) => form.Close();
                Application.Run(form);
            }
        }
    }
}
