using System.Drawing;
using C1.Win.FlexReport;
using Xunit;

namespace FlexReport.Tests
{
    // The RTF an RTF field's plain text is drawn from: the field's font and colour apply to the text.
    public class RtfFieldTests
    {
        [Fact]
        public void PlainTextTakesTheFieldsFontAndColour()
        {
            using (var font = new Font("Arial", 20, FontStyle.Bold))
            {
                string rtf = RtfField.GetRichTextString("Total", font, Color.Red, FieldAlignEnum.LeftTop);
                Assert.Contains("Total", rtf);
                Assert.Contains("\\red255\\green0\\blue0", rtf);
                // Font sizes are in half points.
                Assert.Contains("\\fs40", rtf);
            }
        }
    }
}
