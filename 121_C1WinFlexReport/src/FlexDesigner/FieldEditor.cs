/*
 * A borderless multiline TextBox, hidden until needed, that the designer lays over a field for
 * in-place text editing. StartEditing finds the brick by id and sizes the box to the field's
 * client rectangle minus its margins. It clips the box to the visible design area and fills it
 * with either the typed character or the current text. EndEditing writes the text back through the
 * field's designer with an undo point, unless cancelled or unchanged, then hides the box and
 * returns focus. Losing focus always ends editing, and the Tab and Escape key-down paths rely on
 * that.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexReport.Strings;

namespace C1.Win.FlexReport.FlexDesigner
{
    internal class FieldEditor : TextBox
    {
        private C1FlexReportDesigner _owner;
        private ModelField _model;
        private bool _isEditing;
        /// <summary>
        /// Guards EndEditing against running twice: focusing the owner inside it makes this box
        /// lose focus, which calls EndEditing again. Only StartEditing clears it.
        /// </summary>
        private bool _ending;

        public FieldEditor(C1FlexReportDesigner owner)
        {
            _owner = owner;
            _model = null;
            Visible = false;
            Multiline = true;
            WordWrap = true;
            MaxLength = 256000;
            BorderStyle = BorderStyle.None;

            owner.Controls.Add(this);
        }

        public void StartEditing(BBId id, char key)
        {
            int bandIndex, bandBrickIndex;
            // An id that matches no brick leaves the editor hidden and untouched.
            if (!id.FindBandBrick(_owner, out bandIndex, out bandBrickIndex))
                return;
            Brick brick = _owner.Bands[bandIndex].Bricks[bandBrickIndex];
            _model = (ModelField)brick.Field;
            FieldBaseDesigner designer = _model.Designer;
            if (!designer.SupportsInPlaceTextEditing)
                return;

            _isEditing = true;
            _ending = false;
            BandPoint p = new BandPoint 
            { 
                BandIndex = bandIndex, 
                Point = brick.Bounds.Location
            };
            var tl = _owner.BandPointToClient(p);
            p.Point.X = brick.Bounds.Right;
            p.Point.Y = brick.Bounds.Bottom;
            var br = _owner.BandPointToClient(p);
            // The field's top-left and bottom-right corners are converted to client coordinates
            // separately through BandPointToClient. The size comes from their difference, and the
            // box is shifted one pixel right and down.
            var bounds = new Rectangle((int)tl.X + 1, (int)tl.Y + 1, (int)(br.X - tl.X), (int)(br.Y - tl.Y));
            if (!_owner.Preferences.UseInPlaceFixedFont)
            {
                // need to adjust bounds due to field's margins
                FieldBase f = _model.Field;
                // Margins are in twips, scaled by zoom and converted to DIPs. With l=5 and r=3,
                // the box moves 5 right and becomes 8 narrower.
                int l = (int)DesignerUtil.TwipsToDips(f.MarginLeft * _owner.ZoomFactor);
                int t = (int)DesignerUtil.TwipsToDips(f.MarginTop * _owner.ZoomFactor);
                int r = (int)DesignerUtil.TwipsToDips(f.MarginRight * _owner.ZoomFactor);
                int b = (int)DesignerUtil.TwipsToDips(f.MarginBottom * _owner.ZoomFactor);
                bounds.X += l;
                bounds.Width -= l + r;
                bounds.Y += t;
                bounds.Height -= t + b;
            }
            this.Bounds = bounds;

            // restrict the editor by intersecting region with report design visible area.
            bounds.Intersect(_owner.ContentRect.ToRectangle());
            // Region coordinates are relative to the control, so the clipped rectangle is shifted
            // by the editor's own location before the region is built.
            bounds.Offset(-this.Bounds.X, -this.Bounds.Y);
            this.Region = new Region(bounds);

            if (UserPrefs._useInPlaceFixedFont && UserPrefs._inPlaceEditorFont != null)
            {
                BackColor = Color.White;
                ForeColor = Color.Black;
                Font = UserPrefs._inPlaceEditorFont;
            }
            else
                designer.SetupInPlaceTextEditor(this);

            // a printable key starts the text, otherwise the current text is shown
            if (key >= ' ')
            {
                Text = key.ToString(System.Globalization.CultureInfo.CurrentCulture);
                // Puts the caret after the typed character so that further typing continues the
                // text.
                Select(1, 0);
            }
            else
            {
                Text = designer.InPlaceText;
                SelectAll();
            }
            Visible = true;
            Focus();
            _owner.OnInplaceEditingChanged(EventArgs.Empty);
        }

        public void EndEditing(bool cancel)
        {
            if (_ending)
                return;
            _ending = true;
            _isEditing = false;
            // The text is written back only when the edit is not cancelled, a model and designer
            // still exist, the designer supports in-place text, and the text differs. The undo
            // state is saved before the change so that undo restores the old text.
            if (!cancel && _model != null && _model.Designer != null 
                && _model.Designer.SupportsInPlaceTextEditing && Text != _model.Designer.InPlaceText)
            {
                _owner.UndoSaveState();
                _model.Designer.InPlaceText = Text;
                _owner.OnValuesChanged(ValuesChangedEventArgs.Default);
            }
            _model = null;
            if (Focused)
                _owner.Focus();
            Visible = false;
            _owner.OnInplaceEditingChanged(EventArgs.Empty);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            _isEditing = false;
            base.OnLostFocus(e);
            EndEditing(false);
        }

        public bool IsEditing
        {
            get
            {
                return _isEditing;
            }
        }

        /// <summary>
        /// Marks Tab and Shift+Tab as input keys so they reach OnKeyDown instead of moving focus
        /// between controls.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if (keyData == Keys.Tab || keyData == (Keys.Tab | Keys.Shift))
                return true;
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyData == Keys.Tab)
            {
                // Focusing the owner makes this box lose focus, which commits the edit before the
                // next field is selected.
                _owner.Focus();
                _owner.SelectNext(true);
            }
            else if (e.KeyData == (Keys.Tab | Keys.Shift))
            {
                _owner.Focus();
                _owner.SelectNext(false);
            }
            else if (e.KeyData == Keys.Escape)
            {
                // Clearing the model before giving away focus makes the EndEditing triggered by
                // focus loss skip the write-back, which discards the edit.
                _model = null;
                _owner.Focus();
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // A tab that reaches KeyPress commits the edit, hands focus back to the owner and
            // returns before the base handler runs.
            if (e.KeyChar == '\t') // Tab
            {
                EndEditing(false);
                _owner.Focus();
                return;
            }

            base.OnKeyPress(e);
        
            char input = e.KeyChar;
            if (input == '\r' /*carriage return*/)
            {
                EndEditing(false);
                _owner.Focus();
            }
            else if (input == (char)27  /*escape*/)
            {
                EndEditing(true);
                _owner.Focus();
            }
        }
    }
}
