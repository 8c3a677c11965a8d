// The platform-independent map engine's layers, items and renderer (namespace C1.FlexMap), which no
// part of the tree holds; written from their callers (C1FlexMap, the vector items, MapUtils,
// IMapDevice, the Win.Map converters and devices).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>Visual style of a map item; the device casts it to its own style class.</summary>
    public interface IMapStyle
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MapMarker
    {
        private Size _size = new Size(10, 10);

        public MarkerShape MarkerShape { get; set; } = MarkerShape.Circle;
        public Size Size { get { return _size; } set { _size = value; } }
        public object CustomShape { get; set; }
    }

    /// <summary>Base of the engine's vector items: keeps the geometry and the screen bounds of the last layout.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class VectorItem
    {
        private Rect _screenBounds = Rect.Empty;

        public GeoGeometry Geometry { get; set; }
        public bool Visible { get; set; } = true;
        public bool Track { get; set; }
        public IMapStyle Style { get; set; }
        public double Opacity { get; set; } = 1;
        public LOD Lod { get; set; }
        public object Tag { get; set; }
        public VectorLayer ParentLayer { get; internal set; }

        internal bool ActualVisible
        {
            get { return Visible && (ParentLayer == null || ParentLayer.Visible); }
        }

        internal abstract void UpdateShape(IMapDevice device, C1FlexMap map);

        internal abstract bool HitTest(IMapDevice device, Point point);

        /// <summary>Hidden items and items outside the zoom range of their LOD are not drawn;
        /// with a size range set, the squared screen diagonal must lie inside it.</summary>
        internal virtual bool IsVisible(double minsz2, double zoom)
        {
            if (!Visible)
                return false;
            if (!Lod.IsDefault)
            {
                if (zoom < Lod.MinZoom || zoom > Lod.MaxZoom)
                    return false;
                var sz2 = _screenBounds.Width * _screenBounds.Width + _screenBounds.Height * _screenBounds.Height;
                if (Lod.MinSize > 0 && sz2 < Lod.MinSize * Lod.MinSize)
                    return false;
                if (Lod.MaxSize > 0 && sz2 > Lod.MaxSize * Lod.MaxSize)
                    return false;
            }
            return minsz2 <= 0 || _screenBounds.Width * _screenBounds.Width + _screenBounds.Height * _screenBounds.Height >= minsz2;
        }

        protected void SetScreenBounds(Rect rc) { _screenBounds = rc; }

        public Rect GetScreenBounds() { return _screenBounds; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class VectorLayer : IMapLayer
    {
        private readonly List<VectorItem> _items = new List<VectorItem>();

        public VectorLayer(C1FlexMap map) { ParentMap = map; }

        public C1FlexMap ParentMap { get; private set; }
        public LOD Lod { get; set; }
        public bool Visible { get; set; } = true;
        public bool Track { get; set; }
        public double Opacity { get; set; } = 1;
        public LabelVisibility LabelVisibility { get; set; }
        public object Tag { get; set; }
        public IList<VectorItem> Items { get { return _items; } }

        /// <summary>The topmost (last drawn) item under the point.</summary>
        public HitTestInfo HitTest(IMapDevice device, Point point)
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                var item = _items[i];
                item.ParentLayer = this;
                if (item.HitTest(device, point))
                    return new HitTestInfo(this, item, point);
            }
            return null;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TileLayer : IMapLayer
    {
        public TileLayer(C1FlexMap map) { ParentMap = map; }

        public C1FlexMap ParentMap { get; private set; }
        public LOD Lod { get; set; }
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public ITileSource TileSource { get; set; }

        public HitTestInfo HitTest(IMapDevice device, Point point) { return null; }
    }

    /// <summary>One tile of a tile layer: its level, column and row, where it lands on the screen and its source.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TileItem
    {
        public TileItem(ITileSource source, int zoomLevel, int col, int row, Rect bounds)
        {
            Source = source;
            ZoomLevel = zoomLevel;
            Col = col;
            Row = row;
            Bounds = bounds;
        }

        public ITileSource Source { get; private set; }
        public int ZoomLevel { get; private set; }
        public int Col { get; private set; }
        public int Row { get; private set; }
        public Rect Bounds { get; private set; }
        public string Key { get { return ZoomLevel + "_" + Col + "_" + Row; } }
    }

    /// <summary>Hit testing of screen shapes: polygons by even-odd fill, lines by the distance to their segments.</summary>
    internal class PathTracker
    {
        private readonly List<Point[]> _polygons = new List<Point[]>();
        private readonly List<KeyValuePair<Point[], double>> _lines = new List<KeyValuePair<Point[], double>>();

        public static PathTracker CreatePath() { return new PathTracker(); }

        public void AddPolygon(IEnumerable<Point[]> rings) { _polygons.AddRange(rings); }

        public void AddPolygon(Point[] points) { _polygons.Add(points); }

        public void AddLine(Point[] points, double width) { _lines.Add(new KeyValuePair<Point[], double>(points, width)); }

        public bool IsVisible(Point point)
        {
            bool inside = false;
            foreach (var ring in _polygons)
            {
                for (int i = 0, j = ring.Length - 1; i < ring.Length; j = i++)
                {
                    if ((ring[i].Y > point.Y) != (ring[j].Y > point.Y) &&
                        point.X < (ring[j].X - ring[i].X) * (point.Y - ring[i].Y) / (ring[j].Y - ring[i].Y) + ring[i].X)
                        inside = !inside;
                }
            }
            if (inside)
                return true;
            foreach (var line in _lines)
            {
                var half = Math.Max(line.Value, 1) / 2;
                var pts = line.Key;
                for (int i = 1; i < pts.Length; i++)
                {
                    if (DistanceToSegment(point, pts[i - 1], pts[i]) <= half)
                        return true;
                }
            }
            return false;
        }

        private static double DistanceToSegment(Point p, Point a, Point b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            double len2 = dx * dx + dy * dy;
            double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len2));
            double x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
            return Math.Sqrt(x * x + y * y);
        }
    }

    /// <summary>Draws the engine's layers through a device: tile layers as the tiles covering the viewport,
    /// vector layers item by item (placemark labels after all markers of a layer).</summary>
    internal class MapRenderer : IDisposable
    {
        private readonly C1FlexMap _map;

        public MapRenderer(C1FlexMap map) { _map = map; }

        public void Render(IMapDevice device, IEnumerable<IMapLayer> layers)
        {
            device.BeforeRenderMap(_map);
            device.SetLimitClip(_map.ActualClipBounds);
            if (_map.HasLimitBounds)
                device.SetLimitClip(MapUtils.GetViewportBoundingPoints(_map.CoordinateSystem, _map.LimitBounds).Select(_map.GeographicToScreen));
            foreach (var layer in layers)
            {
                bool visible = MapUtils.IsLayerVisible(layer, _map.Zoom);
                device.SetLayerVisible(layer, visible);
                if (!visible)
                    continue;
                device.BeforeRenderLayer(layer);
                if (layer is TileLayer)
                    device.RenderTiles(GetTiles((TileLayer)layer));
                else if (layer is VectorLayer)
                    RenderVectors(device, (VectorLayer)layer);
                device.AfterRenderLayer(layer);
            }
            device.AfterRenderMap(_map);
        }

        private void RenderVectors(IMapDevice device, VectorLayer layer)
        {
            var placemarks = new List<VectorPlacemark>();
            foreach (var item in layer.Items)
            {
                item.ParentLayer = layer;
                if (item.Geometry == null || !item.Visible)
                    continue;
                item.UpdateShape(device, _map);
                if (!item.IsVisible(0, _map.Zoom))
                    continue;
                device.BeforeRenderVector(item);
                if (item is VectorPolygon)
                    device.RenderPolygon((VectorPolygon)item);
                else if (item is VectorPolyline)
                    device.RenderPolyline((VectorPolyline)item);
                else if (item is VectorPlacemark)
                {
                    var placemark = (VectorPlacemark)item;
                    if (placemark.Marker != null)
                        for (int i = 0; i < placemark.Points.Length; i++)
                            device.RenderPlacemarkMarker(placemark, i);
                    placemarks.Add(placemark);
                }
                device.AfterRenderVector(item);
            }
            if (layer.LabelVisibility == LabelVisibility.Hidden)
                return;
            // AutoHide drops a label that overlaps one drawn before it.
            var taken = new List<Rect>();
            foreach (var placemark in placemarks)
            {
                if (!placemark.ShowLabel || placemark.Label == null)
                    continue;
                for (int i = 0; i < placemark.Points.Length; i++)
                {
                    var vp = placemark.Points[i];
                    vp.LabelVisible = layer.LabelVisibility == LabelVisibility.Visible || !taken.Any(r => r.IntersectsWith(vp.LabelBounds));
                    if (!vp.LabelVisible)
                        continue;
                    taken.Add(vp.LabelBounds);
                    device.RenderPlacemarkLabel(placemark, i);
                }
            }
        }

        /// <summary>Tiles of the level nearest the zoom (a 256-pixel tile at level zoom + 1, as the world is
        /// 512 pixels wide at zoom 0) that cover the viewport, columns wrapping around with HorizontalLoop.</summary>
        private IList<TileItem> GetTiles(TileLayer layer)
        {
            var tiles = new List<TileItem>();
            var source = layer.TileSource;
            if (source == null)
                return tiles;
            int level = Math.Max(1, Math.Min(20, (int)Math.Round(_map.Zoom) + 1));
            int count = 1 << level;
            var view = _map.ScreenToLogic(_map.ViewportBounds);
            int c0 = (int)Math.Floor(view.Left * count), c1 = (int)Math.Floor(view.Right * count);
            int r0 = Math.Max(0, (int)Math.Floor(view.Top * count)), r1 = Math.Min(count - 1, (int)Math.Floor(view.Bottom * count));
            if (!_map.HorizontalLoop)
            {
                c0 = Math.Max(0, c0);
                c1 = Math.Min(count - 1, c1);
            }
            var origin = _map.LogicToScreen(new Point(0, 0));
            var end = _map.LogicToScreen(new Point(1, 1));
            double w = (end.X - origin.X) / count, h = (end.Y - origin.Y) / count;
            for (int r = r0; r <= r1; r++)
                for (int c = c0; c <= c1; c++)
                {
                    int col = ((c % count) + count) % count;
                    tiles.Add(new TileItem(source, level, col, r, new Rect(origin.X + c * w, origin.Y + r * h, w, h)));
                }
            return tiles;
        }

        public void SetFullRepaint(IMapLayer layer)
        {
            // Every Render call draws all layers again, so nothing is kept between passes.
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Measures and draws a legend: one row per item (marker, then label) laid out by the legend's Layout.</summary>
    internal class LegendRenderer
    {
        private readonly MapLegend _legend;
        private IMapLegendLayout _layout;
        private List<MapLegendRow> _rows;

        public LegendRenderer(MapLegend legend) { _legend = legend; }

        private IMapLegendLayout GetLayout()
        {
            if (_layout != null)
                return _layout;
            var rows = _rows = _legend.Items.Select(item =>
            {
                var cells = new List<MapLegendCell>();
                if (item.Kind != MapLegendItemKind.None)
                    cells.Add(new MapLegendCell(new MapLegendMarker(item)));
                cells.Add(new MapLegendCell(new MapLegendText(item.Label, item.Style)));
                return new MapLegendRow(cells);
            }).ToList();
            switch (_legend.Layout)
            {
                case MapLegendLayout.Column: _layout = new MapLegendColumnLayout(_legend, rows); break;
                case MapLegendLayout.Row: _layout = new MapLegendRowLayout(_legend, rows); break;
                case MapLegendLayout.WideTable: _layout = new MapLegendWideTableLayout(_legend, rows); break;
                case MapLegendLayout.TallTable: _layout = new MapLegendTallTableLayout(_legend, rows); break;
                default: _layout = new MapLegendAutoTableLayout(_legend, rows); break;
            }
            return _layout;
        }

        public Size Measure(IMapDevice device, Size constraints)
        {
            bool isFit;
            return GetLayout().Measure(device, constraints, out isFit);
        }

        public void Render(IMapDevice device, Rect bounds)
        {
            bool isFit;
            device.BeforeRenderLegend(_legend);
            GetLayout().Arrange(device, bounds, out isFit);
            foreach (var row in _rows.Where(r => !r.IsHidden))
                row.Draw(device);
            device.AfterRenderLegend(_legend);
        }

        public void SetFullRepaint()
        {
            _layout = null;
        }
    }
}
