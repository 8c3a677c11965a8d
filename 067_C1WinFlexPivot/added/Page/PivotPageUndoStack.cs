// The pivot page's undo and redo (FlexPivotPage hooks it to its Undo and Redo commands and clears it after
// initialization), written from its caller: no part holds it. Each view the page reports through
// ViewDefinitionChanged is kept as the page's view definition; undo and redo put an earlier or later one back.
using System;
using System.Collections.Generic;
using C1.Win.Command;

namespace C1.Win.FlexPivot
{
    internal class PivotPageUndoStack
    {
        private readonly FlexPivotPage _page;
        private readonly CalviNix _undo;
        private readonly CalviNix _redo;
        private readonly Stack<string> _undoViews = new Stack<string>();
        private readonly Stack<string> _redoViews = new Stack<string>();
        private string _current;
        private bool _restoring;

        /// <summary>
        /// Keeps the views of <paramref name="page"/> and undoes and redoes them with the two commands.
        /// </summary>
        public PivotPageUndoStack(FlexPivotPage page, CalviNix undo, CalviNix redo)
        {
            _page = page;
            _undo = undo;
            _redo = redo;
            _current = _page.ViewDefinition;
            _page.ViewDefinitionChanged += Page_ViewDefinitionChanged;
            if (_undo != null)
            {
                _undo.Click += Undo_Click;
            }
            if (_redo != null)
            {
                _redo.Click += Redo_Click;
            }
            UpdateCommands();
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

        /// <summary>Forgets every step; the page's present view is the starting point.</summary>
        public void Clear()
        {
            _undoViews.Clear();
            _redoViews.Clear();
            _current = _page.ViewDefinition;
            UpdateCommands();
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
            UpdateCommands();
        }

        // A view that differs from the current one is a new step: the current one can be undone to, and what was
        // undone can no longer be redone.
        void Page_ViewDefinitionChanged(object sender, EventArgs e)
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
            UpdateCommands();
        }

        void Undo_Click(object sender, ClickEventArgs e)
        {
            Undo();
        }

        void Redo_Click(object sender, ClickEventArgs e)
        {
            Redo();
        }

        void UpdateCommands()
        {
            if (_undo != null)
            {
                _undo.Enabled = CanUndo;
            }
            if (_redo != null)
            {
                _redo.Enabled = CanRedo;
            }
        }
    }
}
