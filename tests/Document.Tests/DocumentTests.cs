using System.Linq;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using Xunit;

// Document metadata and the serializer's XML reading layer (layout, export and XML save/load: LayoutTests,
// LayoutExportTests, DocumentXmlTests).
public class DocumentTests
{
    const string Xml = "<Doc>\n  <!-- c -->\n  <Info Title=\"T\" />\n  <Body>\n    <S N=\"1\"><P>a</P></S>\n    <S N=\"2\"><P>b</P></S>\n  </Body>\n</Doc>";

    [Fact]
    public void XmlWrappers_WalkElementsOnly_AndResolvePaths()
    {
        foreach (var root in new[] { XmlDocumentWrapper.FromString(Xml).Root.GetFirstChild(), XDocumentWrapper.FromString(Xml).Root.GetFirstChild() })
        {
            Assert.Equal("Doc", root.GetName());
            // Whitespace and comments between elements are skipped.
            Assert.Equal("Info", root.GetFirstChild().GetName());
            Assert.Equal("T", root.GetFirstChild().GetAttr("Title"));
            Assert.Null(root.GetFirstChild().GetAttr("Missing"));
            var s1 = root.SelectSingleNode("Body/S");
            Assert.Equal("1", s1.GetAttr("N"));
            Assert.Equal("2", s1.GetNextSibling().GetAttr("N"));
            Assert.Null(s1.GetNextSibling().GetNextSibling());
            Assert.Equal(new[] { "a", "b" }, root.SelectNodes("Body/S/P").Select(n => n.GetInnerText()));
            Assert.Null(root.SelectSingleNode("Body/X"));
            Assert.Equal("Body", s1.GetParent().GetName());
        }
    }

    [Fact]
    public void DocumentInfo_CloneIsDeep_AndKeywordsRoundTrip()
    {
        var info = new DocumentInfo { Title = "T" };
        info.SetKeywordsAsText("one two");
        info.UserData["k"] = "v";
        var copy = info.Clone();
        info.Keywords[0] = "changed";
        info.UserData["k"] = "w";
        Assert.Equal("T", copy.Title);
        Assert.Equal("one two", copy.GetKeywordsAsText());
        Assert.Equal("v", copy.UserData["k"]);
        copy.SetKeywordsAsText(null);
        Assert.Empty(copy.Keywords);
        Assert.Equal("", copy.GetKeywordsAsText());
    }
}
