/*
 * A multiline masked text box that serves as the grid's in-cell editor through IEmbeddedEditor.
 * The grid calls Initialize with the cell value and an attribute dictionary, places the box with
 * UpdateBounds, and later reads the result through GetValue and IsValueValid. Key handling decides
 * which keys end the edit and which stay in the text: KeyDownFinishEdit reports navigation keys
 * that would leave the text, OnKeyDown inserts a line break for Alt+Enter, and OnKeyPress swallows
 * a bare Enter and turns the keypad decimal key into the culture's separator. Initialize must run
 * before UpdateBounds, because it sets the button width that UpdateBounds subtracts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using System.Data;
using System.Drawing.Design;

using C1.Util.Win;
using C1.Win.FlexGrid.Util;

namespace C1.Win.FlexGrid
{
    [global::System.Reflection.Obfuscation(Exclude = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscate]
    internal class GridEditorTextBox : Util.BaseControls.MaskedTextBox, IEmbeddedEditor
    {
        /// <summary>
        /// Edit-control messages sent in KeyDownFinishEdit to count the text's lines and to find
        /// the line that holds the caret.
        /// </summary>
        private const int EM_GETLINECOUNT = 0x00BA;
        private const int EM_LINEFROMCHAR = 0x00C9;

        private C1FlexGridBase _view;
        /// <summary>
        /// Key code from the latest OnKeyDown, read in OnKeyPress to tell the keypad decimal key
        /// from the period key, since both arrive as '.'.
        /// </summary>
        private Keys _lastKey;

        /// <summary>
        /// Width of the pop-up button on PopEdit cells, set in Initialize and zero for other editor
        /// types.
        /// </summary>
        private int _btnWidth;

        internal GridEditorTextBox(C1FlexGridBase view)
        {
            _view = view;
        }

		void IEmbeddedEditor.Initialize(object value, IDictionary atts)
		{
			Initialize(value, atts);
		}

		object IEmbeddedEditor.GetValue()
		{
			return GetValidContent();
		}

		bool IEmbeddedEditor.IsValueValid()
		{
			return IsValid();
		}

		void IEmbeddedEditor.UpdateBounds(Rectangle rc)
		{
			UpdateBounds(rc);
		}

		bool IEmbeddedEditor.HandleFinishEdit(KeyEventArgs e)
		{
			return KeyDownFinishEdit(this, e);
		}

		/// <summary>
		/// The format is ignored here; the mask comes from the EditMask attribute in Initialize
		/// instead.
		/// </summary>
		void IEmbeddedEditor.SetFormat(string format)
		{
		}

		UITypeEditorEditStyle IEmbeddedEditor.GetEditStyle()
		{
			return UITypeEditorEditStyle.None;
		}

		/// <summary>
		/// Returns true when the key should end editing and move within the grid rather than within
		/// the text; it is static and takes any TextBoxBase, so other text editors can share it.
		/// </summary>
		internal static bool KeyDownFinishEdit(TextBoxBase ctl, KeyEventArgs e)
        {
            bool ctrl = (e.Modifiers & Keys.Control) != 0;
            Keys key = e.KeyCode;

            // In right-to-left layout the two arrows are swapped, so Left always means moving
            // toward the start of the text in the checks below.
            if (ctl.RightToLeft == RightToLeft.Yes)
            {
                switch (key)
                {
                    case Keys.Left:
                        key = Keys.Right;
                        break;
                    case Keys.Right:
                        key = Keys.Left;
                        break;
                }
            }

            switch (key)
            {
                case Keys.Escape:
                    e.Handled = true;
                    return true;

                case Keys.Tab:
                case Keys.PageUp:
                case Keys.PageDown:
                    return true;

                case Keys.Enter:
                    // Only a bare Enter finishes; Alt+Enter is turned into a new line in
                    // OnKeyDown.
                    return e.Modifiers == Keys.None;

                case Keys.Left:
                case Keys.Right:
                    if (!ctrl)
                    {
                        int start = ctl.SelectionStart;
                        int length = ctl.SelectionLength;
                        // Example: for text "abc" with all three characters selected, length 3 >=
                        // 3, so either arrow leaves the cell; with the caret at 0 Left leaves, and
                        // at 3 Right leaves.
                        if (length >= ctl.TextLength) return true;
                        if (key == Keys.Left && start == 0 && length == 0) return true;
                        if (key == Keys.Right && start >= ctl.TextLength) return true;
                    }
                    return false;

                case Keys.Up:
                case Keys.Down:
                    // Up on the first line, or Down on the last line, finishes the edit unless
                    // Ctrl is held, so Ctrl+Up and Ctrl+Down stay inside the text.
                    int lineCount = (int)Win32.SendMessage(ctl.Handle, EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero);
                    int line = (int)Win32.SendMessage(ctl.Handle, EM_LINEFROMCHAR, (IntPtr)ctl.SelectionStart, IntPtr.Zero);
                    if (key == Keys.Up)
                    {
                        if (line == 0) return !ctrl;
                        return false;
                    }
                    return line >= lineCount - 1 ? !ctrl : false;
            }
            return false;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Stored before the base call so OnKeyPress, which follows, can see which key produced
            // the character.
            _lastKey = e.KeyCode;
            base.OnKeyDown(e);
            if (e.Handled)
            {
                return;
            }

            if (e.KeyCode == Keys.Enter)
            {
                if (e.Alt)
                {
                    this.SelectedText = "\r\n";
                    e.Handled = true;
                }
                return;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // A bare Enter is swallowed so it never inserts a line break in the multiline box;
            // KeyDownFinishEdit already reports it as ending the edit.
            if (e.KeyChar == '\r' && ModifierKeys == Keys.None)
            {
                e.Handled = true;
                return;
            }
            base.OnKeyPress(e);
            if (e.Handled)
            {
                return;
            }

            if (e.KeyChar == '.' && _lastKey == Keys.Decimal)
            {
                // The separator is inserted only where it fits: a selection longer than one
                // character will be overwritten, or the text is still below MaxLength.
                if (this.SelectionLength > 1 || this.TextLength < this.MaxLength)
                {
                    e.Handled = true;
                    this.SelectedText = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                }
            }
        }

        /// <summary>
        /// Every key counts as input, so arrows, Tab and Enter reach OnKeyDown instead of being
        /// taken for form navigation.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            return true;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
        }

        private void Initialize(object value, IDictionary atts)
        {
            _btnWidth = 0;

            int row = _view._editHandler.Row;
            int col = _view._editHandler.Col;
            // For PopEdit cells the button rectangle is measured so UpdateBounds can keep the text
            // box clear of it.
            if (_view.EditHandler.GetEditorType(row, col) == EditorTypeEnum.PopEdit)
            {
                Rectangle rc = _view.GetCellRectDisplay(row, col);

                rc = _view._editHandler.GetButtonRect(rc);
                _btnWidth = rc.Width;
            }

            AutoSize = false;
            Multiline = true;
            BorderStyle = BorderStyle.None;
            CharacterCasing = CharacterCasing.Normal;
            MaxLength = Int16.MaxValue;
            Font = (Font)C1EmbeddedEditor.GetAttribute(atts, "Font", Parent.Font);
            BackColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "BackColor", Parent.BackColor);
            ForeColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "ForeColor", Parent.ForeColor);
            Margins = (System.Drawing.Printing.Margins)C1EmbeddedEditor.GetAttribute(atts, "Margins", _emptyMargins);
            WordWrap = (bool)C1EmbeddedEditor.GetAttribute(atts, "WordWrap", true);
            ContentAlignment = (ContentAlignment)
                C1EmbeddedEditor.GetAttribute(atts, "ContentAlignment", ContentAlignment.MiddleLeft);
            AcceptsTab = true;
            // The mask is cleared before Text is assigned, so the new value is not shaped by the
            // previous cell's mask, and is set again from the attributes after the text.
            Mask = null;
            if (value == null)
            {
                Text = string.Empty;
            }
            else if (value is double || value is float)
            {
                // good for floating point values (float/double);
                // if formatting is required, use 'custom' edit kind 
                Text = ((IFormattable)value).ToString("r", CultureInfo.CurrentCulture);
            }
            else
            {
                Text = string.Empty;
                Text = value.ToString();
            }
            Mask = (string)C1EmbeddedEditor.GetAttribute(atts, "EditMask", null);

            RightToLeft = System.Windows.Forms.RightToLeft.Inherit;
            // Numeric text in a right-to-left context is shown left to right, with the alignment
            // mirrored so the number keeps its visual side of the cell.
            if (RightToLeft == System.Windows.Forms.RightToLeft.Yes && Util.Types.IsNumeric(Text))
            {
                RightToLeft = System.Windows.Forms.RightToLeft.No;
                switch (TextAlign)
                {
                    case HorizontalAlignment.Left: TextAlign = HorizontalAlignment.Right; break;
                    case HorizontalAlignment.Right: TextAlign = HorizontalAlignment.Left; break;
                }
            }
        }

        private static System.Drawing.Printing.Margins _emptyMargins = new System.Drawing.Printing.Margins(0, 0, 0, 0);
        private void UpdateBounds(Rectangle rc)
        {
			// Example: a 100-pixel cell with a 16-pixel button gives an 84-pixel editor; the
			// height is raised to at least the control's default height.
			rc.Width -= _btnWidth;
			if (rc.Height < DefaultSize.Height)
				rc.Height = DefaultSize.Height;
            // Bounds is set only when it differs, so repeated calls with the same rectangle cause
            // no new layout.
            if (Bounds != rc)
                Bounds = rc;

        }
    }
}
