using System.Linq;
using System.Text;
using System.Xml;
using C1.BarCode;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using Xunit;

// The document model: a document with a body of render objects, and the XML form of what the model
// serializes (the barcode settings a barcode object carries).
public class ModelTests
{
    [Fact]
    public void Document_BodyOfRenderObjects_BarcodeSettingsRoundTripThroughXml()
    {
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        var heading = new RenderParagraph();
        heading.Content.Add(new RenderParagraphText { Text = "Heading" });
        var paragraph = new RenderParagraph();
        paragraph.Content.Add(new RenderParagraphText { Text = "Some " });
        paragraph.Content.Add(new RenderParagraphText { Text = "text." });
        var barcode = new RenderBarCode { BarCodeType = BarCodeEnum.EAN_13, Text = "123456789012" };
        section.ChildObjects.Add(heading);
        section.ChildObjects.Add(paragraph);
        section.ChildObjects.Add(barcode);

        Assert.Same(section, doc.Body.Sections[0]);
        Assert.Equal(new RenderObject[] { heading, paragraph, barcode }, section.ChildObjects.Cast<RenderObject>());
        Assert.Same(section, paragraph.Parent);
        Assert.Equal("Some text.", string.Concat(paragraph.Content.Select(o => o.TextContent)));

        var options = barcode.Options;
        options.CaptionPosition = BarCodeCaptionPosition.Top;
        options.BarCodeDirection = BarCodeDirection.TopToBottom;
        options.TextAlign = TextAlignment.Right;
        options.SupplementNumber = "12";
        options.GS1Composite.Type = GS1CompositeType.Full;
        options.GS1Composite.Value = "(10)ABC";
        options.QRCode.Version = 5;

        var xml = new StringBuilder();
        using (var writer = XmlWriter.Create(xml))
            new C1Serializer { Aliases = new TypeAliases() }.Serialize(writer, options, "Options");
        var copy = new BarcodeOptions();
        new C1Serializer { Aliases = new TypeAliases() }.Deserialize(XmlDocumentWrapper.FromString(xml.ToString()).Root.GetFirstChild(), copy);

        Assert.Equal(BarCodeCaptionPosition.Top, copy.CaptionPosition);
        Assert.Equal(BarCodeDirection.TopToBottom, copy.BarCodeDirection);
        Assert.Equal(TextAlignment.Right, copy.TextAlign);
        Assert.Equal("12", copy.SupplementNumber);
        Assert.Equal(GS1CompositeType.Full, copy.GS1Composite.Type);
        Assert.Equal("(10)ABC", copy.GS1Composite.Value);
        Assert.Equal(5, copy.QRCode.Version);
        // Settings left at their defaults are not written.
        Assert.DoesNotContain("DataMatrix", xml.ToString());
    }

    // A document is cleared (as a report does before it renders again): its sections leave it.
    [Fact]
    public void Document_Clear_EmptiesTheBody()
    {
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        section.ChildObjects.Add(new RenderParagraph());

        doc.Clear();

        Assert.Empty(doc.Body.Sections);
        Assert.Null(section.Owner);
    }

    // A style assigned from itself keeps the values it holds.
    [Fact]
    public void Style_AssignFromItself_KeepsItsValues()
    {
        var style = new Style();
        style.TextAngle = 90;

        style.AssignFrom(style);

        Assert.Equal(90, style.TextAngle);
    }
}
