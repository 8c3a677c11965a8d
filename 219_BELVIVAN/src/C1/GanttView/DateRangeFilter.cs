/*
 * Keeps tasks whose timescale start or finish falls inside an inclusive date range. Both range
 * ends are saved as attributes next to the base ID. The public constructor takes the range, and
 * the internal parameterless one lets FilterDefinition create the filter before its attributes are
 * loaded.
 */
using System;
using System.ComponentModel;
using System.Xml;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    [TypeConverter(typeof(DateRangeFilterConverter))]
    public class DateRangeFilter : BaseTaskFilter
    {
        /// <summary>
        /// Created once by GetEditor and then reused.
        /// </summary>
        DateRangeFilterEditor _editor;
        DateTime _startRange;
        DateTime _endRange;

        internal DateRangeFilter() { }

        public DateRangeFilter(DateTime startRange, DateTime endRange)
        {
            this._startRange = startRange;
            this._endRange = endRange;
        }

        public DateTime StartRange
        {
            get { return _startRange; }
            set { _startRange = value; }
        }

        public DateTime EndRange
        {
            get { return _endRange; }
            set { _endRange = value; }
        }

        internal override string NodeName
        {
            get { return "dateRange"; }
        }

        public override bool ApplyFilter(BaseTask task)
        {
            // A task passes as soon as either end lies in the range, with both bounds included.
            // Example: for a range of 1 to 10, a task from 5 to 20 passes on its start and a task
            // from 0 to 3 passes on its finish. A task from 0 to 20 fails both tests and is
            // hidden. A task with neither date never passes.
            DateTime? taskStart = task.GetTimescaleStartDate();
            if (taskStart != null)
            {
                if (taskStart.Value >= StartRange && taskStart.Value <= EndRange)
                {
                    return true;
                }
            }
            DateTime? taskFinish = task.GetTimescaleFinishDate();
            if (taskFinish != null)
            {
                if (taskFinish.Value >= StartRange && taskFinish.Value <= EndRange)
                {
                    return true;
                }
            }
            return false;
        }

        internal override ITaskFilterEditor GetEditor()
        {
            if (_editor == null)
            {
                _editor = new DateRangeFilterEditor();
            }

            return _editor;
        }

        public override object Clone()
        {
            // The clone keeps the same ID and the same range.
            return new DateRangeFilter(this._startRange, _endRange)
            {
                ID = this.ID
            };
        }

        #region serialization

        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);

            XmlUtil.WriteDateTime(writer, "startRange", this.StartRange);
            XmlUtil.WriteDateTime(writer, "endRange", this.EndRange);
        }

        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);

            this.StartRange = XmlUtil.ReadDateTime(node, "startRange");
            this.EndRange = XmlUtil.ReadDateTime(node, "endRange");
        }

        #endregion
    }
}
