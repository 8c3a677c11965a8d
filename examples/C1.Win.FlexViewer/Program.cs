using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Document;
using C1.Win.FlexViewer;

// Shows a PDF file in the viewer control (the pane with its ribbon, tool bar, status and search bars): the pane is
// given a C1PdfDocumentSource and loads it, and its errors are printed. On this host reading a PDF needs the GcPdf
// engine (a plain stand-in here), so the pane reports that error and stays empty; its pages are drawn with Direct3D,
// which this host lacks, so only the bars are drawn. Usage: FlexViewerExample.exe [file.pdf] [out.png]; with out.png
// the form is drawn into that file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "SelbeVex", ClientSize = new Size(800, 560) };
        SelbeVex viewer;
        try { viewer = new SelbeVex(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            viewer = new SelbeVex();
        }
        viewer.Dock = DockStyle.Fill;
        viewer.Pane.OperationError += (s, e) => Console.WriteLine("Pane error: " + e.Exception.Message);
        viewer.Pane.PropertyChanged += (s, e) =>
        {
            if (e.PropertyName == "PageCount" || e.PropertyName == "PageIndex")
                Console.WriteLine($"{e.PropertyName}: page {viewer.Pane.PageIndex + 1} of {viewer.Pane.PageCount}");
        };
        form.Controls.Add(viewer);

        form.Shown += (s, e) =>
        {
            if (args.Length > 0)
            {
                var source = new C1PdfDocumentSource();
                source.DocumentLocation = args[0];
                viewer.Pane.DocumentSource = source;
            }
            if (args.Length > 1)
            {
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    // Each bar draws itself (Mono's DrawToBitmap leaves out child controls).
                    foreach (Control c in viewer.Controls)
                        c.DrawToBitmap(bmp, c.Bounds);
                    bmp.Save(args[1]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
