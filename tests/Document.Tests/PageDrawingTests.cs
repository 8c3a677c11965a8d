using System;
using System.Drawing;
using C1.Win.Document;
using C1.Win.Document.Util;
using Xunit;
using Rect = C1.Win.Interop.Rect;

// Pages drawn through the GDI+ graphics back end (C1GdiGraphics), with text laid out by the text layout engine.
public class PageDrawingTests
{
    const string Text = "The quick brown fox jumps over the lazy dog. The quick brown fox jumps over the lazy dog again and again.";

    // The ink's bounds (dark pixels) in the bitmap, or an empty rectangle.
    static Rectangle Ink(Bitmap bitmap)
    {
        int left = int.MaxValue, top = int.MaxValue, right = -1, bottom = -1;
        for (int y = 0; y < bitmap.Height; y++)
            for (int x = 0; x < bitmap.Width; x++)
                if (bitmap.GetPixel(x, y).R < 128)
                {
                    left = Math.Min(left, x);
                    top = Math.Min(top, y);
                    right = Math.Max(right, x);
                    bottom = Math.Max(bottom, y);
                }
        return right < 0 ? Rectangle.Empty : Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
    }

    static Bitmap NewBitmap(int width, int height)
    {
        var bitmap = new Bitmap(width, height);
        bitmap.SetResolution(96, 96);
        using (var g = Graphics.FromImage(bitmap))
            g.Clear(Color.White);
        return bitmap;
    }

    [Fact]
    public void Page_ParagraphFragment_DrawsItsWrappedTextInsideItsBounds()
    {
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        var paragraph = new RenderParagraph();
        paragraph.Content.Add(new RenderParagraphText { Text = Text });
        paragraph.Style.FontSize = 12;
        paragraph.Style.ForeColor = Color.Black;
        section.ChildObjects.Add(paragraph);
        // A letter page in device-independent pixels (the document's units), the paragraph 3 by 2 inches at 1 inch.
        var page = new C1Page(doc) { FullWidth = 816, FullHeight = 1056 };
        var sectionFragment = new RenderSectionFragment(section) { Bounds = new Rect(0, 0, 816, 1056) };
        page.Fragments.Add(sectionFragment);
        sectionFragment.ChildFragments.Add(new RenderParagraphFragment(paragraph) { Bounds = new Rect(96, 96, 288, 192), Length = -1 });

        using (var bitmap = NewBitmap(816, 1056))
        {
            using (var g = Graphics.FromImage(bitmap))
            using (var graphics = new C1GdiGraphics(g))
                page.Draw(graphics, new C1.Win.Interop.Point(0, 0), null, null, DrawAttrs.Default);

            var ink = Ink(bitmap);
            Assert.False(ink.IsEmpty);
            // Glyphs may overhang their advance by a pixel.
            Assert.True(Rectangle.Inflate(new Rectangle(96, 96, 288, 192), 2, 2).Contains(ink), "ink " + ink);
            // The text wraps onto at least three lines of 12-point type within the 3-inch width.
            Assert.True(ink.Height > 3 * 12, "ink " + ink);
        }
    }

    [Fact]
    public void TextLayout_WrapsAfterSpacesWithinMaxWidth_AndBreaksAtLineFeeds()
    {
        using (var bitmap = NewBitmap(10, 10))
        using (var g = Graphics.FromImage(bitmap))
        using (var graphics = new C1GdiGraphics(g))
        {
            var layout = graphics.CreateTextLayout();
            layout.MaxWidth = 300;
            layout.WordWrap = true;
            layout.AddText(Text + "\nEnd", new C1TextFormat { FontName = "Arial", FontSize = 12, ForeColor = Color.Black, FontWeight = C1FontWeight.Normal, FontStretch = C1FontStretch.Normal });
            layout.MeasureAutoSize();

            Assert.True(layout.Lines.Count >= 3, "lines " + layout.Lines.Count);
            string text = layout.GetText();
            for (int i = 0; i < layout.Lines.Count; i++)
            {
                var line = layout.Lines[i];
                Assert.True(line.Width <= 300, "line " + i + " width " + line.Width);
                // Every line after the first starts a word: a break follows a space or the line feed.
                if (i > 0)
                    Assert.True(text[line.Start.TextIndex - 1] == ' ' || text[line.Start.TextIndex - 1] == '\n', "line " + i);
            }
            var last = layout.Lines[layout.Lines.Count - 1];
            Assert.Equal("End", text.Substring(last.Start.TextIndex));
            Assert.True(layout.Lines[layout.Lines.Count - 2].HardBreak);
        }
    }

    static double LineWidth(C1Graphics graphics, string fontName)
    {
        var layout = graphics.CreateTextLayout();
        layout.AddText("Quarterly sales", new C1TextFormat { FontName = fontName, FontSize = 12, ForeColor = Color.Black, FontWeight = C1FontWeight.Normal, FontStretch = C1FontStretch.Normal });
        layout.MeasureAutoSize();
        return layout.Lines[0].Width;
    }

    [Fact]
    public void TextLayout_FamilyNotInstalled_IsMeasuredInTheDefaultSansSerif()
    {
        using (var bitmap = NewBitmap(10, 10))
        using (var g = Graphics.FromImage(bitmap))
        using (var graphics = new C1GdiGraphics(g))
            Assert.Equal(LineWidth(graphics, FontFamily.GenericSansSerif.Name), LineWidth(graphics, "No Such Family"), 2);
    }

    [Fact]
    public void GdiGraphics_DrawsTextAtItsPointSize()
    {
        // 12 points at 96 dpi is 16 pixels an em: capitals and descenders span well over 10 pixels.
        using (var bitmap = NewBitmap(300, 60))
        {
            using (var g = Graphics.FromImage(bitmap))
            using (var graphics = new C1GdiGraphics(g))
            {
                var layout = graphics.CreateTextLayout();
                layout.AddText("Hgjy", new C1TextFormat { FontName = "Arial", FontSize = 12, ForeColor = Color.Black, FontWeight = C1FontWeight.Normal, FontStretch = C1FontStretch.Normal });
                layout.MeasureAutoSize();
                layout.MeasureLayout();
                layout.Draw(graphics, 10, 10);
            }
            var ink = Ink(bitmap);
            Assert.True(ink.Height >= 12 && ink.Height <= 30, "ink " + ink);
        }
    }
}
