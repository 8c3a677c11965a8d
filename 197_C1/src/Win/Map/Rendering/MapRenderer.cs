/*
 * Lays out and draws a C1Map's visible content inside a given rectangle. Render removes the map's
 * padding, draws the viewport through a ViewportRenderer, then draws the sub items on top. The sub
 * items are the distance scale, the pan tool, the zoom tool and each legend, taken in ZOrder. A
 * sub item with empty Bounds is measured and placed by its Alignment. Explicit bounds are mirrored
 * for right-to-left layout and offset into the padded area. After each item is drawn, its border
 * and content rectangles are stored in its tracker and registered with the RenderingContext, which
 * is cleared at the start of every Render.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.FlexMap;
using System.Linq;

using Graphics = System.Drawing.Graphics;
using Rectangle = System.Drawing.Rectangle;

namespace C1.Win.Map.Rendering
{
    /// <summary>
    /// Holds the outer, border and content rectangles that RenderingUtils.BuildDrawingParams
    /// computes for one item. The border and content rectangles are copied into the item's tracker
    /// after drawing.
    /// </summary>
    internal class DrawingParams
    {
        public RectangleF Bounds { get; set; }
        public RectangleF BorderBounds { get; set; }
        public RectangleF ContentBounds { get; set; }
    }

    internal class MapRenderer
    {
        private readonly C1Map _map;
        private readonly ViewportRenderer _viewportRenderer;

        public MapRenderer(C1Map map)
        {
            _map = map;
            _viewportRenderer = new ViewportRenderer(_map);
        }

        public C1FlexMap FlexMap
        {
            get { return _viewportRenderer.FlexMap; }
        }

        public void Render(RenderingContext context, RectangleF bounds)
        {
            // Trackers from the previous pass are discarded first, so only items drawn in this
            // pass are registered.
            context.ClearItemTrackers();
            // inner
            RectangleF innerBounds = RenderingUtils.InnerRect(bounds, _map.Padding, context.RightToLeft);
            // draw viewport
            DrawingParams viewportParams = RenderingUtils.BuildDrawingParams(_map.Viewport, innerBounds, context.RightToLeft);
            // The viewport's tracker is always enabled and registered. Sub items, by contrast, are
            // registered only if their tracker is still enabled after drawing.
            _map.Viewport.Tracker.Enabled = true;
            _viewportRenderer.Draw(context, viewportParams);
            _map.Viewport.Tracker.BorderBounds = viewportParams.BorderBounds;
            _map.Viewport.Tracker.ContentBounds = viewportParams.ContentBounds;
            context.AddItemTracker(_map.Viewport, _map.Viewport.Tracker);

            // draw sub items
            DrawSubItems(context, innerBounds);
        }

        private void DrawSubItems(RenderingContext context, RectangleF bounds)
        {
            foreach (MapSubItem subItem in GetSubItems())
            {
                if (!subItem.Visible)
                {
                    continue;
                }
                var itemRenderer = CreateSubItemRenderer(_map, subItem, _viewportRenderer.FlexMap);
                var subItemBounds = subItem.Bounds;
                RectangleF rectangle = (RectangleF)subItemBounds;
                // Empty Bounds means automatic placement: the item is measured against the
                // available size and then aligned within it.
                if (rectangle.IsEmpty)
                {
                    // measure
                    SizeF itemSize = itemRenderer.Measure(context, bounds.Size);
                    rectangle = GetItemBounds(subItem, bounds, itemSize, context.RightToLeft);
                }
                else
                {
                    // adjust RightToLeft
                    if (context.RightToLeft)
                    {
                        // Mirrors the item horizontally within the area. With a width of 300, X 10
                        // and a width of 50, Right is 60, so X becomes 240. The offset that
                        // follows then moves the rectangle from area-relative to absolute
                        // coordinates.
                        rectangle.X = bounds.Width - rectangle.Right;
                    }
                    rectangle.Offset(bounds.Location);
                }
                // The tracker is enabled before Draw, and the check after Draw decides whether it
                // gets registered.
                subItem.Tracker.Enabled = true;
                DrawingParams drawingParams = RenderingUtils.BuildDrawingParams(subItem, rectangle, context.RightToLeft);
                itemRenderer.Draw(context, drawingParams);
                if (subItem.Tracker.Enabled)
                {
                    subItem.Tracker.BorderBounds = drawingParams.BorderBounds;
                    subItem.Tracker.ContentBounds = drawingParams.ContentBounds;
                    context.AddItemTracker(subItem, subItem.Tracker);
                }
            }
        }

        private RectangleF GetItemBounds(MapSubItem subItem, RectangleF bounds, SizeF itemSize, bool rightToLeft)
        {
            float fLeft = bounds.Left;
            float fTop = bounds.Top;
            ContentAlignment alignment = subItem.Alignment;
            switch (alignment)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.MiddleCenter:
                    fLeft = bounds.Left + ((bounds.Width - itemSize.Width) / 2);
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    // In right-to-left layout, Right and Left alignments swap sides. Center
                    // alignment centers the item, for example an area 200 wide and an item 50 wide
                    // gives Left + 75.
                    fLeft = rightToLeft ? bounds.Left : bounds.Left + (bounds.Width - itemSize.Width);
                    break;
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    fLeft = rightToLeft ? bounds.Left + (bounds.Width - itemSize.Width) : bounds.Left;
                    break;
            }
            // Top alignments, and any value not listed, keep fTop at bounds.Top.
            switch (alignment)
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    fTop = bounds.Top + (bounds.Height - itemSize.Height);
                    break;
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    fTop = bounds.Top + (bounds.Height - itemSize.Height) / 2;
                    break;
            }
            return new RectangleF(new PointF(fLeft, fTop), itemSize);
        }

        private IEnumerable<MapSubItem> GetSubItems()
        {
            // OrderBy is a stable sort, so items with equal ZOrder keep this order: the distance
            // scale, the pan tool, the zoom tool, then the legends in collection order.
            return new MapSubItem[] { _map.DistanceScale, _map.PanTool, _map.ZoomTool }.Concat(_map.Legends).OrderBy(item => item.ZOrder);
        }

        private static MapItemRenderer CreateSubItemRenderer(C1Map map, MapSubItem subItem, C1FlexMap flexMap)
        {
            if (subItem is MapDistanceScale)
            {
                return new DistanceScaleRenderer(subItem as MapDistanceScale, flexMap);
            }
            if (subItem is MapLegend)
            {
                return new MapLegendRenderer(subItem as MapLegend);
            }
            if (subItem is MapPanTool)
            {
                return new PanToolRenderer(map, subItem as MapPanTool);
            }
            if (subItem is MapZoomTool)
            {
                return new ZoomToolRenderer(map, subItem as MapZoomTool);
            }
            return null;
        }
    }
}
