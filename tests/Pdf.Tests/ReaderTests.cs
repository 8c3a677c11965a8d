using System;
using System.IO;
using System.Linq;
using System.Text;
using C1.Pdf.Reader;
using Xunit;

namespace Pdf.Tests
{
    /// <summary>
    /// Collects the text the page parser shows, one line per text line.
    /// </summary>
    class TextCollector : PdfPageParserBase
    {
        public readonly StringBuilder Text = new StringBuilder();

        public TextCollector(PdfPage page) : base(page, 72, 72) { }

        protected override void ShowText(byte[] str)
        {
            Text.Append(GraphicsState.TextState.Tf.GetString(str));
        }

        protected override void T_MoveToNextLine(double tx, double ty)
        {
            if (ty != 0 && Text.Length > 0)
                Text.Append('\n');
            base.T_MoveToNextLine(tx, ty);
        }
    }

    public class ReaderTests
    {
        internal static PdfParser Open(string name, string password = null)
        {
            var parser = new PdfParser(password);
            parser.Parse(new MemoryStream(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name))));
            return parser;
        }

        internal static string PageText(PdfPage page)
        {
            var collector = new TextCollector(page);
            collector.Execute();
            return collector.Text.ToString();
        }

        [Fact]
        public void ParsesPagesOutlinesAndInfo()
        {
            var parser = Open("hello.pdf");
            Assert.Equal(2, parser.Pages.Count);
            // The first page inherits the tree's media box, the second has its own and a rotation.
            Assert.Equal(612, parser.Pages[0].PageRectangle.Width);
            Assert.Equal(842, parser.Pages[1].PageRectangle.Height);
            Assert.Equal(90, parser.Pages[1].Rotate);
            Assert.Equal("Chapter 1", parser.Outlines.Single().Title);
            Assert.Equal("Sample", parser.Info.GetString("/Title"));
        }

        [Fact]
        public void ExtractsPageText()
        {
            var parser = Open("hello.pdf");
            Assert.Equal("Hello PDF\nCafé au lait", PageText(parser.Pages[0]));
            // The ' operator moves to the next line; Differences maps 39 to quoteright.
            Assert.Equal("Page two\nsecond line", PageText(parser.Pages[1]));
        }

        [Fact]
        public void ReadsLinksWithNamedDestinations()
        {
            var parser = Open("hello.pdf");
            var links = new TextCollector(parser.Pages[0]).LoadAnnotations().Cast<PdfLink>().ToList();
            // /Dest (p2) is looked up in the catalog's /Dests name tree.
            Assert.Same(parser.Pages[1], links[0].Dest.Page);
            Assert.Equal(842, links[0].Dest.Top);
            Assert.Equal(72, links[0].Rect.X);
            Assert.Equal("http://localhost/", ((PdfActionUri)links[1].Action).Uri);
            Assert.Null(new TextCollector(parser.Pages[1]).LoadAnnotations());
        }

        [Fact]
        public void ReadsObjectStreamsAndFlateContent()
        {
            var parser = Open("hello-objstm.pdf");
            Assert.Equal(2, parser.Pages.Count);
            Assert.Equal("Hello PDF\nCafé au lait", PageText(parser.Pages[0]));
        }

        [Fact]
        public void DecryptsRc4WithEmptyUserPassword()
        {
            var parser = Open("hello-rc4.pdf");
            Assert.Equal("Page two\nsecond line", PageText(parser.Pages[1]));
        }

        [Fact]
        public void AesFileNeedsItsUserPassword()
        {
            Assert.Throws<PdfPasswordException>(() => Open("hello-aes.pdf"));
            Assert.Throws<PdfPasswordException>(() => Open("hello-aes.pdf", "wrong"));
            var parser = Open("hello-aes.pdf", "secret");
            Assert.Equal("Hello PDF\nCafé au lait", PageText(parser.Pages[0]));
        }
    
        [Fact]
        public void DecryptsStringsOfInfoAndOutline()
        {
            // Strings are encrypted with the key of the object that holds them, like streams.
            var rc4 = Open("hello-rc4.pdf");
            Assert.Equal("Sample", rc4.Info.GetString("/Title"));
            Assert.Equal("Chapter 1", rc4.Outlines.Single().Title);
            var aes = Open("hello-aes.pdf", "secret");
            Assert.Equal("Sample", aes.Info.GetString("/Title"));
            Assert.Equal("Chapter 1", aes.Outlines.Single().Title);
        }

        [Fact]
        public void ScansObjectsWhenXrefIsBroken()
        {
            var text = Encoding.GetEncoding(1252).GetString(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "hello.pdf")));
            int at = text.LastIndexOf("startxref\n") + "startxref\n".Length;
            text = text.Substring(0, at) + "9" + text.Substring(text.IndexOf('\n', at));
            var parser = new PdfParser();
            parser.Parse(new MemoryStream(Encoding.GetEncoding(1252).GetBytes(text)));
            Assert.Equal(2, parser.Pages.Count);
            Assert.Equal("Hello PDF\nCafé au lait", PageText(parser.Pages[0]));

            var noEof = new MemoryStream(Encoding.ASCII.GetBytes("%PDF-1.4\n1 0 obj\n<< >>\nendobj\n"));
            Assert.Throws<PdfParserException>(() => new PdfParser().Parse(noEof));
        }

        [Fact]
        public void ReadsTheCompressedObjectsOfAHybridReferenceFile()
        {
            // The table lists the catalog, the page tree and the object stream; the page (3) is
            // only in the object stream, which the cross-reference stream that /XRefStm names lists.
            var pdf = new StringBuilder("%PDF-1.5\n");
            var offsets = new int[6];
            Action<int, string> add = (id, body) => { offsets[id] = pdf.Length; pdf.Append(id + " 0 obj\n" + body + "\nendobj\n"); };
            add(1, "<< /Type /Catalog /Pages 2 0 R >>");
            add(2, "<< /Type /Pages /Kids [3 0 R] /Count 1 >>");
            const string page = "3 0 << /Type /Page /Parent 2 0 R /MediaBox [0 0 300 400] >>";
            add(4, "<< /Type /ObjStm /N 1 /First 4 /Length " + page.Length + " >>\nstream\n" + page + "\nendstream");
            add(5, "<< /Type /XRef /Size 6 /W [1 2 1] /Index [3 1] /Length 4 >>\nstream\n\x02\x00\x04\x00\nendstream");
            int xref = pdf.Length;
            pdf.Append("xref\n0 3\n0000000000 65535 f \n");
            pdf.AppendFormat("{0:D10} 00000 n \n{1:D10} 00000 n \n4 2\n{2:D10} 00000 n \n{3:D10} 00000 n \n", offsets[1], offsets[2], offsets[4], offsets[5]);
            pdf.AppendFormat("trailer\n<< /Size 6 /Root 1 0 R /XRefStm {0} >>\nstartxref\n{1}\n%%EOF\n", offsets[5], xref);
            var parser = new PdfParser();
            parser.Parse(new MemoryStream(Encoding.GetEncoding(1252).GetBytes(pdf.ToString())));
            Assert.Equal(300, parser.Pages.Single().PageRectangle.Width);
        }

        [Fact]
        public void ReadsAnObjectAnUpdateRewroteFromTheUpdate()
        {
            // The first version of page 3 is in a compressed object stream with many notes; an
            // incremental update writes page 3 again, uncompressed, with another width.
            var file = new MemoryStream();
            var offsets = new int[7];
            Action<string> put = text => { byte[] b = Encoding.ASCII.GetBytes(text); file.Write(b, 0, b.Length); };
            Action<int, string, byte[]> add = (id, dict, data) =>
            {
                offsets[id] = (int)file.Length;
                put(id + " 0 obj\n" + dict + "\n");
                if (data != null)
                {
                    put("stream\n");
                    file.Write(data, 0, data.Length);
                    put("\nendstream\n");
                }
                put("endobj\n");
            };
            // /W [1 2 1]: the type, then 2 bytes of offset (1) or stream number (2), then 1 byte
            // of generation (1) or index in the stream (2).
            Func<int[], byte[]> xrefData = entries => entries.SelectMany(e => new[] { (byte)(e >> 24), (byte)(e >> 16), (byte)(e >> 8), (byte)e }).ToArray();
            Func<int, int, int, int> entry = (type, field, index) => type << 24 | field << 8 | index;
            put("%PDF-1.5\n");
            add(1, "<< /Type /Catalog /Pages 2 0 R >>", null);
            add(2, "<< /Type /Pages /Kids [3 0 R] /Count 1 >>", null);
            var header = new StringBuilder();
            var body = new StringBuilder();
            for (int id = 10; id < 210; id++)
            {
                header.Append(id + " " + body.Length + " ");
                body.Append("<< /Type /Annot /Subtype /Text /Contents (note) >>\n");
            }
            header.Append("3 " + body.Length + " ");
            body.Append("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 400] >>");
            var packed = new MemoryStream();
            packed.Write(new byte[] { 0x78, 0x9C }, 0, 2);
            using (var deflate = new System.IO.Compression.DeflateStream(packed, System.IO.Compression.CompressionMode.Compress, true))
            {
                byte[] b = Encoding.ASCII.GetBytes(header.ToString() + body);
                deflate.Write(b, 0, b.Length);
            }
            add(4, "<< /Type /ObjStm /N 201 /First " + header.Length + " /Filter /FlateDecode /Length " + packed.Length + " >>", packed.ToArray());
            offsets[5] = (int)file.Length;
            byte[] first = xrefData(new[] { entry(0, 0, 0), entry(1, offsets[1], 0), entry(1, offsets[2], 0), entry(2, 4, 200), entry(1, offsets[4], 0), entry(1, offsets[5], 0) });
            add(5, "<< /Type /XRef /Size 6 /W [1 2 1] /Root 1 0 R /Length " + first.Length + " >>", first);
            int update = (int)file.Length;
            add(3, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 500 400] >>", null);
            offsets[6] = (int)file.Length;
            byte[] second = xrefData(new[] { entry(1, offsets[3], 0), entry(1, offsets[6], 0) });
            add(6, "<< /Type /XRef /Size 7 /W [1 2 1] /Index [3 1 6 1] /Prev " + offsets[5] + " /Root 1 0 R /Length " + second.Length + " >>", second);
            put("startxref\n" + offsets[6] + "\n%%EOF\n");
            Assert.True(update < body.Length);
            var parser = new PdfParser();
            parser.Parse(new MemoryStream(file.ToArray()));
            Assert.Equal(500, parser.Pages.Single().PageRectangle.Width);
        }

        [Fact]
        public void ParsesObjectSyntax()
        {
            var br = new BinaryReader(new MemoryStream(Encoding.ASCII.GetBytes("<< /S (a\\(b\\)\\101 (c)) /H <48 69> /A [1 2.5 /X] /R 3 0 R >>")));
            var dict = (System.Collections.Generic.Dictionary<string, object>)new PdfParser().GetObject(br);
            Assert.Equal("a(b)A (c)", Encoding.ASCII.GetString((byte[])dict["/S"]));
            Assert.Equal("Hi", Encoding.ASCII.GetString((byte[])dict["/H"]));
            Assert.Equal(new object[] { "1", "2.5", "/X" }, ((System.Collections.Generic.List<object>)dict["/A"]).ToArray());
            Assert.Equal(3, ((C1.Pdf.PdfObject)dict["/R"]).ID);
        }

        [Fact]
        public void ReadsCompactCMapSyntax()
        {
            // Names run straight into the next token, as in compact ToUnicode CMaps.
            var reader = new AdobeStreamReader(new MemoryStream(Encoding.ASCII.GetBytes("<</Registry(Adobe)/Ordering/UCS/Empty<<>>/List[]/Flag true>>[/A/B]")));
            var dict = (System.Collections.Generic.Dictionary<string, object>)reader.Read();
            Assert.Equal("Adobe", Encoding.ASCII.GetString((byte[])dict["/Registry"]));
            Assert.Equal("/UCS", dict["/Ordering"]);
            Assert.Empty((System.Collections.IDictionary)dict["/Empty"]);
            Assert.Empty((System.Collections.IList)dict["/List"]);
            Assert.Equal("true", dict["/Flag"]);
            Assert.Equal(new object[] { "/A", "/B" }, ((System.Collections.Generic.List<object>)reader.Read()).ToArray());
        }

        [Fact]
        public void PlacesAPageRotatedBy270OnTheDevice()
        {
            var page = Open("hello.pdf").Pages[1];
            page.Rotate = 270;
            var m = PdfPageParserBase.GetPageMatrix(page, 72, 72);
            double w = page.PageRectangle.Width, h = page.PageRectangle.Height;
            // The bottom left corner goes to the bottom right of the turned page, the top right to the origin.
            Assert.Equal(new[] { h, w }, new[] { m.OffsetX, m.OffsetY });
            Assert.Equal(new[] { 0.0, 0.0 }, new[] { w * m.M11 + h * m.M21 + m.OffsetX, w * m.M12 + h * m.M22 + m.OffsetY });
        }

        [Fact]
        public void DecodesPaethRowsOfOneBitImages()
        {
            // Each byte adds the byte to its left.
            var parms = new System.Collections.Generic.Dictionary<string, object> { { "/Predictor", 15 }, { "/Columns", 16 }, { "/BitsPerComponent", 1 } };
            Assert.Equal(new byte[] { 1, 3 }, Predictor.Decode(new byte[] { 4, 1, 2 }, parms));
        }

        [Fact]
        public void ParsesNumbersWithAPointInACommaCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.Equal(2.5, Util.ParseDouble("2.5"));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void DecodesAsciiAndRunLengthFilters()
        {
            Assert.Equal("Hello", Encoding.ASCII.GetString(PdfDecoder.ASCIIHexDecode(Encoding.ASCII.GetBytes("48 65 6C6C 6F>"))));
            // A final group of 4 characters gives 3 bytes.
            Assert.Equal("Hello World", Encoding.ASCII.GetString(PdfDecoder.ASCII85Decode(new MemoryStream(Encoding.ASCII.GetBytes("87cURD]i,\"Ebo7~>")))));
            // 2 literal bytes, then 'z' repeated 3 times, then end of data.
            Assert.Equal("abzzz", Encoding.ASCII.GetString(PdfDecoder.RunLengthDecode(new byte[] { 1, (byte)'a', (byte)'b', 254, (byte)'z', 128 })));
        }
    }
}
