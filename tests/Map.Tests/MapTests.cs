using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using C1.FlexMap;
using C1.Win.Map;
using Xunit;
using GeoPointI = C1.Win.Interop.Point;

public class MapTests
{
    static C1Map NewMap()
    {
        C1Map map;
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { map = new C1Map(); }
        catch (LicenseException) { map = new C1Map(); }
        map.Size = new Size(400, 300);
        map.DistanceScale.Visible = map.PanTool.Visible = map.ZoomTool.Visible = false;
        return map;
    }

    static GeoPolygon Square(double x, double y, double d) =>
        new GeoPolygon(new[] { new GeoLinearRing(new[] { new GeoPoint(x, y), new GeoPoint(x + d, y), new GeoPoint(x + d, y + d), new GeoPoint(x, y + d), new GeoPoint(x, y) }) });

    [Fact]
    public void DrawsVectorLayer()
    {
        var map = NewMap();
        var layer = new C1.Win.Map.VectorLayer();
        var polygon = new C1.Win.Map.VectorPolygon { Geometry = Square(-10, -10, 20) };
        polygon.Style.BackColor = Color.Red;
        layer.Items.Add(polygon);
        map.Layers.Add(layer);
        map.Viewport.Center = new GeoPointI(0, 0);
        map.Viewport.Zoom = 2;
        using (var bmp = (Bitmap)map.GetBitmap(false))
        {
            Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(200, 150).ToArgb());
            Assert.NotEqual(Color.Red.ToArgb(), bmp.GetPixel(5, 5).ToArgb());
        }
    }

    [Fact]
    public void ConvertsBetweenGeographicAndScreen()
    {
        var fm = new C1FlexMap { ViewportBounds = new C1.Win.Interop.Rect(0, 0, 512, 512) };
        fm.Center = new GeoPointI(10, 20);
        fm.Zoom = 3;
        var screen = fm.GeographicToScreen(new GeoPointI(10, 20));
        Assert.Equal(256, screen.X, 6);
        Assert.Equal(256, screen.Y, 6);
        var east = fm.GeographicToScreen(new GeoPointI(11, 20));
        // At zoom 3 the 512-pixel world is 4096 pixels wide: one degree of longitude is 4096/360 pixels.
        Assert.Equal(256 + 4096 / 360.0, east.X, 6);
        Assert.True(fm.GeographicToScreen(new GeoPointI(10, 21)).Y < 256);
        var back = fm.ScreenToGeographic(new GeoPointI(100, 400));
        var again = fm.GeographicToScreen(back);
        Assert.Equal(100, again.X, 6);
        Assert.Equal(400, again.Y, 6);
    }

    [Fact]
    public void SetsCenterAndZoomAndHitTestsPlacemark()
    {
        var map = NewMap();
        var layer = new C1.Win.Map.VectorLayer();
        var placemark = new C1.Win.Map.VectorPlacemark { Geometry = new GeoPoint(5, 5) };
        placemark.Marker.Shape = MarkerShape.Square;
        placemark.Marker.Size = new SizeF(10, 10);
        layer.Items.Add(placemark);
        map.Layers.Add(layer);
        using (var form = new Form { ClientSize = map.Size })
        {
            form.Controls.Add(map);
            form.Show();
            map.Refresh();
            // The screen center goes to the placemark, so it then lies under the center point.
            map.SetZoomCenter(6, new GeoPointI(5, 5));
            Assert.Equal(6, map.Viewport.Zoom);
            Assert.Equal(5, map.Viewport.Center.X, 6);
            map.Refresh();
            var hit = map.HitTest(new Point(200, 150));
            Assert.NotNull(hit);
            Assert.Same(placemark, hit.Vector);
            Assert.Null(map.HitTest(new Point(20, 20)));
            // CenterTo takes a screen point: the point 100 pixels right of center becomes the center.
            map.CenterTo(new Point(300, 150));
            Assert.True(map.Viewport.Center.X > 5);
            Assert.Equal(5, map.Viewport.Center.Y, 6);
        }
    }

    [Fact]
    public void HoldingPanToolKeepsPanning()
    {
        var map = NewMap();
        map.PanTool.Visible = true;
        map.PanTool.Alignment = ContentAlignment.TopLeft;
        using (var form = new Form { ClientSize = map.Size })
        {
            form.Controls.Add(map);
            form.Show();
            map.Refresh();
            // The tool's disc is 60 pixels wide at the top left: (50, 30) is its right side.
            Action<string> mouse = name => typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(map, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 50, 30, 0) });
            Func<double> wait = () => { var end = DateTime.Now.AddMilliseconds(300); while (DateTime.Now < end) Application.DoEvents(); return map.Viewport.Center.X; };
            double x0 = map.Viewport.Center.X;
            mouse("OnMouseDown");
            double pressed = map.Viewport.Center.X, held = wait();
            Assert.True(held - pressed > 5 * (pressed - x0) && pressed > x0);
            mouse("OnMouseUp");
            double released = map.Viewport.Center.X;
            Assert.Equal(released, wait());
        }
    }

    // A tile source reading tiles from a local folder: level_col_row.png, or a checker of two files.
    class FolderTileSource : ITileSource
    {
        public string Folder;
        public int TileWidth => 256;
        public int TileHeight => 256;
        public void GetTile(int level, int x, int y, out string uri, out object image)
        {
            image = null;
            uri = Path.Combine(Folder, (x + y) % 2 + ".png");
        }
    }

    [Fact]
    public void DrawsTilesFromLocalFolder()
    {
        var folder = Path.Combine(Path.GetTempPath(), "map-tiles-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        foreach (var i in new[] { 0, 1 })
            using (var tile = new Bitmap(256, 256))
            {
                using (var g = Graphics.FromImage(tile))
                    g.Clear(i == 0 ? Color.Blue : Color.Yellow);
                tile.Save(Path.Combine(folder, i + ".png"));
            }
        var map = NewMap();
        map.TileLayer.TileSource = new FolderTileSource { Folder = folder };
        // At zoom 0 the 512-pixel world is four 256-pixel tiles of level 1 around the center.
        using (var bmp = (Bitmap)map.GetBitmap(false))
        {
            Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(150, 100).ToArgb());
            Assert.Equal(Color.Yellow.ToArgb(), bmp.GetPixel(250, 100).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(250, 200).ToArgb());
        }
        Directory.Delete(folder, true);
    }

    [Fact]
    public void GeometryCollectionIsBoundedByItsMembers()
    {
        var collection = new GeoGeometryCollection(new GeoGeometry[] { Square(10, 20, 4), new GeoPoint(30, 40) });
        Assert.Equal(new C1.Win.Interop.Rect(10, 20, 20, 20), collection.Bounds);
        Assert.Equal(new GeoPointI(20, 30), collection.Center);
    }

    [Fact]
    public void ReadsKml()
    {
        const string kml = @"<kml xmlns=""http://www.opengis.net/kml/2.2""><Document>
<Placemark><name>A</name><Point><coordinates>1.5,2.5</coordinates></Point></Placemark>
<Placemark><name>B</name><LineString><coordinates>0,0 1,1 2,0</coordinates></LineString></Placemark>
</Document></kml>";
        var records = KmlReader.Read(new MemoryStream(Encoding.UTF8.GetBytes(kml))).ToList();
        Assert.Equal(2, records.Count);
        var point = Assert.IsType<GeoPoint>(records[0].Geometry);
        Assert.Equal(1.5, point.X);
        Assert.Equal(2.5, point.Y);
        var line = Assert.IsType<GeoLineString>(records[1].Geometry);
        Assert.Equal(3, line.Points.Count());
    }

    [Fact]
    public void SetZoomCenterAfterLayerChangeMovesMap()
    {
        var map = NewMap();
        using (var form = new Form { ClientSize = map.Size })
        {
            form.Controls.Add(map);
            form.Show();
            map.Refresh();
            // Adding a layer drops the renderer until the next paint; the call must still take effect.
            map.Layers.Add(new C1.Win.Map.VectorLayer());
            map.SetZoomCenter(6, new GeoPointI(5, 5));
            Assert.Equal(6, map.Viewport.Zoom);
            Assert.Equal(5, map.Viewport.Center.X, 6);
        }
    }

    static void BigEndian(BinaryWriter w, int value)
    {
        w.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
    }

    // A shapefile of the given type whose records are given as their content (shape type included).
    static MemoryStream Shapefile(int shapeType, params byte[][] records)
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        BigEndian(w, 9994);
        w.Write(new byte[20]);
        BigEndian(w, (100 + records.Sum(r => 8 + r.Length)) / 2);
        w.Write(1000);
        w.Write(shapeType);
        w.Write(new byte[64]);
        for (int i = 0; i < records.Length; i++)
        {
            BigEndian(w, i + 1);
            BigEndian(w, records[i].Length / 2);
            w.Write(records[i]);
        }
        ms.Position = 0;
        return ms;
    }

    static byte[] Content(params object[] values)
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        foreach (var v in values)
        {
            if (v is int) w.Write((int)v);
            else w.Write(Convert.ToDouble(v));
        }
        return ms.ToArray();
    }

    // A dBase table with a character field NAME and a numeric field POP; each row is { name, pop }.
    static MemoryStream Dbf(params string[][] rows)
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        w.Write((byte)3);
        w.Write(new byte[3]);
        w.Write(rows.Length);
        w.Write((short)(32 + 2 * 32 + 1));
        w.Write((short)(1 + 10 + 8));
        w.Write(new byte[20]);
        foreach (var f in new[] { Tuple.Create("NAME", 'C', 10), Tuple.Create("POP", 'N', 8) })
        {
            var name = new byte[11];
            Encoding.ASCII.GetBytes(f.Item1).CopyTo(name, 0);
            w.Write(name);
            w.Write((byte)f.Item2);
            w.Write(0);
            w.Write((byte)f.Item3);
            w.Write(new byte[15]);
        }
        w.Write((byte)0x0D);
        foreach (var row in rows)
            w.Write(Encoding.ASCII.GetBytes(" " + row[0].PadRight(10) + row[1].PadLeft(8)));
        w.Write((byte)0x1A);
        ms.Position = 0;
        return ms;
    }

    [Fact]
    public void ReadsShapefileWithNullRecordAndZValues()
    {
        // A PolyLineZ file: a null record, then a line (1,2)-(3,4) with Z 10 and 20 and M 0 and 5.
        var shp = Shapefile(13, Content(0),
            Content(13, 1.0, 2.0, 3.0, 4.0, 1, 2, 0, 1.0, 2.0, 3.0, 4.0, 10.0, 20.0, 10.0, 20.0, 0.0, 5.0, 0.0, 5.0));
        var records = ShapeReader.Read(shp, Dbf(new[] { "first", "1" }, new[] { "second", "2" })).ToList();
        var record = Assert.Single(records);
        Assert.Equal("second", record.Data["NAME"]);
        var points = Assert.IsType<GeoLineString>(record.Geometry).Points.ToList();
        Assert.Equal(2, points.Count);
        Assert.Equal(3, points[1].X);
        Assert.Equal(4, points[1].Y);
    }

    [Fact]
    public void ReadsBlankNumericAttributeAsNull()
    {
        var shp = Shapefile(1, Content(1, 1.5, 2.5), Content(1, 3.5, 4.5));
        var records = ShapeReader.Read(shp, Dbf(new[] { "a", "" }, new[] { "b", "42" })).ToList();
        Assert.Equal(DBNull.Value, records[0].Data["POP"]);
        Assert.Equal(42m, records[1].Data["POP"]);
    }
}
