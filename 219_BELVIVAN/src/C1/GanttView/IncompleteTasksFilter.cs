/*
 * Matches a task while its PercentComplete is below 1, the opposite of CompletedTasksFilter's
 * test. Cloning copies only the ID.
 */
namespace C1.GanttView
{
    public class IncompleteTasksFilter : BaseTaskFilter
    {
        public override bool ApplyFilter(BaseTask task)
        {
            return task.PercentComplete < 1;
        }

        internal override string NodeName
        {
            get { return "incompleteTasks"; }
        }

        public override object Clone()
        {
            return new IncompleteTasksFilter()
            {
                ID = this.ID
            };
        }
    }
}
