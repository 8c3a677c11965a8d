using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.DataFilter;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Services;

// Loads the data filter's design server into the stand-in designer host, drops a C1DataFilter bound to a
// list on a form and runs its "Remove filters" verb: the designer asks the client to confirm, and the
// client (this program) confirms through the design server's DataFilter/RemoveFilters endpoint; the removal
// is then undone. Prints each step; runs headless under xvfb-run.
static class Program
{
    public class Part
    {
        public string Name { get; set; }
        public double Price { get; set; }
        public bool InStock { get; set; }
    }

    static string Filters(C1DataFilter dataFilter)
        => string.Join(", ", dataFilter.Filters.Select(f => f.GetType().Name + " '" + f.PropertyName + "'"));

    [STAThread]
    static void Main()
    {
        WindowsFormsSynchronizationContext.AutoInstall = false;
        var server = Assembly.Load("C1.Win.DataFilter.Design.Server");
        var host = new DesignerHost(server);
        host.CreateComponent(typeof(Form));
        C1DataFilter dataFilter;
        try { dataFilter = (C1DataFilter)host.CreateToolboxComponent(typeof(C1DataFilter)); }
        catch (LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            dataFilter = (C1DataFilter)host.CreateToolboxComponent(typeof(C1DataFilter));
        }
        dataFilter.DataSource = new List<Part>
        {
            new Part { Name = "Bolt", Price = 2, InStock = true },
            new Part { Name = "Gear", Price = 40, InStock = false },
        };
        var designer = (ComponentDesigner)host.GetDesigner(dataFilter);
        Console.WriteLine($"{dataFilter.Site.Name}: designer {designer.GetType().Name}, filters: {Filters(dataFilter)}");
        Console.WriteLine("Verbs: " + string.Join(", ", designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text)));

        designer.Verbs.Cast<DesignerVerb>().Single(v => v.Text == "Remove filters").Invoke();
        var sent = ((NotificationService)host.GetService(typeof(INotificationService))).Sent.Last();
        Console.WriteLine($"Client asked ({sent.Name}): " + sent.Data.GetType().GetProperty("Message").GetValue(sent.Data));

        // The endpoint's request and response classes are the design server's own (internal) protocol classes.
        var request = (Request)Activator.CreateInstance(server.GetType("C1.Win.Design.Protocol.Endpoints.DataFilter.RemoveFiltersRequest"), dataFilter);
        typeof(DesignerHost).GetMethod("SendRequest").MakeGenericMethod(typeof(Response)).Invoke(host, new object[] { "DataFilter/RemoveFilters", request });
        Console.WriteLine("Confirmed, filters: " + Filters(dataFilter));

        Console.WriteLine("Undo steps: " + string.Join(" | ", host.UndoSteps));
        host.Undo();
        Console.WriteLine("After undo: " + Filters(dataFilter));
    }
}
