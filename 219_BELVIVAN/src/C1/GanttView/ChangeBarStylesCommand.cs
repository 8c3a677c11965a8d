/*
 * Switches the view between two bar style states supplied by the caller, and owns both, disposing
 * them with the command.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;
    using System;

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

        /// <summary>
        /// Ignores doEvents. The command goes on the undo stack only when ChangeBarStylesAction
        /// reports success, so a rejected change returns false and leaves no undo entry.
        /// </summary>
        internal override bool Execute(bool doEvents)
        {
            if (View.ChangeBarStylesAction(_nextState))
            {
                AddCommandToUndoStack();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Do and Undo go through the base class's parameterless Execute and Unexecute overloads
        /// instead of calling the view directly.
        /// </summary>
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
        /// Either state may be null; each non-null state is disposed.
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
