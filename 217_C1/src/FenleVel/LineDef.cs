/*
 * Describes one line style (width, line color, back color, and either a dash style or a custom
 * dash pattern) and turns it into GDI pen handles through Win32 calls or into System.Drawing Pen
 * objects. Each Draw method draws its shape twice: first with a background pen in the back color,
 * then with the styled pen in the line color. A pass is skipped when its color is empty. Values
 * come in through the constructors, native deserialization keyed by property ids, or Parse, which
 * the nested TypeConverter uses together with the context-aware ToString. Borders groups four
 * LineDefs with corner radii that must be absolute lengths, plus expression strings for each
 * value.
 */
using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using C1.Util.Win;
using C1.FenleVel.Localization;
using System.Drawing.Drawing2D;
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
	/// <summary>
	/// Public members only read the fields, so an instance is changed only by its constructors,
	/// NS_DeserializeProp and the initializer inside Parse. This lets the static instances below
	/// and Borders.All share one object safely.
	/// </summary>
	[TypeConverter(typeof(LineDef.TypeConverter))]
	public class LineDef : IC1NativeSerializable
	{
		/// <summary>
		/// Unit.Empty gets past CheckWidth through its IsEmpty exemption. Like every two-argument
		/// construction, this instance gets a Transparent back color and a Solid style.
		/// </summary>
		private static LineDef s_Empty = new LineDef(Unit.Empty, Color.Empty);
		private static LineDef s_Default = new LineDef(Unit.LineWidth, Color.Black);
		private static LineDef s_DefaultBold = new LineDef(Unit.BoldLineWidth, Color.Black);

		/// <summary>
		/// These starting values match the defaults NS_Serialize passes to the writer, so the two
		/// must change together.
		/// </summary>
		private Color _color = Color.Black;
		private Color _backColor = Color.Transparent;
		private Unit _width = Unit.LineWidth;
		/// <summary>
		/// Left at zero, which is DashStyle.Solid.
		/// </summary>
		private DashStyle _dashStyle;
		/// <summary>
		/// Null unless the float[] constructors, Parse or deserialization set it. Both pen builders
		/// treat its entries as multiples of the pen width.
		/// </summary>
		private float[] _dashPattern;

		//
		// Native serialization
		//

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;

		/// <summary>
		/// These ids are stored in serialized data and mapped back by NS_DeserializeProp.
		/// Renumbering them would load earlier data into the wrong fields.
		/// </summary>
		const int c_pidWidth = c_pidFirst + 0;
		const int c_pidDashStyle = c_pidFirst + 1;
		const int c_pidDashPattern = c_pidFirst + 2;
		const int c_pidColor = c_pidFirst + 3;
		const int c_pidBackColor = c_pidFirst + 4;

		/// <summary>
		/// Each field is written under its own id. The reader dispatches on the id, so write order
		/// does not matter to it.
		/// </summary>
		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			writer.WriteStructProp(c_pidWidth, _width, Unit.LineWidth);
			writer.WriteEnumProp(c_pidDashStyle, (int)_dashStyle, 0);
			writer.WriteFloatArrayProp(c_pidDashPattern, _dashPattern);
			writer.WriteColorProp(c_pidColor, _color, Color.Black);
			writer.WriteColorProp(c_pidBackColor, _backColor, Color.Transparent);
		}

		/// <summary>
		/// Reads until ReadProp reports no more properties. Any field whose id never appears keeps
		/// its current value.
		/// </summary>
		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
				NS_DeserializeProp(reader);
		}

		/// <summary>
		/// Unknown ids fall through the switch and are ignored.
		/// </summary>
		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidWidth:
					// Fills _width in place. Unlike the constructors, this path does not call
					// CheckWidth.
					reader.ReadStruct(ref _width);
					break;
				case c_pidDashStyle:
					_dashStyle = (DashStyle)reader.ReadEnum();
					break;
				case c_pidDashPattern:
					_dashPattern = reader.ReadFloatArray();
					break;
				case c_pidColor:
					_color = reader.ReadColor();
					break;
				case c_pidBackColor:
					_backColor = reader.ReadColor();
					break;
			}
		}

		/// <summary>
		/// The explicit interface members forward to the virtual NS_ methods, so a derived class
		/// can override serialization.
		/// </summary>
		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

		//
		// constructors
		//
		public LineDef()
		{
		}

		/// <summary>
		/// Only the color changes; the width stays Unit.LineWidth, the style Solid, the back color
		/// Transparent and the pattern null.
		/// </summary>
		public LineDef(Color color)
		{
			_color = color;
		}

		public LineDef(Unit width, Color color)
			: this(width, color, Color.Transparent, DashStyle.Solid)
		{
		}

		public LineDef(Unit width, Color color, DashStyle style)
			: this(width, color, Color.Transparent, style)
		{
		}

		/// <summary>
		/// Supplying a pattern always sets the style to DashStyle.Custom through the five-argument
		/// constructor.
		/// </summary>
		public LineDef(Unit width, Color color, float[] dashPattern)
			: this(width, color, Color.Transparent, dashPattern)
		{
		}

		public LineDef(Unit width, Color color, Color backColor, DashStyle style)
		{
			// Validates the width before any field is assigned.
			CheckWidth(width);
			_width = width;
			_color = color;
			_backColor = backColor;
			_dashStyle = style;
		}

		public LineDef(Unit width, Color color, Color backColor, float[] dashPattern)
		{
			CheckWidth(width);
			_width = width;
			_color = color;
			_backColor = backColor;
			_dashStyle = DashStyle.Custom;
			// The array is stored as passed, not copied, so later edits by the caller change this
			// line's dashes.
			_dashPattern = dashPattern;
		}

		private static void CheckWidth(Unit width)
		{
			// Width must be an absolute length (or empty, as LineDef.Empty's); relative units are refused.
			if (!width.IsEmpty && !width.IsAbs)
				throw new Exception(string.Format(Strings.LineDef.Errors.WidthNotAbs, width));
		}

		//
		// render methods
		//
		internal IntPtr CreatePenGdi(float width, Color penColor, bool flatStart, bool flatEnd)
		{
			// Only the brush color is filled in before the brush goes to ExtCreatePen.
			Win32.LOGBRUSH brush = new Win32.LOGBRUSH();
			brush.lbColor = Win32.ColorToWin32(GraphicsUtils.ConvertColor(penColor));
			// geometric pen with mitered joins
			int penStyle = 0x12000;
			// GDI gives the pen a single cap style for both ends, so a flat request for either end
			// makes both ends flat.
			if (flatStart || flatEnd)
				penStyle |= Win32.PS_ENDCAP_FLAT;
			else
				penStyle |= 0x100; // square end caps

			// A custom pattern is scaled to device units. For example, pattern {3, 1} at width 2.4
			// gives 7.2 and 2.4, rounded to {7, 2}, with a pen width of 2. A Custom style with a
			// null or empty pattern skips this branch and is drawn solid by the switch below.
			if (_dashStyle == DashStyle.Custom && _dashPattern != null && _dashPattern.Length > 0)
			{
				penStyle |= Win32.PS_USERSTYLE;
				int[] pattern = new int[_dashPattern.Length];
				for (int i = 0; i < _dashPattern.Length; i++)
					pattern[i] = Utils.Round(_dashPattern[i] * width);
				return Win32.ExtCreatePen(penStyle, Utils.Round(width), ref brush, pattern.Length, pattern);
			}

			// Any style with no case of its own, including Solid and an unusable Custom, becomes
			// PS_SOLID.
			switch (_dashStyle)
			{
				case DashStyle.Dash:
					penStyle |= Win32.PS_DASH;
					break;
				case DashStyle.DashDot:
					penStyle |= Win32.PS_DASHDOT;
					break;
				case DashStyle.DashDotDot:
					penStyle |= Win32.PS_DASHDOTDOT;
					break;
				case DashStyle.Dot:
					penStyle |= Win32.PS_DOT;
					break;
				default:
					penStyle |= Win32.PS_SOLID;
					break;
			}
			// Built-in styles need no style array, so the count is 0 and the pointer is null.
			return Win32.ExtCreatePen(penStyle, Utils.Round(width), ref brush, 0, IntPtr.Zero);
		}

		/// <summary>
		/// Returns a System.Drawing Pen built by CreatePen in this line's own color.
		/// </summary>
		internal Pen CreatePenGdi(float width, bool flatStart, bool flatEnd)
		{
			return CreatePen(width, _color, flatStart, flatEnd);
		}

		internal Pen CreatePenGdi(float width)
		{
			return CreatePen(width, _color, true, true);
		}

		/// <summary>
		/// Unlike the GDI handle, each end gets its own cap. The caller owns the returned Pen and
		/// must dispose it, as the Draw methods do with using.
		/// </summary>
		internal Pen CreatePen(float width, Color penColor, bool flatStart, bool flatEnd)
		{
			Pen pen = new Pen(GraphicsUtils.ConvertColor(penColor), width);
			pen.StartCap = flatStart ? LineCap.Flat : LineCap.Square;
			pen.EndCap = flatEnd ? LineCap.Flat : LineCap.Square;
			switch (_dashStyle)
			{
				case DashStyle.Solid:
					break;
				// A Custom style with no pattern keeps the Pen's default solid dash.
				case DashStyle.Custom:
					if (_dashPattern != null)
						pen.DashPattern = _dashPattern;
					break;
				default:
					pen.DashStyle = _dashStyle;
					break;
			}
			return pen;
		}

		internal Pen CreatePen(float width, bool flatStart, bool flatEnd)
		{
			return CreatePen(width, _color, flatStart, flatEnd);
		}

		internal Pen CreatePen(float width)
		{
			return CreatePen(width, true, true);
		}

		/// <summary>
		/// The background pen has no dash bits, so it lays a continuous band under the styled line.
		/// The caller must delete the returned handle.
		/// </summary>
		internal IntPtr CreateBackgroundPenGdi(float width, Color backColor, bool flatStart, bool flatEnd)
		{
			// geometric pen
			uint penStyle = 0x10000;
			if (flatStart || flatEnd)
				penStyle |= Win32.PS_ENDCAP_FLAT;
			else
				penStyle |= 0x100; // square end caps
			return Win32.CreatePen((int)penStyle, Utils.Round(width), Win32.ColorToWin32(GraphicsUtils.ConvertColor(backColor)));
		}

		internal IntPtr CreateBackgroundPenGdi(float width, bool flatStart, bool flatEnd)
		{
			return CreateBackgroundPenGdi(width, _backColor, flatStart, flatEnd);
		}

		internal IntPtr CreateBackgroundPenGdi(float width)
		{
			return CreateBackgroundPenGdi(width, true, true);
		}

		/// <summary>
		/// Only color, width and caps are set, so this pen always draws solid.
		/// </summary>
		internal Pen CreateBackgroundPen(float width, Color backColor, bool flatStart, bool flatEnd)
		{
			Pen pen = new Pen(GraphicsUtils.ConvertColor(backColor), width);
			pen.StartCap = flatStart ? LineCap.Flat : LineCap.Square;
			pen.EndCap = flatEnd ? LineCap.Flat : LineCap.Square;
			return pen;
		}

		internal Pen CreateBackgroundPen(float width, bool flatStart, bool flatEnd)
		{
			return CreateBackgroundPen(width, _backColor, flatStart, flatEnd);
		}

		internal Pen CreateBackgroundPen(float width)
		{
			return CreateBackgroundPen(width, true, true);
		}

		/// <summary>
		/// The background pass runs first so the styled line lands on top of it. Each pen is
		/// selected, used, swapped back out for the old pen, and only then deleted, since a GDI
		/// object should not be deleted while selected into a DC.
		/// </summary>
		internal void DrawLine(GraphicsUtils.GdiDc dc, float penWidth, Color penColor, Color backColor, int x1, int y1, int x2, int y2)
		{
			// An empty color skips its pass; when both colors are empty nothing is drawn.
			if (!Utils.IsColorEmpty(backColor))
			{
				IntPtr pen = CreateBackgroundPenGdi(penWidth, backColor, true, true);
				IntPtr oldPen = Win32.SelectObject(dc.Dc, pen);
				Win32.MoveTo(dc.Dc, x1, y1);
				Win32.LineTo(dc.Dc, x2, y2);
				Win32.SelectObject(dc.Dc, oldPen);
				Win32.DeleteObject(pen);
			}
			if (!Utils.IsColorEmpty(penColor))
			{
				IntPtr pen = this.CreatePenGdi(penWidth, penColor, true, true);
				IntPtr oldPen = Win32.SelectObject(dc.Dc, pen);
				Win32.MoveTo(dc.Dc, x1, y1);
				Win32.LineTo(dc.Dc, x2, y2);
				Win32.SelectObject(dc.Dc, oldPen);
				Win32.DeleteObject(pen);
			}
		}

		internal void DrawLine(GraphicsUtils.GdiDc dc, float penWidth, int x1, int y1, int x2, int y2)
		{
			DrawLine(dc, penWidth, _color, _backColor, x1, y1, x2, y2);
		}

		/// <summary>
		/// Same two passes on a Graphics; the using blocks dispose each Pen right after it draws.
		/// </summary>
		internal void DrawLine(Graphics g, float penWidth, Color penColor, Color backColor, int x1, int y1, int x2, int y2)
		{
			if (!Utils.IsColorEmpty(backColor))
				using (Pen pen = this.CreateBackgroundPen(penWidth, backColor, true, true))
					g.DrawLine(pen, x1, y1, x2, y2);
			if (!Utils.IsColorEmpty(penColor))
				using (Pen pen = this.CreatePen(penWidth, penColor, true, true))
					g.DrawLine(pen, x1, y1, x2, y2);
		}

		internal void DrawLine(Graphics g, float penWidth, int x1, int y1, int x2, int y2)
		{
			DrawLine(g, penWidth, _color, _backColor, x1, y1, x2, y2);
		}

		/// <summary>
		/// The stock null brush is selected first so Rectangle strokes only the outline and leaves
		/// the interior alone. The old brush goes back at the end. GDI takes corner coordinates,
		/// hence x + width and y + height.
		/// </summary>
		internal void DrawRectangle(GraphicsUtils.GdiDc dc, float penWidth, Color penColor, Color backColor, int x, int y, int width, int height)
		{
			IntPtr oldBrush = Win32.SelectObject(dc.Dc, Win32.GetStockObject(Win32.NULL_BRUSH));
			if (!Utils.IsColorEmpty(backColor))
			{
				IntPtr pen = CreateBackgroundPenGdi(penWidth, backColor, true, true);
				IntPtr oldPen = Win32.SelectObject(dc.Dc, pen);
				Win32.Rectangle(dc.Dc, x, y, x + width, y + height);
				Win32.SelectObject(dc.Dc, oldPen);
				Win32.DeleteObject(pen);
			}
			if (!Utils.IsColorEmpty(penColor))
			{
				IntPtr pen = CreatePenGdi(penWidth, penColor, true, true);
				IntPtr oldPen = Win32.SelectObject(dc.Dc, pen);
				Win32.Rectangle(dc.Dc, x, y, x + width, y + height);
				Win32.SelectObject(dc.Dc, oldPen);
				Win32.DeleteObject(pen);
			}
			Win32.SelectObject(dc.Dc, oldBrush);
		}

		internal void DrawRectangle(GraphicsUtils.GdiDc dc, float penWidth, int x, int y, int width, int height)
		{
			DrawRectangle(dc, penWidth, _color, _backColor, x, y, width, height);
		}

		/// <summary>
		/// Graphics.DrawRectangle takes width and height directly, so no corner math is needed
		/// here.
		/// </summary>
		internal void DrawRectangle(Graphics g, float penWidth, Color penColor, Color backColor, int x, int y, int width, int height)
		{
			if (!Utils.IsColorEmpty(backColor))
				using (Pen pen = this.CreateBackgroundPen(penWidth, backColor, true, true))
					g.DrawRectangle(pen, x, y, width, height);
			if (!Utils.IsColorEmpty(penColor))
				using (Pen pen = this.CreatePen(penWidth, penColor, true, true))
					g.DrawRectangle(pen, x, y, width, height);
		}

		internal void DrawRectangle(Graphics g, float penWidth, int x, int y, int width, int height)
		{
			DrawRectangle(g, penWidth, _color, _backColor, x, y, width, height);
		}

		/// <summary>
		/// Uses the same null-brush arrangement as the GDI DrawRectangle, so only the ellipse
		/// outline is drawn.
		/// </summary>
		internal void DrawEllipse(GraphicsUtils.GdiDc dc, float penWidth, Color penColor, Color backColor, int x, int y, int width, int height)
		{
			IntPtr oldBrush = Win32.SelectObject(dc.Dc, Win32.GetStockObject(Win32.NULL_BRUSH));
			if (!Utils.IsColorEmpty(backColor))
			{
				IntPtr pen = CreateBackgroundPenGdi(penWidth, backColor, true, true);
				IntPtr oldPen = Win32.SelectObject(dc.Dc, pen);
				Win32.Ellipse(dc.Dc, x, y, x + width, y + height);
				Win32.SelectObject(dc.Dc, oldPen);
				Win32.DeleteObject(pen);
			}
			if (!Utils.IsColorEmpty(penColor))
			{
				IntPtr pen = CreatePenGdi(penWidth, penColor, true, true);
				IntPtr oldPen = Win32.SelectObject(dc.Dc, pen);
				Win32.Ellipse(dc.Dc, x, y, x + width, y + height);
				Win32.SelectObject(dc.Dc, oldPen);
				Win32.DeleteObject(pen);
			}
			Win32.SelectObject(dc.Dc, oldBrush);
		}

		internal void DrawEllipse(GraphicsUtils.GdiDc dc, float penWidth, int x, int y, int width, int height)
		{
			DrawEllipse(dc, penWidth, _color, _backColor, x, y, width, height);
		}

		internal void DrawEllipse(Graphics g, float penWidth, Color penColor, Color backColor, int x, int y, int width, int height)
		{
			if (!Utils.IsColorEmpty(backColor))
				using (Pen pen = this.CreateBackgroundPen(penWidth, backColor, true, true))
					g.DrawEllipse(pen, x, y, width, height);
			if (!Utils.IsColorEmpty(penColor))
				using (Pen pen = this.CreatePen(penWidth, penColor, true, true))
					g.DrawEllipse(pen, x, y, width, height);
		}

		internal void DrawEllipse(Graphics g, float penWidth, int x, int y, int width, int height)
		{
			DrawEllipse(g, penWidth, _color, _backColor, x, y, width, height);
		}

		/// <summary>
		/// Strokes the path the caller has already built in the DC rather than building one.
		/// </summary>
		internal void DrawPath(GraphicsUtils.GdiDc dc, float penWidth, Color penColor, Color backColor, bool flatStart, bool flatEnd)
		{
			if (!Utils.IsColorEmpty(backColor))
			{
				IntPtr pen = CreateBackgroundPenGdi(penWidth, backColor, true, true);
				IntPtr oldPen = Win32.SelectObject(dc.Dc, pen);
				// StrokePath uses up the DC's current path; the DC's saved state gives it back for
				// the second StrokePath call below.
				int savedDc = Win32.SaveDC(dc.Dc);
				Win32.StrokePath(dc.Dc);
				Win32.RestoreDC(dc.Dc, savedDc);
				Win32.SelectObject(dc.Dc, oldPen);
				Win32.DeleteObject(pen);
			}
			if (!Utils.IsColorEmpty(penColor))
			{
				IntPtr pen = CreatePenGdi(penWidth, penColor, true, true);
				IntPtr oldPen = Win32.SelectObject(dc.Dc, pen);
				// This stroke uses up the path, so the line pass must be the last one.
				Win32.StrokePath(dc.Dc);
				Win32.SelectObject(dc.Dc, oldPen);
				Win32.DeleteObject(pen);
			}
		}

		internal void DrawPath(GraphicsUtils.GdiDc dc, float penWidth, bool flatStart, bool flatEnd)
		{
			DrawPath(dc, penWidth, _color, _backColor, flatStart, flatEnd);
		}

		internal void DrawPath(GraphicsUtils.GdiDc dc, float penWidth)
		{
			DrawPath(dc, penWidth, _color, _backColor, true, true);
		}

		/// <summary>
		/// Here the cap flags reach both pens, unlike the GDI overloads, which pass true for both
		/// ends.
		/// </summary>
		internal void DrawPath(Graphics g, float penWidth, Color penColor, Color backColor, GraphicsPath path, bool flatStart, bool flatEnd)
		{
			if (!Utils.IsColorEmpty(backColor))
				using (Pen pen = this.CreateBackgroundPen(penWidth, backColor, flatStart, flatEnd))
					g.DrawPath(pen, path);
			if (!Utils.IsColorEmpty(penColor))
				using (Pen pen = this.CreatePen(penWidth, penColor, flatStart, flatEnd))
					g.DrawPath(pen, path);
		}

		internal void DrawPath(Graphics g, float penWidth, GraphicsPath path, bool flatStart, bool flatEnd)
		{
			DrawPath(g, penWidth, _color, _backColor, path, flatStart, flatEnd);
		}

		internal void DrawPath(Graphics g, float penWidth, GraphicsPath path)
		{
			DrawPath(g, penWidth, path, true, true);
		}

		/// <summary>
		/// Works like the GDI DrawPath: it strokes the path already built in the DC, with the same
		/// SaveDC/RestoreDC step keeping the path for the second pass.
		/// </summary>
		internal void DrawPie(GraphicsUtils.GdiDc dc, float penWidth, Color penColor, Color backColor, Rectangle bounds, float startAngle, float sweepAngle)
		{
			if (!Utils.IsColorEmpty(backColor))
			{
				IntPtr pen = CreateBackgroundPenGdi(penWidth, backColor, true, true);
				IntPtr oldPen = Win32.SelectObject(dc.Dc, pen);
				int savedDc = Win32.SaveDC(dc.Dc);
				Win32.StrokePath(dc.Dc);
				Win32.RestoreDC(dc.Dc, savedDc);
				Win32.SelectObject(dc.Dc, oldPen);
				Win32.DeleteObject(pen);
			}
			if (!Utils.IsColorEmpty(penColor))
			{
				IntPtr pen = CreatePenGdi(penWidth, penColor, true, true);
				IntPtr oldPen = Win32.SelectObject(dc.Dc, pen);
				Win32.StrokePath(dc.Dc);
				Win32.SelectObject(dc.Dc, oldPen);
				Win32.DeleteObject(pen);
			}
		}

		internal void DrawPie(GraphicsUtils.GdiDc dc, float penWidth, Rectangle bounds, float startAngle, float sweepAngle)
		{
			DrawPie(dc, penWidth, _color, _backColor, bounds, startAngle, sweepAngle);
		}

		/// <summary>
		/// Angles are in degrees, measured clockwise from the x axis as Graphics.DrawPie defines
		/// them.
		/// </summary>
		internal void DrawPie(Graphics g, float penWidth, Color penColor, Color backColor, Rectangle bounds, float startAngle, float sweepAngle)
		{
			if (!Utils.IsColorEmpty(backColor))
				using (Pen pen = this.CreateBackgroundPen(penWidth, backColor, true, true))
					g.DrawPie(pen, bounds, startAngle, sweepAngle);
			if (!Utils.IsColorEmpty(penColor))
				using (Pen pen = this.CreatePen(penWidth, penColor, true, true))
					g.DrawPie(pen, bounds, startAngle, sweepAngle);
		}

		internal void DrawPie(Graphics g, float penWidth, Rectangle bounds, float startAngle, float sweepAngle)
		{
			DrawPie(g, penWidth, _color, _backColor, bounds, startAngle, sweepAngle);
		}

		/// <summary>
		/// Draws an open arc in the same two passes, using flat caps at both ends.
		/// </summary>
		internal void DrawArc(Graphics g, float penWidth, Color penColor, Color backColor, Rectangle bounds, float startAngle, float sweepAngle)
		{
			if (!Utils.IsColorEmpty(backColor))
				using (Pen pen = this.CreateBackgroundPen(penWidth, backColor, true, true))
					g.DrawArc(pen, bounds, startAngle, sweepAngle);
			if (!Utils.IsColorEmpty(penColor))
				using (Pen pen = this.CreatePen(penWidth, penColor, true, true))
					g.DrawArc(pen, bounds, startAngle, sweepAngle);
		}

		internal void DrawArc(Graphics g, float penWidth, Rectangle bounds, float startAngle, float sweepAngle)
		{
			DrawArc(g, penWidth, _color, _backColor, bounds, startAngle, sweepAngle);
		}

		//
		// properties
		//

		public Color Color
		{
			get { return _color; }
		}

		public Unit Width
		{
			get { return _width; }
		}

		public Color BackColor
		{
			get { return _backColor; }
		}

		public DashStyle DashStyle
		{
			get { return _dashStyle; }
		}

		/// <summary>
		/// Returns the stored array itself, so changes to it affect this line.
		/// </summary>
		public float[] DashPattern
		{
			get { return _dashPattern; }
		}

		public static LineDef Empty
		{
			get { return s_Empty; }
		}

		public static LineDef Default
		{
			get { return s_Default; }
		}

		public static LineDef DefaultBold
		{
			get { return s_DefaultBold; }
		}

		//
		// other
		//
		internal bool IsEmpty()
		{
			// Width plays no part; a line counts as empty only when both its colors are empty.
			return Utils.IsColorEmpty(_color) && Utils.IsColorEmpty(_backColor);
		}

		//
		// to & from string methods
		//
		internal string ToString(ITypeDescriptorContext context)
		{
			// Builds five semicolon-separated fields in the order width, color, back color, dash
			// style, pattern. Pattern values are joined with commas. Parse reads its semicolon
			// form in the same field order.
			StringBuilder str = new StringBuilder();
			str.Append(_width.ToString());
			str.Append(';');
			str.Append(Utils.ColorToString(this._color, context));
			str.Append(';');
			str.Append(Utils.ColorToString(this._backColor, context));
			str.Append(';');
			str.Append(_dashStyle.ToString());
			str.Append(';');
			str.Append(Utils.FloatArrayToString(_dashPattern, ','));
			return str.ToString();
		}


		//
		// Public methods
		//

		public bool IsSameStyle(LineDef line)
		{
			// Width is left out, so lines that differ only in thickness match here. Equals adds
			// the width check. Pattern arrays are compared through Utils.IsArraysEqual.
			return this.Color == line.Color
				&& this.BackColor == line.BackColor
				&& this.DashStyle == line.DashStyle
				&& Utils.IsArraysEqual(this.DashPattern, line.DashPattern);
		}
		public override bool Equals(object obj)
		{
			// For null or a non-LineDef, the as-cast yields null and object.Equals decides by
			// reference, which is false for null.
			LineDef line = obj as LineDef;
			if (line != null)
				return this.Width.Equals(line.Width) && this.IsSameStyle(line);
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			// The dash pattern enters the hash by its values, as Equals compares arrays by content.
			return _color.GetHashCode() ^ _width.GetHashCode() ^ _backColor.GetHashCode() ^ ((int)_dashStyle)
				^ (_dashPattern == null ? 0 : Utils.FloatArrayToString(_dashPattern, ',').GetHashCode());
		}

		/// <summary>
		/// With a null context, colors are formatted without any designer context.
		/// </summary>
		public override string ToString()
		{
			return ToString(null);
		}

		//
		// static members
		//

		public static LineDef Parse(string s, bool throwOnError)
		{
			return Parse(s, throwOnError, null);
		}

		/// <summary>
		/// Tries the comma form first, then the semicolon form. When throwOnError is false, an
		/// unreadable width or color returns null instead of throwing.
		/// </summary>
		public static LineDef Parse(string s, bool throwOnError, ITypeDescriptorContext context)
		{
			string[] split;
			LengthBase width = null;

			// The comma form is accepted only with exactly 2 or 5 parts, and only when the first
			// part reads as an absolute length.
			split = s.Split(new char[1] { ',' });
			if (split.Length == 2 || split.Length == 5)
			{
				double value = 0;
				UnitTypeEnum unit = UnitTypeEnum.Default;
				if (LengthBase.ParseLengthAbs(split[0], false, ref value, ref unit))
					width = new LengthAbs(value, unit);
			}

			if (width == null)
			{
				// Any other case is read as semicolon-separated, and it needs at least a width and
				// a color.
				split = s.Split(new char[1] { ';' });
				if (split.Length < 2)
				{
					if (throwOnError)
						throw new Exception(string.Format(Strings.InvalidString, s, typeof(LineDef).Name));
					return null;
				}
				width = LengthBase.Parse(split[0], false);
				if (width == null)
				{
					if (throwOnError)
						throw new Exception(string.Format(Strings.InvalidString, s, typeof(LineDef).Name));
					return null;
				}
			}

			Color color = Color.Empty;
			try
			{
				// A color that cannot be parsed surfaces as an exception. The catch turns it into
				// the localized error, or into null.
				Utils.ColorFromString(split[1], out color);
			}
			catch
			{
				if (throwOnError)
					throw new Exception(string.Format(Strings.InvalidString, s, typeof(LineDef).Name));
				return null;
			}

			// Missing trailing fields fall back to the constructor defaults: a Transparent back
			// color, a Solid style and no pattern.
			Color backColor = Color.Transparent;
			if (split.Length > 2)
			{
				try
				{
					Utils.ColorFromString(split[2], out backColor);
				}
				catch
				{
					if (throwOnError)
						throw new Exception(string.Format(Strings.InvalidString, s, typeof(LineDef).Name));
					return null;
				}
			}

			DashStyle dashStyle = DashStyle.Solid;
			if (split.Length > 3)
				dashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), split[3]);

			float[] pattern = null;
			if (split.Length > 4)
				pattern = Utils.FloatArrayFromString(split[4], ',');
			// The constructor runs CheckWidth, and the initializer then sets the private fields
			// directly. A pattern parsed alongside a style other than Custom is kept but ignored
			// by both pen builders.
			return new LineDef(new Unit(width), color) { _backColor = backColor, _dashStyle = dashStyle, _dashPattern = pattern };
		}

		//
		// type converter
		//
		public class TypeConverter : TypeConverterBase
		{
			/// <summary>
			/// Passes true for throwOnError, so invalid text raises an exception instead of
			/// producing null.
			/// </summary>
			protected override object ObjFromString(ITypeDescriptorContext context, string str)
			{
				return Parse(str, true, context);
			}
			/// <summary>
			/// A LineDef is written with its context-aware ToString; any other object uses its own
			/// ToString.
			/// </summary>
			protected override string StringFromObj(ITypeDescriptorContext context, object o)
			{
				LineDef line = o as LineDef;
				if (line != null)
					return line.ToString(context);
				else
					return o.ToString();
			}
		}
	}

	//------------------------------------------------------------------------
	public struct Borders : IBorders
	{
		/// <summary>
		/// As struct fields these start as null. The setters accept any value, including null.
		/// </summary>
		private LineDef _left;
		private LineDef _top;
		private LineDef _right;
		private LineDef _bottom;

		private Unit _radiusX;
		private Unit _radiusY;

		/// <summary>
		/// Expression strings are only stored here; nothing in this struct evaluates them.
		/// </summary>
		private string _leftExpr;
		private string _topExpr;
		private string _rightExpr;
		private string _bottomExpr;
		private string _radiusXExpr;
		private string _radiusYExpr;

		/// <summary>
		/// Unlike LineDef.CheckWidth there is no IsEmpty exemption here; any unit that is not
		/// absolute throws.
		/// </summary>
		private void CheckWidth(Unit width)
		{
			if (!width.IsAbs)
				throw new Exception(string.Format(Strings.Style.Errors.RadiusNotAbs, width));
		}

		public LineDef Left
		{
			get { return _left; }
			set { _left = value; }
		}

		public LineDef Top
		{
			get { return _top; }
			set { _top = value; }
		}

		public LineDef Right
		{
			get { return _right; }
			set { _right = value; }
		}

		public LineDef Bottom
		{
			get { return _bottom; }
			set { _bottom = value; }
		}

		/// <summary>
		/// Set-only; all four sides receive the same instance, which is sound because LineDef
		/// exposes no setters.
		/// </summary>
		public LineDef All
		{
			set
			{
				_left = value;
				_top = value;
				_right = value;
				_bottom = value;
			}
		}

		public Unit RadiusX
		{
			get { return _radiusX; }
			// Validation runs before the store, so a rejected value leaves the old radius in
			// place.
			set { CheckWidth(value); _radiusX = value; }
		}

		public Unit RadiusY
		{
			get { return _radiusY; }
			set { CheckWidth(value); _radiusY = value; }
		}

		/// <summary>
		/// Returns true when either radius is a non-empty absolute length, i.e. when the corners
		/// are rounded.
		/// </summary>
		public bool IsRound
		{
			// AsUnit yields null under the LengthAbs cast for any other length kind, and such a
			// radius counts as not rounded.
			get { LengthAbs x = _radiusX.AsUnit as LengthAbs, y = _radiusY.AsUnit as LengthAbs; return !((x == null || x.IsEmpty) && (y == null || y.IsEmpty)); }
		}

		public string LeftExpr
		{
			get { return _leftExpr; }
			set { _leftExpr = value; }
		}

		public string TopExpr
		{
			get { return _topExpr; }
			set { _topExpr = value; }
		}

		public string RightExpr
		{
			get { return _rightExpr; }
			set { _rightExpr = value; }
		}

		public string BottomExpr
		{
			get { return _bottomExpr; }
			set { _bottomExpr = value; }
		}


		public string RadiusXExpr
		{
			get { return _radiusXExpr; }
			set { _radiusXExpr = value; }
		}

		public string RadiusYExpr
		{
			get { return _radiusYExpr; }
			set { _radiusYExpr = value; }
		}


		/// <summary>
		/// The Reset members do nothing here, and every Has property below returns true.
		/// </summary>
		void IBorders.ResetAll()
		{
		}

		void IBorders.ResetLeft()
		{
		}

		bool IBorders.HasLeft
		{
			get { return true; }
		}

		void IBorders.ResetTop()
		{
		}

		bool IBorders.HasTop
		{
			get { return true; }
		}

		void IBorders.ResetRight()
		{
		}

		bool IBorders.HasRight
		{
			get { return true; }
		}

		void IBorders.ResetBottom()
		{
		}

		bool IBorders.HasBottom
		{
			get { return true; }
		}

		void IBorders.ResetRadiusX()
		{
		}

		bool IBorders.HasRadiusX
		{
			get { return true; }
		}

		void IBorders.ResetRadiusY()
		{
		}

		bool IBorders.HasRadiusY
		{
			get { return true; }
		}
	}


}
