// The chart fragment's render engine, written from its callers (ChartBase.Draw, Chart.DrawInt): the chart
// engine of 018 (ChartRenderer, AxisRenderer, LegendRenderer, the plotters) draws through C1.Chart.IRenderEngine;
// this one draws on the document's C1Graphics (lines and figures as paths, text through its text layout).
using System;
using System.Collections.Generic;
using C1.Chart;
using C1.Win.Document.Util;

namespace C1.Win.Document.FlexChart
{
    internal class GraphicsRenderEngine : IRenderEngine, IDisposable
    {
        private C1Graphics _graphics;
        private bool _gdiCompatibleText;
        private System.Drawing.Color _strokeColor = System.Drawing.Color.Black;
        private double _strokeThickness = 1;
        private float[] _strokePattern;
        private System.Drawing.Color _fillColor = System.Drawing.Color.Transparent;
        private System.Drawing.Font _font = ChartBase.s_DefFont;
        private C1Graphics.Clip _clip;
        private C1TextLayout _textLayout;

        /// <summary>
        /// Draws on <paramref name="graphics"/>; <paramref name="gdiCompatibleText"/> lays the text out with GDI-compatible metrics.
        /// </summary>
        public GraphicsRenderEngine(C1Graphics graphics, bool gdiCompatibleText)
        {
            _graphics = graphics;
            _gdiCompatibleText = gdiCompatibleText;
        }

        public C1Graphics Graphics
        {
            get { return _graphics; }
        }

        #region IRenderEngine

        public void SetStroke(int color)
        {
            _strokeColor = System.Drawing.Color.FromArgb(color);
        }

        public void SetStroke(object brush)
        {
            _strokeColor = ToColor(brush, _strokeColor);
        }

        public void SetStrokeThickness(double thickness)
        {
            _strokeThickness = thickness;
        }

        public void SetStrokePattern(double[] pattern)
        {
            if (pattern == null || pattern.Length == 0)
            {
                _strokePattern = null;
                return;
            }
            _strokePattern = new float[pattern.Length];
            for (int i = 0; i < pattern.Length; i++)
                _strokePattern[i] = (float)pattern[i];
        }

        public void SetFill(int color)
        {
            _fillColor = System.Drawing.Color.FromArgb(color);
        }

        public void SetFill(object brush)
        {
            _fillColor = ToColor(brush, _fillColor);
        }

        public void SetFont(object font)
        {
            var f = font as System.Drawing.Font;
            if (f != null)
                _font = f;
        }

        public object SetOpacity(object brush, double opacity)
        {
            var color = ToColor(brush, System.Drawing.Color.Empty);
            if (color.IsEmpty)
                return brush;
            return System.Drawing.Color.FromArgb((int)Math.Round(Math.Max(0, Math.Min(1, opacity)) * color.A), color);
        }

        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            _graphics.DrawLine(x1, y1, x2, y2, _strokeColor, _strokeThickness, _strokePattern);
        }

        public void DrawLines(double[] xs, double[] ys)
        {
            if (xs == null || ys == null || Math.Min(xs.Length, ys.Length) < 2)
                return;
            using (var path = CreatePath(xs, ys, false))
                StrokePath(path);
        }

        public void DrawPolygon(double[] xs, double[] ys)
        {
            if (xs == null || ys == null || Math.Min(xs.Length, ys.Length) < 2)
                return;
            using (var path = CreatePath(xs, ys, true))
            {
                if (_fillColor.A != 0)
                    _graphics.FillPath(_fillColor, path);
                StrokePath(path);
            }
        }

        public void DrawImage(object source, double x, double y, double w, double h)
        {
            var image = source as C1Image;
            if (image != null)
                _graphics.DrawImage(image, new C1.Win.Interop.Rect(x, y, w, h), null, null);
        }

        public void DrawRect(double x, double y, double w, double h)
        {
            var bounds = new C1.Win.Interop.Rect(x, y, Math.Max(0, w), Math.Max(0, h));
            if (_fillColor.A != 0)
                _graphics.FillRectangle(_fillColor, bounds);
            if (_strokeColor.A != 0 && _strokeThickness > 0)
                _graphics.DrawRectangle(bounds, _strokeColor, _strokeThickness, _strokePattern);
        }

        public void DrawEllipse(double cx, double cy, double rx, double ry)
        {
            var bounds = new C1.Win.Interop.Rect(cx - rx, cy - ry, 2 * rx, 2 * ry);
            if (_fillColor.A != 0)
                _graphics.FillEllipse(_fillColor, bounds);
            if (_strokeColor.A != 0 && _strokeThickness > 0)
                _graphics.DrawEllipse(bounds, _strokeColor, _strokeThickness, _strokePattern);
        }

        public _Size MeasureString(string s)
        {
            var tl = LayOut(s, null);
            return new _Size(tl.Width, tl.Height);
        }

        public _Size MeasureString(string s, _Size layoutSize)
        {
            var tl = LayOut(s, layoutSize.Width);
            return new _Size(tl.Width, tl.Height);
        }

        public void DrawString(string s, _Point pos)
        {
            var tl = LayOut(s, null);
            tl.Draw(_graphics, pos.X, pos.Y);
        }

        public void DrawString(string s, _Rect area, TextWrapping textWrapping = TextWrapping.None)
        {
            var tl = LayOut(s, textWrapping == TextWrapping.None ? null : area.Width);
            using (_graphics.SetClip(new C1.Win.Interop.Rect(area.Left, area.Top, Math.Max(0, area.Width), Math.Max(0, area.Height))))
                tl.Draw(_graphics, area.Left, area.Top);
        }

        public void DrawStringRotated(string s, _Point pos, _Point center, double angle)
        {
            var tl = LayOut(s, null);
            var saved = _graphics.Transform;
            // Rotates by -angle degrees about the centre, before the current transform.
            double a = -angle * Math.PI / 180, cos = Math.Cos(a), sin = Math.Sin(a);
            var rotation = new C1.Win.Interop.Matrix(cos, sin, -sin, cos,
                center.X - center.X * cos + center.Y * sin, center.Y - center.X * sin - center.Y * cos);
            _graphics.Transform = rotation.Multiply(saved);
            try
            {
                tl.Draw(_graphics, pos.X, pos.Y - tl.Height);
            }
            finally
            {
                _graphics.Transform = saved;
            }
        }

        public void SetClipRect(_Rect? clipRect = null)
        {
            if (_clip != null)
            {
                _clip.Dispose();
                _clip = null;
            }
            if (clipRect.HasValue)
            {
                var r = clipRect.Value;
                _clip = _graphics.SetClip(new C1.Win.Interop.Rect(r.Left, r.Top, Math.Max(0, r.Width), Math.Max(0, r.Height)));
            }
        }

        public void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
        {
            var xs = new List<double> { cx };
            var ys = new List<double> { cy };
            AddArcPoints(xs, ys, cx, cy, radius, angle, sweep);
            DrawPolygon(xs.ToArray(), ys.ToArray());
        }

        public void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep)
        {
            var xs = new List<double>();
            var ys = new List<double>();
            AddArcPoints(xs, ys, cx, cy, radius, angle, sweep);
            AddArcPoints(xs, ys, cx, cy, innerRadius, angle + sweep, -sweep);
            DrawPolygon(xs.ToArray(), ys.ToArray());
        }

        #endregion

        public void Dispose()
        {
            SetClipRect(null);
            if (_textLayout != null)
            {
                _textLayout.Dispose();
                _textLayout = null;
            }
        }

        #region private

        private static System.Drawing.Color ToColor(object brush, System.Drawing.Color fallback)
        {
            if (brush is System.Drawing.Color)
                return (System.Drawing.Color)brush;
            if (brush is int)
                return System.Drawing.Color.FromArgb((int)brush);
            var solid = brush as System.Drawing.SolidBrush;
            if (solid != null)
                return solid.Color;
            var c1Solid = brush as C1SolidBrush;
            if (c1Solid != null)
                return c1Solid.Color;
            return fallback;
        }

        private IPath CreatePath(double[] xs, double[] ys, bool closed)
        {
            var path = _graphics.CreatePath();
            int n = Math.Min(xs.Length, ys.Length);
            using (var sink = path.Open())
            {
                sink.SetFillMode(FillMode.Alternate);
                sink.BeginFigure(new C1.Win.Interop.Point(xs[0], ys[0]), closed ? FigureBegin.Filled : FigureBegin.Hollow);
                for (int i = 1; i < n; i++)
                    sink.AddLine(new C1.Win.Interop.Point(xs[i], ys[i]));
                sink.EndFigure(closed ? FigureEnd.Closed : FigureEnd.Open);
                sink.Close();
            }
            return path;
        }

        private void StrokePath(IPath path)
        {
            if (_strokeColor.A != 0 && _strokeThickness > 0)
                _graphics.DrawPath(path, _strokeColor, _strokeThickness, _strokePattern);
        }

        /// <summary>
        /// Adds the points of an arc (angles in radians, as the chart engine passes them), one point per degree or less.
        /// </summary>
        private static void AddArcPoints(List<double> xs, List<double> ys, double cx, double cy, double radius, double angle, double sweep)
        {
            int steps = Math.Max(2, (int)Math.Ceiling(Math.Abs(sweep) * 180 / Math.PI));
            for (int i = 0; i <= steps; i++)
            {
                double a = angle + sweep * i / steps;
                xs.Add(cx + radius * Math.Cos(a));
                ys.Add(cy + radius * Math.Sin(a));
            }
        }

        private C1TextLayout LayOut(string s, double? maxWidth)
        {
            if (_textLayout == null)
                _textLayout = _graphics.CreateTextLayout();
            var tl = _textLayout;
            tl.Clear();
            tl.MaxWidth = maxWidth;
            tl.MaxHeight = null;
            tl.GdiCompatible = _gdiCompatibleText;
            tl.WordWrap = maxWidth.HasValue;
            tl.NewParagraph = true;
            tl.TextAlign = AlignHorzEnum.Near;
            tl.LinesAlign = AlignVertEnum.Top;
            var format = new C1TextFormat
            {
                FontName = _font.Name,
                FontSize = _font.SizeInPoints,
                FontWeight = _font.Bold ? C1FontWeight.Bold : C1FontWeight.Normal,
                FontStyle = _font.Italic ? C1FontStyle.Italic : C1FontStyle.Normal,
                FontStretch = C1FontStretch.Normal,
                TextDecoration = C1TextDecoration.None,
                BackColor = System.Drawing.Color.Transparent,
                ForeColor = _fillColor.A != 0 ? _fillColor : _strokeColor
            };
            tl.AddText(s ?? string.Empty, format);
            tl.MeasureLayout();
            return tl;
        }

        #endregion
    }
}
