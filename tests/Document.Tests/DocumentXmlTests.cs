using System.IO;
using C1.Win.Document;
using Xunit;

// A document made in code saved to its XML form and loaded back (C1Document.Save/Load).
public class DocumentXmlTests
{
    [Fact]
    public void SaveAndLoad_LaidOutAgain_GivesTheSamePages()
    {
        var doc = LayoutDocument.Build();
        doc.Body.Sections[0].PageLayouts.Default = new PageLayout(new C1PageSettings { Width = "6in", Height = "8in", LeftMargin = "0.5in" });
        var ms = new MemoryStream();
        doc.Save(ms);

        var loaded = new C1Document();
        loaded.Load(new MemoryStream(ms.ToArray()));

        var pages = new C1DocumentLayout(doc).Paginate();
        var loadedPages = new C1DocumentLayout(loaded).Paginate();
        Assert.Equal(576, loadedPages[0].FullWidth, 2);
        Assert.Equal(LayoutDocument.Describe(pages), LayoutDocument.Describe(loadedPages));
    }
}

// A style's alignment written by the name the document model declares for it, not by a name another edition gives
// the same value (AlignVertEnum.Middle is Center; ToString may answer either).
public class DocumentXmlEnumNameTests
{
    [Fact]
    public void Save_CenteredText_WritesCenterNotItsOtherName()
    {
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        var paragraph = LayoutDocument.Paragraph("Total", 11);
        paragraph.Style.TextAlignVert = AlignVertEnum.Center;
        paragraph.Style.TextAlignHorz = AlignHorzEnum.Far;
        section.ChildObjects.Add(paragraph);
        var ms = new MemoryStream();
        doc.Save(ms);

        string xml = System.Text.Encoding.UTF8.GetString(ms.ToArray());
        Assert.Contains(">Center<", xml);
        Assert.DoesNotContain(">Middle<", xml);
        var loaded = new C1Document();
        loaded.Load(new MemoryStream(ms.ToArray()));
        var loadedParagraph = (RenderParagraph)((RenderSection)loaded.Body.Sections[0]).ChildObjects[0];
        Assert.Equal(AlignVertEnum.Center, loadedParagraph.Style.TextAlignVert);
    }
}
