using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Map;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Services;

// Loads the map's design server into the stand-in designer host, drops a C1Map on a form and runs its
// "Load Vectors..." verb: the designer asks the client for a file, and the client (this program) answers with
// a small KML file through the design server's Map/LoadVectorFile endpoint; the layer it adds is then undone.
// Prints each step; runs headless under xvfb-run.
static class Program
{
    static string Layers(C1Map map)
        => string.Join(", ", map.Layers.Select(l => l.GetType().Name + (l is VectorLayer v ? $" '{v.Name}' ({v.Items.Count} items)" : "")));

    [STAThread]
    static void Main()
    {
        var server = Assembly.Load("C1.Win.Map.Design.Server");
        var host = new DesignerHost(server);
        host.CreateComponent(typeof(Form));
        C1Map map;
        try { map = (C1Map)host.CreateToolboxComponent(typeof(C1Map)); }
        catch (LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            map = (C1Map)host.CreateToolboxComponent(typeof(C1Map));
        }
        var designer = (ComponentDesigner)host.GetDesigner(map);
        Console.WriteLine($"{map.Site.Name}: designer {designer.GetType().Name}, layers: {Layers(map)}");

        designer.Verbs.Cast<DesignerVerb>().Single(v => v.Text.StartsWith("Load")).Invoke();
        var sent = ((NotificationService)host.GetService(typeof(INotificationService))).Sent.Last();
        Console.WriteLine("Client asked: " + sent.Name);

        var file = Path.Combine(Path.GetTempPath(), "cities.kml");
        File.WriteAllText(file, "<kml xmlns=\"http://www.opengis.net/kml/2.2\"><Document>"
            + "<Placemark><name>Oslo</name><Point><coordinates>10.75,59.91</coordinates></Point></Placemark>"
            + "<Placemark><name>Rome</name><Point><coordinates>12.5,41.9</coordinates></Point></Placemark>"
            + "</Document></kml>");
        // The endpoint's request and response classes are the design server's own (internal) protocol classes.
        var request = (Request)Activator.CreateInstance(server.GetType("C1.Win.Design.Protocol.Endpoints.Map.LoadVectorFileRequest"), map, file);
        var response = typeof(DesignerHost).GetMethod("SendRequest").MakeGenericMethod(typeof(Response)).Invoke(host, new object[] { "Map/LoadVectorFile", request });
        Console.WriteLine("Loaded: " + response.GetType().GetProperty("Succeeded").GetValue(response) + ", layers: " + Layers(map));
        File.Delete(file);

        Console.WriteLine("Undo steps: " + string.Join(" | ", host.UndoSteps));
        host.Undo();
        Console.WriteLine("After undo: " + Layers(map));
    }
}
