/*
 * Draws chart-element borders with GDI+ and reports how much room they take from a rectangle. A
 * Border owns one brush, per-side insets, a style, four corner radii and a second colour. Render
 * chooses one of three drawing paths: flat rectangles, one mitred polygon per side, or a rounded
 * band built by RenderRound. InnerRect, GetInsets and FillRectangle let callers lay out and fill
 * the area inside the border. AdjustRadiuses clamps the radii to the rectangle before every
 * rounded calculation. Smoother turns anti-aliasing on around rounded fills and then restores the
 * caller's mode.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	/// <summary>
	/// Summary description for Border.
	/// </summary>
	internal class Border : System.IDisposable
	{
		#region Protected members
		/// <summary>
		/// Per-side widths of the border; Thickness rescales them in proportion and GetInsets hands
		/// out copies.
		/// </summary>
		private Margins _insets = new Margins(0, 0, 0, 0);
		private C1.Win.FlexReport.Chart.ChartBorderStyle _borderStyle = C1.Win.FlexReport.Chart.ChartBorderStyle.Solid;
		/// <summary>
		/// Reference value for Thickness scaling, not necessarily equal to any inset; the four-side
		/// constructors keep it at 1.
		/// </summary>
		private int _thickness = 1;
		/// <summary>
		/// Owned by the border: Dispose and the Color setter dispose it, including a brush passed
		/// to a constructor. Null means Render draws nothing and IsOpaque is false.
		/// </summary>
		private System.Drawing.Brush _brush;
		/// <summary>
		/// True draws the sides as mitred trapezoids, false as overlapping rectangles.
		/// </summary>
		private bool _beveled = true;
		/// <summary>
		/// Gradient start colour for rounded corners in RenderRound; Empty turns the gradient off.
		/// </summary>
		private System.Drawing.Color _color2 = System.Drawing.Color.Empty;
		/// <summary>
		/// Corner radii as CreatePath uses them: 0 top-left, 1 top-right, 2 bottom-right, 3
		/// bottom-left; zero means a square corner.
		/// </summary>
		private int _rad0;
		private int _rad1;
		private int _rad2;
		private int _rad3;
		/// <summary>
		/// Selects how RenderRound and FillGradientPie place inner arcs: shifted by the inset at
		/// full size when true, or shrunk by twice the inset when false.
		/// </summary>
		private bool _isOuter;

		private void Init(C1.Win.FlexReport.Chart.ChartBorderStyle borderStyle, System.Drawing.Brush brush, int thickness)
		{
			_borderStyle = borderStyle;
			_brush = brush;
			_thickness = thickness;
		}
		/// <summary>
		/// Releases the owned brush; afterwards IsOpaque is false and Render draws nothing.
		/// </summary>
		public virtual void Dispose()
		{
			if (_brush != null)
			{
				_brush.Dispose();
				_brush = null;
			}
		}
		#endregion

		/// <summary>
		/// Scoped anti-aliasing: the constructor turns it on and Dispose restores the earlier mode,
		/// so it belongs in a using block around drawing on the same Graphics. If AntiAlias was
		/// already set, neither step writes the mode.
		/// </summary>
		protected internal class Smoother : System.IDisposable
		{
			private readonly System.Drawing.Graphics _graphics;
			/// <summary>
			/// The constructor always replaces this initial value with the Graphics' current mode.
			/// </summary>
			private readonly System.Drawing.Drawing2D.SmoothingMode _smoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			public Smoother(System.Drawing.Graphics g)
			{
				_graphics = g;

				_smoothingMode = g.SmoothingMode;
				if (_smoothingMode != System.Drawing.Drawing2D.SmoothingMode.AntiAlias)
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			}
			public void Dispose()
			{
				if (_smoothingMode != System.Drawing.Drawing2D.SmoothingMode.AntiAlias)
					_graphics.SmoothingMode = _smoothingMode;
			}
		}

		#region Public methods
		/// <summary>
		/// Truncating integer division used by the Thickness setter; dvr must be nonzero.
		/// </summary>
		public int IntDiv(int num, int dvr)
		{
			return num / dvr;
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Keeps the Solid style, a null brush and zero insets, so Render draws nothing until a
		/// brush is set.
		/// </summary>
		public Border()
		{
		}
		public Border(System.Drawing.Brush brush, int thickness)
		{
			Init(C1.Win.FlexReport.Chart.ChartBorderStyle.Opaque, brush, thickness);
			_insets = new Margins(thickness, thickness, thickness, thickness);
		}
		public Border(C1.Win.FlexReport.Chart.ChartBorderStyle borderStyle, System.Drawing.Brush brush, int thickness)
		{
			Init(borderStyle, brush, thickness);
			_insets = new Margins(thickness, thickness, thickness, thickness);
		}
		/// <summary>
		/// Thickness stays 1 while the insets differ per side, so a later Thickness of 3 triples
		/// each side: (0,1,0,1) becomes (0,3,0,3).
		/// </summary>
		public Border(System.Drawing.Brush brush, int left, int right, int top, int bottom)
		{
			Init(C1.Win.FlexReport.Chart.ChartBorderStyle.Opaque, brush, 1);
			_insets = new Margins(left, right, top, bottom);
		}
		/// <summary>
		/// Creates a SolidBrush that this border then owns and disposes.
		/// </summary>
		public Border(System.Drawing.Color color, int thickness)
		{
			Init(C1.Win.FlexReport.Chart.ChartBorderStyle.Opaque, new System.Drawing.SolidBrush(color), thickness);
			_insets = new Margins(thickness, thickness, thickness, thickness);
		}
		public Border(C1.Win.FlexReport.Chart.ChartBorderStyle borderStyle, System.Drawing.Color color, int thickness)
		{
			Init(borderStyle, new System.Drawing.SolidBrush(color), thickness);
			_insets = new Margins(thickness, thickness, thickness, thickness);
		}
		public Border(System.Drawing.Color color, int left, int right, int top, int bottom)
		{
			Init(C1.Win.FlexReport.Chart.ChartBorderStyle.Opaque, new System.Drawing.SolidBrush(color), 1);
			_insets = new Margins(left, right, top, bottom);
		}
		#endregion

		#region Public and Protected properties
		internal System.Drawing.Color Color2 { set { _color2 = value; } }
		internal bool IsOuter { get { return _isOuter; } set { _isOuter = value; } }
		protected bool Beveled { get { return _beveled; } set { _beveled = value; } }
		protected Margins Insets { get { return _insets; } set { _insets = value; } }

		/// <summary>
		/// Reads back only solid brushes; any other brush, or none, reports Transparent. Setting it
		/// replaces the brush with a new solid one, so a gradient or pattern brush is lost.
		/// </summary>
		public virtual System.Drawing.Color Color
		{
			get
			{
				System.Drawing.SolidBrush brush = _brush as System.Drawing.SolidBrush;
				return (brush != null ? brush.Color : System.Drawing.Color.Transparent);
			}
			set
			{
				if (_brush != null)
					_brush.Dispose();
				_brush = new System.Drawing.SolidBrush(value);
			}
		}
		public C1.Win.FlexReport.Chart.ChartBorderStyle BorderStyle { get { return _borderStyle; } protected set { _borderStyle = value; } }
		/// <summary>
		/// Scales every inset by value/_thickness with truncation, keeping the sides' proportions.
		/// For insets (2,2,2,2) at thickness 2, setting 3 gives 2*3/2 = 3 on each side; an inset of
		/// 1 would give 1*3/2 = 1.
		/// </summary>
		public virtual int Thickness
		{
			get { return _thickness; }
			set
			{
				// Zero and negative values are treated as 1, which also keeps _thickness nonzero
				// for later divisions.
				if (value <= 0)
					value = 1;

				if (value == _thickness)
					return;

				// Reached only if _thickness was 0, where proportional scaling is impossible, so
				// the insets become uniform.
				if (_thickness == 0)
					_insets = new Margins(value, value, value, value);
				else
				{
					_insets.Left = IntDiv(_insets.Left * value, _thickness);
					_insets.Right = IntDiv(_insets.Right * value, _thickness);
					_insets.Top = IntDiv(_insets.Top * value, _thickness);
					_insets.Bottom = IntDiv(_insets.Bottom * value, _thickness);
				}

				_thickness = value;
			}
		}
		public virtual int Rad0 { get { return _rad0; } set { _rad0 = value; } }
		public virtual int Rad1 { get { return _rad1; } set { _rad1 = value; } }
		public virtual int Rad2 { get { return _rad2; } set { _rad2 = value; } }
		public virtual int Rad3 { get { return _rad3; } set { _rad3 = value; } }
		#endregion

		/// <summary>
		/// Returns the area inside the border, also pulled in by the corner radii so content stays
		/// clear of rounded corners; left and right give up the full larger radius, top and bottom
		/// half of it. Example: r 100x50 with every radius 10 keeps 10 (the limit is 25), so the
		/// inset rectangle moves 10 right and 5 down and shrinks by 20 in width and 10 in height.
		/// </summary>
		public System.Drawing.Rectangle InnerRect(System.Drawing.Rectangle r)
		{
			Margins insets = GetInsets();
			System.Drawing.Rectangle result = Utils.InnerRect(r, insets);
			// SingleRaised is always drawn square, so its radii are ignored.
			if (!IsRounded || BorderStyle == C1.Win.FlexReport.Chart.ChartBorderStyle.SingleRaised)
			{
				return result;
			}

			int rad0, rad1, rad2, rad3;
			AdjustRadiuses(r, out rad0, out rad1, out rad2, out rad3);

			int isiLeft = Math.Max(rad0, rad3);
			int isiRight = Math.Max(rad1, rad2);
			int isiTop = Math.Max(rad0, rad1) / 2;
			int isiBottom = Math.Max(rad2, rad3) / 2;

			result.X += isiLeft;
			result.Y += isiTop;
			result.Width -= isiLeft + isiRight;
			result.Height -= isiTop + isiBottom;

			return result;
		}

		/// <summary>
		/// Applies the insets only, ignoring radii; BorderCompound uses it to place the inner
		/// border inside the outer one.
		/// </summary>
		public System.Drawing.Rectangle InnerRectInternal(System.Drawing.Rectangle rect)
		{
			Margins insets = GetInsets();
			return Utils.InnerRect(rect, insets);
		}

		public virtual bool IsOpaque()
		{
			return _brush != null;
		}
		/// <summary>
		/// Returns a copy, so callers such as Render can clamp or change it without touching this
		/// border.
		/// </summary>
		public virtual Margins GetInsets()
		{
			return (Margins)_insets.Clone();
		}

		/// <summary>
		/// Draws the border band inside r. The None and Solid styles draw nothing here, and neither
		/// does a border with no brush or an empty rectangle.
		/// </summary>
		public virtual void Render(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			if (_borderStyle == C1.Win.FlexReport.Chart.ChartBorderStyle.None || _borderStyle == C1.Win.FlexReport.Chart.ChartBorderStyle.Solid)
				return;

			int width = r.Width;
			int height = r.Height;

			if (_brush == null || width <= 0 || height <= 0)
				return;

			// SingleRaised is drawn with anti-aliasing off; the polygon path restores the earlier
			// mode at its end.
			System.Drawing.Drawing2D.SmoothingMode smoothingMode = g.SmoothingMode;
			if (_borderStyle == C1.Win.FlexReport.Chart.ChartBorderStyle.SingleRaised && smoothingMode != System.Drawing.Drawing2D.SmoothingMode.None)
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

			Margins insets = GetInsets();

			// Clamps each inset to the rectangle so a thick border on a small area does not paint
			// outside r.
			if (insets.Left > width)
				insets.Left = width;
			if (insets.Right > width)
				insets.Right = width;
			if (insets.Top > height)
				insets.Top = height;
			if (insets.Bottom > height)
				insets.Bottom = height;

			// Flat mode draws full-length strips that overlap at the corners, all with the same
			// brush.
			if (_beveled == false)
			{
				if (insets.Left > 0)
				{
					g.FillRectangle(_brush, r.X, r.Y, insets.Left, r.Height);
				}
				if (insets.Top > 0)
				{
					g.FillRectangle(_brush, r.X, r.Y, r.Width, insets.Top);
				}
				if (insets.Right > 0)
				{
					g.FillRectangle(_brush, r.X + r.Width - insets.Right, r.Y, insets.Right, r.Height);
				}
				if (insets.Bottom > 0)
				{
					g.FillRectangle(_brush, r.X, r.Y + r.Height - insets.Bottom, r.Width, insets.Bottom);
				}
				return;
			}

			// Rounded borders take their own path with anti-aliasing, except SingleRaised, which
			// stays square.
			if (IsRounded && _borderStyle != C1.Win.FlexReport.Chart.ChartBorderStyle.SingleRaised)
			{
				using (new Smoother(g))
				{
					RenderRound(g, r, insets);
				}
				return;
			}

			// Mitred sides: each trapezoid runs from two outer corners to inner corners offset by
			// the neighbouring insets. If a neighbour is 0, the side's own inset is used so the
			// corner is still cut diagonally. Example: r = (0,0,100,50) with insets left 3, top 2
			// and bottom 4 gives a left polygon of (0,0), (3,2), (3,46), (0,50).
			System.Drawing.Point[] pp = new System.Drawing.Point[4];
			int ins;

			if (insets.Left > 0)
			{
				ins = insets.Left;
				pp[0].X = r.Left;
				pp[0].Y = r.Top;
				pp[1].X = pp[0].X + ins;
				pp[1].Y = pp[0].Y;
				if (insets.Top > 0)
					pp[1].Y += insets.Top;
				else
					pp[1].Y += ins;
				pp[2].X = pp[1].X;
				pp[2].Y = r.Bottom;
				if (insets.Bottom > 0)
					pp[2].Y -= insets.Bottom;
				else
					pp[2].Y -= ins;
				pp[3].X = pp[0].X;
				pp[3].Y = r.Bottom;
				g.FillPolygon(_brush, pp);
			}

			if (insets.Top > 0)
			{
				ins = insets.Top;
				pp[0].X = r.Left;
				pp[0].Y = r.Top;
				pp[1].X = pp[0].X;
				if (insets.Left > 0)
					pp[1].X += insets.Left;
				else
					pp[1].X += ins;
				pp[1].Y = pp[0].Y + ins;
				pp[2].X = r.Right;
				if (insets.Right > 0)
					pp[2].X -= insets.Right;
				else
					pp[2].X -= ins;
				pp[2].Y = pp[1].Y;
				pp[3].X = r.Right;
				pp[3].Y = pp[0].Y;
				g.FillPolygon(_brush, pp);
			}

			if (insets.Right > 0)
			{
				ins = insets.Right;
				pp[0].X = r.Right;
				pp[0].Y = r.Top;
				pp[1].X = pp[0].X - ins;
				pp[1].Y = pp[0].Y;
				if (insets.Top > 0)
					pp[1].Y += insets.Top;
				else
					pp[1].Y += ins;
				pp[2].X = pp[1].X;
				pp[2].Y = r.Bottom;
				if (insets.Bottom > 0)
					pp[2].Y -= insets.Bottom;
				else
					pp[2].Y -= ins;
				pp[3].X = pp[0].X;
				pp[3].Y = r.Bottom;
				g.FillPolygon(_brush, pp);
			}

			if (insets.Bottom > 0)
			{
				ins = insets.Bottom;
				pp[0].X = r.Left;
				pp[0].Y = r.Bottom;
				pp[1].X = pp[0].X;
				if (insets.Left > 0)
					pp[1].X += insets.Left;
				else
					pp[1].X += ins;
				pp[1].Y = pp[0].Y - ins;
				pp[2].X = r.Right;
				if (insets.Right > 0)
					pp[2].X -= insets.Right;
				else
					pp[2].X -= ins;
				pp[2].Y = pp[1].Y;
				pp[3].X = r.Right;
				pp[3].Y = pp[0].Y;
				g.FillPolygon(_brush, pp);
			}
			// Restores the mode that was changed for SingleRaised.
			if (g.SmoothingMode != smoothingMode)
				g.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Builds gp1 along the outer edge and gp2 along the inner edge, corner by corner, with
		/// radii clamped by AdjustRadiuses. The left block covers bottom-left and top-left, the
		/// right block top-right and bottom-right. With insets on both sides, the two outlines are
		/// closed and filled together, so their overlap forms a ring. With one side missing, the
		/// inner outline is reversed and appended to form a single band, and gradient corners may
		/// follow.
		/// </summary>
		private void RenderRound(System.Drawing.Graphics g, System.Drawing.Rectangle rect, Margins margin)
		{
			int outerInset = 0;
			int innerInset = 0;

			int rad0, rad1, rad2, rad3;
			AdjustRadiuses(rect, out rad0, out rad1, out rad2, out rad3);

			System.Drawing.Drawing2D.GraphicsPath gp1 = new System.Drawing.Drawing2D.GraphicsPath();
			System.Drawing.Drawing2D.GraphicsPath gp2 = new System.Drawing.Drawing2D.GraphicsPath();

			if (margin.Left > 0)
			{
				outerInset = margin.Left;
				// Each corner pairs the side's inset with the inset of the adjoining edge; a zero
				// on either is replaced by the other so the inner corner still moves in.
				innerInset = margin.Bottom;

				if (outerInset == 0)
					outerInset = innerInset;
				if (innerInset == 0)
					innerInset = outerInset;

				int isi = rad3 * 2;
				float sa = 90;
				float sw = 90;
				// With no right side, the bottom-left arc covers only 134 to 180 degrees, the half
				// next to the left side, so the band ends at that corner.
				if (margin.Right == 0)
				{
					sa = 134;
					sw = 360 - 134 - 180;
				}
				// A zero-length line keeps a square corner as a point in the path; consecutive
				// segments in one figure are joined by straight lines.
				if (isi > 0)
					gp1.AddArc(rect.Left, rect.Bottom - isi, isi, isi, sa, sw);
				else
					gp1.AddLine(rect.Left, rect.Bottom, rect.Left, rect.Bottom);

				if (_isOuter)
				{
					if (isi > 0)
						gp2.AddArc(rect.Left + outerInset, rect.Bottom - isi - innerInset, isi, isi, sa, sw);
					else
						gp2.AddLine(rect.Left + outerInset, rect.Bottom - innerInset, rect.Left + outerInset, rect.Bottom - innerInset);
				}
				else
				{
					// The inner arc shrinks by twice each inset; if that leaves no positive size,
					// a zero-length line marks the inner corner point instead.
					int isi1 = isi - 2 * outerInset;
					int isi2 = isi - 2 * innerInset;
					if (isi1 > 0 && isi2 > 0)
						gp2.AddArc(rect.Left + outerInset, rect.Bottom - isi + innerInset, isi1, isi2, sa, sw);
					else
						gp2.AddLine(rect.Left + outerInset, rect.Bottom - innerInset, rect.Left + outerInset, rect.Bottom - innerInset);
				}

				outerInset = margin.Left;
				innerInset = margin.Top;

				if (outerInset == 0)
					outerInset = innerInset;
				if (innerInset == 0)
					innerInset = outerInset;

				isi = rad0 * 2;

				if (isi > 0)
					gp1.AddArc(rect.Left, rect.Top, isi, isi, 180, 90);
				else
					gp1.AddLine(rect.Left, rect.Top, rect.Left, rect.Top);

				if (_isOuter)
				{
					if (isi > 0)
						gp2.AddArc(rect.Left + outerInset, rect.Top + innerInset, isi, isi, 180, 90);
					else
						gp2.AddLine(rect.Left + outerInset, rect.Top + innerInset, rect.Left + outerInset, rect.Top + innerInset);
				}
				else
				{
					int isi1 = isi - 2 * outerInset;
					int isi2 = isi - 2 * innerInset;
					if (isi1 > 0 && isi2 > 0)
						gp2.AddArc(rect.Left + outerInset, rect.Top + innerInset, isi1, isi2, 180, 90);
					else
						gp2.AddLine(rect.Left + outerInset, rect.Top + innerInset, rect.Left + outerInset, rect.Top + innerInset);
				}
			}

			if (margin.Right > 0)
			{
				outerInset = margin.Right;
				innerInset = margin.Top;

				if (outerInset == 0)
					outerInset = innerInset;
				if (innerInset == 0)
					innerInset = outerInset;

				int isi = rad1 * 2;
				float sa = 270;
				float sw = 90;

				// With no left side, the top-right arc spans only 314 to 360 degrees, the half
				// next to the right side.
				if (margin.Left == 0)
				{
					sa = 314;
					sw = 46;
				}
				if (isi > 0)
					gp1.AddArc(rect.Right - isi, rect.Top, isi, isi, sa, sw);
				else
					gp1.AddLine(rect.Right, rect.Top, rect.Right, rect.Top);

				if (_isOuter)
				{
					if (isi > 0)
						gp2.AddArc(rect.Right - isi - outerInset, rect.Top + innerInset, isi, isi, sa, sw);
					else
						gp2.AddLine(rect.Right - outerInset, rect.Top + innerInset, rect.Right - outerInset, rect.Top + innerInset);
				}
				else
				{
					int isi1 = isi - 2 * outerInset;
					int isi2 = isi - 2 * innerInset;
					if (isi1 > 0 && isi2 > 0)
						gp2.AddArc(rect.Right - isi + innerInset, rect.Top + outerInset, isi1, isi2, sa, sw);
					else
						gp2.AddLine(rect.Right - innerInset, rect.Top + outerInset, rect.Right - innerInset, rect.Top + outerInset);
				}

				outerInset = margin.Right;
				innerInset = margin.Bottom;

				if (outerInset == 0)
					outerInset = innerInset;
				if (innerInset == 0)
					innerInset = outerInset;

				isi = rad2 * 2;

				if (isi > 0)
					gp1.AddArc(rect.Right - isi, rect.Bottom - isi, isi, isi, 0, 90);
				else
					gp1.AddLine(rect.Right, rect.Bottom, rect.Right, rect.Bottom);

				if (_isOuter)
				{
					if (isi > 0)
						gp2.AddArc(rect.Right - isi - outerInset, rect.Bottom - isi - innerInset, isi, isi, 0, 90);
					else
						gp2.AddLine(rect.Right - outerInset, rect.Bottom - innerInset, rect.Right - outerInset, rect.Bottom - innerInset);
				}
				else
				{
					int isi1 = isi - 2 * outerInset;
					int isi2 = isi - 2 * innerInset;
					if (isi1 > 0 && isi2 > 0)
						gp2.AddArc(rect.Right - isi + outerInset, rect.Bottom - isi + innerInset, isi1, isi2, 0, 90);
					else
						gp2.AddLine(rect.Right - outerInset, rect.Bottom - innerInset, rect.Right - outerInset, rect.Bottom - innerInset);
				}

				// Right-only band: the outer edge continues along the bottom and the inner edge
				// runs innerInset above it.
				if (margin.Left <= 0)
				{
					gp1.AddLine(rect.Right - rad2, rect.Bottom, rect.Left + rad3, rect.Bottom);
					if (margin.Right > rad3 && !_isOuter)
						gp1.AddLine(rect.Left + rad3, rect.Bottom, rect.Left + rad3, rect.Bottom - rad3);

					if (outerInset > rad3 && _isOuter && rad3 > 0)
					{
						gp2.AddLine(rect.Right - Math.Max(rad2, margin.Right), rect.Bottom - innerInset, rect.Left + rad3 + margin.Right, rect.Bottom - innerInset);
						gp2.AddArc(rect.Left + margin.Right, rect.Bottom - innerInset - (rad3 * 2), rad3 * 2, rad3 * 2, 90, 45);
						gp2.AddLine(rect.Left + rad3, rect.Bottom - rad3, rect.Left + rad3, rect.Bottom - rad3);
					}
					else
					{
						gp2.AddLine(rect.Right - Math.Max(rad2, margin.Right), rect.Bottom - innerInset, rect.Left + Math.Max(rad3, margin.Right), rect.Bottom - innerInset);
					}
				}
			}
			else
			{
				// Reached when there is no right inset: the top edge closes the band. outerInset
				// and innerInset still hold margin.Left and margin.Top from the top-left corner.
				gp1.AddLine(rect.Left + rad0, rect.Top, rect.Right - rad1, rect.Top);
				if (margin.Left > rad1 && !_isOuter)
					gp1.AddLine(rect.Right - rad1, rect.Top, rect.Right - rad1, rect.Top + rad1);

				if (outerInset > rad1 && _isOuter && rad1 > 0)
				{
					gp2.AddLine(rect.Left + Math.Max(rad0, margin.Left), rect.Top + innerInset, rect.Right - rad1 - margin.Left, rect.Top + innerInset);
					gp2.AddArc(rect.Right - margin.Left - rad1 * 2, rect.Top + innerInset, rad1 * 2, rad1 * 2, 270, 45);
					gp2.AddLine(rect.Right - rad1, rect.Top + rad3, rect.Right - rad1, rect.Top + rad1);
				}
				else
				{
					gp2.AddLine(rect.Left + Math.Max(rad0, margin.Left), rect.Top + innerInset, rect.Right - Math.Max(rad1, margin.Left), rect.Top + innerInset);
				}
			}


			// One-sided band: reversing gp2 lets the appended inner edge carry on from where the
			// outer edge ends, so the connected path encloses only the band.
			if (margin.Left == 0 || margin.Right == 0)
			{
				gp2.Reverse();

				gp1.AddPath(gp2, true);

				g.FillPath(_brush, gp1);

				// Gradient corners blend from Color2 into this border's colour and are drawn only
				// when Color2 is set and the corner is rounded.
				if (margin.Left > 0 && !_color2.IsEmpty && rad3 > 0)
					FillGradientPie(g, rect.Left, rect.Bottom - rad3 * 2, rad3 * 2, rad3 * 2, 90, 90, margin.Left);

				if (margin.Right > 0 && !_color2.IsEmpty && rad1 > 0)
					FillGradientPie(g, rect.Right - rad1 * 2, rect.Top, rad1 * 2, rad1 * 2, 270, 90, margin.Right);
			}
			else
			{
				gp1.CloseFigure();
				gp2.CloseFigure();
				gp1.AddPath(gp2, false);
				g.FillPath(_brush, gp1);
			}
			gp2.Dispose();
			gp1.Dispose();
		}

		/// <summary>
		/// Fills r with br, clipped to the border's rounded outline when radii apply; empty
		/// rectangles are skipped.
		/// </summary>
		public void FillRectangle(System.Drawing.Graphics g, System.Drawing.Brush br, System.Drawing.Rectangle r)
		{
			if (r.Width > 0 && r.Height > 0)
			{
				if (IsRounded && _borderStyle != C1.Win.FlexReport.Chart.ChartBorderStyle.SingleRaised)
				{
					System.Drawing.Drawing2D.GraphicsPath path = CreatePath(r);
					using (new Smoother(g))
					{
						g.FillPath(br, path);
					}
					path.Dispose();
				}
				else
				{
					g.FillRectangle(br, r);
				}
			}
		}

		/// <summary>
		/// Traces the outline clockwise from bottom-left through top-left, top-right and
		/// bottom-right, each arc boxed at twice the clamped radius; square corners add a
		/// zero-length line. The caller disposes the returned path.
		/// </summary>
		internal System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.Rectangle r)
		{
			int rad0, rad1, rad2, rad3;
			AdjustRadiuses(r, out rad0, out rad1, out rad2, out rad3);

			System.Drawing.Drawing2D.GraphicsPath res = new System.Drawing.Drawing2D.GraphicsPath();
			if (rad3 > 0)
				res.AddArc(r.Left, r.Bottom - rad3 * 2, rad3 * 2, rad3 * 2, 90, 90);
			else
				res.AddLine(r.Left, r.Bottom, r.Left, r.Bottom);

			if (rad0 > 0)
				res.AddArc(r.Left, r.Top, rad0 * 2, rad0 * 2, 180, 90);
			else
				res.AddLine(r.Left, r.Top, r.Left, r.Top);

			if (rad1 > 0)
				res.AddArc(r.Right - rad1 * 2, r.Top, rad1 * 2, rad1 * 2, 270, 90);
			else
				res.AddLine(r.Right, r.Top, r.Right, r.Top);

			if (rad2 > 0)
				res.AddArc(r.Right - rad2 * 2, r.Bottom - rad2 * 2, rad2 * 2, rad2 * 2, 0, 90);
			else
				res.AddLine(r.Right, r.Bottom, r.Right, r.Bottom);

			return res;
		}

		/// <summary>
		/// Limits each radius to half the shorter side so an arc's box fits in the rectangle: a
		/// 40x20 rectangle with _rad0 of 15 yields rad0 10.
		/// </summary>
		internal void AdjustRadiuses(System.Drawing.Rectangle rect, out int rad0, out int rad1, out int rad2, out int rad3)
		{
			int a = Math.Min(rect.Width, rect.Height) / 2;
			rad0 = Math.Min(a, _rad0);
			rad1 = Math.Min(a, _rad1);
			rad2 = Math.Min(a, _rad2);
			rad3 = Math.Min(a, _rad3);
		}

		/// <summary>
		/// Uses the raw radii, so the border counts as rounded even when AdjustRadiuses cuts the
		/// radii to 0 on a tiny rectangle.
		/// </summary>
		internal bool IsRounded { get { return _rad0 > 0 || _rad1 > 0 || _rad2 > 0 || _rad3 > 0; } }

		internal int GetMaxRadius()
		{
			return Math.Max(Math.Max(_rad0, _rad1), Math.Max(_rad2, _rad3));
		}

		/// <summary>
		/// Midpoint of each ARGB channel with integer division truncating toward zero, so the order
		/// of the colours matters: R 0 and 255 give 127, but 255 and 0 give 255 - 127 = 128.
		/// </summary>
		internal System.Drawing.Color MixColors2(System.Drawing.Color clr1, System.Drawing.Color clr2)
		{
			int r1 = clr1.R;
			int r2 = clr2.R;

			int g1 = clr1.G;
			int g2 = clr2.G;

			int b1 = clr1.B;
			int b2 = clr2.B;

			int a1 = clr1.A;
			int a2 = clr2.A;

			return System.Drawing.Color.FromArgb(a1 + (a2 - a1) / 2, r1 + (r2 - r1) / 2, g1 + (g2 - g1) / 2, b1 + (b2 - b1) / 2);
		}

		/// <summary>
		/// Linear blend with ratio clamped to 0..1: 0 returns clr1, 1 returns clr2, and each
		/// channel is truncated to an int.
		/// </summary>
		public System.Drawing.Color MixColors2(System.Drawing.Color clr1, System.Drawing.Color clr2, float ratio)
		{
			if (ratio < 0)
				ratio = 0;
			if (ratio > 1)
				ratio = 1;
			int r1 = clr1.R;
			int r2 = clr2.R;

			int g1 = clr1.G;
			int g2 = clr2.G;

			int b1 = clr1.B;
			int b2 = clr2.B;

			int a1 = clr1.A;
			int a2 = clr2.A;

			return System.Drawing.Color.FromArgb((int)(a1 + (a2 - a1) * ratio), (int)(r1 + (r2 - r1) * ratio), (int)(g1 + (g2 - g1) * ratio), (int)(b1 + (b2 - b1) * ratio));
		}
		/// <summary>
		/// Paints a corner as min(w,h) thin slices of dsw degrees each, coloured from _color2 at
		/// the first slice to Color at the last. Each slice starts 0.5 degree early and is 0.5
		/// degree wider, so neighbours overlap. Example: a 20x20 box with sw 90 gives 20 slices of
		/// 4.5 degrees. With positive dr and room inside, each slice is a ring segment; otherwise
		/// it is a full pie wedge.
		/// </summary>
		internal void FillGradientPie(System.Drawing.Graphics g, int x, int y, int w, int h, float sa, float sw, int dr)
		{
			int w1 = w - dr * 2;
			int h1 = h - dr * 2;

			int n = Math.Min(w, h);
			float dsw = sw / n;
			System.Drawing.SolidBrush br = new System.Drawing.SolidBrush(_color2);

			for (int i = 0; i < n; i++)
			{
				br.Color = MixColors2(_color2, Color, (float)i / (n - 1));
				if (dr > 0 && w1 > 0 && h1 > 0)
				{
					System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();

					path.AddArc(x, y, w, h, sa + dsw * i - 0.5f, dsw + 0.5f);
					// Reversing the outer arc makes the next inner arc continue from its end,
					// giving one slice outline.
					path.Reverse();
					// In outer mode the inner arc keeps full size and shifts by dr: left and down
					// for top-right corners (sa above 180), right and up otherwise.
					if (_isOuter)
					{
						if (sa > 180)
							path.AddArc(x - dr, y + dr, w, h, sa + dsw * i - 0.5f, dsw + 0.5f);
						else
							path.AddArc(x + dr, y - dr, w, h, sa + dsw * i - 0.5f, dsw + 0.5f);
					}
					else
						path.AddArc(x + dr, y + dr, w1, h1, sa + dsw * i - 0.5f, dsw + 0.5f);
					g.FillPath(br, path);
					path.Dispose();
				}
				else
					g.FillPie(br, x, y, w, h, sa + dsw * i - 0.5f, dsw + 0.5f);
			}
			br.Dispose();
		}
	}
}
