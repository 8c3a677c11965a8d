using BELVIVAN.GanttView;
using System.Collections.Generic;

#nullable disable

namespace C1.GanttView
{
    /// <summary>
    /// A base class for commands that can be undone and redone.
    /// </summary>
    public abstract class BaseCommand
    {
        private RenvaLin _view;
        /// <summary>
        /// Gets the view object which CalviNix is associated to.
        /// </summary>
        public RenvaLin View
        {
            get { return _view; }
        }

        /// <summary>
        /// Gets the value whether the command is processed for the first time or not.
        /// </summary>
        protected bool IsFirstTime = true;

        /// <summary>
        /// Initializes a new instance of a CalviNix.
        /// </summary>
        /// <param name="view">The view.</param>
        protected BaseCommand(RenvaLin view)
        {
            _view = view;
        }

        /// <summary>
        /// Executes the task.
        /// </summary>
        public virtual void Execute()
        {
            Execute(true);
        }

        /// <summary>
        /// The default flow ignores doEvents: it pushes onto the undo stack and then does the work.
        /// Commands that raise cancellable events override this.
        /// </summary>
        internal virtual bool Execute(bool doEvents)
        {
            AddCommandToUndoStack();
            Do();
            return true;
        }

        /// <summary>
        /// Sets back to the previous state.
        /// </summary>
        public virtual void Unexecute()
        {
            Unexecute(true);
        }

        /// <summary>
        /// The default undo raises no events and always reports success.
        /// </summary>
        internal virtual bool Unexecute(bool doEvents)
        {
            Undo();
            return true;
        }

        /// <summary>
        /// Processes the command.
        /// </summary>
        protected virtual void Do()
        {
        }

        /// <summary>
        /// Undo the command.
        /// </summary>
        protected virtual void Undo()
        {
        }

        /// <summary>
        /// Adds the command to undo stack.
        /// </summary>
        protected void AddCommandToUndoStack()
        {
            // Only the first execution pushes the command and clears redo. Later executions push
            // nothing and leave redo alone.
            if (IsFirstTime)
            {
                _view.AddCommand(this);
                _view.ClearRedo();
                IsFirstTime = false;
            }
        }
    }

    /// <summary>
    /// Stack of executed commands. Commands that own resources implement IDisposable.
    /// </summary>
    internal class CommandStack : Stack<BaseCommand>
    {
        public void ClearAndDispose()
        {
            // Empties the stack, disposing every popped command that implements IDisposable; the
            // others are just dropped.
            while (Count > 0)
            {
                var disposable = Pop() as System.IDisposable;
                disposable?.Dispose();
            }
        }
    }
}
