using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.FenleVel;
using C1.FenleVel.Export;
using C1.Win.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>The preview pane's views (outline, thumbnails), its scrolling by client pixels and its export options in a property grid.</summary>
    public class PreviewViewsTests
    {
        static FenleVelPane NewPane()
        {
            try
            {
                return new FenleVelPane();
            }
            catch (LicenseException)
            {
                // The first licence check of the process nags; the pane is then made as the licensing allows.
                return new FenleVelPane();
            }
        }

        static C1PrintDocument TwoPageDocument()
        {
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderText(doc) { Text = "First page" });
            var second = new RenderText(doc) { Text = "Second page" };
            second.BreakBefore = BreakEnum.Page;
            doc.Body.Children.Add(second);
            doc.Outlines.Add(new OutlineNode("First", doc.Body.Children[0]));
            doc.Outlines.Add(new OutlineNode("Second", doc.Body.Children[1]));
            return doc;
        }

        /// <summary>A pane in a shown form, on page two of a two-page document.</summary>
        static FenleVelPane ShowOnPageTwo(Form form)
        {
            FenleVelPane pane = NewPane();
            pane.Dock = DockStyle.Fill;
            form.Controls.Add(pane);
            pane.Document = TwoPageDocument();
            form.Show();
            Application.DoEvents();
            pane.StartPageIdx = 1;
            Application.DoEvents();
            return pane;
        }

        [Fact]
        public void OutlineViewFollowingThePageBeforeItHasAPaneSelectsThePanesPageOnceAttached()
        {
            using (var form = new Form { Size = new Size(700, 600) })
            {
                FenleVelPane pane = ShowOnPageTwo(form);
                // In the order a form's designer code sets the properties: FollowPreviewPage before PreviewPane.
                var outline = new FenleVelOutlineView { Dock = DockStyle.Left };
                outline.FollowPreviewPage = true;
                form.Controls.Add(outline);
                Application.DoEvents();
                outline.PreviewPane = pane;
                outline.Visible = false;
                outline.Visible = true;
                Assert.Equal("Second", outline.SelectedNode.Text);
            }
        }

        [Fact]
        public void ThumbnailViewGivenAPaneSelectsThePanesCurrentPage()
        {
            using (var form = new Form { Size = new Size(700, 600) })
            {
                FenleVelPane pane = ShowOnPageTwo(form);
                var thumbnails = new FenleVelThumbnailView { Dock = DockStyle.Left };
                form.Controls.Add(thumbnails);
                Application.DoEvents();
                thumbnails.PreviewPane = pane;
                Assert.Equal(new[] { 1 }, thumbnails.SelectedIndices.Cast<int>().ToArray());
            }
        }

        [Fact]
        public void ScrollClientAtZoomTwoMovesThePagesByTheGivenClientPixels()
        {
            using (var form = new Form { Size = new Size(700, 600) })
            {
                FenleVelPane pane = NewPane();
                pane.Dock = DockStyle.Fill;
                form.Controls.Add(pane);
                pane.Document = TwoPageDocument();
                form.Show();
                Application.DoEvents();
                pane.ZoomMode = ZoomModeEnum.Custom;
                pane.ZoomFactor = 2;
                Application.DoEvents();
                PointF before = pane.PreviewScrollPosition;
                pane.ScrollClient(0, 100);
                // The scroll position is in unzoomed units: 100 client pixels at zoom 2 are 50.
                Assert.Equal(before.Y - 50, pane.PreviewScrollPosition.Y, 3);
            }
        }

        [Fact]
        public void DefaultProviderRowOfTheExportOptionsDoesNotExpandInAPropertyGrid()
        {
            var options = new ExportOptions();
            TypeConverter optionsConverter = TypeDescriptor.GetConverter(options);
            PropertyDescriptor row = optionsConverter.GetProperties(options)[0];
            Assert.Equal(typeof(ExportProvider), row.PropertyType);
            // A grid expands a row (and asks for its properties) only where its converter says it has properties.
            Assert.False(row.Converter.GetPropertiesSupported(null));
        }
    }
}
