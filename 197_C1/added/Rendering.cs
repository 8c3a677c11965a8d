// The map control's rendering and interaction layer (namespace C1.Win.Map.Rendering), which no part of
// the tree holds; written from its callers (C1Map, MapRenderer, NormalMapDevice, the sub items):
// the rendering context and its mouse dispatch, item trackers, the viewport and sub-item renderers,
// the export device, the tile cache and the virtual-layer updater.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using C1.FlexMap;

namespace C1.Win.Map
{
    internal class MapEventArgs : EventArgs
    {
        public bool Handled { get; set; }
        public bool ShouldRepaint { get; set; }
    }

    internal class MapMouseEventArgs : MapEventArgs
    {
        public MapMouseEventArgs(MouseEventArgs e) { MouseArgs = e; }
        public MouseEventArgs MouseArgs { get; private set; }
        public System.Drawing.Point Location { get { return MouseArgs.Location; } }
        public MouseButtons Button { get { return MouseArgs.Button; } }
    }

    internal class MapSliceConveter : ExpandableObjectConverter { }
}

namespace C1.Win.Map.Rendering
{
    /// <summary>Where an item was drawn, for hit testing and mouse input; the base handles no input.</summary>
    internal class MapItemTracker
    {
        public bool Enabled { get; set; }
        public RectangleF BorderBounds { get; set; }
        public RectangleF ContentBounds { get; set; }

        public virtual bool HitTest(PointF point) { return Enabled && BorderBounds.Contains(point); }
        public virtual void DoMouseDown(MapMouseEventArgs e) { }
        public virtual void DoMouseMove(MapMouseEventArgs e) { }
        public virtual void DoMouseUp(MapMouseEventArgs e) { }
        public virtual void DoMouseClick(MapEventArgs e) { }
        public virtual void DoLostFocus(MapEventArgs e) { }
    }

    /// <summary>Dragging the viewport with the left button pans the map.</summary>
    internal class ViewportTracker : MapItemTracker
    {
        private readonly C1Map _map;
        private System.Drawing.Point? _last;

        public ViewportTracker(C1Map map) { _map = map; }

        public override void DoMouseDown(MapMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _map.AllowTranslating)
            {
                _last = e.Location;
                e.Handled = true;
            }
        }

        public override void DoMouseMove(MapMouseEventArgs e)
        {
            if (_last == null)
                return;
            var p = e.Location;
            _map.Translate(p.X - _last.Value.X, p.Y - _last.Value.Y);
            _last = p;
            e.Handled = true;
        }

        public override void DoMouseUp(MapMouseEventArgs e) { _last = null; }

        public override void DoLostFocus(MapEventArgs e) { _last = null; }
    }

    /// <summary>A press on the pan tool pans towards the pressed side, Speed pixels at once and per tick while held.</summary>
    internal class PanToolTracker : MapItemTracker
    {
        private readonly C1Map _map;
        private readonly MapPanTool _tool;
        private readonly Timer _timer = new Timer { Interval = 15 };
        private float _dx, _dy;

        public PanToolTracker(C1Map map, MapPanTool tool)
        {
            _map = map; _tool = tool;
            _timer.Tick += (s, e) => _tool.OnPan(_dx * _tool.Speed, _dy * _tool.Speed);
        }

        public override void DoMouseDown(MapMouseEventArgs e)
        {
            var c = ContentBounds;
            float dx = e.Location.X - (c.X + c.Width / 2), dy = e.Location.Y - (c.Y + c.Height / 2);
            float len = (float)Math.Sqrt(dx * dx + dy * dy);
            if (len < MapPanTool.MarkerRadius)
                return;
            _dx = -dx / len; _dy = -dy / len;
            _tool.OnPan(_dx * _tool.Speed, _dy * _tool.Speed);
            _timer.Start();
            e.Handled = e.ShouldRepaint = true;
        }

        public override void DoMouseUp(MapMouseEventArgs e) { _timer.Stop(); }

        public override void DoLostFocus(MapEventArgs e) { _timer.Stop(); }
    }

    /// <summary>The zoom tool's first button zooms in by one, the last zooms out; a press on the bar sets the zoom.</summary>
    internal class ZoomToolTracker : MapItemTracker
    {
        private readonly C1Map _map;
        private readonly MapZoomTool _tool;

        public ZoomToolTracker(C1Map map, MapZoomTool tool) { _map = map; _tool = tool; }

        public override void DoMouseDown(MapMouseEventArgs e)
        {
            var vp = _map.Viewport;
            var c = ContentBounds;
            bool vertical = _tool.Orientation == Orientation.Vertical;
            float pos = vertical ? e.Location.Y - c.Y : e.Location.X - c.X;
            float length = vertical ? c.Height : c.Width;
            float button = vertical ? c.Width : c.Height;
            double zoom;
            if (pos < button)
                zoom = vertical ? vp.Zoom + 1 : vp.Zoom - 1;
            else if (pos > length - button)
                zoom = vertical ? vp.Zoom - 1 : vp.Zoom + 1;
            else
            {
                double f = (pos - button) / Math.Max(1, length - 2 * button);
                zoom = vertical ? vp.MaxZoom - f * (vp.MaxZoom - vp.MinZoom) : vp.MinZoom + f * (vp.MaxZoom - vp.MinZoom);
            }
            _tool.OnZoomChanged(Math.Max(vp.MinZoom, Math.Min(vp.MaxZoom, zoom)));
            e.Handled = e.ShouldRepaint = true;
        }
    }

    internal class MapItemHit
    {
        public MapItemHit(MapVisualItem item, MapItemTracker tracker) { Item = item; Tracker = tracker; }
        public MapVisualItem Item { get; private set; }
        public MapItemTracker Tracker { get; private set; }
    }

    /// <summary>One rendering target (screen or export): the device, the graphics, and the trackers of the items
    /// drawn in the last pass, which receive the mouse (the topmost item under the pointer, or the one pressed).</summary>
    internal class RenderingContext
    {
        private readonly List<MapItemHit> _items = new List<MapItemHit>();
        private MapItemHit _captured;

        public RenderingContext(MapDeviceBase device) { Device = device; }

        public MapDeviceBase Device { get; private set; }

        public bool RightToLeft
        {
            get { return Device.RightToLeft; }
            set { Device.RightToLeft = value; }
        }

        public Graphics Graphics
        {
            get { return Device.Graphics; }
            set { Device.Graphics = value; }
        }

        public void ClearItemTrackers() { _items.Clear(); }

        public void AddItemTracker(MapVisualItem item, MapItemTracker tracker) { _items.Add(new MapItemHit(item, tracker)); }

        /// <summary>The sub items (drawn after the viewport) lie on top of it, so the last match wins.</summary>
        public MapItemHit HitTestMapItems(PointF point)
        {
            return _items.LastOrDefault(i => i.Tracker.HitTest(point) && !(i.Item is MapViewport));
        }

        private MapItemHit Find(PointF point)
        {
            return _items.LastOrDefault(i => i.Tracker.HitTest(point));
        }

        public void DoMouseDown(MapMouseEventArgs e)
        {
            _captured = Find(e.Location);
            if (_captured != null)
                _captured.Tracker.DoMouseDown(e);
        }

        public void DoMouseMove(MapMouseEventArgs e)
        {
            if (_captured != null)
                _captured.Tracker.DoMouseMove(e);
        }

        public void DoMouseUp(MapMouseEventArgs e)
        {
            if (_captured != null)
                _captured.Tracker.DoMouseUp(e);
            _captured = null;
        }

        public void DoMouseClick(MapEventArgs e)
        {
            foreach (var i in _items)
                i.Tracker.DoMouseClick(e);
        }

        public void DoLostFocus(MapEventArgs e)
        {
            foreach (var i in _items)
                i.Tracker.DoLostFocus(e);
            _captured = null;
        }
    }

    /// <summary>Draws an item: background and border from its Style, then its content.</summary>
    internal abstract class MapItemRenderer
    {
        protected abstract MapVisualItem Item { get; }

        public virtual SizeF Measure(RenderingContext context, SizeF available)
        {
            var content = MeasureContent(context, available);
            var p = Item.Padding;
            var m = Item.Margin;
            var b = Item.Style.Border;
            return new SizeF(content.Width + p.Horizontal + m.Horizontal + (b.Left.Width + b.Right.Width) / 2f,
                content.Height + p.Vertical + m.Vertical + (b.Top.Width + b.Bottom.Width) / 2f);
        }

        protected virtual SizeF MeasureContent(RenderingContext context, SizeF available) { return SizeF.Empty; }

        public virtual void Draw(RenderingContext context, DrawingParams dp)
        {
            var g = context.Graphics;
            var style = Item.Style;
            if (!RenderingUtils.IsBackgroundTransparent(style))
                using (var brush = RenderingUtils.CreateBrush(style, dp.BorderBounds, 1))
                    g.FillRectangle(brush, dp.BorderBounds);
            if (RenderingUtils.HasBorder(style))
                BorderUtils.DrawBorder(g, style, dp.BorderBounds, context.RightToLeft);
            DrawContent(context, dp.ContentBounds);
        }

        protected virtual void DrawContent(RenderingContext context, RectangleF bounds) { }
    }

    /// <summary>Builds the engine map from the control (its layers, viewport and limits) and renders it into the
    /// viewport's content area; virtual layers first fetch the items of the visible area.</summary>
    internal class ViewportRenderer : MapItemRenderer
    {
        private readonly C1Map _map;
        private C1FlexMap _flexMap;

        public ViewportRenderer(C1Map map)
        {
            _map = map;
            _flexMap = new MapConverter(map).Convert(new RectangleF(0, 0, Math.Max(1, map.Width), Math.Max(1, map.Height)));
        }

        public C1FlexMap FlexMap { get { return _flexMap; } }

        protected override MapVisualItem Item { get { return _map.Viewport; } }

        protected override void DrawContent(RenderingContext context, RectangleF bounds)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;
            var converter = new MapConverter(_map);
            _flexMap = converter.Convert(bounds);
            bool fetched = false;
            foreach (var layer in _map.Layers.OfType<VirtualLayer>())
                fetched |= layer.Visible && layer.Updater.Update(_flexMap);
            if (fetched)
                _flexMap = converter.Convert(bounds);
            var g = context.Graphics;
            var state = g.Save();
            g.IntersectClip(bounds);
            _flexMap.Render(context.Device);
            g.Restore(state);
        }
    }

    /// <summary>Scale bars (BarWidth thick) for the roundest metric and imperial lengths that fit in the item's
    /// width (at most 120 pixels) at the viewport's center.</summary>
    internal class DistanceScaleRenderer : MapItemRenderer
    {
        private readonly MapDistanceScale _scale;
        private readonly C1FlexMap _flexMap;

        public DistanceScaleRenderer(MapDistanceScale scale, C1FlexMap flexMap) { _scale = scale; _flexMap = flexMap; }

        protected override MapVisualItem Item { get { return _scale; } }

        private int Lines { get { return (_scale.ShowMetric ? 1 : 0) + (_scale.ShowImperial ? 1 : 0); } }

        protected override SizeF MeasureContent(RenderingContext context, SizeF available)
        {
            return new SizeF(Math.Min(available.Width, 120), Lines * (_scale.Style.Font.Height + 4));
        }

        protected override void DrawContent(RenderingContext context, RectangleF bounds)
        {
            var ds = _flexMap.DistanceScale;
            ds.MaxPixels = bounds.Width;
            ds.UpdateScale();
            var g = context.Graphics;
            float y = bounds.Y;
            float lh = _scale.Style.Font.Height + 4;
            using (var pen = new Pen(_scale.BarStyle.Stroke.Color.A == 0 ? _scale.Style.ForeColor : _scale.BarStyle.Stroke.Color, _scale.BarWidth))
            using (var brush = new SolidBrush(_scale.Style.ForeColor))
            {
                if (_scale.ShowMetric)
                {
                    DrawBar(g, pen, brush, bounds.X, y, (float)ds.MetricPixels, lh, ds.MetricLabel);
                    y += lh;
                }
                if (_scale.ShowImperial)
                    DrawBar(g, pen, brush, bounds.X, y, (float)ds.ImperialPixels, lh, ds.ImperialLabel);
            }
        }

        private void DrawBar(Graphics g, Pen pen, Brush brush, float x, float y, float width, float height, string label)
        {
            g.DrawLines(pen, new[] { new PointF(x, y + height - 6), new PointF(x, y + height - 1), new PointF(x + width, y + height - 1), new PointF(x + width, y + height - 6) });
            g.DrawString(label, _scale.Style.Font, brush, x + 2, y);
        }
    }

    /// <summary>A legend: its title, then the engine legend of its items.</summary>
    internal class MapLegendRenderer : MapItemRenderer
    {
        private readonly MapLegend _legend;
        private readonly C1.FlexMap.MapLegend _flexLegend;

        public MapLegendRenderer(MapLegend legend)
        {
            _legend = legend;
            _flexLegend = new LegendConverter().Convert(legend);
        }

        protected override MapVisualItem Item { get { return _legend; } }

        private SizeF TitleSize(RenderingContext context)
        {
            var caption = _legend.Title.Caption;
            return string.IsNullOrEmpty(caption) ? SizeF.Empty : context.Graphics.MeasureString(caption, _legend.Title.Style.Font);
        }

        protected override SizeF MeasureContent(RenderingContext context, SizeF available)
        {
            var title = TitleSize(context);
            var items = _flexLegend.Measure(context.Device, new C1.Win.Interop.Size(available.Width, available.Height - title.Height));
            return new SizeF(Math.Max(title.Width, (float)items.Width), title.Height + (float)items.Height);
        }

        protected override void DrawContent(RenderingContext context, RectangleF bounds)
        {
            var title = TitleSize(context);
            if (!title.IsEmpty)
                using (var brush = new SolidBrush(_legend.Title.Style.ForeColor))
                    context.Graphics.DrawString(_legend.Title.Caption, _legend.Title.Style.Font, brush, bounds.X, bounds.Y);
            _flexLegend.Measure(context.Device, new C1.Win.Interop.Size(bounds.Width, bounds.Height - title.Height));
            _flexLegend.Render(context.Device, new C1.Win.Interop.Rect(bounds.X, bounds.Y + title.Height, bounds.Width, bounds.Height - title.Height));
        }
    }

    /// <summary>The pan tool: a disc with four arrows around a center marker.</summary>
    internal class PanToolRenderer : MapItemRenderer
    {
        private readonly C1Map _map;
        private readonly MapPanTool _tool;

        public PanToolRenderer(C1Map map, MapPanTool tool) { _map = map; _tool = tool; }

        protected override MapVisualItem Item { get { return _tool; } }

        protected override SizeF MeasureContent(RenderingContext context, SizeF available)
        {
            float r = Math.Max(MapPanTool.MinRadius, Math.Min(MapPanTool.BestRadius, Math.Min(available.Width, available.Height) / 2));
            return new SizeF(2 * r, 2 * r);
        }

        protected override void DrawContent(RenderingContext context, RectangleF bounds)
        {
            var g = context.Graphics;
            float r = Math.Min(bounds.Width, bounds.Height) / 2;
            float cx = bounds.X + bounds.Width / 2, cy = bounds.Y + bounds.Height / 2;
            var disc = new RectangleF(cx - r, cy - r, 2 * r, 2 * r);
            var style = _tool.PanStyle;
            if (!RenderingUtils.IsBackgroundTransparent(style))
                using (var brush = RenderingUtils.CreateBrush(style, disc, 1))
                    g.FillEllipse(brush, disc);
            using (var pen = RenderingUtils.CreatePen(style, 1))
                g.DrawEllipse(pen, disc);
            float m = MapPanTool.MarkerRadius;
            using (var brush = new SolidBrush(_tool.MarkerStyle.BackColor.A == 0 ? _tool.MarkerStyle.ForeColor : _tool.MarkerStyle.BackColor))
            {
                float a = r - m;
                g.FillPolygon(brush, new[] { new PointF(cx, cy - a - m), new PointF(cx - m, cy - a + m), new PointF(cx + m, cy - a + m) });
                g.FillPolygon(brush, new[] { new PointF(cx, cy + a + m), new PointF(cx - m, cy + a - m), new PointF(cx + m, cy + a - m) });
                g.FillPolygon(brush, new[] { new PointF(cx - a - m, cy), new PointF(cx - a + m, cy - m), new PointF(cx - a + m, cy + m) });
                g.FillPolygon(brush, new[] { new PointF(cx + a + m, cy), new PointF(cx + a - m, cy - m), new PointF(cx + a - m, cy + m) });
                g.FillEllipse(brush, cx - m, cy - m, 2 * m, 2 * m);
            }
        }
    }

    /// <summary>The zoom tool: a zoom-in button, a bar with a thumb at the current zoom, and a zoom-out button.</summary>
    internal class ZoomToolRenderer : MapItemRenderer
    {
        private readonly C1Map _map;
        private readonly MapZoomTool _tool;

        public ZoomToolRenderer(C1Map map, MapZoomTool tool) { _map = map; _tool = tool; }

        protected override MapVisualItem Item { get { return _tool; } }

        protected override SizeF MeasureContent(RenderingContext context, SizeF available)
        {
            float w = MapZoomTool.BestButtonWidth, l = 2 * w + MapZoomTool.BestBarHeight;
            return _tool.Orientation == Orientation.Vertical ? new SizeF(w, l) : new SizeF(l, w);
        }

        protected override void DrawContent(RenderingContext context, RectangleF b)
        {
            var g = context.Graphics;
            bool vertical = _tool.Orientation == Orientation.Vertical;
            float w = vertical ? b.Width : b.Height;
            var first = new RectangleF(b.X, b.Y, w, w);
            var last = vertical ? new RectangleF(b.X, b.Bottom - w, w, w) : new RectangleF(b.Right - w, b.Y, w, w);
            var bar = vertical ? RectangleF.FromLTRB(b.X + w / 2 - MapZoomTool.BarShift / 2, first.Bottom, b.X + w / 2 + MapZoomTool.BarShift / 2, last.Top)
                               : RectangleF.FromLTRB(first.Right, b.Y + w / 2 - MapZoomTool.BarShift / 2, last.Left, b.Y + w / 2 + MapZoomTool.BarShift / 2);
            DrawBox(g, _tool.TrackStyle, bar);
            var vp = _map.Viewport;
            double f = vp.MaxZoom > vp.MinZoom ? (vp.Zoom - vp.MinZoom) / (vp.MaxZoom - vp.MinZoom) : 0;
            float t = MapZoomTool.ThumbWidth;
            var thumb = vertical ? new RectangleF(b.X + (w - t) / 2, bar.Bottom - (float)f * bar.Height - t / 4, t, t / 2)
                                 : new RectangleF(bar.Left + (float)f * bar.Width - t / 4, b.Y + (w - t) / 2, t / 2, t);
            DrawBox(g, _tool.ThumbStyle, thumb);
            DrawBox(g, _tool.ButtonStyle, first);
            DrawBox(g, _tool.ButtonStyle, last);
            using (var pen = new Pen(_tool.ButtonStyle.ForeColor, 2))
            {
                var plus = vertical ? first : last;
                var minus = vertical ? last : first;
                g.DrawLine(pen, plus.X + 4, plus.Y + plus.Height / 2, plus.Right - 4, plus.Y + plus.Height / 2);
                g.DrawLine(pen, plus.X + plus.Width / 2, plus.Y + 4, plus.X + plus.Width / 2, plus.Bottom - 4);
                g.DrawLine(pen, minus.X + 4, minus.Y + minus.Height / 2, minus.Right - 4, minus.Y + minus.Height / 2);
            }
        }

        private static void DrawBox(Graphics g, Style style, RectangleF r)
        {
            if (!RenderingUtils.IsBackgroundTransparent(style))
                using (var brush = RenderingUtils.CreateBrush(style, r, 1))
                    g.FillRectangle(brush, r);
            using (var pen = RenderingUtils.CreatePen(style, 1))
                g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
        }
    }

    /// <summary>The device of exports (SaveImage/metafiles): tiles are taken synchronously, from the source's own
    /// image or by loading its uri (a file path or a url).</summary>
    internal class SimpleMapDevice : MapDeviceBase
    {
        private readonly C1Map _map;

        public SimpleMapDevice(C1Map map, Graphics g)
        {
            _map = map;
            Graphics = g;
        }

        public override void RenderTiles(IList<TileItem> tiles)
        {
            foreach (var tile in tiles)
            {
                var img = TileManager.LoadImage(tile, _map.TileLayer.Timeout, _map.Proxy);
                if (img != null)
                    Graphics.DrawImage(img, RenderingUtils.RoundRect(tile.Bounds));
            }
        }
    }

    /// <summary>Cache of tile images by source and tile. A source's own image is taken at once; a uri (file path or
    /// url) is read in the background and the bytes are turned into an image on the drawing thread, so GDI+ is
    /// only used there; the callbacks of background reads run on the thread that asked (its synchronization
    /// context), where the control may be repainted. A new job (another zoom level) drops what is still pending.</summary>
    internal class TileManager
    {
        private readonly WebProxy _proxy;
        private readonly Dictionary<string, object> _cache = new Dictionary<string, object>();
        private readonly HashSet<string> _pending = new HashSet<string>();
        private int _job;

        public TileManager(WebProxy proxy) { _proxy = proxy; }

        private static string Key(TileItem tile) { return Key(tile.Source, tile.ZoomLevel, tile.Col, tile.Row); }

        private static string Key(ITileSource source, int level, int col, int row)
        {
            return (source == null ? 0 : source.GetHashCode()) + "/" + level + "/" + col + "/" + row;
        }

        public void ClearCache()
        {
            lock (_cache)
            {
                _cache.Clear();
                _pending.Clear();
            }
        }

        public void StartNewJob(int level)
        {
            lock (_cache)
            {
                _job++;
                _pending.Clear();
            }
        }

        private Image Get(string key)
        {
            object value;
            if (!_cache.TryGetValue(key, out value))
                return null;
            var bytes = value as byte[];
            if (bytes != null)
                _cache[key] = value = Image.FromStream(new MemoryStream(bytes));
            return value as Image;
        }

        public bool TryGetImage(TileItem tile, out Image img)
        {
            lock (_cache)
            {
                img = Get(Key(tile));
                return img != null;
            }
        }

        /// <summary>The nearest cached tile of a coarser level that covers this one; n is its level.</summary>
        public bool TryGetUpperImage(TileItem tile, out Image img, out int n)
        {
            lock (_cache)
            {
                for (n = tile.ZoomLevel - 1; n >= 0; n--)
                {
                    int p = 1 << (tile.ZoomLevel - n);
                    img = Get(Key(tile.Source, n, tile.Col / p, tile.Row / p));
                    if (img != null)
                        return true;
                }
            }
            img = null;
            n = 0;
            return false;
        }

        public void GetImageAsync(TileItem tile, int timeout, Action<TileItem, Image> loaded, Action<TileItem, Exception> failed)
        {
            var key = Key(tile);
            int job;
            lock (_cache)
            {
                if (_cache.ContainsKey(key) || !_pending.Add(key))
                    return;
                job = _job;
            }
            string uri;
            object image;
            tile.Source.GetTile(tile.ZoomLevel, tile.Col, tile.Row, out uri, out image);
            if (image is Image || string.IsNullOrEmpty(uri))
            {
                lock (_cache)
                {
                    _pending.Remove(key);
                    if (image is Image)
                        _cache[key] = image;
                }
                if (image is Image)
                    loaded(tile, (Image)image);
                return;
            }
            var sync = System.Threading.SynchronizationContext.Current;
            System.Threading.ThreadPool.QueueUserWorkItem(_ =>
            {
                byte[] bytes = null;
                Exception error = null;
                try { bytes = ReadBytes(uri, timeout, _proxy, out error); }
                catch (Exception ex) { error = ex; }
                lock (_cache)
                {
                    _pending.Remove(key);
                    if (job != _job || bytes == null)
                        bytes = null;
                    else
                        _cache[key] = bytes;
                }
                System.Threading.SendOrPostCallback report = __ =>
                {
                    if (bytes != null)
                        loaded(tile, null);
                    else
                        failed(tile, error);
                };
                if (sync != null)
                    sync.Post(report, null);
                else
                    report(null);
            });
        }

        private static byte[] ReadBytes(string uri, int timeout, WebProxy proxy, out Exception ex)
        {
            ex = null;
            if (File.Exists(uri))
                return File.ReadAllBytes(uri);
            var stream = WebRequestHelper.DownloadData(uri, timeout, false, proxy, out ex);
            if (stream == null)
                return null;
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            return ms.ToArray();
        }

        internal static Image LoadImage(TileItem tile, int timeout, WebProxy proxy)
        {
            if (tile.Source == null)
                return null;
            string uri;
            object image;
            tile.Source.GetTile(tile.ZoomLevel, tile.Col, tile.Row, out uri, out image);
            if (image is Image)
                return (Image)image;
            if (string.IsNullOrEmpty(uri))
                return null;
            Exception ex;
            var bytes = ReadBytes(uri, timeout, proxy, out ex);
            return bytes == null ? null : Image.FromStream(new MemoryStream(bytes));
        }
    }

    /// <summary>Fills a virtual layer with the items its source gives for the slice cells (the slice of the highest
    /// zoom not above the map's) that the viewport shows; each cell is requested once.</summary>
    internal class VirtualLayerUpdater
    {
        private readonly VirtualLayer _layer;
        private readonly HashSet<string> _loaded = new HashSet<string>();

        public VirtualLayerUpdater(VirtualLayer layer) { _layer = layer; }

        /// <summary>Returns true when items were added.</summary>
        public bool Update(C1FlexMap map)
        {
            var source = _layer.ItemsSource;
            if (source == null || _layer.Slices.Count == 0)
                return false;
            var slices = _layer.Slices.OrderBy(s => s.Zoom).ToList();
            int index = Math.Max(0, slices.FindLastIndex(s => s.Zoom <= map.Zoom));
            var slice = slices[index];
            double maxZoom = index + 1 < slices.Count ? slices[index + 1].Zoom : map.MaxZoom;
            var limits = map.CoordinateSystem.LimitBounds;
            var view = map.ScreenToGeographic(map.ViewportBounds);
            double cw = limits.Width / Math.Max(1, slice.LongSlices), ch = limits.Height / Math.Max(1, slice.LatSlices);
            bool added = false;
            for (int i = 0; i < Math.Max(1, slice.LongSlices); i++)
                for (int j = 0; j < Math.Max(1, slice.LatSlices); j++)
                {
                    var cell = new C1.Win.Interop.Rect(limits.X + i * cw, limits.Y + j * ch, cw, ch);
                    if (!cell.IntersectsWith(view) || !_loaded.Add(slice.Zoom + "/" + i + "/" + j))
                        continue;
                    foreach (var item in source.Request(slice.Zoom, maxZoom, cell.TopLeft, cell.BottomRight))
                    {
                        _layer.InternalItems.Add(item);
                        added = true;
                    }
                }
            return added;
        }
    }
}
