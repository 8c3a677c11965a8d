/*
 * Links a source task to a destination task through the chart and removes the link on undo. Undo
 * gives the chart both tasks' earlier start, finish, constraint type and constraint date, so the
 * constructor records all eight values before any change.
 */
namespace C1.GanttView
{
    using System;
    using BELVIVAN.GanttView;

    internal class CreateLinkTaskCommand : BaseChangeTaskCommand
    {
        private GanttChartView _chart;
        private BaseTask _srcTask;
        private BaseTask _dstTask;

        private ConstraintType _prevSrcConstraintType;
        private DateTime? _prevSrcConstraintDate;
        private ConstraintType _prevDstConstraintType;
        private DateTime? _prevDstConstraintDate;
        private DateTime? _srcStartDate;
        private DateTime? _srcFinishDate;
        private DateTime? _dstStartDate;
        private DateTime? _dstFinishDate;

        /// <summary>
        /// The destination task is the one given to the base class, so the before and after edit
        /// events are raised for it and not for the source task.
        /// </summary>
        public CreateLinkTaskCommand(RenvaLin view, BaseTask srcTask, BaseTask dstTask) : base(view, dstTask)
        {
            _chart = view.Chart;
            _srcTask = srcTask;
            // Captured here, so the command must be created before the link is made.
            _srcStartDate = srcTask.Start;
            _srcFinishDate = srcTask.Finish;

            _dstTask = dstTask;
            _dstStartDate = dstTask.Start;
            _dstFinishDate = dstTask.Finish;
            
            _prevSrcConstraintType = srcTask.ConstraintType;
            _prevSrcConstraintDate = Util.CloneNullable(srcTask.ConstraintDate);

            _prevDstConstraintType = dstTask.ConstraintType;
            _prevDstConstraintDate = Util.CloneNullable(dstTask.ConstraintDate);
        }

        protected override void Do()
        {
            _chart.CreateLinkTaskAction(_srcTask, _dstTask);
        }

        protected override void Undo()
        {
            _chart.UndoCreateLinkTaskAction(_srcTask, _dstTask, _prevSrcConstraintType, _prevSrcConstraintDate,
                _prevDstConstraintType, _prevDstConstraintDate, _srcStartDate, _srcFinishDate, _dstStartDate, _dstFinishDate);
        }
    }
}
