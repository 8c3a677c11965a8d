using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using C1.Util.DX;
using C1.Win.C1Themes;
using C1.Win.FlexReport.Design;
using C1.Win.FlexReport.FlexDesigner;
using DesignStrings = C1.Win.FlexReport.FlexDesigner.Strings;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Designer for FlexReport objects.
    /// </summary>
    public partial class C1FlexReportDesigner : DxControlBase, IRenderResourcesProvider
    {
        #region Public members

        /// <summary>
        /// Selects section.
        /// </summary>
        /// <param name="section">Section</param>
        /// <param name="clear">Whether to clear selection</param>
        /// <param name="primary">Whether to make it primary selection</param>
        public bool SelectSection(Section section, bool clear, bool primary)
        {
            var band = _bands.Find(band_ => band_.SubSection.Owner.Section == section);
            if (band != null)
            {
                _selector.SelectSection(band.Id, clear, primary);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears selection.
        /// </summary>
        public bool SelectNone()
        {
            return _selector.Clear();
        }

        /// <summary>
        /// Selects all fields in current band or section. If called again, selects all sections and fields.
        /// </summary>
        public void SelectAll()
        {
            if (_paragraphFieldEditor.IsEditing)
                _paragraphFieldEditor.SelectAll();
            else
                SelectAllFields();
        }

        /// <summary>
        /// Selects all fields in current band or section. 
        /// </summary>
        public void SelectAllFields()
        {
            // The previous selection is captured before Clear, because the scope of "all" depends
            // on whether sections, bands or a single field were selected.
            var currentIds = _selector.SelectedItems.ToList();
            var selSectionIds = _selector.SelectedSections.ToList();
            var selBandIds = _selector.SelectedItems.Where(id_ => id_.IsBand).ToList();
            var primId = _selector.PrimarySelection;

            _selector.Clear();

            var brickIds = new List<BBId>();

            if (selSectionIds.Count > 0)
            {
                foreach (var id_ in selSectionIds)
                {
                    var band = id_.FindBand(this);
                    if (band != null)
                        brickIds.AddRange(band.GetBandsInSection(this).SelectMany(bnd_ => bnd_.Bricks.Select(b_ => b_.Id)));
                }
            }
            else if (selBandIds.Count > 0)
            {
                foreach (var id_ in selBandIds)
                {
                    var band = id_.FindBand(this);
                    if (band != null)
                        brickIds.AddRange(band.Bricks.Select(b_ => b_.Id));
                }
            }
            else
            {
                // With only a field selected, its containing band is used; with nothing selected,
                // every band's fields are taken.
                var band = primId.FindContainingBand(this);
                if (band != null)
                    brickIds.AddRange(band.Bricks.Select(b_ => b_.Id));
                else
                    _bands.ForEach(band_ => brickIds.AddRange(band_.Bricks.Select(b_ => b_.Id)));
            }

            // A second call with the same set already selected widens the selection to every field
            // of every band. Equality is checked by count and membership, so the order of the
            // lists does not matter.
            var allSelected = currentIds.Count == brickIds.Count;
            if (allSelected)
                for (var i = 0; i < currentIds.Count; i++)
                    if (!brickIds.Contains(currentIds[i]))
                    {
                        allSelected = false;
                        break;
                    }

            if (!allSelected)
            {
                foreach (var id_ in brickIds)
                    _selector.SelectBb(id_, false, false);
            }
            else
            {
                foreach (var band in _bands)
                    foreach (var brick in band.Bricks)
                        _selector.SelectBb(brick.Id, false, false);
            }

            // Restores the field that was primary before the clear, so keyboard focus on the
            // selection survives the call; non-brick primaries are not restored.
            if (primId.IsBrick && primId != _selector.PrimarySelection)
                _selector.SelectBb(primId, false, true);
        }

        /// <summary>
        /// Gets field at specified point.
        /// </summary>
        /// <param name="x">Window coordinate.</param>
        /// <param name="y">Window coordinate.</param>
        /// <returns>Field or null, if not found.</returns>
        public FieldBase GetFieldAtPoint(int x, int y)
        {
            var ht = HitTest(x, y, false, SelectableItems.Fields);
            // HitTest reports -1 when nothing was hit; a hit on a band body without a field gives
            // a band index but a negative brick index.
            if (ht.BrickIdx < 0)
                return null;
            return _bands[ht.BandIdx].Bricks[ht.BrickIdx].Field.Field;
        }

        /// <summary>
        /// Gets subsection at specified point.
        /// </summary>
        /// <param name="x">Window coordinate.</param>
        /// <param name="y">Window coordinate.</param>
        /// <returns>Subsection or null, if not found.</returns>
        public SubSection GetSubSectionAtPoint(int x, int y)
        {
            var ht = HitTest(x, y, false, SelectableItems.Fields);
            if (ht.BandIdx < 0)
                return null;
            return _bands[ht.BandIdx].SubSection.SubSection;
        }

        #endregion Public members

        #region IUndoHandler implementation

        /// <summary>
        /// Clears the undo/redo stack.
        /// </summary>
        public void UndoClear()
        {
            _undo.Clear();
        }

        /// <summary>
        /// Returns <c>true</c> if there is an action to undo; otherwise <c>false</c>.
        /// </summary>
        [Browsable(false)]
        public bool CanUndo
        {
            get
            {
                if (_paragraphFieldEditor.IsEditing)
                    return _paragraphFieldEditor.CanUndo;
                else
                    return _undo.CanUndo;
            }
        }

        /// <summary>
        /// Returns <c>true</c> if there is an action to redo; otherwise <c>false</c>.
        /// </summary>
        [Browsable(false)]
        public bool CanRedo
        {
            get
            {
                if (_paragraphFieldEditor.IsEditing)
                    return _paragraphFieldEditor.CanRedo;
                else
                    return _undo.CanRedo;
            }
        }

        /// <summary>
        /// Saves the current state to undo/redo stack.
        /// </summary>
        public void UndoSaveState()
        {
            _undo.SaveState();
        }

        /// <summary>
        /// Undoes the last action.
        /// </summary>
        public void UndoUndo()
        {
            // Inline editors keep their own undo history, so the report-level stack is untouched
            // while either is editing.
            if (_fieldEditor.IsEditing)
            {
                _fieldEditor.Undo();
                return;
            }
            if (_paragraphFieldEditor.IsEditing)
            {
                _paragraphFieldEditor.Undo();
                return;
            }

            _selector.BeginUpdate();

            // The counter is raised while the undo engine rewrites the report so that change
            // handling keyed on _updatingModel stays suppressed; the model is rebuilt in finally
            // so the bands match the report even when Undo throws.
            _updatingModel++;
            // Defaults to true and is overwritten by the undo engine; if Undo throws the event
            // below is not raised.
            var inRedoMode = true;
            try
            {
                _undo.Undo(out inRedoMode);
            }
            finally
            {
                _updatingModel--;
                RebuildModel(Report);

                _selector.EndUpdate();
            }

            OnValuesChanged(new ValuesChangedEventArgs(ValuesChangedEventArgs.ChangeCause.Undo, inRedoMode));
        }

        /// <summary>
        /// Redoes the last undone action.
        /// </summary>
        public void UndoRedo()
        {
            // The single-line editor has no redo call available here, so report-level redo waits
            // until it closes.
            if (_fieldEditor.IsEditing)
                return;
            // paragraph first
            if (_paragraphFieldEditor.IsEditing)
            {
                _paragraphFieldEditor.Redo();
                return;
            }

            _selector.BeginUpdate();

            _updatingModel++;
            var inRedoMode = true;
            try
            {
                _undo.Redo(out inRedoMode);
            }
            finally
            {
                _updatingModel--;
                RebuildModel(Report);

                _selector.EndUpdate();
            }

            OnValuesChanged(new ValuesChangedEventArgs(ValuesChangedEventArgs.ChangeCause.Redo, inRedoMode));
        }

        /// <summary>
        /// Creates an object that represents the saved state of the undo/redo engine.
        /// </summary>
        /// <returns>The saved state.</returns>
        public object Undo_CreateSavedState(bool suspendChanges = true)
        {
            if (suspendChanges)
            {
                // Opens a manual undo bracket: the counter must be idle and is set to exactly 1,
                // which Undo_PushSavedState or Undo_DiscardSavedState expects and resets to 0.
                // Each created state must be closed by exactly one of them, or later calls with
                // suspendChanges throw.
                if (_updatingModel != 0)
                    throw new InvalidOperationException(DesignStrings.Exception_Undo_CreateSavedState);
                _updatingModel = 1;
            }
            
            return _undo.CreateSavedState();
        }

        /// <summary>
        /// Pushes the state onto the undo stack.
        /// </summary>
        /// <param name="state">The state to be pushed.</param>
        public void Undo_PushSavedState(object state, bool suspendChanges = true)
        {
            if (suspendChanges)
            {
                // Only valid straight after Undo_CreateSavedState with suspendChanges; any nested
                // update in progress makes the counter differ from 1 and throws.
                if (_updatingModel != 1)
                    throw new InvalidOperationException(DesignStrings.Exception_Undo_PushSavedState);
                _updatingModel = 0;
            }
            
            _undo.PushSavedState(state);
            // ValuesChanged is raised only when this call closed the bracket; otherwise the caller
            // owns the notification.
            if (suspendChanges)
                OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Discards the state without saving.
        /// </summary>
        /// <param name="state">The state to be discarded.</param>
        public void Undo_DiscardSavedState(object state, bool suspendChanges = true)
        {
            if (suspendChanges)
            {
                if (_updatingModel != 1)
                    throw new InvalidOperationException(DesignStrings.Exception_Undo_DiscardSavedState);
                _updatingModel = 0;
            }
            _undo.DiscardSavedState(state);
        }

        #endregion IUndoHandler implementation

        #region Public View Manipulations

        /// <summary>
        /// Scroll view by specified amount in window points.
        /// </summary>
        /// <param name="dx">Horizontal amount.</param>
        /// <param name="dy">Vertical amount.</param>
        /// <returns>Value indicating whether control was scrolled or not.</returns>
        public bool Scroll(float dx, float dy)
        {
            return ScrollTo(_tlOffset.X + dx, _tlOffset.Y + dy);
        }

        /// <summary>
        /// Scrolls top-left corner to specified position.
        /// </summary>
        public bool ScrollTo(float x, float y)
        {
            if (UpdateTlOffset(x, y))
            {
                InvalidateRT(true);
                UpdateScrollRange();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scrolls report vertically by small amount.
        /// </summary>
        /// <param name="down">Scroll down or up</param>
        /// <returns>Value indicating whether it was scrolled or already at extreme position</returns>
        public bool ScrollVSmall(bool down)
        {
            // Positive offsets move the content down, so scrolling "down" applies a negative
            // delta; values are in window points.
            return Scroll(0, down ? -4 : 4);
        }

        /// <summary>
        /// Scrolls report vertically by one page up or down.
        /// </summary>
        public bool ScrollVPage(bool down)
        {
            // Keeps 16 points of overlap between consecutive pages so the user keeps context.
            var step = ContentRect.Height - 16;
            return Scroll(0, down ? -step : step);
        }

        /// <summary>
        /// Scrolls report horizontally by small amount.
        /// </summary>
        /// <param name="right">Scroll right or left-</param>
        /// <returns>Value indicating whether it was scrolled or already at extreme position</returns>
        public bool ScrollHSmall(bool right)
        {
            return Scroll(right ? -4 : 4, 0);
        }

        /// <summary>
        /// Scrolls report horizontally by approximately one page right or left.
        /// </summary>
        public bool ScrollHPage(bool right)
        {
            // Uses the content height, not width, for the horizontal page step.
            var step = ContentRect.Height - 16;
            return Scroll(right ? -step : step, 0);
        }

        /// <summary>
        /// Selects either next or previuos logical bricks, scrolls to selection.
        /// </summary>
        public bool SelectNext(bool forward = true)
        {
            if (SelectNextInternal(forward, true))
            {
                ScrollToSelection();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Selects first logical brick on first band and scrolls to selection.
        /// </summary>
        public void SelectFirst()
        {
            SelectFirstBand();
            ScrollToSelection();
            InvalidateRT(true);
        }

        /// <summary>
        /// Selects last logical brick on last band and scrolls to selection.
        /// </summary>
        public void SelectLast()
        {
            SelectLastBand();
            ScrollToSelection();
            InvalidateRT(true);
        }

        /// <summary>
        /// Scrolls report minimally to make selection visible.
        /// </summary>
        public void ScrollToSelection()
        {
            if (!_selector.IsEmpty)
                ScrollToBB(_selector.PrimarySelection);
            else if (_selector.SelectedSectionsCount > 0)
                ScrollToBB(_selector.SelectedSections.First());
        }

        /// <summary>
        /// Expand or conllapses selected bands (all logical bricks or sections).
        /// </summary>
        public void ExpandSelected(bool collapse)
        {
            // Band selections take priority; sections are expanded or collapsed only when no band
            // is selected, and then every band in each section changes.
            var bands = _selector.SelectedItems.Where(id_ => id_.IsBand).Select(b_ => b_.FindBand(this));
            if (bands.Any())
            {
                foreach (var band in bands)
                    band.Collapsed = collapse;
                InvalidateRT(true);
            }
            else
            {
                var sections = _selector.SelectedSections.Select(b_ => b_.FindBand(this));
                if (sections.Any())
                {
                    foreach (var band in sections)
                        foreach (var sband in band.GetBandsInSection(this))
                            sband.Collapsed = collapse;
                    InvalidateRT(true);
                }
            }
        }

        #endregion Public View Manipulations

        #region Public Selection Manipulations

        /// <summary>
        /// Resizes selected logical brick or section by specified amount.
        /// </summary>
        /// <param name="dx">Amount to resize horizontally.</param>
        /// <param name="dy">Amount to resize vertically.</param>
        /// <returns>Value indicating whether was resized or not.</returns>
        public bool ResizeSelection(float dx, float dy)
        {
            if (Locked)
                return false;
            
            if (dx == 0 && dy == 0)
                return false;

            // All the changes in this call are grouped under one raised counter, and the geometry
            // is validated before the single ValuesChanged notification.
            _updatingModel++;
            try
            {
                ResizeSelectionInternal(dx, dy);

                ValidateReportGeometry();
            }
            finally
            {
                _updatingModel--;
            }

            OnValuesChanged(ValuesChangedEventArgs.Default);
            InvalidateRT(true);
            UpdateScrollRange();
            return true;
        }

        internal void ResizeSelectionInternal(float dx, float dy)
        {
            _updatingModel++;
            foreach (var bid in _selector.SelectedItems)
            {
                int band_idx, brick_idx;
                if (bid.FindBandBrick(this, out band_idx, out brick_idx))
                {
                    var band = _bands[band_idx];
                    if (bid.IsBrick)
                    {
                        var brick = band.Bricks[brick_idx];
                        // Sizes are clamped at zero so a negative delta cannot produce negative
                        // bounds.
                        brick.Field.SetSize(Math.Max(brick.Field.Bounds.Width + dx, 0), Math.Max(brick.Field.Bounds.Height + dy, 0));
                    }
                    else
                    {
                        // For a band selection dy changes the subsection height and dx changes the
                        // width of the owning section, which is shared by all its subsections.
                        var subs = band.SubSection;
                        subs.SetHeight(Math.Max(band.BodyHeight + dy, 0));
                        subs.Owner.SetWidth(Math.Max(subs.Owner.Width + dx, 0));
                    }
                }
            }
            _updatingModel--;
        }

        /// <summary>
        /// Moves logical bricks by specified amount.
        /// </summary>
        /// <param name="dx">Amount to move horizontally.</param>
        /// <param name="dy">Amount to move vertically.</param>
        /// <returns>Value indicating whether was moved or not.</returns>
        public bool MoveSelection(float dx, float dy)
        {
            if (Locked)
                return false;
            
            if (dx == 0 && dy == 0)
                return false;

            _updatingModel++;
            try
            {
                MoveSelectionInternal(dx, dy, false);

                ValidateReportGeometry();
            }
            finally
            {
                _updatingModel--;
            }

            OnValuesChanged(ValuesChangedEventArgs.Default);
            InvalidateRT(true);
            UpdateScrollRange();
            return true;
        }

        internal void MoveSelectionInternal(float dx, float dy, bool mouseMove)
        {
            _updatingModel++;

            // Only fields move; selected bands and sections are ignored, and ids that no longer
            // resolve are skipped.
            var list = from bid in _selector.SelectedItems.Where(id_ => id_.IsBrick)
                        let res = bid.FindBrickIndices(this)
                        where res != null
                        select res;

            foreach (var pair in list)
            {
                var band = _bands[pair.Item1];
                var brick = band.Bricks[pair.Item2];

                var bounds = brick.Field.Bounds;
                // Keyboard moves only offset the field within its band; moving between bands
                // happens only for mouse drags.
                if (!mouseMove)
                {
                    // normal move
                    brick.Field.SetLocation(bounds.X + dx, bounds.Y + dy);
                }
                else
                {
                    var trg_y = bounds.Y + dy;
                    var cy = bounds.Height / 2;
                    
                    var trg_band_idx = pair.Item1;

                    trg_y += cy;
                    // For a mouse drag the field's vertical centre, not its top, decides which
                    // band it lands in, so a field is handed over only once more than half of it
                    // crosses a band boundary.
                    if (dy > 0)
                    {
                        var y = band.BodyHeight;
                        // Walks down through the following bands, adding each caption (converted
                        // from window to report units by ZoomFactor) and body height until the
                        // running bottom edge passes the target centre, and stops at the last
                        // band.
                        while (trg_y > y)
                        {
                            if (trg_band_idx >= _bands.Count - 1)
                                break;
                            trg_band_idx++;
                            y += _bands[trg_band_idx].CaptionHeight / ZoomFactor;
                            y += _bands[trg_band_idx].BodyHeight;
                        }
                        
                        // A field is never moved into a collapsed band; it stays in its own band
                        // at the dragged offset, which may lie outside the body.
                        if (trg_band_idx != pair.Item1 && !_bands[trg_band_idx].Collapsed)
                        {
                            // Re-expresses the centre relative to the top of the target band's
                            // body: y is the bottom of that body, so subtracting y and adding its
                            // body height gives the offset from its top.
                            trg_y += _bands[trg_band_idx].BodyHeight - y;
                            MoveBrick(pair.Item1, pair.Item2, trg_band_idx);
                        }
                        
                        brick.Field.SetLocation(bounds.X + dx, trg_y - cy);
                    }
                    else if (dy < 0)
                    {
                        var y = 0F;
                        // Mirror of the downward walk: y runs from zero towards negative values,
                        // subtracting the caption of the band being left and then the body of the
                        // band above, until the centre is no longer above y.
                        while (trg_y < y)
                        {
                            if (trg_band_idx < 1)
                                break;
                            y -= _bands[trg_band_idx].CaptionHeight / ZoomFactor;

                            trg_band_idx--;

                            y -= _bands[trg_band_idx].BodyHeight;
                        }
                        if (trg_band_idx != pair.Item1 && !_bands[trg_band_idx].Collapsed)
                        {
                            // y is now the negative offset of the target band's body top relative
                            // to the source band, so subtracting it gives the centre's position
                            // inside the target body.
                            trg_y -= y;
                            MoveBrick(pair.Item1, pair.Item2, trg_band_idx);
                        }
                        
                        brick.Field.SetLocation(bounds.X + dx, trg_y - cy);
                    }
                    else
                        brick.Field.SetLocation(bounds.X + dx, bounds.Y + dy);
                }
            }

            _updatingModel--;
        }

        /// <summary>
        /// Deletes logical bricks or a section.
        /// </summary>
        public bool DeleteSelection()
        {
            if (Locked)
                return false;
            
            int selSecIdx = -1;
            int firstBandIdx = -1;

            foreach (var bid in _selector.SelectedItems)
            {
                int band_idx, brick_idx;
                if (bid.FindBandBrick(this, out band_idx, out brick_idx))
                {
                    // The section band of the first resolvable item is remembered so something
                    // sensible can be selected after deletion.
                    if (selSecIdx == -1)
                    {
                        firstBandIdx = band_idx;
                        selSecIdx = _bands[firstBandIdx].GetSectionBandIdx(this);
                    }

                    if (bid.IsBrick)
                    {
                        RemoveBrick(band_idx, brick_idx);
                    }
                    else
                    {
                        if (RemoveBand(band_idx))
                        {
                            // If the first band itself was removed its index is no longer valid,
                            // so selection falls back to the section band.
                            if (band_idx == firstBandIdx)
                                firstBandIdx = -1;
                            else if (band_idx < firstBandIdx)
                                firstBandIdx--;
                            if (band_idx < selSecIdx)
                                selSecIdx--;
                        }
                    }
                }
            }

            // Indices are used after removals; selection is restored to the first band, else its
            // section, else cleared.
            if (firstBandIdx != -1)
                _selector.SelectBb(_bands[firstBandIdx].Id, true, true);
            else if (selSecIdx != -1)
                _selector.SelectSection(_bands[selSecIdx].Id, true, true);
            else
                _selector.Clear();

            OnValuesChanged(ValuesChangedEventArgs.Default);

            return true;
        }

        #endregion Public Selection Manipulations

        #region Clipboard Handling

        /// <summary>
        /// Gets a value indicating whether cutting is allowed.
        /// </summary>
        [Browsable(false)]
        public bool CanCut
        {
            get
            {
                if (Locked)
                    return false;

                if (_paragraphFieldEditor.IsEditing)
                    return !string.IsNullOrEmpty(_paragraphFieldEditor.SelectedText);
                else
                    return _clipboardHandler.CanCut;
            }
        }

        /// <summary>
        /// Gets a value indicating whether copying is allowed.
        /// </summary>
        [Browsable(false)]
        public bool CanCopy
        {
            get
            {
                // Copy is not blocked by Locked, since it does not change the report.
                if (_paragraphFieldEditor.IsEditing)
                    return !string.IsNullOrEmpty(_paragraphFieldEditor.SelectedText);
                else
                    return _clipboardHandler.CanCopy;
            }
        }

        /// <summary>
        /// Gets a value indicating whether pasting is allowed.
        /// </summary>
        [Browsable(false)]
        public bool CanPaste
        {
            get
            {
                if (Locked)
                    return false;

                if (_paragraphFieldEditor.IsEditing)
                {
                    // Plain text is tried before RTF; either format is enough to allow pasting in
                    // the paragraph editor.
                    var txtFmt = DataFormats.GetFormat(DataFormats.Text);
                    if (_paragraphFieldEditor.CanPaste(txtFmt))
                        return true;

                    var rtfFmt = DataFormats.GetFormat(DataFormats.Rtf);
                    return _paragraphFieldEditor.CanPaste(rtfFmt);
                }
                else
                    return _clipboardHandler.CanPaste;
            }
        }

        /// <summary>
        /// Gets a value indicating whether deleting is allowed.
        /// </summary>
        [Browsable(false)]
        public bool CanDelete
        {
            get
            {
                if (Locked)
                    return false;
                
                return _clipboardHandler.CanDelete;
            }
        }

        /// <summary>
        /// Cuts selected item(s), if any.
        /// </summary>
        public void DoCut()
        {
            if (Locked)
                return;
            
            if (_paragraphFieldEditor.IsEditing)
            {
                _paragraphFieldEditor.Cut();
                return;
            }

            // State is saved only when the handler reports the operation possible, so a no-op does
            // not add an empty undo step.
            if (_clipboardHandler.CanCut)
                UndoSaveState();
            _clipboardHandler.Cut();
        }

        /// <summary>
        /// Copies selected item(s) to the clipboard, if any.
        /// </summary>
        public void DoCopy()
        {
            if (_paragraphFieldEditor.IsEditing)
            {
                _paragraphFieldEditor.Copy();
                return;
            }

            _clipboardHandler.Copy();
        }

        /// <summary>
        /// Pastes items(s), if any, at the top-left corner of the selection, or at the top left corner of the page.
        /// </summary>
        public void DoPaste()
        {
            if (Locked)
                return;
            
            if (_paragraphFieldEditor.IsEditing)
            {
                _paragraphFieldEditor.Paste();
                return;
            }

            if (_clipboardHandler.CanPaste)
                UndoSaveState();
            _clipboardHandler.Paste();
        }

        /// <summary>
        /// Deletes selection, if any.
        /// </summary>
        public void DoDeleteSelection()
        {
            if (Locked)
                return;
            
            if (_paragraphFieldEditor.IsEditing)
            {
                if (!string.IsNullOrEmpty(_paragraphFieldEditor.SelectedText))
                    _paragraphFieldEditor.SelectedText = string.Empty;

                return;
            }

            // When locked, nothing is saved or deleted because of the early return above.
            if (!_clipboardHandler.CanDelete)
                return;
            UndoSaveState();
            DeleteSelection();
        }
        #endregion Clipboard Handling
    }
}
