using System;
using C1.Win.Document;
using C1.Win.Document.Serialization;

// What of C1.Win.Document builds (see README): document metadata and the XML reading layer of the
// serializer. Fills a DocumentInfo, then walks a document file's XML through the serializer's
// node wrappers (the same walk with both the XmlDocument and the LINQ to XML wrapper).
static class Program
{
    const string Xml = "<C1Document>\n  <DocumentInfo Title=\"Sales\" />\n  <Body>\n    <Section Name=\"S1\"><Text>Hello</Text></Section>\n    <Section Name=\"S2\"><Text>World</Text></Section>\n  </Body>\n</C1Document>";

    static void Main()
    {
        var info = new DocumentInfo { Title = "Sales", Author = "Example" };
        info.SetKeywordsAsText("sales report 2026");
        var copy = info.Clone();
        Console.WriteLine($"Info: {copy.Title} by {copy.Author}, {copy.Keywords.Length} keywords: {copy.GetKeywordsAsText()}; creator: {copy.Creator}");

        Walk("XmlDocument", XmlDocumentWrapper.FromString(Xml).Root.GetFirstChild());
        Walk("XDocument", XDocumentWrapper.FromString(Xml).Root.GetFirstChild());
    }

    static void Walk(string kind, XmlNodeWrapperBase root)
    {
        Console.Write($"{kind}: <{root.GetName()}> title={root.SelectSingleNode("DocumentInfo").GetAttr("Title")} sections:");
        for (var s = root.SelectSingleNode("Body").GetFirstChild(); s != null; s = s.GetNextSibling())
            Console.Write($" {s.GetAttr("Name")}={s.GetInnerText()}");
        Console.WriteLine();
    }
}
