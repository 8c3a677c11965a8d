/*
 * Splits a task at a start date for a given duration, passing DateTime.MaxValue as the finish and
 * -1 as the part index to the base class.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;
    using System;

    internal class SplitTaskCommand : BaseSubTaskCommand
    {
        private double _duration;

        public SplitTaskCommand(RenvaLin view, BaseTask task, DateTime start, double duration) : base(view, task, start, DateTime.MaxValue, -1)
        {
            _duration = duration;
        }

        internal override bool Execute(bool doEvents)
        {
            if (doEvents && !View.RaiseBeforeEditTask(_task))
            {
                return false;
            }

            // When SplitTask returns false, the command returns true with no after-edit event and
            // no undo entry, so a split that changed nothing cannot be undone.
            if (!_task.SplitTask(Start, _duration))
            {
                return true;
            }

            if (doEvents && !View.RaiseAfterEditTask(_task))
            {
                Undo();
                return false;
            }

            AddCommandToUndoStack();
            return true;
        }

        /// <summary>
        /// Restores the parts copy first, then the schedule state.
        /// </summary>
        protected override void Undo()
        {
            base.Undo();
            _task.UndoChangeTaskFinishAction(PrevState);
        }
    }
}
