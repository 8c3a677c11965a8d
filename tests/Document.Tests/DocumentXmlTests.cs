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
