using System;
using System.IO;
using System.Text;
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
        // Usage: PdfExample.exe [file.pdf [password]]
        static int Main(string[] args)
        {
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
