using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid
{
    public abstract partial class C1FlexGridBase : C1.Win.FlexGrid.Util.BaseControls.ScrollableControl, C1.Win.FlexGrid.MultiRow.IFlexGridMultiRow, C1.Util.Localization.ICustomLocalizer, C1.Win.CoditionalFormatting.IFormattableView, C1.Win.FlexGrid.IFlexDataGrid, ISupportInitialize
    {
        #region Drawing mode

        /// <summary>
        /// Gets or sets the color of the data cursor glyph.
        /// </summary>
        protected Color? DBCursorColor { get => _dBCursorColor; set => _dBCursorColor = value; }
        #endregion

        #region Methods

        System.Drawing.Image GetSortImage(int row, int col)
        {
            Image glyph = null;

            int sortCol = -1;
            // No break, so if a column appears more than once in the sorted list the last position
            // wins.
            for (int k = 0; k < _gridModel.LastSortedColumns.Count; k++)
            {
                if (Cols[col] == _gridModel.LastSortedColumns[k])
                {
                    sortCol = k;
                }
            }

            // Sort icons need at least one fixed row to be drawn in.
            if (ShowSortPosition != ShowSortPositionEnum.None && sortCol != -1 && Rows.Fixed > 0)
            {
                // With multi-row layout every fixed row below the multi-row headers can show the
                // sort icon; otherwise only the single glyph row does.
                bool isSortRow = this.MultiRow.MultiRowEnabled ? (row >= this.MultiRow.HeaderRowCount && row < Rows.Fixed) : (row == Rows.GetGlyphRow());

                if (isSortRow && Rows.GlyphVisible)
                {
                    SortFlags f = _gridModel.LastSortedColumns[sortCol].Sort;
                    // A sorted column with neither direction flag set gets no icon.
                    if ((f & (SortFlags.Ascending | SortFlags.Descending)) != 0)
                    {
                        GlyphEnum glyphEnum = (f & SortFlags.Ascending) != 0 ? GlyphEnum.Ascending : GlyphEnum.Descending;
                        CellStyle s = GetCellStyleDisplay(row, col);
                        glyph = Glyphs.GetIconImage(glyphEnum, s);
                    }
                }
            }
            return glyph;
        }

        System.Drawing.Image GetFilterImage(int row, int col, ref System.Drawing.Rectangle rc)
        {
            Image glyph = null;
            if (row == Rows.GetGlyphRow() && Rows.GlyphVisible)
            {
                GlyphEnum filterGlyph = _filterHandler.GetFilterGlyph(row, col);
                // GlyphEnum.Ascending is used as the "no filter glyph" value here, since a filter
                // glyph is never the ascending arrow.
                if (filterGlyph != GlyphEnum.Ascending)
                {
                    glyph = AddGlyph(row, col, ref rc, filterGlyph);
                }
            }
            return glyph;
        }

        System.Drawing.Image GetPinImage(int row, int col, ref System.Drawing.Rectangle rc)
        {
            Image glyph = null;
            if (_allowPinning != AllowPinning.None)
            {
                bool isPinRow = row == Rows.GetGlyphRow();
                if (isPinRow && Rows.GlyphVisible)
                {
                    // Ascending again means "no glyph": fixed columns cannot be pinned and keep
                    // it.
                    GlyphEnum pinGlyph = GlyphEnum.Ascending;
                    if (!Cols.IsFixed(col))
                    {
                        // Frozen columns show the unpin glyph, others the pin glyph.
                        if (Cols.IsFrozen(col))
                        {
                            pinGlyph = GlyphEnum.Unpin;
                        }
                        else
                        {
                            pinGlyph = GlyphEnum.Pin;
                        }

                    }
                    if (pinGlyph != GlyphEnum.Ascending)
                    {
                        glyph = AddGlyph(row, col, ref rc, pinGlyph);
                    }
                }
            }

            return glyph;
        }

        System.Drawing.Image GetExpressionImage(int row, int col, ref System.Drawing.Rectangle rc)
        {
            System.Drawing.Image glyph = null;
            if (row == Rows.GetGlyphRow()
                && Rows.GlyphVisible
                && _gridModel.ExpressionHelper.IsColumnExpressionEditable(col))
            {
                glyph = AddGlyph(row, col, ref rc, GlyphEnum.ExpressionEditor);
            }

            return glyph;
        }

        System.Drawing.Image GetNewRowImage(int row, int col, ref System.Drawing.Rectangle rc, Image glyphLeft)
        {
            // Left-side glyphs are exclusive: if an earlier one was already chosen it is returned
            // unchanged.
            if (glyphLeft == null)
            {
                // The new-row marker is only drawn in the first column when it is a fixed header
                // column wide enough for a glyph.
                if (col == 0 && Cols.Fixed > 0 && ((Rows[row]._flags & RowColFlags.New) != 0) && rc.Width > c_minimumGlyphImageSize)
                {
                    glyphLeft = AddGlyph(row, col, ref rc, GlyphEnum.DBAdd);
                }
            }
            return glyphLeft;
        }

        internal virtual System.Drawing.Image GetDBCursor(int row, int col, ref System.Drawing.Rectangle rc, Image glyphLeft)
        {
            if (glyphLeft == null)
            {
                // Drawn only on the current row and only when the cursor is enabled; the new-row
                // glyph, if already set, takes precedence.
                if (col == 0 && Cols.Fixed > 0 && _showCursor && row == Row && rc.Width > c_minimumGlyphImageSize)
                {
                    glyphLeft = AddGlyph(row, col, ref rc, GlyphEnum.DBCursor);
                }
            }
            return glyphLeft;
        }

        System.Drawing.Image GetDetailImage(int row, int col, ref System.Drawing.Rectangle rc)
        {
            Image glyph = null;
            if (col == 0 && Cols.Fixed > 0 && rc.Width > c_minimumGlyphImageSize)
            {
                RowWithDetails rowWithDetails = Rows[row] as RowWithDetails;

                if (rowWithDetails != null)
                {
                    if (rowWithDetails.Collapsed)
                    {
                        glyph = AddGlyph(row, col, ref rc, GlyphEnum.DetailCollapsed);
                    }
                    else
                    {
                        glyph = AddGlyph(row, col, ref rc, GlyphEnum.DetailExpanded);
                    }
                }
            }
            return glyph;
        }

        private void SwapImages(ref System.Drawing.Image glyphLeft, ref System.Drawing.Image glyphRight)
        {
            Image tmp;

            tmp = glyphLeft;
            glyphLeft = glyphRight;
            glyphRight = tmp;
        }

        internal System.Drawing.Image AddGlyph(int row, int col, ref System.Drawing.Rectangle rc, GlyphEnum glyphEnum, bool useRect = true)
        {
            if (Glyphs == null)
            {
                return null;
            }

            Image glyph = null;
            if (glyphEnum == GlyphEnum.DBCursor)
            {
                var s = GetCellStyleDisplay(row, col);
                glyph = Glyphs.GetIconImage(glyphEnum, s);
                if (_dBCursorColor.HasValue)
                {
                    // The cursor glyph is recoloured only when a colour is set; the "DBCursor" key
                    // lets the worker reuse the coloured copy.
                    glyph = _imageWorker.GetColoredImage("DBCursor", glyph, _dBCursorColor.Value);
                }
            }
            else
            {
                CellStyle s = GetCellStyleDisplay(row, col);
                glyph = Glyphs.GetIconImage(glyphEnum, s);
            }

            // Glyphs too wide for the rest of the cell are not drawn and the rectangle is left
            // untouched; with useRect false the width may become negative.
            if ((glyph.Width > rc.Width) & useRect)
            {
                return null;
            }

            // Reserving the width here is what lets the next glyph and the text be laid out in
            // what remains.
            rc.Width -= glyph.Width;

            // In right-to-left layout the cursor arrow is mirrored so it points into the row; a
            // new bitmap is made so the shared glyph image is not flipped.
            if (Rtl && glyphEnum == GlyphEnum.DBCursor)
            {
                Image img2 = new Bitmap(glyph);
                img2.RotateFlip(RotateFlipType.RotateNoneFlipX);
                return img2;
            }

            return glyph;
        }

        internal Bitmap GetC1ErrorProviderIconImage(int row, int col, ref System.Drawing.Rectangle rc, bool useRect = true)
        {
            var provider = C1SuperErrorProvider;
            if (provider != null)
            {
                // The icon is read by reflection, so any provider type exposing an Icon property
                // of type Icon works; without one no image is returned.
                var propInfo = provider.GetType().GetProperty("Icon", typeof(Icon));
                if (propInfo != null)
                {
                    var icon = propInfo.GetValue(provider, null) as Icon;
                    if (icon != null)
                    {
                        var s = GetCellStyleDisplay(row, col);

                        var glyph = Glyphs.GetIconImage(GlyphEnum.ErrorInfo, s);
                        // The standard error glyph is fetched only for its size; the provider icon
                        // is scaled to that size so it lines up with other glyphs.
                        using (var iconBmp = icon.ToBitmap())
                        {
                            var newSize = ScaleSizeToFitAnother(iconBmp.Size, glyph.Size);
                            // When useRect is true an icon wider than the remaining cell width is
                            // dropped; the non-short-circuit & evaluates both sides, which has no
                            // side effects here.
                            if ((newSize.Width > rc.Width) & useRect)
                            {
                                return null;
                            }

                            // The cell rectangle shrinks by the icon width so later glyphs and
                            // text are placed after it.
                            rc.Width -= newSize.Width;
                            var newBmp = new Bitmap(newSize.Width, newSize.Height);
                            using (var g = Graphics.FromImage(newBmp))
                            {
                                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                                g.DrawImage(iconBmp, new Rectangle(0, 0, newBmp.Width, newBmp.Height), 0, 0, iconBmp.Width, iconBmp.Height, GraphicsUnit.Pixel);
                                return newBmp;
                            }
                        }
                    }
                }
            }
            return null;
        }

        private Size ScaleSizeToFitAnother(Size sizeToFit, Size sizeStandard)
        {
            double widthIcon = Convert.ToDouble(sizeToFit.Width);
            double heightIcon = Convert.ToDouble(sizeToFit.Height);
            double widthGlyphs = Convert.ToDouble(sizeStandard.Width);
            double heightGlyphs = Convert.ToDouble(sizeStandard.Height);

            double newWidth = 0;
            double newHeight = 0;
            // Keeps the icon's aspect ratio while fitting it inside the glyph box. Example: a
            // 32x16 icon into a 16x16 glyph takes the else branch and gives 16x8; a 16x32 icon
            // gives 8x16.
            if (widthGlyphs / heightGlyphs > widthIcon / heightIcon)
            {
                newWidth = heightGlyphs / heightIcon * widthIcon;
                newHeight = heightGlyphs;
            }
            else
            {
                newWidth = widthGlyphs;
                newHeight = widthGlyphs / widthIcon * heightIcon;
            }
            Size newSize = Size.Empty;
            // A zero-sized icon or glyph yields NaN from 0/0, in which case Size.Empty is returned
            // and nothing is drawn.
            if (!(double.IsNaN(newWidth) || double.IsNaN(newHeight)))
            {
                // Convert.ToInt32 rounds halves to even, so 7.5 becomes 8 and 6.5 becomes 6.
                newSize = new Size(Convert.ToInt32(newWidth), Convert.ToInt32(newHeight));
            }

            return newSize;
        }

        internal string GetErrorInfo(int row, int col)
        {
            if ((row < 0) || (col < 0))
            {
                return null;
            }

            GetErrorInfoEventArgs e = new GetErrorInfoEventArgs(row, col);

            // While editor validation has failed, the message comes from the column's validation
            // rules instead of the error events.
            if (_editorValidationFailedReason == EditorValidationFailedReason.Unknown)
            {
                // In a fixed first column the row-level error event is raised; other fixed cells
                // get no event.
                if (col == 0 && Cols.Fixed > 0)
                {
                    OnGetRowErrorInfo(e);
                }
                else if (!IsCellFixed(row, col))
                {
                    OnGetCellErrorInfo(e);
                }
            }
            else
            {
                AssignEditorError(e, row, col);
            }

            // Event text wins; IDataErrorInfo is consulted only when the handlers gave none.
            if (e.ErrorText != null && e.ErrorText.Length > 0)
            {
                return e.ErrorText;
            }

            if (_gridModel.IsDataBound())
            {
                IDataErrorInfo editErrObject = Rows[row].DataSource as IDataErrorInfo;
                if (editErrObject != null)
                {
                    string propName = Cols[col].Name;
                    // A column without a name cannot map to a property, so only the fixed first
                    // column reports the whole-row error.
                    if (propName != null && propName.Length > 0)
                    {
                        string propErr = editErrObject[propName];
                        if (propErr != null && propErr.Length != 0)
                        {
                            return propErr;
                        }
                    }
                    else
                    {
                        if (col == 0 && Cols.Fixed > 0)
                        {
                            string rowErr = editErrObject.Error;
                            if (rowErr != null && rowErr.Length != 0)
                            {
                                return rowErr;
                            }
                        }
                    }
                }
            }
            return null;
        }

        private void AssignEditorError(GetErrorInfoEventArgs e, int rowIndex, int columnIndex)
        {
            var editHandler = EditHandler;
            if (editHandler == null)
                return;
            int editingRowIndex = editHandler.Row;
            int editingColumnIndex = editHandler.Col;
            // Only the cell being edited gets an editor message; other cells keep the event
            // arguments untouched.
            if (editingRowIndex != rowIndex || editingColumnIndex != columnIndex)
                return;
            var col = Cols?[editingColumnIndex];
            if (col == null)
                return;
            var caption = col?.Caption;
            switch (_editorValidationFailedReason)
            {
                case EditorValidationFailedReason.Required:
                    string msgRequired = col?.EditorValidation?.FirstOrDefault(r => r is RequiredRule)?.ErrorMessage;
                    // An empty rule message falls back to the localized default; the caption fills
                    // placeholder {0}.
                    msgRequired = string.IsNullOrEmpty(msgRequired) ? RuntimeStrings.Errors.ValidationRequired : msgRequired;
                    e.ErrorText = string.Format(msgRequired, caption);
                    break;

                case EditorValidationFailedReason.StringLength:
                    if (col?.EditorValidation?
                        .FirstOrDefault(r => r is StringLengthRule)
                        is StringLengthRule sl)
                    {
                        // Initialize the error text with the class provided one
                        var rawError = sl.ErrorMessage;
                        int min = sl.MinimumLength;
                        int max = sl.MaximumLength;

                        // Select an alternate text, if any
                        if (string.IsNullOrEmpty(rawError))
                        {
                            // Bounds set to 0 and int.MaxValue mean "no limit". If both are
                            // unlimited and no message is set, rawError stays empty and the
                            // formatted text is empty.
                            if ((min > 0) && (max < int.MaxValue))
                                rawError = RuntimeStrings.Errors.ValidationStringLengthBetween;
                            else if (min > 0)
                                rawError = RuntimeStrings.Errors.ValidationStringLengthMinimum;
                            else if (max < int.MaxValue)
                                rawError = RuntimeStrings.Errors.ValidationStringLengthMaximum;
                        }

                        // Format the error
                        e.ErrorText = string.Format(rawError, caption, max, min);
                    }
                    break;

                case EditorValidationFailedReason.Range:
                    if (col?.EditorValidation?
                        .FirstOrDefault(r => r is RangeRule)
                        is RangeRule rng)
                    {
                        var format = rng.ErrorMessage;
                        format = string.IsNullOrEmpty(format) ? RuntimeStrings.Errors.ValidationRange : format;
                        object Min = rng.Minimum;
                        object Max = rng.Maximum;
                        e.ErrorText = string.Format(format, caption, Min, Max);
                    }
                    break;

                case EditorValidationFailedReason.Compare:
                    if (col?.EditorValidation?
                        .FirstOrDefault(r => r is CompareRule)
                        is CompareRule cmp)
                    {
                        var format = cmp.ErrorMessage;
                        format = string.IsNullOrEmpty(format) ? RuntimeStrings.Errors.ValidationCompare : format;
                        string col2 = cmp.OtherProperty;
                        // An unknown other column gives a null caption, which string.Format
                        // renders as empty.
                        e.ErrorText = string.Format(format, caption, Cols[col2]?.Caption);
                    }
                    break;
            }

            // The editor error event is raised for the edited cell even when no rule of the
            // failing kind was found, so handlers can supply text.
            OnGetEditorErrorInfo(e);
        }

        internal bool GetDesignMode()
        { 
            return DesignMode;
        }

        internal bool CellHasEditor(int row, int col)
        {
            // Editing permission and design mode are checked before BeforeEdit, so the event is
            // not raised for cells that can never be edited.
            if (!IsEditingAllowed(row, col))
                return false;
            if (DesignMode)
                return false;

            // A cell already in edit skips BeforeEdit so a handler cannot cancel an edit in
            // progress.
            if (IsCellEditing(row, col))
                return true;

            RowColEventArgs e1 = new RowColEventArgs(row, col);
            OnBeforeEdit(e1);

            return !e1.Cancel;
        }

        internal bool CellHasButton(int row, int col, EditorTypeEnum et)
        {
            // Editors with their own drop-down or toggle never get the extra cell button.
            switch (et)
            {
                case EditorTypeEnum.ComboBox:
                case EditorTypeEnum.ComboList:
                case EditorTypeEnum.Calendar:
                case EditorTypeEnum.TimeSpan:
                case EditorTypeEnum.Checkbox:
                case EditorTypeEnum.ToggleText:
                    return false;
                case EditorTypeEnum.AbstractControl:
                case EditorTypeEnum.TextBox:
                case EditorTypeEnum.MaskedEdit:
                default:
                    return ShowCellEditorButtons(row, col);
            }
        }

        private bool ShowCellEditorButtons(int row, int col)
        {
            switch (Cols[col].GetShowButtons())
            {
                case ShowButtonsEnum.Always:
                    return true;
                case ShowButtonsEnum.Never:
                    return false;
                case ShowButtonsEnum.WithFocus:
                // Inherit behaves like WithFocus: the button shows only on the cursor cell.
                case ShowButtonsEnum.Inherit:
                    return IsCellCursor(row, col);
                case ShowButtonsEnum.WhenEditing:
                    return IsCellCursor(row, col) && Editor != null;
            }
            return false;
        }

        internal Style GetStyleDisplay(int row, int col)
        {
            Style s = _gridModel.GetStyleDisplay(row, col);

            // Styles are checked in priority order and the first match returns; search beats
            // highlight, which beats selected headers. Each overlay keeps the base style as its
            // parent.
            if (_kbdHandler.IsSearching() && IsCellCursor(row, col))
            {
                return _gridModel.GetStyle(CellStyleEnum.Search).SetParent(s, false);
            }

            if (IsCellHighlighted(row, col))
            {
                return _gridModel.GetStyle(CellStyleEnum.Highlight).SetParent(s, false);
            }

            if (HighLight == HighLightEnum.Always || (HighLight == HighLightEnum.WithFocus && ContainsFocus))
            {
                if (IsCellSelectedColumnHeader(row, col))
                {
                    return _gridModel.GetStyle(CellStyleEnum.SelectedColumnHeader).SetParent(s, false);
                }

                if (IsCellSelectedRowHeader(row, col))
                {
                    return _gridModel.GetStyle(CellStyleEnum.SelectedRowHeader).SetParent(s, false);
                }
            }

            // Focus and Editor overlays stack, with Editor applied last on top of Focus.
            if (IsCellCursor(row, col))
            {
                if (Focused)
                {
                    s = _gridModel.GetStyle(CellStyleEnum.Focus).SetParent(s, false);
                }

                if (Editor != null)
                {
                    s = _gridModel.GetStyle(CellStyleEnum.Editor).SetParent(s, false);
                }
            }

            return s;
        }

        #region Search
        internal string GetSearchDisplay(string str, int row, int col, out int startSearchIndex)
        {
            string searchStr =  null;
            startSearchIndex = -1;

            // Only scrollable data cells are highlighted; matches of all terms are tried before
            // any single term.
            if (col >= Cols.Fixed && row >= Rows.Fixed && SearchCriterion != null && SearchCriterion.Highlight)
            {
                searchStr = FindStringInList(str, (SearchCriterion.All), out startSearchIndex);
                if (string.IsNullOrEmpty(searchStr) && startSearchIndex == -1)
                {
                    searchStr = FindStringInList(str, (SearchCriterion.Any), out startSearchIndex);
                }
            }
            return searchStr;
        }

        /// <summary>
        /// Try to find some string from list in other one and return this info with start index in the 'out' type parameter
        /// </summary>
        /// <param name="str">string that we should search in</param>
        /// <param name="list">list that we should get searched string from</param>
        /// <param name="startSearchIndex">based on found item in list. This is startSearchIndex in the 1st string who contains this found string item </param>
        /// <returns></returns>
        private string FindStringInList(string str, List<string> list, out int startSearchIndex)
        {
            string searchStr = null;
            startSearchIndex = -1;

            // The loop stops at the first list entry found anywhere in str; an empty entry matches
            // at position 0 but leaves searchStr empty, so the search goes on.
            for (int i = 0; i < list.Count && (string.IsNullOrEmpty(searchStr) && startSearchIndex == -1); i++)
            {
                int position = str.IndexOf(list[i], StringComparison.InvariantCultureIgnoreCase);
                if (position != -1)
                {
                    searchStr = list[i];
                    startSearchIndex = position;
                }
            }
            return searchStr;
        }
        #endregion
        internal bool SetDataInternal(int row, int col, object data, bool coerce)
        {
            // Serialises writes with other code holding _thisLock; a rejected value raises the
            // grid error event rather than throwing.
            lock (_thisLock)
            {
                bool result = _gridModel.SetData(row, col, data, coerce);
                if (!result)
                {
                    ArgumentException ex = new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Cannot assign value '{0}' to column {1}.", data, col));
                    OnGridError(row, col, ex, true);
                }
                return result;
            }
        }

        ///<summary>
        ///   <para>Returns the check box or tri-state check box status of the specified cell.</para>
        ///</summary>
        ///<param name="row">
        ///   <para>An <see langword="int" />value representing the row of the cell.</para>
        ///</param>
        ///<param name="col">
        ///   <para>An <see langword="int" />value representing the column of the cell.</para>
        ///</param>
        ///<returns>
        ///   <para>The <see cref="C1.Win.FlexGrid.CheckEnum" /> value for the specified cell.</para>
        ///</returns>
        ///<seealso cref="Row.GetCellCheck(int)" />
        public virtual CheckEnum GetCellCheck(int row, int col)
        {
            return _gridModel.GetCellCheck(row, col);
        }

        ///<summary>
        ///   <para>Sets a specific <see cref="C1.Win.FlexGrid.CheckEnum" /> value to the specified cell.</para>
        ///</summary>
        ///<param name="row">
        ///   <para>An <see langword="int" />value representing the row of the cell.</para>
        ///</param>
        ///<param name="col">
        ///   <para>An <see langword="int" />value representing the column of the cell.</para>
        ///</param>
        ///<param name="check">
        ///   <para>The <see cref="C1.Win.FlexGrid.CheckEnum" /> value to set to the specified cell.</para>
        ///</param>
        ///<seealso cref="Row.SetCellCheck(int, C1.Win.FlexGrid.CheckEnum)" />
        public virtual void SetCellCheck(int row, int col, CheckEnum check)
        {
            _gridModel.SetCellCheck(row, col, check);
        }

        /// <summary>
        /// Sets a specific value for the cell check box when the value of the cell is changed by a user through the editor.
        /// </summary>
        /// <param name="row">An <see cref="T:System.Int32" /> value representing the row of the cell.</param>
        /// <param name="col">An <see cref="T:System.Int32" /> value representing the column of the cell.</param>
        /// <param name="check">The <see cref="T:C1.Win.FlexGrid.CheckEnum" /> value to set to the specified cell.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual void SetCellCheckEdit(int row, int col, CheckEnum check)
        {
            SetCellCheck(row, col, check);
        }

        internal void ToggleCellCheck(int row, int col)
        {
            CheckEnum cur = GetNextCheckValue(row, col);
            // None means the cell has no check box, so nothing is written.
            if (cur != CheckEnum.None)
            {
                SetCellCheck(row, col, cur);
            }
        }

        internal CheckEnum GetNextCheckValue(CheckEnum chk)
        {
            // Two-state values toggle, and Grayed goes to Checked. Tri-state values cycle Checked,
            // Unchecked, Grayed and back; any other value yields None.
            switch (chk)
            {
                case CheckEnum.Checked:
                    return CheckEnum.Unchecked;
                case CheckEnum.Unchecked:
                    return CheckEnum.Checked;
                case CheckEnum.Grayed:
                    return CheckEnum.Checked;
                case CheckEnum.TSChecked:
                    return CheckEnum.TSUnchecked;
                case CheckEnum.TSUnchecked:
                    return CheckEnum.TSGrayed;
                case CheckEnum.TSGrayed:
                    return CheckEnum.TSChecked;
            }
            return CheckEnum.None;
        }

        internal CheckEnum GetNextCheckValue(int row, int col)
        {
            return GetNextCheckValue(GetCellCheck(row, col));
        }

        internal Image GetCheckImage(CheckEnum chk, Style s)
        {
            GlyphEnum val = GlyphEnum.Checked;
            switch (chk)
            {
                case CheckEnum.Checked:
                case CheckEnum.TSChecked:
                    val = GlyphEnum.Checked;
                    break;
                case CheckEnum.Unchecked:
                case CheckEnum.TSUnchecked:
                    val = GlyphEnum.Unchecked;
                    break;
                case CheckEnum.Grayed:
                case CheckEnum.TSGrayed:
                    val = GlyphEnum.Grayed;
                    break;
                default:
                    return null;
            }

            // The style is copied so requesting the glyph cannot change the shared display style.
            CellStyle tmp = new CellStyle(s);
            Image img = Glyphs.GetIconImage(val, tmp);
            return ScaleImage(img, s);
        }

        internal Rectangle GetCheckRect(int row, int col, Style s, Rectangle rc)
        {
            // Leaves the same space as painting does, first the tree indent, then left glyphs and
            // format icons, so the check box hit area matches the drawn box.
            int ind = _gridModel.Tree.GetCellIndent(row, col);
            if (ind > 0 && rc.Width > c_minimumGlyphImageSize)
            {
                // In right-to-left layout the indent is on the right, so only the width shrinks.
                if (!Rtl)
                {
                    rc.X += ind;
                }

                rc.Width -= ind;
            }

            Image glyphLeft = null;
            Image treeImage = null;
            Image glyphLeftGlyphs = null;
            Image formatIconLeft = null;
            Image glyphRight = null;
            Image formatIconRight = null;
            if (GetCellGlyphs(row, col, rc, out glyphLeft, out treeImage, out glyphLeftGlyphs,
                                      out formatIconLeft, out glyphRight, out formatIconRight))
            {
                if (glyphLeft != null)
                {
                    rc.X += glyphLeft.Width;
                    rc.Width -= glyphLeft.Width;
                }

                if (treeImage != null)
                {
                    rc.Width -= treeImage.Width;
                }

                if (formatIconLeft != null)
                {
                    rc.Width -= formatIconLeft.Width;
                }
            }

            int w = GetFormatIconWidth(row, col, rc);
            if (w != 0)
            {
                if (!Rtl)
                {
                    rc.X += w;
                }
                rc.Width -= w;
            }

            // Any check glyph is used only for its size; all states are assumed to share it.
            GlyphEnum val = GlyphEnum.Checked;

            CellStyle tmp = new CellStyle(s);
            Image img = Glyphs.GetIconImage(val, tmp);

            Image scaled = ScaleImage(img, s);
            return s.GetImageRectangle(rc, scaled);
        }
        #region Auto Sizing

        /// <overload>
        ///   <para>Resizes the columns of the <see cref="C1.Win.FlexGrid.C1FlexGridBase" /> to fit their content.</para>
        /// </overload>
        /// <summary>
        /// Resizes the columns of the specified range to fit their content.
        /// </summary>
        /// <param name="topRow">An integer value that defines the top row of the range to resize.</param>
        /// <param name="leftCol">An integer value that defines the left column of the range to resize</param>
        /// <param name="bottomRow">An integer value that defines the bottom row of the range to resize</param>
        /// <param name="rightCol">An integer value that defines the right column of the range to resize</param>
        /// <param name="extraSpace">An integer value defining space to be added to the width of the resized column (#48348).</param>
        /// <param name="flags">An <see cref="AutoSizeFlags"/> configuring size calculation.</param>
        /// <example>This sample shows how to use the <b>AutoSizeCols</b> method.
        /// <code>
        /// flex1.AutoSizeCol(0, 1, 10);
        /// </code>
        /// </example>
        public virtual void AutoSizeCols(int topRow, int leftCol, int bottomRow, int rightCol, int extraSpace, AutoSizeFlags flags)
        {
            try
            {
                // Painting is suspended during sizing and always resumed, even if measuring
                // throws.
                BeginUpdate();
                using (Graphics g = CreateGraphics())
                    AutoSizeCols(g, topRow, leftCol, bottomRow, rightCol, extraSpace, flags);
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Resizes all of the columns in the <see cref="C1FlexGridBase"/> to fit their content.
        /// </summary>
        /// <example>This sample shows how to use <b>AutoSizeCols</b> to size all of the columns in the grid to
        /// fit their contents.
        /// <code>
        /// flex1.AutoSizeCols();
        /// </code>
        /// </example>
        public virtual void AutoSizeCols()
        {
            // 4 is the default extra space, matching AutoSizeCol(int).
            AutoSizeCols(4);
        }

        /// <summary>
        /// Resizes a range of columns to fit their content.
        /// </summary>
        /// <param name="leftCol">An integer value that defines the left column of the range to resize.</param>        
        /// <param name="rightCol">An integer value that defines the right column of the range to resize.</param>
        /// <param name="extraSpace">An integer value defining space to be added to the height of the resized column (#48348).</param>
        /// <example>This sample shows how to use <b>AutoSizeCols</b> to size all of the columns in the grid to
        /// fit their contents with extra space.
        /// <code>
        /// flex1.AutoSizeCols(1, 5, 20);
        /// </code>
        /// </example>
        public virtual void AutoSizeCols(int leftCol, int rightCol, int extraSpace)
        {
            AutoSizeCols(0, leftCol, Rows.Count - 1, rightCol, extraSpace, AutoSizeFlags.IgnoreHidden);
        }

        /// <summary>
        /// Resizes all of the columns in the <see cref="C1FlexGridBase"/> to fit their content.
        /// </summary>
        /// <param name="extraSpace">An integer value defining space to be added to the height of the resized column (#48348).</param>        
        /// <example>This sample shows how to use <b>AutoSizeCols</b> to size all of the columns in the grid to
        /// fit their contents with extra space.
        /// <code>
        /// flex1.AutoSizeCols(10);
        /// </code>
        /// </example>
        public virtual void AutoSizeCols(int extraSpace)
        {
            AutoSizeCols(0, 0, Rows.Count - 1, Cols.Count - 1, extraSpace, AutoSizeFlags.IgnoreHidden);
        }

        /// <overload>
        ///   <para>Resizes the rows of the <see cref="C1.Win.FlexGrid.C1FlexGridBase" /> control to fit their content.</para>
        /// </overload>
        /// <summary>
        /// Resizes a column to fit its content.
        /// </summary>
        /// <param name="col">The index of the column to resize.</param>
        public virtual void AutoSizeCol(int col)
        {
            AutoSizeCol(col, 4);
        }

        /// <summary>
        /// Resizes a column to fit its content.
        /// </summary>
        /// <param name="col">An integer value that defines the index of the column to resize.</param>
        /// <param name="extraSpace">An integer value defining space to be added to the width of the resized column (#48348).</param>
        public virtual void AutoSizeCol(int col, int extraSpace)
        {
            AutoSizeCols(0, col, Rows.Count - 1, col, extraSpace, AutoSizeFlags.IgnoreHidden);
        }

        /// <summary>
        /// Resizes the specified range of rows to fit their content.
        /// </summary>
        /// <param name="topRow">An integer value that defines the top row of the range to resize.</param>
        /// <param name="leftCol">An integer value that defines the left column of the range to resize.</param>
        /// <param name="bottomRow">An integer value that defines the bottom row of the range to resize.</param>
        /// <param name="rightCol">An integer value that defines the right column of the range to resize.</param>
        /// <param name="extraSpace">An integer value defining space to be added to the height of the resized row (#48348).</param>
        /// <param name="flags">An <see cref="AutoSizeFlags"/> configuring size calculation.</param>
        /// <example>This sample shows how to use the <b>AutoSizeRows</b> method.
        /// <code>
        /// flex1.AutoSizeRows(0, 0, flex1.Rows.Count - 1, flex1.Cols.Count - 1, 0);
        /// </code>
        /// </example>
        public virtual void AutoSizeRows(int topRow, int leftCol, int bottomRow, int rightCol, int extraSpace, AutoSizeFlags flags)
        {
            try
            {
                BeginUpdate();
                using (Graphics g = CreateGraphics())
                {
                    // When the rightmost column stretches to fill the grid and has no star width,
                    // it is temporarily widened to the space it will really occupy so wrapped text
                    // in it is measured at the displayed width.
                    int cIdx = RightCol;
                    // The check against -1 repeats the first condition; both only guard against an
                    // empty grid before indexing Cols.
                    if (cIdx > -1 && (cIdx != -1) && ExtendCol(cIdx) && Cols[cIdx].StarWidth == null)
                    {
                        if ((Cols[cIdx].Right < ScrollableRectangle.Right) && (Rows.Count > 0))
                        {
                            int origWidth = Cols[cIdx].Width;

                            // Setting to the full width that we have to work with...
                            int w = base.ClientRectangle.Right - Cols[cIdx].Left;
                            if (cIdx >= Cols.Fixed + Cols.Frozen)
                            {
                                w += ScrollPosition.X;
                            }

                            // If content already needs the height, a vertical scroll bar is about
                            // to appear, so its width is taken off in advance.
                            if (!VerticalScrollBarIsVisible)
                            {
                                if (base.ClientSize.Height + 1 > ScrollSize.Height)
                                {
                                    w -= VerticalScrollBarWidth;
                                }
                            }

                            // The original width is restored right after measuring so the layout
                            // is not changed by sizing the rows.
                            Cols[cIdx].Width = w;

                            AutoSizeRows(g, topRow, leftCol, bottomRow, rightCol, extraSpace, flags);
                            Cols[cIdx].Width = origWidth;
                            return;
                        }
                    }
                    AutoSizeRows(g, topRow, leftCol, bottomRow, rightCol, extraSpace, flags);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Resizes all of the rows of this <see cref="C1FlexGridBase"/> control to fit their content.
        /// </summary>
        /// <example>This sample shows how to use the <b>AutoSizeRows</b> method.
        /// <code>
        /// flex1.AutoSizeRows();
        /// </code>
        /// </example>
        public virtual void AutoSizeRows()
        {
            AutoSizeRows(0, 0, Rows.Count - 1, Cols.Count - 1, 0, AutoSizeFlags.IgnoreHidden);
        }

        /// <summary>
        /// Resizes a row to fit its content.
        /// </summary>
        /// <param name="row">The index of the row to resize.</param>
        /// <example>This sample shows how to use the <b>AutoSizeRow</b> method.
        /// <code>
        /// flex1.AutoSizeRow(0);
        /// </code>
        /// </example>
        public virtual void AutoSizeRow(int row)
        {
            AutoSizeRows(row, 0, row, Cols.Count - 1, 0, AutoSizeFlags.IgnoreHidden);
        }

        /// <summary>
        /// Resizes the columns in the specified range to their optimal width.
        /// </summary>
        /// <remarks>
        /// <para>If you are using any owner-drawn cells or formatted rows, you should use <see cref="C1FlexGridBase.AutoSizeCols(int, int, int, int, int, AutoSizeFlags)"/> instead.</para>
        /// <para>Values of rows and columns index must be in interval 0..Rows.Count - 1 and Cols.Count - 1.
        /// That is because sometimes (e.g. during form loading) Rows.Count or Cols.Count may return value less then the max row or col index
        /// passed and it leads to the exception. This is actual for all Autosize routines</para>
        /// </remarks>
        /// <param name="col1">An integer that defines the left column of the range to resize.</param>
        /// <param name="row1">An integer that defines the top row of the range to resize.</param>
        /// <param name="row2">An integer that defines the bottom row of the range to resize.</param>
        /// <param name="col2">An integer that defines the right column of the range to resize.</param>
        /// <param name="g">A Graphics object that can't be null.</param>
        /// <param name="extra">An integer value defining space to be added to the width of the resized columns.</param>
        /// <param name="flags">An <see cref="AutoSizeFlags"/> configuring size calculation.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual void AutoSizeCols(Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags)
        {
            // Ranges are clamped to the current counts because callers may pass indexes past the
            // end while the grid is still being filled; only the upper bound is clamped.
            if (row2 > Rows.Count - 1)
                row2 = Rows.Count - 1;
            if (col2 > Cols.Count - 1)
                col2 = Cols.Count - 1;
            bool skipHidden = (flags & AutoSizeFlags.IgnoreHidden) != 0;
            bool sameWidth = (flags & AutoSizeFlags.SameSize) != 0;

            int maxWidth = -1;

            for (int c = col1; c <= col2; c++)
            {
                Column col = Cols[c];
                Type t = col.DataType;

                // invisible hypertext and imagemap columns have no specified sizes
                if (((t == typeof(byte[])) || typeof(IList).IsAssignableFrom(t)) && !col.Visible)
                    continue;

                int treeWidth = Tree.TreeWidth(c);
                // Editable columns with a combo list or data map reserve the width of a system
                // scroll bar, used as the drop-down button width; it is added only to non-fixed
                // rows in CalculateCellWidth.
                int extraWidth =
                    col.AllowEditing &&
                    (!string.IsNullOrEmpty(col.ComboList)
                     || col.DataMap != null)
                        ? SystemInformation.VerticalScrollBarWidth
                        : 0;

                int maxW2Row = -1,
                    maxW2Col = -1;
                for (int r = row1; r <= row2; r++)
                {
                    // Footer rows get no tree indent; CalculateCellWidth also checks IsFooter, so
                    // the indent is excluded in both places.
                    int w2 = CalculateCellWidth(g, true, r, c, !Rows[r].IsFooter ? treeWidth : 0, extraWidth, skipHidden);
                    // maxWidth is not reset at the start of a column, so in SameSize mode a column
                    // whose cells are all narrower than an earlier column leaves maxW2Row at -1
                    // and is not re-measured.
                    if (w2 > maxWidth)
                    {
                        maxWidth = w2;
                        maxW2Row = r;
                        maxW2Col = c;
                    }
                }

                // The loop measured with forceGDIP true to find the widest cell cheaply; only that
                // one cell is measured again with forceGDIP false, and its result replaces the
                // maximum.
                if (0 <= maxW2Row && 0 <= maxW2Col)
                    maxWidth = CalculateCellWidth(g, false, maxW2Row, maxW2Col, !Rows[maxW2Row].IsFooter ? treeWidth : 0, extraWidth, skipHidden);


                // maxWidth is reset to -1 only here, so with SameSize it keeps growing across
                // columns and ends as the widest cell of the whole range.
                if (!sameWidth)
                    if (maxWidth > -1)
                    {
                        Cols[c].Width = maxWidth + extra;
                        maxWidth = -1; // initialize for next column
                    }
            }
            // if the same size is requested, set width of all involved columns to the same value:
            if (sameWidth)
                if (maxWidth > -1)
                {
                    // Every column in the range, including ones skipped above, gets the shared
                    // width.
                    for (int c = col1; c <= col2; c++)
                        Cols[c].Width = maxWidth + extra;
                }
        }

        /// <summary>
        /// Calculates the width of a cell, including its text, image, padding, indentation, and checkbox.
        /// </summary>
        /// <param name="g">A <see cref="System.Drawing.Graphics"/> object describing the surface used to display the cell.</param>
        /// <param name="forceGDIP">If True, create GDI+ graphics to calculate text size</param>
        /// <param name="row">The row containing this cell.</param>
        /// <param name="col">The column containing this cell.</param>
        /// <param name="treeWidth">The desired width of the tree indent.</param>
        /// <param name="btnWidth">The padding used for cells.</param>
        /// <param name="skipHidden">true if we should skip rows that are hidden.</param>
        /// <returns>
        /// An in value that represents the width of the specified cell.
        /// If the row specified is not valid, the method returns -1.
        /// </returns>
        private int CalculateCellWidth(Graphics g, bool forceGDIP, int row, int col, int treeWidth, int btnWidth, bool skipHidden)
        {
            // Returns -1 for an out-of-range row, a hidden row when skipHidden is set, or a cell
            // with neither text nor image; callers treat -1 as "no content" and leave the size
            // unchanged.
            int rows = Rows.Count;

            if (rows == 0 || row >= rows)
            {
                return -1;
            }

            // Skip rows that are hidden
            if (skipHidden && Rows[row].HeightDisplay == 0)
            {
                return -1;
            }

            
            Image glyph;
            CheckEnum check;
            string data = GetDataDisplay(row, col, out glyph, out check);

            Style style = GetStyleDisplay(row, col);

            // A renderer counts as owner drawing, so owner-draw and formatting handlers can change
            // the text, image and style that are measured, for example by widening the text.
            bool ownerDraw = _drawMode == DrawModeEnum.OwnerDraw || GetRenderer() != null;

            if (ownerDraw || IsCellFormatting)
            {
                CellStyle ts = new CellStyle(style);
                OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(this, g, row, col, ts, Rectangle.Empty, data, glyph);
                if (ownerDraw)
                {
                    OnOwnerDrawCellInternal(e);
                }

                // Cell formatting runs only when the owner-draw handler did not mark the event
                // handled.
                if (IsCellFormatting && !e.Handled)
                {
                    OnCellFormatting(e);
                }

                data = e.Text;
                glyph = e.Image;
                style = e.StyleDisplay;
            }

            // A check box stands in for the image only when no image is set, so a cell with both
            // measures with the image.
            if (glyph == null && check != CheckEnum.None)
            {
                glyph = GetCheckImage(check, style);
            }

            if (glyph == null && (data == null || data.Length == 0))
            {
                return -1;
            }

            int width = style.GetWidth(g, forceGDIP, data, glyph);

            if (!Rows[row].IsFooter)
                width += treeWidth;

            // Fixed rows never get the drop-down button width because buttons are not shown in
            // header rows.
            if (row >= Rows.Fixed)
            {
                width += btnWidth;
            }
            return width;
        }

        /// <summary>
        /// Resizes the rows in the specified range to their optimal height.
        /// </summary>
        /// <remarks>
        /// If you are using any owner-drawn cells or formatted rows, you should use <see cref="C1FlexGridBase.AutoSizeRows(int, int, int, int, int, AutoSizeFlags)"/> instead.
        /// </remarks>
        /// <param name="row1">An integer value that defines the top row of the range to resize.</param>
        /// <param name="col1">An integer value that defines the left column of the range to resize.</param>
        /// <param name="row2">An integer value that defines the bottom row of the range to resize.</param>
        /// <param name="col2">An integer value that defines the right column of the range to resize.</param>
        /// <param name="g">A Graphics object that can't be null.</param>
        /// <param name="extra">An integer value defining space to be added to the height of the resized rows.</param>
        /// <param name="flags">An <see cref="AutoSizeFlags"/> configuring size calculation.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual void AutoSizeRows(Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags)
        {
            if (row2 > Rows.Count - 1)
                row2 = Rows.Count - 1;
            if (col2 > Cols.Count - 1)
                col2 = Cols.Count - 1;
            bool skipHidden = (flags & AutoSizeFlags.IgnoreHidden) != 0;
            bool sameHeight = (flags & AutoSizeFlags.SameSize) != 0;

            int maxHeight = -1;
            int maxCellHeight = 0;
            int maxHeight2 = 0;

            for (int r = row1; r <= row2; r++)
            {
                int maxHeight2Row = -1;
                int maxHeight2Col = -1;

                // find taller cell
                if (!sameHeight)
                {
                    maxCellHeight = 0;
                    maxHeight2 = 0;
                }

                for (int c = col1; c <= col2; c++)
                {
                    int height2;
                    int height = CalculateCellHeight(g, r, c, skipHidden, true, out height2);

                    // Ties on height also replace the current pick, so among equally tall cells
                    // the rightmost one in the row wins and is the one re-measured below.
                    if (height > 0 && (height > maxCellHeight || (height == maxCellHeight && height2 > maxHeight2) || (height == maxCellHeight && height2 == maxHeight2)))
                    {
                        maxCellHeight = height;
                        maxHeight2 = height2;
                        maxHeight2Row = r;
                        maxHeight2Col = c;
                    }
                }

                // The scan above measures with the last argument true; the winning cell is
                // measured again through the overload that passes false, and that second figure
                // becomes the row height.
                if (maxHeight2Row > -1 && maxHeight2Col > -1)
                    maxHeight = CalculateCellHeight(g, maxHeight2Row, maxHeight2Col, skipHidden);

                // if the same size is not requested, set height of each row on its own:
                if (!sameHeight)
                    if (maxHeight > -1)
                    {
                        // The extra space is added before the comparison with the default size, so
                        // a small content height plus extra can still clear the threshold and be
                        // kept.
                        int rh = maxHeight + extra;
                        // Strange reflection of old behavior
                        if (rh <= Rows.DefaultSizeDisplay)
                            rh = -1;
                        Rows[r].Height = rh;
                        maxHeight = -1;
                    }
            }
            // if the same size is requested, set height of all involved rows to the same value:
            if (sameHeight)
                if (maxHeight > -1)
                {
                    // Strange reflection of old behavior
                    int rh = maxHeight + extra;
                    if (rh <= Rows.DefaultSizeDisplay)
                        rh = -1;
                    for (int r = row1; r <= row2; r++)
                        Rows[r].Height = rh;
                }
        }

        /// <summary>
        /// Gets the size of the specified cell.
        /// </summary>
        /// <param name="row">An int that defines the row of the cell to measure.</param>
        /// <param name="col">An int that defines the column of the cell to measure.</param>
        /// <returns>A <see cref="Size"/> structure that contains the height and width of the cell.</returns>
        public Size MeasureCellSize(int row, int col)
        {
            using (Graphics g = CreateGraphics())
            {
                return MeasureCellSize(g, row, col);
            }
        }

        /// <summary>
        /// Gets the size of the specified cell.
        /// </summary>
        /// <param name="g">A <see cref="System.Drawing.Graphics"/> that defines the graphics surface used to draw the cell.</param>
        /// <param name="row">An int that defines the row of the cell to measure.</param>
        /// <param name="col">An int that defines the column of the cell to measure.</param>
        /// <returns>A <see cref="Size"/> structure that contains the height and width of the cell.</returns>
        /// <seealso cref="AutoSizeCols(int)"/>
        /// <seealso cref="AutoSizeRow(int)"/>
        public Size MeasureCellSize(Graphics g, int row, int col)
        {
            int initialHeight;
            int attentionCellHeight;
            // Hidden rows give -1, which is returned as the height; the width is the displayed
            // column width, not a measured one.
            initialHeight = CalculateCellHeight(g, row, col, true, false, out attentionCellHeight);

            return new Size(Cols[col].WidthDisplay, initialHeight);
        }

        /// <summary>
        /// Calculates the height of a cell given its data, image, and styles.
        /// </summary>
        /// <param name="g">A <see cref="System.Drawing.Graphics"/> that defines the graphics surface used to draw the cell.</param>
        /// <param name="row">An int that defines the row index of the cell.</param>
        /// <param name="col">An int that defines the column index of the cell.</param>
        /// <param name="skipHidden">True if we should skip rows that are hidden.</param>
        /// <returns>
        /// An int that represents the height of the specified cell.
        /// If the row specified is not valid, the method returns -1.
        /// </returns>
        private int CalculateCellHeight(Graphics g, int row, int col, bool skipHidden)
        {
            int h;
            return CalculateCellHeight(g, row, col, skipHidden, false, out h);
        }
        #endregion // Auto Sizing
        #endregion
    }
}
