using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Text;
using System.Xml;
using C1.Schedule;
using C1.Win.GanttView;
using C1.Win.GanttView.Localization;

namespace C1.GanttView
{
    /// <summary>
    /// A collection of <see cref="MappingInfo"/> objects defining how the fields
    /// in the RenvaLin's data sources are mapped to <see cref="Task"/> object properties.
    /// </summary>
    [ToolboxItem(false)]
    public class TasksMappingCollection : MappingCollectionBase<Task>
    {
        /// <summary>
        /// Maps each mapping to its localized caption, exposed through Captions. Keys are the
        /// MappingInfo instances, so each mapping can be added only once; a second Add with the
        /// same key throws.
        /// </summary>
        private Dictionary<MappingInfo, string> _caps = new Dictionary<MappingInfo, string>();

        /// <summary>
        /// Creates a new instance of the <see cref="TasksMappingCollection"/> class.
        /// </summary>
        public TasksMappingCollection()
        {
            // The id and index mappings come from the base class; they get captions here next to
            // the task-specific ones.
            _caps.Add(this.IdMapping, DesignStrings.IdMapping);
            _caps.Add(this.IndexMapping, DesignStrings.IndexMapping);

            // Each mapping is created, stored in its property and captioned in one statement. The
            // defaults given here are the sentinels ReadObject tests for: -1 for ConstraintType,
            // NaN for Duration and PercentComplete, null for the dates.
            _caps.Add(Initialized = this.Add(typeof(Task), "Initialized", true, false), DesignStrings.Initialized);

            // TaskID and the string-valued fields pass an explicit value type; the others use the
            // overload without one.
            _caps.Add(TaskID = this.Add(typeof(Task), typeof(int), "TaskID", false, -1), DesignStrings.TaskID);
            _caps.Add(NextID = this.Add(typeof(Task), "NextID", false, -1), DesignStrings.NextID);
            _caps.Add(OutlineParentID = this.Add(typeof(Task), "OutlineParentID", false, -1), DesignStrings.OutlineParentID);
            _caps.Add(Summary = this.Add(typeof(Task), "Summary", true, false), DesignStrings.Summary);

            _caps.Add(Name = this.Add(typeof(Task), "Name", false, ""), DesignStrings.Name);
            _caps.Add(Start = this.Add(typeof(Task), "Start", false, null), DesignStrings.Start);
            _caps.Add(Finish = this.Add(typeof(Task), "Finish", false, null), DesignStrings.Finish);
            // A NaN default lets ReadObject tell "no value in the source" apart from a real zero
            // duration.
            _caps.Add(Duration = this.Add(typeof(Task), "Duration", false, double.NaN), DesignStrings.Duration);

            _caps.Add(Mode = this.Add(typeof(Task), "Mode", false, -1), DesignStrings.Mode);
            _caps.Add(CalendarID = this.Add(typeof(Task), "CalendarID", false, -1), DesignStrings.CalendarID);
            _caps.Add(DurationUnits = this.Add(typeof(Task), "DurationUnits", false, -1), DesignStrings.DurationUnits);
            _caps.Add(PercentComplete = this.Add(typeof(Task), "PercentComplete", false, double.NaN), DesignStrings.PercentComplete);
            _caps.Add(Deadline = this.Add(typeof(Task), "Deadline", false, null), DesignStrings.Deadline);
            _caps.Add(ConstraintType = this.Add(typeof(Task), "ConstraintType", false, -1), DesignStrings.ConstraintType);
            _caps.Add(ConstraintDate = this.Add(typeof(Task), "ConstraintDate", false, null), DesignStrings.ConstraintDate);
            _caps.Add(HideBar = this.Add(typeof(Task), "HideBar", false, false), DesignStrings.HideBar);
            _caps.Add(Predecessors = this.Add(typeof(Task), typeof(string), "Predecessors", false, ""), DesignStrings.Predecessors);
            _caps.Add(Resources = this.Add(typeof(Task), typeof(string), "Resources", false, ""), DesignStrings.Resources);
            _caps.Add(CustomFields = this.Add(typeof(Task), typeof(string), "CustomFields", false, ""), DesignStrings.CustomFields);
            _caps.Add(Parts = this.Add(typeof(Task), typeof(string), "Parts", false, ""), DesignStrings.Parts);
            _caps.Add(Notes = this.Add(typeof(Task), typeof(string), "Notes", false, ""), DesignStrings.Notes);

        }

        /// <inheritdoc/>
        protected override bool ReadObject(Task task, object boundObject, bool raiseChanged)
        {
            // Collects whether any task property actually differed. It is handed to the base so
            // that a change is reported only when something changed.
            bool changed = false;
            // don't reset parent - binding invokes this routine
            var project = task.Project;

            if (TaskID.IsMapped)
            {
                int TaskID = (int)this.TaskID.GetPropertyValue(boundObject);
                // A zero id from the source is ignored and the task keeps its current ID. The left
                // operand reads the old ID before the assignment runs, so changed is set only when
                // the value differs.
                if (TaskID != 0) changed |= task.ID != (task.ID = TaskID);
            }

            if (NextID.IsMapped)
            {
                int NextID = (int)this.NextID.GetPropertyValue(boundObject);
                // As with TaskID, zero leaves the current NextID in place.
                if (NextID != 0) changed |= task.NextID != (task.NextID = NextID);
            }

            // Initialized is read even when it is not checked as mapped. When it comes back false,
            // every field below is skipped and the task keeps its current values.
            changed |= task.Initialized != (task.Initialized = (bool)Initialized.GetPropertyValue(boundObject));
            if (task.Initialized)
            {
                // SetName reports whether the name changed.
                if (Name.IsMapped) changed |= task.SetName((string)Name.GetPropertyValue(boundObject));
                DateTime? date;
                if (OutlineParentID.IsMapped)
                {
                    var id = (int)OutlineParentID.GetPropertyValue(boundObject);
                    // Only positive parent ids are applied; zero or a negative id leaves the
                    // current outline parent as it is.
                    if (id > 0)
                    {
                        changed |= task.SetOutlineParentID(id);
                    }
                }
                if (Mode.IsMapped) changed |= task.Mode != (task.Mode = (TaskMode)Mode.GetPropertyValue(boundObject));
                if (CalendarID.IsMapped) changed |= task.CalendarID != (task.CalendarID = (int)CalendarID.GetPropertyValue(boundObject));
                if (Summary.IsMapped) changed |= task.Summary != (task.Summary = (bool)Summary.GetPropertyValue(boundObject));
                if (Start.IsMapped)
                {
                    date = (DateTime?)Start.GetPropertyValue(boundObject);
                    // A null start in the source does not clear the task's start; only non-null
                    // values are applied.
                    if (date != null)
                    {
                        var oldDate = task.Start;
                        DateTime? newDate;
                        // Changed when null-ness differs or the values differ. newDate holds the
                        // value of the assignment expression, which is the value assigned, not a
                        // fresh read of the property.
                        changed |= (oldDate != null) != ((newDate = task.Start = date) != null) || oldDate != newDate;
                    }
                }
                if (Finish.IsMapped)
                {
                    date = (DateTime?)Finish.GetPropertyValue(boundObject);
                    // Same rule as Start: a null finish is skipped rather than clearing the task's
                    // finish.
                    if (date != null)
                    {
                        var oldDate = task.Finish;
                        DateTime? newDate;
                        changed |= (oldDate != null) != ((newDate = task.Finish = date) != null) || oldDate != newDate;
                    }
                }
                if (DurationUnits.IsMapped) changed |= task.DurationUnits != (task.DurationUnits = (DurationUnits)DurationUnits.GetPropertyValue(boundObject));
                if (Duration.IsMapped)
                {
                    var nd = (double)Duration.GetPropertyValue(boundObject);
                    // NaN is never equal to itself with ==, so Equals is used:
                    // double.NaN.Equals(double.NaN) is true. This lets the NaN default mean "leave
                    // the duration unchanged".
                    if (!double.NaN.Equals(nd))
                    {
                        // The old value is captured first so the comparison below can detect a
                        // real change.
                        var od = task.Duration;
                        changed |= od != (task.Duration = nd);
                    }
                }
                if (PercentComplete.IsMapped)
                {
                    var pc = (double)PercentComplete.GetPropertyValue(boundObject);
                    // Same NaN rule as Duration: a NaN percent leaves the current value in place.
                    if (!double.NaN.Equals(pc))
                    {
                        var opc = task.PercentComplete;
                        changed |= opc != (task.PercentComplete = pc);
                    }
                }
                if (Deadline.IsMapped)
                {
                    // Unlike the other dates, Deadline is applied even when null, so a null in the
                    // source clears the task's deadline.
                    date = (DateTime?)Deadline.GetPropertyValue(boundObject);
                    var oldDate = task.Deadline;
                    DateTime? newDate;
                    changed |= (oldDate != null) != ((newDate = task.Deadline = date) != null) || oldDate != newDate;
                }

                if (ConstraintType.IsMapped)
                {
                    int ct = (int)ConstraintType.GetPropertyValue(boundObject);
                    // -1 means no constraint is stored. WriteObject writes -1 when the constraint
                    // type is not to be serialized, so reading that row back leaves the task's
                    // constraint untouched.
                    if (ct != -1)
                    {
                        ConstraintType oldct = task.ConstraintType;
                        ConstraintType newct = task.ConstraintType = (ConstraintType)ct;
                        changed |= oldct != newct;
                    }
                }
                if (ConstraintDate.IsMapped)
                {
                    date = (DateTime?)ConstraintDate.GetPropertyValue(boundObject);
                    // A null constraint date is skipped, matching Start and Finish.
                    if (date != null)
                    {
                        var oldDate = task.ConstraintDate;
                        DateTime? newDate;
                        changed |= (oldDate != null) != ((newDate = task.ConstraintDate = date) != null) || oldDate != newDate;
                    }
                }
                if (HideBar.IsMapped) changed |= task.HideBar != (task.HideBar = (bool)HideBar.GetPropertyValue(boundObject));
                if (Predecessors.IsMapped)
                {
                    // A null or empty string leaves the existing predecessors loaded. A non-empty
                    // string must be well-formed XML, or LoadXml throws XmlException.
                    if (Predecessors.GetPropertyValue(boundObject) is string preds && !string.IsNullOrEmpty(preds))
                    {
                        var doc = new XmlDocument();
                        doc.LoadXml(preds);
                        changed |= task.Predecessors.Load(doc.DocumentElement);
                    }
                }
                if (Resources.IsMapped)
                {
                    // Same rules as Predecessors: empty is skipped, and malformed XML throws.
                    if (Resources.GetPropertyValue(boundObject) is string res && !string.IsNullOrEmpty(res))
                    {
                        var doc = new XmlDocument();
                        doc.LoadXml(res);
                        changed |= task.ResourceRefs.Load(doc.DocumentElement);
                    }
                }
                if (CustomFields.IsMapped)
                {
                    if (CustomFields.GetPropertyValue(boundObject) is string customFields && !string.IsNullOrEmpty(customFields))
                    {
                        var doc = new XmlDocument();
                        doc.LoadXml(customFields);
                        changed |= task.LoadCustomFields(doc);
                    }
                }
                if (Parts.IsMapped)
                {
                    // Parts is read with a direct cast, so a non-string value throws
                    // InvalidCastException. The other XML fields use a type test and skip such
                    // values.
                    var parts = (string)Parts.GetPropertyValue(boundObject);
                    if (!string.IsNullOrEmpty(parts))
                    {
                        var doc = new XmlDocument();
                        doc.LoadXml(parts);
                        changed |= task.LoadParts(doc);
                    }

                }
                if (Notes.IsMapped)
                {
                    // Notes is applied even when null, so a null in the source clears the task's
                    // notes.
                    changed |= task.Notes != (task.Notes = (string)Notes.GetPropertyValue(boundObject));
                }
            }

            // don't reset parent - binding invokes this routine
            return base.ReadObject(task, boundObject, raiseChanged, changed);
        }

        /// <inheritdoc/>
        protected override void WriteObject(Task task, object boundObject)
        {
            // The base writes its own mappings first; the task fields follow.
            base.WriteObject(task, boundObject);

            // TaskID and NextID are written without an IsMapped check.
            TaskID.SetPropertyValue(boundObject, task.ID);
            NextID.SetPropertyValue(boundObject, task.NextID);

            Initialized.SetPropertyValue(boundObject, task.Initialized);
            // For an uninitialized task, only the ids and the flag are written. The other columns
            // of the bound object keep whatever they held.
            if (!task.Initialized) return;

            if (Name.IsMapped) Name.SetPropertyValue(boundObject, task.Name);
            if (Mode.IsMapped) Mode.SetPropertyValue(boundObject, task.Mode);
            if (CalendarID.IsMapped) CalendarID.SetPropertyValue(boundObject, task.CalendarID);
            if (Start.IsMapped)
            {
                // When Start should not be serialized, null is written. ReadObject skips a null
                // start, so reading it back keeps the task's computed value.
                Start.SetPropertyValue(boundObject, task.ShouldSerializeStart() ? task.Start : default(DateTime?));
            }
            if (Finish.IsMapped)
            {
                Finish.SetPropertyValue(boundObject, task.ShouldSerializeFinish() ? task.Finish : default(DateTime?));
            }
            if (DurationUnits.IsMapped) DurationUnits.SetPropertyValue(boundObject, task.DurationUnits);
            // Null is written instead of the duration when it is not to be serialized.
            if (Duration.IsMapped) Duration.SetPropertyValue(boundObject, task.ShouldSerializeDurationForBinding() ? task.Duration : (double?)null);
            // Summary tasks write no percent complete; null is stored for them.
            if (PercentComplete.IsMapped) PercentComplete.SetPropertyValue(boundObject, task.Summary ? null : (double?)task.PercentComplete);
            if (Deadline.IsMapped) Deadline.SetPropertyValue(boundObject, task.Deadline);
            // -1 matches the sentinel ReadObject skips.
            if (ConstraintType.IsMapped) ConstraintType.SetPropertyValue(boundObject, task.ShouldSerializeConstraintType() ? (int)task.ConstraintType : -1);
            if (ConstraintDate.IsMapped) ConstraintDate.SetPropertyValue(boundObject, task.ShouldSerializeConstraintDate() ? task.ConstraintDate : default(DateTime?));
            if (HideBar.IsMapped) HideBar.SetPropertyValue(boundObject, task.HideBar);
            if (OutlineParentID.IsMapped) OutlineParentID.SetPropertyValue(boundObject, task.OutlineParentID);
            if (Summary.IsMapped) Summary.SetPropertyValue(boundObject, task.Summary);

            if (Predecessors.IsMapped)
            {
                var sb = new StringBuilder();
                // Disposing the writer flushes it into sb, so sb is read only after the using
                // block ends.
                using (var writer = XmlWriter.Create(sb))
                {
                    task.Predecessors.Save(writer, "Predecessors");
                }
                Predecessors.SetPropertyValue(boundObject, sb.ToString());
            }
            if (Resources.IsMapped)
            {
                var sb = new StringBuilder();
                using (var writer = XmlWriter.Create(sb))
                {
                    task.ResourceRefs.Save(writer, "Resources");
                }
                Resources.SetPropertyValue(boundObject, sb.ToString());
            }
            if (CustomFields.IsMapped)
            {
                var sb = new StringBuilder();
                using (var writer = XmlWriter.Create(sb))
                {
                    task.SaveCustomFields(writer);
                }
                CustomFields.SetPropertyValue(boundObject, sb.ToString());
            }
            if (Parts.IsMapped)
            {
                var sb = new StringBuilder();
                using (var writer = XmlWriter.Create(sb))
                {
                    task.SaveParts(writer);
                }
                Parts.SetPropertyValue(boundObject, sb.ToString());
            }
            if (Notes.IsMapped)
            {
                Notes.SetPropertyValue(boundObject, task.Notes);
            }
        }

        #region properties

        /// <summary>
        /// Gets the definition of the mapping between the Initialized property of the bound 
        /// object and the Initialized property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.Initialized", "Allows the Initialized property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo Initialized { get; internal set;}

        /// <summary>
        /// Gets the definition of the mapping between the Name property of the bound 
        /// object and the Name property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.Name", "Allows the Name property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo Name { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the Finish property of the bound 
        /// object and the Finish property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.Finish", "Allows the Finish property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo Finish { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the Start property of the bound 
        /// object and the Start property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.Start", "Allows the Start property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo Start { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the Duration property of the bound 
        /// object and the Duration property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.Duration", "Allows the Duration property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo Duration { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the Summary property of the bound 
        /// object and the Summary property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.Summary", "Allows the Summary property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo Summary { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the ID property of the bound 
        /// object and the ID property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.TaskID", "Allows the ID property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo TaskID { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the NextID property of the bound 
        /// object and the NextID property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.NextID", "Allows the NextID property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo NextID { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the OutlineParentID property of the bound 
        /// object and the OutlineParentID property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.OutlineParentID", "Allows the OutlineParentID property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo OutlineParentID { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the Mode property of the bound 
        /// object and the Mode property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.Mode", "Allows the Mode property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo Mode { get; internal set; }
       /// <summary>
        /// Gets the definition of the mapping between the CalendarID property of the bound 
        /// object and the CalendarID property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.CalendarID", "Allows the CalendarID property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo CalendarID { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the DurationUnits property of the bound 
        /// object and the DurationUnits property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.DurationUnits", "Allows the DurationUnits property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo DurationUnits { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the PercentComplete property of the bound 
        /// object and the PercentComplete property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.PercentComplete", "Allows the PercentComplete property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo PercentComplete { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the Deadline property of the bound 
        /// object and the Deadline property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.Deadline", "Allows the Deadline property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo Deadline { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the ConstraintType property of the bound 
        /// object and the ConstraintType property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.ConstraintType", "Allows the ConstraintType property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo ConstraintType { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the ConstraintDate property of the bound 
        /// object and the ConstraintDate property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.ConstraintDate", "Allows the ConstraintDate property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo ConstraintDate { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the HideBar property of the bound 
        /// object and the HideBar property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.HideBar", "Allows the HideBar property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo HideBar { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the Predecessors of the bound 
        /// object and the Predecessors property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.Predecessors", "Allows the Predecessors property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo Predecessors { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the Resources of the bound 
        /// object and the Resources property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.Resources", "Allows the Resources property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo Resources { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the CustomFields of the bound 
        /// object and the CustomFields property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.CustomFields", "Allows the CustomFields property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo CustomFields { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the Notes of the bound 
        /// object and the Notes property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.Notes", "Allows the Notes property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo Notes { get; internal set; }

        /// <summary>
        /// Gets the definition of the mapping between the Parts of the bound 
        /// object and the Parts property of the task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping"), C1Description("Mapping.Parts", "Allows the Parts property of the task to be bound to appropriate field in the data source.")]
        public MappingInfo Parts { get; internal set; }

        internal Dictionary<MappingInfo, string> Captions
        {
            get { return _caps; }
        }
        #endregion
    }
}
