// --preview out.png: makes a two-page print document in code, shows it in the print preview control on a form, moves
// to page 2 with the toolbar's Next Page button and writes the form as the screen shows it to out.png.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using C1.FenleVel;
using C1.Win.FenleVel;

static class PreviewExample
{
    public static void Run(string path)
    {
        var doc = new C1PrintDocument();
        doc.DocumentInfo.Title = "Preview sample";
        var heading = new RenderText(doc) { Text = "Page one: the preview sample" };
        heading.Style.Font = new Font("Arial", 16, FontStyle.Bold);
        doc.Body.Children.Add(heading);
        doc.Body.Children.Add(new RenderText(doc) { Text = string.Join(" ", Enumerable.Repeat("Text of the first page.", 40)) });
        var second = new RenderText(doc) { Text = "Page two: the second page" };
        second.Style.Font = new Font("Arial", 16, FontStyle.Bold);
        second.BreakBefore = BreakEnum.Page;
        doc.Body.Children.Add(second);

        using (var form = new Form { Text = "Print preview", Size = new Size(900, 700) })
        {
            C1PrintPreviewControl preview;
            try
            {
                preview = new C1PrintPreviewControl();
            }
            catch (System.ComponentModel.LicenseException ex)
            {
                // The first licence check of the process answers with the nag; the control is made as the licensing allows.
                Console.WriteLine("Licence: {0}", ex.Message);
                preview = new C1PrintPreviewControl();
            }
            preview.Dock = DockStyle.Fill;
            form.Controls.Add(preview);
            preview.Document = doc;
            form.Show();
            Application.DoEvents();
            Console.WriteLine("Showing page {0} of {1}", preview.PreviewPane.StartPageIdx + 1, preview.PreviewPane.Pages.Count);
            preview.ToolBars.Navigation.GoNext.PerformClick();
            Application.DoEvents();
            Console.WriteLine("Showing page {0} of {1}", preview.PreviewPane.StartPageIdx + 1, preview.PreviewPane.Pages.Count);
            form.Refresh();
            Application.DoEvents();
            // The form as the screen shows it (Mono's DrawToBitmap draws no child controls).
            Rectangle bounds = form.RectangleToScreen(form.ClientRectangle);
            using (var bitmap = new Bitmap(bounds.Width, bounds.Height))
            {
                using (var g = Graphics.FromImage(bitmap))
                    g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                bitmap.Save(path, ImageFormat.Png);
            }
            Console.WriteLine("Wrote {0}", path);
        }
    }
}
