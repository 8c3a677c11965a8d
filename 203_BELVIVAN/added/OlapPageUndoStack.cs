// The OLAP page's undo and redo (C1OlapPage hooks it to its Undo and Redo menu items), written from its caller: no part
// holds it (014's FlexPivotPageUndoStack is the newer pivot page's, on ribbon tools). Each view the page's engine
// finishes is kept as the page's view definition; undo and redo put an
// earlier or later one back.
using System;
using System.Collections.Generic;
using System.Windows;
using BELVIVAN.Menu;

namespace BELVIVAN.Olap
{
    internal class OlapPageUndoStack
    {
        private readonly C1OlapPage _page;
        private readonly C1MenuItem _undo;
        private readonly C1MenuItem _redo;
        private readonly Stack<string> _undoViews = new Stack<string>();
        private readonly Stack<string> _redoViews = new Stack<string>();
        private string _current;
        private bool _restoring;

        /// <summary>
        /// Keeps the views of <paramref name="page"/> and undoes and redoes them with the two menu items.
        /// </summary>
        public OlapPageUndoStack(C1OlapPage page, C1MenuItem undo, C1MenuItem redo)
        {
            _page = page;
            _undo = undo;
            _redo = redo;
            _page.OlapPanel.OlapEngine.Updated += Engine_Updated;
            if (_undo != null)
            {
                _undo.Click += Undo_Click;
            }
            if (_redo != null)
            {
                _redo.Click += Redo_Click;
            }
            UpdateMenuItems();
        }

        /// <summary>Gets whether there is a view to go back to.</summary>
        public bool CanUndo
        {
            get { return _undoViews.Count > 0; }
        }

        /// <summary>Gets whether there is an undone view to go forward to.</summary>
        public bool CanRedo
        {
            get { return _redoViews.Count > 0; }
        }

        /// <summary>Puts the view before the current one back.</summary>
        public void Undo()
        {
            if (CanUndo)
            {
                _redoViews.Push(_current);
                Restore(_undoViews.Pop());
            }
        }

        /// <summary>Puts the last undone view back.</summary>
        public void Redo()
        {
            if (CanRedo)
            {
                _undoViews.Push(_current);
                Restore(_redoViews.Pop());
            }
        }

        void Restore(string view)
        {
            _current = view;
            _restoring = true;
            try
            {
                _page.ViewDefinition = view;
            }
            finally
            {
                _restoring = false;
            }
            UpdateMenuItems();
        }

        // A finished view that differs from the current one is a new step: the current one can be undone to, and
        // what was undone can no longer be redone.
        void Engine_Updated(object sender, EventArgs e)
        {
            if (_restoring)
            {
                return;
            }
            string view = _page.ViewDefinition;
            if (view == _current)
            {
                return;
            }
            if (_current != null)
            {
                _undoViews.Push(_current);
            }
            _current = view;
            _redoViews.Clear();
            UpdateMenuItems();
        }

        void Undo_Click(object sender, SourcedEventArgs e)
        {
            Undo();
        }

        void Redo_Click(object sender, SourcedEventArgs e)
        {
            Redo();
        }

        void UpdateMenuItems()
        {
            if (_undo != null)
            {
                _undo.IsEnabled = CanUndo;
            }
            if (_redo != null)
            {
                _redo.IsEnabled = CanRedo;
            }
        }
    }
}
