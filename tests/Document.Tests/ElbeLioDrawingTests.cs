using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using C1.ElbeLio;
using C1.ElbeLio.Objects;
using Xunit;

// The Word document's shape drawing as the print library's RTF exporter calls it, with GDI+'s pens, colours,
// rectangles, points and string formats.
public class ElbeLioDrawingTests
{
    static string SaveRtf(ElbeLioDocument doc)
    {
        using (var stream = new MemoryStream())
        {
            doc.Save(stream, FileFormat.Rtf);
            return Encoding.ASCII.GetString(stream.ToArray());
        }
    }

    [Fact]
    public void FillRectangle_MakesAFilledShapeOnTheCanvas()
    {
        var doc = new ElbeLioDocument();
        Assert.NotNull(doc.CurrentCanvas);
        doc.FillRectangle(Color.Red, new RectangleF(10, 10, 50, 20));
        Assert.True(doc.CurrentShape.IsFilled);
        Assert.Equal(Color.Red.ToArgb(), doc.CurrentShape.FillColor.ToArgb());
        Assert.Contains("\\shp", SaveRtf(doc));
    }

    [Fact]
    public void DrawPolyline_WithATransparentPen_DrawsNothing()
    {
        var doc = new ElbeLioDocument();
        Assert.NotNull(doc.CurrentCanvas);
        using (var pen = new Pen(Color.FromArgb(0, 0, 0, 255), 2))
            doc.DrawPolyline(pen, new[] { new PointF(0, 0), new PointF(10, 10) });
        Assert.Null(doc.CurrentShape);
    }

    [Fact]
    public void GetParagraph_TakesTheFormatsAlignmentAndBreaksLines()
    {
        var doc = new ElbeLioDocument();
        using (var sf = new StringFormat { Alignment = StringAlignment.Far })
        {
            RtfParagraph paragraph = doc.GetParagraph("one" + Environment.NewLine + "two", sf, 0);
            Assert.Equal(RtfHorizontalAlignment.Right, paragraph.Alignment);
            var items = paragraph.Cast<object>().ToList();
            Assert.Equal(3, items.Count);
            Assert.IsType<RtfLineBreak>(items[1]);
        }
    }

    [Fact]
    public void AutoNewPage_Off_WritesAContinuousSection()
    {
        var doc = new ElbeLioDocument();
        doc.CurrentSection.AutoNewPage = false;
        Assert.Contains("\\sbknone", SaveRtf(doc));
    }

    [Fact]
    public void RtfPageAdded_TellsOfTheFirstPageAndEachPageBreak()
    {
        var doc = new ElbeLioDocument();
        int pages = 0;
        doc.RtfPageAdded += (sender, e) => pages++;
        var one = new RtfParagraph();
        one.Add(new RtfString("One"));
        doc.Add(one);
        doc.PageBreak();
        var two = new RtfParagraph();
        two.Add(new RtfString("Two"));
        doc.Add(two);
        Assert.Equal(2, pages);
    }
}
