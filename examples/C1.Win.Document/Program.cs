using System;
using System.Drawing;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.Document.Util;
using Rect = C1.Win.Interop.Rect;

// What of C1.Win.Document builds (see README): document metadata and the XML reading layer of the
// serializer. Fills a DocumentInfo, then walks a document file's XML through the serializer's
// node wrappers (the same walk with both the XmlDocument and the LINQ to XML wrapper). Then lays out a page
// made in code (a heading, a paragraph and an image placed as fragments) and draws it through the GDI+
// graphics back end to a PNG (the first argument, or page1.png). With --pages, --export or --xml it runs the
// document jobs instead (DocumentJobs.cs).
static class Program
{
    const string Xml = "<C1Document>\n  <DocumentInfo Title=\"Sales\" />\n  <Body>\n    <Section Name=\"S1\"><Text>Hello</Text></Section>\n    <Section Name=\"S2\"><Text>World</Text></Section>\n  </Body>\n</C1Document>";

    static void Main(string[] args)
    {
        var info = new DocumentInfo { Title = "Sales", Author = "Example" };
        info.SetKeywordsAsText("sales report 2026");
        var copy = info.Clone();
        Console.WriteLine($"Info: {copy.Title} by {copy.Author}, {copy.Keywords.Length} keywords: {copy.GetKeywordsAsText()}; creator: {copy.Creator}");

        Walk("XmlDocument", XmlDocumentWrapper.FromString(Xml).Root.GetFirstChild());
        Walk("XDocument", XDocumentWrapper.FromString(Xml).Root.GetFirstChild());

        if (args.Length > 0 && args[0].StartsWith("--"))
        {
            DocumentJobs.Run(args);
            return;
        }
        DrawPage(args.Length > 0 ? args[0] : "page1.png");
    }

    static RenderParagraph Paragraph(string text, float size, C1FontWeight weight)
    {
        var paragraph = new RenderParagraph();
        paragraph.Content.Add(new RenderParagraphText { Text = text });
        paragraph.Style.FontSize = size;
        paragraph.Style.FontWeight = weight;
        paragraph.Style.ForeColor = Color.Black;
        return paragraph;
    }

    // Places a heading, a paragraph and an image on a letter page (in device-independent pixels, the
    // document's units) and draws the page at 96 dpi.
    static void DrawPage(string fileName)
    {
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        var heading = Paragraph("Quarterly sales", 18, C1FontWeight.Bold);
        var body = Paragraph("Sales grew in every region this quarter. The north led with new customers, the south " +
            "kept its margins, and the online shop doubled its orders. The chart below shows the totals by region.", 11, C1FontWeight.Normal);
        var image = new RenderImage();
        using (var bitmap = new Bitmap(96, 64))
        {
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.LightSteelBlue);
                g.FillRectangle(Brushes.SteelBlue, 8, 24, 16, 32);
                g.FillRectangle(Brushes.SteelBlue, 40, 12, 16, 44);
                g.FillRectangle(Brushes.SteelBlue, 72, 4, 16, 52);
            }
            image.Image = new C1Image(bitmap.Clone(new Rectangle(0, 0, 96, 64), bitmap.PixelFormat));
        }
        section.ChildObjects.Add(heading);
        section.ChildObjects.Add(body);
        section.ChildObjects.Add(image);

        var page = new C1Page(doc) { FullWidth = 816, FullHeight = 1056 };
        var sectionFragment = new RenderSectionFragment(section) { Bounds = new Rect(0, 0, 816, 1056) };
        page.Fragments.Add(sectionFragment);
        sectionFragment.ChildFragments.Add(new RenderParagraphFragment(heading) { Bounds = new Rect(96, 96, 624, 40), Length = -1 });
        sectionFragment.ChildFragments.Add(new RenderParagraphFragment(body) { Bounds = new Rect(96, 144, 360, 120), Length = -1 });
        sectionFragment.ChildFragments.Add(new RenderImageFragment(image) { Bounds = new Rect(96, 272, 192, 128) });

        using (var bitmap = new Bitmap(816, 1056))
        {
            bitmap.SetResolution(96, 96);
            using (var g = Graphics.FromImage(bitmap))
            using (var graphics = new C1GdiGraphics(g))
            {
                page.Draw(graphics, new C1.Win.Interop.Point(0, 0), null, null, DrawAttrs.Whiten);
                // The paragraph's lines as the text layout breaks them in its 360-pixel width.
                var layout = graphics.CreateTextLayout();
                layout.MaxWidth = 360;
                layout.WordWrap = true;
                layout.AddText(body.Content[0].TextContent, new C1TextFormat { FontName = body.Style.FontName, FontSize = 11, FontWeight = C1FontWeight.Normal, FontStretch = C1FontStretch.Normal, ForeColor = Color.Black });
                layout.MeasureAutoSize();
                Console.WriteLine($"Page 1: paragraph in {layout.Lines.Count} lines, {layout.Height:0} px high; image at (96, 272)");
            }
            bitmap.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
            Console.WriteLine($"Saved {fileName}");
        }
    }

    static void Walk(string kind, XmlNodeWrapperBase root)
    {
        Console.Write($"{kind}: <{root.GetName()}> title={root.SelectSingleNode("DocumentInfo").GetAttr("Title")} sections:");
        for (var s = root.SelectSingleNode("Body").GetFirstChild(); s != null; s = s.GetNextSibling())
            Console.Write($" {s.GetAttr("Name")}={s.GetInnerText()}");
        Console.WriteLine();
    }
}
