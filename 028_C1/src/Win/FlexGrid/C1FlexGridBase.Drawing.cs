/*
 * Paints the grid control by walking from the whole client area down to single cells. DrawGrid
 * first sets per-paint state: the themed-header flags, the selected-header flags and SkipBrush. It
 * then draws the scrollable rows, the fixed and frozen rows, the footers, the hidden-column masks
 * and the empty area past the last cell. DrawRow draws a row's scrollable columns inside a
 * narrowed clip, then its pinned columns. DrawCell gathers each cell's text, style, search match
 * and sparkline data, then handles editor buttons, check images, focus marks and auto-started
 * editing. DrawCellBody and DrawCellBase run the owner-draw, renderer and formatting hooks, tree
 * indents, outline buttons and header glyphs before StyleRender does the final style rendering.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.FlexGrid.Util.Styles;
using XpTheme = C1.Win.FlexGrid.Util.XpTheme;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Provides a base class from which you can derive your own grid classes.
    /// </summary>
    public abstract partial class C1FlexGridBase
    {
        // =================================================================================
        #region overrides

        void DrawGrid(PaintEventArgs e)
        {
            // check for column and row count
            if (Rows.Count == 0 || Cols.Count == 0)
            {
                // With no rows or no columns there are no cells to draw, so the whole client
                // rectangle gets the empty-area background and nothing else is painted.
                CellStyle es = Styles[CellStyleEnum.EmptyArea];
                e.Graphics.FillRectangle(es.BackColorBrush, ClientRectangle);
                return;
            }

            // Both flags are reset on every paint and raised only when XP theming is on and no
            // Theme object is set. StyleRender, DrawButtonBar and DrawOutlineButton read them
            // later in the same paint.
            _themedRowHeaders = _themedColHeaders = false;
            if (XpTheme.Enabled && this.Theme == null)
            {
                switch (_themedHeaders)
                {
                    // Auto themes both header kinds, but only when the control's border style is
                    // the XP-themes style; the other values pick rows, columns or both regardless
                    // of border style.
                    case ShowThemedHeadersEnum.Auto: if (BorderStyle == Util.BaseControls.BorderStyleEnum.XpThemes) _themedRowHeaders = _themedColHeaders = true; break;
                    case ShowThemedHeadersEnum.Rows: _themedRowHeaders = true; break;
                    case ShowThemedHeadersEnum.Columns: _themedColHeaders = true; break;
                    case ShowThemedHeadersEnum.Both: _themedRowHeaders = _themedColHeaders = true; break;
                }
            }

            // A selected-header style counts as in use as soon as it defines any style element.
            _invColHeaders = Styles.SelectedColumnHeader.DefinedElements != StyleElementFlags.None;
            _invRowHeaders = Styles.SelectedRowHeader.DefinedElements != StyleElementFlags.None;

            // The normal background brush is published only when double buffering is on and the
            // control's BackColor equals the Normal style's back color; otherwise SkipBrush is
            // null. It stays set only for the scrollable rows and is cleared before the fixed rows
            // are drawn.
            SkipBrush = DoubleBuffer && BackColor == Styles.Normal.BackColor ? Styles.Normal.BackColorBrush : null;

            // unpinned rows
            int firstDirtyRow = Rows.Fixed + Rows.Frozen;
            // The scrollable range starts after the fixed and frozen rows and is clamped to the
            // rows on screen. For example, with Fixed=1, Frozen=2, TopRow=5, BottomRow=20 and 15
            // rows, rows 5 through 14 are drawn here and rows 0 through 2 in the later loop.
            int firstRow = Math.Max(firstDirtyRow, TopRow);
            int lastRow = Math.Min(BottomRow, Rows.Count - 1);
            
            // The clip is saved so that the fixed rows drawn next start from the same clip the
            // paint began with. The saved region is disposed once it has been assigned back.
            Region oldClip = e.Graphics.Clip;
            for (int r = firstRow; r <= lastRow; r++)
                DrawRow(e, r);
            e.Graphics.Clip = oldClip;
            oldClip.Dispose();

            // restore fixed rows
            SkipBrush = null;
            // Fixed and frozen rows are drawn after the scrollable ones, so they end up on top
            // wherever the two overlap.
            for (int r = 0; r < firstDirtyRow; r++)
                DrawRow(e, r);

            // paint footers:
            if (this.Footers.HasFixed)
            {
                // Footer rows are drawn by their index in the main row collection, through the
                // same DrawRow path as ordinary rows.
                foreach(Row row in Footers.Rows)
                {
                    DrawRow(e, row.Index);
                }
            }
            // fill area at bottom-right:
            // rc => entire client area
            Rectangle rc = ClientRectangle;
            // The display rectangle of the bottom-right cell marks where the cell area ends. Its
            // Bottom and Right (or X in right-to-left layout) bound the empty strips filled below.
            Rectangle rc2 = GetCellRectDisplay(Rows.Count - 1, Cols.Count - 1, false, false);

            //Draw mask for hidden columns
            if (_gridModel.ShowHiddenColumns && Rows.Count > 0)
            {
                // Masks are drawn for the visible scrollable columns and then for every fixed and
                // frozen column, each reaching down to the bottom of the cell area.
                int masterfirstCol = LeftCol;
                int masterlastCol = RightCol;

                //Draw mask for hidden scrollable area
                if (masterfirstCol > -1 && masterlastCol > -1)
                {
                    for (int c = masterfirstCol; c <= masterlastCol; c++)
                        DrawHiddenMask(e, c, rc2.Bottom);
                }

                //Draw mask for hidden columns area
                int masterfirstFixedCol = Cols.Fixed + Cols.Frozen;
                for (int c = 0; c < masterfirstFixedCol; c++)
                    DrawHiddenMask(e, c, rc2.Bottom);

            }

            // rc1 is the strip below the last row across the full width. rc3 is the strip beside
            // the last column, on the right, or on the left in right-to-left layout, from the top
            // down to the cells' bottom. For example, with a 500x400 client and a last cell at
            // X=300, Y=250, width 80, height 20: rc1=(0,270,500,130) and rc3=(380,0,120,270).
            Rectangle rc1 = new Rectangle(0, rc2.Bottom, rc.Width, rc.Bottom - rc2.Bottom);
            Rectangle rc3 = new Rectangle(Rtl ? 0 : rc2.Right, 0, Rtl ? rc2.X : rc.Right - rc2.Right, rc2.Bottom);
            if (rc1.Height > 0 || rc3.Width > 0)
            {
                CellStyle style = Styles[CellStyleEnum.EmptyArea];
                Brush br = style.BackColorBrush, brBorder = style.BorderBrush;
                int borderWidth = style.Border.Width;

                // fill vertical area first
                if (rc3.Width > 0)
                {
                    e.Graphics.FillRectangle(br, rc3);
                    if (brBorder != null && borderWidth > 0)
                    {
                        BorderDirEnum bdir = style.Border.Direction;
                        if (bdir == BorderDirEnum.Both || bdir == BorderDirEnum.Vertical)
                        {
                            // The vertical border line sits on the strip edge that touches the
                            // cells: rc3.X in left-to-right layout, rc3.Right in right-to-left. It
                            // is extended by borderWidth so it meets the horizontal border at the
                            // corner.
                            int inflate = Rtl ? rc3.Right : rc3.X;
                            e.Graphics.FillRectangle(brBorder, inflate, 0, borderWidth, rc2.Bottom + borderWidth);
                        }
                    }
                }

                // fill horizontal area
                if (rc1.Height > 0)
                {
                    e.Graphics.FillRectangle(br, rc1);
                    if (brBorder != null && borderWidth > 0)
                    {
                        BorderDirEnum bdir = style.Border.Direction;
                        if (bdir == BorderDirEnum.Both || bdir == BorderDirEnum.Horizontal)
                        {
                            // The horizontal border covers only the width under the cells, not the
                            // vertical strip: it starts at 0, or at rc2.X in right-to-left layout,
                            // and is rc.Width minus rc3.Width wide.
                            e.Graphics.FillRectangle(brBorder, Rtl ? rc2.X : 0, rc2.Bottom, rc.Width - rc3.Width, borderWidth);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints the area corresponding to a grid row.
        /// </summary>
        /// <param name="e">The PaintEventArgs passed to the OnPaint event.</param>
        /// <param name="row">Index of the row being repainted.</param>
        /// <remarks>
        /// You can override this method to draw cells and other elements not in rows,
        /// such as the area between rows.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void DrawRow(PaintEventArgs e, int row)
        {
            // control must not be empty and row must be visible
            if (row >= Rows.Count || row < 0) return;
            // Rows whose display height is zero (hidden or collapsed) are skipped entirely, as are
            // all rows when there are no columns.
            if (Cols.Count == 0 || Rows[row].HeightDisplay == 0) return;

            // exclude frozen cells from clip region
            Region oldClip = e.Graphics.Clip;
            // Narrowing the clip to the scrollable rectangle keeps scrolled cells from painting
            // over the pinned columns, which are drawn afterwards without this clip.
            e.Graphics.IntersectClip(BuildScrollableRectangle(1, 0));

            // unpinned columns
            int firstCol = LeftCol;
            int lastCol = RightCol;
            // LeftCol and RightCol are checked against -1, which this code treats as meaning no
            // scrollable column is on screen.
            if (firstCol > -1 && lastCol > -1)
            {
                for (int c = firstCol; c <= lastCol; c++)
                {
                    DrawCell(e, row, c);
                }
            }

            // restore clip region
            e.Graphics.Clip = oldClip;
            oldClip.Dispose();

            // pinned columns:
            Brush br = SkipBrush;
            // SkipBrush is cleared while pinned cells are drawn so that their background is always
            // painted. It is put back at the end so the next scrollable row still sees it.
            if (br != null) SkipBrush = null; // don't skip frozen background
            for (int c = 0; c < Cols.Fixed + Cols.Frozen; c++)
            {
                DrawCell(e, row, c);
            }
            // The watermark is drawn for a new row that is not in the selection. It spans the
            // horizontal extent of the scrollable area, using the height and top of the row's
            // first cell.
            if (!String.IsNullOrEmpty(NewRowWatermark) && Rows[row].IsNew && !Selection.ContainsRow(row))
            {
                Rectangle rc = GetCellRectDisplay(row, 0);
                Rectangle rcScroll = GetScrollableRectangle(false);
                rcScroll.Y = rc.Y;
                rcScroll.Height = rc.Height;
                Styles.NewRow.Render(e.Graphics, rcScroll, NewRowWatermark);
            }
            SkipBrush = br;
        }

        /// <summary>
        /// Paints the area corresponding to a grid cell.
        /// </summary>
        /// <param name="e">The PaintEventArgs passed to the OnPaint event.</param>
        /// <param name="row">Index of the row that contains the cell.</param>
        /// <param name="col">Index of the column that contains the cell.</param>
        /// <returns>
        /// Index of the column that contains the cell.
        /// </returns>
        /// <remarks>
        /// <para>You can override this method to paint cells with custom renderings,
        /// but normally it's easier to override the 
        /// <see cref="C1FlexGridBase.OnOwnerDrawCell(OwnerDrawCellEventArgs)"/> method.
        /// </para>
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual int DrawCell(PaintEventArgs e, int row, int col)
        {
            // don't draw empty rectangles
            Rectangle rc = GetCellRectDisplay(row, col);
            // The method always returns the column it was given, whether or not anything was
            // painted.
            Rectangle recClip = ClientRectangle;
            // Cells with zero width, or lying wholly left or right of the client area, are skipped
            // before any data or style is fetched.
            if (rc.Width == 0 || (rc.Left > recClip.Right) || (rc.Right < recClip.Left))
                return col;

            // if in non-visible part of the screen, or not dirty then get out of here
            if (!e.Graphics.IsVisible(rc))
                return col;

            // IsDirty decides whether this rectangle needs repainting in the current paint. Cells
            // it rejects keep their previous pixels.
            if (!IsDirty(rc))
                return col;

            // draw content
            Image img;
            CheckEnum chk;
            // The display text also yields an image and a check state through out parameters; all
            // three are passed on to rendering.
            string str = GetDataDisplay(row, col, out img, out chk);

            Style s = GetStyleDisplay(row, col);

            // Search
            int startSearchIndex = -1;
            // The search helper returns the text to highlight and, through startSearchIndex, where
            // it starts. -1 is the value used when there is no match position.
            string search = GetSearchDisplay(str, row, col, out startSearchIndex);

            Sparkline sp = null;
            if (Cols[col].ShowSparkline)
            {
                sp = Cols[col].Sparkline;
                // The sparkline is fed the raw cell value from GetData rather than the formatted
                // display string. The Sparkline object belongs to the column and is shared, so its
                // Data is overwritten for each cell drawn.
                sp.Data = GetData(row, col);
            }
            DrawCell(e.Graphics, row, col, s, rc, str, search, startSearchIndex, img, chk, sp);
            return col;
        }

        internal void DrawCell(Graphics g, int row, int col, Style s, Rectangle rc, string str, string search, int startSearchIndex, Image img, CheckEnum chk, Sparkline sparkline)
        {
            // The sparkline path is used only for a scrollable cell that is not being edited.
            // Fixed cells and the cell in edit mode go through the normal path even when their
            // column shows sparklines.
            if (sparkline == null || IsCellEditing(row, col) || Rows.IsFixed(row))
            {
                // The cursor state is captured before the editor type is queried, so that a change
                // caused by an event raised during that query can be detected below.
                bool fInitialCursorCell = IsCellCursor(row, col);

                // get all the pieces in place
                Rectangle rcButton = Rectangle.Empty;
                Rectangle rcEditor = rc;
                EditorTypeEnum et = EditorTypeEnum.None;
                if (ShowCellEditorButtons(row, col) && CellHasEditor(row, col))
                {
                    et = EditHandler.GetEditorType(row, col);
                    // Only check-box, command and toggle editors carve a button rectangle out of
                    // the cell. rcEditor keeps the full rectangle for the border drawn later.
                    if (et == EditorTypeEnum.Checkbox || et == EditorTypeEnum.CommandLink || et == EditorTypeEnum.CommandButton || et == EditorTypeEnum.ToggleSwitch || et == EditorTypeEnum.ToggleLink)
                    {
                        // make sure no editor was launched in a change event
                        if (fInitialCursorCell != IsCellCursor(row, col))
                        {
                            // If the cursor cell changed while getting the editor type, this paint
                            // is abandoned and the whole control is invalidated, so it is redrawn
                            // from the new state.
                            Invalidate();
                            return;
                        }
                        // get button rectangle, remove button from cell
                        rcButton = EditHandler.GetButtonRect(rc, s);
                        // The button width comes off the cell's right side. In right-to-left
                        // layout X also moves right, so the button takes the left side instead.
                        rc.Width -= rcButton.Width;
                        if (Rtl) rc.X += rcButton.Width;
                    }
                }

                // if the config object provides an image for
                // display in check boxes, use that instead
                Image imgChk = GetCheckImage(chk, s);
                // When the style supplies a check image it replaces the cell image. For cells that
                // are check boxes the text is also dropped so the two do not overlap.
                if (imgChk != null)
                {
                    img = imgChk;
                    // don't show text for boolean cells because the check image will overlap it normally
                    if (IsCellCheckBox(row, col))
                        str = null;
                }

                // draw cell body
                DrawCellBody(g, row, col, s, rc, str, search, startSearchIndex, img, null);

                // draw borders for frozen cells
                DrawFrozenEdges(g, row, col, rc);

                // draw focus rectangle
                DrawFocusedCellRectangle(g, row, col, s, rc, img);

                // draw editor button
                DrawCellEditorButton(g, row, col, s, rcEditor, rcButton, et);

                // start editing cell-under-cursor if settings allow it
                if (fInitialCursorCell && Focused && _editHandler.Editor == null && !GetEditOption(EditFlags.EditOnRequest))
                {
                    // The editor is activated for the focused cursor cell unless editing waits for
                    // an explicit request. If an editor now exists, the control is invalidated so
                    // it repaints with the editor in place.
                    _editHandler.EnsureEditorActive();

                    if (_editHandler.Editor != null)
                    {
                        Invalidate();
                        return;
                    }
                }
            }

            // draw sparkline 
            else
            {
                DrawCellBody(g, row, col, s, rc, str, search, startSearchIndex, img, sparkline);
            }
        }

        private void DrawFocusedCellRectangle(Graphics g, int row, int col, Style s, Rectangle rc, Image img)
        {
            // The focus mark is drawn only on the cursor cell of a focused grid, for a focus style
            // other than None, and never on fixed cells.
            if (IsCellCursor(row, col) && Focused && _focusRect != FocusRectEnum.None && !IsCellFixed(row, col))
            {
                // shrink rectangle by borders and padding
                rc = s.GetContentRectangle(rc);

                // don't paint over node bullets
                int indent = _gridModel.Tree.GetCellIndent(row, col);
                // On tree cells wider than the minimum glyph size, the rectangle shrinks to the
                // text area and then by the tree indent, so the mark stays clear of the node
                // glyphs. In right-to-left layout only the width shrinks, because the indent is on
                // the right.
                if (indent > 0 && rc.Width > c_minimumGlyphImageSize)
                {
                    rc = s.GetTextRectangle(rc, img);
                    if (!Rtl) rc.X += indent;
                    rc.Width -= indent;
                }
                DrawFocusRect(g, rc, _focusRect);
            }
        }

        private void DrawCellEditorButton(Graphics g, int row, int col, Style s, Rectangle rc, Rectangle rcBtn, EditorTypeEnum et)
        {
            // A zero-width button rectangle means no button was carved out in DrawCell, so nothing
            // is drawn, not even the border.
            if (rcBtn.Width > 0)
            {
                // button state depends on flat style
                ButtonState flags = _flatStyle ? ButtonState.Flat : ButtonState.Normal;

                // draw cell border
                s.Render(g, rc, string.Empty, null, RenderFlags.Border);

                // draw button
                switch (et)
                {
                    // These editor types have no button graphic here. Only the cell border above
                    // is drawn over their full rectangle.
                    case EditorTypeEnum.Checkbox:
                    case EditorTypeEnum.CommandLink:
                    case EditorTypeEnum.CommandButton:
                    case EditorTypeEnum.ToggleLink:
                    case EditorTypeEnum.ToggleSwitch:
                        break;
                    case EditorTypeEnum.DropDown:
                    case EditorTypeEnum.DatePicker:
                    case EditorTypeEnum.DatePickerNullable:
                        // Drop-down and date editors show no combo button while the cell is being
                        // edited.
                        if (IsCellEditing(row, col))
                            break;
                        DrawComboButton(g, rcBtn, flags);
                        break;
                    case EditorTypeEnum.PopUp:
                    case EditorTypeEnum.PopEdit:
                        DrawButton(g, rcBtn, flags);
                        Style styleGlyph = GridModel._glyphStyle;

                        // A pop-up button shows CellButtonImage when one is set, otherwise an
                        // ellipsis, drawn with the shared glyph style.
                        if (CellButtonImage != null)
                            styleGlyph.Render(g, rcBtn, CellButtonImage);
                        else
                            styleGlyph.Render(g, rcBtn, "...");

                        break;
                }
            }
        }

        internal void DrawFrozenEdges(Graphics g, int row, int col, Rectangle rc)
        {
            // bottom border for frozen rows
            if (Rows.Frozen > 0)
            {
                // Hidden frozen rows are skipped backwards to find the last visible one, stopping
                // at the first frozen row. For example, with Fixed=1 and Frozen=3 the start is row
                // 3; if rows 3 and 2 are hidden, the line goes under row 1.
                int lastFrozenRow = Rows.Fixed + Rows.Frozen - 1;
                while (!Rows[lastFrozenRow].Visible && lastFrozenRow > Rows.Fixed)
                {
                    lastFrozenRow--;
                }
                if (row == lastFrozenRow)
                {
                    CellStyle style = Styles[CellStyleEnum.EmptyArea];
                    if (style.BorderBrush != null)
                    {
                        // A one-pixel line is drawn along the cell's bottom edge with the
                        // empty-area border brush. It is one pixel wider than the cell so adjacent
                        // lines join.
                        g.FillRectangle(style.BorderBrush, rc.X, rc.Bottom - 1, rc.Width + 1, 1);
                    }
                }
            }

            // right border for frozen columns
            if (Cols.Frozen > 0)
            {
                int lastFrozenCol = Cols.Fixed + Cols.Frozen - 1;
                // Hidden frozen columns are walked back the same way, so the divider lands on the
                // last visible frozen column.
                while (!Cols[lastFrozenCol].Visible && lastFrozenCol > Cols.Fixed)
                {
                    lastFrozenCol--;
                }
                if (col == lastFrozenCol)
                {
                    CellStyle style = Styles[CellStyleEnum.EmptyArea];
                    if (style.BorderBrush != null)
                    {
                        // in RTL mode draw it on the left margin
                        int x = Rtl ? rc.X : rc.Right - 1;
                        g.FillRectangle(style.BorderBrush, x, rc.Y, 1, rc.Height);
                    }
                }
            }
        }

        void DrawFocusRect(Graphics g, Rectangle rc, FocusRectEnum focus)
        {
            switch (focus)
            {
                    // Light draws one dotted system focus rectangle. Heavy draws a second one
                    // inset by a pixel inside the first.
                    case FocusRectEnum.Light: 
                    ControlPaint.DrawFocusRectangle(g, rc);
                    break;
                    
                case FocusRectEnum.Heavy:
                    ControlPaint.DrawFocusRectangle(g, rc);
                    rc.Inflate(-1, -1);
                    ControlPaint.DrawFocusRectangle(g, rc);
                    break;

                case FocusRectEnum.Solid:
                    // Width and height are reduced by one because DrawRectangle's outline extends
                    // one pixel past the rectangle's width and height. Without this, the right and
                    // bottom edges would fall outside the cell.
                    rc.Width--;
                    rc.Height--;
                    using (Pen p = new Pen(Styles.Highlight.BackColor)) g.DrawRectangle(p, rc);
                    break;

                case FocusRectEnum.Inset:
                    Win32.DrawBorder3D(g, rc, Border3DStyle.SunkenInner);
                    break;

                case FocusRectEnum.Raised:
                    Win32.DrawBorder3D(g, rc, Border3DStyle.RaisedOuter);
                    break;
            }
        }

        internal void DrawCellBody(Graphics g, int row, int col, Style s, Rectangle rc, string str, string search, int startSearchIndex, Image img, Sparkline sparkline)
        {
            // Cells go through the event path when owner draw is on, when a renderer exists, or
            // when cell formatting is active. Otherwise they are drawn straight from the style.
            bool drawManually = _drawMode == DrawModeEnum.OwnerDraw || GetRenderer() != null;

            // notify and check for cancel
            if (drawManually || IsCellFormatting) 
            {
                // Handlers get a new CellStyle built from the display style. Any style they set
                // comes back through StyleDisplay and is used below.
                CellStyle cs = new CellStyle(s);
                OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(this, g, row, col, cs, rc, str, search, startSearchIndex, img, sparkline);
                if(drawManually)
                {
                    OnOwnerDrawCellInternal(e);
                }
                // CellFormatting is raised only if owner draw did not already mark the cell
                // handled.
                if (IsCellFormatting && !e.Handled)
                {
                    OnCellFormatting(e);
                }

                // A handled cell is treated as fully drawn by the handler, so no default rendering
                // follows.
                if (e.Handled)
                    return;

                // copy possibly modified values
                str = e.Text;
                // Text, image and style may have been replaced by the handlers; sparkline and
                // search values are passed on unchanged.
                img = e.Image;
                s = e.StyleDisplay;
            }

            DrawCellBase(g, row, col, s, rc, str, search, startSearchIndex, img, DrawCellFlags.All, sparkline);
        }

        internal void OnOwnerDrawCellInternal(OwnerDrawCellEventArgs e)
        {
            // _inOwnerDraw stays true while user and renderer callbacks run, and is reset
            // afterwards.
            _inOwnerDraw = true;
            if (DrawMode == DrawModeEnum.OwnerDraw)
                OnOwnerDrawCell(e);

            // The renderer runs only when the owner-draw handler did not handle the cell and the
            // call is not for measuring.
            if (!e.Handled && !e.Measuring)
            {
                C1FlexGridRenderer renderer = GetRenderer();
                if (renderer != null)
                    renderer.OnDrawCell(this, e);
            }
            _inOwnerDraw = false;
        }

        /// <summary>
        /// Draws a cell's content and background.
        /// </summary>
        /// <param name="g">Graphics object that renders the cell.</param>
        /// <param name="row">Index of the row that contains the cell.</param>
        /// <param name="col">Index of the column that contains the cell.</param>
        /// <param name="s">Style to apply to the cell.</param>
        /// <param name="rc">Cell rectangle.</param>
        /// <param name="str">Cell text content.</param>
        /// <param name="img">Cell image content.</param>
        /// <param name="flags">Flags that determine whether to draw the background, content, border, clip area, etc.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void DrawCellBase(System.Drawing.Graphics g, int row, int col, C1.Win.FlexGrid.Util.Styles.Style s, System.Drawing.Rectangle rc, string str, System.Drawing.Image img, DrawCellFlags flags)
        {
            // This public overload draws without search highlight or sparkline, passing null, -1
            // and null.
            DrawCellBase(g, row, col, s, rc, str, null, -1, img, flags, null);
        }

        /// <summary>
        /// Draws a cell's content and background.
        /// </summary>
        /// <param name="g">Graphics object that renders the cell.</param>
        /// <param name="row">Index of the row that contains the cell.</param>
        /// <param name="col">Index of the column that contains the cell.</param>
        /// <param name="s">Style to apply to the cell.</param>
        /// <param name="rc">Cell rectangle.</param>
        /// <param name="str">Cell text content.</param>
        /// <param name="search">Cell search text content.</param>
        /// <param name="startSearchIndex">Cell start search index.</param>
        /// <param name="img">Cell image content.</param>
        /// <param name="flags">Flags that determine whether to draw the background, content, border, clip area, etc.</param>
        /// <param name="sparkline">Sparkline info</param>
        internal void DrawCellBase(Graphics g, int row, int col, Style s, Rectangle rc, string str, string search, int startSearchIndex, Image img, DrawCellFlags flags, Sparkline sparkline)
        {
            // Sparkline cells bypass tree, glyph and column-picker handling and go straight to
            // StyleRender at the end.
            if (sparkline == null)
            {
                // don't draw the content of the cell being edited
                if (IsCellEditing(row, col))
                    flags &= ~DrawCellFlags.Content;

                // draw tree indent and bullets, get new cell rectangle
                int nIndent = Rows[row].IsFooter ? 0 : this.Tree.TreeWidth(col);

                //Button corner where Outline bar meets column header 
                //should never be rendered themed (Painting Artifact)
                //Paint over it in Normal column header style
                if (row == 0 && Rows.Fixed > 0 && nIndent > 0 && _gridModel.Tree.IsFlagSet(TreeStyleFlags.ButtonBar))
                {
                    // In the top-left header cell of a tree column with a button bar, the outline
                    // buttons are drawn and all draw flags are then cleared. The trailing
                    // StyleRender call therefore paints nothing more for that cell.
                    rc = DrawButtonBar(g, row, col, s, flags, rc, str, img);
                    flags &= ~DrawCellFlags.All;
                }
                else if (nIndent > 0 && rc.Width > c_minimumGlyphImageSize)
                {
                    // Node glyphs are drawn in data rows, and also in fixed rows when subtotals
                    // sit above the data.
                    if (row >= Rows.Fixed || SubtotalPosition == SubtotalPositionEnum.AboveData)
                    {
                        // draw node glyph
                        var node = Rows[row].Node;
                        if (node != null && node.Level >= 0)
                        {
                            // draw node cell
                            int nIndentLevel = (node.Level + 1) * _gridModel.Tree.Indent;
                            Margins m = (Margins)s.GetAttribute("Padding");
                            m.Left = m.Left +nIndentLevel;
                            StyleRender(g, row, col, s, rc, str, search, startSearchIndex, img, flags, null);
                            m.Left = m.Left - nIndentLevel;

                            // The node glyph is drawn over the rendered cell, and no header glyphs
                            // are processed for tree cells.
                            _gridModel.Tree.DrawNode(this, g, rc, node, row);
                            return;
                        }
                    }
                }

                // The sort glyph goes to the top position when ShowSortPosition is Top. It also
                // does so on Auto when filtering or pinning is enabled, because those glyphs then
                // occupy the right side.
                bool repositionSortImg = (ShowSortPosition == ShowSortPositionEnum.Top
                                            || (ShowSortPosition == ShowSortPositionEnum.Auto &&
                                                    (AllowFiltering || _allowPinning != 0)));
                Image imgLeft;
                Image imgRight;
                Image imgSort;
                Image imgExpression;
                Image imgPin;
                Image imgDetails;
                if (GetCellGlyphs(row, col, rc, out imgLeft, out imgRight, out imgSort, out imgExpression, out imgPin, out imgDetails))
                {
                    // adjust padding to avoid overlap
                    int dcIndex = MultiRow.GetDataColumnIndex(row, col);
                    Margins margins = (Margins)s.GetAttribute("Padding");
                    // A copy of the padding is kept so the in-place changes below can be undone
                    // after rendering.
                    Margins p0 = (Margins)margins.Clone();
                    if (imgLeft != null)
                    {
                        if (Rtl)
                        {
                            margins.Right += imgLeft.Width;
                        }
                        else
                            margins.Left += imgLeft.Width;
                    }
                    if (imgRight != null)
                    {
                        if (Rtl)
                            margins.Left += imgRight.Width;
                        else
                            margins.Right += imgRight.Width;
                    }
                    if (imgSort != null && !repositionSortImg)
                    {
                        margins.Right += imgSort.Width;
                    }

                    if(imgExpression != null && !Rtl)
                    {
                        margins.Right += imgExpression.Width;
                    }

                    if(imgPin != null && !Rtl)
                    {
                        margins.Right += imgPin.Width;
                    }

                    // draw empty cell
                    StyleRender(g, row, col, s, rc, str, search, startSearchIndex, img, flags, null);

                    // restore padding
                    margins.Left = p0.Left;
                    // Only Left and Right are restored, because those are the only sides changed
                    // above.
                    margins.Right = p0.Right;

                    // draw images
                    Style st = GridModel._glyphStyle;
                    if (imgLeft != null)
                    {
                        // The left glyph is drawn at the cell's left edge, at its own width and
                        // the full cell height.
                        Rectangle rcImg = rc;
                        rcImg.Width = imgLeft.Width;
                        st.Render(g, rcImg, imgLeft);
                        rcImg.X += imgLeft.Width;
                    }
                    if (imgRight != null)
                    {
                        Rectangle rcImg = rc;
                        // The right glyph is right-aligned to the cell's edge.
                        rcImg.X = rcImg.Right - imgRight.Width;
                        rcImg.Width = imgRight.Width;
                        st.Render(g, rcImg, imgRight);
                        rcImg.Width = 0;
                    }

                    if (imgExpression != null)
                    {
                        Rectangle rcImg = rc;
                        if (Rtl)
                        {
                            rcImg.X = rcImg.X + (imgLeft != null ? imgLeft.Width : 4); //4 = default padding
                        }
                        else
                        {
                            // In left-to-right layout the expression glyph sits just inside the
                            // right glyph. For example, with rc.X=100, width 120 and 16-pixel
                            // glyphs it lands at X=188. In right-to-left layout it follows the
                            // left glyph, or a 4-pixel default padding.
                            rcImg.X = rcImg.Right - (imgRight != null ? imgRight.Width : 0) - imgExpression.Width;
                        }
                        rcImg.Width = imgExpression.Width;
                        st.Render(g, rcImg, imgExpression);
                        rcImg.Width = 0;
                    }
                    if (imgPin != null)
                    {
                        Rectangle rcImg = rc;
                        if (Rtl)
                        {
                            rcImg.X = rcImg.X + (imgLeft != null ? imgLeft.Width : 4) + (imgExpression != null ? imgExpression.Width : 0); //4 = default padding
                        }
                        else
                        {
                            // The pin glyph sits further inward than the expression glyph. With
                            // the same numbers as above it lands at X=172.
                            rcImg.X = rcImg.Right - (imgRight != null ? imgRight.Width : 0) - (imgExpression != null ? imgExpression.Width : 0) - imgPin.Width;
                        }
                        rcImg.Width = imgPin.Width;
                        st.Render(g, rcImg, imgPin);
                        rcImg.Width = 0;
                    }
                    if(imgDetails != null)
                    {
                        Rectangle rcImg = rc;
                        if (Rtl)
                        {
                            // In right-to-left layout the details glyph is centered in the cell.
                            // For example, with rc.X=100, width 120 and a 16-pixel glyph:
                            // 220-16-52 gives X=152.
                            rcImg.X = rcImg.Right - imgDetails.Width - (rcImg.Width - imgDetails.Width) / 2;
                            rcImg.Width = imgDetails.Width;
                            st.Render(g, rcImg, imgDetails);
                            rcImg.Width = 0;
                        }
                        else
                        {
                            rcImg.X = (rc.Width - imgDetails.Width) / 2;
                            rcImg.Width = imgDetails.Width;
                            st.Render(g, rcImg, imgDetails);
                            rcImg.X += imgDetails.Width;
                        }
                    }
                    
                    // draw sort sign and sort position
                    if (imgSort != null)
                    {
                        Rectangle rcImg = rc;
                        string sortNumStr = null;
                        Style sortPositionStyle = null;
                        Rectangle rcSortPosition = Rectangle.Empty;
                        int rcSortPositionWidth = -1;
                        int rcSortPositionHeight = -1;

                        if(_sortColumnIndexes != null && _sortColumnIndexes.Count > 1)
                        {
                            // The 1-based position of this data column in the multi-column sort
                            // list. It is shown only when more than one column is sorted and this
                            // column is among them.
                            var n = _sortColumnIndexes.IndexOf(dcIndex) + 1;
                            if (n > 0)
                            {
                                sortNumStr = n.ToString();
                                sortPositionStyle = s.DeepClone(false);
                                Font f = s.GetAttribute("Font") as Font;
                                sortPositionStyle.SetAttribute("AlignHorz", AlignHorzEnum.Center, false);
                                sortPositionStyle.SetAttribute("AlignVert", AlignVertEnum.Center, false);
                                if (f != null)
                                {
                                    // sort image size was positioned and sized for font ~11, adjust position:
                                    f = new Font(f.FontFamily, (float)imgSort.Height + 3, f.Style, GraphicsUnit.Pixel, f.GdiCharSet, f.GdiVerticalFont);
                                    sortPositionStyle.SetAttribute("Font", f, false);
                                }
                            }
                        }

                        if(!string.IsNullOrEmpty(sortNumStr))
                        {
                            // if rendering in advance, we must have larger rectangle, otherwise it renders number as ... (for long fonts) and we don't see order numbers
                            rcSortPositionWidth = sortPositionStyle.GetWidth(g, sortNumStr);
                            rcSortPositionHeight = sortPositionStyle.GetHeight(g, rcSortPositionWidth, sortNumStr);
                            rcSortPosition = rcImg;
                        }

                        // adjust rc width to avoid overlap
                        if (repositionSortImg)
                        {
                            if (Rtl)
                            {
                                if (!rcSortPosition.IsEmpty)
                                {
                                    // At the top position the sort glyph moves half its width away
                                    // from the number, and the number sits just beside it. It is
                                    // raised by a quarter of its measured height to center it
                                    // against the glyph.
                                    rcImg.X += imgSort.Width / 2;
                                    rcSortPosition.X = rcImg.X - imgSort.Width;
                                }
                            }
                            else
                            {
                                if (!rcSortPosition.IsEmpty)
                                {
                                    rcImg.X -= imgSort.Width / 2;
                                    rcSortPosition.X = rcImg.X + imgSort.Width;
                                }
                            }

                            if (!rcSortPosition.IsEmpty)
                            {
                                // Correct position to center the image:
                                rcSortPosition.Y = rcImg.Y - (int)(rcSortPositionHeight / 4.0);
                                rcSortPosition.Height = rcSortPositionHeight;
                            }

                            rcImg.Height = imgSort.Height;
                        }
                        else
                        {
                            if (Rtl)
                            {
                                rcImg.X = rcImg.X + (imgLeft != null ? imgLeft.Width : 4);
                                if (!rcSortPosition.IsEmpty)
                                {
                                    rcImg.X += imgSort.Width / 2;
                                    rcSortPosition.X = rcImg.X - (imgSort.Width / 3 * 2);
                                }
                            }
                            else
                            {
                                // On the right side, the glyph's X steps back past itself, the
                                // right glyph (or a 4-pixel default) and the expression glyph. For
                                // example, with Right=220, an 8-pixel sort image, no right glyph
                                // and a 16-pixel expression, X=192.
                                rcImg.X = rcImg.Right - imgSort.Width - 
                                    (imgRight != null ? imgRight.Width : 4) - (imgExpression != null ? imgExpression.Width : 0); //default paddings
                                if (!rcSortPosition.IsEmpty)
                                {
                                    rcImg.X -= imgSort.Width / 2;
                                    // The number overlaps the glyph, starting two thirds of the
                                    // glyph width past its X. It is raised by a third of its
                                    // measured height.
                                    rcSortPosition.X = rcImg.X + imgSort.Width / 3 * 2;
                                }
                            }
                            if (!rcSortPosition.IsEmpty)
                            {
                                rcSortPosition.Y = rcImg.Y - (int)(rcSortPositionHeight / 3.0); // Center the image
                                rcSortPosition.Width = rcSortPositionWidth;
                            }
                            rcImg.Width = imgSort.Width;
                        }

                        if (!string.IsNullOrEmpty(sortNumStr))
                        {
                            sortPositionStyle.Render(g, rcSortPosition, sortNumStr, null, RenderFlags.Content);
                        }

                        st.Render(g, rcImg, imgSort);
                    }
                    // Once glyphs exist the cell is fully drawn here, so the column-picker check
                    // and the final StyleRender are skipped.
                    return;
                }

                // The top-left cell shows the column picker tool icon over its normal rendering
                // when the tool button is enabled.
                if (row == 0 && col == 0 && ColumnPickerInfo.ShowToolButton)
                {
                    StyleRender(g, row, col, s, rc, str, search, startSearchIndex, img, flags, null);
                    GridModel._glyphStyle.Render(g, rc, ColumnPickerToolIcon);
                    return;
                }
            }
            StyleRender(g, row, col, s, rc, str, search, startSearchIndex, img, flags, sparkline);
        }

        internal Rectangle DrawButtonBar(Graphics g, int row, int col, Style s, DrawCellFlags flags, Rectangle rc, string str, Image img)
        {
            // A deep copy of the style lets each outline button change alignment without touching
            // the header cell's style.
            Style sb = s.DeepClone(false);
            CellStyle csb = new CellStyle(sb);

            Rectangle rcOutline = Rectangle.Empty;
            string str1 = String.Empty;
            Image img1 = null;

            // Repaint combined area as regular column header
            if (!_themedColHeaders)
            {
                // Without theming the whole cell background is painted once in the normal header
                // style. The Background flag is then removed so the buttons and the cell text do
                // not repaint it.
                if (GetRenderer() == null && ((flags & DrawCellFlags.Background) != 0))
                    StyleRender(g, row, col, s, rc, null, null, -1, null, DrawCellFlags.Background, null);
                flags &= ~DrawCellFlags.Background;
            }

            // There is one numbered button per level plus a final "*" button. For example,
            // MaxNodeLevel 1 gives buttons "1", "2" and "*", so lastLevelIndex is 3.
            int maxLevel = _gridModel._rows.MaxNodeLevel + 1;
            int lastLevelIndex = maxLevel + 1;
            for (int i = 0; i <= maxLevel; ++i)
            {                
                // Alignment is set again on each pass because an owner-draw handler may have
                // replaced sb with its own style.
                sb.SetAttribute("AlignHorz", AlignHorzEnum.Center, false);

                rcOutline = Tree.GetButtonRect(rc, i, Rtl);
                str1 = (i == maxLevel) ? "*" : (i + 1).ToString();
                img1 = null;
             
                if (_drawMode == DrawModeEnum.OwnerDraw)
                {
                    // Notify to Override Body
                    OwnerDrawOutlineButtonEventArgs e = new OwnerDrawOutlineButtonEventArgs(this, g, row, col, 
                        i, csb, rcOutline, str1, img1);
                    
                    OnOwnerDrawOutlineButton(e);

                    // A handled button is skipped, and the handler's style, text and image are
                    // used for later buttons only when not handled.
                    if (e.Handled)
                        continue;

                    sb = e.StyleDisplay;
                    str1 = e.Text;
                    img1 = e.Image;
                }

                DrawOutlineButton(g, row, col, sb, rcOutline, str1, img1, flags);
            }

            // The bar's total width uses the last button rectangle's width times the button count.
            // The cell rectangle then shrinks by that amount, on the left in left-to-right layout.
            int buttonBarWidth = rcOutline.Width * lastLevelIndex;
            
            if (!Rtl)
            {
                rc.X += buttonBarWidth;
            }
            rc.Width -= buttonBarWidth;

            if (_themedColHeaders)
            {
                if ((flags & DrawCellFlags.Background) != 0)
                {
                    // With themed headers the remaining cell area gets the themed header
                    // background, then the cell's own text and image on top.
                    int state = GetHeaderThemeState(row, col);
                    DrawHeader(g, rc, state, false);
                }
                // restore cell text
                if ((flags & DrawCellFlags.Content) != 0)
                    s.Render(g, rc, str, img, RenderFlags.Content);
            }
            else
            {
                // Without theming the remaining area is rendered with the caller's flags cast
                // directly to the style's render flags.
                RenderFlags flags1 = (RenderFlags)flags;

                s.Render(g, rc, str, img, flags1);
            }
            return rc;
        }

        internal void DrawOutlineButton(Graphics g, int row, int col, Style s, Rectangle rc, string str, Image img, DrawCellFlags flags)
        {
            if (_themedColHeaders)
            {
                if ((flags & DrawCellFlags.Background) != 0)
                {
                    int state = GetHeaderThemeState(row, col);
                    DrawHeader(g, rc, state, false);
                }
                // restore cell text
                if ((flags & DrawCellFlags.Content) != 0)
                    s.Render(g, rc, str, img, RenderFlags.Content);
            }
            else
            {
                RenderFlags flags1 = (RenderFlags)flags;
                s.Render(g, rc, str, img, flags1);
            }
        }

        internal void StyleRender(Graphics g, int row, int col, Style s, Rectangle rc, string str, string search, int startSearchIndex, Image img, DrawCellFlags flags, Sparkline sparkline)
        {
            if (GetRenderer() == null)
            {
                // Without a renderer, header cells of a themed header kind get the themed
                // background. Background and Border are then removed, so the style draws only the
                // content over it.
                if ((_themedColHeaders && row < Rows.Fixed) || (_themedRowHeaders && col < Cols.Fixed))
                {
                    if ((flags & (DrawCellFlags.Background | DrawCellFlags.Border)) != 0)
                    {
                        DrawHeader(g, rc, GetHeaderThemeState(row, col), false);
                        flags &= ~(DrawCellFlags.Background | DrawCellFlags.Border);
                    }
                }
            }
            // isFooter is true only when this row is the first row in the Footers collection.
            var isFooter = (Footers.Rows.IndexOf(Rows[row]) == 0);
            s.Render(g, rc, str, search, startSearchIndex, img, (RenderFlags)flags, sparkline, isFooter);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual int GetHeaderThemeState(int row, int col)
        {
            // A hot header cell is the one whose position matches HotTrack, with X as the column
            // and Y as the row.
            bool hot = HotTrack.Y == row && HotTrack.X == col;
            if (row < Rows.Fixed && col < Cols.Fixed)
                return hot ? 3 : 1; // topleft header
            int state = hot ? 2 : 1;
            return col < Cols.Fixed ? -state : state;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual bool GetCellGlyphs(int row, int col, Rectangle rc,
            out Image glyphLeft, out Image glyphRight, out Image glyphSort)
        {
            // The extra glyphs are computed but dropped, because this overload exposes only the
            // left, right and sort glyphs.
            Image glyphExpression = null;
            Image glyphPin = null;
            Image glyphDetails = null;
            return GetCellGlyphs(row, col, rc, out glyphLeft, out glyphRight, out glyphSort, out glyphExpression, out glyphPin, out glyphDetails);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal virtual bool GetCellGlyphs(int row, int col, Rectangle rc,
            out Image glyphLeft, out Image glyphRight, out Image glyphSort, out Image glyphExpression, out Image glyphPin, out Image glyphDetails)
        {
            Image img = null;
            glyphDetails = null;
            // All out values start as null, so a false result always leaves every glyph null.
            glyphSort = glyphLeft = glyphRight = glyphExpression = glyphPin = img;

            // don't draw glyphs on small cells
            if (rc.Height <= 10)
                return false;

            // Filter, expression and sort glyphs are looked up by data column index from MultiRow,
            // while the other glyphs use the grid column.
            int dcIndex = MultiRow.GetDataColumnIndex(row, col);

            // left image: error, new row, or DbCursor
            glyphLeft = GetErrorInfoImage(row, col, ref rc);

            // right image: filter
            glyphRight = GetFilterImage(row, dcIndex, ref rc);

            // pin image
            glyphPin = GetPinImage(row, col, ref rc);

            // expression image
            glyphExpression = GetExpressionImage(row, dcIndex, ref rc);

            // sort glyph
            glyphSort = GetSortImage(row, dcIndex);

            // details glyph
            glyphDetails = GetDetailImage(row, col, ref rc);

            // The new-row and database-cursor helpers receive the current left glyph and may
            // return a different one, so their result decides the final left glyph.
            glyphLeft = GetNewRowImage(row, col, ref rc, glyphLeft);
            glyphLeft = GetDBCursor(row, col, ref rc, glyphLeft);

            // Left is for errors, filter, and new record marker
            bool b = ((glyphLeft != null) || (glyphRight != null)
                || (glyphSort != null) || (glyphExpression != null)
                || (glyphPin != null) || (glyphDetails != null));
            // In right-to-left layout left and right glyphs trade places, so callers can keep
            // laying them out by side.
            if (b && Rtl)
            {
                SwapImages(ref glyphLeft, ref glyphRight);
            }
            return b;
        }
        private Image GetErrorInfoImage(int row, int col, ref Rectangle rc)
        {
            Image imgErrorInfo = null;
            if (_showErrors && GetErrorInfo(row, col) != null)
            {
                // An error-provider icon is preferred; the built-in error glyph is used only when
                // none is returned.
                imgErrorInfo = GetC1ErrorProviderIconImage(row, col, ref rc, true);
                if (imgErrorInfo == null)
                {
                    imgErrorInfo = AddGlyph(row, col, ref rc, GlyphEnum.ErrorInfo, true);
                }
            }

            //fix RTL issues drawing on editing cell
            if (imgErrorInfo != null)
                UpdateEditorPostionForErrorInfo(row, col, imgErrorInfo.Width);

            return imgErrorInfo;
        }
        private void UpdateEditorPostionForErrorInfo(int rowIndex, int columnIndex, int errorImageWidth)
        {
            // Bounds change only for the cell being edited, and only while an editor validation
            // failure is recorded.
            if (IsCellEditing( rowIndex, columnIndex) && _editorValidationFailedReason != EditorValidationFailedReason.None)
            {
                var rc = GetCellRectEditor(rowIndex, columnIndex);
                // The editor gives up the glyph width plus 4 pixels. For a 16-pixel icon it
                // narrows by 20, and in left-to-right layout also moves right by 20.
                var offset = errorImageWidth + 4;

                rc.Width -= offset;
                if (!Rtl)
                    rc.X += offset;

                // Both editor interfaces are handled, so an editor implementing either one gets
                // the new bounds.
                if (Editor is IEmbeddedEditor)
                    ((IEmbeddedEditor)Editor).UpdateBounds(rc);

                (Editor as IC1EmbeddedEditor)?.C1EditorUpdateBounds(rc);
            }
        }
        #endregion
    }
}
