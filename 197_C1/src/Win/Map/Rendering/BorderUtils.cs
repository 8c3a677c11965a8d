/*
 * Builds GDI+ outlines for a rectangle's border with optional rounded corners, and strokes that
 * border with each side in its own line style. Four side classes share one base that holds the
 * side's line, its two neighbouring lines and its two clamped corner radii. Each side yields a
 * straight segment plus up to two arc segments, either on the rectangle's edge or inset by half
 * the line width. Sides are always emitted left, top, right, bottom, which traces the rectangle
 * clockwise on screen, so consecutive segments chain into one figure. DrawBorder groups
 * neighbouring sides with equal lines and strokes each group with its own pen.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.Map.Rendering
{
    internal class BorderUtils
    {
        /// <summary>
        /// One side of the border, running from its "previous" corner to its "next" corner in
        /// clockwise order. PreviousLine and NextLine are the lines of the sides drawn just before
        /// and just after it.
        /// </summary>
        private abstract class BorderLine
        {
            protected BorderLine(Border border, RectangleF bounds, Line currentLine, Line preLine, Line nextLine, float preRadius, float nextRadius)
            {
                Border = border;
                Bounds = bounds;
                CurrentLine = currentLine;
                PreviousLine = preLine;
                NextLine = nextLine;

                // Each radius is capped at half the shorter side so that two arcs on one side
                // can't overlap. For example, bounds of 40x20 give a cap of 10, so a radius of 15
                // becomes 10.
                var maxRadius = Math.Min(bounds.Height, bounds.Width) / 2;
                PreviousRadius = Math.Min(maxRadius, preRadius);
                NextRadius = Math.Min(maxRadius, nextRadius);
            }

            public Border Border { get; private set; }

            public RectangleF Bounds { get; private set; }

            public Line CurrentLine { get; private set; }

            public Line PreviousLine { get; private set; }

            public Line NextLine { get; private set; }

            public float PreviousRadius { get; private set; }

            public float NextRadius { get; private set; }

            public abstract LineSegment CreateLineSegment();

            public abstract CornerSegment CreatePreviousCornerSegment();

            public abstract CornerSegment CreateNextCornerSegment();

            public abstract LineSegment CreateLineInnerSegment();

            public abstract CornerSegment CreatePreviousCornerInnerSegment();

            public abstract CornerSegment CreateNextCornerInnerSegment();
        }

        private class LeftLine : BorderLine
        {
            /// <summary>
            /// Runs bottom to top, so the bottom side is previous and the top side is next. In
            /// right-to-left mode it takes the right line and right-hand radii, mirroring the
            /// border horizontally, while the neighbours stay the same.
            /// </summary>
            public LeftLine(Border border, RectangleF bounds, bool rightToLeft) : base(border, bounds, rightToLeft ? border.Right : border.Left, border.Bottom, border.Top,
                rightToLeft ? border.RoundRadius.BottomRight : border.RoundRadius.BottomLeft, rightToLeft ? border.RoundRadius.TopRight : border.RoundRadius.TopLeft)
            {
            }

            public override LineSegment CreateLineSegment()
            {
                var x = Bounds.Left;

                // If there is an arc or the neighbour has the same line, the straight part stops
                // where the arc begins. Otherwise it stops half the neighbour's width short of the
                // edge, because the horizontal sides extend over the square corner and would
                // overlap it.
                var startY = PreviousRadius > 0 || IsLineEquals(CurrentLine, PreviousLine) ? Bounds.Bottom - PreviousRadius : Bounds.Bottom - PreviousLine.Width / 2;
                var endY = NextRadius > 0 || IsLineEquals(CurrentLine, NextLine) ? Bounds.Top + NextRadius : Bounds.Top + NextLine.Width / 2;

                return new LineSegment(new PointF(x, startY), new PointF(x, endY));
            }

            public override CornerSegment CreatePreviousCornerSegment()
            {
                // When this side matches the previous one, that side already drew the whole
                // quarter arc as its next corner, so returning null keeps the arc from being drawn
                // twice.
                if (IsLineEquals(CurrentLine, PreviousLine) || PreviousRadius <= 0)
                {
                    return null;
                }

                // GDI+ measures angles clockwise from the positive x axis with y pointing down.
                // The range 135 to 180 is the half of the bottom-left quarter next to the left
                // edge, so differing sides change colour on the 45 degree diagonal.
                return new CornerSegment(new RectangleF(Bounds.X, Bounds.Bottom - PreviousRadius * 2, PreviousRadius * 2, PreviousRadius * 2), 135, 45);
            }

            public override CornerSegment CreateNextCornerSegment()
            {
                if (NextRadius <= 0)
                {
                    return null;
                }

                // A 90 degree sweep covers the whole top-left corner when the top side uses the
                // same line. This pairs with TopLine returning no previous corner in that case.
                return new CornerSegment(new RectangleF(Bounds.X, Bounds.Y, NextRadius * 2, NextRadius * 2), 180, IsLineEquals(CurrentLine, NextLine) ? 90 : 45);
            }

            public override LineSegment CreateLineInnerSegment()
            {
                // The stroke is centred on the bounds edge, so its inner edge lies half the line
                // width inside it.
                var x = Bounds.X + CurrentLine.Width / 2;

                var preDis = PreviousRadius - CurrentLine.Width / 2;
                // preDis is the radius of the inner edge's arc. For a radius of 10 and a width of
                // 4, preDis is 8 and the line starts at Bottom-10, level with the outer arc's end.
                // If preDis is 0 or less, the inner corner is square and the line runs to the
                // inner edge of the bottom stroke.
                var startY = preDis > 0 ? Bounds.Bottom - CurrentLine.Width / 2 - preDis : Bounds.Bottom - PreviousLine.Width / 2;
                var nextDis = NextRadius - CurrentLine.Width / 2;
                var endY = nextDis > 0 ? Bounds.Top + CurrentLine.Width / 2 + nextDis : Bounds.Top + NextLine.Width / 2;

                return new LineSegment(new PointF(x, startY), new PointF(x, endY));
            }

            public override CornerSegment CreatePreviousCornerInnerSegment()
            {
                var dis = PreviousRadius - CurrentLine.Width / 2;
                if (dis <= 0)
                {
                    return null;
                }

                // The inner arc's box is inset by half the width and sized from the reduced
                // radius. With a width of 4 and a dis of 8, that is a 16x16 box at (X+2,
                // Bottom-18).
                return new CornerSegment(new RectangleF(Bounds.X + CurrentLine.Width / 2, Bounds.Bottom - CurrentLine.Width / 2 - dis * 2, dis * 2, dis * 2),
                    135, 45);
            }

            public override CornerSegment CreateNextCornerInnerSegment()
            {
                var dis = NextRadius - CurrentLine.Width / 2;
                if (dis <= 0)
                {
                    return null;
                }

                // Inner corners always sweep 45 degrees from both sides, whether or not the lines
                // match, so the two halves together form the full inner quarter arc.
                return new CornerSegment(new RectangleF(Bounds.X + CurrentLine.Width / 2, Bounds.Y + CurrentLine.Width / 2, dis * 2, dis * 2), 180, 45);
            }
        }

        private class RightLine : BorderLine
        {
            /// <summary>
            /// Runs top to bottom down the right edge, so the top side is previous and the bottom
            /// side is next. Right-to-left mode swaps in the left line and left-hand radii.
            /// </summary>
            public RightLine(Border border, RectangleF bounds, bool rightToLeft) : base(border, bounds, rightToLeft ? border.Left : border.Right, border.Top, border.Bottom,
                rightToLeft ? border.RoundRadius.TopLeft : border.RoundRadius.TopRight, rightToLeft ? border.RoundRadius.BottomLeft : border.RoundRadius.BottomRight)
            {
            }

            public override LineSegment CreateLineSegment()
            {
                var x = Bounds.Right;

                var startY = PreviousRadius > 0 || IsLineEquals(CurrentLine, PreviousLine) ? Bounds.Top + PreviousRadius : Bounds.Top + PreviousLine.Width / 2;
                var endY = NextRadius > 0 || IsLineEquals(CurrentLine, NextLine) ? Bounds.Bottom - NextRadius : Bounds.Bottom - NextLine.Width / 2;

                return new LineSegment(new PointF(x, startY), new PointF(x, endY));
            }

            public override CornerSegment CreatePreviousCornerSegment()
            {
                if (IsLineEquals(CurrentLine, PreviousLine) || PreviousRadius <= 0)
                {
                    return null;
                }

                // The range -45 to 0 is the half of the top-right corner next to the right edge.
                return new CornerSegment(new RectangleF(Bounds.Right - PreviousRadius * 2, Bounds.Top, PreviousRadius * 2, PreviousRadius * 2), -45, 45);
            }

            public override CornerSegment CreateNextCornerSegment()
            {
                if (NextRadius <= 0)
                {
                    return null;
                }

                // The arc sweeps from 0 to 45, or to 90 when the bottom side matches, which then
                // takes over this whole corner.
                return new CornerSegment(new RectangleF(Bounds.Right - NextRadius * 2, Bounds.Bottom - NextRadius * 2, NextRadius * 2, NextRadius * 2), 0, IsLineEquals(CurrentLine, NextLine) ? 90 : 45);
            }

            public override LineSegment CreateLineInnerSegment()
            {
                var x = Bounds.Right - CurrentLine.Width / 2;

                var preDis = PreviousRadius - CurrentLine.Width / 2;
                var startY = preDis > 0 ? Bounds.Top + CurrentLine.Width / 2 + preDis : Bounds.Top + PreviousLine.Width / 2;
                var nextDis = NextRadius - CurrentLine.Width / 2;
                var endY = nextDis > 0 ? Bounds.Bottom - CurrentLine.Width / 2 - nextDis : Bounds.Bottom - NextLine.Width / 2;

                return new LineSegment(new PointF(x, startY), new PointF(x, endY));
            }

            public override CornerSegment CreatePreviousCornerInnerSegment()
            {
                var dis = PreviousRadius - CurrentLine.Width / 2;
                if (dis <= 0)
                {
                    return null;
                }

                return new CornerSegment(new RectangleF(Bounds.Right - CurrentLine.Width / 2 - dis * 2, Bounds.Top + CurrentLine.Width / 2, dis * 2, dis * 2),
                    -45, 45);
            }

            public override CornerSegment CreateNextCornerInnerSegment()
            {
                var dis = NextRadius - CurrentLine.Width / 2;
                if (dis <= 0)
                {
                    return null;
                }

                return new CornerSegment(new RectangleF(Bounds.Right - CurrentLine.Width / 2 - dis * 2, Bounds.Bottom - CurrentLine.Width / 2 - dis * 2, dis * 2, dis * 2),
                    0, 45);
            }
        }

        private class TopLine : BorderLine
        {
            /// <summary>
            /// Runs left to right. In right-to-left mode both the neighbour lines and the radii
            /// swap, so the previous corner is still the one the path reaches first.
            /// </summary>
            public TopLine(Border border, RectangleF bounds, bool rightToLeft) : base(border, bounds, border.Top, rightToLeft ? border.Right : border.Left, rightToLeft ? border.Left : border.Right,
                rightToLeft ? border.RoundRadius.TopRight : border.RoundRadius.TopLeft, rightToLeft ? border.RoundRadius.TopLeft : border.RoundRadius.TopRight)
            {
            }

            public override LineSegment CreateLineSegment()
            {
                // With a square corner and a different neighbour, horizontal sides extend half the
                // neighbour's width beyond the bounds to fill the corner square that the vertical
                // sides leave open. For example, a left width of 4 starts the line at X-2.
                var startX = PreviousRadius > 0 || IsLineEquals(CurrentLine, PreviousLine) ? Bounds.X + PreviousRadius : Bounds.X - PreviousLine.Width / 2;
                var endX = NextRadius > 0 || IsLineEquals(CurrentLine, NextLine) ? Bounds.Right - NextRadius : Bounds.Right + NextLine.Width / 2;
                var y = Bounds.Top;

                return new LineSegment(new PointF(startX, y), new PointF(endX, y));
            }

            public override CornerSegment CreatePreviousCornerSegment()
            {
                if (IsLineEquals(CurrentLine, PreviousLine) || PreviousRadius <= 0)
                {
                    return null;
                }

                // The range -135 to -90 is the half of the top-left corner next to the top edge.
                return new CornerSegment(new RectangleF(Bounds.Location, new SizeF(PreviousRadius * 2, PreviousRadius * 2)), -135, 45);
            }

            public override CornerSegment CreateNextCornerSegment()
            {
                if (NextRadius <= 0)
                {
                    return null;
                }

                // The arc sweeps from -90 to -45, or to 0 for a full corner when the right side
                // matches.
                return new CornerSegment(new RectangleF(Bounds.Right - NextRadius * 2, Bounds.Top, NextRadius * 2, NextRadius * 2), -90, IsLineEquals(CurrentLine, NextLine) ? 90 : 45);
            }

            public override LineSegment CreateLineInnerSegment()
            {
                var y = Bounds.Top + CurrentLine.Width / 2;

                var preDis = PreviousRadius - CurrentLine.Width / 2;
                // This mirrors LeftLine's inner logic along the x axis: inset by half the width
                // and shortened by the inner radius when one remains.
                var startX = preDis > 0 ? Bounds.X + CurrentLine.Width / 2 + preDis : Bounds.X + PreviousLine.Width / 2;
                var nextDis = NextRadius - CurrentLine.Width / 2;
                var endX = nextDis > 0 ? Bounds.Right - CurrentLine.Width / 2 - nextDis : Bounds.Right - NextLine.Width / 2;

                return new LineSegment(new PointF(startX, y), new PointF(endX, y));
            }

            public override CornerSegment CreatePreviousCornerInnerSegment()
            {
                var dis = PreviousRadius - CurrentLine.Width / 2;
                if (dis <= 0)
                {
                    return null;
                }

                return new CornerSegment(new RectangleF(Bounds.X + CurrentLine.Width / 2, Bounds.Top + CurrentLine.Width / 2, dis * 2, dis * 2), -135, 45);
            }

            public override CornerSegment CreateNextCornerInnerSegment()
            {
                var dis = NextRadius - CurrentLine.Width / 2;
                if (dis <= 0)
                {
                    return null;
                }

                return new CornerSegment(new RectangleF(Bounds.Right - CurrentLine.Width / 2 - dis * 2, Bounds.Top + CurrentLine.Width / 2, dis * 2, dis * 2), -90, 45);
            }
        }

        private class BottomLine : BorderLine
        {
            /// <summary>
            /// Runs right to left, ending where LeftLine starts, which completes the clockwise
            /// loop.
            /// </summary>
            public BottomLine(Border border, RectangleF bounds, bool rightToLeft) : base(border, bounds, border.Bottom, rightToLeft ? border.Left : border.Right, rightToLeft ? border.Right : border.Left,
                rightToLeft ? border.RoundRadius.BottomLeft : border.RoundRadius.BottomRight, rightToLeft ? border.RoundRadius.BottomRight : border.RoundRadius.BottomLeft)
            {
            }

            public override LineSegment CreateLineSegment()
            {
                // Like TopLine, the bottom side reaches over square corners by half the
                // neighbour's width, here to the right of Right and to the left of X.
                var startX = PreviousRadius > 0 || IsLineEquals(CurrentLine, PreviousLine) ? Bounds.Right - PreviousRadius : Bounds.Right + PreviousLine.Width / 2;
                var endX = NextRadius > 0 || IsLineEquals(CurrentLine, NextLine) ? Bounds.X + NextRadius : Bounds.X - NextLine.Width / 2;
                var y = Bounds.Bottom;

                return new LineSegment(new PointF(startX, y), new PointF(endX, y));
            }

            public override CornerSegment CreatePreviousCornerSegment()
            {
                if (IsLineEquals(CurrentLine, PreviousLine) || PreviousRadius <= 0)
                {
                    return null;
                }

                // The range 45 to 90 is the half of the bottom-right corner next to the bottom
                // edge.
                return new CornerSegment(new RectangleF(Bounds.Right - PreviousRadius * 2, Bounds.Bottom - PreviousRadius * 2, PreviousRadius * 2, PreviousRadius * 2), 45, 45);
            }

            public override CornerSegment CreateNextCornerSegment()
            {
                if (NextRadius <= 0)
                {
                    return null;
                }

                // The arc sweeps from 90 to 135, or to 180 when the left side matches, which then
                // omits its previous corner.
                return new CornerSegment(new RectangleF(Bounds.X, Bounds.Bottom - NextRadius * 2, NextRadius * 2, NextRadius * 2), 90, IsLineEquals(CurrentLine, NextLine) ? 90 : 45);
            }

            public override LineSegment CreateLineInnerSegment()
            {
                var y = Bounds.Bottom - CurrentLine.Width / 2;

                var preDis = PreviousRadius - CurrentLine.Width / 2;
                var startX = preDis > 0 ? Bounds.Right - CurrentLine.Width / 2 - preDis : Bounds.Right - PreviousLine.Width / 2;
                var nextDis = NextRadius - CurrentLine.Width / 2;
                var endX = nextDis > 0 ? Bounds.X + CurrentLine.Width / 2 + nextDis : Bounds.X + NextLine.Width / 2;

                return new LineSegment(new PointF(startX, y), new PointF(endX, y));
            }

            public override CornerSegment CreatePreviousCornerInnerSegment()
            {
                var dis = PreviousRadius - CurrentLine.Width / 2;
                if (dis <= 0)
                {
                    return null;
                }

                return new CornerSegment(new RectangleF(Bounds.Right - CurrentLine.Width / 2 - dis * 2, Bounds.Bottom - CurrentLine.Width / 2 - dis * 2, dis * 2, dis * 2), 45, 45);
            }

            public override CornerSegment CreateNextCornerInnerSegment()
            {
                var dis = NextRadius - CurrentLine.Width / 2;
                if (dis <= 0)
                {
                    return null;
                }

                return new CornerSegment(new RectangleF(Bounds.X + CurrentLine.Width / 2, Bounds.Bottom - CurrentLine.Width / 2 - dis * 2, dis * 2, dis * 2), 90, 45);
            }
        }

        /// <summary>
        /// Segments are appended to a GraphicsPath in list order. GraphicsPath joins each new line
        /// or arc to the end of the open figure with a straight line, so small gaps between a side
        /// and its arcs are bridged.
        /// </summary>
        private abstract class BorderSegment
        {
            public abstract void AddToPath(GraphicsPath path);
        }

        private class LineSegment : BorderSegment
        {
            public LineSegment(PointF startPoint, PointF endPoint)
            {
                StartPoint = startPoint;
                EndPoint = endPoint;
            }

            public PointF StartPoint { get; private set; }

            public PointF EndPoint { get; private set; }

            public override void AddToPath(GraphicsPath path)
            {
                path.AddLine(StartPoint, EndPoint);
            }
        }

        private class CornerSegment : BorderSegment
        {
            public CornerSegment(RectangleF bounds, float startAngle, float sweepAngle)
            {
                Bounds = bounds;
                StartAngle = startAngle;
                SweepAngle = sweepAngle;
            }

            public RectangleF Bounds { get; private set; }

            public float StartAngle { get; private set; }

            public float SweepAngle { get; private set; }

            public override void AddToPath(GraphicsPath path)
            {
                path.AddArc(Bounds, StartAngle, SweepAngle);
            }
        }

        /// <summary>
        /// An ordered run of segments stroked with one pen. Line is null when the group is used
        /// only to collect segments for an outline path.
        /// </summary>
        private class BorderGroup
        {
            private readonly IList<BorderSegment> _segments = new List<BorderSegment>();
            public BorderGroup(Line line)
            {
                Line = line;
            }

            public Line Line { get; private set; }

            public IList<BorderSegment> Segements
            {
                get { return _segments; }
            }
        }

        /// <summary>
        /// Returns true when any radius is above zero; zero or negative radii count as square
        /// corners.
        /// </summary>
        public static bool HasRoundCorner(Style style)
        {
            return style.Border.RoundRadius.TopLeft > 0 || style.Border.RoundRadius.TopRight > 0
                || style.Border.RoundRadius.BottomLeft > 0 || style.Border.RoundRadius.BottomRight > 0;
        }

        public static GraphicsPath CreateBorderPath(Style style, RectangleF bounds, bool rightToLeft)
        {
            var path = new GraphicsPath();

            // Only the radii are copied from the style. The side lines are those of the new
            // Border, so the outline's shape follows the bounds and radii rather than the style's
            // line widths.
            var border = new Border(null);
            border.RoundRadius.BottomLeft = style.Border.RoundRadius.BottomLeft;
            border.RoundRadius.BottomRight = style.Border.RoundRadius.BottomRight;
            border.RoundRadius.TopLeft = style.Border.RoundRadius.TopLeft;
            border.RoundRadius.TopRight = style.Border.RoundRadius.TopRight;

            var group = new BorderGroup(null);

            AddSegments(group, new LeftLine(border, bounds, rightToLeft));
            AddSegments(group, new TopLine(border, bounds, rightToLeft));
            AddSegments(group, new RightLine(border, bounds, rightToLeft));
            AddSegments(group, new BottomLine(border, bounds, rightToLeft));

            foreach (var segment in group.Segements)
            {
                segment.AddToPath(path);
            }

            // Closing the figure joins the end of the bottom side back to the start of the left
            // side.
            path.CloseFigure();

            return path;
        }

        /// <summary>
        /// Uses the style's own Border because the inset depends on the real line widths. The
        /// result traces the inner edge of the strokes that DrawBorder draws.
        /// </summary>
        public static GraphicsPath CreateInnerBorderPath(Style style, RectangleF bounds, bool rightToLeft)
        {
            var path = new GraphicsPath();
            
            var group = new BorderGroup(null);

            AddInnerSegments(group, new LeftLine(style.Border, bounds, rightToLeft));
            AddInnerSegments(group, new TopLine(style.Border, bounds, rightToLeft));
            AddInnerSegments(group, new RightLine(style.Border, bounds, rightToLeft));
            AddInnerSegments(group, new BottomLine(style.Border, bounds, rightToLeft));

            foreach (var segment in group.Segements)
            {
                segment.AddToPath(path);
            }

            path.CloseFigure();

            return path;
        }

        public static void DrawBorder(Graphics g, Style style, RectangleF bounds, bool rightToLeft)
        {
            if (!RenderingUtils.HasBorder(style))
            {
                return;
            }

            // Geometry is always built for all four sides, even transparent ones, because each
            // side's length and arcs depend on its neighbours.
            var groups = BuildBorderGroups(style.Border, bounds, rightToLeft);

            // The figure is closed only when all four sides share one group. With several groups,
            // each path stays open so the pen draws no closing line across a side with another
            // style.
            var oneGroup = (groups.Count == 1);
            foreach (var group in groups)
            {
                // Transparent groups are skipped, leaving a gap where that side would be.
                if (RenderingUtils.IsLineTransparent(group.Line))
                {
                    continue;
                }
                using (var path = new GraphicsPath())
                {
                    foreach (var segment in group.Segements)
                    {
                        segment.AddToPath(path);
                    }
                    if (oneGroup)
                    {
                        path.CloseFigure();
                    }

                    using (var pen = RenderingUtils.CreatePen(group.Line))
                    {
                        g.DrawPath(pen, path);
                    }
                }
            }
        }

        /// <summary>
        /// Walks left, top, right, bottom and starts a new group whenever a side's line differs
        /// from the line that opened the current group. For example, left red, top blue, right blue
        /// and bottom red give [left], [top, right], [bottom]; the last group is then merged into
        /// the first to give [bottom, left], [top, right].
        /// </summary>
        private static IList<BorderGroup> BuildBorderGroups(Border border, RectangleF bounds, bool rightToLeft)
        {
            var lines = new BorderLine[] { new LeftLine(border, bounds, rightToLeft), new TopLine(border, bounds, rightToLeft),
                new RightLine(border, bounds, rightToLeft), new BottomLine(border, bounds, rightToLeft) };
            var curLine = lines[0];
            var group = new BorderGroup(curLine.CurrentLine);
            var result = new List<BorderGroup>();

            AddSegments(group, curLine);
            result.Add(group);

            for (var i = 1; i < lines.Length; i++ )
            {
                var line = lines[i];
                if (IsLineEquals(curLine.CurrentLine, line.CurrentLine))
                {
                    AddSegments(group, line);
                    continue;
                }

                curLine = line;
                group = new BorderGroup(curLine.CurrentLine);

                AddSegments(group, curLine);

                result.Add(group);
            }

            var lastIndex = result.Count - 1;
            // When the first and last groups use the same line, they meet at the bottom-left
            // corner and are joined into one continuous stroke.
            if (result.Count > 1 && IsLineEquals(result[0].Line, result[lastIndex].Line))
            {
                var segments = result[lastIndex].Segements;
                // Inserting the reversed segments at index 0 one by one keeps their original order
                // ahead of the first group's segments. This means the merged run flows from the
                // bottom side into the left side.
                foreach (var s in segments.Reverse())
                {
                    result[0].Segements.Insert(0, s);
                }
                result.RemoveAt(lastIndex);
            }

            return result;
        }

        /// <summary>
        /// The order is previous corner, straight part, next corner, which matches the direction
        /// the side is drawn so its segments chain end to start.
        /// </summary>
        private static void AddSegments(BorderGroup group, BorderLine line)
        {
            var corner1 = line.CreatePreviousCornerSegment();
            if (corner1 != null)
            {
                group.Segements.Add(corner1);
            }

            group.Segements.Add(line.CreateLineSegment());

            var corern2 = line.CreateNextCornerSegment();
            if (corern2 != null)
            {
                group.Segements.Add(corern2);
            }
        }

        private static void AddInnerSegments(BorderGroup group, BorderLine line)
        {
            var corner1 = line.CreatePreviousCornerInnerSegment();
            if (corner1 != null)
            {
                group.Segements.Add(corner1);
            }

            group.Segements.Add(line.CreateLineInnerSegment());

            var corner2 = line.CreateNextCornerInnerSegment();
            if (corner2 != null)
            {
                group.Segements.Add(corner2);
            }
        }

        /// <summary>
        /// Lines match when their style and colour are equal and their widths differ by less than
        /// 0.01. This decides both grouping and whether a corner is drawn as one arc or split at
        /// the diagonal.
        /// </summary>
        private static bool IsLineEquals(Line l1, Line l2)
        {
            return l1.Style == l2.Style && l1.Color == l2.Color && Math.Abs(l1.Width - l2.Width) < 0.01f;
        }
    }
}
