/*
 * Wraps an IPath and the sink it opens, buffering each figure's lines, curves and arcs in a list
 * until EndFigure replays them into the sink in order. Calls run per figure as BeginFigure, then
 * segment additions, then EndFigure or CancelFigure. Close closes the sink once, and Dispose
 * releases the sink and then the path.
 */
using BELVIVAN.Document.Util;
using System;
using System.Windows;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using System.IO;

namespace GrapeCity.Documents.Drawing
{
    internal partial class PathEx : IDisposable
    {
        public IPath Path;
        public IPathSink PathSink;

        /// <summary>
        /// Start point recorded by BeginFigure and sent to the sink only when EndFigure finds
        /// buffered segments.
        /// </summary>
        PointF _startPoint;
        List<IPathSegment> _segments = new List<IPathSegment>();
        bool _figureStarted;
        /// <summary>
        /// Set once any figure reaches the sink; GetBounds returns an empty rectangle until then.
        /// </summary>
        bool _figuresAdded;
        bool _isClosed;

        public PathEx(IPath path)
        {
            Path = path;
            PathSink = path.Open();
        }

        ~PathEx()
        {
            Dispose(false);
        }

        /// <summary>
        /// Only the explicit Dispose releases anything, because the finalizer's call with false
        /// does nothing. Nulling PathSink makes a second Dispose a no-op.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing && PathSink != null)
            {
                PathSink.Dispose();
                PathSink = null;
                Path.Dispose();
                Path = null;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        public bool IsClosed
        {
            get { return _isClosed; }
        }

        public bool FigureStarted
        {
            get { return _figureStarted; }
        }

        public bool FigureHasSegments
        {
            get { return _segments.Count > 0; }
        }

        public void Close()
        {
            // Guards against closing the sink twice.
            if (!_isClosed)
            {
                this.PathSink.Close();
                _isClosed = true;
            }
        }

        public RectangleF GetBounds(System.Numerics.Matrix3x2 worldTransform)
        {
            if (_figuresAdded)
            {
                var rect = this.Path.GetBounds(worldTransform.ToC1Matrix());
                return new RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
            }
            else
                return System.Drawing.RectangleF.Empty;
        }

        public void SetFillMode(FillMode fillMode)
        {
            this.PathSink.SetFillMode(fillMode);
        }

        public void BeginFigure(PointF point)
        {
            _startPoint = point;
            _figureStarted = true;
        }

        /// <summary>
        /// Example: BeginFigure at (0,0), then AddLine to (10,0) and AddLine to (10,10), makes this
        /// emit a figure starting at (0,0) with two lines and then clear the buffer. With no
        /// buffered segments nothing reaches the sink, yet the figure still counts as ended.
        /// </summary>
        public void EndFigure(FigureEnd figureEnd)
        {
            int count = _segments.Count;
            if (count > 0)
            {
                // Every figure begins as Filled; only the end kind comes from the caller.
                PathSink.BeginFigure(_startPoint.ToC1Point(), BELVIVAN.Document.Util.FigureBegin.Filled);
                for (int i = 0; i < count; i++)
                {
                    var segment = _segments[i];
                    if (segment is LinePathSegment line)
                    {
                        PathSink.AddLine(line.PointTo.ToC1Point());
                    }
                    else if (segment is CubicBezierPathSegment cb)
                    {
                        PathSink.AddBeizer(cb.P1.ToC1Point(), cb.P2.ToC1Point(), cb.EndPoint.ToC1Point());
                    }
                    else if (segment is QuadraticBezierPathSegment qb)
                    {
                        PathSink.AddQuadraticBeizer(qb.P1.ToC1Point(), qb.EndPoint.ToC1Point());
                    }
                    else if (segment is ArcPathSegment arc)
                    {
                        PathSink.AddArc(arc.ArcSegment.ToC1ArcSegment());
                    }
                }
                PathSink.EndFigure(figureEnd);
                _figuresAdded = true;

                // Clearing lets the next figure start with an empty buffer; the start point stays
                // until BeginFigure overwrites it.
                _segments.Clear();
            }
            _figureStarted = false;
        }

        /// <summary>
        /// Drops buffered segments without touching the sink, so a cancelled figure never appears
        /// in the path.
        /// </summary>
        public void CancelFigure()
        {
            _segments.Clear();
            _figureStarted = false;
        }

        /// <summary>
        /// The Add methods only append to the buffer and do not check FigureStarted.
        /// </summary>
        public void AddArc(ArcSegment arcSegment)
        {
            _segments.Add(new ArcPathSegment() { ArcSegment = arcSegment });
        }

        public void AddLine(PointF pointTo)
        {
            _segments.Add(new LinePathSegment() { PointTo = pointTo });
        }

        public void AddBezier(PointF p1, PointF p2, PointF endPoint)
        {
            _segments.Add(new CubicBezierPathSegment() { P1 = p1, P2 = p2, EndPoint = endPoint });
        }

        public void AddQuadraticBezier(PointF p1, PointF endPoint)
        {
            _segments.Add(new QuadraticBezierPathSegment() { P1 = p1, EndPoint = endPoint });
        }

        /// <summary>
        /// Buffered segment records, which EndFigure tells apart by type.
        /// </summary>
        class LinePathSegment : IPathSegment
        {
            public PointF PointTo;
        }

        class CubicBezierPathSegment : IPathSegment
        {
            public PointF P1, P2, EndPoint;
        }

        class QuadraticBezierPathSegment : IPathSegment
        {
            public PointF P1, EndPoint;
        }

        class ArcPathSegment : IPathSegment
        {            
            public ArcSegment ArcSegment;
        }
    }
}
