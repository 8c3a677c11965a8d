/*
 * Applies layout and formatting commands to the fields selected in the report designer, and reads
 * back the formatting they share. Fields are reached as (band index, brick index) pairs into
 * _bands, or through field and visual-object designers. Methods that change fields mostly follow
 * one order: check the selection, call UndoSaveState, raise _updatingModel, apply the change
 * inside try/finally, lower the counter, then call OnValuesChanged. While _paragraphFieldEditor is
 * editing, the font, color and background methods act on the editor's text selection instead of on
 * fields. The getters merge values from the selected designers and return null when two non-null
 * values differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Document;
using C1.Win.FlexReport.FlexDesigner;
using C1.Util;
using C1.Win.FlexReport.Design;
using C1.Util.DX;
namespace C1.Win.FlexReport
{
    public partial class C1FlexReportDesigner : C1.Win.FlexReport.DxControlBase, C1.Win.FlexReport.FlexDesigner.IRenderResourcesProvider { 
        /// <summary>
        /// Does nothing when the designer is Locked. The reference for the align, distribute and
        /// table-row operations is the first pair that GetSelectedNonDummyBricks returns. It is
        /// captured before any sort, so later sorting by position does not change which field is
        /// the reference.
        /// </summary>
        public void DoAlignSelectedFields(FieldAlignOperation ao) {
            if (Locked) {
                return;
            }
            // Each tuple holds a band index in Item1 and a brick index within that band's Bricks
            // in Item2.
            System.Collections.Generic.List<System.Tuple<int, int>> selectedBricks = GetSelectedNonDummyBricks();
            if (selectedBricks.Count == 0) {
                return;
            }
            // Only z-order and grid snapping make sense on one brick. Every other operation needs
            // at least two bricks, which also keeps the spacing divisor below from ever being
            // zero.
            if (selectedBricks.Count < 2 && ao != FieldAlignOperation.SendToBack && ao != FieldAlignOperation.BringToFront && ao != FieldAlignOperation.AlignToGrid && ao != FieldAlignOperation.SizeToGrid) {
                return;
            }
            System.Tuple<int, int> first = selectedBricks[0];
            C1.Win.FlexReport.FlexDesigner.Brick firstBrick = this._bands[first.Item1].Bricks[first.Item2];
            C1.Win.FlexReport.FlexDesigner.ModelFieldBase firstField = firstBrick.Field;
            // The snapshot is taken once, before any field moves, so a single undo reverts the
            // whole operation.
            this.UndoSaveState();
            bool rebuild = false;
            // The counter is raised for the whole switch and lowered in finally, so it is restored
            // even if a setter throws.
            this._updatingModel++;
            try {
                switch (ao) {
                    case FieldAlignOperation.FormatAsTableRow: {
                            // Sorts left to right. The comparer truncates the float difference to
                            // int, so lefts less than one unit apart compare as equal (for example
                            // 10.4 and 10.9 give (int)(-0.5) = 0).
                            selectedBricks.Sort((t1, t2) => (int)(this._bands[t1.Item1].Bricks[t1.Item2].Bounds.Left - this._bands[t2.Item1].Bricks[t2.Item2].Bounds.Left));
                            float x = 0f;
                            // Lays out only the bricks in the same band as the leftmost brick,
                            // packing them edge to edge from x = 0. They take the top and height
                            // of the reference field, not of the leftmost brick. For example,
                            // widths 100, 50 and 80 get lefts 0, 100 and 150.
                            foreach (System.Tuple<int, int> item in selectedBricks.Where(t => t.Item1 == selectedBricks[0].Item1)) {
                                C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[item.Item1].Bricks[item.Item2];
                                brick.Field.SetBounds(new RectF(x, firstField.Bounds.Top, brick.Field.Bounds.Width, firstField.Bounds.Height));
                                x += brick.Field.Bounds.Width;
                                // Each packed field is also anchored TopAndBottom, given left and
                                // right margins of 60 and a solid black border of width 1.
                                brick.Field.Field.Anchor = C1.Win.FlexReport.AnchorEnum.TopAndBottom;
                                brick.Field.Field.MarginLeft = 60;
                                brick.Field.Field.MarginRight = 60;
                                ((VisualReportObject)brick.Field.Field).Border = new C1.Win.C1Document.Border(1, System.Drawing.Color.Black, C1.Win.C1Document.DashStyle.Solid);
                            }

                            break;
                        }
                    case FieldAlignOperation.BringToFront:
                    case FieldAlignOperation.SendToBack: {
                            bool bringToFront = ao == FieldAlignOperation.BringToFront;
                            foreach (System.Tuple<int, int> item in selectedBricks) {
                                // This case is the only one that sets rebuild, so the model is
                                // rebuilt after the counter is lowered.
                                this._bands[item.Item1].Bricks[item.Item2].Field.Field.SetZOrder(bringToFront);
                            }

                            rebuild = true;
                            break;
                        }
                    case FieldAlignOperation.AlignToGrid:
                        foreach (System.Tuple<int, int> item in selectedBricks) {
                            C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[item.Item1].Bricks[item.Item2];
                            // Snapping takes the band index. AlignToGrid uses only the snapped
                            // position and keeps the brick's size, whereas SizeToGrid below
                            // applies the whole snapped rectangle.
                            RectF snapped = this.Grid.SnapToGrid(brick.Bounds, item.Item1);
                            brick.Field.SetLocation(snapped.Left, snapped.Top);
                        }

                        break;
                    case FieldAlignOperation.AlignCenter: {
                            // Centers every brick on the reference's center. For example, a
                            // reference at left 100 and width 80 has center 140, so a brick 40
                            // wide is moved to left 120.
                            float centerX = firstField.Bounds.Center.X;
                            foreach (System.Tuple<int, int> item in selectedBricks) {
                                C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[item.Item1].Bricks[item.Item2];
                                brick.Field.SetLocation(centerX - brick.Bounds.Width / 2, brick.Bounds.Top);
                            }

                            break;
                        }
                    case FieldAlignOperation.AlignMiddle: {
                            float centerY = firstField.Bounds.Center.Y;
                            foreach (System.Tuple<int, int> item in selectedBricks) {
                                C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[item.Item1].Bricks[item.Item2];
                                brick.Field.SetLocation(brick.Bounds.Left, centerY - brick.Bounds.Height / 2);
                            }

                            break;
                        }
                    case FieldAlignOperation.AlignLeft:
                        foreach (System.Tuple<int, int> item in selectedBricks) {
                            C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[item.Item1].Bricks[item.Item2];
                            // Only the horizontal position changes; each brick keeps its own top.
                            brick.Field.SetLocation(firstField.Bounds.Left, brick.Bounds.Top);
                        }

                        break;
                    case FieldAlignOperation.AlignRight:
                        foreach (System.Tuple<int, int> item in selectedBricks) {
                            C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[item.Item1].Bricks[item.Item2];
                            // Right edges line up. With a reference right of 300, a brick 120 wide
                            // gets left 180.
                            brick.Field.SetLocation(firstField.Bounds.Right - brick.Bounds.Width, brick.Bounds.Top);
                        }

                        break;
                    case FieldAlignOperation.AlignTop:
                        foreach (System.Tuple<int, int> item in selectedBricks) {
                            C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[item.Item1].Bricks[item.Item2];
                            // Only the vertical position changes; each brick keeps its own left.
                            brick.Field.SetLocation(brick.Bounds.Left, firstField.Bounds.Top);
                        }

                        break;
                    case FieldAlignOperation.AlignBottom:
                        foreach (System.Tuple<int, int> item in selectedBricks) {
                            C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[item.Item1].Bricks[item.Item2];
                            // Bottom edges line up. With a reference bottom of 200, a brick 30
                            // high gets top 170.
                            brick.Field.SetLocation(brick.Bounds.Left, firstField.Bounds.Bottom - brick.Bounds.Height);
                        }

                        break;
                    case FieldAlignOperation.SizeToGrid:
                        foreach (System.Tuple<int, int> item in selectedBricks) {
                            C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[item.Item1].Bricks[item.Item2];
                            RectF snapped = this.Grid.SnapToGrid(brick.Bounds, item.Item1);
                            brick.Field.SetBounds(snapped);
                        }

                        break;
                    case FieldAlignOperation.HeightToTallest: {
                            // The selection has at least two bricks here, so Max does not see an
                            // empty sequence. Widths are left as they are.
                            float maxHeight = selectedBricks.Select(t => this._bands[t.Item1].Bricks[t.Item2].Bounds.Height).Max();
                            foreach (System.Tuple<int, int> item in selectedBricks) {
                                C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[item.Item1].Bricks[item.Item2];
                                brick.Field.SetSize(brick.Bounds.Width, maxHeight);
                            }

                            break;
                        }
                    case FieldAlignOperation.HeightToShortest: {
                            // Uses the smallest height. Widths are unchanged.
                            float minHeight = selectedBricks.Select(t => this._bands[t.Item1].Bricks[t.Item2].Bounds.Height).Min();
                            foreach (System.Tuple<int, int> item in selectedBricks) {
                                C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[item.Item1].Bricks[item.Item2];
                                brick.Field.SetSize(brick.Bounds.Width, minHeight);
                            }

                            break;
                        }
                    case FieldAlignOperation.WidthToWidest: {
                            // Uses the largest width. Heights are unchanged.
                            float maxWidth = selectedBricks.Select(t => this._bands[t.Item1].Bricks[t.Item2].Bounds.Width).Max();
                            foreach (System.Tuple<int, int> item in selectedBricks) {
                                C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[item.Item1].Bricks[item.Item2];
                                brick.Field.SetSize(maxWidth, brick.Bounds.Height);
                            }

                            break;
                        }
                    case FieldAlignOperation.WidthToNarrowest: {
                            // Uses the smallest width. Heights are unchanged.
                            float minWidth = selectedBricks.Select(t => this._bands[t.Item1].Bricks[t.Item2].Bounds.Width).Min();
                            foreach (System.Tuple<int, int> item in selectedBricks) {
                                C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[item.Item1].Bricks[item.Item2];
                                brick.Field.SetSize(minWidth, brick.Bounds.Height);
                            }

                            break;
                        }
                    case FieldAlignOperation.EqualHorizontalSpacing:
                    case FieldAlignOperation.IncreaseHorizontalSpacing:
                    case FieldAlignOperation.DecreaseHorizontalSpacing: {
                            // Sorts left to right so that each brick can be placed after its left
                            // neighbour. The same int truncation applies as in the table-row case.
                            selectedBricks.Sort((t1, t2) => (int)(this._bands[t1.Item1].Bricks[t1.Item2].Bounds.Left - this._bands[t2.Item1].Bricks[t2.Item2].Bounds.Left));
                            float totalWidth = 0f;
                            // These seeds come from the reference field, which is itself in the
                            // selection, so the loop still finds the true outer edges.
                            float left = firstField.Bounds.Left;
                            float right = firstField.Bounds.Right;
                            foreach (System.Tuple<int, int> item in selectedBricks) {
                                C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[item.Item1].Bricks[item.Item2];
                                totalWidth += brick.Bounds.Width;
                                left = Math.Min(left, brick.Bounds.Left);
                                right = Math.Max(right, brick.Bounds.Right);
                            }

                            // The equal gap is the free span divided among the count minus one
                            // gaps. For example, bricks at 0–50, 80–130 and 200–240 give (240 − 0
                            // − 140) / 2 = 50, so the middle brick moves to 100 and the last to
                            // 200.
                            float spacing = (right - left - totalWidth) / (selectedBricks.Count - 1);
                            // Increase and decrease shift the equal gap by 3 units.
                            if (ao == FieldAlignOperation.IncreaseHorizontalSpacing) {
                                spacing = spacing + 3;
                            }
                            else if (ao == FieldAlignOperation.DecreaseHorizontalSpacing) {
                                spacing = spacing - 3;
                            }

                            // Overlapping bricks can make the gap negative. It is clamped so they
                            // sit edge to edge instead.
                            if (spacing < 0) {
                                spacing = 0;
                            }

                            // The leftmost brick stays where it is. Each later brick is placed
                            // after the right edge of the one before it, read at that point in the
                            // loop, and keeps its own top.
                            for (int i = 1; i < selectedBricks.Count; i++) {
                                System.Tuple<int, int> current = selectedBricks[i];
                                System.Tuple<int, int> previous = selectedBricks[i - 1];
                                C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[current.Item1].Bricks[current.Item2];
                                brick.Field.SetLocation(this._bands[previous.Item1].Bricks[previous.Item2].Bounds.Right + spacing, brick.Bounds.Top);
                            }

                            break;
                        }
                    case FieldAlignOperation.EqualVerticalSpacing:
                    case FieldAlignOperation.IncreaseVerticalSpacing:
                    case FieldAlignOperation.DecreaseVerticalSpacing: {
                            // The vertical version of the spacing case above. It sorts top to
                            // bottom, uses heights, and keeps each brick's left.
                            selectedBricks.Sort((t1, t2) => (int)(this._bands[t1.Item1].Bricks[t1.Item2].Bounds.Top - this._bands[t2.Item1].Bricks[t2.Item2].Bounds.Top));
                            float totalHeight = 0f;
                            float top = firstField.Bounds.Top;
                            float bottom = firstField.Bounds.Bottom;
                            foreach (System.Tuple<int, int> item in selectedBricks) {
                                C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[item.Item1].Bricks[item.Item2];
                                totalHeight += brick.Bounds.Height;
                                top = Math.Min(top, brick.Bounds.Top);
                                bottom = Math.Max(bottom, brick.Bounds.Bottom);
                            }

                            // For example, bricks at 0–20, 30–50 and 100–120 give (120 − 0 − 60) /
                            // 2 = 30.
                            float spacing = (bottom - top - totalHeight) / (selectedBricks.Count - 1);
                            if (ao == FieldAlignOperation.IncreaseVerticalSpacing) {
                                spacing = spacing + 3;
                            }

                            if (ao == FieldAlignOperation.DecreaseVerticalSpacing) {
                                spacing = spacing - 3;
                            }

                            if (spacing < 0) {
                                spacing = 0;
                            }

                            // The topmost brick stays where it is. Each later brick is placed
                            // below the previous one's bottom plus the gap.
                            for (int i = 1; i < selectedBricks.Count; i++) {
                                System.Tuple<int, int> current = selectedBricks[i];
                                System.Tuple<int, int> previous = selectedBricks[i - 1];
                                C1.Win.FlexReport.FlexDesigner.Brick brick = this._bands[current.Item1].Bricks[current.Item2];
                                brick.Field.SetLocation(brick.Bounds.Left, this._bands[previous.Item1].Bricks[previous.Item2].Bounds.Bottom + spacing);
                            }

                            break;
                        }
                }
            }
            finally {
                this._updatingModel--;
            }
            // The rebuild runs only after z-order changes, and only after _updatingModel has been
            // restored.
            if (rebuild) {
                this.RebuildModel(this.Report);
            }

            // Raised once per operation, not once per field.
            this.OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Copies the style of the first selected field onto each of the others. It needs at least
        /// two designers and does nothing otherwise.
        /// </summary>
        public void DoApplyStyleToSelectedFields() {
            System.Collections.Generic.List<C1.Win.FlexReport.FlexDesigner.FieldBaseDesigner> designers = this.GetSelectedFieldDesigners();
            if (designers.Count < 2) {
                return;
            }
            C1.Win.FlexReport.FieldBase source = designers[0].Field;
            this.UndoSaveState();
            this._updatingModel++;
            try {
                for (int i = 1; i < designers.Count; i++) {
                    designers[i].CopyStyleFrom(source);
                }
            }
            finally {
                this._updatingModel--;
            }
            this.OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// While the inline editor is editing, the font goes to its text selection and the method
        /// returns without an undo snapshot or a change notification.
        /// </summary>
        public void DoSetFontName(string fontName) {
            if (this._paragraphFieldEditor.IsEditing) {
                this._paragraphFieldEditor.SelectionFontName = fontName;
                return;
            }
            System.Collections.Generic.List<C1.Win.FlexReport.FlexDesigner.FieldBaseDesigner> designers = this.GetSelectedFieldDesigners();
            if (designers.Count == 0) {
                return;
            }
            this.UndoSaveState();
            this._updatingModel++;
            try {
                designers.ForEach(d => d.SetFontName(fontName));
            }
            finally {
                this._updatingModel--;
            }

            this.OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// When absolute is false, size is a step added to the current size. In the editor, a null
        /// selection size counts as 9, so a step of −2 gives 7. The new size is set only when it
        /// stays positive, so a step of −10 from 9 is ignored. For fields, the absolute flag is
        /// passed on to each designer.
        /// </summary>
        public void DoSetFontSize(float size, bool absolute) {
            if (this._paragraphFieldEditor.IsEditing) {
                if (absolute) {
                    this._paragraphFieldEditor.SelectionFontSize = size;
                }
                else {
                    // A null SelectionFontSize is replaced by 9 here.
                    System.Nullable<float> current = this._paragraphFieldEditor.SelectionFontSize ?? 9f;
                    if (current + size > 0) {
                        this._paragraphFieldEditor.SelectionFontSize = current + size;
                    }
                }

                return;
            }

            System.Collections.Generic.List<C1.Win.FlexReport.FlexDesigner.FieldBaseDesigner> designers = this.GetSelectedFieldDesigners();
            if (designers.Count == 0) {
                return;
            }

            this.UndoSaveState();
            this._updatingModel++;
            try {
                designers.ForEach(d => d.SetFontSize(size, absolute));
            }
            finally {
                this._updatingModel--;
            }

            this.OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// A null argument leaves that style alone. In the editor, only the non-null flags are
        /// assigned to the selection.
        /// </summary>
        public void DoSetFontStyle(bool? bold, bool? italic, bool? underline) {
            if (this._paragraphFieldEditor.IsEditing) {
                if (bold != null) {
                    this._paragraphFieldEditor.SelectionFontBold = bold;
                }

                if (italic != null) {
                    this._paragraphFieldEditor.SelectionFontItalic = italic;
                }

                if (underline != null) {
                    this._paragraphFieldEditor.SelectionFontUnderline = underline;
                }

                return;
            }

            System.Collections.Generic.List<C1.Win.FlexReport.FlexDesigner.FieldBaseDesigner> designers = this.GetSelectedFieldDesigners();
            if (designers.Count == 0) {
                return;
            }

            this.UndoSaveState();
            this._updatingModel++;
            try {
                designers.ForEach(d => d.SetFontStyle(bold, italic, underline));
            }
            finally {
                this._updatingModel--;
            }

            this.OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Sets the text color of the editor's selection, or otherwise of every selected field
        /// designer.
        /// </summary>
        public void DoSetForeColor(System.Drawing.Color color) {
            if (this._paragraphFieldEditor.IsEditing) {
                this._paragraphFieldEditor.SelectionColor = color;
                return;
            }
            System.Collections.Generic.List<C1.Win.FlexReport.FlexDesigner.FieldBaseDesigner> designers = this.GetSelectedFieldDesigners();
            if (designers.Count == 0) {
                return;
            }

            this.UndoSaveState();
            this._updatingModel++;
            try {
                designers.ForEach(d => d.SetForeColor(color));
            }
            finally {
                this._updatingModel--;
            }

            this.OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Has no editor branch, so it acts on the selected fields even while the inline editor is
        /// editing. The horizontal and vertical flags are passed unchanged to each designer.
        /// </summary>
        public void DoSetTextAlign(C1.Win.FlexReport.FieldAlignEnum align, bool horizontal, bool vertical) {
            System.Collections.Generic.List<C1.Win.FlexReport.FlexDesigner.FieldBaseDesigner> designers = this.GetSelectedFieldDesigners();
            if (designers.Count == 0) {
                return;
            }

            this.UndoSaveState();
            this._updatingModel++;
            try {
                designers.ForEach(d => d.SetTextAlign(align, horizontal, vertical));
            }
            finally {
                this._updatingModel--;
            }

            this.OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// In the editor, only a C1SolidBrush has an effect, through its Color; other brush types
        /// are ignored. For fields, clone gives each visual designer its own copy of the brush
        /// instead of one shared instance.
        /// </summary>
        public void DoSetBackground(C1.Win.C1Document.C1Brush background, bool clone) {
            if (this._paragraphFieldEditor.IsEditing) {
                C1.Win.C1Document.C1SolidBrush scb = background as C1.Win.C1Document.C1SolidBrush;
                if (scb != null) {
                    this._paragraphFieldEditor.SelectionBackColor = scb.Color;
                }

                return;
            }

            System.Collections.Generic.List<C1.Win.FlexReport.FlexDesigner.VisualObjectDesigner> designers = this.GetSelectedVisualDesigners();
            if (designers.Count == 0) {
                return;
            }

            this.UndoSaveState();
            this._updatingModel++;
            try {
                designers.ForEach(d => d.SetBackground(clone ? (C1Brush)background.Clone() : background));
            }
            finally {
                this._updatingModel--;
            }

            this.OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Border changes act on visual designers, not field designers, and none of them checks the
        /// inline editor. This one hands the same Border instance to each designer.
        /// </summary>
        public void DoSetBorder(C1.Win.C1Document.Border border) {
            System.Collections.Generic.List<C1.Win.FlexReport.FlexDesigner.VisualObjectDesigner> designers = this.GetSelectedVisualDesigners();
            if (designers.Count == 0) {
                return;
            }

            this.UndoSaveState();
            this._updatingModel++;
            try {
                designers.ForEach(d => d.SetBorder(border));
            }
            finally {
                this._updatingModel--;
            }

            this.OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        public void DoSetBorderStyle(C1.Win.C1Document.DashStyle dashStyle) {
            System.Collections.Generic.List<C1.Win.FlexReport.FlexDesigner.VisualObjectDesigner> designers = this.GetSelectedVisualDesigners();
            if (designers.Count == 0) {
                return;
            }

            this.UndoSaveState();
            this._updatingModel++;
            try {
                // The second argument is true for any dash style other than the enum's zero value.
                designers.ForEach(d => d.SetBorderStyle(dashStyle, dashStyle != 0));
            }
            finally {
                this._updatingModel--;
            }

            this.OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Passes the width unchanged to each selected visual designer.
        /// </summary>
        public void DoSetBorderWidth(double width) {
            System.Collections.Generic.List<C1.Win.FlexReport.FlexDesigner.VisualObjectDesigner> designers = this.GetSelectedVisualDesigners();
            if (designers.Count == 0) {
                return;
            }

            this.UndoSaveState();
            this._updatingModel++;
            try {
                designers.ForEach(d => d.SetBorderWidth(width));
            }
            finally {
                this._updatingModel--;
            }

            this.OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Sets the border color on each selected visual designer.
        /// </summary>
        public void DoSetBorderColor(System.Drawing.Color color) {
            System.Collections.Generic.List<C1.Win.FlexReport.FlexDesigner.VisualObjectDesigner> designers = this.GetSelectedVisualDesigners();
            if (designers.Count == 0) {
                return;
            }

            this.UndoSaveState();
            this._updatingModel++;
            try {
                designers.ForEach(d => d.SetBorderColor(color));
            }
            finally {
                this._updatingModel--;
            }

            this.OnValuesChanged(ValuesChangedEventArgs.Default);
        }

        /// <summary>
        /// Forwards a double-click only when exactly one visual object is selected. It takes no
        /// undo snapshot and raises no change notification here.
        /// </summary>
        public void DoDoubleClick() {
            System.Collections.Generic.List<C1.Win.FlexReport.FlexDesigner.VisualObjectDesigner> designers = this.GetSelectedVisualDesigners();
            if (designers.Count != 1) {
                return;
            }

            designers[0].DoDoubleClick();
        }

        /// <summary>
        /// True if at least one selected field supports text styles. An empty selection gives
        /// false.
        /// </summary>
        public bool CanSetTextStyles() {
            return this.GetSelectedFieldDesigners().Any(d => d.CanSetTextStyles);
        }

        /// <summary>
        /// Returns the font shared by the selection. Designers that report null are skipped, and
        /// the first conflict returns null at once. For example, "Arial", null, "Arial" gives
        /// "Arial", while "Arial" then "Tahoma" gives null. An empty selection also gives null.
        /// </summary>
        public string GetFontName() {
            if (this._paragraphFieldEditor.IsEditing) {
                return this._paragraphFieldEditor.SelectionFontName;
            }
            string result = null;
            foreach (C1.Win.FlexReport.FlexDesigner.FieldBaseDesigner d in this.GetSelectedFieldDesigners()) {
                string value = d.GetFontName();
                if (value != null) {
                    if (result != null) {
                        if (result != value) {
                            return null;
                        }
                    }
                    else {
                        result = value;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same merge as GetFontName: null when selected sizes differ or no designer
        /// reports one.
        /// </summary>
        public float? GetFontSize() {
            if (this._paragraphFieldEditor.IsEditing) {
                return this._paragraphFieldEditor.SelectionFontSize;
            }
            float? result = null;
            foreach (C1.Win.FlexReport.FlexDesigner.FieldBaseDesigner d in this.GetSelectedFieldDesigners()) {
                float? value = d.GetFontSize();
                if (value != null) {
                    if (result != null) {
                        if (result != value) {
                            return null;
                        }
                    }
                    else {
                        result = value;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Merges each flag on its own, so a conflict in bold does not clear italic or underline.
        /// </summary>
        public void GetFontStyle(out bool? bold, out bool? italic, out bool? underline) {
            if (this._paragraphFieldEditor.IsEditing) {
                bold = this._paragraphFieldEditor.SelectionFontBold;
                italic = this._paragraphFieldEditor.SelectionFontItalic;
                underline = this._paragraphFieldEditor.SelectionFontUnderline;
                return;
            }
            underline = italic = bold = null;
            // Once a flag conflicts, its check is switched off so a later designer cannot set it
            // again. For example, bold values true, false, true end as null rather than true.
            bool checkBold = true;
            bool checkItalic = true;
            bool checkUnderline = true;
            foreach (C1.Win.FlexReport.FlexDesigner.FieldBaseDesigner d in this.GetSelectedFieldDesigners()) {
                bool? b;
                bool? i;
                bool? u;
                d.GetFontStyle(out b, out i, out u);
                if (checkBold && b != null) {
                    if (bold != null) {
                        if (bold != b) {
                            bold = null;
                            checkBold = false;
                        }
                    }
                    else {
                        bold = b;
                    }
                }

                if (checkItalic && i != null) {
                    if (italic != null) {
                        if (italic != i) {
                            italic = null;
                            checkItalic = false;
                        }
                    }
                    else {
                        italic = i;
                    }
                }

                if (checkUnderline && u != null) {
                    if (underline != null) {
                        if (underline != u) {
                            underline = null;
                            checkUnderline = false;
                        }
                    }
                    else {
                        underline = u;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same merge as GetFontName. Nullable Color equality compares the whole Color
        /// value, not only its ARGB.
        /// </summary>
        public System.Drawing.Color? GetForeColor() {
            if (this._paragraphFieldEditor.IsEditing) {
                return this._paragraphFieldEditor.SelectionColor;
            }
            System.Drawing.Color? result = null;
            foreach (C1.Win.FlexReport.FlexDesigner.FieldBaseDesigner d in this.GetSelectedFieldDesigners()) {
                System.Drawing.Color? value = d.GetForeColor();
                if (value != null) {
                    if (result != null) {
                        if (result != value) {
                            return null;
                        }
                    }
                    else {
                        result = value;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Has no editor branch and always reads from the selected field designers, with the same
        /// null-on-conflict merge.
        /// </summary>
        public C1.Win.FlexReport.FlexDesigner.DesignerUtil.TextAlignHorz? GetTextAlignHorz() {
            C1.Win.FlexReport.FlexDesigner.DesignerUtil.TextAlignHorz? result = null;
            foreach (C1.Win.FlexReport.FlexDesigner.FieldBaseDesigner d in this.GetSelectedFieldDesigners()) {
                C1.Win.FlexReport.FlexDesigner.DesignerUtil.TextAlignHorz? value = d.GetTextAlignHorz();
                if (value != null) {
                    if (result != null) {
                        if (result != value) {
                            return null;
                        }
                    }
                    else {
                        result = value;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// In the editor, a non-null selection back color comes back as a new C1SolidBrush.
        /// Otherwise brushes are merged with Compare rather than reference equality, so equal
        /// brushes held in separate instances still count as shared.
        /// </summary>
        public C1.Win.C1Document.C1Brush GetBackground() {
            if (this._paragraphFieldEditor.IsEditing) {
                System.Nullable<System.Drawing.Color> color = this._paragraphFieldEditor.SelectionBackColor;
                if (color == null) {
                    return null;
                }

                return new C1.Win.C1Document.C1SolidBrush((System.Drawing.Color)color);
            }
            C1.Win.C1Document.C1Brush result = null;
            foreach (C1.Win.FlexReport.FlexDesigner.VisualObjectDesigner d in this.GetSelectedVisualDesigners()) {
                C1.Win.C1Document.C1Brush value = d.GetBackground();
                if (value != null) {
                    if (result != null) {
                        if (!result.Compare(value)) {
                            return null;
                        }
                    }
                    else {
                        result = value;
                    }
                }
            }

            return result;
        }
    }
}
