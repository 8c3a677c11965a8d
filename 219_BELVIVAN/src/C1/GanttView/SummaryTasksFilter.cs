/*
 * Matches summary tasks but leaves out GroupTask instances, even when they are flagged as
 * summaries. Cloning copies only the ID.
 */
namespace C1.GanttView
{
    public class SummaryTasksFilter : BaseTaskFilter
    {
        public override bool ApplyFilter(BaseTask task)
        {
            return task is GroupTask == false && task.Summary;
        }

        public override object Clone()
        {
            return new SummaryTasksFilter()
            {
                ID = this.ID
            };
        }

        internal override string NodeName
        {
            get { return "summaryTasks"; }
        }
    }
}
