using System.Drawing.Printing;
using C1.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>The page settings' paper kinds, taken from the document library's paper-size catalogue.</summary>
    public class PageSettingsPaperTests
    {
        [Fact]
        public void DocumentOnB5PaperGeneratesPagesOfThatSize()
        {
            var doc = new C1PrintDocument();
            doc.PageLayout.PageSettings = new C1PageSettings { PaperKind = PaperKind.B5 };
            doc.Body.Children.Add(new RenderText(doc) { Text = "B5" });

            // B5 is 182 x 257 mm: 717 x 1012 hundredths of an inch, in points on the page.
            Assert.Equal(PaperKind.B5, doc.PageLayout.PageSettings.PaperKind);
            Assert.Equal(717 * 0.72, doc.Pages[0].Size.Width, 1);
            Assert.Equal(1012 * 0.72, doc.Pages[0].Size.Height, 1);
        }
    }
}
