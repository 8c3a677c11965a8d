// Written for the build from the calls of the metafile converter (src/PdfMetafileConverter.cs): GDI's path
// brackets. Between BeginPath and EndPath the Draw calls add their outlines to the path (C1PdfDocument.Shapes.cs,
// DrawLine, DrawRectangle) and nothing is painted; the path is kept apart from the page's content (which the converter
// writes clips into meanwhile) until FillStroke strokes, fills or clips with it, with the pen and brush SetResources
// gave. A clip path stays in force, in a marked-content block, until the converter closes it ("Q EMC") on RestoreDC.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

namespace C1.Pdf
{
    public partial class C1PdfDocument
    {
        PdfPathState _pathState = PdfPathState.None;
        StringBuilder _pathOps;
        PointF? _lastPathPoint;
        PointF _figureStart;
        FillMode _pathFillMode = FillMode.Alternate;
        Pen _pathPen;
        Brush _pathBrush;

        /// <summary>The rectangle the path under construction is, when it is one rectangle and nothing else.</summary>
        internal RectangleF _clipRectPath;

        /// <summary>Whether a clip path's block ("/Clip BMC q ... W n") is open on the page.</summary>
        internal bool _stopPathClip;

        /// <summary>Where the path is: none, under construction (Building, also named Constructing), or ended and not yet painted.</summary>
        internal PdfPathState PathState
        {
            get { return _pathState; }
        }

        /// <summary>Starts a path, dropping one that was not painted.</summary>
        internal void BeginPath()
        {
            _pathOps = new StringBuilder();
            _pathState = PdfPathState.Building;
            _lastPathPoint = null;
            _clipRectPath = RectangleF.Empty;
        }

        /// <summary>Ends the path under construction; it waits for FillStroke.</summary>
        internal void EndPath()
        {
            if (_pathState == PdfPathState.Building)
                _pathState = PdfPathState.Ended;
        }

        /// <summary>Closes the figure under construction with a line back to its start.</summary>
        internal void CloseFigure()
        {
            if (_pathState != PdfPathState.Building || _lastPathPoint == null)
                return;
            _pathOps.Append("h\r\n");
            _lastPathPoint = _figureStart;
        }

        /// <summary>The next outline added to the path starts a figure of its own (the current point moved).</summary>
        internal void RestartPathInternal()
        {
            _lastPathPoint = null;
        }

        /// <summary>Sets which parts of a path that crosses itself FillStroke fills.</summary>
        internal void SetFillMode(FillMode mode)
        {
            _pathFillMode = mode;
        }

        /// <summary>Sets the pen FillStroke strokes with (null: no stroke).</summary>
        internal void SetResources(Pen pen)
        {
            _pathPen = pen;
        }

        /// <summary>Sets the brush FillStroke fills with (null: no fill).</summary>
        internal void SetResources(Brush brush)
        {
            _pathBrush = brush;
        }

        /// <summary>Sets the pen and the brush FillStroke strokes and fills with.</summary>
        internal void SetResources(Pen pen, Brush brush)
        {
            _pathPen = pen;
            _pathBrush = brush;
        }

        /// <summary>Paints the path (closing its last figure first when <paramref name="close"/>) and drops it.</summary>
        internal void FillStroke(bool close, bool fill, bool stroke)
        {
            FillStrokeInternal(close, fill, stroke, _pathFillMode, false);
        }

        /// <summary>Paints the path, or with <paramref name="clip"/> makes it the clip, and drops it.</summary>
        internal void FillStroke(bool close, bool fill, bool stroke, bool clip)
        {
            FillStrokeInternal(close, fill, stroke, _pathFillMode, clip);
        }

        /// <summary>
        /// Ends the path: fills and strokes it, or clips with it, by the fill mode; with none of them it is dropped.
        /// </summary>
        internal void FillStrokeInternal(bool close, bool fill, bool stroke, FillMode mode, bool clip)
        {
            string ops = _pathOps != null ? _pathOps.ToString() : string.Empty;
            _pathOps = null;
            _pathState = PdfPathState.None;
            _lastPathPoint = null;
            if (ops.Length == 0)
                return;
            if (close)
                ops += "h\r\n";
            bool evenOdd = mode == FillMode.Alternate;
            if (clip)
            {
                // A new clip path replaces the one in force.
                if (_stopPathClip)
                    Write("Q EMC\r\n");
                Write("/Clip BMC\r\nq\r\n");
                Write(ops);
                Write(evenOdd ? "W* n\r\n" : "W n\r\n");
                _stopPathClip = true;
                return;
            }
            fill &= _pathBrush != null;
            stroke &= _pathPen != null;
            if (!fill && !stroke)
                return;
            BeginDraw();
            if (stroke)
                WritePen(_pathPen);
            if (fill)
                WriteColor(BrushColor(_pathBrush), false);
            Write(ops);
            string op = fill && stroke ? "B" : fill ? "f" : "S";
            Write((fill && evenOdd ? op + "*" : op) + "\r\n");
            EndDraw();
        }

        /// <summary>
        /// Adds a rectangle to the path under construction, which is then that rectangle if it held nothing else;
        /// false when no path is under construction.
        /// </summary>
        bool AddRectangleToPath(RectangleF rc)
        {
            if (_pathState != PdfPathState.Building)
                return false;
            bool first = _pathOps.Length == 0;
            var outline = new StringBuilder();
            AppendRoundRectangle(outline, rc, SizeF.Empty);
            AddToPath(outline);
            if (first)
                _clipRectPath = rc;
            return true;
        }

        /// <summary>
        /// Adds an outline to the path under construction; false when no path is under construction.
        /// </summary>
        bool AddToPath(StringBuilder outline)
        {
            if (_pathState != PdfPathState.Building)
                return false;
            _pathOps.Append(outline.ToString());
            _clipRectPath = RectangleF.Empty;
            return true;
        }
    }
}
