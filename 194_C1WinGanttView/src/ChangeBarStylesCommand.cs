/*
 * Undoable bar-style change that holds before and after state objects and hands one of them to the
 * view's change action. Its Execute overload ignores doEvents and adds the command to the undo
 * stack only when the view reports that the change was applied.
 */
using System;

namespace C1.Win.GanttView
{
    internal class ChangeBarStylesCommand : BaseCommand, IDisposable
    {
        private BarStylesState _prevState;
        private BarStylesState _nextState;

        public ChangeBarStylesCommand(RenvaLin view, BarStylesState prevState, BarStylesState nextState)
            : base(view)
        {
            _prevState = prevState;
            _nextState = nextState;
        }

        internal override bool Execute(bool doEvents)
        {
            if (View.ChangeBarStylesAction(_nextState))
            {
                AddCommandToUndoStack();
                return true;
            }
            return false;
        }

        protected override void Do()
        {
            Execute();
        }

        internal override bool Unexecute(bool doEvents)
        {
            return View.ChangeBarStylesAction(_prevState);
        }

        protected override void Undo()
        {
            Unexecute();
        }

        /// <summary>
        /// The command owns both states, and either may be null.
        /// </summary>
        public void Dispose()
        {
            if (_prevState != null)
            {
                _prevState.Dispose();
            }
            if (_nextState != null)
            {
                _nextState.Dispose();
            }
        }
    }
}
