using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using C1.Pdf;
using C1.Pdf.Reader;
using Xunit;

namespace Pdf.Tests
{
    /// <summary>
    /// Keeps each painted path with its fill rule (null: stroked only).
    /// </summary>
    class PathCollector : PdfPageParserBase
    {
        public readonly List<KeyValuePair<PdfPath, PdfFillRule?>> Paths = new List<KeyValuePair<PdfPath, PdfFillRule?>>();

        public PathCollector(PdfPage page) : base(page, 72, 72) { }

        protected override void DrawPath(PdfPath path, bool stroke, PdfFillRule? fillRule)
        {
            Paths.Add(new KeyValuePair<PdfPath, PdfFillRule?>(path.Clone(), fillRule));
        }
    }

    /// <summary>
    /// The shapes the metafile converter draws metafile records with.
    /// </summary>
    public class ShapeTests
    {
        static PathCollector Collect(C1PdfDocument doc)
        {
            var ms = new MemoryStream();
            doc.Save(ms);
            var parser = new PdfParser();
            parser.Parse(new MemoryStream(ms.ToArray()));
            var collector = new PathCollector(parser.Pages[0]);
            collector.Execute();
            return collector;
        }

        [Fact]
        public void DrawsPieFromCentreAlongTheArcAndNothingForANullBrushOrPen()
        {
            var doc = new C1PdfDocument();
            // A quarter pie from 0 to 90 degrees (clockwise on the page) of the ellipse in 100,100 200x100.
            doc.FillPie(Brushes.Red, new RectangleF(100, 100, 200, 100), 0, 90);
            doc.FillPie(null, new RectangleF(100, 100, 200, 100), 0, 90);
            // GDI's null brush and pen (the converter passes them on) paint nothing.
            doc.FillRectangle(null, new RectangleF(100, 100, 200, 100));
            doc.DrawRectangle(null, new RectangleF(100, 100, 200, 100));
            var paths = Collect(doc).Paths;
            var pie = paths.Single().Key.SubPaths.Single();
            // In PDF space (origin at the bottom left of the 792 pt page): from the centre 200,150 to the arc's
            // start 300,150, then one curve to its end at the bottom of the ellipse, 200,200.
            Assert.True(pie.Closed);
            Assert.Equal(new[] { 200.0, 642.0 }, new[] { pie.X, pie.Y });
            var line = (PdfLineSubPathSegment)pie.Segments[0];
            Assert.Equal(new[] { 300.0, 642.0 }, new[] { line.X, line.Y });
            var arc = (PdfBezierSubPathSegment)pie.Segments.Single(s => s is PdfBezierSubPathSegment);
            Assert.Equal(200.0, arc.X3, 3);
            Assert.Equal(592.0, arc.Y3, 3);
            Assert.Equal(2, pie.Segments.Count);
        }

        [Fact]
        public void StartsANewSubpathAtTheStartOfAClosedOne()
        {
            var doc = new C1PdfDocument();
            // A line after h, with no m before it.
            doc.Write("10 20 m 100 20 l 100 100 l h 50 50 l S\r\n");
            var subPaths = Collect(doc).Paths.Single().Key.SubPaths;
            Assert.Equal(2, subPaths.Count);
            Assert.Equal(new[] { 10.0, 20.0 }, new[] { subPaths[1].X, subPaths[1].Y });
            Assert.Single(subPaths[1].Segments);
        }

        [Fact]
        public void EndsAYCurveAtItsSecondControlPoint()
        {
            var doc = new C1PdfDocument();
            doc.Write("0 0 m 10 20 30 40 y S\r\n");
            var curve = (PdfBezierSubPathSegment)Collect(doc).Paths.Single().Key.SubPaths.Single().Segments.Single();
            Assert.Equal(new[] { 10.0, 20.0, 30.0, 40.0, 30.0, 40.0 }, new[] { curve.X1, curve.Y1, curve.X2, curve.Y2, curve.X3, curve.Y3 });
        }

        [Fact]
        public void FillsAPathByItsFillMode()
        {
            var doc = new C1PdfDocument();
            using (var path = new GraphicsPath(FillMode.Alternate))
            {
                path.AddRectangle(new RectangleF(100, 100, 100, 100));
                path.AddEllipse(new RectangleF(120, 120, 60, 60));
                doc.FillPath(Brushes.Blue, path);
                path.FillMode = FillMode.Winding;
                doc.FillPath(Brushes.Blue, path);
            }
            var paths = Collect(doc).Paths;
            Assert.Equal(new PdfFillRule?[] { PdfFillRule.EvenOdd, PdfFillRule.Nonzero }, paths.Select(p => p.Value).ToArray());
            Assert.Equal(2, paths[0].Key.SubPaths.Count);
            Assert.True(paths[0].Key.SubPaths.All(s => s.Closed));
        }
    }
}
