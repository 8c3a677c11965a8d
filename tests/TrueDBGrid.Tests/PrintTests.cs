using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.TalreNex;
using C1.Win.TrueDBGrid;
using Xunit;

/// <summary>The grid's print engine: the grid laid out as a print document and generated into pages.</summary>
public class PrintTests : IDisposable
{
    readonly DataTable _orders = new DataTable("Orders");
    readonly Form _form = new Form { Width = 500, Height = 300 };
    readonly C1TrueDBGrid _grid;

    public PrintTests()
    {
        _orders.Columns.Add("OrderID", typeof(int));
        _orders.Columns.Add("Customer", typeof(string));
        _orders.Columns.Add("Amount", typeof(decimal));
        for (int i = 0; i < 100; i++)
            _orders.Rows.Add(10248 + i, "Customer " + i, 10m + i);
        try { _grid = new C1TrueDBGrid(); }
        catch (LicenseException) { _grid = new C1TrueDBGrid(); }
        _grid.Dock = DockStyle.Fill;
        _form.Controls.Add(_grid);
        _grid.DataSource = _orders;
        _form.Show();
        Application.DoEvents();
    }

    public void Dispose() { _form.Dispose(); }

    [Fact]
    public void RowsAreLaidOutIntoPages()
    {
        C1PrintDocument doc = _grid.PrintInfo.MakeDocument();
        Assert.True(doc.Pages.Count > 1);
        var page1 = doc.Pages[0].GetText();
        Assert.Equal(new[] { "OrderID", "Customer", "Amount", "10248", "Customer 0", "10" }, page1.Take(6));
        // Every record is printed once, in order, and each page starts with the column headers.
        var rows = doc.Pages.SelectMany(p => p.GetText().Where(t => t.StartsWith("Customer ")).Select(t => int.Parse(t.Substring(9)))).ToList();
        Assert.Equal(Enumerable.Range(0, 100), rows);
        Assert.All(doc.Pages, p => Assert.Equal("OrderID", p.GetText()[0]));
    }

    [Fact]
    public void PageHeaderTagsGiveThePageNumbers()
    {
        _grid.PrintInfo.PageHeader = "Orders\\tPage \\p of \\P";
        C1PrintDocument doc = _grid.PrintInfo.MakeDocument();
        int count = doc.Pages.Count;
        Assert.Equal(new[] { "Orders", "Page 2 of " + count }, doc.Pages[1].GetText().Take(2));
    }

    [Fact]
    public void CopiedTagGetsItsOwnInputParams()
    {
        var source = new Tag("Customer", "Alice") { InputParams = new TagStringInputParams(20) };
        var copy = new Tag("Copy");
        copy.AssignFrom(source);
        var input = Assert.IsType<TagStringInputParams>(copy.InputParams);
        Assert.NotSame(source.InputParams, input);
        Assert.Equal(20, input.MaxLength);
    }

    [Fact]
    public void PrintToStreamSavesTheDocument()
    {
        using (var xml = new StreamReader(_grid.C1PrintableGetTree()))
            Assert.Contains("Customer 99", xml.ReadToEnd());
        using (Stream binary = _grid.C1PrintableGetTreeBinary())
            Assert.True(binary.Length > 0);
    }

    [Fact]
    public void ParagraphWrapsAcrossAPageBreak()
    {
        var doc = new C1PrintDocument();
        var filler = new RenderText(doc) { Text = "filler" };
        filler.Height = new Unit(8.5, UnitTypeEnum.Inch);
        var words = string.Join(" ", Enumerable.Range(0, 400).Select(i => "w" + i));
        doc.Body.Children.Add(filler);
        doc.Body.Children.Add(new RenderText(doc) { Text = words });
        Assert.Equal(2, doc.Pages.Count);
        string onPage1 = string.Join(" ", doc.Pages[0].GetText().Skip(1));
        string onPage2 = string.Join(" ", doc.Pages[1].GetText());
        Assert.StartsWith("w0 w1", onPage1);
        Assert.Equal(words, onPage1 + " " + onPage2);
    }

    [Fact]
    public void UnsplittableObjectMovesToTheNextPage()
    {
        var doc = new C1PrintDocument();
        var filler = new RenderText(doc) { Text = "filler" };
        filler.Height = new Unit(8.5, UnitTypeEnum.Inch);
        var block = new RenderText(doc) { Text = string.Join("\n", Enumerable.Range(0, 20).Select(i => "line " + i)) };
        block.SplitVertBehavior = SplitBehaviorEnum.Never;
        doc.Body.Children.Add(filler);
        doc.Body.Children.Add(block);
        Assert.Equal(new[] { "filler" }, doc.Pages[0].GetText());
        Assert.Equal("line 0", doc.Pages[1].GetText()[0]);
    }

    [Fact]
    public void TextIsDrawnWithinItsLine()
    {
        // The descenders of "gy" end inside the line the text was measured in (they were drawn a third too large).
        var doc = new C1PrintDocument();
        doc.Body.Children.Add(new RenderText(doc) { Text = "gy" });
        PageItem item = doc.Pages[0].Items[0];
        int inkBottom = 0;
        using (var page = doc.Pages[0].ToBitmap(96))
            for (int y = 0; y < page.Height; y++)
                for (int x = 0; x < page.Width; x++)
                    if (page.GetPixel(x, y).R < 128)
                        inkBottom = y;
        Assert.InRange(inkBottom, 1, (item.Location.Y + item.Fragment.Height) * 96 / 72);
    }

    [Fact]
    public void OwnerDrawImageIsPrinted()
    {
        var doc = new C1PrintDocument();
        var ownerDraw = new C1OwnerDrawPrint(doc);
        ownerDraw.StartDrawing();
        using (var image = new System.Drawing.Bitmap(8, 8))
        {
            ownerDraw.RenderDirectImage(0, 0, image, "1in", "0.5in", BackgroundPictureDrawModeEnum.Center);
            var printed = (RenderImage)ownerDraw.GetRootObject().Children[0];
            Assert.Same(image, printed.Image);
        }
    }
}
