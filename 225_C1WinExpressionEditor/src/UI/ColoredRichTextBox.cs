/*
 * Wraps a RichTextBox as the expression editor's text surface. Syntax colouring is done by
 * selecting a range and setting its colours. Tooltips for errors and descriptions are placed just
 * below a character, and only one is visible at a time. Mouse moves are tracked word by word and
 * raise WordMouseEnter and WordMouseLeave once per word. The overridden GetCharIndexFromPosition
 * returns -1 off the text, and both mouse tracking and tooltip placement depend on that. Painting
 * can be suppressed through EnableSelection, and the IExpressionTextEditor members forward to the
 * matching control members.
 */
using C1.Win.ExpressionEditor.Util;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.Util;
using C1.ExpressionEditor.Engine;
using C1.Win.ExpressionEditor.Model;

namespace C1.Win.ExpressionEditor.UI
{
    [ToolboxItem(false)]
    internal class ColoredRichTextBox : RichTextBox, IExpressionTextEditor
    {
        /// <summary>
        /// The word under the pointer and its start index. The same text at a different start
        /// counts as a different word, so leave and enter are raised again.
        /// </summary>
        private class Word
        {
            public string Text { get; set; }
            public int StartIndex { get; set; }
        }

        /// <summary>
        /// Null while the pointer is over no word. A non-null value means a WordMouseEnter has been
        /// raised with no matching WordMouseLeave yet.
        /// </summary>
        private Word _wHover;
        private SuperTooltipElement _toolTipDescription;
        private SuperTooltipElement _toolTipError;

        /// <summary>
        /// Read by WndProc; when false, WM_PAINT messages are swallowed and the control does not
        /// draw itself.
        /// </summary>
        private bool _enableSelection = true;


        public ColoredRichTextBox()
        {
            BorderStyle = BorderStyle.None;
            _toolTipError = new SuperTooltipElement();
            _toolTipDescription = new SuperTooltipElement();
        }


        #region Dispose
        /// <summary>
        /// The base is disposed first, then each tooltip is emptied and disposed. The fields are
        /// nulled, so the null checks make a second call do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            { 
                if (_toolTipError != null)
                {
                    _toolTipError.RemoveAll();
                    _toolTipError.Dispose();
                    _toolTipError = null;
                }

                if (_toolTipDescription != null)
                {
                    _toolTipDescription.RemoveAll();
                    _toolTipDescription.Dispose();
                    _toolTipDescription = null;
                }
            }
        }
        #endregion

        public bool EnableSelection
        {
            get { return _enableSelection; }
            set { _enableSelection = value; }
        }

        #region ToolTip properties
        public SuperTooltipElement ToolTipDescription
        {
            get { return _toolTipDescription; }
        }

        public SuperTooltipElement ToolTipError
        {
            get { return _toolTipError; }
        }
        #endregion

        public EditorThemeProvider ThemeProvider { get; set; }

        /// <summary>
        /// Dereferences ThemeProvider, so ThemeProvider must be assigned before either
        /// ShowDescriptionToolTip overload runs.
        /// </summary>
        private ExpressionEditorTheme Theme 
        {
            get { return ThemeProvider.CurrentTheme; }
        }

        #region Public methods
        /// <summary>
        /// Colours a range by selecting it, so the caller's caret and selection are left at pos and
        /// length; callers must restore them if needed. A null style, or an empty or Transparent
        /// colour, falls back to the control's own ForeColor or BackColor, so each run always gets
        /// a definite colour.
        /// </summary>
        public void ApplyTextStyle(SyntaxTextStyle style, int pos, int length)
        {
            SelectionStart = pos;
            SelectionLength = length;
            // Mono: colouring an empty selection leaves an empty run in the line, whose drawing
            // fails once the whole text is deleted and typed again; there the caret is only placed.
            if (length == 0 && Win32.IsMono)
                return;

            //set color syntax highlighting
            SelectionColor = style != null && 
                                    !style.ForeColor.IsEmpty && 
                                    style.ForeColor != Color.Transparent ? 
                        style.ForeColor : ForeColor;
            // Same fallback as the fore colour. For example, a style with BackColor Transparent
            // paints the range with the control's BackColor.
            SelectionBackColor = style != null && 
                                        !style.BackColor.IsEmpty && 
                                        style.BackColor != Color.Transparent ? 
                        style.BackColor : BackColor;
        }
        
        /// <summary>
        /// Returns the distance from the bottom of each line of the text to its baseline. 
        /// The distance is measured in device units.
        /// </summary>
        /// <param name="pos">Position of the line.</param>
        /// <returns>the distance from the bottom of each line of the text to its baseline. 
        /// The distance is measured in device units.</returns>
        public int GetBaselineOffset(int pos)
        {
            // Only the line containing pos matters; formatting is measured from that line's first
            // character.
            int lineNo = GetLineFromCharIndex(pos); // get the line number
            int posLine = GetFirstCharIndexFromLine(lineNo);  //first position of line

            int textLength = Text.Length;
            using (Graphics graphics = CreateGraphics())
            {           
                Win32.FORMATRANGE fr = new Win32.FORMATRANGE();
                fr.chrg.cpMin = posLine;
                // The range runs to the end of the text. An empty text still gets a one-character
                // range, so the range is never empty.
                fr.chrg.cpMax = textLength == 0 ? 1 : textLength;
                // An unbounded right edge keeps the text from wrapping during the measurement; the
                // page rectangle is given the same bounds.
                fr.rc.right = Int32.MaxValue;
                fr.rcPage = fr.rc;
                fr.hdc = fr.hdcTarget = graphics.GetHdc();

                // The value returned for this FORMATRANGE request is treated as twips. The device
                // context must be released right after, before the Graphics is disposed.
                int font_height_in_twips = Win32.FormatRange(Handle, ref fr);
                graphics.ReleaseHdc(fr.hdc);

                // Twips become pixels as twips * DpiY / 1440, scaled by ZoomFactor, taken at 85%,
                // then rounded and lowered by one. For example, 300 twips at 96 DPI and zoom 1
                // gives 20 px, then 17, then 17 + 0.5 - 1 = 16.5, which truncates to 16.
                return (int)((float)font_height_in_twips * graphics.DpiY / 1440 * ZoomFactor * 0.85f + 0.5f - 1);
            }
        }

        /// <summary>
        /// Gets the coordinates of inserting 
        /// point at the specified text index.
        /// </summary>
        public Point GetBottomCharPosition(int index)
        {
            // GetPositionFromCharIndex gives the character's top-left corner; moving down by one
            // font height gives the line's bottom edge.
            Point point = GetPositionFromCharIndex(index);
            point.Offset(0, Font.Height);
            return point;
        }

        public void ShowErrorToolTip(ErrorInfo error, int index)
        {
            ShowToolTipUnderWord(ToolTipError, ToolTipHelper.GetErrorToolTip(error), index);
        }

        public void ShowDescriptionToolTip(ExpressionItem item, int index)
        {
            ShowToolTipUnderWord(ToolTipDescription, ToolTipHelper.GetDescriptionToolTip(item, Theme.SyntaxStyles), index);
        }

        public void ShowDescriptionToolTip(ExpressionItem item, int index, int argNum)
        {
            ShowToolTipUnderWord(ToolTipDescription, ToolTipHelper.GetFuncDescriptionToolTip(item, Theme.SyntaxStyles, argNum), index);
        }

        /// <summary>
        /// Both tooltips are hidden before the requested one is shown, so an error and a
        /// description never overlap. The tooltip sits 4 pixels below the bottom of the character
        /// at index.
        /// </summary>
        private void ShowToolTipUnderWord(SuperTooltipElement toolTip, string msg, int index)
        {
            Point point = GetBottomCharPosition(index);
            point.Offset(0, 4);
            _toolTipError.Hide();
            _toolTipDescription.Hide();
            toolTip.Show(msg, this, point);
        }
        #endregion

        #region Events
        public event WordLocationEventHandler WordMouseEnter;
        public event EventHandler WordMouseLeave;

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (!Enabled)
            {
                // When the control is disabled, the text is cleared and assigned again as plain
                // text, which drops the per-range colouring applied through ApplyTextStyle.
                String text = Text;
                Clear();
                Text = text;
            }
        }

        /// <summary>
        /// Returning false for Tab stops the base from using Tab to move focus. The key is then
        /// dispatched to the control, where KeyDown handlers such as autocompletion can use it.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Tab)
            {
                return false;
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// A leave is raised only when an enter is pending, so the two events stay paired.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            if (_wHover != null)
            {
                OnWordMouseLeave(e);
                _wHover = null;
            }
        }

        /// <summary>
        /// Relies on the overridden GetCharIndexFromPosition. Its -1 for points off the text, like
        /// index 0, falls through to the leave branch at the end.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            
            int charIndex = GetCharIndexFromPosition(e.Location);
            if (charIndex > 0)
            {
                String text = Text;

                string word = TextHelper.GetWordByIndex(text, charIndex);
                int startIndex = TextHelper.GetLeftWordPosition(text, charIndex);

                // Moving onto a different word first raises only the leave and returns. The enter
                // for the new word comes on the next mouse move.
                if (_wHover != null)
                {
                   if ((word != _wHover.Text || startIndex != _wHover.StartIndex))
                   { 
                       _wHover = null;
                       OnWordMouseLeave(e);
                       return;
                   }
                }

                // Still on the same word, so no event is raised; this stops enter being raised on
                // every pixel of movement.
                if (_wHover != null && word == _wHover.Text && startIndex == _wHover.StartIndex)
                {
                    return;
                }

                // Enter is raised only for a non-empty word whose first character is not a
                // splitter, so operators and separators produce no hover.
                if (_wHover == null && !string.IsNullOrEmpty(word) && !TextHelper.IsSplitter(word[0]))
                {
                    _wHover = new Word { StartIndex = startIndex, Text = word };
                    OnWordMouseEnter(new WordLocationEventArgs(e.Location, word, startIndex));
                }
                
                return;
            }
            // The pointer left the text area or is on index 0, so a pending hover is closed.
            if (_wHover != null)
            {
                _wHover = null;
                OnWordMouseLeave(e);
                return;
            }
        }

        /// <summary>
        /// Sends EM_CHARFROMPOS directly instead of using the base method, then rejects results
        /// that would map empty space onto text.
        /// </summary>
        public override int GetCharIndexFromPosition(Point pt)
        {
            Win32.POINT win32Point = new Win32.POINT(pt);
            // The message returns the nearest character, even for points past the end of the line
            // or below the last line.
            int index = (int)Win32.SendMessage(Handle, Win32.EM_CHARFROMPOS, 0, ref win32Point);

            //correct mouse positionupdate with mouse pointer in the end the string
            string text = Text;           
            Point point = GetBottomCharPosition(index);

            // The point counts as off the text when the index is at or past the end, or when it
            // lies more than one pixel below the bottom of that character's line. For example, a
            // character whose bottom is y=20 rejects pt.Y=22 but accepts pt.Y=21.
            if (index >= text.Length || point.Y + 1 < pt.Y)
            {
                return -1;
            }
            
            return index;
        }

        /// <summary>
        /// Only WM_PAINT is filtered; every other message always reaches the base.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x000F)//WM_PAINT
            {
                if (_enableSelection)
                {
                    base.WndProc(ref m);
                }
                else
                {
                    // The base is not called, so the control draws nothing for this paint message
                    // while EnableSelection is false.
                    m.Result = IntPtr.Zero;
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        protected void OnWordMouseEnter(WordLocationEventArgs e)
        {
            if (WordMouseEnter != null)
            {
                WordMouseEnter(this, e);
            }
        }

        protected void OnWordMouseLeave(EventArgs e)
        {
            if (WordMouseLeave != null)
            {
                WordMouseLeave(this, e);
            }
        }
        #endregion
        #region Implementation of IExpressionTextEditor
        
        /// <summary>
        /// The explicit interface members below only forward to the control's own properties,
        /// events and methods.
        /// </summary>
        Point IExpressionTextEditor.Location 
        {
            get { return Location; }
            set { Location = value; }
        }

        int IExpressionTextEditor.SelectionStart 
        {
            get { return SelectionStart; }
            set { SelectionStart = value; }
        }

        bool IExpressionTextEditor.Enabled 
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        Rectangle IExpressionTextEditor.ClientRectangle 
        {
            get { return ClientRectangle; }
        }


        event KeyEventHandler IExpressionTextEditor.KeyDown 
        {
            add { KeyDown += value; }
            remove { KeyDown -= value; }
        }

        event KeyPressEventHandler IExpressionTextEditor.KeyPress 
        {
            add { KeyPress += value; }
            remove { KeyPress -= value; }
        }

        event EventHandler IExpressionTextEditor.LostFocus 
        {
            add { LostFocus += value; }
            remove { LostFocus -= value; }
        }

        event EventHandler IExpressionTextEditor.RightToLeftChanged 
        {
            add { RightToLeftChanged += value; }
            remove { RightToLeftChanged -= value; }
        }

        event EventHandler IExpressionTextEditor.TextChanged 
        {
            add { TextChanged += value; }
            remove { TextChanged -= value; }
        }

        event MouseEventHandler IExpressionTextEditor.MouseMove
        {
            add { this.MouseMove += value; }
            remove { this.MouseMove -= value; }
        }

        event MouseEventHandler IExpressionTextEditor.MouseDown
        {
            add { this.MouseDown += value; }
            remove { this.MouseDown -= value; }
        }

        Form IExpressionTextEditor.FindForm() 
        {
            return FindForm();
        }

        Point IExpressionTextEditor.PointToScreen(Point point) 
        {
            return PointToScreen(point);
        }

        Graphics IExpressionTextEditor.CreateGraphics()
        {
            return CreateGraphics();
        }

        void IExpressionTextEditor.Invalidate()
        {
            Invalidate();
        }

        #endregion
    }

    /// <summary>
    /// Carries a word and the index of its first character in the editor text.
    /// </summary>
    class WordEventArgs : EventArgs
    {
        public WordEventArgs(string word, int start)
        {
            Word = word;
            Start = start;
        }

        public string Word { get; private set; }

        public int Start { get; private set; }
    }

    /// <summary>
    /// Adds the pointer position, in the editor's client coordinates, at the moment the word was
    /// entered.
    /// </summary>
    class WordLocationEventArgs : WordEventArgs
    {
        public WordLocationEventArgs(Point loc, string word, int start)
            : base(word, start)
        {
            MouseLocation = loc;
        }

        public Point MouseLocation { get; private set; }
    }
}
