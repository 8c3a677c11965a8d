/*
 * Provides the masked text box the grid embeds as a cell editor. The grid calls C1EditorInitialize
 * to load the value and display attributes and C1EditorUpdateBounds to place the box over the
 * cell. It then reads the result through C1EditorGetValue and asks the static
 * C1EditorKeyDownFinishEdit overloads whether a key should end editing. While the editor is shown,
 * _positionEditor sizes it to the text and sets the edit rectangle that aligns the text
 * vertically, and the mouse handlers let a selected span be dragged out.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Drawing.Text;



namespace C1.Win.TrueDBGrid
{
    using C1.Util.Win;
    using C1.Win.TrueDBGrid.Design;
    using System.ComponentModel.Design;
    using System.Drawing;
    using Util.BaseControls;
		
	internal class GridEditor : MaskedTextBox
	{
		/// <summary>
		/// Window style bit that _positionEditor sets when a dropdown editor outgrows its cell and
		/// clears in every other case.
		/// </summary>
		const int EditorScrollStyle = 0x00800000;

		/// <summary>
		/// While true, OnTextChanged neither raises TextChanged nor repositions the editor, so
		/// C1EditorInitialize can set the text and properties first.
		/// </summary>
		bool _init;
		int _trimming;
		ContentAlignment _align = ContentAlignment.TopLeft;
		/// <summary>
		/// Bounds how far a dropdown editor may grow above or below the cell. _cellRect is the last
		/// rectangle passed to C1EditorUpdateBounds.
		/// </summary>
		internal Rectangle _parentClientRect = Rectangle.Empty;
		Rectangle _cellRect = Rectangle.Empty;
		internal bool _dropdown;
        /// <summary>
        /// Hidden masked box used only by C1EditorFormat, so a mask can be applied to a value
        /// without touching the visible editor. Its space placeholder leaves unfilled mask
        /// positions blank.
        /// </summary>
        private MaskedTextBox _formatter = new MaskedTextBox();
		/// <summary>
		/// _drag is armed by a mouse down inside the selection. _selStart and _selLength remember
		/// that selection, because the press can collapse it before the mouse moves.
		/// </summary>
		internal bool _allowDrag;
		internal bool _drag;
		internal int _selStart;
		internal int _selLength;
		/// <summary>
		/// Set from EndOnArrowsWhenAllSelected. When all text is selected, Left or Right ends
		/// editing, and the whole text is reselected whenever the editor is repositioned for a
		/// reason other than a text change.
		/// </summary>
		internal bool _isFloating;
		/// <summary>
		/// Read from the AcceptTab and AcceptShiftTab attributes in C1EditorInitialize.
		/// </summary>
		internal bool _tabProcessing;
		internal bool _shiftTabProcessing;
        
		internal GridEditor()
		{
			// Starts hidden and zero sized; it gets its size and position only from
			// C1EditorUpdateBounds and _positionEditor.
			Visible = false;
			BorderStyle = BorderStyle.None;
            _formatter.PlaceHolder = ' ';
			Size = new Size(0, 0);
		}

        /// <summary>
        /// True only around the Multiline change in _positionEditor, so focus handling can tell
        /// that change apart from a real loss of focus.
        /// </summary>
        internal bool NotFiredLostFocus
        {
            get;
            private set;
        }

        /// <summary>
        /// Chooses the text for a date under an edit mask. It tries the column format first, then
        /// every date pattern of the current culture, and keeps the text the mask accepts with the
        /// largest outNonPrintedPos. Without a mask, the format is applied directly. If no pattern
        /// fits, the culture's default ToString result is returned.
        /// </summary>
        private string FormatDateTimeValue(DateTime value, string mask, string format)
        {
            if (string.IsNullOrEmpty(mask))
                return value.ToString(format);

            var formats = new List<string>();
            if (!string.IsNullOrEmpty(format))
                formats.Add(format);
            var dateInfo = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
            formats.AddRange(dateInfo.GetAllDateTimePatterns());

            var provider = new System.ComponentModel.MaskedTextProvider(mask);
            // Starting at -1 lets the first accepted text win. Because the comparison is strict, a
            // tie keeps the earlier pattern, so the explicit format is preferred.
            var minNum = -1;
            var rez = value.ToString();
            foreach (var printFormat in formats)
            {
                // A pattern that throws for this value is skipped rather than ending the search.
                try
                {
                    int outNonPrintedPos;
                    MaskedTextResultHint hint;
                    var formattedText = value.ToString(printFormat);
                    if (provider.VerifyString(formattedText, out outNonPrintedPos, out hint) && outNonPrintedPos > minNum)
                    {
                        minNum = outNonPrintedPos;
                        rez = formattedText;
                    }
                }
                catch (FormatException ex)
                {
                }
                catch (ArgumentOutOfRangeException ex)
                {
                }
            }

            return rez;
        }

		/// <summary>
		/// Required height is lines * fontHeight + lines; for example, 3 lines of a 13 px font need
		/// 42. A dropdown editor taller than its cell grows toward the side with more room in the
		/// parent, capped by that room, and gets the scroll style. Otherwise the style is removed,
		/// and an overflowing editor turns Multiline off.
		/// </summary>
		void _positionEditor(bool textChanged = false)
		{
			Rectangle r = _cellRect;

			int lines = LineCount;
			int fheight = (int)Math.Round(Font.GetHeight());
			int lineHeight = lines * fheight + lines;
			int maxWidth = r.Width - 2;  // note: 2 = margin

			if (_dropdown && lineHeight > r.Height)
			{
				int top = r.Y;
				// Room above is measured to the cell's bottom and room below from the cell's top,
				// since the grown editor keeps one cell edge. Example: a cell spanning 100 to 120
				// in a parent spanning 0 to 300 gives 120 and 200, so the editor grows downward
				// from the cell's top.
				int distFromParentTop = _cellRect.Bottom - _parentClientRect.Top;
				int distFromParentBottom = _parentClientRect.Bottom - _cellRect.Top;

                bool top_based = distFromParentTop > distFromParentBottom;
				int height = distFromParentTop > distFromParentBottom ? Math.Min(lineHeight + 2, distFromParentTop) : Math.Min(lineHeight + 2, distFromParentBottom);  // Margin
				r.Height = height;

				Point p = _cellRect.Location;
				if (top_based)
				{
					// Growing upward keeps the cell's bottom edge fixed by moving the top.
					p.Y = _cellRect.Bottom - height;
					r.Location = p;
				}

				int style = Win32.GetWindowLong(Handle, Win32.GWL_STYLE);
				if ((style & EditorScrollStyle) == 0)
				{
					// The narrower text area leaves room for the scroll bar this style change
					// adds.
					maxWidth = r.Width - 5;  // margin to ensure not over scrollbar
					style |= EditorScrollStyle;
					Win32.SetWindowLong(Handle, Win32.GWL_STYLE, style);
				}
			}
			else
			{
				int style = Win32.GetWindowLong(Handle, Win32.GWL_STYLE);
				if ((style & EditorScrollStyle) != 0)
				{
					style &= ~EditorScrollStyle;
					Win32.SetWindowLong(Handle, Win32.GWL_STYLE, style);
				}

				// Outside a dropdown, text taller than the cell switches the editor to a single
				// line; NotFiredLostFocus brackets that change.
				if (lineHeight > r.Height)
				{
                    this.NotFiredLostFocus = true;
                    Multiline = false;
                    this.NotFiredLostFocus = false;
				}
			}

			Location = r.Location;
			Size = r.Size;

			// get the extents of the text.  set margins based on alignment.
			Win32.RECT _rc = new Win32.RECT(2, 0, maxWidth, r.Height);  // note: 2 = margin 

			// offset is the spare vertical space. Middle alignments shift the text rectangle down
			// by half of it and bottom alignments by all of it. Example: one line of a 13 px font
			// (lineHeight 14) in a 40 px cell gives an offset of 26, so middle text moves 13 px
			// down. When the text overflows, no shift is made.
			int offset = (_rc.Height - lineHeight);

			switch (_align)
			{
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleRight:
					 if (offset > 0) // Only when needed (otherwise word wrap will screw up)
                        _rc.Offset(0, offset / 2);
					break;

				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomRight:
                     if (offset > 0) // Only when needed (otherwise word wrap will screw up)
                         _rc.Offset(0, offset);
					break;
			}

            // EM_SETRECT makes this rectangle the formatting area, so the margins and vertical
            // offset apply to where the text is drawn.
            Win32.SendMessageRect(this.Handle, Win32.EM_SETRECT, System.IntPtr.Zero, ref _rc);

            // A floating editor selects all its text when positioned, but not after a text change,
            // where selecting all would replace the selection the user is typing into.
            if ((this.TextLength > 0 && _isFloating && !textChanged) )
            {
                this.SelectionLength = this.TextLength;
            }
            this.ScrollToCaret();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // During initialization the base handler is skipped as well, so text loaded by
            // C1EditorInitialize raises no TextChanged.
            if (!_init)
            {
                base.OnTextChanged(e);
                _positionEditor(textChanged: true);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Each time the editor becomes visible, it is repositioned against the current cell
            // rectangle.
            if (Visible)
            {
                UpdateDisplay();

                _positionEditor();
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            if (e.Handled)
                return;

            // Enter, Escape and Tab are marked handled so the text box does not insert them; the
            // key-down checks decide whether they end editing.
            if (e.KeyChar == (char)13 || e.KeyChar == (char)27 || e.KeyChar == '\t')
            {
                e.Handled = true;
            }

            if (e.KeyChar == '\u263B')
                 e.Handled = true;
         }

        protected override bool IsInputKey(Keys keyData)
        {
            // Tab with any mix of Shift, Ctrl or Alt counts as an input key, so it reaches the
            // editor's key handling instead of moving focus.
            if ((keyData & ~(Keys.Shift | Keys.Control | Keys.Alt)) == Keys.Tab)
                return true;

            return base.IsInputKey(keyData);
        }

		/// <summary>
		/// The low word of CharFromPos is the character index under the mouse, and both ends of the
		/// selection count. Example: selStart 3 with length 4 accepts indexes 3 to 7; an empty
		/// selection never allows a drag.
		/// </summary>
		bool _canDrag(int selStart, int selLen)
		{
			if (_allowDrag)
			{
				Point p = MousePosition;
				p = PointToClient(p);
				int pos = Win32.LOWORD(CharFromPos(p));

				int end = selStart + selLen;
				if (selLen > 0 && pos >= selStart && pos <= end)
					return true;
			}
			return false;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (_canDrag(_selStart, _selLength))
				_drag = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			if (_drag)  // Handle drag portion of mouse move
			{
				// The remembered selection is restored before DoDragDrop because the press may
				// have collapsed it. _drag is cleared first, so the next move does not start
				// another drag.
				SelectionStart = _selStart;
				SelectionLength = _selLength;
				_drag = false;
				DoDragDrop(SelectedText, DragDropEffects.Move | DragDropEffects.Copy);
			}
			else if (_canDrag(SelectionStart, SelectionLength))
			{
				// Hovering over a selection remembers it and shows the arrow cursor so a press can
				// start a drag. Anywhere else the I-beam returns and the remembered selection is
				// dropped.
				_selStart = SelectionStart;
				_selLength = SelectionLength;
				this.Cursor = Cursors.Default;
            }
			else
			{
				this.Cursor = Cursors.IBeam;
				_selStart = _selLength = 0;
			}
		}

        protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Releasing the button ends any pending drag and forgets the remembered selection.
			_selStart = _selLength = 0;
			_drag = false;
		}

        #region Internal routines to interact with the base grid

		/// <summary>
		/// The mask is set before the text so the text is fitted to it. Dates go through
		/// FormatDateTimeValue, other values through SetText, and null becomes empty text. A
		/// missing attribute falls back to the editor's current color or font, or to a fixed
		/// default. Colors are forced opaque with alpha 255.
		/// </summary>
		public void C1EditorInitialize(object value, System.Collections.IDictionary ea)
		{
            _init = true;
            this.TabStop = false; this.Visible = false;
            this.AutoSize = false;
            this.AcceptsReturn = true;
            
            this.Mask = (string)C1EmbeddedEditor.GetAttribute(ea, "EditMask", "");
            _formatter.Mask = this.Mask;

            var format = (string)C1EmbeddedEditor.GetAttribute(ea, "Format", "");
            if (value is DateTime)
            {
                this.Text = this.FormatDateTimeValue((DateTime)value, this.Mask, format);
            }
            else
            {
                this.SetText(value != null ? value.ToString() : "");
            }

            this.Multiline = true;
            this.BackColor = Color.FromArgb(255, (Color)C1EmbeddedEditor.GetAttribute(ea, "BackColor", BackColor));
			this.ForeColor = Color.FromArgb(255, (Color)C1EmbeddedEditor.GetAttribute(ea, "ForeColor", ForeColor));
			this.Font = (Font)C1EmbeddedEditor.GetAttribute(ea, "Font", Font);
			this.ReadOnly = (bool)C1EmbeddedEditor.GetAttribute(ea, "ReadOnly", false);
            this.MaxLength = (int)C1EmbeddedEditor.GetAttribute(ea, "MaxLength", 0);
            this.WordWrap = (bool)C1EmbeddedEditor.GetAttribute(ea, "WordWrap", true);

			_align = (ContentAlignment)C1EmbeddedEditor.GetAttribute(ea, "ContentAlignment", ContentAlignment.TopLeft);
			_isFloating = (bool)C1EmbeddedEditor.GetAttribute(ea, "EndOnArrowsWhenAllSelected", false);
			_tabProcessing = (bool)C1EmbeddedEditor.GetAttribute(ea, "AcceptTab", false);
			_shiftTabProcessing  = (bool)C1EmbeddedEditor.GetAttribute(ea, "AcceptShiftTab", false);
            // Only the horizontal part of the alignment maps to TextAlign here; _positionEditor
            // applies the vertical part.
            if (_align == ContentAlignment.TopLeft || _align == ContentAlignment.MiddleLeft || _align == ContentAlignment.BottomLeft)
            { 
				this.TextAlign = HorizontalAlignment.Left; 
			}
            if (_align == ContentAlignment.TopCenter || _align == ContentAlignment.MiddleCenter || _align == ContentAlignment.BottomCenter)
            { 
				this.TextAlign = HorizontalAlignment.Center; 
			}
			if (_align == ContentAlignment.TopRight || _align == ContentAlignment.MiddleRight|| _align == ContentAlignment.BottomRight)
            { 
				this.TextAlign = HorizontalAlignment.Right; 
			}

			_init = false;
		}

		public object C1EditorGetValue()
		{
			return Content;
		}

		public void C1EditorSetValue(object value)
		{
			// Precondition: value is non-null, since ToString is called on it directly.
			Text = value.ToString();
		}

		public UITypeEditorEditStyle C1EditorGetStyle()
		{
			return UITypeEditorEditStyle.None;
		}

		public bool C1EditorValueIsValid()
		{
			return IsValid();
		}

		/// <summary>
		/// Places the editor on a new cell rectangle. It removes the scroll style and sets a text
		/// area that starts 2 px from the left and ends 5 px short of the right edge, then stores
		/// the rectangle for later repositioning.
		/// </summary>
		public void C1EditorUpdateBounds(Rectangle r)
		{
			int style = Win32.GetWindowLong(Handle, Win32.GWL_STYLE);
			if ((style & EditorScrollStyle) != 0)
			{
				style &= ~EditorScrollStyle;
				Win32.SetWindowLong(Handle, Win32.GWL_STYLE, style);
			}

			Bounds = r;
			Win32.RECT _rc = new Win32.RECT(2, 0, r.Width - 5, r.Height);  // margin to ensure not over scrollbar
			Win32.SendMessageRect(Handle, Win32.EM_SETRECT, System.IntPtr.Zero, ref _rc);

			_cellRect = r;
		}

		/// <summary>
		/// Delegates to the TextBox overload with this editor's floating flag.
		/// </summary>
		public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
		{
            return C1EditorKeyDownFinishEdit(this, e, this._isFloating);
		}

        /// <summary>
        /// Formats any value through the hidden _formatter and returns the masked text; val must be
        /// non-null.
        /// </summary>
        public string C1EditorFormat(Object val, string mask)
        {
            _formatter.Mask = mask;
            _formatter.Text = val.ToString();
            return _formatter.Text;
        }

        /// <summary>
        /// Returns true when the key should end editing. Left ends only with the caret at 0 and no
        /// selection, and Right only with the caret past the last character. A floating editor also
        /// ends on either key when all text is selected, but never while Shift is held. Down ends
        /// on the last line and Up on the first, both found with EM_LINEFROMCHAR. Escape, PageUp,
        /// PageDown and Tab always end editing.
        /// </summary>
        internal static bool C1EditorKeyDownFinishEdit(TextBox ctl, KeyEventArgs e, bool isFloating)
        {
            bool finish = false;
            int i;
            int selStart = ctl.SelectionStart;
            int selLength = ctl.SelectionLength;
            int txtLength = ctl.TextLength;
            bool shiftPressed = (e.KeyData & Keys.Shift) != 0;
            switch (e.KeyCode)
            {
                case Keys.Left:
                    if (!shiftPressed)
                    {
                        if ((selStart == 0) && (selLength == 0))
                            finish = true;
                        else if (isFloating && selLength == txtLength)
                            finish = true;
                    }
                    break;
                case Keys.Right:
                    if (!shiftPressed)
                    {
                        // With empty text, 0 > -1 holds, so Right ends editing at once.
                        if (selStart > (txtLength - 1))
                            finish = true;
                        else if (isFloating && selLength == txtLength)
                            finish = true;
                    }
                    break;
                case Keys.Escape:
                    finish = true;
                    break;
                case Keys.Down:
                    i = (int)Win32.SendMessage(ctl.Handle, Win32.EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero);
                    finish = ((int)Win32.SendMessage(ctl.Handle, Win32.EM_LINEFROMCHAR, new IntPtr(ctl.SelectionStart), IntPtr.Zero) >= (i - 1));
                    break;
                case Keys.Up:
                    finish = ((int)Win32.SendMessage(ctl.Handle, Win32.EM_LINEFROMCHAR, new IntPtr(ctl.SelectionStart), IntPtr.Zero) == 0);
                    break;
                case Keys.PageUp:
                    finish = true;
                    break;
                case Keys.PageDown:
                    finish = true;
                    break;
                case Keys.Tab:
                    finish = true;
                    break;
                case Keys.End:
                    break;
                case Keys.Home:
                    break;
            }
            return finish;
        }

        /// <summary>
        /// Escape is marked handled and ends editing. Keys other than Tab, Enter and Escape never
        /// end editing for a date picker.
        /// </summary>
        internal static bool C1EditorKeyDownFinishEdit(DateTimePicker ctl, KeyEventArgs e)
        {
            bool finish = false;
            switch (e.KeyCode)
            {
                case Keys.Tab:
                case Keys.Enter:
                    ctl.ShowUpDown = !ctl.ShowUpDown;
                    ctl.ShowUpDown = !ctl.ShowUpDown;  //done to return focus to editor if the DateTimePicker changes to a monthCalendar
                    finish = true;
                    break;
                case Keys.Escape:
                    e.Handled = true;
                    return true;
            }
            return finish;
        }

        /// <summary>
        /// Tab and the page keys always end editing, Enter only without modifiers, and Escape is
        /// marked handled first. A drop-down list ends on any Left or Right. An editable combo ends
        /// on Left or Right only when there is no selection and the caret sits at the start or at
        /// the end, respectively.
        /// </summary>
        internal static bool C1EditorKeyDownFinishEdit(ComboBox ctl, KeyEventArgs e)
        {
            bool dropDownList = ctl.DropDownStyle == ComboBoxStyle.DropDownList;
            int selStart = ctl.SelectionStart;
            int selLength = ctl.SelectionLength;
            switch (e.KeyCode)
            {
                case Keys.Tab:
                case Keys.PageUp:
                case Keys.PageDown:
                    return true;
                case Keys.Enter:
                    return e.Modifiers == Keys.None;
                case Keys.Escape:
                    e.Handled = true;
                    return true;
                case Keys.Left:
                    if (dropDownList)
                        return true;
                    if (selStart == 0 && selLength == 0)
                        return true;
                    break;
                case Keys.Right:
                    if (dropDownList)
                        return true;
                    if (selStart >= ctl.Text.Length && selLength == 0)
                        return true;
                    break;
            }

            return false;
        }

        #endregion
	}
}
