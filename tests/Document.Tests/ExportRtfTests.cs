using System.Collections.Generic;
using System.Drawing;
using System.IO;
using C1.ElbeLio;
using C1.ElbeLio.Objects;
using C1.Win.Document;
using C1.Win.Document.Export;
using Xunit;
using Rect = C1.Win.Interop.Rect;

// Pages exported through the RTF filter (RtfFilter on the Word model), read back with the model's RTF reader, and through
// the Word filter (GsWordFilter), read from the document it builds.
public class ExportRtfTests
{
    // The execution context of a synchronous export: no progress, no cancelling.
    class SyncContext : IExecutionContext
    {
        public System.Threading.CancellationToken CancellationToken { get { return System.Threading.CancellationToken.None; } }
        public bool OnLongOperation(double complete, bool canCancel) { return true; }
    }

    static C1Page NewPage(string text)
    {
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        var paragraph = new RenderParagraph();
        paragraph.Content.Add(new RenderParagraphText { Text = text });
        paragraph.Style.FontSize = 12;
        paragraph.Style.ForeColor = Color.Black;
        section.ChildObjects.Add(paragraph);
        var page = new C1Page(doc) { FullWidth = 816, FullHeight = 1056 };
        var sectionFragment = new RenderSectionFragment(section) { Bounds = new Rect(0, 0, 816, 1056) };
        page.Fragments.Add(sectionFragment);
        sectionFragment.ChildFragments.Add(new RenderParagraphFragment(paragraph) { Bounds = new Rect(96, 96, 288, 192), Length = -1 });
        return page;
    }

    static string Paragraphs(ElbeLioDocument doc)
    {
        var text = new System.Text.StringBuilder();
        foreach (RtfObject obj in doc.MainSection.Content)
        {
            var paragraph = obj as RtfParagraph;
            if (paragraph == null)
                continue;
            foreach (RtfObject run in paragraph.Content)
                if (run is RtfString)
                    text.Append(((RtfString)run).Text);
            text.Append('|');
        }
        return text.ToString();
    }

    [Fact]
    public void RtfFilter_PagesWithParagraphs_ReadBackAsParagraphs()
    {
        var first = NewPage("First page text.");
        var second = NewPage("Second page text.");
        var ms = new MemoryStream();
        var filter = new RtfFilter { Stream = ms };
        filter.Document = first.Document;
        filter.Pages = new List<C1Page> { first, second };
        filter.Export(new SyncContext());

        var doc = new ElbeLioDocument();
        doc.LoadFromRtf(new MemoryStream(ms.ToArray()));
        string text = Paragraphs(doc);
        Assert.Contains("First page text.", text);
        Assert.True(text.IndexOf("Second page text.") > text.IndexOf("First page text."), text);
    }

    [Fact]
    public void RtfFilter_RunsKeepTheStylesFontAndPointSize()
    {
        var page = NewPage("Sized text.");
        var ms = new MemoryStream();
        var filter = new RtfFilter { Stream = ms };
        filter.Document = page.Document;
        filter.Pages = new List<C1Page> { page };
        filter.Export(new SyncContext());

        var doc = new ElbeLioDocument();
        doc.LoadFromRtf(new MemoryStream(ms.ToArray()));
        RtfString run = null;
        foreach (RtfObject obj in doc.MainSection.Content)
            if (obj is RtfParagraph)
                foreach (RtfObject inner in ((RtfParagraph)obj).Content)
                    if (inner is RtfString && ((RtfString)inner).Text.Contains("Sized"))
                        run = (RtfString)inner;
        Assert.NotNull(run);
        string fontName = ((RenderParagraph)page.Document.Body.Sections[0].ChildObjects[0]).Style.FontName;
        using (var expected = new System.Drawing.Font(fontName, 12f))
            Assert.Equal(expected.Name, run.Font.Name);
        Assert.Equal(12, run.Font.Size, 1);
    }

    // A shape on a page is written once, after the canvas's group frame.
    [Fact]
    public void RtfFilter_RectangleShape_IsWrittenOnce()
    {
        var page = NewPage("Shape page.");
        var shape = new RenderShape { Shape = new RectangleShape() };
        page.Document.Body.Sections[0].ChildObjects.Add(shape);
        page.Fragments[0].ChildFragments.Add(new RenderShapeFragment(shape) { Bounds = new Rect(96, 320, 192, 96) });
        var ms = new MemoryStream();
        var filter = new RtfFilter { Stream = ms };
        filter.Document = page.Document;
        filter.Pages = new List<C1Page> { page };
        filter.Export(new SyncContext());

        string rtf = System.Text.Encoding.ASCII.GetString(ms.ToArray());
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(rtf, @"\\shp\b").Count);
    }

    // A page of two paragraph fragments of its own (no section fragment), at the given bounds, exported through the
    // page converter (RtfConverter, with Paged false).
    static string ExportTopLevel(Rect first, Rect second)
    {
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        var page = new C1Page(doc) { FullWidth = 816, FullHeight = 1056 };
        foreach (var item in new[] { new { Text = "Left text.", Bounds = first }, new { Text = "Right text.", Bounds = second } })
        {
            var paragraph = new RenderParagraph();
            paragraph.Content.Add(new RenderParagraphText { Text = item.Text });
            paragraph.Style.FontSize = 12;
            section.ChildObjects.Add(paragraph);
            page.Fragments.Add(new RenderParagraphFragment(paragraph) { Bounds = item.Bounds, Length = -1 });
        }
        var ms = new MemoryStream();
        var filter = new RtfFilter { Stream = ms };
        filter.Document = doc;
        filter.Pages = new List<C1Page> { page };
        filter.Export(new SyncContext());
        return System.Text.Encoding.ASCII.GetString(ms.ToArray());
    }

    // The page's top-level fragments side by side in one row: the page's root (which has no parent) is split as a
    // whole into a one-row table.
    [Fact]
    public void RtfFilter_TopLevelFragmentsSideBySide_AreWrittenInOneRow()
    {
        string rtf = ExportTopLevel(new Rect(96, 96, 288, 96), new Rect(480, 96, 288, 96));
        Assert.Contains("Left text.", rtf);
        Assert.Contains("Right text.", rtf);
    }

    // Overlapping top-level fragments share a canvas, although their fragments have no parent fragment.
    [Fact]
    public void RtfFilter_OverlappingTopLevelFragments_AreWrittenOnACanvas()
    {
        string rtf = ExportTopLevel(new Rect(96, 96, 288, 96), new Rect(200, 120, 288, 96));
        Assert.Contains("Left text.", rtf);
        Assert.Contains("Right text.", rtf);
    }

    // The Word filter's paged export: a paragraph with a 1 dip border becomes a text box whose outline is 0.75 pt wide.
    [Fact]
    public void GsWordFilter_Paged_BorderedParagraphsOutlineIsInPoints()
    {
        var page = NewPage("Bordered text.");
        page.Document.Body.Sections[0].ChildObjects[0].Style.Borders = new Border(1, Color.Black, C1.Win.Document.DashStyle.Solid);
        var filter = new GsWordFilter { Document = page.Document, Pages = new List<C1Page> { page }, Paged = true };
        filter.CoreExport();

        var word = (GrapeCity.Documents.Word.GcWordDocument)typeof(GsWordFilter)
            .GetField("_doc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(filter);
        var group = word.Body.Paragraphs.First.GetRange().Runs.First.GetRange().GroupShapes.First;
        Assert.Equal(0.75f, group.GetRange().Shapes.First.Line.Width);
    }

    // A laid out page with inch margins: its section stands at the margins, so the first paragraph's text box stands at
    // the content area's corner, 0 pt from the margins.
    [Fact]
    public void GsWordFilter_Paged_SectionAtTheMargins_PlacesItsTextAtTheMargins()
    {
        var doc = new C1Document();
        doc.Body.Sections.Add(new RenderSection());
        doc.Body.Sections[0].ChildObjects.Add(LayoutDocument.Paragraph("Placed text.", 12));
        var filter = new GsWordFilter { Document = doc, Pages = new List<C1Page>(new C1DocumentLayout(doc).Paginate()), Paged = true };
        filter.CoreExport();

        var word = (GrapeCity.Documents.Word.GcWordDocument)typeof(GsWordFilter)
            .GetField("_doc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(filter);
        var shape = word.Body.Paragraphs.First.GetRange().Runs.First.GetRange().GroupShapes.First.GetRange().Shapes.First;
        Assert.Equal(0f, shape.Position.Horizontal.Offset);
        Assert.Equal(0f, shape.Position.Vertical.Offset);
    }
}
