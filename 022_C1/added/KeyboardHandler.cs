// The designer's keys, written from its callers: arrows move the selected fields a pixel (with Shift they resize
// them), Tab and Shift+Tab step through the fields, Delete removes the selection, Escape clears it, F2 or a typed
// character starts in-place editing; Ctrl+Z/Ctrl+Y undo and redo. Changes made with keys are reported once the key
// is released.
using System.Windows.Forms;

namespace C1.Win.C1ReportDesigner
{
    internal class KeyboardHandler
    {
        readonly C1ReportDesigner _owner;
        bool _changed;

        internal KeyboardHandler(C1ReportDesigner owner)
        {
            _owner = owner;
        }

        internal bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                case Keys.Tab:
                case Keys.Delete:
                case Keys.Escape:
                    return true;
            }
            return false;
        }

        internal void HandleKeyDown(KeyEventArgs e)
        {
            if (_owner._report == null)
                return;
            int dx = 0, dy = 0;
            switch (e.KeyCode)
            {
                case Keys.Left: dx = -1; break;
                case Keys.Right: dx = 1; break;
                case Keys.Up: dy = -1; break;
                case Keys.Down: dy = 1; break;
                case Keys.Tab:
                    _owner.ShiftSelection(e.Shift);
                    e.Handled = true;
                    return;
                case Keys.Delete:
                    if (!_owner.Locked && _owner._selection.Count > 0)
                    {
                        _owner.DeleteSelection();
                        _changed = true;
                    }
                    e.Handled = true;
                    return;
                case Keys.Escape:
                    _owner.ClearSelection();
                    e.Handled = true;
                    return;
                case Keys.F2:
                    e.Handled = _owner.StartEditingField();
                    return;
                case Keys.Z:
                    if (e.Control) { e.Handled = _owner.UndoStack.Undo(); _changed |= e.Handled; }
                    return;
                case Keys.Y:
                    if (e.Control) { e.Handled = _owner.UndoStack.Redo(); _changed |= e.Handled; }
                    return;
                default:
                    return;
            }
            if (_owner.Locked || _owner._selection.Count == 0)
                return;
            if (!_changed)
                _owner.SaveUndoState();
            if (e.Shift)
                _owner.ResizeSelection(dx, dy);
            else
                _owner.OffsetSelection(dx, dy);
            _changed = true;
            e.Handled = true;
        }

        internal void HandleKeyUp(KeyEventArgs e)
        {
            if (!_changed)
                return;
            _changed = false;
            _owner.FireValuesChanged();
        }

        internal void HandleKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && _owner.StartEditingField(e.KeyChar))
                e.Handled = true;
        }
    }
}
