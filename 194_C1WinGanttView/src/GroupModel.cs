using System;
using System.Xml;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
    /// <summary>
    /// Represents a base class for all groups.
    /// You can use this class to sort tasks by a specific field.
    /// </summary>
    [TypeConverter(typeof(GroupConverter))]
    public abstract class BaseGroup : IComparer<BaseTask>
    {
        ///<summary>
        ///Returns a comparing value.
        ///</summary>
        ///<param name="first">The first BaseTask object to compare.</param>
        ///<param name="second">The second BaseTask object to compare.</param>
        public abstract int GetCompareValue(BaseTask first, BaseTask second);

        internal abstract object GetGroupValue(BaseTask task);
        internal abstract string GetGroupName(BaseTask task);

        private bool _isAscending = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseGroup"/> class.
        /// </summary>
        /// <param name="isAscending">A value indicating whether the tasks will be displayed in ascending order.</param>
        public BaseGroup(bool isAscending)
        {
            _isAscending = isAscending;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tasks should be displayed in ascending order.
        /// </summary>
        public bool IsAscending
        {
            get
            {
                return _isAscending;
            }
            set
            {
                _isAscending = value;
            }
        }

        /// <summary>
        /// Compares two tasks and returns a value indicating whether one is 
        /// less than, equal to, or greater than the other (considering <see cref="IsAscending"/> property value).
        /// </summary>
        /// <param name="first">The first task to compare.</param>
        /// <param name="second">The second task to compare.</param>
        /// <returns>
        /// Negative number if the first task is considered less than the second task.
        /// Zero if the first task is considered equal to the second task.
        /// Positive number if the first task is considered greater than the second task.
        /// </returns>
        public int Compare(BaseTask first, BaseTask second)
        {
            // Descending order is produced by swapping the arguments rather than negating the
            // result, which avoids overflow when a comparison returns int.MinValue.
            if (IsAscending)
                return GetCompareValue(first, second);
            else

                return GetCompareValue(second, first);
        }

        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            SaveAttributes(writer);
            writer.WriteEndElement();
        }

        internal void Load(XmlNode node)
        {
            LoadAttributes(node);
        }

        internal virtual void SaveAttributes(XmlWriter writer)
        {
            // The last argument is the default; passing it presumably lets XmlUtil omit the
            // attribute when the value equals it, and loading falls back to false when the
            // attribute is missing.
            XmlUtil.Write(writer, "isAscending", IsAscending, false);
        }

        internal virtual void LoadAttributes(XmlNode node)
        {
            // When the attribute is missing the group loads as descending, even though groups
            // created from node names start out ascending.
            IsAscending = XmlUtil.Read(node, "isAscending", false);
        }

        /// <summary>
        /// The name returned here is the XML element name used when saving;
        /// GroupDefinition.GetGroupModel must map the same name back to this type, or loading drops
        /// the group.
        /// </summary>
        internal virtual string GetNodeName()
        {
            return "baseGroup";
        }
    }

    /// <summary>
    /// Represents a group by <see cref="Task.Mode"/> property of the <see cref="Task"/> object.
    /// You can use this class to sort tasks by <see cref="Task.Mode"/> property.
    /// </summary>
    public class TaskModeGroup : BaseGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskModeGroup"/> class.
        /// </summary>
        /// <param name="isAscending">A value indicating whether the tasks will be displayed in ascending order.</param>
        public TaskModeGroup(bool isAscending)
            : base(isAscending)
        {
        }

        /// <summary>
        /// Returns a comparing value.
        /// </summary>
        /// <param name="first">The first BaseTask object to compare.</param>
        /// <param name="second">The second BaseTask object to compare.</param>
        /// <returns>
        /// Negative number if the first task is considered less than the second task.
        /// Zero if the first task is considered equal to the second task.
        /// Positive number if the first task is considered greater than the second task.
        /// </returns>
        public override int GetCompareValue(BaseTask first, BaseTask second)
        {
            // A GroupTask holds the already-computed group value, so header rows and ordinary
            // tasks are compared on the same scale.
            object taskModeFirst = (first is GroupTask) ? (first as GroupTask).Value
                                                        : GetGroupValue(first);
            object taskModeSecond = (second is GroupTask) ? (second as GroupTask).Value
                                                          : GetGroupValue(second);
            // GroupTask.Value must be a boxed int produced by GetGroupValue; any other boxed type
            // makes the unboxing cast throw.
            return Comparer<int>.Default.Compare((int)taskModeFirst, (int)taskModeSecond);
        }

        internal override string GetGroupName(BaseTask task)
        {
            string modeString = string.Empty;
            switch (task.Mode)
            {
                case TaskMode.Automatic:
                    modeString = Strings.Task.AutoScheduled;
                    break;
                case TaskMode.Manual:
                    modeString = Strings.Task.ManuallyScheduled;
                    break;
            }
            // A mode outside the two handled cases leaves only the group prefix with an empty
            // suffix.
            return Strings.Group.TaskModeGroupName + modeString;
        }

        internal override string GetNodeName()
        {
            return "taskMode";
        }

        internal override object GetGroupValue(BaseTask task)
        {
            switch (task.Mode)
            {
                case TaskMode.Automatic:
                    return 0;
                case TaskMode.Manual:
                    return 1;
                // Unknown modes sort together with automatic ones.
                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// Represents a group by PercentComplete property of the Task object.
    /// You can use this class to sort tasks by PercentComplete property.
    /// </summary>
    public class TaskCompleteGroup : BaseGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskCompleteGroup"/> class.
        /// </summary>
        /// <param name="isAscending">A value indicating whether the tasks will be displayed in ascending order.</param>
        public TaskCompleteGroup(bool isAscending)
            : base(isAscending)
        {
        }

        /// <summary>
        /// Returns a comparing value.
        /// </summary>
        /// <param name="first">The first BaseTask object to compare.</param>
        /// <param name="second">The second BaseTask object to compare.</param>
        /// <returns>
        /// Negative number if the first task is considered less than the second task.
        /// Zero if the first task is considered equal to the second task.
        /// Positive number if the first task is considered greater than the second task.
        /// </returns>
        public override int GetCompareValue(BaseTask first, BaseTask second)
        {
            // Group tasks are expected to carry the int bucket from GetCompleteStatus, not a raw
            // percentage.
            int statusFirst = (first is GroupTask) ? (int)(first as GroupTask).Value
                                                   : GetCompleteStatus(first);
            int statusSecond = (second is GroupTask) ? (int)(second as GroupTask).Value
                                                     : GetCompleteStatus(second);
            return Comparer<int>.Default.Compare(statusFirst, statusSecond);
        }

        internal override string GetGroupName(BaseTask task)
        {
            return Strings.Group.PercentCompleteGroupName + GetPercentString(task);
        }

        private string GetPercentString(BaseTask task)
        {
            int percent = GetCompleteStatus(task);
            // Bucket 0 is labelled "0%" and covers tasks with no progress.
            if (percent == 1)
                return "1% - 99%";
            else if (percent == 0)
                return "0%";
            else
                return "100%";
        }

        /// <summary>
        /// Maps progress to three buckets: 0 for no progress, 1 below 1, and 2 at 1 or more. For
        /// example 0 gives 0, 0.05 gives 1, 0.5 gives 1 and 1.0 gives 2.
        /// </summary>
        private int GetCompleteStatus(BaseTask task)
        {
            double percent = task.PercentComplete;
            if (percent <= 0)
                return 0;
            else if (percent < 1)
                return 1;
            else
                return 2;
        }

        internal override string GetNodeName()
        {
            return "taskComplete";
        }

        internal override object GetGroupValue(BaseTask task)
        {
            return GetCompleteStatus(task);
        }
    }

    /// <summary>
    /// Represents a group by ConstraintType property of the Task object.
    /// You can use this class to sort tasks by ConstraintType property.
    /// </summary>
    public class ConstraintTypeGroup : BaseGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConstraintTypeGroup"/> class.
        /// </summary>
        /// <param name="isAscending">A value indicating whether the tasks will be displayed in ascending order.</param>
        public ConstraintTypeGroup(bool isAscending)
            : base(isAscending)
        {
        }

        /// <summary>
        /// Returns a comparing value.
        /// </summary>
        /// <param name="first">The first BaseTask object to compare.</param>
        /// <param name="second">The second BaseTask object to compare.</param>
        /// <returns>
        /// Negative number if the first task is considered less than the second task.
        /// Zero if the first task is considered equal to the second task.
        /// Positive number if the first task is considered greater than the second task.
        /// </returns>
        public override int GetCompareValue(BaseTask first, BaseTask second)
        {
            // The group value is a boxed ConstraintType, so it is unboxed to the enum first and
            // then converted to int; comparison follows the enum's underlying values.
            int constraintFirst = (int)((first is GroupTask) ? (ConstraintType)(first as GroupTask).Value
                                                             : first.ConstraintType);
            int constraintSecond = (int)((second is GroupTask) ? (ConstraintType)(second as GroupTask).Value
                                                               : second.ConstraintType);
            return Comparer<int>.Default.Compare(constraintFirst, constraintSecond);
        }

        internal override string GetGroupName(BaseTask task)
        {
            string taskConstraintStr = Strings.Group.ConstraintTypeGroupName + GetConstraintTypeString(task.ConstraintType);
            return taskConstraintStr;
        }

        private string GetConstraintTypeString(ConstraintType constraint)
        {
            switch (constraint)
            {
                case ConstraintType.Default:
                    return Strings.Task.ConstraintType_Default;
                case ConstraintType.FinishNoEarlierThan:
                    return Strings.Task.ConstraintType_FinishNoEarlier;
                case ConstraintType.FinishNoLaterThan:
                    return Strings.Task.ConstraintType_FinishNoLater;
                case ConstraintType.MustFinishOn:
                    return Strings.Task.ConstraintType_MustFinishOn;
                case ConstraintType.MustStartOn:
                    return Strings.Task.ConstraintType_MustStartOn;
                case ConstraintType.StartNoEarlierThan:
                    return Strings.Task.ConstraintType_StartNoEarlier;
                case ConstraintType.StartNoLaterThan:
                    return Strings.Task.ConstraintType_StartNoLater;
            }
            // A constraint not listed above produces only the group prefix.
            return "";
        }

        internal override string GetNodeName()
        {
            return "constraintType";
        }

        internal override object GetGroupValue(BaseTask task)
        {
            return task.ConstraintType;
        }
    }

    /// <summary>
    /// Represents a group by Duration property of the Task object.
    /// You can use this class to sort tasks by Duration property.
    /// </summary>
    public class DurationGroup : BaseGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DurationGroup"/> class.
        /// </summary>
        /// <param name="isAscending">A value indicating whether the tasks will be displayed in ascending order.</param>
        public DurationGroup(bool isAscending)
            : base(isAscending)
        {
        }

        /// <summary>
        /// Returns a comparing value.
        /// </summary>
        /// <param name="first">The first BaseTask object to compare.</param>
        /// <param name="second">The second BaseTask object to compare.</param>
        /// <returns>
        /// Negative number if the first task is considered less than the second task.
        /// Zero if the first task is considered equal to the second task.
        /// Positive number if the first task is considered greater than the second task.
        /// </returns>
        public override int GetCompareValue(BaseTask first, BaseTask second)
        {
            // GroupTask values must be boxed doubles as returned by GetDurationInDays; a boxed int
            // would make the cast throw.
            double durationFirst = (first is GroupTask) ? (double)(first as GroupTask).Value
                                                        : first.GetDurationInDays();
            double durationSecond = (second is GroupTask) ? (double)(second as GroupTask).Value
                                                          : second.GetDurationInDays();
            bool isNaNFirst = Double.IsNaN(durationFirst);
            bool isNaNSecond = Double.IsNaN(durationSecond);
            // NaN durations compare equal to one another and sort after every real duration, which
            // keeps the ordering consistent for sorting.
            if (isNaNFirst && isNaNSecond) return 0;
            else if (isNaNFirst) return 1;
            else if (isNaNSecond) return -1;
            return Comparer<double>.Default.Compare(durationFirst, durationSecond);
        }

        internal override string GetGroupName(BaseTask task)
        {
            var duration = task.GetDurationInDays();
            string durationString = "";
            if (Double.IsNaN(duration))
                durationString = Strings.Group.NoValue;
            else if (duration > 1)
                durationString = duration.ToString() + Strings.Group.Days;
            else
                durationString = duration.ToString() + Strings.Group.Day;
            return Strings.Group.DurationGroupName + durationString;
        }

        internal override string GetNodeName()
        {
            return "duration";
        }

        internal override object GetGroupValue(BaseTask task)
        {
            return task.GetDurationInDays();
        }
    }

    /// <summary>
    /// Represents a group by IsMilestone property (precisely is task being displayed as 
    /// a milestone) of the Task object.
    /// You can use this class to sort tasks by IsMilestone property.
    /// </summary>
    public class MilestonesGroup : BaseGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MilestonesGroup"/> class.
        /// </summary>
        /// <param name="isAscending">A value indicating whether the tasks will be displayed in ascending order.</param>
        public MilestonesGroup(bool isAscending)
            : base(isAscending)
        {
            // This repeats what the base constructor already set and has no further effect.
            IsAscending = isAscending;
        }

        /// <summary>
        /// Returns a comparing value.
        /// </summary>
        /// <param name="first">The first BaseTask object to compare.</param>
        /// <param name="second">The second BaseTask object to compare.</param>
        /// <returns>
        /// Negative number if the first task is considered less than the second task.
        /// Zero if the first task is considered equal to the second task.
        /// Positive number if the first task is considered greater than the second task.
        /// </returns>
        public override int GetCompareValue(BaseTask first, BaseTask second)
        {
            int milestoneFirst = (first is GroupTask) ? (int)(first as GroupTask).Value
                                                      : GetEquivalentValue(first);
            int milestoneSecond = (second is GroupTask) ? (int)(second as GroupTask).Value
                                                        : GetEquivalentValue(second);
            return Comparer<int>.Default.Compare(milestoneFirst, milestoneSecond);
        }

        internal override string GetGroupName(BaseTask task)
        {
            BarType barType = task.IdentifyBarType();
            string barTypeString = string.Empty;
            if (barType == BarType.Milestone || barType == BarType.DurationOnlyMilestone)
                barTypeString = Strings.Common.Yes;
            else
                barTypeString = Strings.Common.No;
            return Strings.Group.MilestoneGroupName + barTypeString;
        }

        /// <summary>
        /// Milestones map to 0 and every other bar type to 1, so in ascending order milestones come
        /// first.
        /// </summary>
        private int GetEquivalentValue(BaseTask task)
        {
            switch (task.IdentifyBarType())
            {
                case BarType.Milestone:
                case BarType.DurationOnlyMilestone:
                    return 0;
            }
            return 1;
        }

        internal override string GetNodeName()
        {
            return "milestones";
        }

        internal override object GetGroupValue(BaseTask task)
        {
            return GetEquivalentValue(task);
        }
    }

    /// <summary>
    /// Represents a group by Resources property of the Task object.
    /// You can use this class to sort tasks by Resources property.
    /// </summary>
    public class ResourceGroup : BaseGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceGroup"/> class.
        /// </summary>
        /// <param name="isAscending">A value indicating whether the tasks will be displayed in ascending order.</param>
        public ResourceGroup(bool isAscending)
            : base(isAscending)
        {
        }

        /// <summary>
        /// Returns a comparing value.
        /// </summary>
        /// <param name="first">The first BaseTask object to compare.</param>
        /// <param name="second">The second BaseTask object to compare.</param>
        /// <returns>
        /// Negative number if the first task is considered less than the second task.
        /// Zero if the first task is considered equal to the second task.
        /// Positive number if the first task is considered greater than the second task.
        /// </returns>
        public override int GetCompareValue(BaseTask first, BaseTask second)
        {
            string resourceFirst = (first is GroupTask) ? (string)(first as GroupTask).Value
                                                        : first.ResourceNames;
            string resourceSecond = (second is GroupTask) ? (string)(second as GroupTask).Value
                                                          : second.ResourceNames;
            bool isNullOrEmptyFirst = string.IsNullOrEmpty(resourceFirst);
            bool isNullOrEmptySecond = string.IsNullOrEmpty(resourceSecond);
            // Tasks with no resources sort before named ones, and null and empty names are treated
            // as the same group.
            if (isNullOrEmptyFirst && isNullOrEmptySecond) return 0;
            else if (isNullOrEmptyFirst) return -1;
            else if (isNullOrEmptySecond) return 1;
            // The default string comparer is culture-sensitive, so the order of resource names can
            // differ between cultures.
            return Comparer<string>.Default.Compare(resourceFirst, resourceSecond);
        }

        internal override string GetGroupName(BaseTask task)
        {
            var resource = (string)GetGroupValue(task);
            if (string.IsNullOrEmpty(resource))
                resource = Strings.Group.NoValue;
            return Strings.Group.ResourceGroupName + resource;
        }

        internal override string GetNodeName()
        {
            return "resource";
        }

        internal override object GetGroupValue(BaseTask task)
        {
            return task.ResourceNames;
        }
    }

    /// <summary>
    /// Represents a group by tasks statuses.
    /// You can use this class to sort tasks by statuses.
    /// </summary>
    [TypeConverter(typeof(StatusGroupConverter))]
    public class StatusGroup : BaseGroup
    {
        private DateTime _statusDate;

        /// <summary>
        /// Gets or sets the date that will be used to distingiush task's status.
        /// </summary>
        public DateTime StatusDate
        {
            get
            {
                return _statusDate;
            }
            set
            {
                _statusDate = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusGroup"/> class.
        /// </summary>
        /// <param name="statusDate">The specified status date.</param>
        /// <param name="isAscending">A value indicating whether the tasks will be displayed in ascending order.</param>
        public StatusGroup(DateTime statusDate, bool isAscending)
            : base(isAscending)
        {
            _statusDate = statusDate;
        }

        /// <summary>
        /// Returns a comparing value.
        /// </summary>
        /// <param name="first">The first BaseTask object to compare.</param>
        /// <param name="second">The second BaseTask object to compare.</param>
        /// <returns>
        /// Negative number if the first task is considered less than the second task.
        /// Zero if the first task is considered equal to the second task.
        /// Positive number if the first task is considered greater than the second task.
        /// </returns>
        public override int GetCompareValue(BaseTask first, BaseTask second)
        {
            // Comparer<Enum> boxes the values and compares them through Enum.CompareTo, which
            // orders by underlying value and needs both values to be the same enum type.
            TaskStatus statusFirst = (first is GroupTask) ? (TaskStatus)(first as GroupTask).Value
                                                          : GetTaskStatus(first);
            TaskStatus statusSecond = (second is GroupTask) ? (TaskStatus)(second as GroupTask).Value
                                                            : GetTaskStatus(second);
            return Comparer<Enum>.Default.Compare(statusFirst, statusSecond);
        }

        internal override string GetGroupName(BaseTask task)
        {
            string statusString = string.Empty;
            switch (GetTaskStatus(task))
            {
                case TaskStatus.OnSchedule:
                    statusString = Strings.Group.OnSchedule;
                    break;
                case TaskStatus.Complete:
                    statusString = Strings.Group.Complete;
                    break;
                case TaskStatus.Late:
                    statusString = Strings.Group.Late;
                    break;
                case TaskStatus.FutureTask:
                    statusString = Strings.Group.FutureTask;
                    break;
            }
            return Strings.Group.StatusGroupName + statusString;
        }

        internal override object GetGroupValue(BaseTask task)
        {
            return GetTaskStatus(task);
        }

        /// <summary>
        /// The order of the checks matters. Completion wins first. An untouched task whose start is
        /// after the status date is a future task. Otherwise the task is on schedule when its
        /// progress point has reached the status date, and late when it has not.
        /// </summary>
        private TaskStatus GetTaskStatus(BaseTask task)
        {
            double percent = task.PercentComplete;
            if (percent >= 1)
                return TaskStatus.Complete;

            DateTime currentProgress = GetCurrentProgressDate(task);
            // A task with no progress whose start falls exactly on the status date is treated as
            // on schedule, not as a future task.
            if (percent == 0 && currentProgress > _statusDate)
                return TaskStatus.FutureTask;
            if (currentProgress >= _statusDate)
                return TaskStatus.OnSchedule;
            else
                return TaskStatus.Late;
        }

        /// <summary>
        /// The progress point is how far the task should have got by now: its start, moved forward
        /// by the fraction of its duration already done. For example, a 4-day task 50% complete
        /// starting on day 1 gives the date 2 working days later on the task's calendar.
        /// </summary>
        private DateTime GetCurrentProgressDate(BaseTask task)
        {
            BarType barType = task.IdentifyBarType();
            DateTime progress;
            if (barType == BarType.DurationOnly || barType == BarType.InactiveDurationOnly)
            {
                var prj = task.Project;
                // Duration-only bars have no dates of their own, so they are placed at the project
                // start, or backward from the project finish when the project is scheduled from
                // its finish.
                if (prj.ScheduleFrom == ScheduleFrom.ProjectStart) progress = prj.GetProjectStartDate();
                else
                {
                    DateTime finish = prj.GetProjectFinishDate();
                    progress = Util.GetStart(task.Calendar, task.Project.View.Schedule, finish, task.Duration, task.DurationUnits);
                }
            }
            else
            {
                // A task without a start date returns the status date itself, which classifies it
                // as on schedule, or as complete when fully done.
                if (!task.Start.HasValue)
                    return _statusDate;
                progress = task.Start.Value;
            }

            if (task.PercentComplete == 0)
                return progress;
            return Util.GetFinish(task.Calendar, task.Project.View.Schedule, progress, task.Duration * task.PercentComplete, task.DurationUnits);
        }

        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);
            StatusDate = XmlUtil.ReadDateTime(node, "statusDate");
        }

        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);
            XmlUtil.WriteDateTime(writer, "statusDate", StatusDate);
        }

        internal override string GetNodeName()
        {
            return "status";
        }
    }

    /// <summary>
    /// Enables you to sort tasks by the specified task field.
    /// </summary>
    [TypeConverter(typeof(CustomFieldGroupConverter))]
    public class CustomFieldGroup : BaseGroup
    {
        private string _fieldName;
        /// <summary>
        /// Gets or sets the name of the task field that should be used in tasks grouping
        /// when the <see cref="RenvaLin.GroupColumn"/> property is set to <b>CustomField</b>.
        /// </summary>
        /// <value>
        /// The name of the field to be used for tasks grouping. The default is <see langword="empty"/> string.
        /// </value>
        /// <remarks>
        /// The <b>FieldName</b> property specifies the name of the task field that should be used to
        /// group tasks when the <see cref="RenvaLin.GroupColumn"/> property is set to the <see cref="GroupColumn.CustomField"/>
        /// value. Setting this property or the <see cref="RenvaLin.GroupColumn"/> property to another
        /// value does not change the order the task table appears. 
        /// </remarks>
        public string FieldName
        {
            get
            {
                return _fieldName;
            }
            set
            {
                _fieldName = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomFieldGroup"/> class.
        /// </summary>
        /// <param name="fieldName">The name of the field to be used for tasks grouping.</param>
        /// <param name="isAscending">A value indicating whether the tasks will be displayed in ascending order.</param>
        public CustomFieldGroup(string fieldName, bool isAscending)
            : base(isAscending)
        {
            _fieldName = fieldName;
        }

        /// <summary>
        /// Returns a comparing value.
        /// </summary>
        /// <param name="first">The first BaseTask object to compare.</param>
        /// <param name="second">The second BaseTask object to compare.</param>
        /// <returns>
        /// Negative number if the first task is considered less than the second task.
        /// Zero if the first task is considered equal to the second task.
        /// Positive number if the first task is considered greater than the second task.
        /// </returns>
        public override int GetCompareValue(BaseTask first, BaseTask second)
        {
            // GetFieldValue is passed null as its second argument; null field values sort before
            // any other value.
            var customFirst = (first is GroupTask) ? (first as GroupTask).Value
                                                   : first.GetFieldValue(_fieldName, null);
            var customSecond = (second is GroupTask) ? (second as GroupTask).Value
                                                     : second.GetFieldValue(_fieldName, null);
            bool isNullFirst = customFirst == null;
            bool isNullSecond = customSecond == null;
            if (isNullFirst && isNullSecond) return 0;
            else if (isNullFirst) return -1;
            else if (isNullSecond) return 1;

            // The first value decides the comparison; when both values are IComparable but of
            // different types, CompareTo may throw ArgumentException.
            var cField = customFirst as IComparable;
            if (cField != null)
                return cField.CompareTo(customSecond);

            // Values that are not comparable are ordered by their culture-sensitive string form.
            return Comparer<string>.Default.Compare(customFirst.ToString(), customSecond.ToString());
        }

        internal override string GetGroupName(BaseTask task)
        {
            string fieldName = _fieldName;
            string separator = ": ";
            // A missing value shows the localized no-value text after the field name and ": ".
            object fieldValue = task.GetFieldValue(_fieldName, null) ?? Strings.Group.NoValue;
            return fieldName + separator + fieldValue?.ToString();
        }

        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);
            // The field name is restored after the base attributes; when the attribute is missing
            // it becomes the empty string, matching the constructor GetGroupModel uses.
            FieldName = XmlUtil.Read(node, "fieldName", "");
        }

        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);
            XmlUtil.Write(writer, "fieldName", FieldName, "");
        }

        internal override string GetNodeName()
        {
            return "customField";
        }

        internal override object GetGroupValue(BaseTask task)
        {
            return task.GetFieldValue(FieldName, null);
        }
    }

    /// <summary>
    /// Represents the properties of tasks grouping enabled by <see cref="GroupColumn"/> property.
    /// </summary>
    public class GroupDefinition
    {
        #region Event
        internal event EventHandler MaintainHierarchyChanged;
        /// <summary>
        /// Event is raised when value of the MaintainHierarcy property is changed.
        /// </summary>
        /// <param name="e">An empty EventArgs to pass with the event.</param>
        protected virtual void OnMaintainHierarchyChanged(EventArgs e)
        {
            if (MaintainHierarchyChanged != null)
                MaintainHierarchyChanged(this, e);
        }

        private void RaiseMaintainHierarchyChanged()
        {
            OnMaintainHierarchyChanged(EventArgs.Empty);
        }
        #endregion

        #region Fields
        private bool _maintainHierarchy;
        private GroupModelCollection _items;
        #endregion

        /// <summary>
        /// Gets or sets the value indicating whether the parent/child hierarchy of tasks should be maintained 
        /// when tasks gets grouping.
        /// </summary>
        /// <remarks>
        /// The <b>MaintainHierarchy</b> property is used together with the <see cref="RenvaLin.GroupColumn"/> 
        /// property to specify how the hierarchy of tasks should be arranged when the tasks are grouped by 
        /// a specific column over the current column sort order.
        /// When the property value is set to <see langword="false"/> (default), the task hierarchy is not 
        /// maintained. The summary tasks are displayed at the same level as their subtasks within each group.
        /// </remarks>
        [DefaultValue(false)]
        public bool MaintainHierarchy
        {
            get
            {
                return _maintainHierarchy;
            }
            set
            {
                // The event fires only on an actual change, so loading an unchanged value raises
                // nothing.
                if (_maintainHierarchy != value)
                {
                    _maintainHierarchy = value;
                    RaiseMaintainHierarchyChanged();
                }
            }
        }

        /// <summary>
        /// Gets a collection of objects that define the task grouping behavior.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GroupModelCollection Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupDefinition"/> class.
        /// </summary>
        public GroupDefinition()
        {
            _items = new GroupModelCollection();
        }

        /// <summary>
        /// Adds the items defining the task grouping behavior to the collection.
        /// </summary>
        /// <remarks>
        /// The <b>AddRange</b> method is called when a collection of <see cref="BaseGroup"/> type is added to an existing
        /// <see cref="GroupDefinition.Items"/> collection. You could multiple items to this collection using the <b>AddRange</b>
        /// method, instead of adding one object at a time using the <b>Add</b> method.
        /// </remarks>
        public void AddRange(ICollection<BaseGroup> items)
        {
            foreach (var item in items)
                _items.Add(item);
        }

        internal void Save(XmlWriter writer, string elementName)
        {
            // Grouping with no items writes no element, so a missing element on load must be
            // treated as empty grouping.
            if (_items.Count > 0)
            {
                writer.WriteStartElement(elementName);
                SaveAttributes(writer);
                SaveElements(writer);
                writer.WriteEndElement();
            }
        }

        internal void Load(XmlNode node)
        {
            // Clearing first makes loading replace the current grouping instead of appending to
            // it; the clear raises one ListChanged and each added item raises another.
            _items.Clear();
            LoadAttributes(node);
            LoadElements(node);
        }

        private void SaveAttributes(XmlWriter writer)
        {
            XmlUtil.Write(writer, "maintainHierarchy", MaintainHierarchy, false);
        }

        private void LoadAttributes(XmlNode node)
        {
            MaintainHierarchy = XmlUtil.Read(node, "maintainHierarchy", false);
        }

        private void SaveElements(XmlWriter writer)
        {
            foreach (var item in Items)
            {
                item.Save(writer, item.GetNodeName());
            }
        }

        private void LoadElements(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    // Unrecognized element names return null and are skipped, so data for unknown
                    // group kinds is dropped.
                    var item = GetGroupModel(child.Name);
                    if (item != null)
                    {
                        item.Load(child);
                        _items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Each case must match a GetNodeName override. Instances start ascending with placeholder
        /// arguments, and Load then overwrites them from the saved attributes.
        /// </summary>
        private BaseGroup GetGroupModel(string nodeName)
        {
            switch (nodeName)
            {
                case "taskMode":
                    return new TaskModeGroup(true);
                case "taskComplete":
                    return new TaskCompleteGroup(true);
                case "constraintType":
                    return new ConstraintTypeGroup(true);
                case "duration":
                    return new DurationGroup(true);
                case "milestones":
                    return new MilestonesGroup(true);
                case "resource":
                    return new ResourceGroup(true);
                case "status":
                    // Today's date is only a placeholder that the saved statusDate attribute
                    // replaces during load.
                    return new StatusGroup(DateTime.Today, true);
                case "customField":
                    return new CustomFieldGroup("", true);
            }
            return null;
        }
    }

    /// <summary>
    /// Represents a collection of objects that determine tasks grouping behavior.
    /// The objects are derived from the <see cref="BaseGroup"/> class.
    /// </summary>
    /// <remarks>
    /// The <b>GroupModelCollection</b> object holds a collection of objects in 
    /// its Ggrouping property.
    /// <para>
    /// The <b>GroupModelCollection</b> object enable you to access and modify a collection 
    /// of objects derived from the <b>BaseGroup</b> class.</para>
    /// </remarks>
    public class GroupModelCollection : System.Collections.ObjectModel.Collection<BaseGroup>
    {

        #region Event
        /// <summary>
        /// This is a public delegate field rather than an event, so internal code can invoke or
        /// overwrite it directly.
        /// </summary>
        internal EventHandler ListChanged;
        /// <summary>
        /// Occurs when other changes the list.
        /// </summary>
        /// <param name="e">An empty <see cref="EventArgs"/> object to pass with the event.</param>
        /// <remarks>
        /// The <b>ListChanged</b> event occurs when any changes to the list.
        /// This event is notify changes to UI. For example, when item was inserted then control's 
        /// field also updated.
        /// </remarks>
        protected virtual void OnListChanged(EventArgs e)
        {
            if (ListChanged != null)
                ListChanged(this, e);
        }

        private void RaiseListChanged()
        {
            OnListChanged(EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupModelCollection"/> class. 
        /// </summary>
        public GroupModelCollection()
        {
        }

        #region Overrides
        /// <summary>
        /// Inserts an element into the <see cref="GroupModelCollection"/> collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="item"/> should be inserted.</param>
        /// <param name="item">The <see cref="BaseGroup"/> item to insert.</param>
        protected override void InsertItem(int index, BaseGroup item)
        {
            base.InsertItem(index, item);
            RaiseListChanged();
        }

        /// <summary>
        /// Removes the element at the specified index of the <see cref="GroupModelCollection"/> collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            RaiseListChanged();
        }
        /// <summary>
        /// Replaces the element at the specified index of the <see cref="GroupModelCollection"/> collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="item">The new value for the element.</param>
        protected override void SetItem(int index, BaseGroup item)
        {
            base.SetItem(index, item);
            RaiseListChanged();
        }

        /// <summary>
        /// Removes all elements from the <see cref="GroupModelCollection"/> collection.
        /// </summary>
        protected override void ClearItems()
        {
            // One notification is raised for the whole clear, not one per removed item.
            base.ClearItems();
            RaiseListChanged();
        }
        #endregion
    }

    /// <summary>
    /// A plain snapshot of a task's editable values. The lists are held by reference, so they are
    /// not copied when assigned.
    /// </summary>
    internal class TaskState
    {
        private List<Predecessor> _predecessors;
        private List<ResourceRef> _resourceRefs;
        private string _name;
        private string _notes;
        private bool _hideBar;
        private DateTime? _deadline;
        private int _calendarID;
        private TaskMode _mode;
        private double _duration;
        private DurationUnits _durationUnits;
        private DateTime? _start;
        private DateTime? _finish;
        private ConstraintType _constraintType;
        private DateTime? _constraintDate;
        private double _percentComplete;
        private bool _reflectOnSummary;
        private bool _reflectOnGroup;

        public List<Predecessor> Predecessors
        {
            get
            {
                return _predecessors;
            }
            set
            {
                _predecessors = value;
            }
        }

        public List<ResourceRef> ResourceRefs
        {
            get
            {
                return _resourceRefs;
            }
            set
            {
                _resourceRefs = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string Notes
        {
            get
            {
                return _notes;
            }
            set
            {
                _notes = value;
            }
        }

        public bool HideBar
        {
            get
            {
                return _hideBar;
            }
            set
            {
                _hideBar = value;
            }
        }

        public DateTime? Deadline
        {
            get
            {
                return _deadline;
            }
            set
            {
                _deadline = value;
            }
        }

        public int CalendarID
        {
            get
            {
                return _calendarID;
            }
            set
            {
                _calendarID = value;
            }
        }

        public TaskMode Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
            }
        }

        public double Duration
        {
            get
            {
                return _duration;
            }
            set
            {
                _duration = value;
            }
        }

        public DurationUnits DurationUnits
        {
            get
            {
                return _durationUnits;
            }
            set
            {
                _durationUnits = value;
            }
        }

        public DateTime? Start
        {
            get
            {
                return _start;
            }
            set
            {
                _start = value;
            }
        }

        public DateTime? Finish
        {
            get
            {
                return _finish;
            }
            set
            {
                _finish = value;
            }
        }

        public ConstraintType ConstraintType
        {
            get
            {
                return _constraintType;
            }
            set
            {
                _constraintType = value;
            }
        }

        public DateTime? ConstraintDate
        {
            get
            {
                return _constraintDate;
            }
            set
            {
                _constraintDate = value;
            }
        }

        public double PercentComplete
        {
            get
            {
                return _percentComplete;
            }
            set
            {
                _percentComplete = value;
            }
        }

        public bool ReflectOnSummary
        {
            get
            {
                return _reflectOnSummary;
            }
            set
            {
                _reflectOnSummary = value;
            }
        }

        public bool ReflectOnGroup
        {
            get
            {
                return _reflectOnGroup;
            }
            set
            {
                _reflectOnGroup = value;
            }
        }

        public TaskState()
        {
            _predecessors = new List<Predecessor>();
            _resourceRefs = new List<ResourceRef>();
        }
    }

    /// <summary>
    /// A snapshot of project and schedule settings. Working times are copied into a separate
    /// instance, while the duration unit masks dictionary is shared by reference.
    /// </summary>
    internal class ProjectState
    {
        private ScheduleFrom _scheduleFrom;
        private DateTime _finishDate;
        private DateTime _startDate;

        private WorkingTimes _defaultWorkingTimes;
        private WeekDays _daysOff;
        private System.Windows.Forms.Day _firstDayOfWeek;
        private int _daysPerMonth;
        private double _hoursPerDay;
        private double _hoursPerWeek;
        private string _gridDateFormat;
        private string _chartDateFormat;
        private FirstMonthOfFY _firstMonthOfFY;
        private bool _useStartingYearForFY;
        private Dictionary<DurationUnits, string> _durationUnitMasks;

        public Dictionary<DurationUnits, string> DurationUnitMasks
        {
            get
            {
                return _durationUnitMasks;
            }
            set
            {
                _durationUnitMasks = value;
            }
        }

        public ScheduleFrom ScheduleFrom
        {
            get
            {
                return _scheduleFrom;
            }
            set
            {
                _scheduleFrom = value;
            }
        }

        public DateTime FinishDate
        {
            get
            {
                return _finishDate;
            }
            set
            {
                _finishDate = value;
            }
        }

        public DateTime StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                _startDate = value;
            }
        }

        public WorkingTimes DefaultWorkingTimes
        {
            get
            {
                return _defaultWorkingTimes;
            }
            set
            {
                _defaultWorkingTimes = value;
            }
        }

        public WeekDays DaysOff
        {
            get
            {
                return _daysOff;
            }
            set
            {
                _daysOff = value;
            }
        }

        public System.Windows.Forms.Day FirstDayOfWeek
        {
            get
            {
                return _firstDayOfWeek;
            }
            set
            {
                _firstDayOfWeek = value;
            }
        }

        public int DaysPerMonth
        {
            get
            {
                return _daysPerMonth;
            }
            set
            {
                _daysPerMonth = value;
            }
        }

        public double HoursPerDay
        {
            get
            {
                return _hoursPerDay;
            }
            set
            {
                _hoursPerDay = value;
            }
        }
        public double HoursPerWeek
        {
            get
            {
                return _hoursPerWeek;
            }
            set
            {
                _hoursPerWeek = value;
            }
        }
        public string GridDateFormat
        {
            get
            {
                return _gridDateFormat;
            }
            set
            {
                _gridDateFormat = value;
            }
        }
        public string ChartDateFormat
        {
            get
            {
                return _chartDateFormat;
            }
            set
            {
                _chartDateFormat = value;
            }
        }
        public FirstMonthOfFY FirstMonthOfFY
        {
            get
            {
                return _firstMonthOfFY;
            }
            set
            {
                _firstMonthOfFY = value;
            }
        }

        public bool UseStartingYearForFY
        {
            get
            {
                return _useStartingYearForFY;
            }
            set
            {
                _useStartingYearForFY = value;
            }
        }

        public ProjectState()
        {
            _defaultWorkingTimes = new WorkingTimes();
        }

        public ProjectState(Project prj, Schedule sch)
            : this()
        {
            _durationUnitMasks = prj.DurationUnitMasks;
            _scheduleFrom = prj.ScheduleFrom;
            _startDate = prj.StartDate;
            _finishDate = prj.FinishDate;
            // Working times are copied into the snapshot's own object rather than shared, so later
            // changes to the schedule's defaults do not alter the snapshot.
            Util.UpdateWorkingTimes(_defaultWorkingTimes, sch.DefaultWorkingTimes);
            _daysOff = sch.DefaultDaysOff;
            _firstDayOfWeek = sch.FirstDayOfWeek;
            _daysPerMonth = sch.DaysPerMonth;
            _hoursPerDay = sch.HoursPerDay;
            _hoursPerWeek = sch.HoursPerWeek;
            _gridDateFormat = sch.GridDateFormat;
            _chartDateFormat = sch.ChartDateFormat;
            _firstMonthOfFY = sch.FirstMonthOfFY;
            _useStartingYearForFY = sch.UseStartingYearForFY;
        }
    }
}
