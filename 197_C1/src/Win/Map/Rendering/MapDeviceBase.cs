/*
 * Draws map content with System.Drawing onto a Graphics that the caller assigns through the
 * Graphics property. That Graphics must be set before any drawing, clipping or measuring call. It
 * fills and outlines polygons, draws polylines, placemark markers and labels, and legend markers,
 * and it measures labels and legend markers for layout. Each item's Style is used when the item
 * carries one; otherwise a shared default Style is used. BeforeRenderMap and AfterRenderMap
 * bracket a frame by saving and restoring the Graphics state, so clips added by SetLimitClip last
 * only until that frame ends. Most lifecycle hooks do nothing here, and tile drawing is left to
 * subclasses.
 */
using C1.FlexMap;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using C1.Win.Interop;
using Graphics = System.Drawing.Graphics;
using Point = C1.Win.Interop.Point;
using Rectangle = System.Drawing.Rectangle;
using ColorEx = C1.Win.Interop.C1Colors;

namespace C1.Win.Map.Rendering
{
    internal abstract class MapDeviceBase : IMapDevice
    {
        /// <summary>
        /// Fallback used by every method below whenever an item's style is null or is not a Style,
        /// so drawing never has to handle a missing style.
        /// </summary>
        protected readonly Style DefaultStyle = new Style();

        private Graphics _g;
        /// <summary>
        /// Holds the state saved by BeforeRenderMap until AfterRenderMap restores it. The two calls
        /// must be paired, in that order, for each map render.
        /// </summary>
        private GraphicsState _gState;

        public abstract void RenderTiles(IList<TileItem> tiles);

        public bool ShowEmptyTile { get; set; }

        public bool MergeTiles { get; set; }

        public System.Drawing.Graphics Graphics
        {
            get { return _g; }
            set { _g = value; }
        }

        public bool RightToLeft { get; set; }

        /// <summary>
        /// The virtual hooks from here through SetLayerVisible, and the Before/After layer, vector
        /// and legend hooks, do nothing by default, and the zoom queries answer false.
        /// </summary>
        public virtual void ClearTileCache()
        {
        }

        public virtual bool IsZooming
        {
            get { return false; }
        }

        public virtual bool IsCentering
        {
            get { return false; }
        }

        public virtual bool CanScaleOnZooming(C1.FlexMap.VectorLayer layer)
        {
            return false;
        }

        public virtual bool ShouldRemoveLabelsOnZooming(C1.FlexMap.VectorLayer layer)
        {
            return false;
        }

        public virtual void RemoveLabels(C1.FlexMap.VectorLayer layer)
        {
        }

        /// <summary>
        /// Narrows the current clip rather than replacing it, so successive calls accumulate until
        /// AfterRenderMap restores the saved state.
        /// </summary>
        public virtual void SetLimitClip(Rect clip)
        {
            _g.IntersectClip(clip.ToRectangleF());
        }

        public void SetLimitClip(IEnumerable<Point> points)
        {
            // Materializes the sequence once, so it is enumerated only once and the catch block
            // can reuse the same points.
            Point[] pts = points as Point[] ?? points.ToArray();
            try
            {
                // Clips to the exact polygon outline. If building the path or region throws, the
                // catch block falls back to a rectangular clip.
                using (GraphicsPath path = new GraphicsPath())
                {
                    path.AddPolygon(pts.Select(p => p.ToPointF()).ToArray());
                    using (System.Drawing.Region region = new System.Drawing.Region(path))
                    {
                        _g.IntersectClip(region);
                    }
                }
            }
            catch (Exception)
            {
                // Builds the bounding box by unioning zero-size rectangles at each point, for
                // example points (10,5) and (30,20) give the rectangle (10,5,20,15). With no
                // points the box stays null and the clip is left unchanged.
                System.Drawing.RectangleF? outerRect = null;
                foreach (Point p in pts)
                {
                    System.Drawing.RectangleF r = new System.Drawing.RectangleF(p.ToPointF(), new System.Drawing.SizeF(0, 0));
                    outerRect = outerRect != null ? System.Drawing.RectangleF.Union(outerRect.Value, r) : r;
                }
                if (outerRect != null)
                {
                    _g.IntersectClip(outerRect.Value);
                }
            }
        }

        public virtual void ResetMap(C1FlexMap map)
        {
        }

        public virtual void ResetLayer(IMapLayer layer)
        {
        }

        public virtual void SetLayerTransformation(IMapLayer layer, double scaleX, double scaleY, double offsetX, double offsetY)
        {
        }

        public virtual void SetLayerVisible(IMapLayer layer, bool visible)
        {
        }

        public virtual void BeforeRenderMap(C1FlexMap map)
        {
            _gState = _g.Save();
        }

        public virtual void AfterRenderMap(C1FlexMap map)
        {
            _g.Restore(_gState);
        }

        public virtual void BeforeRenderLayer(IMapLayer layer)
        {
        }

        public virtual void AfterRenderLayer(IMapLayer layer)
        {
        }

        public virtual void BeforeRenderVector(C1.FlexMap.VectorItem item)
        {
        }

        public virtual void AfterRenderVector(C1.FlexMap.VectorItem item)
        {
        }

        public virtual void BeforeRenderLegend(C1.FlexMap.MapLegend legend)
        {
        }

        public virtual void AfterRenderLegend(C1.FlexMap.MapLegend legend)
        {
        }

        public virtual void RenderPolygon(C1.FlexMap.VectorPolygon flexPolygon)
        {
            // A transparent background skips the fill, but the outline is still drawn.
            Style style = flexPolygon.Style as Style ?? DefaultStyle;
            bool isTransparent = RenderingUtils.IsBackgroundTransparent(style);
            // Each entry is one shape made of several rings. The rings share one path, so with the
            // path's default alternate fill mode a ring nested inside another is left unfilled,
            // which forms a hole.
            foreach (IList<Point[]> p in flexPolygon.PolygonPoints)
            {
                using (GraphicsPath path = new GraphicsPath())
                {
                    foreach (Point[] points in p)
                    {
                        path.AddPolygon(points.Select(pt => pt.ToPointF()).ToArray());
                    }
                    // The fill is drawn before the outline so the border stays on top. The brush
                    // gets the path bounds so that gradient brushes can span the whole shape.
                    if (!isTransparent)
                    {
                        using (System.Drawing.Brush brush = RenderingUtils.CreateBrush(style, path.GetBounds(), flexPolygon.Opacity))
                        {
                            _g.FillPath(brush, path);
                        }
                    }
                    using (System.Drawing.Pen pen = RenderingUtils.CreatePen(style, flexPolygon.Opacity))
                    {
                        _g.DrawPath(pen, path);
                    }
                }
            }
        }

        public virtual void RenderPolyline(C1.FlexMap.VectorPolyline flexPolyline)
        {
            Style style = flexPolyline.Style as Style ?? DefaultStyle;
            // One pen serves every part. Each point array is drawn as its own connected line, so
            // separate parts are never joined.
            using (System.Drawing.Pen pen = RenderingUtils.CreatePen(style, flexPolyline.Opacity))
            {
                foreach (Point[] points in flexPolyline.LinePoints)
                {
                    _g.DrawLines(pen, points.Select(p => p.ToPointF()).ToArray());
                }
            }
        }

        public virtual void RenderPlacemarkMarker(C1.FlexMap.VectorPlacemark flexPlacemark, int pointIndex)
        {
            // Placemarks with no marker shape draw nothing. GetPlacemarkShapeBounds gives such
            // placemarks a zero-size rectangle.
            if (flexPlacemark.Marker.MarkerShape == C1.FlexMap.MarkerShape.None)
            {
                return;
            }
            C1.FlexMap.VectorPoint point = flexPlacemark.Points[pointIndex];
            Style style = flexPlacemark.Style as Style ?? DefaultStyle;
            // ShapeBounds must already be computed for this point, because the marker is drawn
            // into that rectangle.
            MarkerUtils.DrawMarker(_g, flexPlacemark.Marker, style, point.ShapeBounds.ToRectangleF(), flexPlacemark.Opacity);
        }

        public virtual void RenderPlacemarkLabel(C1.FlexMap.VectorPlacemark placemark, int pointIndex)
        {
            C1.FlexMap.VectorPoint point = placemark.Points[pointIndex];
            if (!point.LabelVisible)
            {
                return;
            }
            // Only string labels are drawn. A label of any other type, or an empty one, draws
            // nothing.
            string text = placemark.Label as string;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            System.Drawing.RectangleF bounds = point.LabelBounds.ToRectangleF();
            Style style = placemark.LabelStyle as Style ?? DefaultStyle;
            System.Drawing.Color fc = style.ForeColor;
            // A transparent fore color would make the text invisible, so black is used instead.
            // DrawString below does not apply this fallback.
            if (ColorEx.IsTransparent(fc))
            {
                fc = System.Drawing.Color.Black;
            }
            System.Drawing.Color foreColor = RenderingUtils.ApplyTransparency(fc, placemark.Opacity);
            using (System.Drawing.SolidBrush foreBrush = new System.Drawing.SolidBrush(foreColor))
            using (System.Drawing.StringFormat format = RenderingUtils.GetStringFormat(style, RightToLeft))
            {
                GraphicsState state = null;
                if (placemark.LabelAngle != 0)
                {//save graphics state
                    state = _g.Save();
                    //compute new bounds and rotate around the anchor
                    double angle = Math.PI / 180 * placemark.LabelAngle;
                    float halfRotatedWidth = (float)Math.Abs((bounds.Width * Math.Cos(angle) + bounds.Height * Math.Sin(angle)) / 2d);
                    float halfRotatedHeight = (float)Math.Abs((bounds.Width * Math.Sin(angle) + bounds.Height * Math.Cos(angle)) / 2d);
                    float halfWidth = bounds.Width / 2f;
                    float halfHeight = bounds.Height / 2f;
                    float centerX, centerY;
                    switch (placemark.LabelPosition)
                    {
                        case C1.FlexMap.LabelPosition.Right:
                            centerX = bounds.Left + halfRotatedWidth;
                            centerY = bounds.Top + halfHeight;
                            break;
                        case C1.FlexMap.LabelPosition.Left:
                            centerX = bounds.Right - halfRotatedWidth;
                            centerY = bounds.Top + halfHeight;
                            break;
                        case C1.FlexMap.LabelPosition.Top:
                            centerX = bounds.Left + halfWidth;
                            centerY = bounds.Bottom - halfRotatedHeight;
                            break;
                        case C1.FlexMap.LabelPosition.Bottom:
                            centerX = bounds.Left + halfWidth;
                            centerY = bounds.Top + halfRotatedHeight;
                            break;
                        default:
                            centerX = bounds.X + halfWidth;
                            centerY = bounds.Y + halfHeight;
                            break;
                    }
                    // The translation comes before the rotation, so rotation happens about the
                    // chosen center. The bounds are then recentered on the origin in the rotated
                    // space.
                    _g.TranslateTransform(centerX, centerY);
                    _g.RotateTransform(placemark.LabelAngle);
                    bounds = new System.Drawing.RectangleF(new System.Drawing.PointF(-halfWidth, -halfHeight), new System.Drawing.SizeF(bounds.Width, bounds.Height));
                }
                // Background, border and text all use the same bounds, so they rotate together
                // when an angle is set.
                if (!RenderingUtils.IsBackgroundTransparent(style))
                {
                    using (GraphicsPath path = BorderUtils.CreateBorderPath(style, bounds, RightToLeft))
                    using (System.Drawing.Brush brush = RenderingUtils.CreateBrush(style, bounds, placemark.Opacity))
                    {
                        _g.FillPath(brush, path);
                    }
                }
                if (RenderingUtils.HasBorder(style))
                {
                    BorderUtils.DrawBorder(_g, style, bounds, RightToLeft);
                }
                _g.DrawString(text, style.Font, foreBrush, bounds, format);
                // The state is restored only when it was saved for a rotation, which removes the
                // transform before the next item is drawn.
                if(state != null)
                { //restore the graphics state
                    _g.Restore(state);
                }
            }
        }

        public virtual void RenderLegendMarker(C1.FlexMap.MapLegendItem legendItem, Rect bounds)
        {
            // Legend swatches ignore item opacity and always use 1. Kinds other than the three
            // handled here draw nothing.
            System.Drawing.RectangleF rect = bounds.ToRectangleF();
            Style style = legendItem.Style as Style ?? DefaultStyle;
            switch (legendItem.Kind)
            {
                case C1.FlexMap.MapLegendItemKind.Rectangle:
                    using (System.Drawing.Brush brush = RenderingUtils.CreateBrush(style, rect, 1f))
                    {
                        _g.FillRectangle(brush, rect);
                    }
                    using (System.Drawing.Pen pen = RenderingUtils.CreatePen(style, 1f))
                    {
                        _g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
                    }
                    break;
                case C1.FlexMap.MapLegendItemKind.Line:
                    // The line kind is a horizontal stroke through the vertical middle of the
                    // rectangle.
                    float y = rect.Top + (rect.Height / 2);
                    using (System.Drawing.Pen pen = RenderingUtils.CreatePen(style, 1f))
                    {
                        _g.DrawLine(pen, rect.X, y, rect.Right, y);
                    }
                    break;
                case C1.FlexMap.MapLegendItemKind.Marker:
                    MarkerUtils.DrawMarker(_g, legendItem.Marker, style, rect, 1f);
                    break;
            }

        }

        public virtual void DrawString(string s, IMapStyle mapStyle, Rect bounds)
        {
            Style style = mapStyle as Style ?? DefaultStyle;
            // The style's ForeColor is used as is, with no transparency fallback and no opacity.
            using (System.Drawing.SolidBrush foreBrush = new System.Drawing.SolidBrush(style.ForeColor))
            using (System.Drawing.StringFormat format = RenderingUtils.GetStringFormat(style, RightToLeft))
            {
                _g.DrawString(s, style.Font, foreBrush, bounds.ToRectangleF(), format);
            }
        }

        public virtual Rect GetPlacemarkShapeBounds(C1.FlexMap.VectorPlacemark flexPlacemark, Rect markerBounds)
        {
            // The default result is a zero-size rectangle at the marker's center. For example, a
            // marker at (10,20,16,16) gives (18,28,0,0). It is used when the shape is None or when
            // a Custom marker lacks a usable CustomShape.
            Rect shapeBounds = new Rect(markerBounds.Left + markerBounds.Width / 2, markerBounds.Top + markerBounds.Height / 2, 0, 0);
            switch (flexPlacemark.Marker.MarkerShape)
            {
                case C1.FlexMap.MarkerShape.Custom:
                    CustomShape shape = flexPlacemark.Marker.CustomShape as CustomShape;
                    if (shape != null)
                    {
                        Style style = flexPlacemark.Style as Style ?? DefaultStyle;
                        // A custom shape reports its own drawing extent, which can differ from the
                        // marker rectangle. Built-in shapes use markerBounds unchanged.
                        return (Rect)shape.GetDrawingBounds(_g, markerBounds.ToRectangleF(), style);
                    }
                    return shapeBounds;
                case C1.FlexMap.MarkerShape.None:
                    return shapeBounds;
                default:
                    return markerBounds;
            }
        }

        public virtual Size GetPlacemarkLabelSize(C1.FlexMap.VectorPlacemark placemark)
        {
            string text = placemark.Label as string;
            if (string.IsNullOrEmpty(text))
            {
                return Size.Empty;
            }
            // LabelWidth is passed as the wrap width. See MeasureString for how zero or negative
            // values are handled.
            return MeasureString(text, placemark.LabelWidth, placemark.LabelStyle);
        }

        public virtual Size GetLegendMarkerSize(C1.FlexMap.MapLegendItem legendItem)
        {
            Style style = legendItem.Style as Style ?? DefaultStyle;
            // A NaN marker dimension means "not set", so a default is derived from the style's
            // font size.
            Size marker = legendItem.Marker.Size;
            float fontSize = style.Font.Size;
            double width, height;
            switch (legendItem.Kind)
            {
                case C1.FlexMap.MapLegendItemKind.Line:
                    Line stroke = style.Stroke;
                    height = stroke != null ? stroke.Width : 1f;
                    width = double.IsNaN(marker.Width) ? 20d : marker.Width;
                    break;
                case C1.FlexMap.MapLegendItemKind.Rectangle:
                    // With a font size of 10, an unset rectangle swatch comes out 20 wide by 8
                    // high. An unset line swatch is 20 wide and as thick as the stroke, or 1 when
                    // there is no stroke.
                    width = double.IsNaN(marker.Width) ? 2f * fontSize : marker.Width;
                    height = double.IsNaN(marker.Height) ? fontSize * 0.8 : marker.Height;
                    break;
                default:
                    width = double.IsNaN(marker.Width) ? fontSize : marker.Width;
                    height = double.IsNaN(marker.Height) ? fontSize : marker.Height;
                    break;
            }
            return new Size(width, height);
        }

        public virtual Size MeasureString(string text, double width, IMapStyle mapStyle)
        {
            Style style = mapStyle as Style ?? DefaultStyle;
            using (System.Drawing.StringFormat format = RenderingUtils.GetStringFormat(style, RightToLeft))
            {
                // The width is truncated, so 120.7 becomes 120. Zero or negative values, including
                // a fractional width below 1, mean no wrapping limit.
                int maxWidth = (int)width;
                if (maxWidth <= 0)
                {
                    maxWidth = int.MaxValue;
                }
                return (Size)_g.MeasureString(text, style.Font, maxWidth, format);
            }
        }

        /// <summary>
        /// The base device reports a fixed width of 1 regardless of style.
        /// </summary>
        public virtual double GetPolylineWidth(C1.FlexMap.VectorPolyline polyline)
        {
            return 1d;
        }

        /// <summary>
        /// The base device never reports a hit. NormalMapDevice overrides this with a shape test.
        /// </summary>
        public virtual bool HitTestPlacemark(C1.FlexMap.VectorPlacemark placemark, Point point)
        {
            return false;
        }
    }
}
