/*
 * Builds a grid of clickable color swatches from a palette, one cell per entry, and in
 * small-button expanded mode adds five lighter or darker shade rows under each base color.
 * Populate clears and rebuilds the grid, picks border colors from the ribbon style or fixed
 * defaults, and places each swatch through SetCell. Setting Color re-marks the checked swatches
 * through UpdateCells and notifies the owning item, while layout setters only call the owner's
 * SetDirty, so they take effect once Populate runs again. Clicking a swatch sets Color and then
 * raises the owner's click.
 */
namespace C1.Win.C1Ribbon
{
	internal partial class RibbonColorPickerElement : C1.Framework.GridPanel
	{
		// ** constants

		const int ButtonLargeSize = 26;
		/// <summary>
		/// Sizes are unscaled pixels; Populate passes them through Util.Scale and sizes each row
		/// and column to the scaled size plus 4.
		/// </summary>
		const int ButtonSmallSize = 13;

		// ** static members

		private static C1.Framework.Style _cellStyle;
		/// <summary>
		/// Shared by every swatch button; it is built from the centered cell style and frozen in
		/// the static constructor before any button is created.
		/// </summary>
		internal static C1.Framework.Style EntryStyle;

		static RibbonColorPickerElement()
		{
			_cellStyle = new C1.Framework.Style();
			_cellStyle.VerticalAlignment = C1.Framework.Alignment.Center;
			_cellStyle.HorizontalAlignment = C1.Framework.Alignment.Center;
			EntryStyle = new C1.Framework.Style((object)_cellStyle);
			EntryStyle.Freeze(C1.Framework.DynamicStyle.Empty);
		}

		// ** color properties

		internal System.Drawing.Color BorderInnerColor;
		/// <summary>
		/// Populate fills these, and each button's RenderContent reads them, so they stay
		/// Color.Empty until the first Populate.
		/// </summary>
		internal System.Drawing.Color BorderOuterHotColor;
		internal System.Drawing.Color BorderOuterPressedColor;
		internal System.Drawing.Color BorderColor;

		// ** members

		private System.Drawing.Color _color = System.Drawing.Color.Empty;
		private XRibbonColorPickerItem _owner;
		private RibbonColorPalette _palette;
		/// <summary>
		/// A value of zero or less falls back in Populate: to 5 for large buttons, or to the
		/// palette count for small buttons.
		/// </summary>
		private int _colorsPerRow = 5;
		private bool _expandColors = false;
		private bool _toolTipColorNames = true;
		private bool _largeButtons = true;

		// ** ctor

		internal RibbonColorPickerElement(XRibbonColorPickerItem owner)
		{
			_owner = owner;
		}

		// ** object model

		internal XRibbonColorPickerItem Owner
		{
			get { return _owner; }
		}

		public System.Drawing.Color Color
		{
			get { return _color; }
			set
			{
				// Only a real change updates the check marks and raises SelectedColorChanged, so
				// assigning the current color again does nothing.
				if (_color != value)
				{
					_color = value;
					UpdateCells();
					_owner.RaiseSelectedColorChanged();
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
					// Only marks the owner dirty; the grid keeps its old cells until Populate is
					// called again.
					_owner.SetDirty();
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
					_owner.SetDirty();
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
					_owner.SetDirty();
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
					_owner.SetDirty();
				}
			}
		}

		public bool ToolTipColorNames
		{
			get { return _toolTipColorNames; }
			// No SetDirty here, because each button reads this flag when its tooltip text is
			// requested.
			set { _toolTipColorNames = value; }
		}

		// ** core methods

		protected override void OnRightToLeftChanged()
		{
			_owner.SetDirty();
		}

		private void UpdateCells()
		{
			// Every populated cell holds a stack panel whose first child is a color button, so the
			// cast below depends on SetCell's wrapping; empty cells, such as the spacer row in
			// expanded mode, are skipped.
			int rowsCount = _rows.Count, colsCount = _cols.Count;
			System.Drawing.Color c = _color;
			for (int r = 0; r < rowsCount; r++)
				for (int col = 0; col < colsCount; col++)
				{
					C1.Framework.Element e = this[r, col].Element;
					if (e != null && e.HasChildren)
					{
						RibbonColorButtonElement b = (RibbonColorButtonElement)e.Children[0];
						// More than one swatch can end up checked if the palette or its shades
						// hold the same color more than once.
						b.Checked = b.Color.Equals(c);
					}
				}
		}

		internal void Populate(RibbonStyle rs)
		{
			_rows.Clear();
			_cols.Clear();
			// With no palette, the grid stays empty and no check marks are updated.
			if (_palette == null)
				return;

			// initialize style colors
			if (rs == null)
			{
				BorderInnerColor = System.Drawing.Color.FromArgb(255, 226, 148);
				BorderOuterHotColor = System.Drawing.Color.FromArgb(242, 148, 54);
				BorderOuterPressedColor = System.Drawing.Color.FromArgb(239, 72, 16);
				BorderColor = System.Drawing.Color.FromArgb(197, 197, 197);
			}
			else
			{
				StyleColorSet cs = rs.ColorSet;
				BorderInnerColor = cs[StyleColor.ColorInnerHotBorder];
				BorderOuterHotColor = cs[StyleColor.ColorHotBorder];
				BorderOuterPressedColor = cs[StyleColor.ColorPressedBorder];
				BorderColor = cs[StyleColor.ColorBorder];
			}

			// determine number of rows and columns
			int n = _palette.Count;
			// This holds the number of cells per grid row; the row of entry i is i / rows.
			int rows = _colorsPerRow;
			bool rtl = _owner.Rtl;

			if (_largeButtons)  // ignore expand colors for large buttons
			{
				if (rows <= 0) rows = 5;
				for (int i = 0; i < n; i++)
				{
					RibbonColorPaletteEntry pe = _palette[i];
					string toolTipText = string.Empty;
					if (!string.IsNullOrEmpty(pe.ColorName))
					{
						if (!string.IsNullOrEmpty(pe.Description))
                            toolTipText = string.Format(C1.Win.C1Ribbon.Localization.Strings.ColorPickerStrings.ColorWithDescription, pe.ColorName, pe.Description);
						else
							toolTipText = pe.ColorName; 
					}
					RibbonColorButtonElement be = new RibbonColorButtonElement(this, pe.Color, toolTipText, Util.Scale(ButtonLargeSize), true, true);
					// With 5 per row, entry 6 goes to row 1, column 1; right-to-left mirrors it to
					// column 5 - (1 + 1) = 3.
					SetCell(be, i / rows, rtl ? rows - (1 + i % rows): i % rows);
				}
				foreach (C1.Framework.GridRow r in _rows)
					r.Height = Util.Scale(ButtonLargeSize) + 4;
				foreach (C1.Framework.GridColumn c in _cols)
					c.Width = Util.Scale(ButtonLargeSize) + 4;
			}
			else
			{
				// In expanded mode, all base colors sit in grid row 0 and the shades go below
				// them.
				if (_expandColors || rows <= 0)
					rows = n;
				for (int i = 0; i < n; i++)
				{
					RibbonColorPaletteEntry pe = _palette[i];
					string toolTipText = string.Empty;
					if (!string.IsNullOrEmpty(pe.ColorName))
					{
						if (!string.IsNullOrEmpty(pe.Description))
							toolTipText = string.Format(C1.Win.C1Ribbon.Localization.Strings.ColorPickerStrings.ColorWithDescription, pe.ColorName, pe.Description);
						else
							toolTipText = pe.ColorName; 
					}
					RibbonColorButtonElement be = new RibbonColorButtonElement(this, pe.Color, toolTipText, Util.Scale(ButtonSmallSize), true, true);
					SetCell(be, i / rows, rtl ? rows - (1 + i % rows): i % rows);
				}
				foreach (C1.Framework.GridRow r in _rows)
					r.Height = Util.Scale(ButtonSmallSize) + 4;
				foreach (C1.Framework.GridColumn c in _cols)
					c.Width = Util.Scale(ButtonSmallSize) + 4;

				if (_expandColors)
				{
					for (int i = 0; i < n; i++)
					{
						RibbonColorPaletteEntry pe = _palette[i];
						HslColor hsl = new HslColor(pe.Color);
						// Because rows equals n here, this matches the mirrored column used for
						// the base color in row 0.
						int x = rtl ? n - 1 - i : i;
						// The branches split on luminance 0, 1 to 50, 51 to 203, 204 to 254, and
						// anything higher; positive amounts give lighter shades and negative
						// amounts give darker ones.
						int lum = hsl.Luminance;
						if (lum == 0)
						{
							// black
							ExpCell(1, x, pe, hsl, 50);
							ExpCell(2, x, pe, hsl, 35);
							ExpCell(3, x, pe, hsl, 25);
							ExpCell(4, x, pe, hsl, 15);
							ExpCell(5, x, pe, hsl, 5);
						}
						else if (lum < 51)
						{
							// very dark
							ExpCell(1, x, pe, hsl, 90);
							ExpCell(2, x, pe, hsl, 75);
							ExpCell(3, x, pe, hsl, 50);
							ExpCell(4, x, pe, hsl, 25);
							ExpCell(5, x, pe, hsl, 10);
						}
						else if (lum < 204)
						{
							// normal
							ExpCell(1, x, pe, hsl, 80);
							ExpCell(2, x, pe, hsl, 60);
							ExpCell(3, x, pe, hsl, 40);
							// Mid-range colors get three lighter shades followed by two darker
							// ones.
							ExpCell(4, x, pe, hsl, -25);  // not +75
							ExpCell(5, x, pe, hsl, -50);
						}
						else if (lum < 255)
						{
							// very light
							ExpCell(1, x, pe, hsl, -10);
							ExpCell(2, x, pe, hsl, -25);
							ExpCell(3, x, pe, hsl, -50);
							ExpCell(4, x, pe, hsl, -75);
							ExpCell(5, x, pe, hsl, -90);
						}
						else
						{
							// white
							ExpCell(1, x, pe, hsl, -5);
							ExpCell(2, x, pe, hsl, -15);
							ExpCell(3, x, pe, hsl, -25);
							ExpCell(4, x, pe, hsl, -35);
							ExpCell(5, x, pe, hsl, -50);
						}
					}
					// Shades occupy grid rows 2 to 6 (step + 1), so row 1 holds no cells and is
					// shrunk to a 3-pixel gap under the base row; the added row 7 is a 2-pixel
					// bottom margin.
					_rows[1].Height = 3;
					_rows.Add().Height = 2;
				}
			}
			// Marks whichever new button matches the current Color, since the rebuild replaced
			// every button.
			UpdateCells();
		}

		/// <summary>
		/// Places one shade of an entry at grid row step + 1; only step 1 gets a top border and
		/// only step 5 a bottom border, so the five shades draw as one framed strip. The tooltip
		/// uses the lighter format for a positive amount and the darker format with the amount
		/// negated otherwise.
		/// </summary>
		private void ExpCell(int step, int column, RibbonColorPaletteEntry pe, HslColor hsl, int lumIncrease)
		{
			string toolTipText = string.Empty;
			if (!string.IsNullOrEmpty(pe.ColorName))
			{
				if (!string.IsNullOrEmpty(pe.Description))
				{
						if (lumIncrease > 0)
							toolTipText = string.Format(C1.Win.C1Ribbon.Localization.Strings.ColorPickerStrings.LighterColorWithDescription, pe.ColorName,pe.Description,lumIncrease);
						else
							toolTipText = string.Format(C1.Win.C1Ribbon.Localization.Strings.ColorPickerStrings.DarkerColorWithDescription, pe.ColorName, pe.Description, -lumIncrease);
				}
				else 
				{
					if (lumIncrease > 0)
						toolTipText = string.Format(C1.Win.C1Ribbon.Localization.Strings.ColorPickerStrings.LighterColor, pe.ColorName, lumIncrease);
					else
						toolTipText =  string.Format(C1.Win.C1Ribbon.Localization.Strings.ColorPickerStrings.DarkerColor,pe.ColorName, -lumIncrease);
                }
			}
				
			RibbonColorButtonElement be = new RibbonColorButtonElement(this, hsl.Lighter(lumIncrease).ToColor(), toolTipText, Util.Scale(ButtonSmallSize), step == 1, step == 5);
			SetCell(be, step + 1, column);
		}

		private void SetCell(C1.Framework.Element e, int row, int col)
		{
			// Rows and columns are added on demand, so the grid extends to the largest index used.
			while (row >= _rows.Count)
				_rows.Add();
			while (col >= _cols.Count)
				_cols.Add();
			// need to wrap element into another element - to avoid "already in visual tree" exception when the same color appears multiple times
			C1.Framework.StackPanel sp = new C1.Framework.StackPanel(_cellStyle, false);
			sp.Children.Add(e);
			// Each cell gets its own new panel, which is what UpdateCells reads through
			// Children[0].
			this[row, col].Element = sp;
		}

		// ** RibbonColorButtonElement

		private class RibbonColorButtonElement : C1.Framework.CheckButtonElement, C1.Framework.IToolTipElement, IRibbonAccessibleElement
		{
			// ** accessibility

			private ElementAccessibleObject _accObject;

			C1.Framework.Element IRibbonAccessibleElement.Element
			{
				get { return this; }
			}

			System.Windows.Forms.AccessibleObject IRibbonAccessibleElement.AccessibleObject
			{
				get
				{
					if (_accObject == null)
					{
						// Created on first request and cached for later calls.
						_accObject = new ElementAccessibleObject(this);
					}
					return _accObject;
				}
			}

			System.Windows.Forms.AccessibleRole IRibbonAccessibleElement.Role
			{
				get { return System.Windows.Forms.AccessibleRole.ListItem; }
			}

			string IRibbonAccessibleElement.Name
			{
				get { return this.Style.BackColor.ToString(); }
			}

			string IRibbonAccessibleElement.Value
			{
				get { return string.Empty; }
				set { }
			}

			System.Windows.Forms.AccessibleStates IRibbonAccessibleElement.State
			{
				get
				{
					System.Windows.Forms.AccessibleStates n = System.Windows.Forms.AccessibleStates.None;
					// A checked swatch, meaning the current color, is reported as selected.
					if (this.Checked)
						n |= System.Windows.Forms.AccessibleStates.Selected;
					return n;
				}
			}

			System.Collections.ArrayList IRibbonAccessibleElement.Children
			{
				get { return null; }
			}

			string IRibbonAccessibleElement.DefaultAction
			{
				get { return "Click"; }
			}

			void IRibbonAccessibleElement.DoDefaultAction()
			{
				// The accessible default action clicks only when the button is both enabled and
				// visible.
				if (this.IsEnabled && this.IsVisible)
					this.PerformClick();
			}

			void IRibbonAccessibleElement.Focus()
			{
			}

			// ** members

			private RibbonColorPickerElement _owner;
			private System.Drawing.Color _color;
			private bool _topBorder;
			private bool _bottomBorder;

			// ** ctor

			internal RibbonColorButtonElement(RibbonColorPickerElement owner, System.Drawing.Color color, string toolTipText, int size,
											  bool hasTopBorder, bool hasBottomBorder)
			{
				_owner = owner;
				_color = color;
				_toolTipText = toolTipText;
				_topBorder = hasTopBorder;
				_bottomBorder = hasBottomBorder;
				this.Style = RibbonColorPickerElement.EntryStyle;
				this.Size = new System.Drawing.Size(size, size);
			}

			// ** IToolTipElement

			string C1.Framework.IToolTipElement.ToolTipText
			{
				// The owner flag is read on each request, so toggling ToolTipColorNames hides or
				// shows names without rebuilding the buttons.
				get { return (_owner.ToolTipColorNames) ? _toolTipText : string.Empty; }
			}

			// ** object model

			internal System.Drawing.Color Color
			{
				get { return _color; }
			}

			// ** core methods

			public override void RenderContent(System.Drawing.Graphics g, System.Drawing.Rectangle r)
			{
				System.Drawing.Brush b = new System.Drawing.SolidBrush(_color);
				g.FillRectangle(b, r);
				b.Dispose();
				// GDI+ DrawRectangle covers Width + 1 by Height + 1 pixels, so shrinking by one
				// keeps the border inside the filled cell.
				r.Width -= 1;
				r.Height -= 1;
				System.Drawing.Pen p;
				// Hot or pressed swatches get a two-pixel frame: an outer ring in the pressed or
				// hot color and, one pixel in, a ring in the inner hot color, drawn with the same
				// pen.
				if (this.IsPressed || this.IsHot)
				{
					p = new System.Drawing.Pen((this.IsPressed) ? _owner.BorderOuterPressedColor : _owner.BorderOuterHotColor);
					g.DrawRectangle(p, r);
					p.Color = _owner.BorderInnerColor;
					r.Inflate(-1, -1);
					g.DrawRectangle(p, r);
				}
				else
				{
					p = new System.Drawing.Pen(_owner.BorderColor);
					// Top only leaves the bottom open, bottom only leaves the top open, and
					// neither draws just the side lines, so middle shades join their neighbors.
					if (_topBorder && _bottomBorder)
						g.DrawRectangle(p, r);
					else if (_topBorder)
						g.DrawLines(p, new System.Drawing.Point[] { new System.Drawing.Point(r.Left, r.Bottom), new System.Drawing.Point(r.Left, r.Top), 
														 new System.Drawing.Point(r.Right, r.Top), new System.Drawing.Point(r.Right, r.Bottom)});
					else if (_bottomBorder)
						g.DrawLines(p, new System.Drawing.Point[] { new System.Drawing.Point(r.Right, r.Top), new System.Drawing.Point(r.Right, r.Bottom),
 													     new System.Drawing.Point(r.Left, r.Bottom), new System.Drawing.Point(r.Left, r.Top)});
					else
					{
						g.DrawLine(p, new System.Drawing.Point(r.Left, r.Bottom), new System.Drawing.Point(r.Left, r.Top));
						g.DrawLine(p, new System.Drawing.Point(r.Right, r.Top), new System.Drawing.Point(r.Right, r.Bottom));
					}
				}
				p.Dispose();
			}

			protected override void OnClick()
			{
				// Setting Color raises SelectedColorChanged only if the color changed, but the
				// owner's click is raised on every click.
				_owner.Color = _color;
				_owner.Owner.RaiseClick();  // to ColorPicker
			}
		}
	}
}
