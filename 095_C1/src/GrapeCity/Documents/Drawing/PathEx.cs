using C1.Win.Document.Util;
using C1.Win.Interop;
using GrapeCity.Documents.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace GrapeCity.Documents.Drawing
{
  /// <summary>
  /// Collects path segments into figures and passes each figure to the path sink
  /// only when the figure ends, so the result is valid only after the figure ends.
  /// 
  /// You can use next API with this class (where applicable):
  ///     public void SetFillMode(FillMode fillMode)
  ///     public void BeginFigure(PointF point)
  ///     public void EndFigure(FigureEnd figureEnd)
  ///     public void Close()
  ///     public void AddArc(ArcSegment arcSegment)
  ///     public void AddLine(PointF pointTo)
  ///     public void AddBezier(PointF p1, PointF p2, PointF endPoint)
  ///     public void AddQuadraticBezier(PointF p1, PointF endPoint)
  /// </summary>
  internal partial class PathEx : IDisposable
  {
    #region fields

    // You can use path to compute boundaries, but it will only work if some figures had been added before.
    public C1.Win.Document.Util.IPath Path;
    // all methods fit within new API similar to GDI.Net
    public IPathSink PathSink;

    /// <summary>
    /// Segments of the current figure are kept here until EndFigure sends them to the sink in one
    /// pass.
    /// </summary>
    List<IPathSegment> _segments = new List<IPathSegment>();
    PointF _startPoint;
    bool _figureStarted;
    /// <summary>
    /// Set only once a figure with at least one segment reaches the sink; GetBounds relies on it.
    /// </summary>
    bool _figuresAdded;
    bool _isClosed;

    #endregion fields

    #region init/destroy

    /// <summary>
    /// Opens the sink at once, so the path is open for writing for the whole life of this object.
    /// </summary>
    public PathEx(C1.Win.Document.Util.IPath path)
    {
      Path = path;
      PathSink = path.Open();                
    }

    ~PathEx()
    {
      Dispose(false);
    }

    /// <summary>
    /// Only the explicit Dispose releases the sink and path; the finalizer does nothing, since they
    /// may already be finalized. The sink is disposed before the path that opened it.
    /// </summary>
    protected void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (PathSink != null)
        {
          PathSink.Dispose();
          PathSink = null;
          Path.Dispose();
          Path = null;
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
    }

    #endregion init/destroy

    public bool IsClosed { get { return _isClosed; } }
    public bool FigureStarted { get { return _figureStarted; } }
    public bool FigureHasSegments{ get{ return _segments.Count > 0;} }

    /// <summary>
    /// The sink is closed at most once; later calls do nothing.
    /// </summary>
    public void Close()
    {
      if (!_isClosed)
      {
        PathSink.Close();
        _isClosed = true;
      }
    }

    public RectangleF GetBounds(System.Numerics.Matrix3x2 worldTransform)
    {
      // Before any figure has reached the sink, the path has nothing to measure, so an empty
      // rectangle is returned.
      if (_figuresAdded)
      {
        var rect = Path.GetBounds(worldTransform.ToC1Matrix());
        return new RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
      }

      return RectangleF.Empty;
    }

    public void SetFillMode(FillMode fillMode)
    {
      PathSink.SetFillMode(fillMode);
    }

    /// <summary>
    /// Only records the start point; nothing reaches the sink until EndFigure, so a new BeginFigure
    /// before EndFigure replaces the start point and keeps the segments already added.
    /// </summary>
    public void BeginFigure(PointF point)
    {
      _startPoint = point;
      _figureStarted = true;
    }

    public void EndFigure(FigureEnd figureEnd)
    {
      // A figure with no segments is dropped: no BeginFigure or EndFigure goes to the sink, but
      // the started flag is still cleared.
      var count = _segments.Count;
      if (count > 0)
      {
        // Every figure is begun as filled; the open or closed state comes only from figureEnd.
        PathSink.BeginFigure(_startPoint.ToC1Point(), FigureBegin.Filled);
        for (var i = 0; i < count; i++)
        {
          // Segments are sent in the order they were added; a segment of any other type is
          // skipped.
          var s = _segments[i];

          {
            var ls = s as LinePathSegment;
            if (ls != null)
            {
              PathSink.AddLine(ls.PointTo.ToC1Point());
              continue;
            }
          }
          {
            var bs = s as CubicBezierPathSegment;
            if (bs != null)
            {
              PathSink.AddBeizer(bs.P1.ToC1Point(), bs.P2.ToC1Point(), bs.EndPoint.ToC1Point());
              continue;
            }
          }
          {
            var qbs = s as QuadraticBezierPathSegment;
            if (qbs != null)
            {
              PathSink.AddQuadraticBeizer(qbs.P1.ToC1Point(), qbs.EndPoint.ToC1Point());
              continue;
            }
          }
          {
            var aps = s as ArcPathSegment;
            if (aps != null)
              PathSink.AddArc(aps.ArcSegment.ToC1ArcSegment());
          }
        }
        PathSink.EndFigure(figureEnd);
        _figuresAdded = true;
        // Segments are cleared only after a figure is sent; an empty list needs no clearing.
        _segments.Clear();
      }
      
      _figureStarted = false;
    }

    /// <summary>
    /// Drops the pending segments without sending anything to the sink.
    /// </summary>
    public void CancelFigure()
    {
      _segments.Clear();
      _figureStarted = false;
    }

    public void AddArc(C1.Win.Document.Util.ArcSegment arcSegment)
    {
      _segments.Add(new ArcPathSegment { ArcSegment = arcSegment });
    }

    public void AddLine(PointF pointTo)
    {
      _segments.Add(new LinePathSegment { PointTo = pointTo });
    }

    public void AddBezier(PointF p1, PointF p2, PointF endPoint)
    {
      _segments.Add(new CubicBezierPathSegment { P1 = p1, P2 = p2, EndPoint = endPoint });
    }

    public void AddQuadraticBezier(PointF p1, PointF endPoint)
    {
      _segments.Add(new QuadraticBezierPathSegment { P1 = p1, EndPoint = endPoint });
    }

    private class LinePathSegment : IPathSegment
    {
      public PointF PointTo;
    }

    private class CubicBezierPathSegment : IPathSegment
    {
      public PointF P1;
      public PointF P2;
      public PointF EndPoint;
    }

    private class QuadraticBezierPathSegment : IPathSegment
    {
      public PointF P1;
      public PointF EndPoint;
    }

    private class ArcPathSegment : IPathSegment
    {
      public C1.Win.Document.Util.ArcSegment ArcSegment;
    }
  }
}
