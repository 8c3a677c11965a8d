/*
 * Keeps up to 12 full copies of the designer's report layout, plus a pointer into them, to step
 * back and forth through edits. SaveState copies the live report and drops any redo states past
 * the pointer. Undo and Redo move the pointer and copy the chosen snapshot back into the live
 * report, keeping the selection where they can. Saving, undoing and redoing do nothing while
 * disabled or when the designer has no report.
 */
using System.Collections;
using C1.C1Report;

namespace C1.Win.C1ReportDesigner
{
    /// <summary>
    /// Implements an Undo/Redo stack for the C1ReportDesigner control.
    /// </summary>
	public class UndoStack
	{
		C1ReportDesigner _owner;
		ArrayList _undo;
		/// <summary>
		/// Equals the count right after a save; after an undo or redo it is the index of the
		/// snapshot now in the report.
		/// </summary>
		int _ptr;
		bool  _enabled;

		const int MAX_STACK_SIZE = 12;

		internal UndoStack(C1ReportDesigner owner) 
		{
			_owner = owner;
			_undo = new ArrayList();
			_enabled = true;
		}
		public bool Enabled 
		{
			get { return _enabled; }
			set 
			{
				// Turning undo on or off discards all snapshots, so the history never spans a
				// change of this setting.
				if (value != _enabled) 
				{
					_enabled = value;
					Clear();
				}
			}
		}
		public void Clear() 
		{
			_undo.Clear();
			_ptr = 0;
		}
		public bool CanUndo 
		{
			get
			{
				if (!_enabled || _owner.Report == null)
					return false;
				return _ptr > 0;
			}
		}
		public bool Undo() 
		{
			if (!CanUndo) 
			{
				return false;
			}

			// if first undo, save current state
			if (_ptr == _undo.Count) 
			{
				// This stores the live state so Redo can come back to it. For example, with A and
				// B saved and C live, C is stored, the pointer moves to 2, then drops to 1, and B
				// is restored.
				SaveState();
				_ptr = _undo.Count - 1;
			}

			_ptr--;
			RestoreState(_ptr);
			return true;
		}
		public bool CanRedo 
		{
			get
			{
				if (!_enabled || _owner.Report == null)
					return false;
				// Redo needs a snapshot after the pointer, which is never the case right after a
				// save.
				return _ptr < _undo.Count - 1;
			}
		}
		public bool Redo() 
		{
			if (!CanRedo) 
			{
				return false;
			}
			
			_ptr++;
			RestoreState(_ptr);
			return true;
		}

		// Save the current state of the report (saves layout only).
		public bool SaveState() 
		{
			if (!_enabled) 
				return false;

            if (_owner.Report == null)
                return false;

			// detach this undo buffer from future redo
			while (_undo.Count > _ptr)
			{
				_undo.RemoveAt(_undo.Count - 1);
			}

			// only allow MAX_STACK_SIZE undo steps
			while (_undo.Count >= MAX_STACK_SIZE) 
			{
				// Trimming to 11 before the add keeps the list at 12 at most, dropping the oldest
				// first.
				_undo.RemoveAt(0);
			}

			C1.C1Report.C1Report rptNew = new C1.C1Report.C1Report();
			rptNew.CopyFrom(_owner.Report);
			_undo.Add(rptNew);
			_ptr = _undo.Count;
			return true;
		}

		// Restore the layout from the given report.
        private bool RestoreState(int index)
		{
            if (index < 0 || index >= _undo.Count)
                return false;

			if (_owner.Report == null)
				return false;

			C1.C1Report.C1Report rptSave = (C1.C1Report.C1Report)_undo[index];

		    // The selection is carried across by position: the section by its type value, and each
		    // field by its index in the report's flat field list, or -1 if it is not found. This
		    // is tried only when the snapshot has the same section and field counts; otherwise the
		    // restored report ends with nothing selected.
		    int iSecCur = -1;
            int[] fldCur = null;
            if (rptSave.Sections.Count == _owner.Report.Sections.Count && rptSave.Fields.Count == _owner.Report.Fields.Count)
            {
                // section and field counts don't change during undo/redo

                // save section and field indices (fields are stored in flat collection in Layout)
                if (_owner.SelectedSection != null)
                    iSecCur = (int) _owner.SelectedSection.Type;

                Field[] fldArrCur = _owner.SelectedFields;
                if (fldArrCur.Length > 0)
                {
                    FieldCollection flds = _owner.Report.Fields;
                    fldCur = new int[fldArrCur.Length];
                    for (int i = 0; i < fldCur.Length; i++)
                    {
                        int j = 0;
                        for (; j < flds.Count && fldArrCur[i] != flds[j]; j++)
                        {
                        }
                        if (j < flds.Count)
                        {
                            fldCur[i] = j;
                        }
                        else
                        {
                            fldCur[i] = -1;
                        }
                    }
                }
            }

			// clear selection before changing the layout
			_owner.ClearSelection();

			// restore layout
			_owner.Report.CopyFrom(rptSave);

			// update scroll area/managed panel
			_owner.UpdateDimensions();
			_owner.Invalidate();

		    // reselect what was selected
            if (iSecCur >= 0 && iSecCur < rptSave.Sections.Count)
            {
                _owner.SelectedSection = _owner.Report.Sections[iSecCur];
            }
            else
            {
                _owner.SelectedSection = null;
            }

            if (fldCur != null)
            {
                System.Collections.Generic.List<Field> lst = new System.Collections.Generic.List<Field>();
                FieldCollection flds = _owner.Report.Fields;
                for (int i = 0; i < fldCur.Length; i++)
                {
                    int j = fldCur[i];
                    // Indices of -1 or outside the restored field list are dropped.
                    if (j >= 0 && j < flds.Count)
                        lst.Add(flds[j]);
                }
                _owner.SelectedFields = lst.ToArray();
            }
            else
            {
                _owner.SelectedFields = null;
            }
            return true;
		}
	}
}
