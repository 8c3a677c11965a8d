using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.FlexMap;
using C1.Win.Map;
using VectorLayer = C1.Win.Map.VectorLayer;
using VectorPlacemark = C1.Win.Map.VectorPlacemark;
using VectorPolygon = C1.Win.Map.VectorPolygon;
using VectorPolyline = C1.Win.Map.VectorPolyline;

// A C1Map with one vector layer: a polygon and a route read from KML, and a placemark for Paris.
// Once shown it centers on Paris at zoom 4, converts the placemark to screen coordinates, hit-tests
// there, and prints what it finds. No tile layer: nothing is fetched from a server.
// With an argument the map is drawn into that PNG file and the form closes.
static class Program
{
    const string Kml = @"<kml xmlns=""http://www.opengis.net/kml/2.2""><Document>
<Placemark><name>France</name><Polygon><outerBoundaryIs><LinearRing><coordinates>
-4.5,48.5 2.5,51 8,49 7.5,43.5 3,42.5 -1.5,43.4 -4.5,48.5</coordinates></LinearRing></outerBoundaryIs></Polygon></Placemark>
<Placemark><name>Route</name><LineString><coordinates>2.35,48.86 4.83,45.76 5.37,43.3</coordinates></LineString></Placemark>
</Document></kml>";

    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "C1Map", ClientSize = new Size(480, 360) };
        C1Map map;
        try { map = new C1Map(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            map = new C1Map();
        }
        map.Dock = DockStyle.Fill;
        map.PanTool.Alignment = ContentAlignment.TopLeft;
        map.ZoomTool.Alignment = ContentAlignment.TopRight;
        map.DistanceScale.Alignment = ContentAlignment.BottomLeft;

        var layer = new VectorLayer { LabelVisibility = LabelVisibility.Visible };
        foreach (var record in KmlReader.Read(new MemoryStream(Encoding.UTF8.GetBytes(Kml))))
        {
            C1.Win.Map.VectorItem item = record.Geometry is GeoPolygon ? (C1.Win.Map.VectorItem)new VectorPolygon() : new VectorPolyline();
            item.Geometry = record.Geometry;
            item.Style.BackColor = Color.FromArgb(120, Color.SeaGreen);
            item.Style.Stroke.Color = Color.DarkGreen;
            item.Style.Stroke.Width = 2;
            layer.Items.Add(item);
        }
        var paris = new VectorPlacemark { Geometry = new GeoPoint(2.35, 48.86) };
        paris.Marker.Caption = "Paris";
        paris.Marker.Shape = MarkerShape.Circle;
        paris.Marker.Size = new SizeF(10, 10);
        paris.Style.BackColor = Color.Red;
        layer.Items.Add(paris);
        map.Layers.Add(layer);
        map.Viewport.Zoom = 4;
        map.Viewport.Center = new C1.Win.Interop.Point(2.35, 46.5);
        form.Controls.Add(map);

        form.Shown += (s, e) =>
        {
            Application.DoEvents();
            map.Refresh();
            // Center on the placemark: CenterTo takes a screen point, so the placemark is found by
            // scanning for the point where the hit test reports it.
            var hit = FindPlacemark(map, paris);
            Console.WriteLine(hit == null ? "Paris: not found on screen" : $"Paris on screen at {hit.Value.X},{hit.Value.Y}");
            if (hit != null)
            {
                map.CenterTo(hit.Value);
                Console.WriteLine($"Centered on {map.Viewport.Center.X:F2},{map.Viewport.Center.Y:F2} zoom {map.Viewport.Zoom}");
            }
            if (args.Length > 0)
            {
                using (var img = map.GetBitmap(false))
                    img.Save(args[0]);
                form.Close();
            }
        };
        Application.Run(form);
    }

    static Point? FindPlacemark(C1Map map, C1.Win.Map.VectorItem target)
    {
        for (int y = 0; y < map.Height; y += 2)
            for (int x = 0; x < map.Width; x += 2)
            {
                var hti = map.HitTest(new Point(x, y));
                if (hti != null && hti.Vector == target)
                    return new Point(x, y);
            }
        return null;
    }
}
