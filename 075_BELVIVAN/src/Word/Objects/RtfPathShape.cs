/*
 * Collects the points of a freeform path, skipping any point that repeats the one before it, and
 * marks the shape as curved once a curve point is added. ApplyPath passes the points to the owning
 * drawing canvas. Contains checks whether the bounding box of a point set, widened by the line
 * width, covers the shape's bounds.
 */
using System;
using System.Collections.Generic;
using BELVIVAN.Word.Canvas;

namespace BELVIVAN.Word.Objects
{
    internal class RtfPathShape : RtfShape
    {
        private bool _curve;
        private List<RtfPolyPath> _polyPath;

        internal RtfPathShape(
            RtfObject owner) : base(owner, ShapeType.None)
        {
            _polyPath = new List<RtfPolyPath>();
        }

        public bool IsCurve => _curve;

        public void AddPolyLine(double x, double y)
        {
            var i = _polyPath.Count - 1;

            // A point equal to the last one after conversion to float is skipped, so adding (1.0,
            // 2.0) twice stores one entry.
            if (i < 0 || _polyPath[i].X != (float)x || _polyPath[i].Y != (float)y)
            {
                _polyPath.Add(new RtfPolyPath((float)x, (float)y));
            }
        }

        public void AddPolyCurve(double x, double y)
        {
            var i = _polyPath.Count - 1;

            if (i < 0 || _polyPath[i].X != (float)x || _polyPath[i].Y != (float)y)
            {
                _polyPath.Add(new RtfPolyPath((float)x, (float)y, true));
                _curve = true;
            }
        }

        internal void ApplyPath(bool closed)
        {
            // ApplyPath expects the owner to be an RtfDrawingCanvas.
            var om = Owner as RtfDrawingCanvas;

            // Later AddPoly calls do not change the array already passed to the canvas.
            var polyPath = _polyPath.ToArray();

            om.AddPolyShape(this, polyPath, closed);
        }

        internal bool Contains(System.Windows.Point[] pts)
        {
            // Two or fewer points give false before any bounds are computed.
            if(pts.Length <= 2)
            {
                return false;
            }
            double mx = double.MaxValue;
            double my = double.MaxValue;
            double nx = double.MinValue;
            double ny = double.MinValue;

            for(int i = 0; i < pts.Length; i++)
            {
                mx = Math.Min(pts[i].X, mx);
                nx = Math.Max(pts[i].X, nx);
                my = Math.Min(pts[i].Y, my);
                ny = Math.Max(pts[i].Y, ny);
            }
            float linewidth = LineWidth / 9525f;

            // Example: LineWidth 19050 gives a margin of 2, or 20 if the path is curved; a width
            // below 1 is raised to 1.
            linewidth = Math.Max(linewidth, 1f) * (_curve ? 10 : 1);

            // Each side of the points' bounding box must reach past the shape's matching edge,
            // allowing the margin.
            if(mx - linewidth <= Left && my - linewidth <= Top && nx + linewidth >= Right && ny + linewidth >= Bottom) 
            {
                return true;
            }
            
            return false;
        }  
    }
}
