using System;
using System.IO;
using System.Text;
using System.Drawing;
using C1.Pdf;
using C1.Pdf.Reader;

namespace PdfExample
{
    /// <summary>
    /// Collects the text that the page parser shows, one line per text line.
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

    static class Program
    {
        // Writes a document with C1PdfDocument: text, a rectangle, a note and bookmarks on two pages.
        static void Write(string path)
        {
            var doc = new C1PdfDocument();
            doc.DocumentInfo.Title = "Written by C1PdfDocument";
            using (var title = new Font("Arial", 18, FontStyle.Bold))
            using (var body = new Font("Times New Roman", 12))
            {
                doc.DrawString("Hello PDF", title, Brushes.DarkBlue, new PointF(72, 72));
                doc.DrawRectangle(new Pen(Color.Red, 2), new RectangleF(72, 110, 300, 60));
                doc.DrawString("Text wrapped inside the rectangle, which the reader reads back line by line.", body, Brushes.Black, new RectangleF(76, 114, 292, 52));
                doc.AddBookmark("Hello", 0, 72);
                doc.AddNote(new PdfSquareNote { Contents = "A note", FillColor = Color.FromArgb(128, Color.Yellow) }, new RectangleF(400, 72, 120, 40));
                doc.NewPage();
                doc.DrawString("Second page", title, Brushes.Black, new PointF(72, 72));
                doc.AddBookmark("Second page", 0, 72);
            }
            doc.Save(path);
        }

        // Usage: PdfExample.exe [file.pdf [password]]   reads a PDF
        //        PdfExample.exe write out.pdf            writes a PDF, then reads it
        static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "write")
            {
                Write(args[1]);
                args = new[] { args[1] };
            }
            string path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.pdf");
            using (var parser = new PdfParser(args.Length > 1 ? args[1] : null))
            {
                try
                {
                    parser.Parse(new MemoryStream(File.ReadAllBytes(path)));
                }
                catch (PdfPasswordException)
                {
                    Console.WriteLine("The file needs its password.");
                    return 1;
                }
                catch (PdfParserException e)
                {
                    Console.WriteLine("{0}: {1}", Path.GetFileName(path), e.Message);
                    return 1;
                }
                Console.WriteLine("{0}: {1} page(s)", Path.GetFileName(path), parser.Pages.Count);
                if (parser.Info != null)
                    Console.WriteLine("Title: {0}", parser.Info.GetString("/Title"));
                foreach (var outline in parser.Outlines)
                    Console.WriteLine("Outline: {0}", outline.Title);
                foreach (var page in parser.Pages)
                {
                    var collector = new TextCollector(page);
                    collector.Execute();
                    Console.WriteLine("--- page {0} ({1} x {2} pt, rotated {3})", page.Index + 1, page.PageRectangle.Width, page.PageRectangle.Height, page.Rotate);
                    Console.WriteLine(collector.Text);
                }
            }
            return 0;
        }
    }
}
