using System.Collections.Generic;
using System.IO;
using System.Text;
using C1.ElbeLio;
using C1.ElbeLio.Objects;
using Xunit;

// The Word/RTF model: an RTF document read into sections, paragraphs, tables and runs and written back as RTF.
public class ElbeLioModelTests
{
    // The text of each paragraph of a section, and of each cell of its tables (row by row), in order.
    private static List<string> Texts(RtfSection section)
    {
        var texts = new List<string>();
        foreach (RtfObject obj in section.Content)
        {
            var paragraph = obj as RtfParagraph;
            if (paragraph != null)
                texts.Add("p:" + Runs(paragraph));
            var table = obj as RtfTable;
            if (table != null)
                for (int r = 0; r < table.Rows.Count; r++)
                    for (int c = 0; c < table.Rows[r].Cells.Count; c++)
                    {
                        var cell = new StringBuilder();
                        foreach (RtfObject inner in table[r, c].Content)
                            if (inner is RtfParagraph)
                                cell.Append(Runs((RtfParagraph)inner));
                        texts.Add("c" + r + c + ":" + cell);
                    }
        }
        return texts;
    }

    // The runs' text, a bold run's between asterisks.
    private static string Runs(RtfParagraph paragraph)
    {
        var text = new StringBuilder();
        foreach (RtfObject obj in paragraph.Content)
        {
            var run = obj as RtfString;
            if (run != null && run.Text.Length > 0)
                text.Append(run.Font.Bold ? "*" + run.Text + "*" : run.Text);
        }
        return text.ToString();
    }

    [Fact]
    public void RtfText_ReadAndWrittenBack_KeepsParagraphsAndTableCells()
    {
        const string rtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0\froman Times New Roman;}}" +
            @"\pard First \b bold\b0\par" +
            @"\trowd\cellx2000\cellx4000\pard\intbl A1\cell B1\cell\row" +
            @"\trowd\cellx2000\cellx4000\pard\intbl A2\cell B2\cell\row" +
            @"\pard Last\par}";
        var doc = new ElbeLioDocument();
        doc.ParseRtfText(rtf);
        var expected = new List<string> { "p:First *bold*", "c00:A1", "c01:B1", "c10:A2", "c11:B2", "p:Last" };
        Assert.Equal(expected, Texts(doc.MainSection));

        string written = doc.ToRtfText();
        var copy = new ElbeLioDocument();
        copy.ParseRtfText(written);
        Assert.Equal(expected, Texts(copy.MainSection));

        var stream = new MemoryStream();
        copy.SaveToRtf(stream);
        stream.Position = 0;
        var loaded = new ElbeLioDocument();
        loaded.LoadFromRtf(stream);
        Assert.Equal(expected, Texts(loaded.MainSection));
    }

    [Fact]
    public void RtfText_ListTextWithoutAListTable_IsWrittenBack()
    {
        const string rtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0\froman Times New Roman;}}" +
            @"\pard{\listtext 1.\tab}Item\par}";
        var doc = new ElbeLioDocument();
        doc.ParseRtfText(rtf);
        Assert.Contains("Item", doc.ToRtfText());
    }

    [Fact]
    public void Paragraph_WrittenAsXml_CarriesItsRunsProperties()
    {
        var doc = new ElbeLioDocument();
        var paragraph = new RtfParagraph();
        paragraph.Add(new RtfString("Text"));
        doc.Add(paragraph);
        var xml = new StringWriter();
        using (var writer = System.Xml.XmlWriter.Create(xml, new System.Xml.XmlWriterSettings { ConformanceLevel = System.Xml.ConformanceLevel.Fragment }))
            paragraph.Write(writer);
        Assert.Contains("<w:pPr>", xml.ToString());
    }
}
