/*
 * Matches tasks that IdentifyBarType reports as DurationOnly or InactiveDurationOnly. The filter
 * has no settings of its own, so cloning copies only the ID.
 */
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    public class DurationOnlyTasksFilter : BaseTaskFilter
    {
        public override bool ApplyFilter(BaseTask task)
        {
            return (task.IdentifyBarType() == BarType.DurationOnly || (task.IdentifyBarType() == BarType.InactiveDurationOnly));
        }

        public override object Clone()
        {
            return new DurationOnlyTasksFilter()
            {
                ID = this.ID
            };
        }

        internal override string NodeName
        {
            get { return "durationOnly"; }
        }
    }
}
