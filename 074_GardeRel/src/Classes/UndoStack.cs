/*
 * Provides undo and redo for a ThemeHandler's theme through full theme snapshots. _undoList holds
 * C1Theme clones and _actionList holds named actions; snapshot i is the theme before action i, and
 * _position is the current snapshot index. SaveState must be called before a change is applied,
 * since it snapshots the live theme. Undo also snapshots the live theme when at the end, so Redo
 * can return to it. SetPosition copies a snapshot into the live theme between the owner's before
 * and after notifications.
 */
using C1.Win.Themes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GardeRel.Classes
{
  public class UndoStack
  {
    public class Action 
    {
      private UndoStack _owner;
      private string _text;
      private Dictionary<object, object> _data = new Dictionary<object, object>();

      public Action(UndoStack owner, string text)
      {
        _owner = owner;
        _text = text;
      }

      public UndoStack Owner
      {
        get { return _owner; }
      }

      /// <summary>
      /// Returns -1 once the action has been dropped from the list.
      /// </summary>
      public int Index
      {
        get
        {
          return _owner._actionList.IndexOf(this);
        }
      }

      public string Text
      {
        get { return _text; }
      }

      public C1Theme ThemeBeforeAction
      {
        get { return _owner._undoList[Index]; }
      }

      /// <summary>
      /// For the newest action, when no later snapshot exists yet, the live theme is its after
      /// state.
      /// </summary>
      public C1Theme ThemeAfterAction
      {
        get
        {
          int index = Index;
          if (index + 1 < _owner._undoList.Count)
            return _owner._undoList[index + 1];
          return _owner._owner.Theme;
        }
      }

      public Dictionary<object, object> Data
      {
        get { return _data; }
      }
    }

    /// <summary>
    /// At most this many actions are kept; SaveState drops the oldest action and its snapshot once
    /// the limit is reached.
    /// </summary>
    const int c_DefMaxSize = 12;

    List<Action> _actionList = new List<Action>();
    List<C1Theme> _undoList = new List<C1Theme>();
    ThemeHandler _owner;

    int _position;
    int _maxSize = c_DefMaxSize;

    public UndoStack(ThemeHandler owner)
    {
      _owner = owner;
    }

    bool SetPosition(int position)
    {
      if (position < 0 || position >= _undoList.Count)
        return false;

      Action act;
      // The last snapshot has no action of its own, so moving to it reports the last action.
      if (position >= _actionList.Count)
        act = _actionList[_actionList.Count - 1];
      else
        act = _actionList[position];

      _owner.OnBeforeThemeAction(ThemeActionType.UndoRedo, null, act);
      _position = position;
      _owner.Theme.AssignFrom(_undoList[_position]);
      _owner.ProcessLinkedItems();
      _owner.OnAfterThemeAction(ThemeActionType.UndoRedo, null, act);
      return true;
    }

    public void Clear()
    {
      _actionList.Clear();
      _undoList.Clear();
      _position = 0;
    }

    /// <summary>
    /// Example: after saving A and B (snapshots S0 and S1, position 2), Undo(1) adds S2 and moves
    /// to 1. SaveState of C then drops S2 and B, keeps S1 as the state before C, and ends at
    /// position 2.
    /// </summary>
    public bool SaveState(string actionText)
    {
      while (_undoList.Count - 1 > _position)
        _undoList.RemoveAt(_undoList.Count - 1);

      while (_actionList.Count > _position)
        _actionList.RemoveAt(_actionList.Count - 1);

      while (_actionList.Count >= _maxSize)
      {
        _actionList.RemoveAt(0);
        _undoList.RemoveAt(0);
        _position--;
      }

      Action act = new Action(this, actionText);
      _actionList.Add(act);

      if (_position >= _undoList.Count)
        _undoList.Add((C1Theme)_owner.Theme.Clone());

      _position = _undoList.Count;

      _owner.OnAddUndoAction(act);

      return true;
    }

    public bool CanUndo(int actionCount)
    {
      return _position >= actionCount;
    }

    public bool Undo(int actionCount)
    {
      if (!CanUndo(actionCount))
        return false;

      // At the end no snapshot of the newest state exists yet, so one is taken before moving back;
      // without it Redo could not restore that state.
      if (_position == _undoList.Count)
        _undoList.Add((C1Theme)_owner.Theme.Clone());

      return SetPosition(_position - actionCount);
    }

    public bool CanRedo(int actionCount)
    {
      return _position < _undoList.Count - actionCount;
    }

    public bool Redo(int actionCount)
    {
      if (!CanRedo(actionCount))
        return false;

      return SetPosition(_position + actionCount);
    }

    public Action[] GetUndoActionList()
    {
      if (_position <= 0)
        return null;
      Action[] res = new Action[_position];
      for (int i = 0; i < res.Length; i++)
        res[i] = _actionList[i];
      return res;
    }

    public Action[] GetRedoActionList()
    {
      // Example: position 1 with three snapshots gives one action, the one at index 1.
      if (_position >= _undoList.Count - 1)
        return null;
      Action[] res = new Action[_undoList.Count - _position - 1];
      for (int i = 0; i < res.Length; i++)
        res[i] = _actionList[_position + i];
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
  }
}
