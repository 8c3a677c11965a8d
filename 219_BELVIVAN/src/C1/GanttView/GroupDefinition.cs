using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.ComponentModel;
using System.Xml;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    /// <summary>
    /// Represents the base class of the groups.
    /// </summary>
    [TypeConverter(typeof(GroupConverter))]
    abstract public class BaseGroup : IComparer<BaseTask>
    {
        /// <summary>
        /// Read by Compare to choose the argument order. Subclasses never need to invert their own
        /// result.
        /// </summary>
        private bool _isAscending;

        /// <summary>
        /// Compares two tasks for the purposes of the sorting algorithm.
        /// </summary>
        /// <param name="first">The first task for comparing.</param>
        /// <param name="second">The second task for comparing.</param>
        /// <returns>0 if the tasks are equal. -1 if the first task &lt; the second task, else 1.</returns>
        abstract public int GetCompareValue(BaseTask first, BaseTask second);

        /// <summary>
        /// Gets the value of the group of the specified task.
        /// </summary>
        /// <param name="task">The specified task.</param>
        /// <returns>The value of the group where the specified task locates.</returns>
        abstract internal object GetGroupValue(BaseTask task);

        /// <summary>
        /// Gets the name of the group of the specified task.
        /// </summary>
        /// <param name="task">The specified task.</param>
        /// <returns>The group name of the specified task.</returns>
        abstract internal string GetGroupName(BaseTask task);

        /// <summary>
        /// Initializes a new instance of the BaseGroup class.
        /// </summary>
        /// <param name="isAscending">Determines whether the sorting order is ascending.</param>
        public BaseGroup(bool isAscending)
        {
            // No default direction. Every subclass must pass one through.
            _isAscending = isAscending;
        }

        /// <summary>
        /// Gets or sets whether the sorting order is ascending.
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
        /// Compares two tasks for the purposes of the sorting algorithm.
        /// </summary>
        /// <param name="first">The first task for comparing.</param>
        /// <param name="second">The second task for comparing.</param>
        /// <returns>0 if the tasks are equal. -1 if the first task &lt; the second task, else 1.</returns>
        public int Compare(BaseTask first, BaseTask second)
        {
            // Descending order swaps the arguments instead of negating the result. This avoids
            // overflow when an implementation returns int.MinValue.
            if (IsAscending)
            {
                return GetCompareValue(first, second);
            }
            return GetCompareValue(second, first);
        }

        #region Save and Load
        /// <summary>
        /// Only attributes are written, so a group is always an empty element. The element name
        /// comes from GetNodeName, which GroupDefinition.GetGroupModel maps back to a type.
        /// </summary>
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

        #region Virtual methods
        // virtual methods to provide access to inherited classes
        virtual internal void SaveAttributes(XmlWriter writer)
        {
            // The last argument appears to be the default. GroupDefinition.GetGroupModel creates
            // groups with ascending true before Load, so the value read back decides the
            // direction.
            XmlUtil.Write(writer, "isAscending", _isAscending, false);
        }

        virtual internal void LoadAttributes(XmlNode node)
        {
            _isAscending = XmlUtil.Read(node, "isAscending", false);
        }

        /// <summary>
        /// Each subclass must return the name that GroupDefinition.GetGroupModel recognizes. A new
        /// group type needs both places updated, or it saves but is dropped on load.
        /// </summary>
        virtual internal string GetNodeName()
        {
            return "baseGroup";
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Represents the group of the task mode.
    /// </summary>
    public class TaskModeGroup : BaseGroup
    {
        /// <summary>
        /// Initializes a new instance of the TaskModeGroup class.
        /// </summary>
        /// <param name="isAscending">Determines whether the sorting order is ascending.</param>
        public TaskModeGroup(bool isAscending)
            : base(isAscending)
        {
        }

        /// <summary>
        /// Determines the realtion relationship between two tasks.
        /// In TaskModeGroup, tasks are sorted by their modes. Manual mode is greater than Automatic mode.
        /// </summary>
        /// <param name="first">The first task to be compared.</param>
        /// <param name="second">The second task to be compared.</param>
        /// <returns>0 if the tasks are equal. -1 if the first task &lt; the second task, else 1.</returns>
        public override int GetCompareValue(BaseTask first, BaseTask second)
        {
            // A GroupTask stands for a whole group and already carries its group value. Other
            // tasks compute it, so group headers and member rows sort on the same key.
            object modeA = (first is GroupTask) ? (first as GroupTask).Value : GetGroupValue(first);
            object modeB = (second is GroupTask) ? (second as GroupTask).Value : GetGroupValue(second);

            // The cast requires GetGroupValue to return a boxed int. This works because the values
            // are 0 and 1, not a TaskMode.
            return Comparer<int>.Default.Compare((int)modeA, (int)modeB);
        }
        internal override string GetGroupName(BaseTask task)
        {
            string mode = string.Empty;
            switch (task.Mode)
            {
                case TaskMode.Automatic:
                    mode = BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "TaskMode_Automatic", "Automatic");
                    break;
                case TaskMode.Manual:
                    mode = BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "TaskMode_Manual", "Manual");
                    break;
            }
            // The mode text is appended directly to the localized prefix. Any spacing must come
            // from the resource string.
            return BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Group_TaskModeGroupName", "Task Mode:") + mode;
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
                default:
                    // A mode outside Automatic and Manual sorts with Automatic, while GetGroupName
                    // shows an empty mode text for it.
                    return 0;
            }
        }
    }

    /// <summary>
    /// Represents the group of percent complete.
    /// </summary>
    public class TaskCompleteGroup : BaseGroup
    {
        /// <summary>
        /// Initializes a new instance of the TaskCompleteGroup class.
        /// </summary>
        /// <param name="isAscending">Determines whether the sorting order is ascending.</param>
        public TaskCompleteGroup(bool isAscending)
            : base(isAscending)
        {
        }

        /// <summary>
        /// Determines the relationship between two tasks.
        /// In TaskCompleteGroup, tasks are sorted by their percentCompletes. Task1 is less than task2, if 0% complete is task1, and 100% complete is task2.
        /// </summary>
        /// <param name="first">The first task to be compared.</param>
        /// <param name="second">The second task to be compared.</param>
        /// <returns>0 if the tasks are equal. -1 if the first task &lt; the second task, else 1.</returns>
        public override int GetCompareValue(BaseTask first, BaseTask second)
        {
            int completeStatusA = (first is GroupTask) ? (int)(first as GroupTask).Value : GetCompleteStatus(first);
            int completeStatusB = (second is GroupTask) ? (int)(second as GroupTask).Value : GetCompleteStatus(second);

            // Keys are 0, 1 or 2, from GetCompleteStatus.
            return Comparer<int>.Default.Compare(completeStatusA, completeStatusB);
        }
        internal override string GetGroupName(BaseTask task)
        {
            return BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Group_PercentCompleteGroupName", "% Complete: ") + GetPercentString(task);
        }

        private string GetPercentString(BaseTask task)
        {
            int status = GetCompleteStatus(task);
            // The labels follow the buckets of GetCompleteStatus, not the exact percentage.
            if(status == 1) return "1% - 99%";
            else if(status == 0) return "0%";
            else return "100%";
        }

        private int GetCompleteStatus(BaseTask task)
        {
            // PercentComplete is compared against 1 as the complete value, so it is a fraction.
            // For example, 0.5 falls in bucket 1 and 1.0 in bucket 2.
            double percentage = task.PercentComplete;
            if (percentage <= 0) return 0; // 0 percent complete
            else if (percentage < 1) return 1; // 1% - 99% complete
            else return 2; // 100% complete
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
    /// Represents the group of the constraint types.
    /// </summary>
    public class ConstraintTypeGroup : BaseGroup
    {
        /// <summary>
        /// Initializes a new instance of the ConstraintTypeGroup class.
        /// </summary>
        /// <param name="isAscending">Determines whether the sorting order is ascending.</param>
        public ConstraintTypeGroup(bool isAscending)
            : base(isAscending)
        {
        }

        /// <summary>
        /// Determines the relationship between two tasks.
        /// In ConstraintTypeGroup, tasks are sorted by their constraint types. 
        /// </summary>
        /// <param name="first">The first task to be compared.</param>
        /// <param name="second">The second task to be compared.</param>
        /// <returns>0 if the tasks are equal. -1 if the first task &lt; the second task, else 1.</returns>
        public override int GetCompareValue(BaseTask first, BaseTask second)
        {
            int constraintA = (first is GroupTask) ? (int)(first as GroupTask).Value : (int)first.ConstraintType;
            int constraintB = (second is GroupTask) ? (int)(second as GroupTask).Value : (int)second.ConstraintType;

            // The key is the numeric value of the ConstraintType enum, so the group order follows
            // the enum's declaration order, not the displayed names.
            return Comparer<int>.Default.Compare(constraintA, constraintB);
        }

        internal override string GetGroupName(BaseTask task)
        {
            return BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Group_ConstraintTypeGroupName", "Constraint Type: ") + GetConstraintTypeString(task.ConstraintType);
        }

        private string GetConstraintTypeString(ConstraintType constraint)
        {
            switch (constraint)
            {
                case ConstraintType.Default:
                    return BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "ConstraintType_Default", "Default");
                case ConstraintType.FinishNoEarlierThan:
                    return BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "ConstraintType_FinishNoEarlierThan", "Finish No Earlier Than");
                case ConstraintType.FinishNoLaterThan:
                    return BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "ConstraintType_FinishNoLaterThan", "Finish No Later Than");
                case ConstraintType.MustFinishOn:
                    return BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "ConstraintType_MustFinishOn", "Must Finish On");
                case ConstraintType.MustStartOn:
                    return BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "ConstraintType_MustStartOn", "Must Start On");
                case ConstraintType.StartNoEarlierThan:
                    return BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "ConstraintType_StartNoEarlierThan", "Start No Earlier Than");
                case ConstraintType.StartNoLaterThan:
                    return BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "EnumNames", "ConstraintType_StartNoLaterThan", "Start No Later Than");
                default:
                    // An undefined enum value gives an empty label after the prefix.
                    return "";
            }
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
    /// Represents the group of the duration.
    /// </summary>
    public class DurationGroup : BaseGroup
    {
        /// <summary>
        /// Initializes a new instance of the DurationGroup class.
        /// </summary>
        /// <param name="isAscending">Determines whether the sorting order is ascending.</param>
        public DurationGroup(bool isAscending)
            : base(isAscending)
        {
        }

        /// <summary>
        /// Determines the relationship between two tasks.
        /// In DurationGroup, tasks are sorted by their durations.
        /// </summary>
        /// <param name="first">The first task to be compared.</param>
        /// <param name="second">The second task to be compared.</param>
        /// <returns>0 if the tasks are equal. -1 if the first task &lt; the second task, else 1.</returns>
        public override int GetCompareValue(BaseTask first, BaseTask second)
        {
            // The cast requires the GroupTask value to be a boxed double. GetGroupValue supplies
            // one, because GetDurationInDays returns double.
            double durationA = (first is GroupTask) ? (double)(first as GroupTask).Value : first.GetDurationInDays();
            double durationB = (second is GroupTask) ? (double)(second as GroupTask).Value : second.GetDurationInDays();

            bool isNaNA = Double.IsNaN(durationA);
            bool isNaNB = Double.IsNaN(durationB);

            // NaN is handled explicitly so the order stays consistent in both directions.
            if (isNaNA && isNaNB)
                return 0;
            // NaN is greater than any valid double value.
            if (isNaNA)
                return 1;
            if (isNaNB)
                return -1;

            // Durations are compared exactly, so 1.5 and 1.5000001 days fall into different
            // groups.
            return Comparer<double>.Default.Compare(durationA, durationB);
        }

        internal override string GetGroupName(BaseTask task)
        {
            double duration = task.GetDurationInDays();

            string durationString = "";
            // The label uses "days" only above 1. A duration of exactly 1, and fractions such as
            // 0.5, use "day".
            if (Double.IsNaN(duration))
                durationString = BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Group_NoValue", "No Value");
            else if (duration > 1)
                durationString = duration.ToString() + BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Group_Days", "days");
            else
                durationString = duration.ToString() + BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Group_Day", "day");

            return BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Group_DurationGroupName", "Duration: ") + durationString;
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
    /// Represents the group of milestones.
    /// </summary>
    public class MilestonesGroup : BaseGroup
    {
        /// <summary>
        /// Initializes a new instance of the MilestonesGroup class.
        /// </summary>
        /// <param name="isAscending">Determines whether the sorting order is ascending.</param>
        public MilestonesGroup(bool isAscending) : base (isAscending)
        {
            // Sets the same value the base constructor already stored.
            IsAscending = isAscending;
        }

        /// <summary>
        /// Determines the relationship between two tasks. 
        /// In MilestonesGroup, tasks are sorted by whether they are milestones or not. Milestones are always less than other tasks.
        /// </summary>
        /// <param name="first">The first task to be compared.</param>
        /// <param name="second">The second task to be compared.</param>
        /// <returns>0 if the tasks are equal. -1 if the first task &lt; the second task, else 1.</returns>
        public override int GetCompareValue(BaseTask first, BaseTask second)
        {
            int milestoneA = (first is GroupTask) ? (int)(first as GroupTask).Value : GetEquivalentValue(first);
            int milestoneB = (second is GroupTask) ? (int)(second as GroupTask).Value : GetEquivalentValue(second);

            // Milestones map to 0 and all other tasks to 1, so ascending order puts milestones
            // first.
            return Comparer<int>.Default.Compare(milestoneA, milestoneB);
        }

        internal override string GetGroupName(BaseTask task)
        {
            BarType barType = task.IdentifyBarType();

            string milestoneString = string.Empty;
            // Both milestone bar types count as "Yes", matching the 0 key of GetEquivalentValue.
            if (barType == BarType.Milestone || barType == BarType.DurationOnlyMilestone)
                milestoneString = BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Common_Yes", "Yes");
            else
                milestoneString = BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Common_No", "No");

            return BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Group_MilestoneGroupName", "Milestone: ") + milestoneString;
        }
        
        private int GetEquivalentValue(BaseTask task)
        {
            switch (task.IdentifyBarType())
            {
                case BarType.Milestone:
                case BarType.DurationOnlyMilestone:
                    return 0;
                default:
                    return 1;
            }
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
    /// Represents the group of resources.
    /// </summary>
    public class ResourceGroup : BaseGroup
    {
        /// <summary>
        /// Initializes a new instance of the ResourceGroup class.
        /// </summary>
        /// <param name="isAscending">Determines whether the sorting order is ascending.</param>
        public ResourceGroup(bool isAscending)
            : base(isAscending)
        {
        }
        /// <summary>
        /// Determines the relationship between two tasks.
        /// In ResourceGroup, tasks are sorted by their resources.
        /// </summary>
        /// <param name="first">The first task to be compared.</param>
        /// <param name="second">The second task to be compared.</param>
        /// <returns>0 if the tasks are equal. -1 if the first task &lt; the second task, else 1.</returns>
        public override int GetCompareValue(BaseTask first, BaseTask second)
        {
            // The whole ResourceNames string is the key. A task with two resources forms its own
            // group, separate from tasks that have either resource alone.
            string namesA = (first is GroupTask) ? (string)(first as GroupTask).Value : first.ResourceNames;
            string namesB = (second is GroupTask) ? (string)(second as GroupTask).Value : second.ResourceNames;

            bool isNullA = string.IsNullOrEmpty(namesA);
            bool isNullB = string.IsNullOrEmpty(namesB);

            // Null and empty both mean no resource. They are equal to each other and sort before
            // any name.
            if (isNullA && isNullB)
                return 0;
            if (isNullA)
                return -1;
            if (isNullB)
                return 1;

            // Comparer<string>.Default compares using the current culture, so the resource order
            // can differ between locales.
            return Comparer<string>.Default.Compare(namesA, namesB);
        }
        internal override string GetGroupName(BaseTask task)
        {
            string resourceNames = (string)GetGroupValue(task);
            if (string.IsNullOrEmpty(resourceNames))
                resourceNames = BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Group_NoValue", "No Value");
            return BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Group_ResourceGroupName", "Resource: ") + resourceNames;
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
    /// Represents the group of status.
    /// </summary>
    [TypeConverter(typeof(StatusGroupConverter))]
    public class StatusGroup : BaseGroup
    {
        private DateTime _statusDate;
        /// <summary>
        /// Status is computed relative to this date when comparing or naming, so changing it
        /// regroups the tasks the next time they are sorted.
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
        /// Initializes a new instance of the StatusGroup class.
        /// </summary>
        /// <param name="statusDate">The date that is used to identify the status of the tasks.</param>
        /// <param name="isAscending">Determines whether the sorting order is ascending.</param>
        public StatusGroup(DateTime statusDate, bool isAscending)
            : base(isAscending)
        {
            _statusDate = statusDate;
        }
        /// <summary>
        /// Determines the relationship between two tasks.
        /// In StatusGroup, tasks are sorted by their statuses. Their orders are OnSchedule, Complete, Late, FutureTask.
        /// </summary>
        /// <param name="first">The first task to be compared.</param>
        /// <param name="second">The second task to be compared.</param>
        /// <returns>0 if the tasks are equal. -1 if the first task &lt; the second task, else 1.</returns>
        public override int GetCompareValue(BaseTask first, BaseTask second)
        {
            TaskStatus statusA = (first is GroupTask) ? (TaskStatus)(first as GroupTask).Value : GetTaskStatus(first);
            TaskStatus statusB = (second is GroupTask) ? (TaskStatus)(second as GroupTask).Value : GetTaskStatus(second);

            // Comparer<Enum> compares the underlying values, so the status order follows the
            // TaskStatus declaration order.
            return Comparer<Enum>.Default.Compare(statusA, statusB);
        }

        internal override string GetGroupName(BaseTask task)
        {
            string status = string.Empty;
            switch (GetTaskStatus(task))
            {
                case TaskStatus.OnSchedule:
                    status = BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Group_OnSchedule", "On Schedule");
                    break;
                case TaskStatus.Complete:
                    status = BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Group_Complete", "Complete");
                    break;
                case TaskStatus.Late:
                    status = BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Group_Late", "Late");
                    break;
                case TaskStatus.FutureTask:
                    status = BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Group_FutureTask", "Future Task");
                    break;
            }
            return BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Group_StatusGroupName", "Status: ") + status;
        }

        internal override object GetGroupValue(BaseTask task)
        {
            return GetTaskStatus(task);
        }

        // On schedule: a task that has a currentProgressDate which is not earlier than the status date, or is greater than 0.
        // Complete: a task whose PercentCompleted equals 100
        // Late: a task whose currentProgressDate is earlier than the status date.
        // Future Task: a task that has 0 in PercentCompleted, and its start is later than the status date.
        private TaskStatus GetTaskStatus(BaseTask task)
        {
            double percent = task.PercentComplete;
            // A fully complete task is Complete whatever its dates are. This check must run before
            // the progress date is computed.
            if (percent >= 1)
                return TaskStatus.Complete;

            DateTime currentProgress = GetCurrentProgressDate(task);

            // Only untouched tasks whose progress point lies after the status date are future
            // tasks. A task with any progress past that date counts as OnSchedule.
            if (percent == 0 && currentProgress > _statusDate)
                return TaskStatus.FutureTask;

            // A progress date equal to the status date counts as on schedule.
            if (currentProgress >= _statusDate)
                return TaskStatus.OnSchedule;
            else
                return TaskStatus.Late;
        }

        // if the task has 0 duration, then the start date is the currentProgress date;
        // if PercentCompleted equals 0 and the task is not a 0 duration one, the start date is the currentProgress date;
        // if PercentCompleted does not equal 0, then the currentProgress is "startDate + duration * percentComplete".
        private DateTime GetCurrentProgressDate(BaseTask task)
        {
            DateTime date;

            BarType type = task.IdentifyBarType();
            // Duration-only bars have no start of their own. They are anchored to the project
            // start, or placed back from the project finish when the project schedules from its
            // finish date.
            if (type == BarType.DurationOnly || type == BarType.InactiveDurationOnly)
            {
                Project project = task.Project;
                if (project.ScheduleFrom == ScheduleFrom.StartDate)
                {
                    date = project.GetProjectStartDate();
                }
                else
                {
                    DateTime projFinish = project.GetProjectFinishDate();
                    date = Util.GetStart(task.Calendar, task.Project.View.Schedule, projFinish, task.Duration, task.DurationUnits);
                }
            }
            else if (task.Start == null)
            {
                // With no start date, the status date is returned. The task then compares equal to
                // it and is OnSchedule, or Complete if finished.
                return _statusDate;
            }
            else
            {
                date = task.Start.Value;
            }

            if (task.PercentComplete == 0)
                return date;

            // Progress is measured in working time on the task's calendar. For example, a task of
            // 4 days that is 0.5 complete reaches its progress point 2 working days after its
            // start.
            return Util.GetFinish(task.Calendar, task.Project.View.Schedule, date, task.Duration * task.PercentComplete, task.DurationUnits);
        }

        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);
            // The base attributes are read first, then the date. SaveAttributes writes them in the
            // same order.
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
    /// Represents the custom field group.
    /// </summary>
    [TypeConverter(typeof(CustomFieldGroupConverter))]
    public class CustomFieldGroup : BaseGroup
    {
        /// <summary>
        /// Passed to BaseTask.GetFieldValue, so it must name a field that method can resolve for
        /// the tasks being grouped.
        /// </summary>
        private string _fieldName;
        /// <summary>
        /// Gets or sets the name of the property to group tasks.
        /// </summary>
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
        /// Initializes a new instance of the CustomFieldGroup class.
        /// </summary>
        /// <param name="fieldName">The name of the property to group tasks.</param>
        /// <param name="isAscending">Determines whether the sorting order is ascending.</param>
        public CustomFieldGroup(string fieldName, bool isAscending)
            :base(isAscending)
        {
            _fieldName = fieldName;
        }

        /// <summary>
        /// Determines the relationship between two tasks.
        /// In CustomFieldGroup, tasks are sorted by the specified field.
        /// </summary>
        /// <param name="first">The first task to be compared.</param>
        /// <param name="second">The second task to be compared.</param>
        /// <returns>0 if the tasks are equal. -1 if the first task &lt; the second task, else 1.</returns>
        public override int GetCompareValue(BaseTask first, BaseTask second)
        {
            object valueA= (first is GroupTask) ? (first as GroupTask).Value : first.GetFieldValue(_fieldName, null);
            object valueB = (second is GroupTask) ? (second as GroupTask).Value : second.GetFieldValue(_fieldName, null);

            // Null values sort before every other value, and two nulls are equal.
            bool isNullA = valueA == null;
            bool isNullB = valueB == null;

            if (isNullA && isNullB)
                return 0;
            if (isNullA)
                return -1;
            if (isNullB)
                return 1;
            // CompareTo receives the other value as it is. Values of different types, such as an
            // int and a string, can make it throw.
            if (valueA is IComparable)
                return (valueA as IComparable).CompareTo(valueB);

            // Used when the value is not IComparable. Its text form is compared with the current
            // culture.
            return Comparer<string>.Default.Compare(valueA.ToString(), valueB.ToString());
        }
        internal override string GetGroupName(BaseTask task)
        {
            // The raw field name is used as the label prefix. It is not localized.
            string begin = _fieldName;
            string split = ": ";
            object customValue = task.GetFieldValue(_fieldName, null);
            string empty = BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Group_NoValue", "No Value");
            string end = ((customValue == null) ? empty : customValue.ToString());
            return begin + split + end;
        }

        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);
            // An element with no fieldName attribute loads as an empty name, the same value
            // GetGroupModel gives the placeholder.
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
    /// Represents the group definition for tasks.
    /// </summary>
    public class GroupDefinition
    {
        private bool _maintainHierarchy;
        private GroupModelCollection _items;

        #region MaintainHierarchyChanged
        internal event EventHandler MaintainHierarchyChanged;
        // raise an event of the MaintainHierarchy property of the GroupDefinition has been changed.
        virtual protected void OnMaintainHierarchyChanged(EventArgs e)
        {
            if (MaintainHierarchyChanged != null)
            {
                MaintainHierarchyChanged(this, e);
            }
        }
        private void RaiseMaintainHierarchyChanged()
        {
            OnMaintainHierarchyChanged(EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// Gets or sets whether to maintain the hierachy before grouping.
        /// </summary>
        [DefaultValue(false)]
        public bool MaintainHierarchy
        {
            get
            {
                return _maintainHierarchy;
            }
            set
            {
                // The event fires only on a real change. Loading the same value raises nothing.
                if (_maintainHierarchy != value)
                {
                    _maintainHierarchy = value;
                    RaiseMaintainHierarchyChanged();
                }
            }
        }


        /// <summary>
        /// Gets the group attributes.
        /// </summary>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public GroupModelCollection Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// Initializes a new instance of the GroupDefinition class.
        /// </summary>
        public GroupDefinition()
        {
            // The collection is created once and never replaced. Subscribers to Items.ListChanged
            // stay attached across loads.
            _items = new GroupModelCollection();
        }

        /// <summary>
        /// Add a collection of grouping models.
        /// </summary>
        /// <param name="items">The collection of grouping models to add</param>
        public void AddRange(ICollection<BaseGroup> items)
        {
            // Each Add raises ListChanged separately, so adding n groups raises n events.
            foreach (BaseGroup model in items)
            {
                _items.Add(model);
            }
        }

        #region Save and Load
        internal void Save(XmlWriter writer, string elementName)
        {
            // With no groups, nothing is written. MaintainHierarchy is then not saved even if it
            // is true.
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
            // The clear raises ListChanged before the new groups are added, and each group read
            // raises it again.
            _items.Clear();
            LoadAttributes(node);
            LoadElements(node);
        }

        private void SaveAttributes(XmlWriter writer)
        {
            XmlUtil.Write(writer, "maintainHierarchy", _maintainHierarchy, false);
        }
        private void LoadAttributes(XmlNode node)
        {
            // Going through the property raises MaintainHierarchyChanged when the loaded value
            // differs.
            MaintainHierarchy = XmlUtil.Read(node, "maintainHierarchy", false);
        }

        private void SaveElements(XmlWriter writer)
        {
            foreach (BaseGroup group in Items)
            {
                // The element name comes from the group itself and must be one that GetGroupModel
                // knows.
                group.Save(writer, group.GetNodeName());
            }
        }

        private void LoadElements(XmlNode node)
        {
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    BaseGroup group = GetGroupModel(childNode.Name);
                    // Unknown element names are skipped silently, so a file with newer group types
                    // still loads the rest.
                    if (group != null)
                    {
                        group.Load(childNode);
                        _items.Add(group);
                    }
                }
            }
        }

        /// <summary>
        /// Each group is created with placeholder arguments. Load then overwrites the direction and
        /// any date or field name that was saved.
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
                    // Today's date is only a placeholder. LoadAttributes reads statusDate from the
                    // element.
                    return new StatusGroup(DateTime.Today, true);
                case "customField":
                    return new CustomFieldGroup("", true);
                default:
                    return null;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents a custom collection for BaseGroup instances.
    /// </summary>
    public class GroupModelCollection : Collection<BaseGroup>
    {
        #region ListChanged
        /// <summary>
        /// A plain delegate field, not an event, so code in the assembly can invoke or replace it
        /// directly.
        /// </summary>
        internal EventHandler ListChanged;
        // raises an event of the ListChanged property of the GroupDefinitionCollection has been changed.
        virtual protected void OnListChanged(EventArgs e)
        {
            if (ListChanged != null)
            {
                ListChanged(this, e);
            }
        }
        private void RaiseListChanged()
        {
            OnListChanged(EventArgs.Empty);
        }
        #endregion

        #region Insert

        /// <summary>
        /// Insert an item to the specified index.
        /// </summary>
        /// <param name="index">The specified index</param>
        /// <param name="item">The item to insert</param>
        protected override void InsertItem(int index, BaseGroup item)
        {
            // Every change raises one argument-free notification, so listeners must rebuild from
            // the whole collection.
            base.InsertItem(index, item);
            RaiseListChanged();
        }

        #endregion

        #region Remove


        /// <summary>
        /// Remove the item at the specified index.
        /// </summary>
        /// <param name="index">The specified index</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            RaiseListChanged();
        }

        #endregion

        #region Set
        /// <summary>
        /// Set the item at the specified index with a new item.
        /// </summary>
        /// <param name="index">The specified item</param>
        /// <param name="item">The specified index</param>
        protected override void SetItem(int index, BaseGroup item)
        {
            base.SetItem(index, item);
            RaiseListChanged();
        }

        #endregion

        #region Clear

        /// <summary>
        /// Remove all elements in the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Clearing raises a notification even when the collection was already empty.
            base.ClearItems();
            RaiseListChanged();
        }

        #endregion
    }
}
