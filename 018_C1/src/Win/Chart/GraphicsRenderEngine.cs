/*
 * Draws chart shapes and text onto a GDI+ Graphics. A current pen, solid brush, font, fill and
 * stroke brushes, dash pattern and clip rectangle are kept as state: the Set methods change it and
 * the Draw methods read it. SetGraphics must run first, because it supplies the Graphics and
 * creates the default pen, brush and font that later calls use through the null-forgiving
 * operator. When a clip rectangle is set, DrawLines(double[], double[]) splits the line through
 * ClippingEngine.CreateClippedPolyLines and DrawRect limits its fill to the intersection. Most
 * shape methods skip their fill or outline when the matching color's ARGB value is 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using C1.Chart;

using _Point = C1.Chart._Point;
using _Rect = C1.Chart._Rect;
using _Size = C1.Chart._Size;

#nullable enable

namespace C1.Win.Chart
{
	/// <summary>
	/// Provides a <see cref="IRenderEngine"/> implementation for the desktop Windows environment.
	/// </summary>
	internal class GraphicsRenderEngine : IRenderEngine2, IRenderEngine, IDisposable
	{
		/// <summary>
		/// Holds a Graphics only after SetGraphics has been called.
		/// </summary>
		private Graphics _g = null!;
		private Pen? _pen;
		private SolidBrush? _brush;
		private Font? _font;
		/// <summary>
		/// True only for the default font created in SetGraphics; fonts passed to SetFont are never
		/// disposed here.
		/// </summary>
		private bool _disposeFont;
		private Brush? _strokeBrush;
		/// <summary>
		/// Used for fills and, first, for text; SetFill(int) points it at _brush, so later color
		/// changes to _brush also apply to it.
		/// </summary>
		private Brush? _fillBrush;
		/// <summary>
		/// Kept so that SetStroke(int), which builds a new pen, can apply the current dash pattern
		/// again.
		/// </summary>
		private float[]? _strokePattern;
		/// <summary>
		/// Also applied to the Graphics by SetClipRect; this copy drives the explicit clipping in
		/// DrawLines and DrawRect.
		/// </summary>
		private _Rect? _clipRect;

		/// <summary>
		/// Gets the underlying <see cref="Graphics"/>.
		/// </summary>
		public Graphics Graphics => _g;

		#region IRenderEngine Members

		/// <summary>
		/// Replaces the pen instead of recoloring it, keeping the old width (1 if there was no pen)
		/// and the current dash pattern.
		/// </summary>
		public void SetStroke(int color)
		{
			float width = 1;
			if (_pen != null)
			{
				width = _pen.Width;
				_pen.Dispose();
			}
			_pen = new Pen(Color.FromArgb(color))
			{
				LineJoin = System.Drawing.Drawing2D.LineJoin.Round
			};
			if (_strokePattern != null)
			{
				_pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
				_pen.DashPattern = _strokePattern;
			}
			_pen.Width = width;
		}

		public void SetStrokeThickness(double thickness)
		{
			// Needs an existing pen, from SetGraphics or SetStroke.
			_pen!.Width = (float)thickness;
		}

		public void SetStrokePattern(double[] pattern)
		{
			// Values are converted to float for Pen.DashPattern; a null pattern switches the pen
			// back to solid.
			if (pattern != null)
			{
				var count = pattern.Length;
				_strokePattern = new float[count];
				for (var i = 0; i < count; i++)
				{
					_strokePattern[i] = (float)pattern[i];
				}
			}
			else
			{
				_strokePattern = null;
			}
			if (_pen != null)
			{
				if (_strokePattern != null)
				{
					_pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
					_pen.DashPattern = _strokePattern;
				}
				else
				{
					_pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
				}
			}
		}

		public void SetFill(int color)
		{
			// Changes the shared _brush, so any earlier SetFill(int) color is overwritten as well.
			_brush!.Color = Color.FromArgb(color);
			_fillBrush = _brush;
		}

		public object? SetOpacity(object? brush, double opacity)
		{
			return RenderUtils.SetOpacity(brush, opacity);
		}

		public void SetFont(object? font)
		{
			var f = font as Font;
			if (f != null)
			{
				// Only a font this engine created is disposed; the caller keeps ownership of the
				// new font.
				if (_font != null && _disposeFont)
				{
					_font.Dispose();
				}
				_font = f;
				_disposeFont = false;
			}
		}

		public void SetStroke(object? brush)
		{
			// An int is treated as ARGB and leaves _strokeBrush unchanged. A SolidBrush gives its
			// color to the pen. Any other value clears _strokeBrush and makes the pen transparent.
			if (brush is int)
			{
				SetStroke((int)brush);
			}
			else
			{
				_strokeBrush = brush as SolidBrush;
				if (_strokeBrush != null)
				{
					SetStroke(((SolidBrush)_strokeBrush).Color.ToArgb());
				}
				else
				{
					// DrawPolygon then skips its outline.
					_pen!.Color = Color.Transparent;
				}
			}
		}

		public void SetFill(object? brush)
		{
			if (brush is int)
			{
				SetFill((int)brush);
			}
			else
			{
				// Anything that is not a Brush gives null, which turns fills off and lets text
				// fall back to the stroke brush.
				_fillBrush = brush as Brush;
			}
		}

		public void SetGraphics(Graphics g)
		{
			_g = g;
			// Defaults are created only once; later calls only swap the Graphics and keep the
			// current pen, brush and font.
			if (_pen == null)
			{
				_pen = new Pen(Color.Black);
			}
			if (_brush == null)
			{
				_brush = new SolidBrush(Color.Gray);
			}
			if (_font == null)
			{
				_font = new Font(FontFamily.GenericSansSerif, 10);
				_disposeFont = true;
			}
		}

		public void DrawLine(double x1, double y1, double x2, double y2)
		{
			_g.DrawLine(_pen!, (float)x1, (float)y1, (float)x2, (float)y2);
		}

		public void DrawLines(double[] xs, double[] ys)
		{
			int count = xs.Length;
			// Fewer than two points draw nothing.
			if (count < 2) return;
			// Each visible run is drawn separately; a line that leaves the rectangle and comes
			// back gives two polylines.
			if (_clipRect != null)
			{
				// create clipped polylines
				foreach (var points in ClippingEngine.CreateClippedPolyLines(
					xs, ys, _clipRect.Value))
				{
					// draw polyline
					_g.DrawLines(_pen!, points);
				}
			}
			else
			{
				// create points
				var pts = new PointF[count];
				for (int i = 0; i < count; i++)
				{
					var x = (float)xs[i];
					var y = (float)ys[i];
					pts[i] = new PointF(x, y);
				}
				// draw polyline
				_g.DrawLines(_pen!, pts);
			}
		}

		public void DrawLines(IList<double> xs, IList<double> ys)
		{
			int count = xs.Count;
			if (count < 2) return;

			// Points are drawn in chunks of up to 2001 that share one end point, because i moves
			// to end. For 4500 points the chunks are 0–2000, 2000–4000 and 4000–4499, and the loop
			// ends at i = 4499.
			if (count > 2000)
			{
				// Avoid System.OutOfMemoryException when drawning long lines.
				PointF[] pts = new PointF[2001];
				for (int i = 0; i < count - 1;)
				{
					int end = i + 2000;
					if (end >= count)
					{
						end = count - 1;
						// The last chunk gets an array sized to the points that are left.
						pts = new PointF[end - i + 1];
					}
					for (int k = 0; k < pts.Length; k++)
					{
						pts[k] = new PointF((float)xs[i + k], (float)ys[i + k]);
					}
					_g.DrawLines(_pen!, pts);
					i = end;
				}
			}
			else
			{
				PointF[] pts = new PointF[count];
				for (int i = 0; i < count; i++)
				{
					pts[i] = new PointF((float)xs[i], (float)ys[i]);
				}
				_g.DrawLines(_pen!, pts);
			}
		}

		public void DrawPolygon(double[] xs, double[] ys)
		{
			// Any exception in the block is discarded and the method returns normally.
			try
			{
				int count = xs.Length;
				if (count < 2) return;
				PointF[] pts = new PointF[count];
				for (int i = 0; i < count; i++)
				{
					pts[i] = new PointF((float)xs[i], (float)ys[i]);
				}
				// The fill uses _fillBrush if there is one; the outline is skipped only for a
				// transparent pen.
				if (_fillBrush != null)
				{
					_g.FillPolygon(_fillBrush, pts);
				}
				if (_pen!.Color != Color.Transparent)
				{
					_g.DrawPolygon(_pen, pts);
				}
			}
			catch { }
		}

		public void DrawImage(object source, double x, double y, double w, double h)
		{
			// draw image
			var img = source as Image;
			if (img != null)
			{
				// Position and size are cut to whole pixels.
				_g.DrawImage(img, (int)x, (int)y, (int)w, (int)h);
			}
		}

		public void DrawRect(double x, double y, double w, double h)
		{
			// The fill test reads the color of _brush, not of _fillBrush.
			var fillClr = _brush!.Color.ToArgb();
			var clr = _pen!.Color.ToArgb();
			if (this._clipRect != null)
			{
				_Rect rectOut;
				// Only the top-left and bottom-right corners are tested. A rectangle that sticks
				// out is filled only where it meets the clip, its outline is drawn at full size
				// under the Graphics clip, and an empty intersection draws nothing.
				if (!(this._clipRect.Value.Contains(x, y) && this._clipRect.Value.Contains(x + w, y + h)))
				{
					var clippedRect = new _Rect(x, y, w, h);
					rectOut = _Rect.Intersect(this._clipRect.Value, clippedRect);
					if (rectOut != _Rect.Empty)
					{
						if (fillClr != 0 && _fillBrush != null)
							_g.FillRectangle(_fillBrush, (float)rectOut.Left, (float)rectOut.Top, (float)rectOut.Width, (float)rectOut.Height);
						if (clr != 0)
						{
							try
							{
								_g.DrawPolygon(_pen, new PointF[] {
										new PointF((float)x, (float)y),
										new PointF((float)(x+w), (float)y),
										new PointF((float)(x+w), (float)(y+h)),
										new PointF((float)x, (float)(y+h))});
							}
							catch { }
						}
					}
					// Skips the unclipped drawing below.
					return;
				}
			}

			if (fillClr != 0 && _fillBrush != null)
				_g.FillRectangle(_fillBrush, (float)x, (float)y, (float)w, (float)h);
			if (clr != 0)
				_g.DrawRectangle(_pen, (float)x, (float)y, (float)w, (float)h);
		}

		public void DrawEllipse(double cx, double cy, double rx, double ry)
		{
			// Converts center and radii to a bounding box, e.g. cx 10, rx 4 gives x 6, width 8.
			float x = (float)(cx - rx);
			float y = (float)(cy - ry);
			float w = (float)(2 * rx);
			float h = (float)(2 * ry);
			if (_brush!.Color.ToArgb() != 0 && _fillBrush != null)
				_g.FillEllipse(_fillBrush, x, y, w, h);
			if (_pen!.Color.ToArgb() != 0)
				_g.DrawEllipse(_pen, x, y, w, h);
		}

		public void DrawRects(_Rect[] rects)
		{
			var c = rects.Length;
			var rr = new RectangleF[c];
			for (int i = 0; i < c; i++)
			{
				var r = rects[i];
				rr[i] = new RectangleF((float)r.Left, (float)r.Top, (float)r.Width, (float)r.Height);
			}
			// Outlines only; rectangles are not filled.
			_g.DrawRectangles(_pen!, rr);
		}

		public _Size MeasureString(string s)
		{
			// NOTE: did not use MeasureCharacterRanges here since there were weird glitches
			// when using fonts with non-equal spacing.
			var size = _g.MeasureString(s, _font!);
			return new _Size(size.Width, size.Height);
		}

		public _Size MeasureString(string s, _Size layoutSize)
		{
			// https://msdn.microsoft.com/en-us/library/system.drawing.graphics.measurestring.aspx
			var size = _g.MeasureString(s, _font!, new SizeF((float)layoutSize.Width, (float)layoutSize.Height));
			return new _Size(size.Width, size.Height);
		}

		public void DrawString(string s, _Point pos)
		{
			// Text uses the fill brush, falling back to the stroke brush, and nothing is drawn if
			// both are null.
			var brush = _fillBrush ?? _strokeBrush;
			if (brush != null)
				_g.DrawString(s, _font!, brush, (float)pos.X, (float)pos.Y);
		}

		public void DrawString(string s, _Rect area, TextWrapping textWrapping = TextWrapping.None)
		{
			var brush = _fillBrush ?? _strokeBrush;
			if (brush != null)
				_g.DrawString(s, _font!, brush, new RectangleF((float)area.Left, (float)area.Top, (float)area.Width, (float)area.Height));
		}

		public void DrawStringRotated(string s, _Point pos, _Point center, double angle)
		{
			var brush = _fillBrush ?? _strokeBrush;
			if (brush != null)
			{
				// Rotates by -angle degrees about center and lifts y by the measured height, so
				// pos marks the bottom-left of the text. ResetTransform then sets the identity
				// transform rather than restoring any earlier one.
				using var mat = new System.Drawing.Drawing2D.Matrix();
				var size = _g.MeasureString(s, _font!);
				mat.RotateAt(-(float)angle, new PointF((float)center.X, (float)center.Y));
				_g.Transform = mat;
				_g.DrawString(s, _font!, brush, (float)pos.X, (float)pos.Y - size.Height);
				_g.ResetTransform();
			}
		}

		public void SetClipRect(_Rect? clipRect)
		{
			// Passing null removes clipping from both this engine and the Graphics.
			this._clipRect = clipRect;
			if (clipRect != null)
			{
				_Rect clip = clipRect.Value;
				_g.SetClip(new RectangleF((float)clip.Left, (float)clip.Top, (float)clip.Width, (float)clip.Height));
			}
			else
			{
				_g.ResetClip();
			}
		}

		public void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
		{
			// Radii below 1 draw nothing. Angles come in radians and become degrees (π/2 gives
			// 90), and gRadius is the diameter.
			if (radius < 1) return;

			float gStartAngle = (float)(angle * (180 / Math.PI));
			float gSweepAngle = (float)(sweep * (180 / Math.PI));
			float gRadius = (float)(radius * 2);
			if (_brush!.Color.ToArgb() != 0 && _fillBrush != null)
				_g.FillPie(_fillBrush, (float)(cx - radius), (float)(cy - radius), gRadius, gRadius, gStartAngle, gSweepAngle);
			if (_pen!.Color.ToArgb() != 0)
			{
				// A full sweep is outlined as an ellipse so no radius lines are drawn. Miter joins
				// are used for the outline, and the previous join is restored afterwards.
				var full = sweep == 2 * Math.PI;
				var lj = _pen.LineJoin;
				_pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Miter;
				if (full)
					_g.DrawEllipse(_pen, (float)(cx - radius), (float)(cy - radius), gRadius, gRadius);
				else
					_g.DrawPie(_pen, (float)(cx - radius), (float)(cy - radius), gRadius, gRadius, gStartAngle, gSweepAngle);
				_pen.LineJoin = lj;
			}
		}

		public void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep)
		{
			if (radius < 1) return;

			float gStartAngle = (float)(angle * (180 / Math.PI));
			float gSweepAngle = (float)(sweep * (180 / Math.PI));
			float gRadius = (float)(radius * 2);
			float gInnerRadius = (float)(innerRadius * 2);

			// The path runs from inner start to outer start, along the outer arc, from outer end
			// to inner end, then back along the inner arc with a negative sweep before closing.
			var startOut = new PointF((float)cx, (float)cy);
			startOut.X += (float)(radius * Math.Cos(angle));
			startOut.Y += (float)(radius * Math.Sin(angle));

			double endAngle = angle + sweep;
			var endOut = new PointF((float)cx, (float)cy);
			endOut.X += (float)(radius * Math.Cos(endAngle));
			endOut.Y += (float)(radius * Math.Sin(endAngle));

			var endInner = new PointF((float)cx, (float)cy);
			endInner.X += (float)(innerRadius * Math.Cos(endAngle));
			endInner.Y += (float)(innerRadius * Math.Sin(endAngle));

			var startInner = new PointF((float)cx, (float)cy);
			startInner.X += (float)(innerRadius * Math.Cos(angle));
			startInner.Y += (float)(innerRadius * Math.Sin(angle));

			using (var path = new System.Drawing.Drawing2D.GraphicsPath())
			{
				path.StartFigure();
				path.AddLine(startInner, startOut);
				path.AddArc((float)(cx - radius), (float)(cy - radius), gRadius, gRadius, gStartAngle, gSweepAngle);
				path.AddLine(endOut, endInner);
				path.AddArc((float)(cx - innerRadius), (float)(cy - innerRadius), gInnerRadius, gInnerRadius, gStartAngle + gSweepAngle, -gSweepAngle);
				path.CloseFigure();

				if (_brush!.Color.ToArgb() != 0 && _fillBrush != null)
					_g.FillPath(_fillBrush, path);
				if (_pen!.Color.ToArgb() != 0)
					_g.DrawPath(_pen, path);
			}
		}

		/// <summary>
		/// The font is disposed only when this engine created it; _fillBrush may still refer to the
		/// disposed _brush.
		/// </summary>
		public void Dispose()
		{
			if (this._pen != null)
			{
				this._pen.Dispose();
				this._pen = null;
			}
			if (this._brush != null)
			{
				this._brush!.Dispose();
				this._brush = null;
			}
			if (this._font != null)
			{
				if (this._disposeFont)
				{
					this._font.Dispose();
				}
				this._font = null;
			}
		}

		#endregion
	}
}
