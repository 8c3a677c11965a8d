using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>
    /// The print preview control showing documents other than the engine's: a System.Drawing PrintDocument and a list of
    /// page images.
    /// </summary>
    public class PreviewPrintDocumentTests
    {
        static C1PrintPreviewControl NewPreview()
        {
            try
            {
                return new C1PrintPreviewControl();
            }
            catch (LicenseException)
            {
                // The first licence check of the process nags; the control is then made as the licensing allows.
                return new C1PrintPreviewControl();
            }
        }

        /// <summary>A PrintDocument of two pages, each page drawing its number.</summary>
        static PrintDocument TwoPagePrintDocument()
        {
            var doc = new PrintDocument();
            int page = 0;
            doc.BeginPrint += (sender, e) => page = 0;
            doc.PrintPage += (sender, e) =>
            {
                page++;
                e.Graphics.DrawString("Page " + page, SystemFonts.DefaultFont, Brushes.Black, e.MarginBounds.Location);
                e.HasMorePages = page < 2;
            };
            return doc;
        }

        /// <summary>
        /// A stand-in for an installed printer on Mono, where System.Drawing prints only to a printer that CUPS lists
        /// (PrintDocument.Print reads the page's paper size, which fails with InvalidPrinterException while no printer is
        /// installed; this machine has no CUPS server). The printer's name is put into Mono's list of installed printers
        /// for the time of the test, and the document's paper is set (Mono reads no paper sizes of a printer it cannot
        /// ask). Nothing is sent to it: the preview prints through its own print controller into page images.
        /// </summary>
        internal sealed class MonoPrinterStandIn : IDisposable
        {
            const string PrinterName = "FenleVel.Tests stand-in printer";
            readonly System.Collections.Hashtable _installed;

            public MonoPrinterStandIn(PrintDocument doc)
            {
                if (Type.GetType("Mono.Runtime") == null)
                    return;
                Type services = typeof(PrintDocument).Assembly.GetType("System.Drawing.Printing.PrintingServicesUnix");
                FieldInfo installed = services == null ? null : services.GetField("installed_printers", BindingFlags.NonPublic | BindingFlags.Static);
                if (installed == null)
                    return;
                Type printer = typeof(PrintDocument).Assembly.GetType("System.Drawing.Printing.SysPrn+Printer");
                _installed = (System.Collections.Hashtable)installed.GetValue(null);
                _installed[PrinterName] = Activator.CreateInstance(printer, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance,
                    null, new object[] { PrinterName, "", "", "" }, null);
                doc.PrinterSettings.PrinterName = PrinterName;
                doc.DefaultPageSettings.PaperSize = new PaperSize("Letter", 850, 1100);
            }

            public void Dispose()
            {
                if (_installed != null)
                    _installed.Remove(PrinterName);
            }
        }

        [Fact]
        public void PreviewShowsThePagesOfAPrintDocumentAndMovesToPageTwo()
        {
            PrintDocument doc = TwoPagePrintDocument();
            using (new MonoPrinterStandIn(doc))
            using (var form = new Form { Size = new Size(700, 600) })
            {
                C1PrintPreviewControl preview = NewPreview();
                preview.Dock = DockStyle.Fill;
                form.Controls.Add(preview);
                preview.Document = doc;
                form.Show();
                Application.DoEvents();
                FenleVelPane pane = preview.PreviewPane;
                Assert.Same(doc, pane.Document);
                Assert.Equal(2, pane.Pages.Count);
                Assert.Equal(0, pane.StartPageIdx);

                preview.ToolBars.Navigation.GoNext.PerformClick();
                Application.DoEvents();
                Assert.Equal(1, pane.StartPageIdx);
            }
        }

        [Fact]
        public void APrintDocumentsPageIsLaidOutAtItsPaperSize()
        {
            // libgdiplus leaves a printed page metafile's resolution unset: the page's size came from stray memory, and
            // the pane laid the pages out at random sizes (and so showed a random start page).
            PrintDocument doc = TwoPagePrintDocument();
            using (new MonoPrinterStandIn(doc))
            using (C1PrintPreviewControl preview = NewPreview())
            {
                preview.Document = doc;
                FenleVelPane pane = preview.PreviewPane;
                PaperSize paper = doc.DefaultPageSettings.PaperSize;
                SizeF size = pane.GetPageSize(1);
                Assert.Equal(paper.Width / 100.0 * pane.DpiX, size.Width, 0);
                Assert.Equal(paper.Height / 100.0 * pane.DpiY, size.Height, 0);
            }
        }
    
        /// <summary>The pane as the screen shows it.</summary>
        static Bitmap Shown(Control pane)
        {
            pane.FindForm().Refresh();
            Application.DoEvents();
            Rectangle bounds = pane.RectangleToScreen(pane.ClientRectangle);
            var bitmap = new Bitmap(bounds.Width, bounds.Height);
            using (var g = Graphics.FromImage(bitmap))
                g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            return bitmap;
        }

        /// <summary>A page image: white paper with a black band across it at the height <paramref name="bandTop"/>.</summary>
        static Bitmap PageImage(int bandTop)
        {
            var page = new Bitmap(400, 500);
            page.SetResolution(96, 96);
            using (var g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Black, 0, bandTop, 400, 60);
            }
            return page;
        }

        [Fact]
        public void PreviewShowsAListOfPageImagesAndMovesToPageTwo()
        {
            var pages = new ArrayList { PageImage(20), PageImage(400) };
            using (var form = new Form { Size = new Size(700, 600) })
            {
                C1PrintPreviewControl preview = NewPreview();
                preview.Dock = DockStyle.Fill;
                form.Controls.Add(preview);
                preview.Document = pages;
                form.Show();
                Application.DoEvents();
                FenleVelPane pane = preview.PreviewPane;
                Assert.Equal(2, pane.Pages.Count);
                Assert.Same(pages[1], pane.Pages[1].GetImage(false));

                using (Bitmap first = Shown(pane))
                {
                    preview.ToolBars.Navigation.GoNext.PerformClick();
                    Application.DoEvents();
                    Assert.Equal(1, pane.StartPageIdx);
                    using (Bitmap second = Shown(pane))
                    {
                        bool same = true;
                        for (int y = 0; y < first.Height && same; y += 2)
                            for (int x = 0; x < first.Width && same; x += 2)
                                same = first.GetPixel(x, y) == second.GetPixel(x, y);
                        Assert.False(same, "the pane draws the same after moving to page 2");
                    }
                }
            }
        }
    }
}
