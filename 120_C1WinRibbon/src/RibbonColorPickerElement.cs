/*
 * Builds a grid of clickable color swatches from a palette and keeps checked whichever swatch
 * matches the selected color. Populate clears the grid and picks the border colors. It then places
 * one swatch per palette entry, in rows of ColorsPerRow, or in one row for small buttons with
 * ExpandColors. In that expanded case it also adds five lighter or darker shade rows under each
 * base color. Clicking a swatch sets Color, which re-checks swatches through UpdateCells and
 * notifies the owner item; then the owner's click is raised. The layout setters only mark the
 * owner dirty, so the grid changes when Populate runs again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Ribbon
{
	internal class RibbonColorPickerElement : C1.Framework.GridPanel
	{
		#region inner classes

		/// <summary>
		/// One swatch. SetCell wraps each swatch in a StackPanel, so the grid cell's element holds
		/// the swatch as Children[0].
		/// </summary>
		private class RibbonColorButtonElement :
			C1.Framework.CheckButtonElement,
			C1.Framework.IToolTipElement, IRibbonAccessibleElement
		{
			ElementAccessibleObject _accObject;
			RibbonColorPickerElement _owner;
			private Color _color;
			/// <summary>
			/// The top and bottom flags choose which horizontal edges RenderContent draws when the
			/// swatch is neither hot nor pressed. In a shade column only the first shade gets a top
			/// edge and only the fifth a bottom edge, so the stack reads as one strip.
			/// </summary>
			private bool _topBorder;
			private bool _bottomBorder;

			internal RibbonColorButtonElement(RibbonColorPickerElement owner,
				Color color, string toolTipText, int size,
				bool hasTopBorder, bool hasBottomBorder)
			{
				_owner = owner;
				_color = color;
				_toolTipText = toolTipText;
				_topBorder = hasTopBorder;
				_bottomBorder = hasBottomBorder;
				Style = RibbonColorPickerElement.EntryStyle;
				Size = new Size(size, size);
			}

			string C1.Framework.IToolTipElement.ToolTipText
			{
				get
				{
					// Returns an empty tooltip when the owner's ToolTipColorNames is off, whatever
					// text was stored.
					return (_owner.ToolTipColorNames ? _toolTipText : string.Empty);
				}
			}

			internal Color Color
			{
				get
				{
					return _color;
				}
			}
		
			#region IRibbonElement

			C1.Framework.Element IRibbonAccessibleElement.Element
			{
				get
				{
					return this;
				}
			}

			AccessibleObject IRibbonAccessibleElement.AccessibleObject
			{
				get
				{
					if (_accObject == null)
					{
						_accObject = new ElementAccessibleObject(this);
					}
					return _accObject;
				}
			}

			AccessibleRole IRibbonAccessibleElement.Role
			{
				get
				{
					return AccessibleRole.ListItem;
				}
			}

			string IRibbonAccessibleElement.Name
			{
				get
				{
					// The accessible name comes from the color value, not from the tooltip text.
					return Color.ToString();
				}
			}

			string IRibbonAccessibleElement.Value
			{
				get
				{
					return string.Empty;
				}
				set
				{
					// Nothing
				}
			}

			AccessibleStates IRibbonAccessibleElement.State
			{
				get
				{
					AccessibleStates states = AccessibleStates.None;
					// Checked is kept in sync by UpdateCells, so Selected marks the swatch
					// matching the picker's Color.
					if (Checked)
					{
						states |= AccessibleStates.Selected;
					}

					return states;
				}
			}

			System.Collections.ArrayList IRibbonAccessibleElement.Children
			{
				get
				{
					return null;
				}
			}

			string IRibbonAccessibleElement.DefaultAction
			{
				get
				{
					return "Click";
				}
			}

			void IRibbonAccessibleElement.DoDefaultAction()
			{
				// Clicks only when enabled and visible; otherwise the action is silently ignored.
				if (IsEnabled && IsVisible)
				{
					PerformClick();
				}
			}

			void IRibbonAccessibleElement.Focus() 
			{
				// Nothing
			}
		
			#endregion

			/// <summary>
			/// Fills the whole rectangle with the color, then shrinks it by borderSize and shifts
			/// it by half of that so the pen stays inside. Example: if ScaleToDeviceDPI(1) is 2,
			/// smallBorder is 1 and a 26x26 rectangle at (0,0) becomes 24x24 at (1,1).
			/// </summary>
			public override void RenderContent(Graphics g, Rectangle r)
			{
				using (Brush b = new SolidBrush(_color))
				{
					g.FillRectangle(b, r);
				}
				int borderSize = ScaleToDeviceDPI(1);
				int smallBorder = (int)(borderSize / 2f);

				r.Width -= borderSize;
				r.Height -= borderSize;
				r.X += smallBorder;
				r.Y += smallBorder;

				Pen p;
				// Hot or pressed draws two rings with one pen: an outer ring in the hot or pressed
				// color, then an inner ring inset by one scaled pixel in the inner color.
				if (IsPressed || IsHot)
				{
					p = new Pen(IsPressed ? _owner.BorderOuterPressedColor : _owner.BorderOuterHotColor, borderSize);
					g.DrawRectangle(p, r);
					p.Color = _owner.BorderInnerColor;
					r.Inflate(ScaleToDeviceDPI(-1), ScaleToDeviceDPI(-1));
					g.DrawRectangle(p, r);
				}
				else
				{
					p = new Pen(_owner.BorderColor, borderSize);
					// Plain state uses BorderColor. The smallBorder offsets stretch the vertical
					// lines to the cell edge so lines of stacked swatches meet.
					if (_topBorder && _bottomBorder)
					{
						g.DrawRectangle(p, r);
					}
					else if (_topBorder)
					{
						g.DrawLines(p, new Point[]{
							new Point(r.Left, r.Bottom + smallBorder),
							new Point(r.Left, r.Top - smallBorder),
							new Point(r.Right, r.Top - smallBorder),
							new Point(r.Right, r.Bottom + smallBorder)});
					} 
					else if (_bottomBorder)
					{
						g.DrawLines(p, new Point[]{
							new Point(r.Right, r.Top - smallBorder),
							new Point(r.Right, r.Bottom + smallBorder),
							new Point(r.Left, r.Bottom + smallBorder),
							new Point(r.Left, r.Top - smallBorder)});
					}
					else
					{
						// Middle shades have neither flag and draw only their left and right
						// edges.
						g.DrawLine(p, new Point(r.Left, r.Bottom + smallBorder), new Point(r.Left, r.Top - smallBorder));
						g.DrawLine(p, new Point(r.Right, r.Top - smallBorder), new Point(r.Right, r.Bottom + smallBorder));
					}
				}
				// The pen is created in either branch and disposed here once for both.
				p.Dispose();
			}
			/// <summary>
			/// Sets the picker color first, which re-checks swatches and may raise
			/// SelectedColorChanged. The owner's click is raised even when the color was already
			/// selected.
			/// </summary>
			protected override void OnClick()
			{
				_owner.Color = _color;
				_owner.Owner.RaiseClick();
			}
		}

		#endregion

		#region fields

		private Color _color = Color.Empty;
		/// <summary>
		/// Button sizes are logical units, converted to device units with LogicalToDeviceUnits when
		/// swatches are built.
		/// </summary>
		private const int ButtonLargeSize = 26;
		private const int ButtonSmallSize = 13;
		/// <summary>
		/// A value of zero or less falls back to 5 for large buttons and to the palette count for
		/// small ones.
		/// </summary>
		private int _colorsPerRow = 5;
		private RibbonColorPalette _palette;
		private bool _largeButtons = true;
		private bool _expandColors;
		/// <summary>
		/// _cellStyle centers content in each cell; EntryStyle copies it and is frozen for all
		/// swatches.
		/// </summary>
		private static C1.Framework.Style _cellStyle;
		internal static C1.Framework.Style EntryStyle;
		internal Color BorderInnerColor;
		internal Color BorderOuterHotColor;
		internal Color BorderOuterPressedColor;
		internal Color BorderColor;

		#endregion

		#region public properties

		public bool ToolTipColorNames { get; set; } = true;

		#endregion

		#region constructors

		internal RibbonColorPickerElement(XRibbonColorPickerItem owner)
		{
			Owner = owner;
		}

		static RibbonColorPickerElement()
		{
			_cellStyle = new C1.Framework.Style();
			_cellStyle.VerticalAlignment = C1.Framework.Alignment.Center;
			_cellStyle.HorizontalAlignment = C1.Framework.Alignment.Center;
			EntryStyle = new C1.Framework.Style(_cellStyle);
			EntryStyle.Freeze(C1.Framework.DynamicStyle.Empty);
		}

		#endregion

		#region public methods

		/// <summary>
		/// Scans row by row and returns the column of the first matching swatch, not its row or
		/// palette index, or -1 if none match. Example: with 5 per row, entry 7 sits at row 1,
		/// column 2, so 2 is returned. Color.Equals also tells named colors from ARGB-built ones,
		/// so Color.Red does not match FromArgb(255,0,0).
		/// </summary>
		public int GetColorIndex(System.Drawing.Color color)
		{
			int rows = _rows.Count;
			int cols = _cols.Count;

			for (int r = 0; r < rows; ++r)
			{
				for (int c = 0; c < cols; ++c)
				{
					C1.Framework.Element e = this[r, c].Element;
					if (e != null && e.HasChildren)
					{
						if (((RibbonColorButtonElement)e.Children[0]).Color.Equals(color))
							return c;
					}
				}
			}

			return -1;
		}

		#endregion

		#region public properties

		internal XRibbonColorPickerItem Owner { get; }

		public System.Drawing.Color Color
		{
			get { return _color; }
			set
			{
				// UpdateCells runs before the event, so handlers already see the new checked
				// swatch.
				if (_color != value)
				{
					_color = value;
					UpdateCells();
					Owner.RaiseSelectedColorChanged();
				}
			}
		}

		public RibbonColorPalette Palette
		{
			get { return _palette; }
			set
			{
				if (_palette != value)
				{
					_palette = value;
					// Marks the owner dirty only; the grid is not rebuilt until Populate runs.
					Owner.SetDirty();
				}
			}
		}

		public bool LargeButtons
		{
			get { return _largeButtons; }
			set
			{
				if (_largeButtons != value)
				{
					_largeButtons = value;
					Owner.SetDirty();
				}
			}
		}

		public int ColorsPerRow
		{
			get { return _colorsPerRow; }
			set
			{
				if (_colorsPerRow != value)
				{
					_colorsPerRow = value;
					Owner.SetDirty();
				}
			}
		}
	
		public bool ExpandColors
		{
			get { return _expandColors; }
			set
			{
				if (_expandColors != value)
				{
					_expandColors = value;
					Owner.SetDirty();
				}
			}
		}

		#endregion

		#region overriden methods

		protected override void OnRightToLeftChanged()
		{
			// Right-to-left mirrors column positions in Populate, so the layout must be rebuilt.
			Owner.SetDirty();
		}

		#endregion

		#region implementation

		/// <summary>
		/// Checks every swatch whose color equals the selection and unchecks the rest; duplicate
		/// palette colors are all checked.
		/// </summary>
		private void UpdateCells()
		{
			int rows = _rows.Count;
			int cols = _cols.Count;
			System.Drawing.Color c = _color;

			for (int r = 0; r < rows; ++r)
			{
				for (int cl = 0; cl < cols; ++cl)
				{
					C1.Framework.Element e = this[r, cl].Element;
					if (e != null && e.HasChildren)
					{
						RibbonColorButtonElement b = (RibbonColorButtonElement)e.Children[0];
						b.Checked = b.Color.Equals(c);
					}
				}
			}
		}

		internal void Populate(RibbonStyle rs)
		{
			// Clearing first means a null palette leaves an empty grid, and UpdateCells is then
			// skipped.
			_rows.Clear();
			_cols.Clear();

			if (_palette == null)
				return;

			// Get the border colors from RibbonStyle or use the default ones
			if (rs == null)
			{
				BorderInnerColor = System.Drawing.Color.FromArgb(255, 226, 148);
				BorderOuterHotColor = System.Drawing.Color.FromArgb(242, 148, 54);
				BorderOuterPressedColor = System.Drawing.Color.FromArgb(239, 72, 16);
				BorderColor = System.Drawing.Color.FromArgb(197, 197, 197);
			}
			else
			{
				StyleColorSet scs = rs.ColorSet;
				BorderInnerColor = scs[StyleColor.ColorInnerHotBorder];
				BorderOuterHotColor = scs[StyleColor.ColorHotBorder];
				BorderOuterPressedColor = scs[StyleColor.ColorPressedBorder];
				BorderColor = scs[StyleColor.ColorBorder];
			}

			int n = _palette.Count;
			int c = _colorsPerRow;
			bool rtl = Owner.Rtl;

			// Entry i goes to row i / c and column i % c, mirrored as c - 1 - i % c in
			// right-to-left. Example: c = 5, i = 6 gives row 1, column 1, or column 3 when
			// right-to-left.
			if (_largeButtons)
			{
				if (c <= 0) c = 5;

				for (int i = 0; i < n; ++i)
				{
					RibbonColorPaletteEntry rcpe = _palette[i];
					String srcpe = string.Empty;
					if (!string.IsNullOrEmpty(rcpe.ColorName))
					{
						if (!string.IsNullOrEmpty(rcpe.Description))
						{
							srcpe = string.Format(C1.Win.Ribbon.Localization.DesignStrings.ColorPickerStrings.ColorWithDescription,
								rcpe.ColorName, rcpe.Description);
						}
						else
						{
							srcpe = rcpe.ColorName;
						}
					}
					RibbonColorButtonElement rcbe = new RibbonColorButtonElement(this, rcpe.Color,
						srcpe,
						(Owner.RibbonItem as ISupportDpi).LogicalToDeviceUnits(ButtonLargeSize), true, true);
					SetCell(rcbe, i / c, !rtl ? (i % c) : (c - 1 - i % c));
				}

				foreach (C1.Framework.GridRow gr in _rows)
				{
					// Cells of 30 units around 26-unit swatches leave a 4-unit gap between them.
					gr.Height = (Owner.RibbonItem as ISupportDpi).LogicalToDeviceUnits(30 /* spaceBeetwen = 4 */);
				}

				foreach (C1.Framework.GridColumn gc in _cols)
				{
					gc.Width = (Owner.RibbonItem as ISupportDpi).LogicalToDeviceUnits(30);
				}
			}
			else
			{
				// Small buttons with ExpandColors or a nonpositive count put all n colors in one
				// row.
				if (_expandColors || c <= 0) c = n;

				for (int i = 0; i < n; ++i)
				{
					RibbonColorPaletteEntry rcpe = _palette[i];
					String srcpe = string.Empty;
					if (!string.IsNullOrEmpty(rcpe.ColorName))
					{
						if (!string.IsNullOrEmpty(rcpe.Description))
						{
							srcpe = string.Format(C1.Win.Ribbon.Localization.DesignStrings.ColorPickerStrings.ColorWithDescription,
								rcpe.ColorName, rcpe.Description);
						}
						else
						{
							srcpe = rcpe.ColorName;
						}
					}
					RibbonColorButtonElement rcbe = new RibbonColorButtonElement(this, rcpe.Color,
						srcpe,
						(Owner.RibbonItem as ISupportDpi).LogicalToDeviceUnits(ButtonSmallSize), true, true);
					SetCell(rcbe, i / c, !rtl ? (i % c) : (c - 1 - i % c));
				}
				foreach (C1.Framework.GridRow gr in _rows)
				{
					gr.Height = (Owner.RibbonItem as ISupportDpi).LogicalToDeviceUnits(17);
				}

				foreach (C1.Framework.GridColumn gc in _cols)
				{
					gc.Width = (Owner.RibbonItem as ISupportDpi).LogicalToDeviceUnits(17);
				}

				// Base colors stay in row 0, and ExpCell puts shades 1 to 5 in rows 2 to 6. Row 1
				// stays empty as a gap, and one more short row is appended after the shades.
				if (_expandColors)
				{
					for (int i = 0; i < n; ++i)
					{
						RibbonColorPaletteEntry rcpe = _palette[i];
						HslColor hsl = new HslColor(rcpe.Color);
						// With c equal to n, this matches the mirrored column that base entry i
						// got in row 0.
						int colPos = !rtl ? i : n - 1 - i;
						// The luminance band picks five percentages; positive values lighten and
						// negative values darken. Medium colors get three lighter and two darker
						// shades, and near-white colors only darker ones.
						int lum = hsl.Luminance;

						if (lum == 0) // pure black
						{
							ExpCell(1, colPos, rcpe, hsl, 50);
							ExpCell(2, colPos, rcpe, hsl, 35);
							ExpCell(3, colPos, rcpe, hsl, 25);
							ExpCell(4, colPos, rcpe, hsl, 15);
							ExpCell(5, colPos, rcpe, hsl, 5);
						}
						else if (lum < 51)  // very dark
						{
							ExpCell(1, colPos, rcpe, hsl, 90);
							ExpCell(2, colPos, rcpe, hsl, 75);
							ExpCell(3, colPos, rcpe, hsl, 50);
							ExpCell(4, colPos, rcpe, hsl, 25);
							ExpCell(5, colPos, rcpe, hsl, 10);
						}
						else if (lum < 204) // medium
						{
							ExpCell(1, colPos, rcpe, hsl, 80);
							ExpCell(2, colPos, rcpe, hsl, 60);
							ExpCell(3, colPos, rcpe, hsl, 40);
							ExpCell(4, colPos, rcpe, hsl, -25);
							ExpCell(5, colPos, rcpe, hsl, -50);
						}
						else if (lum < 255) // almost white
						{
							ExpCell(1, colPos, rcpe, hsl, -10);
							ExpCell(2, colPos, rcpe, hsl, -25);
							ExpCell(3, colPos, rcpe, hsl, -50);
							ExpCell(4, colPos, rcpe, hsl, -75);
							ExpCell(5, colPos, rcpe, hsl, -90);
						}
						else // pure white
						{
							ExpCell(1, colPos, rcpe, hsl, -5);
							ExpCell(2, colPos, rcpe, hsl, -15);
							ExpCell(3, colPos, rcpe, hsl, -25);
							ExpCell(4, colPos, rcpe, hsl, -35);
							ExpCell(5, colPos, rcpe, hsl, -50);
						}
					}

					_rows[1].Height = (Owner.RibbonItem as ISupportDpi).LogicalToDeviceUnits(3);
					_rows[_rows.Add()].Height = (Owner.RibbonItem as ISupportDpi).LogicalToDeviceUnits(2);
				}
			}

			UpdateCells();
		}

		/// <summary>
		/// Builds one shade swatch. The sign of lumIncrease picks the lighter or darker tooltip
		/// text, which is given the magnitude, so -25 reads as 25 percent darker. Only step 1 gets
		/// a top border and only step 5 a bottom border.
		/// </summary>
		private void ExpCell(int step, int column, RibbonColorPaletteEntry pe, HslColor hsl, int lumIncrease)
		{
			String description = String.Empty;

			if (!String.IsNullOrEmpty(pe.ColorName))
			{
				if (!String.IsNullOrEmpty(pe.Description))
				{
					if (lumIncrease > 0)
					{
						description = String.Format(C1.Win.Ribbon.Localization.DesignStrings.ColorPickerStrings.LighterColorWithDescription,
							pe.ColorName, pe.Description, lumIncrease);
					}
					else
					{
						description = String.Format(C1.Win.Ribbon.Localization.DesignStrings.ColorPickerStrings.DarkerColorWithDescription,
							pe.ColorName, pe.Description, -lumIncrease);
					}
				}
				else
				{
					if (lumIncrease > 0)
					{
						description = String.Format(C1.Win.Ribbon.Localization.DesignStrings.ColorPickerStrings.LighterColor,
							pe.ColorName, lumIncrease);
					}
					else
					{
						description = String.Format(C1.Win.Ribbon.Localization.DesignStrings.ColorPickerStrings.DarkerColor,
							pe.ColorName, -lumIncrease);
					}
				}
			}

			RibbonColorButtonElement rcbe = new RibbonColorButtonElement(this, hsl.Lighter(lumIncrease).ToColor(),
				description, (Owner.RibbonItem as ISupportDpi).LogicalToDeviceUnits(ButtonSmallSize), step == 1, step == 5);
			SetCell(rcbe, step + 1, column);
		}

		/// <summary>
		/// Grows the rows and columns as needed, so cells may be set in any order. Each element is
		/// wrapped in a centered StackPanel, replacing any element already in that cell.
		/// </summary>
		private void SetCell(C1.Framework.Element e, int row, int col)
		{
			while (row >= _rows.Count)
				_rows.Add();
			while (col >= _cols.Count)
				_cols.Add();
			C1.Framework.Element c = new C1.Framework.StackPanel(_cellStyle, false);
			c.Children.Add(e);
			this[row, col].Element = c;
		}

		#endregion
	}
}
