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

        // Writes a form with C1PdfDocument: a text box, a check box, a radio group, a combo box and a push button.
        static void WriteForm(string path)
        {
            var doc = new C1PdfDocument();
            doc.DocumentInfo.Title = "A form written by C1PdfDocument";
            using (var label = new Font("Arial", 11))
            {
                doc.DrawString("Name:", label, Brushes.Black, new PointF(72, 75));
                doc.AddField(new PdfTextBox { Name = "name", Text = "Ann Smith", BorderColor = Color.Gray, ToolTip = "Your name" }, new RectangleF(150, 72, 200, 20));
                doc.DrawString("I agree", label, Brushes.Black, new PointF(172, 111));
                doc.AddField(new PdfCheckBox { Name = "agree", Checked = true, BorderColor = Color.Gray }, new RectangleF(150, 110, 14, 14));
                string[] sizes = { "Small", "Medium", "Large" };
                for (int i = 0; i < sizes.Length; i++)
                {
                    doc.DrawString(sizes[i], label, Brushes.Black, new PointF(172 + 80 * i, 143));
                    doc.AddField(new PdfRadioButton { Name = "size", Checked = i == 1 }, new RectangleF(150 + 80 * i, 142, 14, 14));
                }
                var fruit = new PdfComboBox { Name = "fruit", BorderColor = Color.Gray };
                fruit.Items.AddRange(new[] { "Apple", "Pear", "Plum" });
                fruit.Text = "Pear";
                doc.AddField(fruit, new RectangleF(150, 175, 120, 20));
                var reset = new PdfPushButton { Name = "reset", Text = "Reset", BorderColor = Color.Gray, BackColor = Color.LightGray };
                reset.Actions.Released.Add(new PdfPushButton.Action(ButtonAction.ClearFields, null));
                doc.AddField(reset, new RectangleF(150, 210, 80, 24));
            }
            doc.Save(path);
        }

        // Prints the form's fields as the reader finds them: name, type and value.
        static void PrintFields(PdfParser parser)
        {
            if (parser.AcroForm == null)
                return;
            foreach (C1.Pdf.PdfObject field in parser.AcroForm.GetList("/Fields"))
                Console.WriteLine("Field: {0} {1} = {2}", field.GetString("/T"), field.GetString("/FT"), field.GetString("/V"));
        }

        // Usage: PdfExample.exe [file.pdf [password]]   reads a PDF
        //        PdfExample.exe write out.pdf            writes a PDF, then reads it
        //        PdfExample.exe --form out.pdf           writes a form, then reads it
        static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "write")
            {
                Write(args[1]);
                args = new[] { args[1] };
            }
            else if (args.Length == 2 && args[0] == "--form")
            {
                WriteForm(args[1]);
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
                PrintFields(parser);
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
