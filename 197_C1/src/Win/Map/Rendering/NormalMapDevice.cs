/*
 * Draws map tiles from the TileManager's cache onto the device Graphics and asks it to fetch tiles
 * that are not cached. A tile that is not cached is drawn from the matching part of a cached image
 * at a lower zoom level when one exists, or otherwise from an embedded blank image. Each such tile
 * is queued for download after all tiles have been drawn. When MergeTiles is set, tiles are first
 * drawn into one offscreen bitmap and then copied in a single call. A finished download raises
 * TileLoad with a null sender. The class also supplies polyline widths from the style and
 * hit-tests placemark marker shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.FlexMap;
using System.Reflection;
using System.IO;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Rectangle = System.Drawing.Rectangle;

namespace C1.Win.Map.Rendering
{
    internal class NormalMapDevice : MapDeviceBase
    {
        private readonly C1Map _map;
        private readonly TileManager _tileManager;

        public NormalMapDevice(C1Map map)
        {
            _map = map;
            _tileManager = new TileManager(_map.Proxy);
        }

        public event EventHandler<EventArgs> TileLoad;

        /// <summary>
        /// A finished download raises this event with a null sender and empty args.
        /// </summary>
        private void OnTileLoaded()
        {
            if (TileLoad != null)
            {
                TileLoad(null, EventArgs.Empty);
            }
        }

        public override void ClearTileCache()
        {
            _tileManager.ClearCache();
        }

        public override void RenderTiles(IList<TileItem> tiles)
        {
            if (tiles.Count == 0)
            {
                return;
            }
            // The new job uses the first tile's zoom level, so a batch is expected to share one
            // level.
            _tileManager.StartNewJob(tiles[0].ZoomLevel);
            List<TileItem> tilesNeedFetch = new List<TileItem>();
            if (MergeTiles)
            {
                Rectangle bounds = RenderingUtils.GetBounds(tiles.Select(t => RenderingUtils.RoundRect(t.Bounds)));
                // The bitmap covers the union of the rounded tile rectangles. The translation lets
                // tiles keep their map coordinates while drawing into it, and the result is drawn
                // back at the union's top-left corner.
                using (Bitmap bmp = new Bitmap(bounds.Width, bounds.Height))
                using (Graphics bmpGraphics = Graphics.FromImage(bmp))
                {
                    bmpGraphics.TranslateTransform(-bounds.Left, -bounds.Top);
                    foreach (TileItem tile in tiles)
                    {
                        if (RenderTile(bmpGraphics, tile))
                        {
                            tilesNeedFetch.Add(tile);
                        }
                    }
                    Graphics.DrawImageUnscaled(bmp, bounds.Location);
                }
            }
            else
            {
                foreach (TileItem tile in tiles)
                {
                    if (RenderTile(Graphics, tile))
                    {
                        tilesNeedFetch.Add(tile);
                    }
                }
            }
            // Fetching starts only after every tile has been drawn. A failed fetch is ignored, and
            // a successful one raises TileLoad so the caller can redraw.
            foreach (TileItem tile in tilesNeedFetch)
            {
                _tileManager.GetImageAsync(tile, _map.TileLayer.Timeout, (t, img) => OnTileLoaded(), (t, ex) => { });
            }
        }

        /// <summary>
        /// Returns true when the tile is not in the cache and must be fetched, even though a
        /// lower-zoom or blank image may have been drawn in its place.
        /// </summary>
        private bool RenderTile(Graphics g, TileItem tile)
        {
            Rectangle destRect = RenderingUtils.RoundRect(tile.Bounds);
            Rectangle srcRect = new Rectangle(0, 0, 256, 256);
            Image img;
            Stream stream = null;
            bool fetchFromServer = false;
            if (_tileManager.TryGetImage(tile, out img) && img != null)
            {
                srcRect = new Rectangle(0, 0, img.Width, img.Height);
            }
            else
            {
                fetchFromServer = true;
                int n;
                if (_tileManager.TryGetUpperImage(tile, out img, out n) && img != null)
                {
                    // Selects the part of a cached tile from level n that covers this tile. For a
                    // tile at zoom 5, n = 3, Col 9 and Row 6 on a 256-pixel image, p is 4, m is 1
                    // and o is 2. The part is 64×64 at (64,128).
                    var p = (int)Math.Pow(2, (tile.ZoomLevel - n));
                    var m = tile.Col % p;
                    var o = tile.Row % p;
                    var w = (float)img.Width/p;
                    var h = (float)img.Height/p;
                    var x = w*m;
                    var y = h*o;
                    
                    srcRect = RenderingUtils.RoundRect((Rect)new RectangleF(x, y, w, h));
                }
                else
                {
                    // Used when neither the tile nor a lower-zoom image is cached. If the resource
                    // is missing, img stays null and nothing is drawn for this tile.
                    stream = GetType().Assembly.GetManifestResourceStream("C1.Win.Map.BlankImage.png");
                    if (stream != null)
                    {
                        img = Image.FromStream(stream);
                        srcRect = new Rectangle(0, 0, img.Width, img.Height);
                    }
                }
            }
            if (img != null)
            {
                g.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
            }
            // Only the blank image is created here, so only it is disposed. Cached images stay
            // owned by the TileManager.
            if (stream != null)
            {
                img.Dispose();
                stream.Dispose();
            }
            return fetchFromServer;
        }

        public override double GetPolylineWidth(C1.FlexMap.VectorPolyline polyline)
        {
            // Uses the stroke width of the style carried in the polyline's Tag when the Tag is a
            // VectorPolyline, and otherwise the base width of 1.
            VectorPolyline flexPolyline = polyline.Tag as VectorPolyline;
            if (flexPolyline == null)
            {
                return base.GetPolylineWidth(polyline);
            }
            return flexPolyline.Style.Stroke.Width;
        }

        public override bool HitTestPlacemark(C1.FlexMap.VectorPlacemark flexPlacemark, Point point)
        {
            if (flexPlacemark.Marker.MarkerShape == C1.FlexMap.MarkerShape.None)
            {
                return false;
            }
            Style style = flexPlacemark.Style as Style ?? DefaultStyle;
            foreach (C1.FlexMap.VectorPoint flexPoint in flexPlacemark.Points)
            {
                Rect rect = flexPoint.ShapeBounds;
                // A cheap rectangle test comes first. MarkerUtils.IsVisible then tests the actual
                // marker shape, so points inside the rectangle but outside the shape do not count.
                // The first point that hits returns true.
                if (rect.Contains(point))
                {
                    // hit-test the shape
                    if (MarkerUtils.IsVisible(Graphics, flexPlacemark.Marker, style, rect.ToRectangleF(), point.ToPointF()))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
