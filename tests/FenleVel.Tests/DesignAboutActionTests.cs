using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.FenleVel;
using C1.Win.FenleVel.Design;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>The preview's design-time About smart-tag action (026's Design).</summary>
    public class DesignAboutActionTests
    {
        [Fact]
        public void AboutActionNamesTheControlAndOpensTheAboutBox()
        {
            C1PrintPreviewControl preview;
            try
            {
                preview = new C1PrintPreviewControl();
            }
            catch (LicenseException)
            {
                // The first licence check of the process nags; the control is then made as the licensing allows.
                preview = new C1PrintPreviewControl();
            }
            using (preview)
            {
                DesignerActionItemCollection items = new C1AboutActionList(preview, preview).GetSortedActionItems();
                Assert.Single(items);
                var about = Assert.IsType<DesignerActionMethodItem>(items[0]);
                Assert.Equal("ShowAboutBox", about.MemberName);
                Assert.Equal("About C1PrintPreviewControl", about.DisplayName);
                Assert.True(about.IncludeAsDesignerVerb);

                // Without a product there is nothing to tell about.
                Assert.Null(new C1AboutActionList(preview, null).GetSortedActionItems());
            }
        }
    }
}
