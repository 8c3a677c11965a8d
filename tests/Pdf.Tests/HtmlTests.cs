using System.Drawing;
using C1.Pdf;
using Xunit;

namespace Pdf.Tests
{
    public class HtmlTests
    {
        // libgdiplus keeps no drawing in a recorded metafile, so GetImage's band is not checked here.
        [Fact]
        public void LaysOutHtmlTextInTheWidthGivenInPoints()
        {
            var html = new PdfHtml();
            using (var font = new Font("Arial", 12))
            {
                const string text = "<b>Hello</b> <font color=\"#FF0000\">world</font> of marked text";
                html.Layout(text, font, Brushes.Blue, 0);
                float oneLine = html.Height;
                float longest = html.Width;
                // 60 points are 80 pixels: the words wrap into lines no wider than that.
                html.Layout(text, font, Brushes.Blue, 60);
                Assert.True(html.Height >= 3 * oneLine, html.Height + " / " + oneLine);
                Assert.InRange(html.Width, 1, 80);
                Assert.True(longest > 80, longest.ToString());
            }
        }
    }
}
