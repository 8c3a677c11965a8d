using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.FenleVel;
using C1.Win.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>A click on a hyperlink in the preview of a single C1PrintDocument goes where the link points.</summary>
    public class PreviewHyperlinkTests
    {
        /// <summary>A pane a test can click as the mouse does (button down, then up at the same point).</summary>
        class ClickablePane : FenleVelPane
        {
            public void ClickAt(Point client)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, client.X, client.Y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, client.X, client.Y, 0));
            }
        }

        static ClickablePane NewPane()
        {
            try
            {
                return new ClickablePane();
            }
            catch (LicenseException)
            {
                // The first licence check of the process nags; the pane is then made as the licensing allows.
                return new ClickablePane();
            }
        }

        /// <summary>Two pages: a linked text on the first, the target text low on the second (below a tall empty object).</summary>
        static C1PrintDocument LinkToPageTwo(out RenderText link, out RenderText target)
        {
            var doc = new C1PrintDocument();
            link = new RenderText(doc) { Text = "Go to the target" };
            doc.Body.Children.Add(link);
            var spacer = new RenderEmpty(doc) { Height = "6in" };
            spacer.BreakBefore = BreakEnum.Page;
            doc.Body.Children.Add(spacer);
            target = new RenderText(doc) { Text = "The target, low on page two" };
            doc.Body.Children.Add(target);
            return doc;
        }

        /// <summary>A text's line box (points on its page) in the pane's client pixels.</summary>
        static Rectangle ToClient(FenleVelPane pane, int pageIndex, RectangleF box)
        {
            var pixels = new RectangleF(box.X * pane.DpiX / 72f, box.Y * pane.DpiY / 72f, box.Width * pane.DpiX / 72f, box.Height * pane.DpiY / 72f);
            Rectangle client;
            return pane.DocumentToClient(pageIndex, pixels, out client) ? client : Rectangle.Empty;
        }

        /// <summary>Shows the document at actual size from page one, clicks its first line and checks that the pane then shows the target.</summary>
        static void ClickTheLinkAndSeeTheTarget(C1PrintDocument doc)
        {
            using (var form = new Form { Size = new Size(700, 600) })
            {
                ClickablePane pane = NewPane();
                pane.Dock = DockStyle.Fill;
                form.Controls.Add(pane);
                pane.Document = doc;
                form.Show();
                Application.DoEvents();
                pane.ZoomMode = ZoomModeEnum.Custom;
                pane.ZoomFactor = 1;
                pane.StartPageIdx = 0;
                Application.DoEvents();
                Rectangle link = ToClient(pane, 0, doc.Pages[0].GetTextLines()[0].Box);
                Rectangle target = ToClient(pane, 1, doc.Pages[1].GetTextLines()[0].Box);
                Point click = new Point(link.X + 2, link.Y + link.Height / 2);
                Assert.NotNull(pane.FindHyperlink(click));
                Assert.False(pane.PreviewRectangle.Contains(target.Location));
                pane.ClickAt(click);
                Application.DoEvents();
                target = ToClient(pane, 1, doc.Pages[1].GetTextLines()[0].Box);
                Assert.True(pane.PreviewRectangle.Contains(target.Location), "the click did not show the link's target");
            }
        }

        [Fact]
        public void AClickOnALinkToARenderObjectShowsItOnPageTwo()
        {
            RenderText link, target;
            C1PrintDocument doc = LinkToPageTwo(out link, out target);
            link.Hyperlink = new C1Hyperlink(new C1LinkTargetDocumentLocation(target));
            ClickTheLinkAndSeeTheTarget(doc);
        }

        [Fact]
        public void AClickOnALinkToAnAnchorShowsItsObjectOnPageTwo()
        {
            RenderText link, target;
            C1PrintDocument doc = LinkToPageTwo(out link, out target);
            target.Anchors.Add(new C1Anchor("target"));
            link.Hyperlink = new C1Hyperlink(new C1LinkTargetAnchor("target"));
            ClickTheLinkAndSeeTheTarget(doc);
        }
    }
}
