using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.TrueDBGrid;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Services;

// Loads the grid's design server into the stand-in designer host, drops a C1TrueDBGrid on a form, sets its
// DataSource through the smart tag (one undoable step, then undone) and runs "Save Layout...": the designer asks
// the client for a file and the client (this program) answers through the TrueDBGrid/SaveLayout endpoint.
// Prints each step; runs headless under xvfb-run.
static class Program
{
    [STAThread]
    static void Main()
    {
        var server = Assembly.Load("C1.Win.TrueDBGrid.Design.Server");
        var host = new DesignerHost(server);
        host.CreateComponent(typeof(Form));
        C1TrueDBGrid grid;
        try { grid = (C1TrueDBGrid)host.CreateToolboxComponent(typeof(C1TrueDBGrid)); }
        catch (LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            grid = (C1TrueDBGrid)host.CreateToolboxComponent(typeof(C1TrueDBGrid));
        }
        var designer = (ComponentDesigner)host.GetDesigner(grid);
        var list = designer.ActionLists.Cast<DesignerActionList>().Last();
        Console.WriteLine($"{grid.Site.Name}: designer {designer.GetType().Name}, smart tag: "
            + string.Join(", ", list.GetSortedActionItems().Cast<DesignerActionItem>().Select(i => i.DisplayName)));

        var orders = new DataTable("Orders");
        orders.Columns.Add("OrderID", typeof(int));
        orders.Columns.Add("Customer", typeof(string));
        TypeDescriptor.GetProperties(list)["DataSource"].SetValue(list, orders);
        Console.WriteLine("DataSource: " + ((DataTable)grid.DataSource).TableName + ", columns: " + grid.Columns.Count);
        Console.WriteLine("Undo steps: " + string.Join(" | ", host.UndoSteps));
        host.Undo();
        Console.WriteLine("After undo, DataSource: " + (grid.DataSource ?? "(none)"));

        list.GetType().GetMethod("SaveLayout").Invoke(list, null);
        Console.WriteLine("Client asked: " + ((NotificationService)host.GetService(typeof(INotificationService))).Sent.Last().Name);
        var file = Path.Combine(Path.GetTempPath(), "grid-layout.xml");
        // The endpoint's request and response classes are the design server's own (internal) protocol classes.
        var request = (Request)Activator.CreateInstance(server.GetType("C1.Win.Design.Protocol.Endpoints.TrueDBGrid.SaveLayoutRequest"), grid, file, DialogResult.OK);
        typeof(DesignerHost).GetMethod("SendRequest").MakeGenericMethod(typeof(Response)).Invoke(host, new object[] { "TrueDBGrid/SaveLayout", request });
        Console.WriteLine("Layout saved: " + new FileInfo(file).Length + " bytes");
        File.Delete(file);
    }
}
