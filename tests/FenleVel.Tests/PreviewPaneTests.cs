using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.FenleVel;
using C1.FenleVel.Export;
using C1.Win.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>The print preview control (C1.Win.FenleVel) showing a C1PrintDocument, as a form of a user's program shows it.</summary>
    public class PreviewPaneTests
    {
        static C1PrintDocument TwoPageDocument()
        {
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderText(doc) { Text = "First page" });
            var second = new RenderText(doc) { Text = "Second page, with more text than the first" };
            second.BreakBefore = BreakEnum.Page;
            doc.Body.Children.Add(second);
            return doc;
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

        static bool SamePixels(Bitmap a, Bitmap b)
        {
            for (int y = 0; y < a.Height; y += 2)
                for (int x = 0; x < a.Width; x += 2)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y))
                        return false;
            return true;
        }

        [Fact]
        public void NextPageButtonShowsTheSecondPage()
        {
            using (var form = new Form { Size = new Size(700, 600) })
            {
                C1PrintPreviewControl preview = NewPreview();
                preview.Dock = DockStyle.Fill;
                form.Controls.Add(preview);
                preview.Document = TwoPageDocument();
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
            }
        }

        [Fact]
        public void OutlineViewListsTheOutlineWithThePageEachEntryLeadsTo()
        {
            C1PrintDocument doc = TwoPageDocument();
            doc.Outlines.Add(new OutlineNode("First", doc.Body.Children[0]));
            doc.Outlines.Add(new OutlineNode("Second", doc.Body.Children[1]));
            using (C1PrintPreviewControl preview = NewPreview())
            {
                preview.Document = doc;
                TreeNodeCollection nodes = preview.PreviewOutlineView.Nodes;
                Assert.Equal(new[] { "First", "Second" }, new[] { nodes[0].Text, nodes[1].Text });
                Assert.Equal(0, ((DocumentLocation)nodes[0].Tag).PageIndex);
                Assert.Equal(1, ((DocumentLocation)nodes[1].Tag).PageIndex);
            }
        }

        [Fact]
        public void FileSaveExportsTheDocumentInTheFormatItsExtensionNames()
        {
            using (C1PrintPreviewControl preview = NewPreview())
            {
                preview.Document = TwoPageDocument();
                FenleVelPane pane = preview.PreviewPane;
                // Not opened in a viewer afterwards.
                pane.ExportOptions[typeof(PdfExportProvider)].Preview = false;
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
                // A save dialog (shown when no format matches the extension) is closed, so that the save fails.
                var closeDialog = new Timer { Interval = 3000 };
                closeDialog.Tick += (sender, e) =>
                {
                    closeDialog.Stop();
                    if (Application.OpenForms.Count > 0)
                        Application.OpenForms[Application.OpenForms.Count - 1].Close();
                };
                closeDialog.Start();
                try
                {
                    Assert.True(pane.FileSave(path, null));
                    byte[] head = new byte[4];
                    using (FileStream file = File.OpenRead(path))
                        file.Read(head, 0, 4);
                    Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(head));
                }
                finally
                {
                    closeDialog.Dispose();
                    File.Delete(path);
                }
            }
        }

        [Fact]
        public void SearchPanelHandlesSearchOnlyInPanelStyle()
        {
            using (C1PrintPreviewControl preview = NewPreview())
            {
                preview.TextSearchUIStyle = TextSearchUIStyle.ToolBar;
                Assert.False(preview.PreviewTextSearchPanel.UsePanelForSearch);
                preview.TextSearchUIStyle = TextSearchUIStyle.Panel;
                Assert.True(preview.PreviewTextSearchPanel.UsePanelForSearch);
            }
        }
    }
}
