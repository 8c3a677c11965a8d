/*
 * Shows a popup label over the grid cell under the mouse when that cell's display text does not
 * fit its rectangle. ShowCellLabel either calls ShowLabel at once (zero delay) or starts a timer
 * whose tick stops the timer and then calls ShowLabel. ShowLabel hit-tests the mouse and drops out
 * for cases it does not handle. It then takes the display text, going through the owner-draw event
 * when the grid draws cells itself, sizes it with GetLabelSize and places the popup over the cell
 * in screen coordinates. Hide and the grid's LostFocus event both take the popup away.
 */
using C1.Util.Win;
using C1.Win.FlexGrid.Util.BaseControls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    internal class CellLabelControl : PopUpControl
    {
        private C1FlexGridBase _flex;
        private Point _ptCell;
        private int _cellLabelDelay;
        private Timer _cellLabelTimer;

        /// <summary>
        /// Delay in milliseconds, used as the timer interval. A positive value creates the timer
        /// once and updates its interval, while zero or less detaches and drops the timer. With a
        /// negative value no timer exists and the delay is not zero, so ShowCellLabel shows
        /// nothing.
        /// </summary>
        public int CellLabelDelay
        {
            get
            {
                return _cellLabelDelay;
            }
            set
            {
                if (value != _cellLabelDelay)
                {
                    _cellLabelDelay = value;
                    if (_cellLabelDelay > 0)
                    {
                        if (_cellLabelTimer == null)
                        {
                            _cellLabelTimer = new Timer();
                            _cellLabelTimer.Tick += new EventHandler(_cellLabelTimer_Tick);
                        }
                        _cellLabelTimer.Interval = _cellLabelDelay;
                    }
                    else if (_cellLabelTimer != null)
                    {
                        _cellLabelTimer.Tick -= new EventHandler(_cellLabelTimer_Tick);
                        _cellLabelTimer = null;
                    }
                }
            }
        }

        public CellLabelControl(C1FlexGridBase flex)
        {
            _flex = flex;
            // This handler is never detached from the grid, so it can still run after the popup is
            // disposed; the IsDisposed check keeps it from touching a disposed control.
            _flex.LostFocus += (s, e) =>
            {
                if (!IsDisposed)
                {
                    Visible = false;
                }
            };
            // Info colors give the popup the system tooltip look.
            BackColor = SystemColors.Info;
            ForeColor = SystemColors.InfoText;
            Label.TextAlign = ContentAlignment.MiddleLeft;
            // Without this, an ampersand in cell text would be read as a mnemonic prefix and not
            // drawn.
            Label.UseMnemonic = false;
        }

        private void ShowLabel()
        {
            // Uses the grid's rendering mode, so the text measured and drawn here matches what the
            // cell shows.
            Label.UseCompatibleTextRendering = _flex.UseCompatibleTextRendering;
            HitTestInfo hti = _flex.HitTest();
            int r = hti.Row;
            int c = hti.Column;

            // A negative row or column means the mouse is not over a cell; a pressed mouse button
            // or an open editor also suppresses the label.
            if (r < 0 || c < 0 || Control.MouseButtons != MouseButtons.None || _flex.Editor != null)
            {
                Visible = false;
                return;
            }
            if (!_flex.CanFocus)
            {
                Visible = false;
                return;
            }
            // Same cell, already showing, no delay: the current label is kept instead of being
            // measured again on each mouse move.
            if (r == _ptCell.Y && c == _ptCell.X && Visible && CellLabelDelay == 0)
            {
                return;
            }
            // Stored as (column, row) in X and Y.
            _ptCell = new Point(c, r);

            // Cells with a check box get no label.
            if (_flex.GetCellCheck(r, c) != CheckEnum.None)
            {
                Visible = false;
                return;
            }

            String text = String.Empty;
            // When cells are owner drawn or a renderer is set, the owner-draw handler runs with an
            // empty rectangle so it can replace the text. The label shows whatever text the
            // handler leaves in the event args.
            if (_flex.DrawMode == DrawModeEnum.OwnerDraw || _flex.GetRenderer() != null)
            {
                using (Graphics g = _flex.CreateGraphics())
                {
                    Image img = null;
                    text = _flex.GetDataDisplay(r, c, out img, out CheckEnum chk);
                    CellStyle cellstyle = new CellStyle(_flex.GetStyleDisplay(r, c));
                    var ea = new OwnerDrawCellEventArgs(_flex, g, r, c, cellstyle, Rectangle.Empty, text, img);

                    _flex.OnOwnerDrawCellInternal(ea);
                    text = ea.Text;
                }
            }
            else
            {
                text = _flex.GetDataDisplay(r, c);
            }

            if (text.Length == 0)
            {
                Visible = false;
                return;
            }

            Rectangle rc = _flex.GetCellRect(r, c, false);
            CellStyle cs = _flex.GetCellStyleDisplay(r, c);
            // Only horizontal text is measured here, so vertical text gets no label.
            if (cs.TextDirection != TextDirectionEnum.Horizontal)
            {
                Visible = false;
                return;
            }

            // Only the vertical part of the cell alignment is kept; horizontally the text always
            // starts at the reading edge. For example, RightCenter becomes MiddleLeft, or
            // MiddleRight when the grid is right-to-left.
            switch (cs.TextAlign)
            {
                case TextAlignEnum.GeneralBottom:
                case TextAlignEnum.LeftBottom:
                case TextAlignEnum.CenterBottom:
                case TextAlignEnum.RightBottom:
                    Label.TextAlign = _flex.Rtl ? ContentAlignment.BottomRight : ContentAlignment.BottomLeft;
                    break;
                case TextAlignEnum.GeneralCenter:
                case TextAlignEnum.LeftCenter:
                case TextAlignEnum.CenterCenter:
                case TextAlignEnum.RightCenter:
                    Label.TextAlign = _flex.Rtl ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
                    break;
                default:
                    Label.TextAlign = _flex.Rtl ? ContentAlignment.TopRight : ContentAlignment.TopLeft;
                    break;
            }
            Font = cs.Font;
            Label.Text = text;

            // With word wrap the cell may already show every line: if the wrapped height at the
            // cell width fits within the cell height, no text is hidden.
            if (cs.WordWrap) // check wordwrapping
            {
                using (Graphics g = CreateGraphics())
                {
                    int ItemHeight = cs._style.GetHeight(g, rc.Width, text);
                    if (rc.Height >= ItemHeight)
                    {
                        Visible = false;
                        return;
                    }
                }
            }

            rc = cs.GetContentRectangle(rc);

            // skip left part of text when it is scrolled out of view (tree).
            int indent = _flex.Tree.GetCellIndent(r, c);
            // In a tree column the text follows an indent. When the content rectangle starts less
            // than 12 pixels right of the displayed cell's left edge, it is recomputed as the text
            // rectangle and narrowed by the indent (and shifted right unless right-to-left). Only
            // the width left for text is then compared.
            if (indent > 0 && rc.Width > 12)
            {
                Rectangle rcCell = _flex.GetCellRectDisplay(r, c, false, false);
                if ((rc.X - rcCell.X) < 12)
                {
                    rc = cs._style.GetTextRectangle(rc, null);
                    if (!_flex.Rtl)
                    {
                        rc.X += indent;
                    }
                    rc.Width -= indent;
                }
            }

            Size sizeText = GetLabelSize(rc, cs, r, c);

            // allow small difference between the size (error in ~2 pts)
            if (sizeText.Width <= rc.Width && sizeText.Height <= (rc.Height + 2))
            {
                Visible = false;
                return;
            }

            // Right-to-left labels grow leftward so their right edge stays on the cell: with a
            // cell 80 wide and text 120 wide, X moves 40 pixels left.
            if (_flex.Rtl && sizeText.Width > rc.Width)
            {
                rc.X -= sizeText.Width - rc.Width;
            }
            // The popup is never smaller than the cell in either direction.
            rc.Width = Math.Max(rc.Width, sizeText.Width);
            rc.Height = Math.Max(rc.Height, sizeText.Height);

            // set location to grid
            Control top = _flex.TopLevelControl;
            // The popup is placed in screen coordinates; without a top-level control the rectangle
            // stays in grid client coordinates.
            if (top != null)
            {
                rc = _flex.RectangleToScreen(rc);
            }
            // The label takes the unpadded size, and Inflate(1, 1) then makes the popup 2 pixels
            // wider and taller, leaving a 1-pixel margin.
            Label.Size = rc.Size;
            rc.Inflate(1, 1);
            Bounds = rc;

            // Makes the form the popup's owner window, so the popup stays above that form.
            if (top is Form && ((Form)top).IsHandleCreated)
            {
                Win32.SetWindowLong(Handle, Const.GWL_HWNDPARENT, ((Form)top).Handle);
            }
            ShowNoActivate();
        }

        /// <summary>
        /// Clips rc to the grid's client area and gives it at least one text line of height, which
        /// is the height of "a" less 2. Explicit line breaks are measured with TextRenderer or
        /// GDI+, whichever matches the rendering mode. Without word wrap or line breaks, the width
        /// comes from the label's auto size and the height stays as set.
        /// </summary>
        public Size GetLabelSize(Rectangle rc, CellStyle cs, int row, int col)
        {
            rc.Intersect(_flex.ClientRectangle);
            using (Graphics g = CreateGraphics())
            {
                var style = cs._style;

                var height1 = style.GetHeight(g, 32000, "a");
                height1 -= 2; // use smaller font height
                if (rc.Height < height1)
                {
                    rc.Height = height1;
                }

                bool isSizeSet = false;
                var txt = Label.Text;
                // If the text wraps taller than the rectangle (2-pixel tolerance), a 600-pixel
                // width is tried. If that is not shorter, height h at the cell width is kept.
                // Otherwise the width shrinks from 600 in 10-pixel steps and stops before the step
                // that would add a line. Text that fits on one line at 600 thus ends at the
                // narrowest tested width that is still one line high.
                if (cs.WordWrap && rc.Height > height1)
                {
                    isSizeSet = true;
                    int h = style.GetHeight(g, rc.Width, txt);
                    if (h > rc.Height + 2)
                    {
                        int h2 = style.GetHeight(g, 600, txt);
                        if (h2 >= h)
                        {
                            rc.Height = h;
                        }
                        else
                        {
                            rc.Height = h2;
                            rc.Width = 600;
                            while (rc.Width > 10)
                            {
                                h2 = style.GetHeight(g, rc.Width - 10, txt);
                                if (h2 > rc.Height)
                                {
                                    rc.Height = h2;
                                    break;
                                }
                                rc.Width -= 10;
                            }
                        }
                    }
                }

                // For text with line breaks, the larger of the measured and current sizes is kept
                // in each direction.
                if (txt.IndexOfAny(_breakChars) > -1)
                {
                    Size s;
                    if (!Label.UseCompatibleTextRendering)
                    {
                        s = TextRenderer.MeasureText(txt, Font, rc.Size, TextFormatFlags.WordBreak);
                    }
                    else
                    {
                        s = Size.Ceiling(g.MeasureString(txt, Font, rc.Width));
                    }
                    rc.Height = Math.Max(rc.Height, s.Height);
                    rc.Width = Math.Max(rc.Width, s.Width);
                    isSizeSet = true;
                }

                // AutoSize is on just long enough to read the single-line width, then off again so
                // the Label.Size set by ShowLabel holds.
                if (!isSizeSet)
                {
                    Label.AutoSize = true;
                    rc.Width = Label.Width;
                    Label.AutoSize = false;
                }
                return rc.Size;
            }
        }

        internal void ShowCellLabel()
        {
            if (CellLabelDelay == 0)
            {
                ShowLabel();
            }
            else if (_cellLabelTimer != null)
            {
                _cellLabelTimer.Start();
            }
        }

        /// <summary>
        /// Stopping the timer keeps a pending tick from showing the label after it has been hidden.
        /// </summary>
        internal void Hide()
        {
            if (_cellLabelTimer != null)
            {
                _cellLabelTimer.Stop();
            }
            HideWindow();
            Visible = false;
        }

        private void _cellLabelTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first, so each ShowCellLabel request fires a single tick.
            _cellLabelTimer.Stop();
            ShowLabel();
        }

        /// <summary>
        /// Detaches the tick handler and disposes the timer along with the popup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _cellLabelTimer != null)
            {
                _cellLabelTimer.Tick -= new EventHandler(_cellLabelTimer_Tick);
                _cellLabelTimer.Dispose();
                _cellLabelTimer = null;
            }
            base.Dispose(disposing);
        }

        static char[] _wrapChars = new char[] { '\n', '\r', ' ' };
        /// <summary>
        /// Explicit line breaks make GetLabelSize measure the text as several lines.
        /// </summary>
        static char[] _breakChars = new char[] { '\n', '\r' };
    }
}
