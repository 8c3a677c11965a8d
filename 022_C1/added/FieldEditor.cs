// The designer's in-place field editor, written from its callers: a text box laid over the field being edited,
// started with the key typed (which replaces the text) or with the field's text; leaving it stores the text back
// into the field (with an undo state), Escape cancels.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.C1Report;

namespace C1.Win.C1ReportDesigner
{
    internal class FieldEditor : TextBox
    {
        readonly C1ReportDesigner _owner;
        Field _field;
        bool _cancel;

        internal FieldEditor(C1ReportDesigner owner)
        {
            _owner = owner;
            Visible = false;
            BorderStyle = BorderStyle.FixedSingle;
            Multiline = true;
        }

        internal Field Field { get { return _field; } }

        internal void StartEditing(Field f, char key)
        {
            _field = f;
            _cancel = false;
            if (Parent == null)
                _owner.Controls.Add(this);
            Rectangle rc = _owner.GetFieldRect(f, true);
            Bounds = rc;
            Font = new Font(f.Font.FontFamily, (float)(f.Font.SizeInPoints * _owner.ZoomFactor), f.Font.Style);
            Text = key != '\0' ? key.ToString() : f.Text;
            Visible = true;
            Focus();
            SelectionStart = Text.Length;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                _cancel = true;
                _owner.Focus();
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            EndEditing();
        }

        void EndEditing()
        {
            Field f = _field;
            _field = null;
            Visible = false;
            if (f == null || _cancel || f.Text == Text)
                return;
            _owner.SaveUndoState();
            f.Text = Text;
            _owner.InvalidateField(f);
            _owner.FireValuesChanged();
        }
    }
}
