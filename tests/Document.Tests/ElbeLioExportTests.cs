using System;
using System.IO;
using System.Text;
using C1.ElbeLio;
using C1.ElbeLio.Objects;
using Xunit;

// What the export filters call on the Word document: page breaks, the drawing canvas, merging, fields' values,
// fitting a text's font to a width and saving in a file format.
public class ElbeLioExportTests
{
    static RtfParagraph Paragraph(string text)
    {
        var paragraph = new RtfParagraph();
        paragraph.Add(new RtfString(text));
        return paragraph;
    }

    static string SaveRtf(ElbeLioDocument doc)
    {
        using (var stream = new MemoryStream())
        {
            doc.Save(stream, FileFormat.Rtf);
            return Encoding.ASCII.GetString(stream.ToArray());
        }
    }

    [Fact]
    public void PageBreak_PutsAPageBreakBeforeTheNextObject()
    {
        var doc = new ElbeLioDocument();
        doc.Add(Paragraph("One"));
        doc.PageBreak();
        doc.Add(Paragraph("Two"));
        string rtf = SaveRtf(doc);
        int one = rtf.IndexOf("One", StringComparison.Ordinal);
        int page = rtf.IndexOf("\\page", one, StringComparison.Ordinal);
        Assert.True(one >= 0 && page > one && rtf.IndexOf("Two", page, StringComparison.Ordinal) > page, rtf);
    }

    [Fact]
    public void PageBreak_Light_StartsNoPage()
    {
        var doc = new ElbeLioDocument();
        doc.Add(Paragraph("One"));
        doc.PageBreak(true);
        doc.Add(Paragraph("Two"));
        Assert.DoesNotContain("\\page", SaveRtf(doc));
    }

    [Fact]
    public void CurrentCanvas_ItsShapesAreSavedWithTheDocument()
    {
        var doc = new ElbeLioDocument();
        doc.CurrentCanvas.AddShape(new C1.ElbeLio.Canvas.RectangleShape());
        Assert.Contains("\\shp", SaveRtf(doc));
    }

    [Fact]
    public void Merging_CopiesTheOtherDocumentsContent()
    {
        var other = new ElbeLioDocument();
        other.Add(Paragraph("Merged"));
        var doc = new ElbeLioDocument();
        doc.Add(Paragraph("Own"));
        doc.Merging(other);
        string rtf = SaveRtf(doc);
        Assert.True(rtf.IndexOf("Merged", StringComparison.Ordinal) > rtf.IndexOf("Own", StringComparison.Ordinal), rtf);
    }

    [Fact]
    public void PageField_ValueText_IsWrittenAsTheFieldsResult()
    {
        var doc = new ElbeLioDocument();
        var paragraph = new RtfParagraph();
        paragraph.Add(new RtfPageField() { ValueText = "7" });
        doc.Add(paragraph);
        string rtf = SaveRtf(doc).Replace("\r", "").Replace("\n", "");
        Assert.Matches(@"\\fldinst\s*PAGE\s*\}\s*\{\\fldrslt\s*7\s*\}", rtf);
    }

    [Fact]
    public void MeasureFontSize_FitsTheTextToTheWidth()
    {
        const string text = "Fitted text";
        using (var font = new System.Drawing.Font("DejaVu Sans", 10f))
        {
            var fitted = ElbeLioDocument.MeasureFontSize(text, font, 200);
            Assert.True(fitted.Size > 10f);
            Assert.InRange(ElbeLioDocument.MeasureText(text, fitted).Width, 196, 204);
        }
    }

    [Fact]
    public void Save_Text_WritesTheDocumentsText()
    {
        var doc = new ElbeLioDocument();
        doc.Add(Paragraph("Plain"));
        using (var stream = new MemoryStream())
        {
            doc.Save(stream, FileFormat.Text);
            Assert.Contains("Plain", Encoding.UTF8.GetString(stream.ToArray()));
        }
    }

    [Fact]
    public void OpenXml_FontTable_HoldsOnlyFonts()
    {
        var doc = new ElbeLioDocument();
        doc.Add(Paragraph("Text"));
        var stream = new MemoryStream();
        doc.Save(stream, FileFormat.OpenXml);
        var zip = new C1.Zip.C1ZipFile(new MemoryStream(stream.ToArray()));
        using (var reader = new StreamReader(zip.Entries["word/fontTable.xml"].OpenReader()))
        {
            string fonts = reader.ReadToEnd();
            Assert.Contains("<w:font ", fonts);
            Assert.DoesNotContain("allowPNG", fonts);
        }
    }

    [Fact]
    public void OpenXml_CentredRow_WritesItsAlignmentInTheRowProperties()
    {
        var doc = new ElbeLioDocument();
        doc.ParseRtfText(@"{\rtf1\ansi\deff0{\fonttbl{\f0\froman Times New Roman;}}" +
            @"\trowd\trqc\cellx2000\cellx4000\pard\intbl A1\cell B1\cell\row\pard Last\par}");
        var stream = new MemoryStream();
        doc.Save(stream, FileFormat.OpenXml);
        var zip = new C1.Zip.C1ZipFile(new MemoryStream(stream.ToArray()));
        using (var reader = new StreamReader(zip.Entries["word/document.xml"].OpenReader()))
        {
            var xml = System.Xml.Linq.XDocument.Parse(reader.ReadToEnd());
            System.Xml.Linq.XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
            var row = System.Linq.Enumerable.Single(xml.Descendants(w + "tr"));
            Assert.Null(row.Element(w + "jc"));
            Assert.Equal("center", (string)row.Element(w + "trPr").Element(w + "jc").Attribute(w + "val"));
        }
    }
}
