/*
 * Keeps up to 40 full copies of the designer's report definition so that edits can be undone and
 * redone. _ptr marks the current position: entries below it are undo states, and after an undo the
 * entries from it onward are redo states. Callers save a state before each change. Undo first
 * snapshots the current report if nothing newer is stored, so that Redo can return to it.
 * Restoring copies a snapshot's definition back into the live report between Selector.BeginUpdate
 * and EndUpdate, and reports the dirty flag recorded with that snapshot.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.FlexReport.FlexDesigner;
using C1.Win.FlexReport.Serializing;

namespace C1.Win.FlexReport
{
    // implements the undo stack for FlexReportDesigner
    internal class UndoStack
    {
        const int MAX_STACK_SIZE = 40;

        private C1FlexReportDesigner _owner;
        private List<State> _undo;
        /// <summary>
        /// Equals _undo.Count right after a push. After an undo or redo it is the index of the
        /// state just restored.
        /// </summary>
        private int _ptr;
        private bool _enabled;

        internal UndoStack(C1FlexReportDesigner owner)
        {
            _owner = owner;
            _undo = new List<State>();
            _ptr = 0;
            _enabled = true;
        }

        #region Public

        public bool Enabled
        {
            get { return _enabled; }
            // Turning undo on or off empties the history, so no stored states span a disabled
            // period.
            set { if (value != _enabled)  { _enabled = value; Clear(); } }
        }

        public void Clear()
        {
            _undo.Clear();
            _ptr = 0;
        }

        // undo

        public bool CanUndo
        {
            get
            {
                if (!_enabled || _owner.Report == null)
                    return false;
                return _ptr > 0;
            }
        }

        public bool Undo(out bool dirty)
        {
            // dirty stays true whenever nothing is restored.
            dirty = true;
            if (!CanUndo)
                return false;

            // if at the top, save state first
            if (_ptr == _undo.Count)
            {
                // Example: states A and B are stored and _ptr is 2. Undo pushes the current report
                // C, sets _ptr to 2 and then decrements it to 1, so B is restored. A later Redo
                // moves to 2 and restores C.
                SaveState();
                _ptr = _undo.Count - 1;
            }

            // restore report
            _ptr--;
            dirty = RestoreState(_ptr);
            return true;
        }

        // redo

        public bool CanRedo
        {
            get
            {
                if (!_enabled || _owner.Report == null)
                    return false;
                // After a push _ptr equals Count, so redo is unavailable until an undo happens.
                return _ptr < _undo.Count - 1;
            }
        }

        public bool Redo(out bool dirty)
        {
            dirty = true;
            if (!CanRedo)
                return false;

            // restore report
            _ptr++;
            dirty = RestoreState(_ptr);
            return true;
        }

        // save state to stack

        public bool SaveState()
        {
            return _PushSavedState(_CreateSavedState());
        }

        #endregion Public

        #region Private saving/restoring

        private State _CreateSavedState()
        {
            return new State(_owner);
        }

        private bool _PushSavedState(State state)
        {
            if (!_enabled)
                return false;

            if (_owner.Report == null)
                return false;

            // clear redo history (if some was recorded)
            while (_undo.Count > _ptr)
            {
                // A push made after an undo drops every state from _ptr onward, last first,
                // disposing each copy. For example, four states with _ptr 1 leave only state 0
                // before the new state is added.
                _undo[_undo.Count - 1].Discard(_owner);
                _undo.RemoveAt(_undo.Count - 1);
            }

            // clear old states if too many
            while (_undo.Count >= MAX_STACK_SIZE)
            {
                // Trims from the front so that the count is at most 40 after the add.
                _undo[0].Discard(_owner);
                _undo.RemoveAt(0);
            }

            // save state to stack
            _undo.Add(state);
            _ptr = _undo.Count;
            return true;
        }

        /// <summary>
        /// Lets callers take a snapshot before a change and later push it or discard it. The object
        /// type keeps State private.
        /// </summary>
        internal object CreateSavedState()
        {
            return _CreateSavedState();
        }

        internal void PushSavedState(object state)
        {
            // The push is refused when undo is disabled or no report is loaded. In that case the
            // state is not stored, and the exception is raised.
            if (!_PushSavedState((State)state))
                throw new InvalidOperationException();
        }

        internal void DiscardSavedState(object state)
        {
            ((State)state).Discard(_owner);
        }

        #endregion Private Saving/restoring

        #region Private restoring

        private bool RestoreState(int index)
        {
            if (index < 0 || index >= _undo.Count)
                return false;

            if (_owner.Report == null)
                return false;

            State state = _undo[index];
            RestoreState(state);
            // Returns the dirty flag recorded when the snapshot was taken, not the designer's
            // current one.
            return state.Dirty;
        }

        private void RestoreState(State state)
        {
            _owner.Selector.BeginUpdate();
            state.RestoreReport(_owner);
            _owner.Selector.EndUpdate();
        }

        #endregion Private restoring

        #region Nested types

        private class State
        {
            private C1FlexReport _savedReport;
            /// <summary>
            /// Stays true when the designer has no DirtyStateService.
            /// </summary>
            private bool _dirty = true;

            public bool Dirty
            {
                get { return _dirty; }
            }

            // save report definition and state
            public State(C1FlexReportDesigner owner)
            {
                // The snapshot is a separate report that holds a copy of the definition, so later
                // edits to the live report do not alter it.
                _savedReport = new C1FlexReport();
                _savedReport.CopyDefinitionFrom(owner.Report);

                var dirty = owner.DirtyStateService;
                if (dirty != null)
                    _dirty = dirty.IsDirty;
            }

            public void Discard(C1FlexReportDesigner owner)
            {
                // After Discard, _savedReport is null and this State cannot be restored.
                _savedReport.Clear();
                _savedReport.Dispose();
                _savedReport = null;
            }

            public void RestoreReport(C1FlexReportDesigner owner)
            {
                owner.Report.CopyDefinitionFrom(_savedReport);
            }
        }

        #endregion Nested types
    }    
}
