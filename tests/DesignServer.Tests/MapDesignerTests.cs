using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Design.Protocol.Endpoints.Map;
using C1.Win.Map;
using C1.Win.Map.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Services;
using Xunit;

public class MapDesignerTests
{
    static (DesignerHost host, C1Map map) Create()
    {
        var host = new DesignerHost(typeof(DalneRex).Assembly);
        ((Form)host.CreateComponent(typeof(Form))).ClientSize = new Size(600, 400);
        return (host, host.Drop<C1Map>());
    }

    [Fact]
    public void ResetStyleVerbIsOneUndoableStep()
    {
        var (host, map) = Create();
        map.DistanceScale.BarStyle.BackColor = Color.Red;

        var verb = ((ComponentDesigner)host.GetDesigner(map)).Verbs.Cast<DesignerVerb>().Single(v => v.Text == "Reset to Default Style");
        verb.Invoke();
        Assert.Equal(Color.Black, map.DistanceScale.BarStyle.BackColor);

        host.Undo();
        Assert.Equal(Color.Red, map.DistanceScale.BarStyle.BackColor);
    }

    [Fact]
    public void LoadVectorFileAsksClientThenAddsNamedLayerOrReportsError()
    {
        var (host, map) = Create();
        var verb = ((ComponentDesigner)host.GetDesigner(map)).Verbs.Cast<DesignerVerb>().Single(v => v.Text.StartsWith("Load"));
        verb.Invoke();
        Assert.Equal("Map/LoadVectorFile", ((NotificationService)host.GetService(typeof(INotificationService))).Sent.Last().Name);

        var file = Path.Combine(Path.GetTempPath(), "design-" + Path.GetRandomFileName() + ".kml");
        File.WriteAllText(file, @"<kml xmlns=""http://www.opengis.net/kml/2.2""><Document>
<Placemark><name>A</name><Point><coordinates>1.5,2.5</coordinates></Point></Placemark></Document></kml>");
        int layers = map.Layers.Count;
        try
        {
            var ok = host.SendRequest<LoadVectorFileResponse>("Map/LoadVectorFile", new LoadVectorFileRequest(map, file));
            Assert.True(ok.Succeeded);
            var layer = Assert.IsType<VectorLayer>(map.Layers.Last());
            Assert.Equal(Path.GetFileName(file), layer.Name);
            Assert.Equal("A", ((VectorPlacemark)layer.Items.Single()).Marker.Caption);

            host.Undo();
            Assert.Equal(layers, map.Layers.Count);

            var failed = host.SendRequest<LoadVectorFileResponse>("Map/LoadVectorFile", new LoadVectorFileRequest(map, file + ".missing"));
            Assert.False(failed.Succeeded);
            Assert.Contains("FileNotFound", failed.Message);
            Assert.Equal(layers, map.Layers.Count);
        }
        finally { File.Delete(file); }
    }
}
