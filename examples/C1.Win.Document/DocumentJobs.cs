using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using C1.Win.Document;
using C1.Win.Document.Export;

// The document jobs: a document made in code (a heading, an image, a paragraph that wraps onto a second
// page, a table of three rows) laid out into pages by C1DocumentLayout.
//   --pages             prints the page count and where the table stands
//   --export FILE       exports it by the file's extension: .pdf, .rtf, or .png (page 1)
//   --xml FILE          saves it in its XML form, loads that into a new document and compares their pages
static class DocumentJobs
{
    public static void Run(string[] args)
    {
        var doc = BuildDocument();
        var layout = new C1DocumentLayout(doc);
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--pages":
                    layout.Paginate();
                    PrintPages(layout);
                    break;
                case "--export":
                    Export(layout, args[++i]);
                    break;
                case "--xml":
                    SaveAndLoad(layout, args[++i]);
                    break;
                default:
                    throw new ArgumentException("Unknown option " + args[i] + " (--pages, --export FILE, --xml FILE)");
            }
        }
    }

    static RenderParagraph Paragraph(string text, float size, C1FontWeight weight)
    {
        var paragraph = new RenderParagraph();
        paragraph.Content.Add(new RenderParagraphText { Text = text });
        paragraph.Style.FontSize = size;
        paragraph.Style.FontWeight = weight;
        paragraph.Style.ForeColor = Color.Black;
        return paragraph;
    }

    public static C1Document BuildDocument()
    {
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        section.ChildObjects.Add(Paragraph("Quarterly sales", 18, C1FontWeight.Bold));

        var image = new RenderImage();
        // A chart of three bars, 4 by 5.33 inches at 96 dpi (the C1Image keeps the bitmap).
        var bitmap = new Bitmap(384, 512);
        bitmap.SetResolution(96, 96);
        using (var g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.LightSteelBlue);
            g.FillRectangle(Brushes.SteelBlue, 32, 192, 64, 320);
            g.FillRectangle(Brushes.SteelBlue, 160, 96, 64, 416);
            g.FillRectangle(Brushes.SteelBlue, 288, 32, 64, 480);
        }
        image.Image = new C1Image(bitmap);
        section.ChildObjects.Add(image);

        var text = new StringBuilder();
        string[] regions = { "north", "south", "east", "west", "online shop" };
        for (int i = 0; i < 20; i++)
            text.AppendFormat("In month {0} the {1} region kept its customers and won new ones, while costs stayed where the plan put them. ", i + 1, regions[i % regions.Length]);
        section.ChildObjects.Add(Paragraph(text.ToString(), 11, C1FontWeight.Normal));

        var table = new RenderTable(2);
        string[,] rows = { { "Region", "Sales" }, { "North", "1,200" }, { "South", "950" } };
        for (int r = 0; r < 3; r++)
            for (int c = 0; c < 2; c++)
            {
                var cell = table.Cells[r, c];
                cell.Text = rows[r, c];
                cell.Style.Borders = new Border(1, Color.Black, DashStyle.Solid);
                cell.Style.Padding = new C1.Win.Interop.Thickness(4, 2, 4, 2);
            }
        section.ChildObjects.Add(table);
        return doc;
    }

    static void PrintPages(C1DocumentLayout layout)
    {
        Console.WriteLine($"Pages: {layout.Pages.Count}");
        var table = FindTable(layout.Document);
        foreach (var page in layout.Pages)
        {
            var fragments = new List<RenderFragment>();
            page.Fragments.GetRenderObjectFragments(table, fragments);
            foreach (var fragment in fragments)
            {
                var bounds = fragment.GetPageBounds();
                Console.WriteLine($"Table: page {page.PageNo} at ({bounds.X:0}, {bounds.Y:0}), {bounds.Width:0} x {bounds.Height:0}, {fragment.ChildFragments.Count} cells");
            }
        }
    }

    static RenderTable FindTable(C1Document doc)
    {
        foreach (RenderObject ro in doc.Body.Sections[0].ChildObjects)
            if (ro is RenderTable)
                return (RenderTable)ro;
        return null;
    }

    static void Export(C1DocumentLayout layout, string fileName)
    {
        ExportFilter filter;
        switch (System.IO.Path.GetExtension(fileName).ToLowerInvariant())
        {
            case ".pdf": filter = new C1PdfFilter(); break;
            case ".rtf": filter = new RtfFilter(); break;
            case ".png": filter = new PngFilter { Range = new OutputRange(1, 1), Resolution = 96 }; break;
            default: throw new ArgumentException("Export to .pdf, .rtf or .png: " + fileName);
        }
        filter.FileName = fileName;
        layout.Export(filter);
        Console.WriteLine($"Exported {layout.Pages.Count} pages to {string.Join(", ", filter.OutputFiles)}");
    }

    static void SaveAndLoad(C1DocumentLayout layout, string fileName)
    {
        layout.Document.Save(fileName);
        var loaded = new C1Document();
        loaded.Load(fileName);
        var pages = layout.Paginate();
        var loadedPages = new C1DocumentLayout(loaded).Paginate();
        Console.WriteLine($"Saved {fileName} ({new System.IO.FileInfo(fileName).Length} bytes); loaded: {loadedPages.Count} pages, the same pages: {(Describe(pages) == Describe(loadedPages) ? "yes" : "no")}");
    }

    // Every fragment of the pages, by kind, bounds and text.
    public static string Describe(IList<C1Page> pages)
    {
        var text = new StringBuilder();
        foreach (var page in pages)
        {
            text.AppendLine($"page {page.PageNo} {page.FullWidth}x{page.FullHeight}");
            foreach (var fragment in page.Fragments)
                Describe(fragment, "  ", text);
        }
        return text.ToString();
    }

    static void Describe(RenderFragment fragment, string indent, StringBuilder text)
    {
        var b = fragment.Bounds;
        text.Append($"{indent}{fragment.GetType().Name} {b.X:0.##},{b.Y:0.##} {b.Width:0.##}x{b.Height:0.##}");
        if (fragment is RenderTextFragment)
            text.Append(" \"" + ((RenderTextFragment)fragment).GetText() + "\"");
        text.AppendLine();
        if (fragment.HasChildFragments)
            foreach (var child in fragment.ChildFragments)
                Describe(child, indent + "  ", text);
    }
}
