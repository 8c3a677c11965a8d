using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using C1.Win.Document;
using Xunit;

// A document made in code laid out into pages (C1DocumentLayout): a heading, an image, a paragraph that runs onto a
// second page and a table of three rows, on letter pages with inch margins (in device-independent pixels).
public class LayoutTests
{
    [Fact]
    public void Paginate_ParagraphRunsOntoSecondPage_TableFollowsIt()
    {
        var doc = LayoutDocument.Build();
        var paragraph = (RenderParagraph)doc.Body.Sections[0].ChildObjects[2];
        var table = (RenderTable)doc.Body.Sections[0].ChildObjects[3];

        var pages = new C1DocumentLayout(doc).Paginate();

        Assert.Equal(2, pages.Count);
        Assert.All(pages, p => Assert.Equal(2, p.PageCount));
        var parts = pages.Select(p => LayoutDocument.FragmentsOf(p, paragraph).Cast<RenderParagraphFragment>().Single()).ToList();
        // The text is cut at a line: nothing lost, nothing twice; the first part ends within the page's content area.
        Assert.Equal(LayoutDocument.Text(paragraph), parts[0].GetText() + parts[1].GetText());
        Assert.True(parts[0].GetPageBounds().Bottom <= 1056 - 96 + 0.01, parts[0].GetPageBounds().ToString());
        Assert.Equal(96, parts[1].GetPageBounds().Top, 2);
        // The table stands under the rest of the paragraph, the width of the content area, its three rows of two cells.
        Assert.Empty(LayoutDocument.FragmentsOf(pages[0], table));
        var tableFragment = LayoutDocument.FragmentsOf(pages[1], table).Single();
        var bounds = tableFragment.GetPageBounds();
        Assert.Equal(parts[1].GetPageBounds().Bottom, bounds.Top, 2);
        Assert.Equal(96, bounds.Left, 2);
        Assert.Equal(624, bounds.Width, 2);
        Assert.Equal(6, tableFragment.ChildFragments.Count);
        Assert.Equal(bounds.Height, tableFragment.ChildFragments.Where(c => c.Bounds.X == 0).Sum(c => c.Bounds.Height), 2);
    }

    [Fact]
    public void Paginate_TableThatDoesNotFit_BreaksBetweenRows()
    {
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        // 860 of the page's 864 pixels taken: two rows fit under a 780-pixel spacer, the third goes on.
        var spacer = new RenderArea { Position = new C1Position("0dip", "0dip", "0dip", "780dip") };
        section.ChildObjects.Add(spacer);
        var table = new RenderTable(1);
        for (int r = 0; r < 3; r++)
            table.Cells[r, 0].Position = new C1Position("0dip", "0dip", "0dip", "40dip");
        section.ChildObjects.Add(table);

        var pages = new C1DocumentLayout(doc).Paginate();

        Assert.Equal(2, pages.Count);
        var first = (RenderTableFragment)LayoutDocument.FragmentsOf(pages[0], table).Single();
        var rest = (RenderTableFragment)LayoutDocument.FragmentsOf(pages[1], table).Single();
        Assert.Equal(new[] { table.Cells[0, 0], table.Cells[1, 0] }, first.ChildFragments.Select(f => f.RenderObject));
        Assert.Equal(80, first.Bounds.Height, 2);
        Assert.Equal(2, rest.FirstRow);
        Assert.Same(table.Cells[2, 0], rest.ChildFragments.Single().RenderObject);
        Assert.Equal(0, rest.Bounds.Y, 2);
    }

    [Fact]
    public void Paginate_AreaThatDoesNotFit_MovesWholeToNextPage()
    {
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        section.ChildObjects.Add(new RenderArea { Position = new C1Position("0dip", "0dip", "0dip", "850dip") });
        var area = new RenderArea();
        area.ChildObjects.Add(LayoutDocument.Paragraph("One.", 11));
        area.ChildObjects.Add(LayoutDocument.Paragraph("Two.", 11));
        section.ChildObjects.Add(area);

        var pages = new C1DocumentLayout(doc).Paginate();

        Assert.Equal(2, pages.Count);
        Assert.Empty(LayoutDocument.FragmentsOf(pages[0], area));
        var moved = LayoutDocument.FragmentsOf(pages[1], area).Single();
        Assert.Equal(new[] { "One.", "Two." }, moved.ChildFragments.Cast<RenderParagraphFragment>().Select(f => f.GetText()));
    }

    [Fact]
    public void Paginate_PageBreakBefore_StartsObjectOnNewPage()
    {
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        section.ChildObjects.Add(LayoutDocument.Paragraph("First page.", 11));
        var second = LayoutDocument.Paragraph("Second page.", 11);
        second.LayoutBreak = LayoutBreak.PageBefore;
        section.ChildObjects.Add(second);

        var pages = new C1DocumentLayout(doc).Paginate();

        Assert.Equal(2, pages.Count);
        Assert.Equal(0, LayoutDocument.FragmentsOf(pages[1], second).Single().Bounds.Y, 2);
    }
}

// The document of the layout jobs and what the tests read of its pages.
static class LayoutDocument
{
    public static RenderParagraph Paragraph(string text, float size)
    {
        var paragraph = new RenderParagraph();
        paragraph.Content.Add(new RenderParagraphText { Text = text });
        paragraph.Style.FontSize = size;
        paragraph.Style.ForeColor = Color.Black;
        return paragraph;
    }

    public static C1Document Build()
    {
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        var heading = Paragraph("Quarterly sales", 18);
        heading.Style.FontWeight = C1FontWeight.Bold;
        section.ChildObjects.Add(heading);
        // Four by six inches at 96 dpi.
        var bitmap = new Bitmap(384, 576);
        bitmap.SetResolution(96, 96);
        using (var g = Graphics.FromImage(bitmap))
            g.Clear(Color.SteelBlue);
        section.ChildObjects.Add(new RenderImage { Image = new C1Image(bitmap) });
        var text = new StringBuilder();
        for (int i = 1; i <= 20; i++)
            text.AppendFormat("In month {0} every region kept its customers and won new ones, while costs stayed where the plan put them. ", i);
        section.ChildObjects.Add(Paragraph(text.ToString(), 11));
        var table = new RenderTable(2);
        string[,] rows = { { "Region", "Sales" }, { "North", "1200" }, { "South", "950" } };
        for (int r = 0; r < 3; r++)
            for (int c = 0; c < 2; c++)
            {
                table.Cells[r, c].Text = rows[r, c];
                table.Cells[r, c].Style.Borders = new Border(1, Color.Black, DashStyle.Solid);
            }
        section.ChildObjects.Add(table);
        return doc;
    }

    public static string Text(RenderParagraph paragraph)
    {
        return string.Concat(paragraph.Content.Select(o => o.TextContent));
    }

    public static List<RenderFragment> FragmentsOf(C1Page page, RenderObject ro)
    {
        var fragments = new List<RenderFragment>();
        page.Fragments.GetRenderObjectFragments(ro, fragments);
        return fragments;
    }

    // Every fragment of the pages, by kind, bounds and text.
    public static string Describe(IList<C1Page> pages)
    {
        var text = new StringBuilder();
        foreach (var page in pages)
        {
            text.AppendLine($"page {page.PageNo} {page.FullWidth}x{page.FullHeight}");
            foreach (var fragment in page.Fragments)
                Describe(fragment, "  ", text);
        }
        return text.ToString();
    }

    static void Describe(RenderFragment fragment, string indent, StringBuilder text)
    {
        var b = fragment.Bounds;
        text.Append($"{indent}{fragment.GetType().Name} {b.X:0.##},{b.Y:0.##} {b.Width:0.##}x{b.Height:0.##}");
        if (fragment is RenderTextFragment)
            text.Append(" \"" + ((RenderTextFragment)fragment).GetText() + "\"");
        text.AppendLine();
        if (fragment.HasChildFragments)
            foreach (var child in fragment.ChildFragments)
                Describe(child, indent + "  ", text);
    }
}
