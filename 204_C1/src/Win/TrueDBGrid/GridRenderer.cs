using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TrueDBGrid
{
	/// <summary>
	/// Provides a way to change appearance of various grid parts.
	/// </summary>
	public abstract class GridRenderer
	{
		/// <summary>
		/// Type of cells.
		/// </summary>
		public enum CellType : int
		{
			/// <summary>
			/// Normal text row.
			/// </summary>
			Normal = 0,

			/// <summary>
			/// Caption bar above main header.
			/// </summary>
			Caption = 1,

			/// <summary>
			/// This cell lets you select all rows and columns in the grid.
			/// </summary>
			TopLeft = 2,

			/// <summary>
			/// This cell lets you add rows to the grid.
			/// </summary>
			BottomLeft = 3,

			/// <summary>
			/// Columns headers.
			/// </summary>
			ColumnHeader = 4,

			/// <summary>
			/// Column header of a selected column.
			/// </summary>
			ColumnHeaderSelected = 5,

			/// <summary>
			/// Hot column header corresponding to mouse pointer position.
			/// </summary>
			ColumnHeaderHot = 6,

			/// <summary>
			/// Footer cell.
			/// </summary>
			ColumnFooter = 7,

			/// <summary>
			/// Column footer of a selected column.
			/// </summary>
			ColumnFooterSelected = 8,

			/// <summary>
			/// Hot column footer corresponding to mouse pointer position.
			/// </summary>
			ColumnFooterHot = 9,

			/// <summary>
			/// Record selector cell.
			/// </summary>
			RecordSelector = 10,

			/// <summary>
			/// Record selector cell for selected row.
			/// </summary>
			RecordSelectorSelected = 11,

			/// <summary>
			/// Hot record selector cell corresponding to mouse pointer position.
			/// </summary>
			RecordSelectorHot = 12,

			/// <summary>
			/// Highlighted cell.
			/// </summary>
			Highlight = 13,
		}

		/// <summary>
		/// Standard border style which can be set to the grid.
		/// </summary>
		public abstract BorderStyle BorderStyle
		{
			get;
		}

		/// <summary>
		/// Draws grid border.
		/// </summary>
		/// <param name="g">The <see cref="Graphics"/> used to paint the current border.</param>
		/// <param name="r">The <see cref="Rectangle"/> that represents the area where the border should be painted.</param>
		public abstract bool DrawBorder(Graphics g, Rectangle r);

		/// <summary>
		/// Initializes a new instance of the <see cref="GridRenderer"/> class.
		/// </summary>
		public GridRenderer()
		{
		}

		/// <summary>
		/// Called to paint cell's border and background.
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="e"></param>
		/// <param name="cellType"></param>
		/// <param name="rtl"></param>
		public virtual void OnDrawCell(BaseGrid.Frame grid, OwnerDrawCellEventArgs e, CellType cellType, bool rtl = false)
		{
			Rectangle r = e.CellRect;

			// Empty or negative rectangles are skipped before any painting or flag changes.
			if (r.Width < 1 || r.Height < 1)
			{
				return;
			}

			Graphics g = e.Graphics;

			// A style with its own back colour or image keeps its background; the renderer fills
			// only the others.
			bool fillBackground = !StyleHasCustomBackground(e.Style);
			if (fillBackground)
			{
				Brush br = GetBackgroundBrush(grid, cellType, r);
				if (br != null)
				{
					g.FillRectangle(br, r);
					// The flag is set only when something was painted, so a null brush leaves the
					// background to the normal drawing.
					e.DrawCellFlags |= Styles.DrawCellFlags.Background;
				}
			}

			// Header, footer and record-selector cells always get the renderer border, even if
			// their style sets its own.
			bool drawBorder = (cellType == CellType.ColumnHeader ||
				cellType == CellType.ColumnHeaderSelected ||
				cellType == CellType.ColumnHeaderHot ||
				cellType == CellType.ColumnFooter ||
				cellType == CellType.RecordSelector ||
				cellType == CellType.RecordSelectorSelected ||
				cellType == CellType.RecordSelectorHot)
				|| !StyleHasCustomBorder(e.Style);

			if (drawBorder)
			{
				Pen borderPen = GetBorderPen(cellType);
				if (borderPen != null)
				{
					// The lines are drawn inside the cell: a 10-wide cell at X 0 has its right
					// line at X 9.
					r.Width -= 1;
					r.Height -= 1;

					g.DrawLine(borderPen, r.X, r.Bottom, r.Right, r.Bottom);

					if (StyleHasRightBorder(e.Style, rtl))
					{
						g.DrawLine(borderPen, r.Right, r.Y, r.Right, r.Bottom);
					}

					if (cellType == CellType.ColumnHeaderHot ||
						cellType == CellType.ColumnHeaderSelected)
					{
						// A selected or hot header also gets a left edge.
						g.DrawLine(borderPen, r.X, r.Y, r.X, r.Bottom);
					}

					if (cellType == CellType.RecordSelectorHot ||
						cellType == CellType.RecordSelectorSelected)
					{
						// A selected or hot record selector also gets a top edge.
						g.DrawLine(borderPen, r.X, r.Y, r.Right, r.Y);
					}

					e.DrawCellFlags |= Styles.DrawCellFlags.Border;
				}
			}
		}

		/// <summary>
		/// Draws grid border. This method can be called in appropriate mode of overriden <see cref="DrawBorder(Graphics, Rectangle)"/> method.
		/// </summary>
		/// <param name="g">The <see cref="Graphics"/> used to paint the current border.</param>
		/// <param name="r">The <see cref="Rectangle"/> that represents the area where the border should be painted.</param>
		/// <param name="borderStyle">The style of the grid.</param>
		/// <param name="borderColor">The color.</param>
		public static bool DrawBorder(Graphics g, Rectangle r, BorderStyle borderStyle, Color borderColor)
		{
			if (borderStyle == BorderStyle.None)
			{
				return false;
			}

			if (borderStyle == BorderStyle.FixedSingle)
			{
				// Only FixedSingle is drawn; every other non-None style returns false.
				ControlPaint.DrawBorder(g, r, borderColor, ButtonBorderStyle.Solid);
			}
			else
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Gets background brush.
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="cellType"></param>
		/// <param name="r"></param>
		public virtual Brush GetBackgroundBrush(BaseGrid.Frame grid, CellType cellType, Rectangle r)
		{
			// With the default null, OnDrawCell paints no background.
			return null;
		}

		/// <summary>
		/// Gets border pen.
		/// </summary>
		/// <param name="cellType"></param>
		/// <returns></returns>
		public virtual Pen GetBorderPen(CellType cellType)
		{
			// With the default null, OnDrawCell draws no border and sets no border flag.
			return null;
		}

		/// <summary>
		/// Checks whether given style has custom back color or background image or not.
		/// </summary>
		/// <param name="style"></param>
		/// <returns></returns>
		public bool StyleHasCustomBackground(Style style)
		{
			if (style == null)
			{
				return false;
			}
			// The check reads the base style, not attributes set on the style itself.
			return style.getBaseStyle().HasAttribute(Styles.AttributeFlags.BackColor) || style.getBaseStyle().HasAttribute(Styles.AttributeFlags.BackgroundImage);
		}

		/// <summary>
		/// Checks whether given style has custmon border or not.
		/// </summary>
		/// <param name="style"></param>
		/// <returns></returns>
		public bool StyleHasCustomBorder(Style style)
		{
			if (style == null)
			{
				return false;
			}
			return style.getBaseStyle().HasAttribute(Styles.AttributeFlags.Border);
		}

		/// <summary>
		/// Checks whether given style has border on the right side or not.
		/// </summary>
		/// <param name="style"></param>
		/// <param name="rtl"></param>
		/// <returns></returns>
		public bool StyleHasRightBorder(Style style, bool rtl)
		{
			if (style == null)
			{
				// With no style, the right-hand line is drawn.
				return true;
			}
			// In right-to-left layout the visual right edge is the style's Left border.
			return (!rtl && style.Borders.Right > 0) || (rtl && style.Borders.Left > 0);
		}
	}
}
