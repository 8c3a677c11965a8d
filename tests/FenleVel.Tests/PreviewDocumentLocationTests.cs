using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.FenleVel;
using C1.Win.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>The print preview's jumps to a place in its document (GotoDocumentLocation), and the pages it lays out.</summary>
    public class PreviewDocumentLocationTests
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

        static FenleVelPane NewPane()
        {
            try
            {
                return new FenleVelPane();
            }
            catch (LicenseException)
            {
                return new FenleVelPane();
            }
        }

        /// <summary>A document whose second page holds a text low on the page (below a tall empty object).</summary>
        static C1PrintDocument TextLowOnPageTwo()
        {
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderText(doc) { Text = "First page" });
            var spacer = new RenderEmpty(doc) { Height = "6in" };
            spacer.BreakBefore = BreakEnum.Page;
            doc.Body.Children.Add(spacer);
            doc.Body.Children.Add(new RenderText(doc) { Text = "The target, low on page two" });
            return doc;
        }

        /// <summary>The control in a shown form, its pane at actual size (a page is taller than the pane).</summary>
        static C1PrintPreviewControl ShowAtActualSize(Form form, object document)
        {
            C1PrintPreviewControl preview = NewPreview();
            preview.Dock = DockStyle.Fill;
            form.Controls.Add(preview);
            preview.Document = document;
            form.Show();
            Application.DoEvents();
            FenleVelPane pane = preview.PreviewPane;
            pane.ZoomMode = ZoomModeEnum.Custom;
            pane.ZoomFactor = 1;
            pane.StartPageIdx = 0;
            Application.DoEvents();
            return preview;
        }

        /// <summary>Whether the pane shows the start of a line of text of a page (its box in points on the page).</summary>
        static bool ShowsText(FenleVelPane pane, int pageIndex, RectangleF box)
        {
            var pixels = new RectangleF(box.X * pane.DpiX / 72f, box.Y * pane.DpiY / 72f, box.Height * pane.DpiX / 72f, box.Height * pane.DpiY / 72f);
            Rectangle client;
            return pane.DocumentToClient(pageIndex, pixels, out client) && pane.PreviewRectangle.Contains(client);
        }

        [Fact]
        public void GoingToARenderObjectOnPageTwoShowsIt()
        {
            C1PrintDocument doc = TextLowOnPageTwo();
            using (var form = new Form { Size = new Size(700, 600) })
            {
                FenleVelPane pane = ShowAtActualSize(form, doc).PreviewPane;
                RectangleF box = doc.Pages[1].GetTextLines()[0].Box;
                Assert.False(ShowsText(pane, 1, box));
                pane.GotoDocumentLocation(doc.Body.Children[2]);
                Application.DoEvents();
                Assert.True(ShowsText(pane, 1, box), "the pane does not show the object it went to");
            }
        }

        [Fact]
        public void GoingToAnOutlineEntryShowsItsObjectNotOnlyThePageTop()
        {
            C1PrintDocument doc = TextLowOnPageTwo();
            doc.Outlines.Add(new OutlineNode("Target", doc.Body.Children[2]));
            using (var form = new Form { Size = new Size(700, 600) })
            {
                C1PrintPreviewControl preview = ShowAtActualSize(form, doc);
                FenleVelPane pane = preview.PreviewPane;
                var entry = (DocumentLocation)preview.PreviewOutlineView.Nodes[0].Tag;
                RectangleF box = doc.Pages[1].GetTextLines()[0].Box;
                pane.GotoDocumentLocation(entry);
                Application.DoEvents();
                Assert.True(ShowsText(pane, 1, box), "the pane shows page two's top, not the outline entry's object");
            }
        }

        [Fact]
        public void GoingToARenderObjectOfTheSecondDocumentOfAMultiDocumentShowsItsPage()
        {
            var first = new C1PrintDocument();
            first.Body.Children.Add(new RenderText(first) { Text = "The first document" });
            var second = new C1PrintDocument();
            second.Body.Children.Add(new RenderText(second) { Text = "The second document" });
            var md = new C1MultiDocument();
            md.Add(first);
            md.Add(second);
            using (var form = new Form { Size = new Size(700, 600) })
            {
                FenleVelPane pane = ShowAtActualSize(form, md).PreviewPane;
                RectangleF box = md.GetPages()[1].GetTextLines()[0].Box;
                // The object is on the first page of its own document, the second of the multi-document.
                pane.GotoDocumentLocation(second.Body.Children[0]);
                Application.DoEvents();
                Assert.True(ShowsText(pane, 1, box), "the pane went to the page of the object's index in its own document");
            }
        }

        [Fact]
        public void ThePrintingLayoutWithNoValidPrinterPutsThePageOnPaperOfItsSize()
        {
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderText(doc) { Text = "A page of the default size" });
            using (FenleVelPane pane = NewPane())
            {
                // No valid printer (Mono lists none here; elsewhere one of no such name): the paper is the default
                // page settings' (the document's own here).
                var settings = new PrinterSettings();
                if (settings.IsValid)
                    settings.PrinterName = "FenleVel.Tests no such printer";
                pane.PrinterSettings = settings;
                pane.Document = doc;
                pane.PrintingLayout = true;
                Assert.Equal(pane.GetPageSize(0), pane.GetPagePreviewRect(0).Size);
            }
        }

        [Fact]
        public void APrintDocumentsPageIsLaidOutAsTheSamePageImageIs()
        {
            var doc = new PrintDocument();
            doc.PrintPage += (sender, e) => e.Graphics.DrawString("Page", SystemFonts.DefaultFont, Brushes.Black, e.MarginBounds.Location);
            using (new PreviewPrintDocumentTests.MonoPrinterStandIn(doc))
            using (C1PrintPreviewControl printed = NewPreview())
            using (FenleVelPane images = NewPane())
            {
                printed.Document = doc;
                // The printed page's image in a list of page images (a pane alone: the control's outline view reads a
                // metafile's outlines, which Mono cannot enumerate): the pane lays each page out in its pixels.
                images.Document = new ArrayList { printed.PreviewPane.Pages[0].GetImage(false) };
                Assert.Equal(images.GetPageSize(0), printed.PreviewPane.GetPageSize(0));
            }
        }
    }
}
