/*
 * Keeps a bounded undo and redo history of theme edits for a ThemeHandler. Two parallel lists are
 * kept: actions describing each edit and theme snapshots, where snapshot i is the theme before
 * action i. _position counts the actions currently applied. SaveState drops any redo history,
 * trims the oldest entries beyond the size limit, snapshots the current theme as the state before
 * the new action and raises OnAddUndoAction. Undo and Redo move the position through SetPosition,
 * which restores the matching snapshot into the owner's theme between the owner's before and after
 * notifications and reprocesses linked items.
 */
using System.Collections.Generic;
using C1.Win.C1Themes;

namespace GardeRel.Classes
{
    /// <summary>
    /// Отвечает за обработку действий пользователя с темой: Undo и Redo
    /// </summary>
    public class UndoStack
    {
        const int c_DefMaxSize = 12;

        ThemeHandler _owner;
        List<Action> _actionList = new List<Action>();
        /// <summary>
        /// May hold one more snapshot than there are actions: the state after the last action,
        /// which Undo adds.
        /// </summary>
        List<C1Theme> _undoList = new List<C1Theme>();
        /// <summary>
        /// Right after SaveState this equals _undoList.Count, which means the live theme has no
        /// snapshot yet.
        /// </summary>
        int _position;

        int _maxSize = 12;

        public UndoStack(ThemeHandler owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Выполняем откат/возврат действия.
        /// </summary>
        /// <param name="position">Индекс действия.</param>
        bool SetPosition(int position)
        {
            // Valid targets run from 0 to _undoList.Count - 1. A target equal to the action count
            // is the state after the last action, so the last action is passed to the
            // notifications.
            if (position < 0 || position >= _undoList.Count)
            {
                return false;
            }
            Action action;
            if (position >= _actionList.Count)
            {
                action = _actionList[_actionList.Count-1];
            }
            else
            {
                action = _actionList[position];
            }
            _owner.OnBeforeThemeAction(ThemeActionType.UndoRedo, null, action);
            _position = position;

            _owner.Theme.AssignFrom(_undoList[_position]);
            _owner.ProcessLinkedItems();

            _owner.OnAfterThemeAction(ThemeActionType.UndoRedo, null, action);
            return true;
        }

        public void Clear()
        {
            _actionList.Clear();
            _undoList.Clear();
            _position = 0;
        }

        /// <summary>
        /// Добавляет действие в список и сохраняет состояние темы.
        /// </summary>
        /// <param name="actionText">Текст, описывающий действие.</param>
        public bool SaveState(string actionText)
        {
            // Drops the redo branch. Example: after edits A and B and one Undo, the lists are [S0,
            // S1, S2] and [A, B] at position 1. This removes S2 and B, and the new action C then
            // gets no new snapshot, because S1 already holds the current state.
            while (_undoList.Count - 1 > _position)
            {
                _undoList.RemoveAt(_undoList.Count - 1);
            }
            while (_actionList.Count > _position)
            {
                _actionList.RemoveAt(_actionList.Count - 1);
            }

            // Drops the oldest action and snapshot together, which keeps at most _maxSize actions.
            // The position is decremented so it still points at the same state.
            while (_actionList.Count >= _maxSize)
            {
                _actionList.RemoveAt(0);
                _undoList.RemoveAt(0);
                _position--;
            }

            Action action = new Action(this, actionText);
            _actionList.Add(action);
            if (_position >= _undoList.Count)
            {
                _undoList.Add((C1Theme)_owner.Theme.Clone());
            }
            _position=_undoList.Count;
            _owner.OnAddUndoAction(action);
            return true;
        }

        public bool CanUndo(int actionCount)
        {
            return _position >= actionCount; 
        }
        public bool Undo(int actionCount)
        {
            if (!CanUndo(actionCount))
            {
                return false;
            }
            // On the first undo from the newest state, the live theme is snapshotted so that Redo
            // can return to it.
            if (_position == _undoList.Count)
            {
                _undoList.Add((C1Theme)_owner.Theme.Clone());
            }
            return SetPosition(_position - actionCount);
        }

        public bool CanRedo(int actionCount)
        {
            // Example: with snapshots [S0, S1, S2] at position 1, CanRedo(1) is true (1 < 2) and
            // CanRedo(2) is false.
            return _position  < _undoList.Count - actionCount;
        }

        public bool Redo(int actionCount)
        {
            if (!CanRedo(actionCount))
            {
                return false;
            }
			return SetPosition(_position + actionCount);
        }

        public Action[] GetUndoActionList()
        {
            if ( _position <= 0)
            {
                return null;
            }
            Action[] res = new Action[_position];
            for (int i = 0; i < res.Length; ++i)
            {
                res[i] = _actionList[i];
            }
            return res;
        }

        public Action[] GetRedoActionList()
        {
            // This also covers position equal to the snapshot count, the state right after
            // SaveState, when there is nothing to redo.
            if (_position >= _undoList.Count - 1)
            {
                return null;
            }
            Action[] res = new Action[_undoList.Count - _position - 1];
            for (int i = 0; i < res.Length; ++i)
            {
                res[i] = _actionList[_position + i];
            }
            return res;
        }

        public int Position
        {
            get { return _position; }
        }

        public List<Action> Actions
        {
            get { return _actionList; }
        }

        public class Action
        {
            UndoStack _owner;
            string _text;
            Dictionary<object, object> _data = new Dictionary<object, object>();

            public Action(UndoStack owner, string text)
            {
                _owner = owner;
                _text = text;
            }

            public UndoStack Owner
            {
                get { return _owner; }
            }

            public int Index
            {
                // Linear search; it returns -1 once the action has been trimmed or discarded from
                // the list.
                get { return _owner._actionList.IndexOf(this); }
            }

            public string Text
            {
                get { return _text; }
            }

            public C1Theme ThemeBeforeAction
            {
                get
                {
                    return _owner._undoList[Index] ;
                }
            }

            public C1Theme ThemeAfterAction
            {
                // Returns the next snapshot when it exists. For the latest action nothing has been
                // snapshotted after it yet, so it returns the owner's live theme.
                get
                {
                    int index = Index;
                    if (index + 1 < _owner._undoList.Count)
                    {
                        return _owner._undoList[index + 1];
                    }
                    return _owner._owner.Theme;
                }
            }

            public Dictionary<object, object> Data
            {
                get { return _data; }
            }
        }
    }
}
