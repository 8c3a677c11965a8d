/*
 * Hit-tests and draws map markers by turning a marker shape into a GraphicsPath that fits a bounds
 * rectangle. Custom markers skip the path and delegate drawing and hit testing to their
 * CustomShape. Built-in shapes go through CreateMarkerPath, which returns null for None and
 * Custom. Drawing fills the path with a brush from the style, unless the background is
 * transparent, and then outlines it with a pen.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.Map.Rendering
{
    internal static class MarkerUtils
    {
        /// <summary>
        /// These are 36 and 72 degrees in radians, the angles between the star's vertices.
        /// </summary>
        private const double Ang36 = 0.6283185307179586;
        private const double Ang72 = 1.2566370614359172;

        /// <summary>
        /// A point counts as a hit if it is inside the filled path, or failing that, on the outline
        /// stroked with a pen from the style. A Custom marker whose shape isn't a CustomShape never
        /// hits.
        /// </summary>
        public static bool IsVisible(Graphics g, FlexMap.MapMarker marker, Style style, RectangleF bounds, PointF point)
        {
            if (marker.MarkerShape == FlexMap.MarkerShape.None)
            {
                return false;
            }

            if (marker.MarkerShape == FlexMap.MarkerShape.Custom)
            {
                var shape = marker.CustomShape as CustomShape;
                if (shape == null)
                {
                    return false;
                }
                return shape.IsVisible(g, bounds, point, style);
            }
            
            using (var path = CreateMarkerPath(marker.MarkerShape, bounds))
            {
                if (path.IsVisible(point))
                {
                    return true;
                }
                using (var pen = RenderingUtils.CreatePen(style, 1))
                {
                    return path.IsOutlineVisible(point, pen);
                }
            }
        }

        public static void DrawMarker(Graphics g, FlexMap.MapMarker marker, Style style, RectangleF bounds, double opacity)
        {
            if (marker.MarkerShape == FlexMap.MarkerShape.None)
            {
                return;
            }

            if (marker.MarkerShape == FlexMap.MarkerShape.Custom)
            {
                var shape = marker.CustomShape as CustomShape;
                // A Custom marker whose shape isn't a CustomShape falls through and draws nothing.
                if (shape != null)
                {
                    shape.Draw(g, bounds, style);
                    return;
                }
            }
            else
            {
                using (var path = CreateMarkerPath(marker.MarkerShape, bounds))
                {
                    if (path != null)
                    {
                        // The fill is skipped for a transparent background, but the outline is
                        // still drawn.
                        if (!RenderingUtils.IsBackgroundTransparent(style))
                        {
                            using (var brush = RenderingUtils.CreateBrush(style, bounds, opacity))
                            {
                                g.FillPath(brush, path);
                            }
                        }
                        using (var pen = RenderingUtils.CreatePen(style, opacity))
                        {
                            g.DrawPath(pen, path);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The caller owns and disposes the returned path. A shape value not handled by the switch
        /// yields an empty path.
        /// </summary>
        public static GraphicsPath CreateMarkerPath(FlexMap.MarkerShape shape, RectangleF bounds)
        {
            if (shape == FlexMap.MarkerShape.None || shape == FlexMap.MarkerShape.Custom)
            {
                return null;
            }

            var path = new GraphicsPath();
            
            switch (shape)
            {
                case FlexMap.MarkerShape.Square:
                    path.AddRectangle(bounds);
                    break;
                case FlexMap.MarkerShape.Circle:
                    path.AddEllipse(bounds);
                    break;
                case FlexMap.MarkerShape.Diamond:
                    AddDiamond(path, bounds);
                    break;
                case FlexMap.MarkerShape.Star:
                    AddStar(path, bounds);
                    break;
                case FlexMap.MarkerShape.Triangle:
                    AddTriangle(path, bounds);
                    break;
            }
            
            return path;
        }

        /// <summary>
        /// The apex sits at the top centre and the base lies along the bottom edge, so the triangle
        /// fills the bounds.
        /// </summary>
        private static void AddTriangle(GraphicsPath path, RectangleF bounds)
        {
            var center = new PointF(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
            PointF[] vertices =
            {
                new PointF(bounds.Left, bounds.Bottom),
                new PointF(center.X, bounds.Top),
                new PointF(bounds.Right, bounds.Bottom)
            };

            path.AddPolygon(vertices);
        }

        /// <summary>
        /// The vertices are the midpoints of the four edges, listed clockwise from the left.
        /// </summary>
        private static void AddDiamond(GraphicsPath path, RectangleF bounds)
        {
            var center = new PointF(bounds.Left + bounds.Width/2, bounds.Top + bounds.Height/2);
            PointF[] vertices =
            {
                new PointF(bounds.Left, center.Y), new PointF(center.X, bounds.Top),
                new PointF(bounds.Right, center.Y), new PointF(center.X, bounds.Bottom)
            };

            path.AddPolygon(vertices);
        }

        private static void AddStar(GraphicsPath path, RectangleF bounds)
        {
            var xs1 = (float)Math.Sin(Ang36);
            var xs2 = (float)Math.Sin(Ang72);
            var ys1 = (float)Math.Cos(Ang36);
            var ys2 = (float)Math.Cos(Ang72);
            var center = new PointF(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
            // The outer radius uses the shorter side, so the star stays regular and centred in
            // non-square bounds.
            var hr = Math.Min(bounds.Width, bounds.Height) / 2;
            // This inner radius puts each inner vertex on the chord between two outer points,
            // which makes a regular pentagram. With hr = 10, lr is about 10 × 0.309 / 0.809 ≈
            // 3.82.
            var lr = hr * ys2 / ys1;
            
            PointF[] vertices =
            {
                center,center,center,center,center,center,
                center,center,center,center
            };
            
            // Vertices go clockwise from the top and alternate outer and inner: 0 is the top
            // point, 1 is inner at 36°, 2 is outer at 72°, 3 is inner at 108°, 4 is outer at 144°,
            // and 5 is inner straight down.
            vertices[0].Y -= hr;
            vertices[1].X += lr * xs1;
            vertices[1].Y -= lr * ys1;
            vertices[2].X += hr * xs2;
            vertices[2].Y -= hr * ys2;
            vertices[3].X += lr * xs2;
            vertices[3].Y += lr * ys2;
            vertices[4].X += hr * xs1;
            vertices[4].Y += hr * ys1;
            vertices[5].Y += lr;
            // Vertices 6 to 9 mirror 4, 3, 2 and 1 across the vertical centre line. Each X starts
            // at center.X, so adding the difference gives 2·cx − x.
            vertices[6].X += (vertices[6].X - vertices[4].X);
            vertices[6].Y = vertices[4].Y;
            vertices[7].X += (vertices[7].X - vertices[3].X);
            vertices[7].Y = vertices[3].Y;
            vertices[8].X += (vertices[8].X - vertices[2].X);
            vertices[8].Y = vertices[2].Y;
            vertices[9].X += (vertices[9].X - vertices[1].X);
            vertices[9].Y = vertices[1].Y;
            
             path.AddPolygon(vertices);
        }
    }
}
