using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Design.Protocol.Endpoints.TrueDBGrid;
using C1.Win.TrueDBGrid;
using C1.Win.TrueDBGrid.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Services;
using Xunit;

public class TrueDBGridDesignerTests
{
    static (DesignerHost host, C1TrueDBGrid grid) Create()
    {
        var host = new DesignerHost(typeof(C1TrueDBGridDesigner).Assembly);
        ((Form)host.CreateComponent(typeof(Form))).ClientSize = new Size(500, 300);
        return (host, host.Drop<C1TrueDBGrid>());
    }

    [Fact]
    public void SmartTagSetsDataSourceAsUndoableStep()
    {
        var (host, grid) = Create();
        var designer = Assert.IsType<C1TrueDBGridDesigner>(host.GetDesigner(grid));
        var list = designer.ActionLists.OfType<C1TrueDBGridDesigner.TrueDBGridActionList>().Single();
        Assert.Equal(new[] { "DataSource", "LoadLayout", "SaveLayout" },
            list.GetSortedActionItems().Cast<DesignerActionItem>().Select(i => i is DesignerActionPropertyItem p ? p.MemberName : ((DesignerActionMethodItem)i).MemberName));

        var table = new DataTable();
        table.Columns.Add("OrderID", typeof(int));
        TypeDescriptor.GetProperties(list)["DataSource"].SetValue(list, table);

        Assert.Same(table, grid.DataSource);
        Assert.Equal("Set DataSource", host.UndoSteps.Last());
        host.Undo();
        Assert.Null(grid.DataSource);
    }

    [Fact]
    public void SaveLayoutAsksClientForFileAndWritesIt()
    {
        var (host, grid) = Create();
        var list = (C1TrueDBGridDesigner.TrueDBGridActionList)((C1TrueDBGridDesigner)host.GetDesigner(grid)).ActionLists.Last();
        list.SaveLayout();
        Assert.Equal("TrueDBGrid/SaveLayout", ((NotificationService)host.GetService(typeof(INotificationService))).Sent.Last().Name);

        var file = Path.Combine(Path.GetTempPath(), "tdbgrid-" + Path.GetRandomFileName() + ".xml");
        try
        {
            host.SendRequest<SaveLayoutResponse>("TrueDBGrid/SaveLayout", new SaveLayoutRequest(grid, file, DialogResult.Cancel));
            Assert.False(File.Exists(file));
            host.SendRequest<SaveLayoutResponse>("TrueDBGrid/SaveLayout", new SaveLayoutRequest(grid, file, DialogResult.OK));
            Assert.True(new FileInfo(file).Length > 0);
        }
        finally
        {
            File.Delete(file);
        }
    }
}
