/*
 * Matches tasks that IdentifyBarType reports as Milestone or DurationOnlyMilestone. The filter
 * carries no settings, so saving writes only the base ID and cloning copies just that ID.
 */
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    public class MilestoneTasksFilter : BaseTaskFilter
    {
        public override bool ApplyFilter(BaseTask task)
        {
            BarType barType = task.IdentifyBarType();
            if (barType == BarType.Milestone || barType == BarType.DurationOnlyMilestone)
            {
                return true;
            }
            return false;
        }

        public override object Clone()
        {
            return new MilestoneTasksFilter()
            {
                ID = this.ID
            };
        }

        internal override string NodeName
        {
            get { return "milestoneTasks"; }
        }
    }
}
