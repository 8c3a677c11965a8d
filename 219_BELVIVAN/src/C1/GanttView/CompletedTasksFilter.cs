/*
 * Matches a task once its PercentComplete reaches 1 or more; IncompleteTasksFilter tests the
 * opposite. Cloning copies only the ID.
 */
namespace C1.GanttView
{
    public class CompletedTasksFilter : BaseTaskFilter
    {
        public override bool ApplyFilter(BaseTask task)
        {
            return task.PercentComplete >= 1;
        }

        internal override string NodeName
        {
            get { return "completedTasks"; }
        }

        public override object Clone()
        {
            return new CompletedTasksFilter()
            {
                ID = this.ID
            };
        }
    }
}
