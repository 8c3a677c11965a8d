using System.Drawing;
using System.Windows.Forms;
using C1.Win.SuperTooltip;
using Xunit;

public class DescriptionLabelSpacingTests
{
    [Fact]
    public void WordsOfTheDescriptionKeepTheirSpaces()
    {
        const string text = "a a a a a a a a a a";
        using (var label = new C1SuperLabel { Size = new Size(400, 40), Font = new Font(FontFamily.GenericSansSerif, 9f) })
        {
            label.CreateControl();
            label.Text = "<a href=\"x\">" + text + "</a>";
            int right = -1;
            for (int x = 0; x < label.Width; x++)
                for (int y = 0; y < 20; y += 2)
                    if (label.GetLinkAt(new Point(x, y)) != null)
                        right = x;
            float width;
            using (var g = label.CreateGraphics())
                width = g.MeasureString(text, label.Font, int.MaxValue, StringFormat.GenericTypographic).Width;
            // Without the spaces the words would take little more than half the width.
            Assert.True(right > width * 0.8f, right + " / " + width);
        }
    }
}
