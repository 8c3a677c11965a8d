using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.FenleVel;
using C1.Win.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>A multi-document (several documents shown as one) in the print preview control, saved and searched.</summary>
    public class PreviewMultiDocumentTests
    {
        static C1PrintDocument OnePageDocument(string text)
        {
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderText(doc) { Text = text });
            return doc;
        }

        static C1MultiDocument TwoDocuments()
        {
            var md = new C1MultiDocument();
            md.Add(OnePageDocument("The first document"));
            md.Add(OnePageDocument("The second document, with more text than the first"));
            return md;
        }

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

        static bool SamePixels(Bitmap a, Bitmap b)
        {
            for (int y = 0; y < a.Height; y += 2)
                for (int x = 0; x < a.Width; x += 2)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y))
                        return false;
            return true;
        }

        /// <summary>Whether the image, drawn on white, has a dark pixel.</summary>
        static bool HasInk(Image image)
        {
            using (var bitmap = new Bitmap(400, 560))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    g.DrawImage(image, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                }
                for (int y = 0; y < bitmap.Height; y++)
                    for (int x = 0; x < bitmap.Width; x++)
                        if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
                            return true;
                return false;
            }
        }

        [Fact]
        public void PreviewShowsTheDocumentsPagesOneAfterAnotherAndMovesToPageTwo()
        {
            using (var form = new Form { Size = new Size(700, 600) })
            {
                C1PrintPreviewControl preview = NewPreview();
                preview.Dock = DockStyle.Fill;
                form.Controls.Add(preview);
                preview.Document = TwoDocuments();
                form.Show();
                Application.DoEvents();
                FenleVelPane pane = preview.PreviewPane;
                Assert.Equal(2, pane.Pages.Count);
                Assert.Equal(0, pane.StartPageIdx);

                using (Bitmap first = Shown(pane))
                {
                    preview.ToolBars.Navigation.GoNext.PerformClick();
                    Application.DoEvents();
                    Assert.Equal(1, pane.StartPageIdx);
                    using (Bitmap second = Shown(pane))
                        Assert.False(SamePixels(first, second), "the pane draws the same after moving to page 2");
                }
                // Each page shows its document's text (the pages are not drawn blank).
                Assert.True(HasInk(pane.Pages[0].GetImage(false)), "page 1 is blank");
                Assert.True(HasInk(pane.Pages[1].GetImage(false)), "page 2 is blank");
            }
        }

        [Fact]
        public void SavedMultiDocumentLoadsWithItsDocumentsInOrder()
        {
            var stream = new MemoryStream();
            TwoDocuments().Save(stream);
            stream.Position = 0;
            var loaded = new C1MultiDocument();
            loaded.Load(stream);
            Assert.Equal(2, loaded.Items.Count);
            Assert.Contains("The first document", loaded.GetPages()[0].GetText());
            Assert.Contains("The second document, with more text than the first", loaded.GetPages()[1].GetText());
        }

        [Fact]
        public void LoadingAStreamThatIsNoMultiDocumentFailsAndKeepsTheItems()
        {
            C1MultiDocument md = TwoDocuments();
            var stream = new MemoryStream();
            OnePageDocument("A single document").Save(stream, C1DocumentFormatEnum.C1db);
            stream.Position = 0;
            Assert.Throws<FormatException>(() => md.Load(stream));
            Assert.Equal(2, md.PageCount);
        }

        [Fact]
        public void AnAnchorOfTheSecondDocumentIsOnTheSecondPageOfTheMultiDocument()
        {
            C1PrintDocument second = OnePageDocument("Second");
            second.Body.Children[0].Anchors.Add(new C1Anchor("target"));
            var md = new C1MultiDocument();
            md.Add(OnePageDocument("First"));
            md.Add(second);
            C1AnchorInfo anchor = md.FindAnchor("target");
            Assert.NotNull(anchor);
            Assert.Equal(1, anchor.PageIndex);
            Assert.Null(md.FindAnchor("missing"));
        }

        [Fact]
        public void AHyperlinkOfTheSecondDocumentCoversItsTextOnPageTwoAndLeadsToPageTwo()
        {
            C1PrintDocument second = OnePageDocument("Second");
            // A link to the text itself: on the second page of the multi-document, the first of its own document.
            second.Body.Children[0].Hyperlink = new C1Hyperlink(new C1LinkTargetDocumentLocation(second.Body.Children[0]));
            var md = new C1MultiDocument();
            md.Add(OnePageDocument("First"));
            md.Add(second);
            Assert.Empty(md.GetPageHyperlinks(0, 144, 144));
            C1HyperlinkInfoCollection links = md.GetPageHyperlinks(1, 144, 144);
            Assert.Single(links);
            // The text's box is in points; at 144 dpi a point is two pixels.
            RectangleF box = md.GetPages()[1].GetTextLines()[0].Box;
            Assert.True(links[0].Contains(1, new PointD((box.X + 1) * 2, (box.Y + 1) * 2)));
            Assert.False(links[0].Contains(1, new PointD((box.X + 1) * 2, (box.Bottom + 20) * 2)));
            Assert.Equal(1, ((C1LinkTargetDocumentLocation)links[0].LinkTarget).DocumentLocation.PageIndex);
        }

        [Fact]
        public void PreviewFollowsTheMultiDocumentGeneratedAgain()
        {
            C1MultiDocument md = TwoDocuments();
            using (C1PrintPreviewControl preview = NewPreview())
            {
                preview.Document = md;
                Assert.Equal(2, preview.PreviewPane.Pages.Count);
                C1PrintDocument first = OnePageDocument("Another first page");
                var more = new RenderText(first) { Text = "A second page" };
                more.BreakBefore = BreakEnum.Page;
                first.Body.Children.Add(more);
                md.Clear();
                Assert.Empty(preview.PreviewPane.Pages);
                md.Add(first);
                md.Add(OnePageDocument("The last page"));
                md.Generate();
                Assert.Equal(3, preview.PreviewPane.Pages.Count);
                Assert.Equal(BusyStateEnum.Ready, md.BusyState);
            }
        }
    }
}
