/*
 * Drawing and text-fitting helpers built on an IRenderEngine. They place text at a point or in an
 * area by alignment codes, rotate it about a center or lay it along an arc, draw bordered
 * backgrounds, fit strings by ellipsis or word wrap, and draw symbol markers. The engine holds
 * state: each helper first sets fill, stroke and thickness from a style and only then draws. For
 * that reason the border style is applied and drawn before the text style replaces it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using _Point = System.Windows.Point;
using _Rect = System.Windows.Rect;
using Ext = BELVIVAN.Chart.Extensions;
using _Size = System.Windows.Size;

namespace C1.Chart
{
	using SmartAssembly.Attributes;

	[DoNotObfuscateType]
	internal class RenderUtils
	{
		/// <summary>
		/// halign 1 centers the text on pos.X, 2 puts its right edge there, and any other value
		/// makes pos the left edge; valign works the same vertically. Example: 40×10 text at (100,
		/// 50) with halign 1 and valign 2 gets bounds (80, 40, 40, 10). The optional test sees
		/// these bounds first, and if it returns false nothing is drawn and Rect.Empty is returned.
		/// </summary>
		public static _Rect RenderText(IRenderEngine engine, string text, _Point pos, int halign, int valign, _Style style = null, _Style bdrStyle = null, Func<_Rect, bool> test = null)
		{
			var sz = engine.MeasureString(text);
			var x = pos.X;
			var y = pos.Y;
			switch (halign)
			{
				case 1:
					x -= 0.5 * sz.Width;
					break;

				case 2:
					x -= sz.Width;
					break;
			}

			switch (valign)
			{
				case 1:
					y -= 0.5 * sz.Height;
					break;

				case 2:
					y -= sz.Height;
					break;
			}

			var labelBounds = new _Rect(x, y, sz.Width, sz.Height);
			var valueOk = true;
			if (test != null) valueOk = test(labelBounds);
			if (valueOk)
			{
				if (bdrStyle != null)
				{
					// The border extends 2 units past the text on every side, giving (78, 38, 44,
					// 14) in the example.
					var ins = 2;

					engine.SetFill(bdrStyle.Fill);
					engine.SetStroke(bdrStyle.Stroke);
					engine.SetStrokeThickness(bdrStyle.StrokeThickness);
					engine.SetStrokePattern(bdrStyle.StrokePattern);

					engine.DrawRect(labelBounds.Left - ins, labelBounds.Top - ins, labelBounds.Width + 2 * ins, labelBounds.Height + 2 * ins);
				}

				if (style != null)
				{
					// Text is filled with the style's Stroke color, not its Fill.
					engine.SetFill(style.Stroke);
					engine.SetStrokeThickness(style.StrokeThickness);
					engine.SetStroke(style.Stroke);
					engine.SetStrokePattern(style.StrokePattern);
				}

				engine.DrawString(text, new _Point(x, y));
			}
			else
				labelBounds = _Rect.Empty;

			return labelBounds;
		}

		/// <summary>
		/// Placement follows the point overload, anchored at the area's top-left. The returned
		/// bounds use the single-line measured size, while the text is drawn into the full area
		/// with the given wrapping.
		/// </summary>
		public static _Rect RenderText(IRenderEngine engine, string text, _Rect area, int halign, int valign, _Style style = null, _Style bdrStyle = null, Func<_Rect, bool> test = null, TextWrapping textWrapping = TextWrapping.None)
		{
			var sz = engine.MeasureString(text);
			var x = area.Left;
			var y = area.Top;
			switch (halign)
			{
				case 1:
					x -= 0.5 * sz.Width;
					break;

				case 2:
					x -= sz.Width;
					break;
			}

			switch (valign)
			{
				case 1:
					y -= 0.5 * sz.Height;
					break;

				case 2:
					y -= sz.Height;
					break;
			}

			var labelBounds = new _Rect(x, y, sz.Width, sz.Height);
			var valueOk = true;
			if (test != null) valueOk = test(labelBounds);
			if (valueOk)
			{
				if (bdrStyle != null)
				{
					var ins = 2;

					engine.SetFill(bdrStyle.Fill);
					engine.SetStroke(bdrStyle.Stroke);
					engine.SetStrokeThickness(bdrStyle.StrokeThickness);

					// Here the border starts at the text's top-left and grows 4 units right and
					// down rather than being centered.
					engine.DrawRect(labelBounds.Left, labelBounds.Top, labelBounds.Width + 2 * ins, labelBounds.Height + 2 * ins);
				}

				if (style != null)
				{
					engine.SetFill(style.Stroke);
					engine.SetStrokeThickness(style.StrokeThickness);
					engine.SetStroke(style.Stroke);
				}

				engine.DrawString(text, new _Rect(x, y, area.Width, area.Height), textWrapping);
			}
			else
				labelBounds = _Rect.Empty;

			return labelBounds;
		}

		/// <summary>
		/// valign moves y down by the full text height for 0, by half for 1, and not at all
		/// otherwise. DrawStringRotated then turns the text by angle degrees about center. The text
		/// style is applied only when a border is drawn.
		/// </summary>
		public static void RenderRotatedText(IRenderEngine engine, string text, _Point pos, int halign, int valign, _Point center, double angle, _Style style = null, _Style bdrStyle = null)
		{
			var sz = engine.MeasureString(text);
			var x = pos.X;
			var y = pos.Y;
			switch (halign)
			{
				case 1:
					x -= 0.5 * sz.Width;
					break;

				case 2:
					x -= sz.Width;
					break;
			}

			switch (valign)
			{
				case 0:
					y += sz.Height;
					break;

				case 1:
					y += 0.5 * sz.Height;
					break;
			}

			var labelBounds = new _Rect(x, y - sz.Height * 2, sz.Width, sz.Height);
			if (bdrStyle != null)
			{
				var ins = 2;
				// Combined with the y − 2h start, this puts the box top one text height above the
				// draw point.
				labelBounds.Y += labelBounds.Height;

				engine.SetFill(bdrStyle.Fill);
				engine.SetStroke(bdrStyle.Stroke);
				engine.SetStrokeThickness(bdrStyle.StrokeThickness);

				// An unrotated box is padded by 2. A rotated one uses the exact corners turned by
				// −angle in radians, listed so that the polygon runs top-left, bottom-left,
				// bottom-right, top-right.
				if (angle == 0d)
				{
					labelBounds.Inflate(ins, ins);
					engine.DrawRect(labelBounds.Left, labelBounds.Top, labelBounds.Width, labelBounds.Height);
				}
				else
				{
					_Point[] pts = {
					new _Point(labelBounds.Left, labelBounds.Top),
					new _Point(labelBounds.Left, labelBounds.Bottom),
					new _Point(labelBounds.Right, labelBounds.Top),
					new _Point(labelBounds.Right, labelBounds.Bottom)
				};

					Rotate(pts, center, -angle * Constants.DEG2RAD);
					engine.DrawPolygon(
						new[] { pts[0].X, pts[1].X, pts[3].X, pts[2].X },
						new[] { pts[0].Y, pts[1].Y, pts[3].Y, pts[2].Y });
				}

				if (style != null)
				{
					engine.SetFill(style.Stroke);
					engine.SetStrokeThickness(style.StrokeThickness);
					engine.SetStroke(style.Stroke);
				}
			}

			engine.DrawStringRotated(text, new _Point(x, y), center, angle);
		}

		/// <summary>
		/// _Point is a struct, so the argument is changed locally and the rotated copy is returned.
		/// </summary>
		private static _Point Rotate(_Point p, _Point center, double angle)
		{
			var sina = Math.Sin(angle);
			var cosa = Math.Cos(angle);
			p.X -= center.X;
			p.Y -= center.Y;
			var x_new = p.X * cosa - p.Y * sina;
			var y_new = p.X * sina + p.Y * cosa;
			p.X = x_new + center.X;
			p.Y = y_new + center.Y;

			return p;
		}

		private static void Rotate(_Point[] pts, _Point center, double angle)
		{
			var sina = Math.Sin(angle);
			var cosa = Math.Cos(angle);
			for (var i = 0; i < pts.Length; i++)
			{
				// p is a copy of the struct, so results are written back through pts[i].
				var p = pts[i];
				p.X -= center.X;
				p.Y -= center.Y;
				var x_new = p.X * cosa - p.Y * sina;
				var y_new = p.X * sina + p.Y * cosa;
				pts[i].X = x_new + center.X;
				pts[i].Y = y_new + center.Y;
			}
		}

		/// <summary>
		/// Each character covers 180·width/(π·radius) degrees of arc, which is width/radius
		/// radians; at radius 100, a 10-unit character takes about 5.73°. Half the total span is
		/// subtracted so the text is centered on angle.
		/// </summary>
		public static void RenderCircularText(IRenderEngine2 engine, string text, _Point pos, _Point center, double angle, double radius, _Style style = null, _Style bdrStyle = null)
		{
			var txtSize = ((IRenderEngine)engine).MeasureString(text);
			// Angles in (0, 180) or below −180 reverse the character order and turn each glyph by
			// +90 instead of −90 degrees.
			var isReversed = angle > 0 && angle < 180 || angle < -180;

			// The span loop starts at index 1, so the first character's width is left out of the
			// total.
			var totAngle = 0d;
			// Calculate total angle 
			for (var i = 1; i < text.Length; i++)
			{
				var charSize = ((IRenderEngine)engine).MeasureString(new string(text[i], 1));
				totAngle += 180 * charSize.Width / (Math.PI * radius);
			}
			var curAngle = angle - totAngle / 2;

			if (bdrStyle != null)
			{
				// need to add bdr size to the start and end arcs
				var barBit = ((IRenderEngine)engine).MeasureString("R");
				// The border arc is extended at each end by the arc of one measured "R". Its
				// thickness is the text height plus 2, added on the outer side, or on the inner
				// side when reversed.
				var extraAngle = 180 * barBit.Width / (Math.PI * radius);

				engine.SetFill(bdrStyle.Fill);
				engine.SetStroke(bdrStyle.Stroke);
				engine.SetStrokeThickness(bdrStyle.StrokeThickness);
				var outerRad = radius + txtSize.Height / 2;
				var innerRad = radius - txtSize.Height / 2;
				if (isReversed)
				{
					innerRad -= 2;
				}
				else
					outerRad += 2;
				engine.DrawDonutSegment(center.X, center.Y, outerRad, innerRad, Constants.DEG2RAD * (curAngle - extraAngle), Constants.DEG2RAD * (totAngle + 2 * extraAngle));
				if (style != null)
				{
					engine.SetFill(style.Stroke);
					engine.SetStrokeThickness(style.StrokeThickness);
					engine.SetStroke(style.Stroke);
				}
			}
			// Initial values
			var x = center.X + radius * Math.Cos(Constants.DEG2RAD * curAngle);
			var y = center.Y + radius * Math.Sin(Constants.DEG2RAD * curAngle);

			if (isReversed)
			{
				var charArr = text.ToCharArray();
				Array.Reverse(charArr);
				text = new string(charArr);
			}

			totAngle = 0d;
			for (var i = 0; i < text.Length; i++)
			{
				// For each character in the string
				var str = new string(text[i], 1);
				var charSize = ((IRenderEngine)engine).MeasureString(str);
				// Calculate new x,y and the angle on which to render. Total angle will be updated with the angle subtended by the letter
				var renderAngle = isReversed ? -(curAngle + totAngle) + 90 : -(curAngle + totAngle) - 90;
				engine.DrawStringRotated(
					$"{str}", new _Point(x - charSize.Width / 2d, y + charSize.Height / 2d), new _Point(x, y), renderAngle);
				totAngle += 180 * charSize.Width / (Math.PI * radius);
				x = center.X + radius * Math.Cos(Constants.DEG2RAD * (curAngle + totAngle));
				y = center.Y + radius * Math.Sin(Constants.DEG2RAD * (curAngle + totAngle));
			}
		}

		/// <summary>
		/// Only packed ARGB ints change; other brushes are returned as is. Alpha is 255·opacity
		/// truncated to a byte, so opacity belongs in 0..1, and 0.5 gives 127.
		/// </summary>
		public static object SetOpacity(object brush, double opacity)
		{
			if (brush is int)
			{
				var clr = Ext.FromArgb((int)brush);
				return Ext.ToArgb(Color.FromArgb((byte)(255 * opacity), clr.R, clr.G, clr.B));
			}
			else
				return brush;
		}

		private static readonly string EllipsisChars = "...";
		/// <summary>
		/// If s fits in w it is returned unchanged. Otherwise this binary-searches how many
		/// characters to keep around "..." and returns the longest fitting candidate, or just "..."
		/// when none fits. The search assumes width grows with the kept count.
		/// </summary>
		public static string Compact(IRenderEngine engine, string s, double w, EllipsisFormat options = EllipsisFormat.End)
		{
			if (engine.MeasureString(s).Width <= w)
				return s;
			var i0 = 0;
			var size = s.Length;
			var s0 = "";
			// binary search for best match
			while (size > 1)
			{
				// cut the search space in half
				size = size - size / 2;
				var i1 = i0 + size;
				if (i1 <= s.Length)
				{
					var j0 = s.Length;
					
					// Middle keeps the first i1 − i1/2 and the last i1/2 characters; with i1 = 5
					// and 10 characters that is s[0..3) + "..." + s[8..]. Start keeps the last i1
					// characters, and Middle wins if both flags are set.
					if ((options & EllipsisFormat.Middle) == EllipsisFormat.Middle)
					{
						j0 = j0 - i1/ 2;
						i1 -= i1 / 2;
					}
					else if ((options & EllipsisFormat.Start) == EllipsisFormat.Start)
					{
						j0 -= i1;
						i1 = 0;
					}
					var test = s.Substring(0, i1) + EllipsisChars + s.Substring(j0);
					if (engine.MeasureString(test).Width <= w)
					{
						i0 += size;
						s0 = test;
					}
				}
			}
			// gone through every character and nothing fits
			if (i0 == 0)
				return EllipsisChars;
			return s0;
		}
		
		/// <summary>
		/// Words are split on single spaces and added to the current line while it fits in w; when
		/// it doesn't, the line is closed and the word starts a new one. If a word alone is wider
		/// than w, or a line's first word doesn't fit, the whole string is compacted onto one line
		/// instead. Lines are joined with CRLF.
		/// </summary>
		public static string Wrap(IRenderEngine engine, string s, double w, int maxLines = 0)
		{
			var words = s.Split(new[] { ' ' }, StringSplitOptions.None);
			var lines = new List<string>();
			var sbLine = new System.Text.StringBuilder();
			foreach (var word in words)
			{
				var old = sbLine.ToString();
				if (sbLine.Length > 0)
					sbLine.Append(" " + word);
				else
					sbLine.Append(word);
				if (engine.MeasureString(sbLine.ToString()).Width > w)
				{
					if (old.Length > 0 && engine.MeasureString(word).Width <= w)
					{
						lines.Add(old);
						sbLine.Clear();
						sbLine.Append(word);
					}
					else // word too long
					{
						return Compact(engine, s, w);
					}
				}
			}
			if (sbLine.Length > 0)
				lines.Add(sbLine.ToString());
			// Lines past maxLines are dropped, and "..." is appended to the last kept line before
			// compacting, so the cut always shows an ellipsis.
			if (maxLines > 0 && lines.Count > maxLines)
			{
				lines = lines.Take(maxLines).ToList();
				lines[lines.Count - 1] = Compact(engine, lines[lines.Count - 1] + EllipsisChars, w);
			}
			else if (lines.Count > 0)
				lines[lines.Count - 1] = Compact(engine, lines[lines.Count - 1], w);
			return string.Join("\r\n", lines);
		}

		/// <summary>
		/// Only IValueProvider objects are read; anything else gives default(T). The cast throws
		/// when the stored value is not a T.
		/// </summary>
		public static T GetValue<T>(object o, string name)
		{
			if (o is IValueProvider ip)
				return (T)ip.GetValue(name);
			return default(T);
		}

		/// <summary>
		/// Shapes are centered on (x, y) with half-size a. Markers without a case draw nothing, and
		/// open variants share their filled counterparts' geometry.
		/// </summary>
		public static void DrawSymbol(IRenderEngine engine, double x, double y, double sz, SymbolMarker marker)
		{
			var a = 0.5 * sz;
			switch (marker)
			{
				case SymbolMarker.Cross:
					engine.DrawLines(new[] { x - a, x + a }, new[] { y, y });
					engine.DrawLines(new[] { x, x }, new[] { y - a, y + a });
					break;

				case SymbolMarker.Dot:
				case SymbolMarker.Circle:
					engine.DrawEllipse(x, y, a, a);
					break;

				case SymbolMarker.Diamond:
				case SymbolMarker.OpenDiamond:
					{
						var xx = new[] { x, x + a, x, x - a };
						var yy = new[] { y - a, y, y + a, y };
						engine.DrawPolygon(xx, yy);
					}
					break;

				case SymbolMarker.Square:
				case SymbolMarker.Box:
					engine.DrawRect(x - a, y - a, sz, sz);
					break;

				case SymbolMarker.Star:
					{
						// d is sz/√2, so all eight vertices lie sz from the center, 45° apart.
						var d = sz * 0.7071067811865475;
						var xx = new[] { x - sz, x - d, x, x + d, x + sz, x + d, x, x - d };
						var yy = new[] { y, y - d, y - sz, y - d, y, y + d, y + sz, y + d };
						engine.DrawPolygon(xx, yy);
					}
					break;

				case SymbolMarker.Tri:
				case SymbolMarker.OpenTri:
				case SymbolMarker.InvertedTri:
				case SymbolMarker.OpenInvertedTri:
					{
						// With half-width sz/√3 and ha = sz/3, the apex sits 2·ha above (x, y) and
						// the base ha below, which puts the centroid on the point. The 0.5 pads by
						// half a unit, and a negative ha flips the triangle.
						var ha = sz * 0.3333333333333333 + 0.5;
						var w = sz * 0.5773502691895849 + 0.5;
						if (marker == SymbolMarker.InvertedTri || marker == SymbolMarker.OpenInvertedTri)
							ha = -ha;
						var xx = new[] { x, x + w, x - w };
						var yy = new[] { y - ha * 2, y + ha, y + ha };
						engine.DrawPolygon(xx, yy);
					}
					break;

				case SymbolMarker.DiagCross:
					engine.DrawLines(new[] { x - a, x + a }, new[] { y - a, y + a });
					engine.DrawLines(new[] { x - a, x + a }, new[] { y + a, y - a });
					break;

				case SymbolMarker.HorizontalLine:
					engine.DrawLines(new[] { x - a, x + a }, new[] { y, y });
					break;

				case SymbolMarker.VerticalLine:
					engine.DrawLines(new[] { x, x }, new[] { y - a, y + a });
					break;

			}
		}

		/// <summary>
		/// Sunburst charts give null even if they implement IMultiPieChart.
		/// </summary>
		public static IMultiPieChart AsMultiPie(IChartBase chart)
		{
			return chart is ISunburst ? null : chart as IMultiPieChart;
		}		

		public static bool IsHistogram(ChartType? type)
		{
			return type == ChartType.Histogram;
		}

		public static bool IsRangedHistogram(ChartType? type)
		{
			return type == ChartType.RangedHistogram;
		}
	}
}
