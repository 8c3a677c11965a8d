// PolygonClipping: clips a polygon to a rectangle (Sutherland-Hodgman); used by c1DataDraw for alarm
// zones and held by no file. Written from its call.
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1Chart
{
	internal static class PolygonClipping
	{
		internal static PointF[] sClipPolygonByRect(PointF[] pts, RectangleF r)
		{
			List<PointF> poly = new List<PointF>(pts);
			for (int edge = 0; edge < 4 && poly.Count > 0; edge++)
			{
				List<PointF> outp = new List<PointF>();
				PointF s = poly[poly.Count - 1];
				foreach (PointF e in poly)
				{
					bool ein = Inside(e, r, edge), sin = Inside(s, r, edge);
					if (ein)
					{
						if (!sin)
							outp.Add(Cross(s, e, r, edge));
						outp.Add(e);
					}
					else if (sin)
						outp.Add(Cross(s, e, r, edge));
					s = e;
				}
				poly = outp;
			}
			return poly.ToArray();
		}

		static bool Inside(PointF p, RectangleF r, int edge)
		{
			switch (edge)
			{
				case 0: return p.X >= r.Left;
				case 1: return p.X <= r.Right;
				case 2: return p.Y >= r.Top;
				default: return p.Y <= r.Bottom;
			}
		}

		static PointF Cross(PointF s, PointF e, RectangleF r, int edge)
		{
			float x, y;
			if (edge < 2)
			{
				x = edge == 0 ? r.Left : r.Right;
				y = s.Y + (e.Y - s.Y) * (x - s.X) / (e.X - s.X);
			}
			else
			{
				y = edge == 2 ? r.Top : r.Bottom;
				x = s.X + (e.X - s.X) * (y - s.Y) / (e.Y - s.Y);
			}
			return new PointF(x, y);
		}
	}
}
