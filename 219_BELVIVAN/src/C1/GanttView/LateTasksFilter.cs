/*
 * Marks an unfinished task as late when the point its current progress should have reached lies
 * before a status date. The status date is a public setting saved as an attribute next to the base
 * ID. The internal constructor leaves it at the DateTime default until LoadAttributes fills it in.
 */
using System;
using System.ComponentModel;
using System.Xml;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    [TypeConverter(typeof(LateTasksFilterConverter))]
    public class LateTasksFilter : BaseTaskFilter
    {
        DateTime _statusDate;

        public DateTime StatusDate
        {
            get { return this._statusDate; }
            set { this._statusDate = value; }
        }

        internal override string NodeName
        {
            get { return "lateTasks"; }
        }

        public LateTasksFilter(DateTime statusDate)
        {
            this._statusDate = statusDate;
        }

        internal LateTasksFilter()
        {
        }

        public override object Clone()
        {
            return new LateTasksFilter(this._statusDate)
                {
                    ID = this.ID,
                };
        }

        public override bool ApplyFilter(BaseTask task)
        {
            // Finished tasks are never late. The progress point is the schedule date reached by
            // working Duration times PercentComplete from the start. Example: a 10-unit task at
            // 0.4 complete is measured 4 units in, and it is late if that date comes before
            // StatusDate. Tasks without a start never match.
            if (task.PercentComplete < 1)
            {
                DateTime? taskStart = task.GetTimescaleStartDate();
                double percentComplete = task.PercentComplete;
                if (taskStart != null && Util.GetFinish(task.Calendar, task.Project.View.Schedule, taskStart.Value, task.Duration * percentComplete, task.DurationUnits) < this.StatusDate)
                {
                    return true;
                }
            }
            return false;
        }

        #region serialization

        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);

            XmlUtil.WriteDateTime(writer, "statusDate", this.StatusDate);
        }

        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);

            this.StatusDate = XmlUtil.ReadDateTime(node, "statusDate");
        }

        #endregion
    }
}
