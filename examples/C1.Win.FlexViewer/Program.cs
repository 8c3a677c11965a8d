using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.Document;
using C1.Win.FlexReport;
using C1.Win.FlexViewer;

// Shows a PDF file in the viewer control (the pane with its ribbon, tool bar, status and search bars): the pane is
// given a C1PdfDocumentSource and loads it, and its errors are printed. On this host reading a PDF needs the GcPdf
// engine (a plain stand-in here), so the pane reports that error and stays empty. Usage: FlexViewerExample.exe
// [file.pdf] [out.png]; with out.png the form is drawn into that file (the bars by themselves, the pane as the screen
// shows it) and closed.
// Given a report definition (file.flxr, such as examples/FlexReport/Sales.flxr), its first report is loaded, bound to
// a small table of sales (Category, Product, Amount), rendered and shown in the viewer, which then goes to page 2 and
// zooms to 200%; the pane's page count, page and zoom are printed. The pane moves to a page once a frame has laid
// its pages out; its frames run on the DirectX stand-in's device and present through its GDI+ swap chain.
static class Program
{
    static DataTable Sales()
    {
        var table = new DataTable("Sales");
        table.Columns.Add("Category", typeof(string));
        table.Columns.Add("Product", typeof(string));
        table.Columns.Add("Amount", typeof(int));
        string[] categories = { "Beverages", "Condiments", "Produce" };
        for (int i = 0; i < 12; i++)
            table.Rows.Add(categories[i % 3], "Product " + (i + 1), 10 * (i + 1));
        return table;
    }

    static C1FlexReport LoadReport(string fileName)
    {
        C1FlexReport report;
        try { report = new C1FlexReport(); }
        catch (System.ComponentModel.LicenseException)
        {
            // As for the viewer: the first licence check of a process throws, later ones run unlicensed.
            report = new C1FlexReport();
        }
        report.Load(fileName, C1FlexReport.GetReportList(fileName)[0]);
        report.DataSource.Recordset = Sales();
        report.Render();
        Console.WriteLine($"Report {report.ReportName}: {report.PageCount} pages rendered");
        return report;
    }

    static void Pump(Func<bool> done)
    {
        var until = DateTime.Now.AddSeconds(5);
        while (!done() && DateTime.Now < until)
            Application.DoEvents();
    }

    static void PrintState(SelbeVexPane pane)
    {
        Console.WriteLine($"State: page {pane.PageIndex + 1} of {pane.PageCount}, zoom {pane.ZoomFactor * 100}% ({pane.ZoomMode})");
    }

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
            if (args.Length > 0 && string.Equals(Path.GetExtension(args[0]), ".flxr", StringComparison.OrdinalIgnoreCase))
            {
                var pane = viewer.Pane;
                C1FlexReport report = LoadReport(args[0]);
                pane.DocumentSource = report;
                Pump(() => pane.PageCount == report.PageCount);
                PrintState(pane);
                Console.WriteLine("Next page");
                pane.PageIndex = pane.PageIndex + 1;
                Pump(() => pane.PageIndex == 1);
                PrintState(pane);
                Console.WriteLine("Zoom to 200%");
                pane.ZoomMode = FlexViewerZoomMode.Custom;
                pane.ZoomFactor = 2f;
                Application.DoEvents();
                PrintState(pane);
            }
            else if (args.Length > 0)
            {
                var source = new C1PdfDocumentSource();
                source.DocumentLocation = args[0];
                viewer.Pane.DocumentSource = source;
            }
            if (args.Length > 1)
            {
                // The pane presents its frames from its presentation thread; a second lets the last ones show.
                var until = DateTime.Now.AddSeconds(1);
                Pump(() => DateTime.Now > until);
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    // Each bar draws itself (Mono's DrawToBitmap leaves out child controls).
                    foreach (Control c in viewer.Controls)
                        c.DrawToBitmap(bmp, c.Bounds);
                    using (var g = Graphics.FromImage(bmp))
                        g.CopyFromScreen(viewer.Pane.PointToScreen(Point.Empty), viewer.Pane.Bounds.Location, viewer.Pane.Size);
                    bmp.Save(args[1]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
