// Cell borders of the style layer (the "Border" attribute of a style): a border has insets
// (left, right, top, bottom) and paints them inside the cell rectangle; CellBorder and the style
// context create, read and draw them. No part holds them.
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.FlexGrid.Util.Styles
{
	/// <summary>Flat border: solid strips of the given widths.</summary>
	internal class Border : IDisposable
	{
		internal Margins _insets;
		internal Brush _brush;

		public Border() : this(Color.Empty, 0, 0, 0, 0) { }

		public Border(Color color, int left, int right, int top, int bottom)
		{
			_insets = new Margins(left, right, top, bottom);
			_brush = color.IsEmpty ? null : new SolidBrush(color);
		}

		public Border(Brush brush, int left, int right, int top, int bottom)
		{
			_insets = new Margins(left, right, top, bottom);
			_brush = brush == null ? null : (Brush)brush.Clone();
		}

		internal Margins GetInsets() => _insets;

		internal Rectangle InnerRect(Rectangle r, bool rtl) => StyleContext.InnerRect(r, _insets, rtl);

		public virtual void Render(Graphics g, Rectangle r, bool rtl, bool drawTopEdge = false)
		{
			if (_brush == null)
				return;
			int left = rtl ? _insets.Right : _insets.Left, right = rtl ? _insets.Left : _insets.Right;
			if (left > 0) g.FillRectangle(_brush, r.X, r.Y, left, r.Height);
			if (right > 0) g.FillRectangle(_brush, r.Right - right, r.Y, right, r.Height);
			if (_insets.Top > 0) g.FillRectangle(_brush, r.X, r.Y, r.Width, _insets.Top);
			if (_insets.Bottom > 0) g.FillRectangle(_brush, r.X, r.Bottom - _insets.Bottom, r.Width, _insets.Bottom);
		}

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing && _brush != null)
			{
				_brush.Dispose();
				_brush = null;
			}
		}
	}

	/// <summary>No visible border; may still take room.</summary>
	internal class BorderEmpty : Border
	{
		public BorderEmpty() { }
		public BorderEmpty(int left, int right, int top, int bottom) : base(Color.Empty, left, right, top, bottom) { }
	}

	/// <summary>Border drawn with a pen by the derived class.</summary>
	internal class BorderPen : Border
	{
		public Pen Pen { get; set; }
	}

	/// <summary>An outer border with another one inside it.</summary>
	internal class BorderCompound : Border
	{
		internal Border _outer = new BorderEmpty();
		internal Border _inner = new BorderEmpty();

		internal void AddInner(Border inner)
		{
			_inner = inner;
			var o = _outer._insets;
			var i = inner._insets;
			_insets = new Margins(o.Left + i.Left, o.Right + i.Right, o.Top + i.Top, o.Bottom + i.Bottom);
		}

		public override void Render(Graphics g, Rectangle r, bool rtl, bool drawTopEdge = false)
		{
			_outer.Render(g, r, rtl, drawTopEdge);
			_inner.Render(g, _outer.InnerRect(r, rtl), rtl, drawTopEdge);
		}

		protected override void Dispose(bool disposing)
		{
			_outer.Dispose();
			_inner.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>3D border: light and dark edges on the right (width vert) and bottom (height horz).</summary>
	internal abstract class Border3D : Border
	{
		protected Border3D(int horz, int vert) : base(Color.Empty, 0, vert, 0, horz) { }

		protected void Edge(Graphics g, Rectangle r, bool rtl, Color right, Color bottom)
		{
			using (var b = new SolidBrush(right))
				if (_insets.Right > 0) g.FillRectangle(b, rtl ? r.X : r.Right - _insets.Right, r.Y, _insets.Right, r.Height);
			using (var b = new SolidBrush(bottom))
				if (_insets.Bottom > 0) g.FillRectangle(b, r.X, r.Bottom - _insets.Bottom, r.Width, _insets.Bottom);
		}
	}

	internal class BorderRaised : Border3D
	{
		public BorderRaised(int horz, int vert) : base(horz, vert) { }
		public override void Render(Graphics g, Rectangle r, bool rtl, bool drawTopEdge = false) => Edge(g, r, rtl, SystemColors.ControlDark, SystemColors.ControlDark);
	}

	internal class BorderInset : Border3D
	{
		public BorderInset(int horz, int vert) : base(horz, vert) { }
		public override void Render(Graphics g, Rectangle r, bool rtl, bool drawTopEdge = false) => Edge(g, r, rtl, SystemColors.ControlLightLight, SystemColors.ControlLightLight);
	}

	internal class BorderGroove : Border3D
	{
		public BorderGroove(int horz, int vert) : base(horz, vert) { }
		public override void Render(Graphics g, Rectangle r, bool rtl, bool drawTopEdge = false) => Edge(g, r, rtl, SystemColors.ControlDark, SystemColors.ControlLightLight);
	}

	internal class BorderFillet : Border3D
	{
		public BorderFillet(int horz, int vert) : base(horz, vert) { }
		public override void Render(Graphics g, Rectangle r, bool rtl, bool drawTopEdge = false) => Edge(g, r, rtl, SystemColors.ControlLightLight, SystemColors.ControlDark);
	}
}
