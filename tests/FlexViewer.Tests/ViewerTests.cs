using System.ComponentModel;
using C1.Win.FlexViewer;
using Xunit;

namespace FlexViewer.Tests
{
    /// <summary>
    /// The viewer control keeps its items' action elements per action: the enabled state the user sets on one element
    /// applies to every item of that action (the ribbon's and the tool bar's), and texts that are formats show the
    /// pane's state.
    /// </summary>
    public class ViewerTests
    {
        static SelbeVex CreateViewer()
        {
            // The pane makes an input panel for its parameters, whose licence check runs: the first check of a
            // process throws, later ones give the no-licence data and the control is made.
            try
            {
                return new SelbeVex();
            }
            catch (LicenseException)
            {
                return new SelbeVex();
            }
        }

        [Fact]
        public void DisablingAnActionDisablesItsItemsOnRibbonAndToolBar()
        {
            using (var viewer = CreateViewer())
            {
                var print = (BaseActionElement)viewer._printButton.Tag;

                print.Enabled = false;

                Assert.False(viewer._printButton.Enabled);
                Assert.False(viewer._tbPrintButton.Enabled);
                Assert.True(viewer._exportButton.Enabled);

                print.Enabled = true;

                Assert.True(viewer._tbPrintButton.Enabled);
            }
        }

        [Fact]
        public void ZoomLevelButtonShowsPaneZoomInItsFormat()
        {
            using (var viewer = CreateViewer())
            {
                // The status bar's format is "   {0}%" (its leading spaces are part of the text).
                Assert.Equal("   100%", viewer._sbZoomLevelButton.Text);

                viewer.Pane.ZoomFactor = 2f;

                Assert.Equal("   200%", viewer._sbZoomLevelButton.Text);
            }
        }
    }
}
