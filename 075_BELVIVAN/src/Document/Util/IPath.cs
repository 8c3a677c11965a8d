/*
 * Declares the path-building contracts. An IPath opens an IPathSink, which takes a fill mode and
 * then figures. Each figure starts with BeginFigure, grows by arc, line and Bézier segments, and
 * ends with EndFigure. The quadratic call takes two points and the cubic call takes three. Both
 * interfaces are disposable, and GetBounds measures the path after a matrix is applied.
 */
using System;
using System.ComponentModel;

namespace BELVIVAN.Document.Util
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPath : IDisposable
    {
        IPathSink Open();
        System.Windows.Rect GetBounds(System.Windows.Media.Matrix matrix);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPathSink : IDisposable
    {
        void SetFillMode(FillMode fillMode);
        void BeginFigure(System.Windows.Point point, FigureBegin figureBegin);
        void EndFigure(FigureEnd figureEnd);
        void AddArc(ArcSegment arcSegment);
        void AddLine(System.Windows.Point pointTo);
        void AddBeizer(System.Windows.Point p1, System.Windows.Point p2, System.Windows.Point endPoint);
        void AddQuadraticBeizer(System.Windows.Point p1, System.Windows.Point p2);
        void Close();
    }
}
