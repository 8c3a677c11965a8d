using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.TalreNex;
using C1.Win.TrueDBGrid;
using Xunit;

/// <summary>The grid's print document in the binary (.c1db) form, read back by the engine's binary reader.</summary>
public class NativeSerializationTests : System.IDisposable
{
    readonly Form _form = new Form { Width = 500, Height = 300 };
    readonly C1TrueDBGrid _grid;

    public NativeSerializationTests()
    {
        var orders = new System.Data.DataTable("Orders");
        orders.Columns.Add("OrderID", typeof(int));
        orders.Columns.Add("Customer", typeof(string));
        for (int i = 0; i < 100; i++)
            orders.Rows.Add(10248 + i, "Customer " + i);
        try { _grid = new C1TrueDBGrid(); }
        catch (System.ComponentModel.LicenseException) { _grid = new C1TrueDBGrid(); }
        _grid.Dock = DockStyle.Fill;
        _form.Controls.Add(_grid);
        _grid.DataSource = orders;
        _form.Show();
        Application.DoEvents();
    }

    public void Dispose() { _form.Dispose(); }

    [Fact]
    public void PrintedGridReadsBackFromC1dbWithTheSamePages()
    {
        _grid.PrintInfo.PageHeader = "Orders\\tPage \\p of \\P";
        C1PrintDocument doc = _grid.PrintInfo.MakeDocument();
        var stream = new MemoryStream();
        doc.Save(stream, C1DocumentFormatEnum.C1db);
        stream.Position = 0;

        var loaded = new C1PrintDocument();
        C1PrintDocument.CreateSerializerStatic(C1DocumentFormatEnum.C1db).Deserialize(stream, loaded, C1DocumentFormatEnum.C1db);

        Assert.Equal(doc.Pages.Count, loaded.Pages.Count);
        Assert.Equal(doc.Pages.Select(p => p.GetText()), loaded.Pages.Select(p => p.GetText()));
    }
}
