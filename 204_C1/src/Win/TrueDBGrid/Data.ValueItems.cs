/*
 * Maps a column's raw string values to display values, which may be text or images, and maps them
 * back again. It draws cells as plain text, a check box or a row of radio buttons, and tells which
 * part of a cell a point falls on. ValueItems holds the presentation settings and a
 * ValueItemCollection of ValueItem pairs. Owner links run from item to ValueItems, to the
 * C1DataColumn, to the grid, and are restored by calling Attach top-down. When a lookup misses and
 * the column's DropDown has ValueTranslate set, the dropdown's answer is added to Values as a new
 * pair. Radio layout comes from calcRadioRects in both drawing and hit testing, so hit areas match
 * what is drawn.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.TrueDBGrid.Util;
using C1.Win.TrueDBGrid.Styles;
using C1.Win.TrueDBGrid.Localization;
using C1.Win.TrueDBGrid.Util.Xml.Serialization;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using C1.Win.TrueDBGrid.Design;
using System.Collections.Generic;
using C1.Win.TrueDBGrid.Util.Extensions;
using System.Windows.Forms.Design;

namespace C1.Win.TrueDBGrid
{
  /// <summary>
  /// This class implements the ValueItems class for TrueDBGrid.
  /// </summary>
  [TypeConverter(typeof(C1.Win.TrueDBGrid.GenericTypeConverter))]
	public class ValueItems
	{

		/// <summary>
		/// Owning column; its own m_owner is used as the grid for glyphs, theme drawing and
		/// PointToClient, so most drawing and lookup methods need this set before they run.
		/// </summary>
		internal C1DataColumn m_owner;

		private bool m_AnnotatePicture = false;
		private bool m_CycleOnClick = false;
		/// <summary>
		/// Index into m_values used when a value has no matching item; -1 means no default.
		/// </summary>
		private int m_DefaultItem = -1;
		private PresentationEnum m_Presentation = PresentationEnum.Normal;
		private bool m_Translate = false;
		private bool m_Validate = false;
		private ValueItemCollection m_values;
		private const AlignVertEnum AlignVertCenter = AlignVertEnum.Center;

		/// <summary>
		/// Upper limit on dropdown rows; any negative value means no limit (see
		/// GetComboBoxDisplayRows).
		/// </summary>
		private int _maxComboItems = -1;
	
		/// <summary>
		/// Leaves m_owner null, so Attach must supply the column before any method that
		/// dereferences it, such as getValue, TranslateValue or _setPresentation.
		/// </summary>
		internal ValueItems()
		{  
			// The collection is given this object at construction so that items added before
			// Attach still receive an owner.
			m_values = new ValueItemCollection(this);
		}

		/// <summary>
		/// Initialize a ValueItems class with it's owning column.
		/// </summary>
		/// <param name="owner">Owning column</param>
		internal ValueItems(C1DataColumn  owner)
		{
			// Same wiring as the parameterless constructor, plus the column link.
			m_values = new ValueItemCollection(this);
			m_owner = owner;
		}

		/// <summary>
		/// Return the presentation name
		/// </summary>
		/// <returns>The presentation as a string</returns>
		public override string ToString()
		{
			return m_Presentation.ToString();
		}
	
		/// <summary>
		/// Attach the value items collection to the owning column.
		/// </summary>
		/// <param name="owner">The owning column</param>
		internal void Attach(C1DataColumn owner)
		{
			// Assigned first because the items' Attach reaches the grid frame through this column,
			// and _setPresentation calls the column's setCombo.
			m_owner = owner;
			m_values.Attach(this);
            // Ensure to call setter so that undelying utility props are initialized.
            _setPresentation(m_Presentation);
        }

		/// <summary>
		/// Raise the repaint event.
		/// </summary>
		internal void OnChanged()
		{
			// Guard so that property changes made before the object is attached to a column do not
			// throw.
			if (m_owner != null)
				m_owner.OnChanged();
		}

		internal bool hasCombo()
		{
			// Both combo presentations count; every other presentation reports no combo.
			return (m_Presentation == PresentationEnum.ComboBox || m_Presentation == PresentationEnum.SortedComboBox);
		}

		/// <summary>
		/// from displayvalue get value 
		/// </summary>
		internal string getValue(string dispValue)
		{
			// Reverse lookup: the first item whose DisplayValue.ToString() equals dispValue
			// exactly (case-sensitive) gives its raw Value. For example, with the pair ("1","Yes")
			// the input "Yes" returns "1".
			foreach(ValueItem vi in m_values)
			{
				if (vi.DisplayValue != null && vi.DisplayValue.ToString() == dispValue)
					return vi.Value;
			}

			// Fallback to the column's dropdown; a non-empty answer is appended to the column's
			// ValueItems.Values as a new pair, so the next lookup for the same text is served by
			// the loop above.
			if (m_owner.DropDown != null && m_owner.DropDown.ValueTranslate)
			{
				String trans = m_owner.DropDown.getUnderlyingValue(dispValue);
				if (trans.Length > 0)
				{
					ValueItem vi = new ValueItem(trans, dispValue);
					m_owner.ValueItems.Values.Add(vi);
					return trans;
				}
			}

			// With no match, the display text is passed back unchanged as the value.
			return dispValue;
		}

		/// <summary>
		/// from displayvalue get value 
		/// </summary>
		internal bool getValue(string dispValue, out string value)
		{
			// Same search order as the single-argument getValue; the return value tells whether a
			// translation was found, and on false the out value is dispValue itself.
			foreach (ValueItem vi in m_values)
			{
				if (vi.DisplayValue != null && vi.DisplayValue.ToString() == dispValue)
				{
					value = vi.Value;
					return true;
				}
			}

			if (m_owner.DropDown != null && m_owner.DropDown.ValueTranslate)
			{
				String trans = m_owner.DropDown.getUnderlyingValue(dispValue);
				if (trans.Length > 0)
				{
					ValueItem vi = new ValueItem(trans, dispValue);
					m_owner.ValueItems.Values.Add(vi);
					value = trans;
					return true;
				}
			}

			value = dispValue;
			return false;
		}
			
		/// <summary>
		/// Translate a raw value using ValueItems.
		/// </summary>
		/// <param name="Value">String that contains the raw value</param>
		/// <returns>ValueItem which corresponds to the current value</returns>
		internal ValueItem TranslateValue(string Value)
		{
			// Forward lookup by exact string equality on Value. The loop does not stop at the
			// first hit, so when two items share a Value the later one is returned.
			ValueItem vi = null;
			foreach(ValueItem v in m_values)
			{
				if (v.Value == Value)
					vi = v;
			}
			
			// Dropdown fallback in the raw-to-display direction via getTranslatedValue; an empty
			// answer adds nothing and falls through to the default item.
			if (vi == null && m_owner.DropDown != null && m_owner.DropDown.ValueTranslate)
		    {
				String trans = m_owner.DropDown.getTranslatedValue(Value);
				if (trans.Length > 0)
				{
					vi = new ValueItem(Value, trans);
					m_owner.ValueItems.Values.Add(vi);
				}
			}

			// The collection indexer returns null for an out-of-range index, so a DefaultItem past
			// the end yields null rather than an exception.
			if (vi == null && m_DefaultItem != -1)
				vi = m_values[m_DefaultItem];
			return vi;
		}

		/// <summary>
		/// Picks the item that follows the one matching Value, for click cycling. With items A,B,C:
		/// "A" gives B; "C" gives A when CycleOnClick is set and null otherwise; an unmatched value
		/// gives the default item if DefaultItem is not -1, else A, or null when the collection is
		/// empty.
		/// </summary>
		internal ValueItem FindNextSwitchable(string Value)
		{
			ValueItem vi = null;
			foreach(ValueItem v in m_values)
			{
				if (v.Value == Value)
					vi = v;
			}

			if (vi == null && m_DefaultItem != -1)
				vi = m_values[m_DefaultItem];
			else
				if (vi != null)
				{
					int pos = m_values.IndexOf(vi);
					if (pos < m_values.Count - 1)
						vi = m_values[pos + 1];
					else if(m_CycleOnClick)
						vi = m_values[0];
					else
						vi = null;
				}
				else
				{
					if (m_values.Count > 0)
						vi = m_values[0];
				}
			return vi;
		}

		/// <summary>
		/// Moves Source vertically inside Measure; any alignment other than the three handled
		/// leaves Y as it was. Center adds one pixel: with Measure top 10, height 20 and Source
		/// height 13, Y = 10 + 3 + 1 = 14.
		/// </summary>
		private void CenterRectV(ref System.Drawing.Rectangle Source, 
			               ref System.Drawing.Rectangle Measure, 
						   C1.Win.TrueDBGrid.AlignVertEnum Alignment)
		{
			switch (Alignment)
			{
				case C1.Win.TrueDBGrid.AlignVertEnum.Top:
					Source.Y = Measure.Top;
					break;
				case C1.Win.TrueDBGrid.AlignVertEnum.Center:
					Source.Y = Measure.Top + (Measure.Height - Source.Height) / 2 + 1;
					break;
				case C1.Win.TrueDBGrid.AlignVertEnum.Bottom:
					Source.Y = Measure.Bottom - Source.Height;
					break;
			}

		}
		/// <summary>
		/// General is laid out like Center, and centerShift only applies to those two. With Measure
		/// left 0, width 50, Source width 13 and shift 2, X = 0 + 18 + 2 = 20.
		/// </summary>
		private void CenterRectH(ref System.Drawing.Rectangle Source, 
			                      ref System.Drawing.Rectangle Measure, 
								  C1.Win.TrueDBGrid.AlignHorzEnum Alignment,
			                      int centerShift = 0)
		{
			switch (Alignment)
			{
				case C1.Win.TrueDBGrid.AlignHorzEnum.Near:
					Source.X = Measure.Left;
					break;
				case C1.Win.TrueDBGrid.AlignHorzEnum.Far:
					Source.X = Measure.Right - Source.Width;
					break;
				case C1.Win.TrueDBGrid.AlignHorzEnum.General:
				case C1.Win.TrueDBGrid.AlignHorzEnum.Center:
					Source.X = Measure.Left + (Measure.Width - Source.Width) / 2 + centerShift;
					break;
			}
		}
			
		/// <summary>
		/// Chooses the renderer by Presentation; every presentation other than RadioButton and
		/// CheckBox, combos included, is drawn as text or image by DrawValue.
		/// </summary>
		internal void Draw(System.Drawing.Graphics g, string Value, System.Drawing.Rectangle r, 
			C1.Win.TrueDBGrid.Style style, bool editable, int centerShift = 0, bool withoutBackground = true)
		{
			if (m_Presentation == PresentationEnum.RadioButton)
				DrawRadioValues(g, Value, r, style);
			else if (m_Presentation == PresentationEnum.CheckBox)
				DrawCheckboxValue(g, Value, r, style, editable, centerShift);
			else
				DrawValue(g, Value, r, style, withoutBackground);
	   }

       /// <summary>
       /// When Translate is off, the raw string is shown even if the item's DisplayValue is an
       /// image.
       /// </summary>
       private object getDisplayValue(ValueItem vi)
       {
           if (Translate)
               return vi.DisplayValue;
           return vi.Value;
       }

       /// <summary>
       /// Returns one rectangle per item, relative to the cell's top-left corner, plus an offset
       /// that aligns the whole group inside the cell; callers add both cellRect's location and the
       /// offset. totallines is how many font lines fit at 2 pixels of spacing. For example, height
       /// 40 with font height 13 gives 40/15 = 2, which selects the column layout.
       /// </summary>
       internal Point calcRadioRects(Graphics g, Style style, Rectangle cellRect, out List<Rectangle> radioRects)
       {
           // Filled with empty rectangles so the loops below can assign by index.
           radioRects = new List<Rectangle>(m_values.Count);
           for (int i = 0; i < m_values.Count; i++)
               radioRects.Add(new Rectangle());

           int totallines = cellRect.Height / (style.Font.Height + 2);
           if (style.Wrap == TextWrapping.NoWrap)
               totallines = 1;
           if (totallines < 1)
               totallines = 1;
           int larger = 0;
           Rectangle rd = Rectangle.Empty;
           for (int i = 0; i < m_values.Count; i++)
           {
               object val = getDisplayValue(m_values[i]);
               if (val == null)
                   val = "";
               Size measured = Size.Empty;
               // Images are sized by their pixel dimensions; text is measured with the style font.
               if (val is System.Drawing.Image)
               {
                   measured.Width = (val as System.Drawing.Image).Width;
                   measured.Height = (val as System.Drawing.Image).Height;
               }
               else if (val.ToString() == "")
               {
                   // An empty label still needs a row height, so "X" is measured for height only
                   // and the width stays 0.
                   SizeF sf = g.MeasureString("X", style.Font);
                   measured.Width = 0;
                   measured.Height = (int)sf.Height;
               }
               else
               {
                   SizeF sf = g.MeasureString(val.ToString(), style.Font);
                   measured.Width = (int)sf.Width;
                   measured.Height = (int)sf.Height;
               }
               // Adds a small margin around each measured label.
               measured.Height += 2;
               measured.Width += 1;
               if (totallines == 1)
               {
                   // Single-row layout: each entry is the label plus 14 pixels for the button
                   // glyph, placed left to right with each X starting at the previous Right.
                   rd.Width = measured.Width + 14;
                   rd.Height = measured.Height;
                   radioRects[i] = rd;
                   rd.X = rd.Right;
               }
               else
               {
                   // Column layout only needs the widest label; all entries get that width below.
                   if (measured.Width > larger)
                       larger = measured.Width;
               }
           }

           if (totallines != 1)
           {
               // Set the width value to the *largest* width
               // we find in the sizeof all our radio label strings.
               // Why? because otherwise, our hittests aren't accurate. The radio value should span
               // vertically the entire column.
               larger += 14;
               // Rows are one font height plus 1 pixel apart, and when the next row's bottom would
               // pass the cell height a new column starts. With cell height 40 and ph 14, rows sit
               // at Y 0 and 14; the next Y of 28 gives bottom 42 > 40, so it wraps to Y 0 at X +
               // larger.
               int biggestY = 0;
               int ph = style.Font.Height + 1;
               for (int i = 0; i < m_values.Count; i++)
               {
                   rd.Width = larger;
                   rd.Height = ph;
                   if (rd.Bottom > biggestY)
                       biggestY = rd.Bottom;
                   radioRects[i] = rd;
                   rd.Y += ph;
                   if (rd.Bottom > cellRect.Height)
                   {
                       rd.Y = 0;
                       rd.X += larger;
                   }
               }
               // Sets rd so that its Bottom equals the lowest row bottom used; the alignment step
               // below reads rd.Right and rd.Bottom.
               rd.Height = biggestY - rd.Top;
           }
           else if (radioRects.Count > 0)
           {
               // Single row: rd becomes the box from the first entry's left to the last entry's
               // right.
               rd.X = radioRects[0].X;
               rd.Y = radioRects[0].Y;
               rd.Width = radioRects[radioRects.Count - 1].Right - rd.X;
               rd.Height = radioRects[0].Height;
           }
           // Now, figure out where to put it
           Point rp = Point.Empty;
           // The offset is applied only when the group is narrower than the cell; Near or any
           // other alignment keeps X at 0. For example, cell width 100, group right 60 and Center
           // give 20.
           if (rd.Right < cellRect.Width)
           {
               if (style.HorizontalAlignment == AlignHorzEnum.Center)
                   rp.X = (cellRect.Width - rd.Right) / 2;
               else if (style.HorizontalAlignment == AlignHorzEnum.Far)
                   rp.X = (cellRect.Width - rd.Right);
           }
           // Same rule vertically: Center splits the spare height, Bottom takes all of it, other
           // values keep 0.
           if (rd.Bottom < cellRect.Height)
           {
               if (style.VerticalAlignment == AlignVertEnum.Center)
                   rp.Y = (cellRect.Height - rd.Bottom) / 2;
               else if (style.VerticalAlignment == AlignVertEnum.Bottom)
                   rp.Y = cellRect.Height - rd.Bottom;
           }
           return rp;
       }

        /// <summary>
        /// An empty collection falls back to drawing the value as plain text. Otherwise the clip is
        /// narrowed to the cell for the drawing and set back to the saved region afterwards.
        /// </summary>
        internal int drawRadioInternal(System.Drawing.Graphics g, string val, System.Drawing.Rectangle cellRect, Style style, bool useXpTheme)
        {
            int RadioIndex = -1;
            if (m_values.Count < 1)
            {
                style.Draw(g, cellRect, val);
                return RadioIndex;
            }
            using (Region rg = g.Clip)
            {
                RectangleF clip = g.ClipBounds;
                clip.Intersect(cellRect);
                g.SetClip(clip);

                List<Rectangle> radioRects;
                Point rp = calcRadioRects(g, style, cellRect, out radioRects);

                // The checked item is the translated item, falling back to the default item.
                ValueItem vi = TranslateValue(val);
           
                if (vi == null)
                {
                    if (DefaultItem != -1)
                        vi = m_values[DefaultItem];
                }

                for (int i = 0; i < m_values.Count; i++)
                {
                    Rectangle item = radioRects[i];
                    // Converts the layout-relative rectangle to graphics coordinates, the same way
                    // getHitTarget does.
                    item.Y += cellRect.Top + rp.Y;
                    item.X += cellRect.Left + rp.X;
                    ButtonState val2 = 0;
                    if (m_values[i] == vi)
                        val2 = ButtonState.Checked;
                    Rectangle control = item;
                    // The button glyph is a 13-pixel square, centred vertically when the row is
                    // taller.
                    control.Width = 13;
                    control.Height = 13;
                    if (control.Height < item.Height)
                    {
                        control.Y += (item.Height - control.Height) / 2;
                    }
                    // Themed path: the glyph shows Hot while the mouse is over it and Pressed
                    // while the left button is also down, using the current mouse position in grid
                    // client coordinates.
                    if (useXpTheme && C1XpTheme.Available)
                    {
                        ThemeStateEnum state = ThemeStateEnum.Normal;
                        Point mousePos = System.Windows.Forms.Control.MousePosition;
                        Point relMouse = m_owner.m_owner.PointToClient(mousePos);
                        if (control.Contains(relMouse))
                        {
                            state = ThemeStateEnum.Hot;
                            if (System.Windows.Forms.Control.MouseButtons == MouseButtons.Left)
                                state = ThemeStateEnum.Pressed;
                        }
                        CheckState cs = CheckState.Unchecked;
                        if (val2 == ButtonState.Checked)
                            cs = CheckState.Checked;
                        m_owner.m_owner._theme.DrawRadioButton(g, control, state, cs);
                    }
                    else
                    {
                        // Unthemed path draws a flat button one pixel wider.
                        control.Width += 1;
                        System.Windows.Forms.ControlPaint.DrawRadioButton(g, control, ButtonState.Flat | val2);
                    }
                    object val3 = getDisplayValue(m_values[i]);
                    if (val3 == null)
                        val3 = "";
                    // The label sits to the right of the 14-pixel glyph column.
                    item.X += 14;
                    item.Width -= 14;
                    if (val3 is System.Drawing.Image)
                    {
                        g.DrawImage(val3 as System.Drawing.Image, item);
                    }
                    else
                    {
                        // A brush is created and disposed for each item's label.
                        Brush b = new SolidBrush(style.ForeColor);
                        g.DrawString(val3.ToString(), style.Font, b, item);
                        b.Dispose();
                    }
                }
                g.Clip = rg;
            }
            return RadioIndex;
        }

        internal void DrawRadioValues(System.Drawing.Graphics g, string Value, System.Drawing.Rectangle Bounds, 
			Style style)
		{
            // The background is painted only while the current view's _redrawHit flag is false;
            // the padding is then taken off before the radio layout is computed.
            if (!m_owner.m_owner.m_views.CurrentView._redrawHit)
                style.Render(g, Bounds, "");
            // adjust for margins
            System.Drawing.Printing.Margins m = style.Padding;
            Bounds = new Rectangle(Bounds.X + m.Left, Bounds.Y + m.Top,
                Bounds.Width - (m.Left + m.Right),
                Bounds.Height - (m.Top + m.Bottom));

            // Radio buttons from this path always ask for theme drawing; drawRadioInternal still
            // falls back when C1XpTheme is not available.
            this.drawRadioInternal(g, Value, Bounds, style, true);
        }

		internal void DrawValue(System.Drawing.Graphics Graphics, string Value, 
			System.Drawing.Rectangle Bounds, Style style, bool withoutBackground = true)
		{
			// Display value resolution: the translated item, else the default item when its index
			// is valid, else the raw value string.
			object Disp = null;

			// Attempt to translate the value
			ValueItem vi = TranslateValue(Value);

			// Default the value if necessary
			if (vi != null)
					Disp = getDisplayValue(vi);
			else if(DefaultItem != -1  && DefaultItem < m_values.Count)
			{
				vi = m_values[DefaultItem];
                Disp = getDisplayValue(vi);
            }
			else
				Disp = Value;

			string drawStr = "";

			// An image display value becomes the style's foreground image; text is drawn with it
			// only when AnnotatePicture is set, and then it is the raw Value.
			if (Disp is System.Drawing.Image)
			{
				style.ForegroundImage = (System.Drawing.Image)Disp;

				if (AnnotatePicture)
					drawStr = Value;
			}
			else
				drawStr = (string)Disp;
            // Background painting is skipped only when all three hold: the back colour is
            // SystemColors.Control, there is no gradient, and withoutBackground is true.
            DrawCellFlags flgs = DrawCellFlags.All;
            if (style.BackColor == SystemColors.Control &&
                style.GradientMode == GradientModeEnum.None &&
                withoutBackground)
                flgs = DrawCellFlags.Border | DrawCellFlags.Content;
            // Now, Draw it
            style.Draw(Graphics, Bounds, drawStr, flgs);
        }

		// returns true if specified value means true
		internal static bool ValueAsBool(string value)
		{
			// Lower-cased, then "true", "1", "yes" and "-1" count as true; for example "YES" is
			// true and "0" is false.
			value = value.ToLower();
			return (
				value == "true" ||
				value == "1" ||
				value == "yes" ||
				value == "-1");
		}

		/// <summary>
		/// The check state comes from a translated item's string display value if there is one,
		/// else from the raw value. For example, the pair ("1","No") reads "NO" and draws unchecked
		/// even though the raw value is "1". The text "INDETERMINATE" in any case gives the third
		/// state.
		/// </summary>
		internal void DrawCheckboxValue(System.Drawing.Graphics Graphics, string Value, 
			System.Drawing.Rectangle Bounds, Style style,
			bool editable, int centerShift = 0)
		{
            if (!m_owner.m_owner.m_views.CurrentView._redrawHit)
                style.Render(Graphics, Bounds, "");
			int Height, Width;

			// Attempt to translate the value
			ValueItem vi = TranslateValue(Value);
			
			// The glyph size is capped at the scroll-bar arrow height and at the cell size.
			Width  = System.Math.Min(System.Windows.Forms.SystemInformation.VerticalScrollBarArrowHeight, Bounds.Width);
			Height = System.Math.Min(System.Windows.Forms.SystemInformation.VerticalScrollBarArrowHeight, Bounds.Height);

			string stringValue;

			if (vi != null && vi.DisplayValue is string)
				stringValue = ((string)vi.DisplayValue).ToUpper();
			else 
				stringValue = Value.ToUpper();
			
			CheckState checkBoxState = CheckState.Checked;

			if (stringValue == "INDETERMINATE")
				checkBoxState = CheckState.Indeterminate;
			else
				if (!ValueAsBool(stringValue))
					checkBoxState = CheckState.Unchecked;
			
			// Glyph images come from the grid; when one exists, the size is further limited to the
			// image size.
			Image cb = m_owner.m_owner.Glyphs[GlyphType.CheckBoxChecked];

			if (checkBoxState == CheckState.Unchecked)
				cb = m_owner.m_owner.Glyphs[GlyphType.CheckBoxUnchecked];
			else if (checkBoxState == CheckState.Indeterminate)
				cb = m_owner.m_owner.Glyphs[GlyphType.CheckBoxIndeterminate];

			if (cb != null)
			{
				Width = System.Math.Min(cb.Width, Width);
				Height = System.Math.Min(cb.Height, Height);
			}

			// A zero width or height means there is no room to draw, so nothing is drawn.
			if (Height == 0 || Width == 0)
				return;
			
            // adjust for margins
            System.Drawing.Printing.Margins m = style.Padding;
            // Padding is removed after the size is chosen, so positioning below works inside the
            // padded area.
            Bounds = new Rectangle(Bounds.X + m.Left, Bounds.Y + m.Top,
                Bounds.Width - (m.Left + m.Right),
                Bounds.Height - (m.Top + m.Bottom));

			// Starts at the padded top-left corner; the two alignment calls then move it.
			Rectangle r = new Rectangle(Bounds.X, Bounds.Y, Width, Height);
			
			CenterRectV(ref r, ref Bounds, style.VerticalAlignment);
			CenterRectH(ref r, ref Bounds, style.HorizontalAlignment, centerShift);

			// If the size is too great, don't draw anything.
			if (r.Width < 0 || r.Height < 0)
				return;
					
			if (cb != null)
			{
				// A locked style or a non-editable cell gets a greyed copy of the glyph, disposed
				// right after drawing.
				if (style.Locked || !editable)
				{
					using (Image cbi = cb.ToDisabledScale())
						Graphics.DrawImage(cbi, r);
				}
				else
				{
					Graphics.DrawImage(cb, r);
                    return;
				}
			}
			else
			{
				// Without a glyph image the state maps to ButtonState, and Indeterminate is drawn
				// as checked and inactive.
				ButtonState bs;

				if (stringValue == "INDETERMINATE")
					bs = ButtonState.Checked | ButtonState.Inactive;
				else if (!ValueAsBool(stringValue))
					bs = ButtonState.Normal;
				else
					bs = ButtonState.Checked;

				if (style.Locked || !editable)
					bs |= ButtonState.Inactive;

                // Themed hot tracking uses a box one pixel inside the glyph on each side; a locked
                // style or a non-editable cell overrides it with Disabled.
                if (C1.Win.TrueDBGrid.Util.C1XpTheme.Available)
                {
                    ThemeStateEnum state = ThemeStateEnum.Normal;
                    Point mousePos = new Point(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y);
                    Point relMouse = m_owner.m_owner.PointToClient(mousePos);
                    Rectangle hotHight = new Rectangle(r.Left + 1, r.Top + 1, Width - 2, Height - 2);
                    if (hotHight.Contains(relMouse))
                    {
                        state = ThemeStateEnum.Hot;
                        if (Control.MouseButtons == MouseButtons.Left)
                            state = ThemeStateEnum.Pressed;
                    }
                    if (style.Locked || !editable)
                    {
                        state = ThemeStateEnum.Disabled;
                    }
                    m_owner.m_owner._theme.DrawCheckBox(Graphics, r, state, checkBoxState);
                }
                else
                {
                    // Classic flat check box, carrying the Inactive flag from above when it is
                    // locked or not editable.
                    System.Windows.Forms.ControlPaint.DrawCheckBox(Graphics, r, ButtonState.Flat | bs);
                }
            }
		}

		/// <summary>
		/// A radio cell counts as hit when the point lies on any item's row, label included; a
		/// check box cell only on the glyph square; every other presentation reports no hit.
		/// </summary>
		internal bool hitTest(Point p, System.Drawing.Rectangle bounds, Graphics g, Style style, int centerShift = 0)
		{
			bool rv = false;
			switch (m_Presentation)
			{
                case PresentationEnum.RadioButton:
                    ValueItem radItem = getHitTarget(p.X, p.Y, bounds, g, style);
                    return radItem != null;

                case PresentationEnum.CheckBox:
                    rv = hitTestCheckBox(p, bounds, g, style, centerShift);
                    break;
                default:
                    break;
			}
			return rv;
		}

		/// <summary>
		/// Rebuilds the glyph square the same way as DrawCheckboxValue, but from style.innerRect
		/// and the scroll-bar arrow height only, without the glyph image's size.
		/// </summary>
		internal bool hitTestCheckBox(Point p, System.Drawing.Rectangle Bounds, Graphics g, Style style, int centerShift = 0)
        {
            if (m_Presentation == PresentationEnum.CheckBox)
            {
                Bounds = style.innerRect(Bounds);
                int Width  = System.Math.Min(System.Windows.Forms.SystemInformation.VerticalScrollBarArrowHeight, Bounds.Width);
                int Height = System.Math.Min(System.Windows.Forms.SystemInformation.VerticalScrollBarArrowHeight, Bounds.Height);
                if (Height == 0 || Width == 0)
                    return false;

                Rectangle r = new Rectangle(Bounds.X, Bounds.Y, Width, Height);
                CenterRectV(ref r, ref Bounds, style.VerticalAlignment);
                CenterRectH(ref r, ref Bounds, style.HorizontalAlignment, centerShift);
                if (r.Contains(p))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first item whose laid-out rectangle, shifted into cell coordinates by the
        /// same offset used for drawing, contains the point; null when none does.
        /// </summary>
        internal ValueItem getHitTarget(int Xpos, int Ypos, Rectangle cellRect, Graphics g, Style style)
        {
            ValueItem rv = null;

            List<Rectangle> radioRects;
            Point rp = calcRadioRects(g, style, cellRect, out radioRects);
            for(int i = 0; i < m_values.Count; i++)
            {
                Rectangle item = radioRects[i];
                item.Y += cellRect.Top + rp.Y;
                item.X += cellRect.Left + rp.X;

                if (item.Contains(Xpos, Ypos))
                {
                    rv = m_values[i];
                    break;
                }
            }
            return rv;
        }


		/// <summary>
		/// All property setters route their repaint through here, which forwards to the column.
		/// </summary>
		private void CallRepaintHandler()
		{
			OnChanged();
		}

		/// <summary>
		/// Sets or retrieves whether both the value and the display picture are shown.
		/// </summary>
		[
		XmlAttribute,
		DefaultValue(false),
		C1Description("ValueItems.AnnotatePicture", "True to display both value and display value.")
		]
		public bool AnnotatePicture
		{
			get {return m_AnnotatePicture;}
			set {	
							if (m_AnnotatePicture != value)
							{
								m_AnnotatePicture = value;
								CallRepaintHandler();
							}
			    }
		}

		/// <summary>
		/// Sets or retrieves whether user can cycle through values by clicking on
		/// a cell in the column.
		/// </summary>
		[
		XmlAttribute,
		DefaultValue(false),
		C1Description("ValueItems.CycleOnClick", "Sets or retrieves whether user can cycle through values by clicking on a cell in the column.")
		]
		public bool CycleOnClick
		{
			get {return m_CycleOnClick;}
			set {	m_CycleOnClick = value;}
		}

		/// <summary>
		/// Sets or retrieves the index of default ValueItem or -1 if no default.
		/// </summary>
		[
		XmlAttribute,
		DefaultValue(-1),
		C1Description("ValueItems.DefaultItem", "Sets or retrieves the index of default ValueItem or -1 if no default.")
		]
		public int DefaultItem
		{
			get {return m_DefaultItem;}
			set {
							if (m_DefaultItem != value)
							{
								// The upper bound is checked against the current item count only
								// once the column and its grid are present. With 3 items, setting
								// 3 throws while 2 is accepted.
								if(m_owner != null && m_owner.m_owner != null && value > m_values.Count - 1)
									throw new ArgumentOutOfRangeException(Strings.InvalidArgument);
								m_DefaultItem = value;
								CallRepaintHandler();
							}
			    }
		}

        /// <summary>
        /// Caps the dropdown's visible rows; see GetComboBoxDisplayRows.
        /// </summary>
        [
        XmlAttribute,
        DefaultValue(-1),
        C1Description("ValueItems.MaxComboItems", "Sets or retrieves the maximum number of visible rows displayed in a dropdown combobox.")
        ]
        public int MaxComboItems
        {
            get
            {
                return _maxComboItems;
            }
            set
            {
                _maxComboItems = value;
            }
        }

        /// <summary>
        /// With MaxComboItems 5 and 8 items, 5 rows are shown; with -1, all 8.
        /// </summary>
        internal int GetComboBoxDisplayRows(int actualCount)
        {
            if (MaxComboItems < 0)
                return actualCount;
            else
                return Math.Min(actualCount, MaxComboItems);
        }

        /// <summary>
        /// Entering a combo presentation turns the column's combo on, and leaving one turns it off;
        /// going from one combo kind to the other calls setCombo(true) again. m_owner must be set.
        /// </summary>
        private void _setPresentation(PresentationEnum p)
        {
            PresentationEnum oldP = m_Presentation;
            m_Presentation = p;
            if (m_Presentation == PresentationEnum.ComboBox ||
                m_Presentation == PresentationEnum.SortedComboBox)
                m_owner.setCombo(true);
            else if (oldP == PresentationEnum.ComboBox || oldP == PresentationEnum.SortedComboBox)
                m_owner.setCombo(false);
        }
		/// <summary>
		/// Sets or retrieves how ValueItems are displayed.
		/// </summary>
		[
		XmlAttribute,
		DefaultValue(PresentationEnum.Normal),
		C1Description("ValueItems.Presentation", "Sets or retrieves how ValueItems are displayed.")
		]
		public PresentationEnum Presentation
		{
			get {return m_Presentation;}
			set {
							if (m_Presentation != value)
							{
                                // Only a real change updates the combo state and repaints.
                                _setPresentation(value);
								CallRepaintHandler();
							}
			    }
		}

		/// <summary>
		/// Sets or retrieves whether or not data values in the column are translated using
		/// ValueItems.
		/// </summary>
		[
		XmlAttribute,
		DefaultValue(false),
		C1Description("ValueItems.Translate", "Sets or retrieves whether or not data values in the column are translated using ValueItems.")
		]
		public bool Translate
		{
			get {return m_Translate;}
			set {
							if (m_Translate != value)
							{		
								m_Translate = value;
								// A change of Translate also resets the column's _filter to null.
								m_owner._filter = null;
								CallRepaintHandler();
							}
			    }
		}

		/// <summary>
		/// Sets or retrieves whether input values are validated using the ValueItemCollection.
		/// </summary>
		[
		XmlAttribute,
		DefaultValue(false),
		C1Description("ValueItems.Validate", "Sets or retrieves whether input values are validated using the ValueItemCollection.")
		]
		public bool Validate
		{
			get {return m_Validate;}
			// Stored only; no repaint follows.
			set {m_Validate = value;}
		}

		/// <summary>
		/// Returns a collection of Value/DisplayValue pairs.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("ValueItems.Values", "Returns a collection of Value/DisplayValue pairs.")
		]
		public ValueItemCollection Values
		{
			get {return m_values;}
			// Replacing the collection does not set its owner or attach its items.
			set {m_values = value;}
		}

		/// <summary>
		/// Protected alias of m_values marked for content serialization, so the items are written
		/// out while the public Values property is hidden from the designer serializer.
		/// </summary>
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
			CollectionElementType(typeof(C1.Win.TrueDBGrid.ValueItem)),
			TypeSerializationAttribute(TypeSerialization.FullName)
		]
		protected ValueItemCollection internalValues
		{
			get {return m_values;}
			set {m_values = value;}
		}
	}

	/// <summary>
	/// Contains the collection used to store ValueItem objects.
	/// </summary>
	public class ValueItemCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// The ValueItems every added or inserted item is pointed at.
		/// </summary>
		internal ValueItems m_owner;
		
		/// <summary>
		/// Intialize the collection.
		/// </summary>
		public ValueItemCollection()
		{
			
		}

		/// <summary>
		/// Intiailize the collection attached to the ValueItems object.
		/// </summary>
		/// <param name="owner">ValueItems object which owns the collection</param>
		internal ValueItemCollection(ValueItems owner)
		{
			m_owner = owner;
		}

		/// <summary>
		/// Attach the collection to the ValueItems object and initialize all of the objects.
		/// </summary>
		/// <param name="owner">ValueItems object which owns the collection</param>
		internal void Attach(ValueItems owner)
		{
			m_owner = owner;
			// Re-points every item so each one can resolve its stored image index through the
			// grid.
			foreach (ValueItem vi in this)
				vi.Attach(m_owner);
		}

		/// <summary>
		/// Retrieve or set the ValueItem at an index in the collection.
		/// </summary>
		public C1.Win.TrueDBGrid.ValueItem this[int index]
		{
			get 
			{
				// Reading out of range returns null instead of throwing; the setter does no check
				// and does not set the item's owner.
				if ( index < 0 || index > InnerList.Count-1 )
				{
					return null;
				}
				return ((C1.Win.TrueDBGrid.ValueItem)(InnerList[index]));
			}
			set 
			{
				InnerList[index] = value;
			}
		}

		/// <summary>
		/// Add a ValueItem to the collection.
		/// </summary>
		/// <param name="vi">ValueItem to add</param>
		/// <returns>Integer containing the index of the added ValueItem</returns>
		public int Add(ValueItem vi)
		{
			// Writes to InnerList, which does not raise OnInsert, so the owner is assigned here
			// directly.
			vi.m_owner = m_owner;
			return InnerList.Add(vi);
		}

		/// <summary>
		/// Called when an object has been inserted, so it can be attached.
		/// </summary>
		/// <param name="index">Index of the inserted object</param>
		/// <param name="value">ValueItem inserted</param>
		protected override void OnInsert(int index, Object value) 
		{
			((ValueItem)value).m_owner = m_owner;
		}

		/// <summary>
		/// Insert a ValueItem into the collection at a specific position
		/// </summary>
		/// <param name="index">Index to insert ValueItem</param>
		/// <param name="vi">ValueItem to insert</param>
		public void Insert(int index, ValueItem vi)
		{
			// Same owner assignment as Add, for the same reason.
			vi.m_owner = m_owner;
			InnerList.Insert(index, vi);
		}

		/// <summary>
		/// Retrieve the index of a ValueItem in the collection.
		/// </summary>
		/// <param name="vi">ValueItem to find</param>
		/// <returns>Index of the ValueItem or -1 if not found</returns>
		public int IndexOf(ValueItem vi)
		{
			// ValueItem does not override Equals, so this finds the exact instance and returns -1
			// for an equal-looking copy.
			return InnerList.IndexOf(vi);
		}
	}

	/// <summary>
	/// Represents a validation item in a ValueItems column.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ValueItem
	{

		/// <summary>
		/// Receives change notifications, which are forwarded on to the column.
		/// </summary>
		internal ValueItems m_owner;

		private string m_Value;
		private object m_DisplayValue;
		/// <summary>
		/// Serialized index into the grid frame's m_propImages; 0 is treated as no image when
		/// attaching.
		/// </summary>
		private int m_imgIdx = 0;

		private void OnChanged()
		{
			if (m_owner != null)
				m_owner.OnChanged();
		}

		/// <summary>
		/// Default initialize the ValueItem.
		/// </summary>
		public ValueItem()
		{
			m_Value = "";
			m_DisplayValue = "";
		}

		/// <summary>
		/// Intialize the ValueItem with a value and display value.
		/// </summary>
		/// <param name="value">Underlying value</param>
		/// <param name="displayValue">Display value</param>
		public ValueItem(string value, object displayValue)
		{
				m_Value = value;
				m_DisplayValue = displayValue;
		}

		/// <summary>
		/// Attach the ValueItem object to a ValueItems object which owns it.
		/// </summary>
		/// <param name="owner">ValueItems which owns the item</param>
		internal void Attach(ValueItems owner)
		{
			m_owner = owner;
			// The frame is reached through ValueItems, then the column, then the grid, so all
			// three must be attached first.
			TrueDBGrid.BaseGrid.Frame fr = m_owner.m_owner.m_owner;
			if (m_imgIdx != 0)
			{
				m_DisplayValue = fr.m_propImages[m_imgIdx];
			}

		}

	/// <summary>
	/// Return the object name
	/// </summary>
	/// <returns>ValueItem</returns>
	public override string ToString()
	{
		// For example, the pair ("1","Yes") prints as "1 (Yes)"; a null display value prints the
		// raw value alone.
		string str = m_Value;
		if (m_DisplayValue != null)
			str = str + " (" + m_DisplayValue.ToString() + ")";
		return str;
	}

		/// <summary>
		/// Sets or retrieves the raw (untranslated) value of this item.
		/// </summary>
		[
		XmlAttribute,
		C1Description("ValueItem.Value", "Sets or retrieves the raw (untranslated) value of this item.")]
		public string Value
		{
			get {return m_Value;}
			set {
					if (m_Value != value)
					{
						m_Value = value;
						OnChanged();
					}
				}
		}

		/// <summary>
		/// Sets or retrieves the formatted (display) value of this item.
		/// </summary>
		[
		TypeConverter(typeof(BitmapTypeConverter)),
		Editor(typeof(System.Drawing.Design.ImageEditor), typeof(System.Drawing.Design.UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("ValueItem.DisplayValue", "Sets or retrieves the formatted (display) value of this item.")
		]
		public object DisplayValue
		{
			get {return m_DisplayValue;}
			set {
					// Compared by reference because the property is typed object, so assigning a
					// different string instance with the same text still raises a change.
					if (m_DisplayValue != value)
					{
						m_DisplayValue = value;
						OnChanged();
					}
				}
		}

		[
		XmlAttribute,
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(0)
		]
		protected int ImgIdx
		{
			// Recomputed on every read from the current display image, storing the result in
			// m_imgIdx; a non-image display value gives 0, and an image missing from m_propImages
			// gives -1.
			get {
                m_imgIdx = 0;
				Image img = m_DisplayValue as Image;
				if(img != null)
				{
					m_imgIdx = m_owner.m_owner.m_owner.m_propImages.IndexOf(img);
				}
				return m_imgIdx;
			}
			// Only stored here; Attach turns a non-zero index back into an image.
			set {m_imgIdx = value;}
		}

		[
        XmlAttribute,
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue("")
		]
		protected string dispVal
		{
			// Serializes only string display values; image display values are written through
			// ImgIdx instead.
			get 
			{
				if(m_DisplayValue != null && m_DisplayValue.GetType() == typeof(string))
					return m_DisplayValue.ToString();
				return "";
			}
			set 
			{
				// Assigned directly without a change notification.
				m_DisplayValue = value;
			}
		}

    } // end of class ValueItem

} // eof C1.Win.TrueDBGrid namespace
