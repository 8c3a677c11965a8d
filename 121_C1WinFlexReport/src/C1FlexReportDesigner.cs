/*
 * Carries out the designer's public editing commands on the current selection and reports back
 * what the selection has in common. The commands cover moving, sizing, spacing and stacking of
 * selected bricks, copying one field's style to the others, and setting font, color, alignment,
 * background and border. Selected bricks are pairs of a band index and a brick index into that
 * band's Bricks list in _bands. Most setters return when nothing is selected, then call
 * UndoSaveState, raise _updatingModel for the changes and lower it in finally, and last call
 * OnValuesChanged. The font, color and background commands instead act on the paragraph editor's
 * text selection while it is editing. The getters scan the selected designers and return the value
 * they share, or null when they differ.
 */
using C1.Util.DX;
using C1.Win.Command;
using C1.Win.Command.DX;
using C1.Win.Document;
using C1.Win.Document.Text;
using C1.Win.FlexReport.FlexDesigner;
using C1.Win.FlexReport.FlexDesigner.DesignerUtil;
using C1.Win.FlexReport.Localization;
using C1.Win.FlexReport.Resources;
using C1.Win.FlexReport.Util;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Keys = System.Windows.Forms.Keys;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents a user control that hosts the report designer.
    /// </summary>
    public partial class C1FlexReportDesigner : DxControlBase, FlexDesigner.IRenderResourcesProvider
    {
        #region Public methods

        /// <summary>
        /// Changes the alignment of the fields according to the specified <paramref name="ao"/> <see cref="FieldAlignOperation"/>.
        /// </summary>
        public void DoAlignSelectedFields(FieldAlignOperation ao)
        {
            // A locked designer ignores the command before anything is read or any undo state is
            // saved.
            if (Locked)
                return;

            // Each entry is a tuple: Item1 is the band index into _bands and Item2 is the brick
            // index inside that band's Bricks list.
            var selectedBricks = GetSelectedNonDummyBricks();

            // An empty selection does nothing. A single brick is enough only for z-order and the
            // two grid operations; every other operation lines bricks up against each other, so
            // one brick returns here. The spacing cases also rely on this check, because they
            // divide by Count - 1.
            if (selectedBricks.Count == 0)
            {
                return;
            }
            else if (selectedBricks.Count < 2 &&
                     ao != FieldAlignOperation.SendToBack && ao != FieldAlignOperation.BringToFront &&
                     ao != FieldAlignOperation.AlignToGrid && ao != FieldAlignOperation.SizeToGrid)
            {
                return;
            }

            // The reference field is the first selected brick, taken before any sort below. The
            // align cases copy its edges or center, and the spacing cases start their extents from
            // it.
            var brickBase = _bands[selectedBricks[0].Item1].Bricks[selectedBricks[0].Item2].Field;

            // Undo state is recorded before the first change, so the whole operation is saved at
            // once rather than per brick.
            UndoSaveState();

            bool rebuildModel = false;

            // The counter is raised only while bricks are changed, and finally lowers it even when
            // a case throws, so an exception cannot leave it raised.
            _updatingModel++;

            try
            {
                switch (ao)
                {
                    case FieldAlignOperation.FormatAsTableRow:
                        // Sorts left to right. The comparer truncates the float difference to int,
                        // so lefts closer than one unit compare as equal: 10.4 and 10.9 give
                        // (int)(-0.5) = 0, and their order is not fixed.
                        selectedBricks.Sort((t1_, t2_) => (int)(_bands[t1_.Item1].Bricks[t1_.Item2].Bounds.Left - _bands[t2_.Item1].Bricks[t2_.Item2].Bounds.Left));
                        var left = 0f;
                        // Only bricks in the same band as the leftmost brick after sorting are
                        // placed; selected bricks in other bands keep their bounds.
                        foreach (var t_ in from t_ in selectedBricks where t_.Item1 == selectedBricks[0].Item1 select t_)
                        {
                            var brick = _bands[t_.Item1].Bricks[t_.Item2];
                            // Bricks are laid side by side from x = 0, each keeping its own width
                            // and taking the reference field's top and height. Widths 100, 50 and
                            // 80 give lefts 0, 100 and 150.
                            brick.Field.SetBounds(new RectF(left, brickBase.Bounds.Top, brick.Field.Bounds.Width, brickBase.Bounds.Height));
                            left += brick.Field.Bounds.Width;
                            // Each cell is anchored top and bottom, gets left and right margins of
                            // 60 and a black solid border of width 1.
                            brick.Field.Field.Anchor = AnchorEnum.TopAndBottom;
                            brick.Field.Field.MarginLeft = 60;
                            brick.Field.Field.MarginRight = 60;
                            brick.Field.Field.Border = new Border(1, Color.Black, DashStyle.Solid);
                        }
                        break;
                        
                    case FieldAlignOperation.BringToFront:
                    case FieldAlignOperation.SendToBack:
                        {
                            // Both cases share one loop, and the flag picks the direction for
                            // SetZOrder.
                            bool bringToFront = (ao == FieldAlignOperation.BringToFront);
                            foreach (var t_ in selectedBricks)
                            {
                                _bands[t_.Item1].Bricks[t_.Item2].Field.Field.SetZOrder(bringToFront);
                            }
                            // Z-order changes the order of fields, so the model is rebuilt after
                            // the try block, once _updatingModel is lowered again.
                            rebuildModel = true;
                        }
                        break;
                    case FieldAlignOperation.AlignToGrid:
                        foreach (var t_ in selectedBricks)
                        {
                            var brick = _bands[t_.Item1].Bricks[t_.Item2];
                            // The snapped rectangle is computed for the brick's own band. Only its
                            // location is used here, so the size stays as it was; SizeToGrid below
                            // applies the whole rectangle.
                            var newBounds = Grid.SnapToGrid(brick.Bounds, t_.Item1);
                            brick.Field.SetLocation(newBounds.Left, newBounds.Top);
                        }
                        break;
                    case FieldAlignOperation.AlignCenter:
                        // Centers every brick on the reference field's horizontal center. With
                        // center 200 and width 60 the new left is 200 - 30 = 170.
                        var alignCenter = brickBase.Bounds.Center.X;
                        foreach (var t_ in selectedBricks)
                        {
                            var brick = _bands[t_.Item1].Bricks[t_.Item2];
                            brick.Field.SetLocation(alignCenter - brick.Bounds.Width / 2, brick.Bounds.Top);
                        }
                        break;
                    case FieldAlignOperation.AlignMiddle:
                        // Centers every brick on the reference field's vertical center. The top is
                        // the center minus half the brick's height.
                        var alignCenterY = brickBase.Bounds.Center.Y;
                        foreach (var t_ in selectedBricks)
                        {
                            var brick = _bands[t_.Item1].Bricks[t_.Item2];
                            brick.Field.SetLocation(brick.Bounds.Left, alignCenterY - brick.Bounds.Height / 2);
                        }
                        break;
                    case FieldAlignOperation.AlignLeft:
                        foreach (var t_ in selectedBricks)
                        {
                            var brick = _bands[t_.Item1].Bricks[t_.Item2];
                            // Copies the reference field's left edge and keeps each brick's top.
                            brick.Field.SetLocation(brickBase.Bounds.Left, brick.Bounds.Top);
                        }
                        break;
                    case FieldAlignOperation.AlignRight:
                        foreach (var t_ in selectedBricks)
                        {
                            var brick = _bands[t_.Item1].Bricks[t_.Item2];
                            // Right edges match by placing each left at the reference right minus
                            // the brick width. A right edge of 300 and a width of 80 give a left
                            // of 220.
                            brick.Field.SetLocation(brickBase.Bounds.Right - brick.Bounds.Width, brick.Bounds.Top);
                        }
                        break;
                    case FieldAlignOperation.AlignTop:
                        foreach (var t_ in selectedBricks)
                        {
                            var brick = _bands[t_.Item1].Bricks[t_.Item2];
                            // Copies the reference field's top and keeps each brick's left.
                            brick.Field.SetLocation(brick.Bounds.Left, brickBase.Bounds.Top);
                        }
                        break;
                    case FieldAlignOperation.AlignBottom:
                        foreach (var t_ in selectedBricks)
                        {
                            var brick = _bands[t_.Item1].Bricks[t_.Item2];
                            // Bottom edges match by placing each top at the reference bottom minus
                            // the brick height.
                            brick.Field.SetLocation(brick.Bounds.Left, brickBase.Bounds.Bottom - brick.Bounds.Height);
                        }
                        break;
                    case FieldAlignOperation.SizeToGrid:
                        foreach (var t_ in selectedBricks)
                        {
                            var brick = _bands[t_.Item1].Bricks[t_.Item2];
                            var newBounds = Grid.SnapToGrid(brick.Bounds, t_.Item1);
                            // Unlike AlignToGrid, the snapped rectangle is applied as is, so both
                            // position and size follow the grid.
                            brick.Field.SetBounds(newBounds);
                        }
                        break;
                    case FieldAlignOperation.HeightToTallest:
                        // The tallest height among all selected bricks is found first, and then
                        // every brick gets it while its width is kept.
                        var height = selectedBricks.Select(t_ =>  _bands[t_.Item1].Bricks[t_.Item2].Bounds.Height).Max();
                        foreach (var t_ in selectedBricks)
                        {
                            var brick = _bands[t_.Item1].Bricks[t_.Item2];
                            brick.Field.SetSize(brick.Bounds.Width, height);
                        }
                        break;
                    case FieldAlignOperation.HeightToShortest:
                        // The shortest height among all selected bricks is found first, and then
                        // every brick gets it while its width is kept.
                        var height2 = selectedBricks.Select(t_ => _bands[t_.Item1].Bricks[t_.Item2].Bounds.Height).Min();
                        foreach (var t_ in selectedBricks)
                        {
                            var brick = _bands[t_.Item1].Bricks[t_.Item2];
                            brick.Field.SetSize(brick.Bounds.Width, height2);
                        }
                        break;
                    case FieldAlignOperation.WidthToWidest:
                        // The widest width among all selected bricks is found first, and then
                        // every brick gets it while its height is kept.
                        var width = selectedBricks.Select(t_ => _bands[t_.Item1].Bricks[t_.Item2].Bounds.Width).Max();
                        foreach (var t_ in selectedBricks)
                        {
                            var brick = _bands[t_.Item1].Bricks[t_.Item2];
                            brick.Field.SetSize(width, brick.Bounds.Height);
                        }
                        break;
                    case FieldAlignOperation.WidthToNarrowest:
                        // The narrowest width among all selected bricks is found first, and then
                        // every brick gets it while its height is kept.
                        var width2 = selectedBricks.Select(t_ => _bands[t_.Item1].Bricks[t_.Item2].Bounds.Width).Min();
                        foreach (var t_ in selectedBricks)
                        {
                            var brick = _bands[t_.Item1].Bricks[t_.Item2];
                            brick.Field.SetSize(width2, brick.Bounds.Height);
                        }
                        break;
                    case FieldAlignOperation.EqualHorizontalSpacing:
                    case FieldAlignOperation.IncreaseHorizontalSpacing:
                    case FieldAlignOperation.DecreaseHorizontalSpacing:
                        {
                            // Sorts by left edge, with the same int truncation as the table-row
                            // case, so each brick is placed after its left neighbour.
                            selectedBricks.Sort((t1_, t2_) => (int)(_bands[t1_.Item1].Bricks[t1_.Item2].Bounds.Left - _bands[t2_.Item1].Bricks[t2_.Item2].Bounds.Left));
                            var widthSum = 0f;
                            // The outer extents start from the reference field's edges and the
                            // loop widens them to cover every selected brick while summing the
                            // widths.
                            var mostLeftPosition = brickBase.Bounds.Left;
                            var mostRightPosition = brickBase.Bounds.Right;
                            foreach (var t_ in selectedBricks)
                            {
                                var brick = _bands[t_.Item1].Bricks[t_.Item2];
                                widthSum += brick.Bounds.Width;
                                mostLeftPosition = Math.Min(mostLeftPosition, brick.Bounds.Left);
                                mostRightPosition = Math.Max(mostRightPosition, brick.Bounds.Right);
                            }
                            // Equal spacing is the free space divided by the number of gaps.
                            // Bricks at 0 (width 50), 100 (width 50) and 300 (width 100) span 0 to
                            // 400 with widths summing to 200, so gap = 200 / 2 = 100.
                            var gap = (mostRightPosition - mostLeftPosition - widthSum) / (selectedBricks.Count - 1);
                            if (ao == FieldAlignOperation.IncreaseHorizontalSpacing)
                            {
                                gap += 3f;
                            }
                            else if (ao == FieldAlignOperation.DecreaseHorizontalSpacing)
                            {
                                gap -= 3f;
                            }
                            // Overlapping bricks can make the free space negative, and increasing
                            // or decreasing by 3 can also push it below zero, so the gap is
                            // clamped at 0 and bricks end up touching.
                            if (gap < 0)
                            { 
                                gap = 0f;
                            }

                            // The first brick stays put. Each later brick goes right after its
                            // neighbour's right edge, which the previous iteration has already
                            // moved, so the loop must run in sorted order. Continuing the example,
                            // the second brick moves to 150 and the third to 300.
                            for (int i = 1; i < selectedBricks.Count; i++)
                            {
                                var t_ = selectedBricks[i];
                                var u_ = selectedBricks[i - 1];
                                var brick = _bands[t_.Item1].Bricks[t_.Item2];
                                brick.Field.SetLocation(_bands[u_.Item1].Bricks[u_.Item2].Bounds.Right + gap, brick.Bounds.Top);
                            }

                            break;
                        }
                    case FieldAlignOperation.EqualVerticalSpacing:
                    case FieldAlignOperation.IncreaseVerticalSpacing:
                    case FieldAlignOperation.DecreaseVerticalSpacing:
                        {
                            // Same as the horizontal spacing, applied top to bottom: sorts by top,
                            // sums heights, spreads the vertical span and stacks each brick below
                            // the one before it.
                            selectedBricks.Sort((t1_, t2_) => (int)(_bands[t1_.Item1].Bricks[t1_.Item2].Bounds.Top - _bands[t2_.Item1].Bricks[t2_.Item2].Bounds.Top));
                            var heightSum = 0f;
                            var mostTopPosition = brickBase.Bounds.Top;
                            var mostBottomPosition = brickBase.Bounds.Bottom;
                            foreach (var t_ in selectedBricks)
                            {
                                var brick = _bands[t_.Item1].Bricks[t_.Item2];
                                heightSum += brick.Bounds.Height;
                                mostTopPosition = Math.Min(mostTopPosition, brick.Bounds.Top);
                                mostBottomPosition = Math.Max(mostBottomPosition, brick.Bounds.Bottom);
                            }
                            var gap = (mostBottomPosition - mostTopPosition - heightSum) / (selectedBricks.Count - 1);
                            // The two checks are separate ifs, but since ao has one value at most
                            // one adjusts the gap by 3.
                            if (ao == FieldAlignOperation.IncreaseVerticalSpacing)
                            {
                                gap += 3f;
                            }
                            if (ao == FieldAlignOperation.DecreaseVerticalSpacing)
                            {
                                gap -= 3f;
                            }
                            if (gap < 0f)
                            { 
                                gap = 0f;
                            }

                            // Each brick's top is placed below its upper neighbour's already moved
                            // bottom, so the order of the loop matters.
                            for (int i = 1; i < selectedBricks.Count; i++)
                            {
                                var t_ = selectedBricks[i];
                                var u_ = selectedBricks[i - 1];
                                var brick = _bands[t_.Item1].Bricks[t_.Item2];
                                brick.Field.SetLocation(brick.Bounds.Left, _bands[u_.Item1].Bricks[u_.Item2].Bounds.Bottom + gap);
                            }
                            break;
                        }
                }
            }
            finally
            {
                _updatingModel--;
            }

            // The rebuild comes after the counter is lowered and only for z-order changes.
            if (rebuildModel)
            {
                RebuildModel(Report);
            }

            // Listeners are notified whenever the checks at the top pass, even for an operation
            // that no case handles.
            OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Applies the style of the first selected field to the other selected fields.
        /// </summary>
        public void DoApplyStyleToSelectedFields()
        {
            // Copying needs a source and at least one target, so fewer than two selected field
            // designers does nothing.
            var designers = GetSelectedFieldDesigners();
            if (designers.Count < 2)
            {
                return;
            }

            // The first selected designer's field is the style source; the loop from index 1
            // copies it onto every other designer.
            var field = designers[0].Field;

            UndoSaveState();

            _updatingModel++;

            try
            {
                for (int i = 1; i < designers.Count; i++)
                {
                    designers[i].CopyStyleFrom(field);
                }
            }
            finally
            {
                _updatingModel--;
            }

            OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Sets the font name of the selected fields.
        /// </summary>
        public void DoSetFontName(string fontName)
        {
            // While the paragraph editor is editing, the font goes to its text selection only,
            // with no undo state saved and no values-changed notice from this method.
            if (_paragraphFieldEditor.IsEditing)
            {
                _paragraphFieldEditor.SelectionFontName = fontName;
                return;
            }

            var selectedFields = GetSelectedFieldDesigners();
            if (selectedFields.Count == 0)
            {
                return;
            }
            UndoSaveState();
            _updatingModel++;
            try
            {
                // Every selected field designer gets the same font name.
                selectedFields.ForEach(d_ => d_.SetFontName(fontName));
            }
            finally
            {
                _updatingModel--;
            }
            OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Sets the font size of the selected fields.
        /// </summary>
        public void DoSetFontSize(float size, bool absolute)
        {
            if (_paragraphFieldEditor.IsEditing)
            {
                // In the editor, an absolute call sets the size directly. A relative call adds
                // size to the selection's size, using 9 when the editor reports none.
                if (absolute)
                {
                    _paragraphFieldEditor.SelectionFontSize = size;
                }
                else
                {
                    var currentSize = _paragraphFieldEditor.SelectionFontSize ?? 9f;
                    // A relative change is dropped when the result would not be positive: a size
                    // of 8 with a change of -10 gives -2, and nothing is set.
                    if (currentSize + size > 0)
                    {
                        _paragraphFieldEditor.SelectionFontSize = currentSize + size;
                    }
                }
                return;
            }

            var selectedFields = GetSelectedFieldDesigners();
            if (selectedFields.Count == 0)
            {
                return;
            }
            UndoSaveState();
            _updatingModel++;
            try
            {
                // The absolute flag is passed through, so each designer decides how to apply a
                // relative change to its own size.
                selectedFields.ForEach(d_ => d_.SetFontSize(size, absolute));
            }
            finally
            {
                _updatingModel--;
            }
            OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Sets the font style of the selected fields.
        /// </summary>
        public void DoSetFontStyle(bool? bold, bool? italic, bool? underline)
        {
            if (_paragraphFieldEditor.IsEditing)
            {
                // A null argument leaves that attribute unchanged, so a caller can toggle one
                // style without touching the other two.
                if (bold.HasValue)
                    _paragraphFieldEditor.SelectionFontBold = bold.Value;
                if (italic.HasValue)
                    _paragraphFieldEditor.SelectionFontItalic = italic.Value;
                if (underline.HasValue)
                    _paragraphFieldEditor.SelectionFontUnderline = underline.Value;
                return;
            }

            var selectedFields = GetSelectedFieldDesigners();
            if (selectedFields.Count == 0)
            {
                return;
            }
            UndoSaveState();
            _updatingModel++;
            try
            {
                // The three nullable flags go to each designer unchanged, so null keeps its
                // meaning of leaving that attribute alone.
                selectedFields.ForEach(d_ => d_.SetFontStyle(bold, italic, underline));
            }
            finally
            {
                _updatingModel--;
            }
            OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Sets the foreground color of the selected fields.
        /// </summary>
        public void DoSetForeColor(Color color)
        {
            // While editing, the color goes to the paragraph editor's text selection and this
            // method returns without saving undo state.
            if (_paragraphFieldEditor.IsEditing)
            {
                _paragraphFieldEditor.SelectionColor = color;
                return;
            }

            var selectedFields = GetSelectedFieldDesigners();
            if (selectedFields.Count == 0)
            {
                return;
            }
            UndoSaveState();
            _updatingModel++;
            try
            {
                selectedFields.ForEach(d_ => d_.SetForeColor(color));
            }
            finally
            {
                _updatingModel--;
            }
            OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Horizontally or vertically aligns the selected fields.
        /// </summary>
        public void DoSetTextAlign(FieldAlignEnum align, bool horizontal, bool vertical)
        {
            // Unlike the font setters, text alignment is not redirected to the paragraph editor
            // while it is editing.
            var selectedFields = GetSelectedFieldDesigners();
            if (selectedFields.Count == 0)
            {
                return;
            }
            UndoSaveState();
            _updatingModel++;
            try
            {
                // The two flags are passed through, so each designer decides whether the
                // horizontal part, the vertical part, or both are applied.
                selectedFields.ForEach(d_ => d_.SetTextAlign(align, horizontal, vertical));
            }
            finally
            {
                _updatingModel--;
            }
            OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Sets the background of the selected fields.
        /// </summary>
        public void DoSetBackground(C1Brush background, bool clone)
        {
            if (_paragraphFieldEditor.IsEditing)
            {
                // The editor takes only a solid brush's color. Any other brush type is ignored
                // while editing, and the method still returns.
                if (background is C1SolidBrush solidBrush)
                {
                    _paragraphFieldEditor.SelectionBackColor = solidBrush.Color;
                }
                return;
            }

            // Background and border setters use the visual designers rather than the field
            // designers used by the font setters.
            var selectedFields = GetSelectedVisualDesigners();
            if (selectedFields.Count == 0)
            {
                return;
            }
            UndoSaveState();
            _updatingModel++;
            try
            {
                // With clone set, each designer gets its own copy of the brush from Clone.
                // Otherwise every designer receives the same brush instance.
                selectedFields.ForEach(d_ => d_.SetBackground(clone ? (C1Brush)background.Clone() : background));
            }
            finally
            {
                _updatingModel--;
            }
            OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Sets the border of the selected fields.
        /// </summary>
        public void DoSetBorder(Border border)
        {
            var selectedFields = GetSelectedVisualDesigners();
            if (selectedFields.Count == 0)
            {
                return;
            }
            UndoSaveState();
            _updatingModel++;
            try
            {
                // The same Border instance is passed to every selected designer.
                selectedFields.ForEach(d_ => d_.SetBorder(border));
            }
            finally
            {
                _updatingModel--;
            }
            OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Sets the border style of the selected fields.
        /// </summary>
        public void DoSetBorderStyle(DashStyle dashStyle)
        {
            var selectedFields = GetSelectedVisualDesigners();
            if (selectedFields.Count == 0)
            {
                return;
            }
            UndoSaveState();
            _updatingModel++;
            try
            {
                // The second argument is true for any dash style whose numeric value is non-zero.
                selectedFields.ForEach(d_ => d_.SetBorderStyle(dashStyle, (uint)dashStyle > 0 ));
            }
            finally
            {
                _updatingModel--;
            }
            OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Sets the border width of the selected fields.
        /// </summary>
        public void DoSetBorderWidth(double width)
        {
            var selectedFields = GetSelectedVisualDesigners();
            if (selectedFields.Count == 0)
            {
                return;
            }
            UndoSaveState();
            _updatingModel++;
            try
            {
                // The same width is applied to every selected visual designer.
                selectedFields.ForEach(d_ => d_.SetBorderWidth(width));
            }
            finally
            {
                _updatingModel--;
            }
            OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Sets the border color of the selected fields.
        /// </summary>
        public void DoSetBorderColor(Color color)
        {
            var selectedFields = GetSelectedVisualDesigners();
            if (selectedFields.Count == 0)
            {
                return;
            }
            UndoSaveState();
            _updatingModel++;
            try
            {
                // The same color is applied to every selected visual designer.
                selectedFields.ForEach(d_ => d_.SetBorderColor(color));
            }
            finally
            {
                _updatingModel--;
            }
            OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        public void DoDoubleClick()
        {
            // Double-click is allowed only when exactly one field is selected.

            var selected = GetSelectedVisualDesigners();
            if (selected.Count != 1)
            {
                return;
            }

            // The action goes to that designer's own DoDoubleClick; no undo state is saved and no
            // values-changed notice is raised here.
            selected[0].DoDoubleClick();
        }

        public bool CanSetTextStyles()
        {
            // True when at least one selected field designer allows text styles, so an empty
            // selection gives false.
            return GetSelectedFieldDesigners().Any(d_ => d_.CanSetTextStyles);
        }

        /// <summary>
        /// Returns the font name of the selected fields, or null if the property value differs across the fields.
        /// </summary>
        public string GetFontName()
        {
            // While editing, the name comes from the paragraph editor's selection and the fields
            // are not consulted.
            if (_paragraphFieldEditor.IsEditing)
            {
                return _paragraphFieldEditor.SelectionFontName;
            }

            string fontName = null;

            foreach (var d_ in GetSelectedFieldDesigners())
            {
                // Designers that report null are skipped. The first name found is kept, and any
                // later different name returns null: "Arial", null, "Arial" gives "Arial", while
                // "Arial", "Tahoma" gives null. An empty selection also gives null.
                var fn = d_.GetFontName();
                if (fn != null)
                {
                    if (fontName != null)
                    {
                        if (fontName != fn)
                        {
                            return null;
                        }
                        continue;
                    }
                    fontName = fn;
                }
            }
            return fontName;    
        }

        /// <summary>
        /// Returns the font size of the selected fields, or null if it can not be determined.
        /// </summary>
        public float? GetFontSize()
        {
            if (_paragraphFieldEditor.IsEditing)
            {
                // While editing, the size comes from the paragraph editor's selection, which may
                // itself be null.
                return _paragraphFieldEditor.SelectionFontSize;
            }

            float? fontSize = null;

            foreach (var d_ in GetSelectedFieldDesigners())
            {
                // Sizes follow the same rule as names: nulls are skipped, the first size is kept,
                // and a later different size returns null at once.
                var fs = d_.GetFontSize();
                if (fs != null)
                {
                    if (fontSize != null)
                    {
                        if (fontSize != fs)
                        {
                            return null;
                        }
                        continue;
                    }
                    fontSize = fs;
                }
            }
            return fontSize;  
        }

        /// <summary>
        /// Determines the font style attributes of the selected fields.
        /// For any attribute (bold, italic or underline) the argument will have a non-null value if it has 
        /// the same value across all the selected fields, and will have the value set to NULL if some of 
        /// the selected fields have different values for the given attribute.
        /// </summary>
        public void GetFontStyle(out bool? bold, out bool? italic, out bool? underline)
        {
            if (_paragraphFieldEditor.IsEditing)
            {
                bold = _paragraphFieldEditor.SelectionFontBold;
                italic = _paragraphFieldEditor.SelectionFontItalic;
                underline = _paragraphFieldEditor.SelectionFontUnderline;
                return;
            }

            // All three start as null, and each attribute has a flag that stays true until that
            // attribute meets a conflict.
            underline = italic = bold = null;
            var first = true;
            var firstItalic = true;
            var firstUl = true;
            foreach (var d_ in GetSelectedFieldDesigners())
            {
                d_.GetFontStyle(out bool? b, out bool? i, out bool? u);
                // After a conflict the flag turns false, so the attribute stays null. Bold values
                // true, false, true reset bold to null at the second field; without the flag the
                // third field would set it back to true.
                if (first && b != null)
                {
                    if (bold == null)
                    {
                        bold = b;
                    }
                    else if (bold != b)
                    {
                        first = false;
                        bold = null;
                    }
                }

                if (firstItalic && i != null)
                {
                    if (italic == null)
                    {
                        italic = i;
                    }
                    else if (italic != i)
                    {
                        firstItalic = false;
                        italic = null;
                    }
                }

                if (firstUl && u != null)
                {
                    if (underline == null)
                    {
                        underline = u;
                    }
                    else if (underline != u)
                    {
                        firstUl = false;
                        underline = null;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the font color of the selected fields, or null if it can not be determined.
        /// </summary>
        public Color? GetForeColor()
        {
            if (_paragraphFieldEditor.IsEditing)
            {
                // While editing, the color comes from the paragraph editor's selection.
                return _paragraphFieldEditor.SelectionColor;
            }

            Color? fontColor = null;

            foreach (var d_ in GetSelectedFieldDesigners())
            {
                var fc = d_.GetForeColor();
                if (fc != null)
                {
                    if (fontColor != null)
                    {
                        if (fontColor != fc)
                        {
                            return null;
                        }
                        continue;
                    }
                    fontColor = fc;
                }
            }
            return fontColor;   
        }

        /// <summary>
        /// Returns the horizontal text alignment of the selected fields, or null if it can not be determined 
        /// or different fields have different alignment.
        /// </summary>
        public TextAlignHorz? GetTextAlignHorz()
        {
            TextAlignHorz? align = null;

            foreach (var d_ in GetSelectedFieldDesigners())
            {
                // Works like GetFontName, but with no paragraph-editor branch: null alignments are
                // skipped and the first differing value returns null.
                var fc = d_.GetTextAlignHorz();
                if (fc != null)
                {
                    if (align != null)
                    {
                        if (align != fc)
                        {
                            return null;
                        }
                        continue;
                    }
                    align = fc;
                }
            }
            return align;   
        }

        /// <summary>
        /// Returns the backgrund of the selected fields, or null if it can not be determined.
        /// </summary>
        public C1Brush GetBackground()
        {
            if (_paragraphFieldEditor.IsEditing)
            {
                // The editor's selection color is wrapped in a new solid brush, and no color gives
                // null.
                var bgColor = _paragraphFieldEditor.SelectionBackColor;
                if (bgColor == null)
                    return null;
                return new C1SolidBrush(bgColor.Value);
            }

            C1Brush result = null;

            foreach (var d_ in GetSelectedVisualDesigners())
            {
                var bg = d_.GetBackground();
                if (bg != null)
                {
                    if (result != null)
                    {
                        // Brushes are matched with Compare rather than by reference, so equal
                        // brushes held as separate instances still count as the same background.
                        if (!result.Compare(bg))
                        {
                            return null;
                        }
                        continue;
                    }
                    result = bg;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the border of the selected fields, or null if it can not be determined.
        /// </summary>
        public Border GetBorder()
        {
            Border border = null;

            foreach (var fd in GetSelectedVisualDesigners())
            {
                // Unlike the other getters, a null border is not skipped. While no border is held,
                // each designer's border, null included, becomes the candidate, and only a
                // non-null candidate is compared with the next designers through Compare.
                var bord = fd.GetBorder();
                if (border != null)
                {
                    if (!border.Compare(bord))
                    {
                        return null;
                    }
                    continue;
                }
                border = bord;
            }
            return border;
        }

        #endregion
    }
}
