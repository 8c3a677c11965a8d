using System.Drawing;
using C1.Win.Document;
using C1.Win.Document.Util;
using Xunit;

// The text layout a text fragment builds from its object's style.
public class TextFragmentTests
{
    [Fact]
    public void BuildTextLayout_StyleRotation_TurnsTheText()
    {
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        var paragraph = new RenderParagraph();
        paragraph.Content.Add(new RenderParagraphText { Text = "Turned" });
        paragraph.Style.Rotation = 90;
        section.ChildObjects.Add(paragraph);
        var fragment = new RenderParagraphFragment(paragraph) { Length = -1 };

        using (var bitmap = new Bitmap(10, 10))
        using (var g = Graphics.FromImage(bitmap))
        using (var graphics = new C1GdiGraphics(g))
        {
            var layout = graphics.CreateTextLayout();
            fragment.BuildTextLayout(graphics, layout, 288, 192, null, false, doc.MeasurementUnits);
            Assert.Equal(90, layout.TextAngle);
        }
    }
}
