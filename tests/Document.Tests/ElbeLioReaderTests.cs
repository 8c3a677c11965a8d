using System.Drawing;
using System.IO;
using System.Text;
using C1.ElbeLio;
using Xunit;

// The RTF reader of the Word/RTF model: it reads an RTF stream as groups, control words and text,
// and what it reads written back by the RTF writer is the same RTF.
public class ElbeLioReaderTests
{
    private static RtfReader Open(ElbeLioDocument doc, string rtf)
    {
        return new RtfReader(doc, new MemoryStream(Encoding.ASCII.GetBytes(rtf)));
    }

    [Fact]
    public void Reader_ElementsWrittenBackByRtfWriter_GiveTheSameRtf()
    {
        const string rtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0\fswiss Arial;}}" +
            @"\pard\qc\b Bold \{x\}\b0\par\trowd\cellx1000\cellx2000 A\cell B\cell\row}";
        var doc = new ElbeLioDocument();
        var output = new MemoryStream();
        using (var reader = Open(doc, rtf))
        using (var writer = new RtfWriter(doc, output, false))
        {
            RtfElementType previous = RtfElementType.Unknown;
            while (reader.Read())
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.OrdinaryGroup:
                        if (reader.IsClosedGroup)
                            writer.WriteEndGroup();
                        else
                            writer.WriteStartGroup();
                        break;
                    case RtfElementType.NameAttribure:
                        writer.WriteName(reader.Name);
                        break;
                    case RtfElementType.NumberAttribure:
                        writer.WriteNumber(reader.Name, ((RtfNumberElement)reader.Element).Number);
                        break;
                    case RtfElementType.Semicolon:
                        writer.WriteSemicolon();
                        break;
                    case RtfElementType.TextAttribute:
                        // The space that ends a control word heads the text; the writer writes its own.
                        string text = reader.Value;
                        if ((previous == RtfElementType.NameAttribure || previous == RtfElementType.NumberAttribure) && text.StartsWith(" "))
                            text = text.Substring(1);
                        writer.WriteText(text);
                        break;
                }
                previous = reader.ElementType;
            }
        }
        Assert.Equal(rtf, Encoding.ASCII.GetString(output.ToArray()));
    }

    [Fact]
    public void Reader_DecodesHexBytesUnicodeAndSymbolsIntoText()
    {
        var text = new StringBuilder();
        using (var reader = Open(new ElbeLioDocument(), @"{\rtf1 caf\'e9 \u8364? \tab x\~y\emdash z}"))
        {
            while (reader.Read())
                if (reader.ElementType == RtfElementType.TextAttribute)
                    text.Append(reader.Value);
        }
        Assert.Equal(" caf\u00e9 \u20ac \tx\u00a0y\u2014z", text.ToString());
    }

    [Fact]
    public void Reader_ReadsBackTheTextTheWriterEscaped()
    {
        const string text = "a{b}\\c\tx \u00e9\u20ac;";
        var doc = new ElbeLioDocument();
        var output = new MemoryStream();
        using (var writer = new RtfWriter(doc, output, false))
        {
            writer.WriteStartGroup();
            writer.WriteName("pard");
            writer.WriteText(text);
            writer.WriteEndGroup();
        }
        var read = new StringBuilder();
        using (var reader = new RtfReader(doc, new MemoryStream(output.ToArray())))
        {
            while (reader.Read(true, true))
                if (reader.ElementType == RtfElementType.TextAttribute)
                    read.Append(reader.Value);
        }
        // The writer puts a space after \pard; the rest is the text as it was.
        Assert.Equal(" " + text, read.ToString());
    }

    [Fact]
    public void Reader_GroupCloseRestoresTheFontAndDepthsCountGroups()
    {
        var doc = new ElbeLioDocument();
        var bold = new C1.ElbeLio.Font(doc.DefaultFont, RtfFontStyle.Bold);
        using (var reader = Open(doc, @"{\rtf1{\b x}y}"))
        {
            Assert.True(reader.Read());          // {
            Assert.Equal(0, reader.Depth);
            Assert.True(reader.Read());          // \rtf1
            Assert.Equal(1, reader.Depth);
            Assert.True(reader.Read());          // {
            Assert.Equal(1, reader.Depth);
            Assert.True(reader.Read());          // \b
            Assert.Equal("b", reader.Name);
            Assert.Equal(2, reader.Depth);
            reader.Font = bold;
            Assert.Same(doc.DefaultFont, reader.GetFont(1));
            Assert.True(reader.Read());          // x
            Assert.Same(bold, reader.Font);
            Assert.True(reader.Read());          // }
            Assert.True(reader.IsClosedGroup);
            Assert.Equal(1, reader.Depth);
            Assert.Same(doc.DefaultFont, reader.Font);
        }
    }

    [Fact]
    public void Reader_SetPositionReadsTheElementAgain_RepeatToo()
    {
        using (var reader = Open(new ElbeLioDocument(), @"{\trowd\cellx100 A\cell B\cell\row}"))
        {
            reader.Read();                       // {
            reader.Read();                       // \trowd
            reader.Read();                       // \cellx100
            long position = reader.Position;
            reader.Read();                       // " A"
            reader.Read();                       // \cell
            reader.SetPosition(position);
            Assert.True(reader.Read());
            Assert.Equal("cellx", reader.Name);
            Assert.Equal("100", reader.Value);
            Assert.True(reader.Read(false, false));
            Assert.Equal(" A", reader.Value);
            reader.Repeat();
            Assert.True(reader.Read());
            Assert.Equal(" A", reader.Value);
            Assert.True(reader.Read());
            Assert.Equal("cell", reader.Name);
        }
    }

    [Fact]
    public void Writer_LineFeedInText_IsWrittenAsALineBreak()
    {
        var output = new MemoryStream();
        using (var writer = new RtfWriter(new ElbeLioDocument(), output, false))
            writer.WriteText("a\nb");
        Assert.Equal(" a\\line b", Encoding.ASCII.GetString(output.ToArray()));
    }
}
