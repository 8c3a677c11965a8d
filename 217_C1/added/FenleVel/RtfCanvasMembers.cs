// The members 217's own RTF exporter (src/FenleVel/Export/RtfExporter.cs) calls to draw the fragments Word content
// cannot hold into a canvas metafile, and its one-argument unit conversion, written from its calls: a
// rectangle of the resolved layout in pixels, as the canvas is sized (its caller's fallback, without a document,
// truncates to whole pixels: the flag asks for rounding instead), and a fragment drawn into a pixel rectangle of a Graphics (its caller
// passes whole objects of the page, so children, background and borders are drawn; an empty clip clips nothing).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.FenleVel
{
	public partial class C1PrintDocument
	{
		/// <summary>
		/// <paramref name="rect"/> (a rectangle of the resolved layout) in pixels of <paramref name="dpiX"/> x
		/// <paramref name="dpiY"/>, each value read as <see cref="FromRU(double, UnitTypeEnum, float)"/> reads one (the
		/// exporter sizes its canvas with that overload, so the rectangles drawn on it agree with it); the values are
		/// rounded when <paramref name="round"/>, else truncated.
		/// </summary>
		internal Rectangle FromRU(RectangleD rect, float dpiX, float dpiY, bool round)
		{
			double x = FromRU(rect.X, UnitTypeEnum.Pixel, dpiX);
			double y = FromRU(rect.Y, UnitTypeEnum.Pixel, dpiY);
			double width = FromRU(rect.Width, UnitTypeEnum.Pixel, dpiX);
			double height = FromRU(rect.Height, UnitTypeEnum.Pixel, dpiY);
			if (round)
				return new Rectangle((int)Math.Round(x), (int)Math.Round(y), (int)Math.Round(width), (int)Math.Round(height));
			return new Rectangle((int)x, (int)y, (int)width, (int)height);
		}
	}

	public partial class RenderFragment
	{
		/// <summary>
		/// Draws the whole fragment on <paramref name="g"/> stretched over <paramref name="bounds"/> (in <paramref name="g"/>'s
		/// units), clipped to <paramref name="clip"/> unless it is empty: its background and borders when
		/// <paramref name="drawBackgroundAndBorders"/>, its own content, its children when <paramref name="drawChildren"/>;
		/// clipped to <paramref name="bounds"/> too when <paramref name="clipToBounds"/>.
		/// </summary>
		internal void Draw(Graphics g, Rectangle bounds, Rectangle clip, bool drawBackgroundAndBorders, bool drawChildren, bool clipToBounds)
		{
			if (Width <= 0 || Height <= 0)
				return;
			GraphicsState state = g.Save();
			try
			{
				if (!clip.IsEmpty)
					g.IntersectClip(clip);
				if (clipToBounds)
					g.IntersectClip(bounds);
				// The layout's points are mapped onto the rectangle.
				g.TranslateTransform(bounds.X, bounds.Y);
				g.ScaleTransform(bounds.Width / Width, bounds.Height / Height);
				DrawContext dc = new DrawContext();
				dc.Graphics = g;
				dc.Document = Document;
				dc.PageNo = PageIndex + 1;
				dc.PageCount = Document == null || Document.GeneratedPages == null ? 0 : Document.GeneratedPages.Count;
				if (drawBackgroundAndBorders && drawChildren)
				{
					Draw(dc, 0, 0, 0, Height);
					return;
				}
				if (drawBackgroundAndBorders)
					DrawBackgroundAndBorders(dc, new RectangleF(0, 0, Width, Height), true, true);
				DrawContent(dc, 0, 0, 0, Height);
				if (drawChildren)
					foreach (RenderFragment child in _children)
						child.Draw(dc, Padding + child.X, Padding + child.Y, 0, child.Height);
			}
			finally
			{
				g.Restore(state);
			}
		}
	}
}

namespace C1.FenleVel
{
	public partial class RenderFragment
	{
		/// <summary>The fragments laid out within this one: its children (a table's fragment adds its cells').</summary>
		internal virtual IEnumerable<RenderFragment> ContainedFragments
		{
			get { return _children; }
		}
	}

	public partial class RenderTableFragment
	{
		/// <summary>The table's children and its cells' fragments (the cells are not children: the table places them).</summary>
		internal override IEnumerable<RenderFragment> ContainedFragments
		{
			get
			{
				List<RenderFragment> fragments = new List<RenderFragment>(Children);
				fragments.AddRange(_cellFragments.Values);
				return fragments;
			}
		}
	}
}

namespace C1.FenleVel.Export
{
	public abstract partial class ComplexExporter
	{
		/// <summary><paramref name="unit"/> in the exporter's UnitType; 0 when it is auto or not an absolute length.</summary>
		internal double GetUnitValue(Unit unit)
		{
			return GetUnitValue(unit, 0);
		}
	}
}
