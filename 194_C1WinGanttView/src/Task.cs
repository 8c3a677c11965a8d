/*
 * Models one Gantt task. It holds the task's scheduling values: mode, start, finish, duration and
 * its units, constraint, deadline and completion. It also holds the task's place in the outline
 * (parent, children, summary flag) and its links (predecessors and resource references).
 * Grid-facing wrappers turn user edits into changes of those values, and most setters mark the
 * task initialized, raise a property change and ask the owning project to rebind its grid.
 * Reschedule does the date arithmetic. It picks a forward or backward calculation from the
 * project's ScheduleFrom and the task's Mode, reads predecessors or successors, applies
 * constraints and records conflicts in ErrorMessage. Summary tasks derive their dates, duration
 * and completion from their children, and UpdateSummaryTask carries each change up the parent
 * chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Win.GanttView.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.GanttView
{
    /// <summary>
    /// Represents a Gantt Task.
    /// </summary>
    public class Task : BaseTask, ICustomTypeDescriptor, ITypeDescriptorContext
    {
        #region fields
        // property values
        private string _name = string.Empty;
        /// <summary>
        /// Manual is the default mode, and UpdateInitialized counts a task still in Manual mode
        /// with no other values as blank.
        /// </summary>
        private TaskMode _mode = TaskMode.Manual;
        /// <summary>
        /// An attached calendar object takes priority over _calendarID. When it is null, the ID (-1
        /// for none) is looked up among the schedule's custom calendars on every Calendar read.
        /// </summary>
        private CustomCalendar _calendar;
        private int _calendarID = -1;
        /// <summary>
        /// Raw dates of a plain task. The Start and Finish getters of a summary task return the
        /// cached summary dates instead.
        /// </summary>
        private DateTime? _start;
        private DateTime? _finish;
        /// <summary>
        /// NaN means the duration is undefined, which is not the same as zero: zero marks a
        /// milestone. Many branches test double.IsNaN for this reason.
        /// </summary>
        private double _duration = double.NaN;
        /// <summary>
        /// Cached duration of a summary task. NaN marks it stale, and the Duration getter then
        /// recomputes it from Start and Finish.
        /// </summary>
        private double _summaryDuration = double.NaN;
        private DurationUnits _durationUnits = DurationUnits.Days;
        /// <summary>
        /// Stored as a fraction from 0 to 1. GridPercent converts it to and from 0 to 100.
        /// </summary>
        private double _percentComplete = 0;
        private DateTime? _deadline;
        private ConstraintType _constraintType = ConstraintType.Default;
        private DateTime? _constraintDate;
        /// <summary>
        /// Set by scheduling, link-conflict and deadline checks. It is exposed both as Error and as
        /// ErrorMessage.
        /// </summary>
        private string _errorMessage = string.Empty;
        /// <summary>
        /// Created on the first non-empty SetColumnError call, so tasks that never had a field
        /// error keep it null.
        /// </summary>
        private Dictionary<string, string> _columnErrors;
        private BarStyleCollection _barStyles;
        private FieldStyleCollection _fieldStyles;
        private PredecessorCollection _predecessors;
        private ResourceRefCollection _resourceRefs;
        private bool _hideBar;
        /// <summary>
        /// -1 means the task has no outline parent. OutlineParent resolves this ID to a task object
        /// and caches it in _outlineParent.
        /// </summary>
        private int _outlineParentID = -1;

        // other props
        private bool _initialized;
        /// <summary>
        /// Reschedule clears this flag. CheckPredecessors and CheckSuccessors refuse to schedule
        /// this task while a linked task still has it set.
        /// </summary>
        private bool _dirty;
        /// <summary>
        /// Explicit summary flag. The Summary getter also treats alias tasks, group tasks and the
        /// project summary as summaries whatever this field holds.
        /// </summary>
        private bool _summary;
        private bool _isCollapsed;
        private Task _outlineParent;
        private OutlineChildren _outlineChildren;
        /// <summary>
        /// These four dates are recalculated from the children only by UpdateSummaryTask.
        /// </summary>
        private DateTime? _summaryStartDate;
        private DateTime? _summaryFinishDate;
        private DateTime? _summaryGridStartDate;
        private DateTime? _summaryGridFinishDate;
        /// <summary>
        /// Null while the task is not split. Otherwise it holds alternating work and suspension
        /// durations in the task's duration units.
        /// </summary>
        private Parts _parts;
        /// <summary>
        /// SetInactive and SetInactiveFromChildren write this field directly, which bypasses the
        /// parent update done by the Inactive setter.
        /// </summary>
        internal bool _inactive;
        private bool _reflectOnSummary;
        private bool _reflectOnGroup;

        /// <summary>
        /// Property names that ICustomTypeDescriptor.GetProperties hides from the property list in
        /// design mode.
        /// </summary>
        private static readonly string[] _excludedProperties = new string[] { "IsEdit", "Key", "Summary", "IsCollapsed" };

        #endregion fields

        #region object model
        /// <summary>
        /// Initializes a new instance of the <see cref="Task"/> class.
        /// </summary>
        public Task()
        {
            // Any change to either style list is reported as a change of the BarStyles or
            // FieldStyles property, so views bound to the task refresh.
            _barStyles = new BarStyleCollection();
            _barStyles.ListChanged += delegate(object s, ListChangedEventArgs e)
            {
                RaisePropertyChanged(nameof(BarStyles));
            };
            _fieldStyles = new FieldStyleCollection();
            _fieldStyles.ListChanged += delegate(object s, ListChangedEventArgs e)
            {
                RaisePropertyChanged(nameof(FieldStyles));
            };
            // Both link collections are given this task as their owner when the task is
            // constructed.
            _predecessors = new PredecessorCollection(this);
            _resourceRefs = new ResourceRefCollection(this);
        }

        #endregion object model

        #region BaseTask implementation

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public sealed override object Clone()
        {
            // CopyTo fills the new task. The outline parent is copied only as an ID, and the
            // summary flag, collapse state, outline children and split parts are not copied.
            Task task = new Task();
            CopyTo(task);
            return task;
        }

        /// <summary>
        /// Copies task properties to the specified task.
        /// </summary>
        /// <param name="obj">Object to copy task properties to.</param>
        internal override void CopyTo(object obj)
        {
            // BaseTask members are copied first. The rest of the method writes Task fields
            // directly, so no setter logic runs on the copy.
            base.CopyTo(obj);
            Task task = (Task)obj;
            task._name = Name;
            task._mode = Mode;
            // A calendar object is shared by reference. Without one only the ID is copied, and it
            // gives the same result because the CalendarID getter would report _calendar.ID
            // anyway.
            if (_calendar != null)
            {
                task._calendar = _calendar;
            }
            else
            {
                task._calendarID = CalendarID;
            }
            // Values are read through the public getters. For a summary task the derived values
            // therefore land in the copy's raw fields: Duration from DetermineSummaryDuration, and
            // Start and Finish from the cached summary dates.
            task._duration = Duration;
            task._durationUnits = DurationUnits;
            task._start = Start;
            task._finish = Finish;
            task._percentComplete = PercentComplete;
            task._deadline = Deadline;
            task._constraintType = ConstraintType;
            task._constraintDate = ConstraintDate;
            task._hideBar = HideBar;
            task._outlineParentID = OutlineParentID;
            task._reflectOnSummary = ReflectOnSummary;
            task._reflectOnGroup = ReflectOnGroup;
            task._inactive = Inactive;
            // Each link and style is cloned item by item, so editing the copy's collections never
            // changes the objects of this task.
            foreach (Predecessor pred in Predecessors)
            {
                task._predecessors.Add((Predecessor)((ICloneable)pred).Clone());
            }
            foreach (ResourceRef resourceRef in ResourceRefs)
            {
                task._resourceRefs.Add((ResourceRef)((ICloneable)resourceRef).Clone());
            }
            foreach (FieldStyle newFieldStyle in FieldStyles)
            {
                task._fieldStyles.Add(newFieldStyle.Clone() as FieldStyle);
            }
            foreach (BarStyle barStyle in BarStyles)
            {
                task._barStyles.Add((BarStyle)((ICloneable)barStyle).Clone());
            }
            // Initialized is assigned last and through its setter. Its side effects (detaching
            // from a parent, or merging into the outline through NotifyInitialized) run only after
            // all values are in place.
            task.Initialized = Initialized;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the Task object and optionally releases the 
        /// managed resources.
        /// </summary>
        public override void Dispose()
        {
            // Only the bar style collection is cleared and disposed. The other collections are
            // left as they are.
            _barStyles.ClearAndDispose();
        }

        /// <summary>
        /// Gets a message that describes any validation error for task.
        /// </summary>
        internal sealed override string Error => _errorMessage;

        /// <summary>
        /// Sets an error displayed when the data source editing error occurs in a particular field.
        /// </summary>
        /// <param name="columnName">The name of the field to set the error for.</param>
        /// <param name="message">The error description.</param>
        public void SetColumnError(string columnName, string message)
        {
            // A null or empty message removes the field's error. The grid is rebound only if an
            // entry actually existed.
            if (string.IsNullOrEmpty(message))
            {
                if (_columnErrors != null && _columnErrors.Remove(columnName))
                {
                    RebindGrid();
                }
            }
            else
            {
                // A non-empty message creates the dictionary if needed, overwrites any earlier
                // message for the field and always rebinds the grid.
                if (_columnErrors == null)
                {
                    _columnErrors = new Dictionary<string, string>();
                }
                _columnErrors[columnName] = message;
                RebindGrid();
            }
        }

        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        public sealed override string this[string columnName] => _columnErrors != null &&
                                                                _columnErrors.TryGetValue(columnName, out var value)
            ? value
            : string.Empty;

        /// <summary>
        /// Saves task attributes to the specified XmlWriter.
        /// </summary>
        /// <param name="writer">The XmlWriter used for serialization.</param>
        internal override void SaveAttributes(XmlWriter writer)
        {
            // Each attribute is written with the same default that LoadAttributes passes when
            // reading it back.
            XmlUtil.Write(writer, "name", Name, string.Empty);
            XmlUtil.WriteEnum(writer, "mode", Mode, TaskMode.Manual);
            XmlUtil.Write(writer, "calendarID", CalendarID, -1);
            // The row height is written only when it differs from -1.
            if (RowHeight != -1)
            {
                XmlUtil.Write(writer, "rowHeight", RowHeight, -1);
            }
            // Dates are stored only for manual tasks. An automatic task's start and finish are
            // recalculated by Reschedule from its constraint, duration and links.
            if (ShouldSerializeStart())
            {
                XmlUtil.WriteNullableDateTime(writer, "start", Start);
            }
            if (ShouldSerializeFinish())
            {
                XmlUtil.WriteNullableDateTime(writer, "finish", Finish);
            }
            XmlUtil.WriteEnum(writer, "durationUnits", DurationUnits, DurationUnits.Days);
            // ShouldSerializeDuration decides this. For example, a manual task with a stored start
            // does not also store its duration.
            if (ShouldSerializeDuration())
            {
                XmlUtil.WriteDouble(writer, "duration", Duration);
            }
            XmlUtil.Write(writer, "percentComplete", PercentComplete, 0.0);
            XmlUtil.WriteNullableDateTime(writer, "deadline", Deadline);
            if (ShouldSerializeConstraintType())
            {
                XmlUtil.WriteEnum(writer, "constraintType", ConstraintType, ConstraintType.Default);
            }
            if (ShouldSerializeConstraintDate())
            {
                XmlUtil.WriteNullableDateTime(writer, "constraintDate", ConstraintDate);
            }
            XmlUtil.Write(writer, "hideBar", HideBar, false);
            XmlUtil.Write(writer, "outlineParentID", OutlineParentID, -1);
            // The _summary field is tested rather than Summary, so summary status that only comes
            // from being an alias, a group or the project summary is not written.
            if (_summary)
            {
                XmlUtil.Write(writer, "summary", Summary, false);
            }
            // These flags are written only when true, which keeps false values out of the XML.
            if (IsCollapsed)
            {
                XmlUtil.Write(writer, "isCollapsed", IsCollapsed, false);
            }
            if (Inactive)
            {
                XmlUtil.Write(writer, "inactive", Inactive, false);
            }
            if (ReflectOnSummary)
            {
                XmlUtil.Write(writer, "reflectOnSummary", ReflectOnSummary, false);
            }
            if (ReflectOnGroup)
            {
                XmlUtil.Write(writer, "reflectOnGroup", ReflectOnGroup, false);
            }
            base.SaveAttributes(writer);
        }

        /// <summary>
        /// Loads task properties from an XmlNode.
        /// </summary>
        /// <param name="node">An XmlNode from an XmlReader that will be used for deserialization.</param>
        internal override void LoadAttributes(XmlNode node)
        {
            // Every value goes through its property setter, so most assignments also mark the task
            // initialized and raise change notifications.
            Name = XmlUtil.Read(node, "name", string.Empty);
            Mode = XmlUtil.ReadEnum(node, "mode", TaskMode.Manual);
            CalendarID = XmlUtil.Read(node, "calendarID", -1);
            Start = XmlUtil.ReadNullableDateTime(node, "start");
            Finish = XmlUtil.ReadNullableDateTime(node, "finish");
            // DurationUnits is read before Duration. A fresh task's duration is still NaN at that
            // point, so the unit setter converts nothing, and the loaded duration then keeps the
            // units it was saved in.
            DurationUnits = XmlUtil.ReadEnum(node, "durationUnits", DurationUnits.Days);
            Duration = XmlUtil.ReadDouble(node, "duration");
            PercentComplete = XmlUtil.Read(node, "percentComplete", 0.0);
            Deadline = XmlUtil.ReadNullableDateTime(node, "deadline");
            ConstraintType = XmlUtil.ReadEnum(node, "constraintType", ConstraintType.Default);
            ConstraintDate = XmlUtil.ReadNullableDateTime(node, "constraintDate");
            HideBar = XmlUtil.Read(node, "hideBar", false);
            OutlineParentID = XmlUtil.Read(node, "outlineParentID", -1);
            Summary = XmlUtil.Read(node, "summary", false);
            IsCollapsed = XmlUtil.Read(node, "isCollapsed", false);
            Inactive = XmlUtil.Read(node, "inactive", false);
            RowHeight = XmlUtil.Read(node, "rowHeight", -1);
            ReflectOnSummary = XmlUtil.Read(node, "reflectOnSummary", false);
            ReflectOnGroup = XmlUtil.Read(node, "reflectOnGroup", false);
            base.LoadAttributes(node);
            // The flag is recalculated from the loaded values. Mode always sets Initialized to
            // true, so without this line a node holding only defaults would still produce an
            // initialized task.
            UpdateInitialized();
        }

        /// <summary>
        /// Saves task elements to the specified XmlWriter.
        /// </summary>
        /// <param name="writer">The XmlWriter used for serialization.</param>
        internal override void SaveElements(XmlWriter writer)
        {
            // LoadElements reads the same sub-nodes by name. Parts are written as a separate Parts
            // element.
            _predecessors.Save(writer, "predecessors");
            _resourceRefs.Save(writer, "resourceRefs");
            base.SaveElements(writer);
            _barStyles.Save(writer, "barStyles");
            _fieldStyles.Save(writer, "fieldStyles");
            SaveParts(writer);
        }

        /// <summary>
        /// Loads project elements from an XmlNode.
        /// </summary>
        /// <param name="node">An XmlNode from an XmlReader that will be used for deserialization.</param>
        internal override void LoadElements(XmlNode node)
        {
            _predecessors.Load(XmlUtil.GetSubNode(node, "predecessors"));
            _resourceRefs.Load(XmlUtil.GetSubNode(node, "resourceRefs"));
            base.LoadElements(node);
            _barStyles.Load(XmlUtil.GetSubNode(node, "barStyles"));
            _fieldStyles.Load(XmlUtil.GetSubNode(node, "fieldStyles"));
            LoadParts(node);
        }

        /// <summary>
        /// A task that is not split writes no Parts element at all.
        /// </summary>
        internal void SaveParts(XmlWriter writer)
        {
            if (Parts == null)
            {
                return;
            }
            writer.WriteStartElement("Parts");
            foreach (double part in Parts)
            {
                // Values are written with the invariant culture, so the decimal separator does not
                // depend on the current culture. A value whose converter cannot convert to and
                // from string is skipped.
                TypeConverter conv = TypeDescriptor.GetConverter(part);
                if (conv != null && conv.CanConvertFrom(typeof(string)) && conv.CanConvertTo(typeof(string)))
                {
                    writer.WriteStartElement("Part");
                    writer.WriteAttributeString("value", conv.ConvertToInvariantString(part));
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        internal bool LoadParts(XmlNode node)
        {
            // Reads Part children of a Parts child of the given node. The path is relative to the
            // task node.
            XmlNodeList nl = node.SelectNodes("Parts/Part");
            // If there are no Part elements the method returns false and leaves the current _parts
            // untouched. It does not clear an existing split.
            if (nl.Count == 0)
            {
                return false;
            }
            TypeConverter doubleConv = TypeDescriptor.GetConverter(typeof(double));
            List<double> newParts = new List<double>();
            // The result counts as changed when there were no parts or the counts differ.
            // Otherwise values are compared one by one: existing [2,1,3] against loaded [2,1,4]
            // gives true at the third element.
            bool changed = Parts == null || nl.Count != Parts.Count;
            int oldPartIndex = 0;
            foreach (XmlNode n in nl)
            {
                // A Part element without a value attribute is read as 1.
                double part = (double)doubleConv.ConvertFromInvariantString(XmlUtil.Read(n, "value", "1"));
                newParts.Add(part);
                if (!changed)
                {
                    changed = part != Parts[oldPartIndex++];
                }
            }
            // Assigns the field directly rather than the Parts setter. Finish and duration are not
            // recalculated here, and no change notification is raised.
            _parts = new Parts(newParts, this);
            return changed;
        }

        #endregion BaseTask implementation

        #region public
        #region regular GridTask implementation

        /// <summary>
        /// Indicates if the task is inactive.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("Task.Inactive", "Indicates if the task is inactive.")]
        public override bool Inactive
        {
            get => _inactive;
            set
            {
                // SetInactive applies the value to this task and all its descendants. The parent
                // then recalculates its own state, since a parent is inactive only when all of its
                // children are.
                if (_inactive != value)
                {
                    // SetInactive can leave _inactive unchanged when it refuses in design mode,
                    // but the notification below is still raised.
                    SetInactive(value);
                    if (OutlineParent != null)
                    {
                        OutlineParent.SetInactiveFromChildren();
                    }
                    RaisePropertyChanged(nameof(Inactive));
                }
            }
        }

        /// <summary>
        /// Gets the list of parts used for splitted tasks.
        /// </summary>
        [Browsable(false)]
        public override Parts Parts
        {
            get => _parts;
            internal set
            {
                // With a project, assigning parts recalculates _finish by laying the parts out
                // from Start, and sets _duration to WorkDuration. Both fields are written
                // directly, so Duration's clearing logic and AdjustParts do not run.
                _parts = value;
                if (_parts != null && Project != null)
                {
                    _finish = Parts.UpdatePartDates(Start, null);
                    _duration = WorkDuration;
                }
                RaisePropertyChanged(nameof(Parts));
            }
        }

        /// <summary>
        /// Specifies the task Id.
        /// </summary>
        public sealed override int ID
        {
            get => base.ID;
            set
            {
                // Links refer to tasks by ID. When an initialized task in a project changes ID,
                // every predecessor entry pointing at the old ID is rewritten: changing ID 5 to 9
                // turns each link to 5 into a link to 9.
                int oldId = base.ID;
                base.ID = value;
                if (Initialized && oldId != value && Project != null)
                {
                    foreach (Task task in Project.Tasks)
                    {
                        foreach (Predecessor predecessor in task.Predecessors)
                        {
                            if (predecessor.PredecessorTaskID == oldId)
                            {
                                predecessor.PredecessorTaskID = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Specifies the new task Id. This Id will be assigned to all new tasks.
        /// </summary>
        public sealed override int NextID
        {
            get => base.NextID;
            set
            {
                if (value != base.NextID)
                {
                    base.NextID = value;
                    RaisePropertyChanged(nameof(NextID));
                }
            }
        }

        /// <summary>
        /// Notes attached to the given task.
        /// </summary>
        public sealed override string Notes
        {
            get => base.Notes;
            set
            {
                // The grid is rebound on every assignment, even when the notes did not change.
                base.Notes = value;
                RebindGrid();
            }
        }

        /// <summary>
        /// Indicates if the task is initialized.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public sealed override bool Initialized
        {
            get => _initialized;
            set
            {
                if (_initialized != value)
                {
                    // The field is set before the side effects below, so handlers see the new
                    // value.
                    _initialized = value;
                    if (_initialized == false)
                    {
                        // A task that becomes uninitialized (a blank row) is taken out of its
                        // parent's children.
                        OutlineParent?.RejectChild(this);
                    }
                    RaisePropertyChanged(nameof(Initialized));
                    // Becoming initialized merges the task into the outline and lets the view
                    // recheck its selection. This happens after the change notification.
                    if (value)
                    {
                        NotifyInitialized();
                    }
                }
            }
        }

        /// <summary>
        /// Specifies the task name.
        /// </summary>
        [C1Description("Task.Name", "Specifies the task name.")]
        [DefaultValue("")]
        [Localizable(true)]
        public sealed override string Name
        {
            get => _name;
            set
            {
                if (SetName(value))
                {
                    RaisePropertyChanged(nameof(Name));
                    RebindGrid();
                }
            }
        }

        /// <summary>
        /// The task is marked initialized before the name is stored, so naming a blank row promotes
        /// it into the outline. The return value tells the Name setter whether to notify and
        /// rebind.
        /// </summary>
        internal bool SetName(string value)
        {
            if (_name != value)
            {
                Initialized = true;
                _name = value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines how the task is scheduled.
        /// Use either the <see cref="Mode"/> or <see cref="GridTaskMode"/> property if you need to set the task mode.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public sealed override object GridTaskMode
        {
            get
            {
                // Group tasks, alias tasks and uninitialized rows show an empty mode cell. The
                // setter below ignores anything that is not a TaskMode, including null.
                if (this is GroupTask || this is AliasTask)
                {
                    return null;
                }
                return _initialized ? _mode : null;
            }
            set
            {
                if (value is TaskMode)
                {
                    Mode = (TaskMode)value;
                }
            }
        }

        /// <summary>
        /// Specifies how the task is scheduled (manually or automatically).
        /// </summary>
        [DefaultValue(TaskMode.Manual)]
        [C1Description("Task.Mode", "Specifies how the task is scheduled (manually or automatically).")]
        public sealed override TaskMode Mode
        {
            get => _mode;
            set
            {
                // Initialized is set even when the mode does not change, so assigning any mode,
                // even the current one, promotes a blank task.
                Initialized = true;
                if (_mode != value)
                {
                    _mode = value;
                    RaisePropertyChanged(nameof(Mode));
                    RebindGrid();
                }
            }
        }

        /// <summary>
        /// Determines the calendar identifier for the given task (support for Microsoft Project import/export).
        /// </summary>
        [DefaultValue(-1)]
        [Browsable(false)]
        public sealed override int CalendarID
        {
            // An attached calendar object's ID wins over the stored ID.
            get => _calendar != null ? _calendar.ID : _calendarID;
            set
            {
                // Assigning an ID always detaches an attached calendar object, even one with the
                // same ID. The change is reported as Calendar, because Calendar is resolved from
                // the ID.
                if (_calendar != null || _calendarID != value)
                {
                    Initialized = true;
                    _calendarID = value;
                    _calendar = null;
                    RaisePropertyChanged("Calendar");
                }
            }
        }

        /// <summary>
        /// Specifies a custom calendar for the task.
        /// </summary>
        [C1Description("Task.Calendar", "Specifies a custom calendar for the task.")]
        [DefaultValue(null)]
        [TypeConverter(typeof(CalendarPropertyConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public sealed override CustomCalendar Calendar
        {
            get
            {
                if (_calendar != null)
                {
                    return _calendar;
                }
                else
                {
                    // The lookup scans the schedule's custom calendars on every read and does not
                    // cache. It returns null without a project or when no calendar has the ID.
                    int calendarId = _calendarID;
                    if (calendarId != -1 && Project != null)
                    {
                        foreach (CustomCalendar customCalendar in Project.View.Schedule.CustomCalendars)
                        {
                            if (customCalendar.ID == calendarId)
                            {
                                return customCalendar;
                            }
                        }
                    }
                    return null;
                }
            }
            set
            {
                // A null calendar maps to ID -1.
                int id = value != null ? value.ID : -1;
                if (_calendarID != id)
                {
                    // The ID is set through the type's property descriptor rather than the setter
                    // directly, so the change goes through the component model property machinery.
                    TypeDescriptor.GetProperties(this).Find("CalendarID", false).SetValue(this, id);
                }
                // The object is stored after the ID, because the CalendarID setter clears
                // _calendar.
                _calendar = value;
            }
        }

        /// <summary>
        /// Designer serialization writes the collection's contents rather than replacing the
        /// collection. The editor is a design-time type referenced by name.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("C1.Win.GanttView.Design.BarStyleCollectionEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
        [C1Description("Task.BarStyles", "The collection of bar styles redefined for the given task.")]
        public sealed override BarStyleCollection BarStyles => _barStyles;

        /// <summary>
        /// Found by the designer through the ShouldSerialize naming pattern. Bar styles are
        /// serialized only when the task overrides at least one.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeBarStyles() => BarStyles.Count > 0;

        /// <summary>
        /// The collection of field styles for the given task.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("C1.Win.GanttView.Design.FieldStyleCollectionEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
        [C1Description("Task.FieldStyles", "The collection of field styles for the given task.")]
        public sealed override FieldStyleCollection FieldStyles => _fieldStyles;

        /// <summary>
        /// Reflection helper.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeFieldStyles() => FieldStyles.Count > 0;

        /// <summary>
        /// Specifies the task start date and time.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public sealed override DateTime? GridStart
        {
            // A summary task shows its cached grid start, which is the earliest grid start among
            // its children.
            get => Summary ? _summaryGridStartDate : _start;
            set
            {
                // The amount of work done is kept across the edit. With duration 10 at 50%, 5 is
                // done; if the duration becomes 20, completion is reset to 5/20 = 25%.
                double prevDuration = double.NaN;
                if (PercentComplete > 0 && !double.IsNaN(Duration))
                {
                    prevDuration = Duration * PercentComplete;
                }
                // A manual task simply takes the new start. For an automatic task the date becomes
                // a constraint instead, and a null value changes nothing.
                if (Mode == TaskMode.Manual)
                {
                    Start = value;
                }
                else if (value != null)
                {
                    double newDuration = double.NaN;
                    // An automatic task with no duration yet gets a duration of one unit, unless
                    // the switch below derives another value.
                    if (double.IsNaN(_duration))
                    {
                        newDuration = 1;
                    }
                    ConstraintType ct = _constraintType;
                    ScheduleFrom scheduleDir = Project.ScheduleFrom;
                    // An existing constraint is treated as Default when it has no date or does not
                    // fit the schedule direction: StartNoLaterThan and FinishNoLaterThan when
                    // scheduling forward, FinishNoEarlierThan when scheduling backward.
                    if (_constraintDate == null ||
                        (scheduleDir == ScheduleFrom.ProjectStartDate && (ct == ConstraintType.FinishNoLaterThan || ct == ConstraintType.StartNoLaterThan)) ||
                        (scheduleDir == ScheduleFrom.ProjectFinishDate && ct == ConstraintType.FinishNoEarlierThan)
                        )
                    {
                        ct = ConstraintType.Default;
                    }
                    switch (ct)
                    {
                        case ConstraintType.Default:
                            // The field is written directly, so the ConstraintType setter's
                            // notification and rebind are skipped. Scheduling forward gives
                            // StartNoEarlierThan, scheduling backward gives StartNoLaterThan.
                            _constraintType = scheduleDir == ScheduleFrom.ProjectStartDate ?
                                ConstraintType.StartNoEarlierThan : ConstraintType.StartNoLaterThan;
                            SetAutoTaskConstraintDate(value.Value);
                            break;
                        // An existing start-type constraint keeps its type and only takes the new
                        // date.
                        case ConstraintType.StartNoEarlierThan:
                        case ConstraintType.StartNoLaterThan:
                        case ConstraintType.MustStartOn:
                            SetAutoTaskConstraintDate(value.Value);
                            break;
                        // Any other constraint keeps both its type and its date, and the duration
                        // becomes the calendar span from the new start to the constraint date. The
                        // date is never null here, because a null date was mapped to Default
                        // above.
                        default:
                            Project project = Project;
                            newDuration = Util.GetDuration(Calendar, project.View.Schedule, _durationUnits, value.Value, _constraintDate.Value);
                            break;
                    }
                    // NaN here means the task already had a duration and a start-type constraint,
                    // so the duration is left as it was.
                    if (!double.IsNaN(newDuration))
                    {
                        Duration = newDuration;
                    }
                }

                if (!double.IsNaN(prevDuration) && !double.IsNaN(Duration) && Duration > 0)
                {
                    PercentComplete = prevDuration / Duration;
                }
            }
        }

        /// <summary>
        /// Gets or sets (for manual tasks only) the task start date and time.
        /// </summary>
        [C1Description("Task.Start", "Gets or sets (for manual tasks only) the task start date and time.")]
        [TypeConverter(typeof(NullableDateTimeConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Editor("C1.Win.GanttView.Design.NullableDateTimeEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
        public sealed override DateTime? Start
        {
            get => Summary ? _summaryStartDate : _start;
            set
            {
                if (SetStart(value))
                {
                    RaisePropertyChanged(nameof(Start));
                }
            }
        }

        internal bool SetStart(DateTime? value)
        {
            // Two paths follow. While updating is suppressed the start is written and only an
            // inverted range is repaired. A normal edit also drops the constraint and clears
            // whichever value has to be recalculated.
            bool suppressUpdating = UpdatingSuppressed;
            if (_start != value)
            {
                // For an automatic task outside suppressed updating, nothing is written and false
                // is returned, since such tasks get their start from Reschedule.
                if (suppressUpdating || Mode == TaskMode.Manual)
                {
                    Initialized = true;
                    _start = value;
                    if (!suppressUpdating)
                    {
                        bool startIsPrior = false;
                        if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
                        {
                            // When scheduling forward, the start is the driving end, so any
                            // constraint is dropped.
                            startIsPrior = true;
                            _constraintType = ConstraintType.Default;
                            _constraintDate = null;
                        }
                        // Case of a new start that lies after the current finish.
                        if (_start != null && _finish != null && _finish.Value < _start.Value)
                        {
                            // If the start is not the driving end, or there is no duration, the
                            // task collapses to a zero-length task at the new start.
                            if (!startIsPrior || double.IsNaN(Duration))
                            {
                                _finish = _start;
                                _duration = 0;
                            }
                            else
                            {
                                // Otherwise the finish is cleared so that Reschedule recalculates
                                // it from the start and the duration.
                                if (startIsPrior && !double.IsNaN(Duration))
                                {
                                    _finish = null;
                                }
                                else if (_finish != null)
                                {
                                    _duration = double.NaN;
                                }
                            }
                            return true;
                        }
                        // clear finish to recalculate it
                        if (startIsPrior && !double.IsNaN(Duration))
                        {
                            _finish = null;
                        }
                        else if (_finish != null)
                        {
                            _duration = double.NaN;
                        }
                    }
                    else if (_start != null && _finish != null && _finish.Value < _start.Value)
                    {
                        _finish = _start;   // set end = start in order to not have FF predecessor links violated
                        // The suppressed path can also run for automatic tasks, so only a manual
                        // task has its duration forced to zero.
                        if (Mode == TaskMode.Manual)
                        {
                            _duration = 0;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Used by SaveAttributes and by the designer. Only a manual task with a start stores it.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeStart() => Start != null && Mode == TaskMode.Manual;

        /// <summary>
        /// Resets start to zero unit.
        /// </summary>
        public void ResetStart()
        {
            // Goes through the setter, so an automatic task is left unchanged unless updating is
            // suppressed.
            Start = null;
        }

        /// <summary>
        /// Specifies the task finish date and time.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public sealed override DateTime? GridFinish
        {
            // A summary task shows its cached grid finish, which is the latest grid finish among
            // its children.
            get => Summary ? _summaryGridFinishDate : _finish;
            set
            {
                // Completed work is kept in the same way as in GridStart: the new completion is
                // the old Duration × PercentComplete divided by the new duration.
                double prevDuration = double.NaN;
                if (PercentComplete > 0 && !double.IsNaN(Duration))
                {
                    prevDuration = Duration * PercentComplete;
                }
                // A manual task takes the new finish directly. For an automatic task the date
                // becomes a finish constraint.
                if (Mode == TaskMode.Manual)
                {
                    Finish = value;
                }
                else if (value != null)
                {
                    double newDuration = double.NaN;
                    // An automatic task with no duration gets one unit unless a value is derived
                    // below.
                    if (double.IsNaN(_duration))
                    {
                        newDuration = 1;
                    }
                    ConstraintType ct = _constraintType;
                    ScheduleFrom scheduleDir = Project.ScheduleFrom;
                    // This filter mirrors GridStart for finish edits. StartNoLaterThan is dropped
                    // when scheduling forward; StartNoEarlierThan and FinishNoEarlierThan are
                    // dropped when scheduling backward.
                    if (_constraintDate == null ||
                        (scheduleDir == ScheduleFrom.ProjectStartDate && ct == ConstraintType.StartNoLaterThan) ||
                        (scheduleDir == ScheduleFrom.ProjectFinishDate && (ct == ConstraintType.StartNoEarlierThan || ct == ConstraintType.FinishNoEarlierThan))
                        )
                    {
                        ct = ConstraintType.Default;
                    }
                    switch (ct)
                    {
                        case ConstraintType.Default:
                            // A Default constraint becomes FinishNoEarlierThan when scheduling
                            // forward and FinishNoLaterThan when scheduling backward. It is
                            // written directly, without the setter's notification and rebind.
                            _constraintType = scheduleDir == ScheduleFrom.ProjectStartDate ?
                                ConstraintType.FinishNoEarlierThan : ConstraintType.FinishNoLaterThan;
                            SetAutoTaskConstraintDate(value.Value);
                            break;
                        // An existing finish-type constraint only takes the new date.
                        case ConstraintType.FinishNoEarlierThan:
                        case ConstraintType.FinishNoLaterThan:
                        case ConstraintType.MustFinishOn:
                            SetAutoTaskConstraintDate(value.Value);
                            break;
                        // A remaining start-type constraint keeps its date, and the duration
                        // becomes the calendar span from that date to the new finish.
                        default:
                            Project project = Project;
                            newDuration = Util.GetDuration(Calendar, project.View.Schedule, _durationUnits, _constraintDate.Value, value.Value);
                            break;
                    }
                    if (!double.IsNaN(newDuration))
                    {
                        Duration = newDuration;
                    }
                }

                // Completion is rescaled only when there was progress and the new duration is
                // positive. This avoids dividing by zero for milestones.
                if (!double.IsNaN(prevDuration) && !double.IsNaN(Duration) && Duration > 0)
                {
                    PercentComplete = prevDuration / Duration;
                }
            }
        }

        /// <summary>
        /// Gets or sets (for manual tasks only) the task finish date and time.
        /// </summary>
        [C1Description("Task.Finish", "Gets or sets (for manual tasks only) the task finish date and time.")]
        [TypeConverter(typeof(NullableDateTimeConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Editor("C1.Win.GanttView.Design.NullableDateTimeEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
        public sealed override DateTime? Finish
        {
            // A summary task reports its cached finish, which is the latest finish among its
            // children.
            get => Summary ? _summaryFinishDate : _finish;
            set
            {
                if (SetFinish(value))
                {
                    RaisePropertyChanged("Finish");
                }
            }
        }

        internal bool SetFinish(DateTime? value)
        {
            // Mirror of SetStart, with the finish as the driving end when the project schedules
            // backward from its finish date.
            bool suppressUpdating = UpdatingSuppressed;
            if (_finish != value)
            {
                if (suppressUpdating || Mode == TaskMode.Manual)
                {
                    Initialized = true;
                    _finish = value;
                    if (!suppressUpdating)
                    {
                        bool finishIsPrior = false;
                        // When scheduling backward the finish is the driving end, so any
                        // constraint is removed.
                        if (Project.ScheduleFrom == ScheduleFrom.ProjectFinishDate)
                        {
                            finishIsPrior = true;
                            _constraintType = ConstraintType.Default;
                            _constraintDate = null;
                        }
                        // Case of a new finish that lies before the current start.
                        if (_start != null && _finish != null && _finish.Value < _start.Value)
                        {
                            // If the finish is not the driving end, or there is no duration, the
                            // task collapses to zero length at the new finish.
                            if (!finishIsPrior || double.IsNaN(Duration))
                            {
                                _start = _finish;
                                _duration = 0;
                            }
                            else
                            {
                                // Otherwise the start is cleared so that Reschedule recalculates
                                // it backward from the finish.
                                if (finishIsPrior && !double.IsNaN(Duration))
                                {
                                    _start = null;
                                }
                                else if (_start != null)
                                {
                                    _duration = double.NaN;
                                }
                            }
                            return true;
                        }
                        // clear start to recalculate it
                        if (finishIsPrior && !double.IsNaN(Duration))
                        {
                            _start = null;
                        }
                        else if (_start != null)
                        {
                            _duration = double.NaN;
                        }
                    }
                    else if (_start != null && _finish != null && _finish.Value < _start.Value)
                    {
                        _start = _finish;   // set start = end in order to not have SS predecessor links violated
                        // The suppressed path can run for automatic tasks, so only a manual task
                        // has its duration zeroed.
                        if (Mode == TaskMode.Manual)
                        {
                            _duration = 0;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Indicates if <see cref="Finish"/> property has to be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeFinish() => Finish != null && Mode == TaskMode.Manual;

        /// <summary>
        /// Resets finish to zero unit.
        /// </summary>
        public void ResetFinish()
        {
            // Goes through the setter, so an automatic task keeps its finish unless updating is
            // suppressed.
            Finish = null;
        }

        /// <summary>
        /// Time scaled duration for this task.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(DurationConverter))]
        public sealed override double GridDuration
        {
            // A summary task computes this from its grid dates on every read and does not cache
            // it, unlike Duration.
            get => Summary ? DetermineSummaryGridDuration() : _duration;
            set
            {
                // Completed work is kept across the edit: 4 units done out of 8 (50%), with a new
                // duration of 16, gives 25%.
                double prevDuration = double.NaN;
                if (PercentComplete > 0 && !double.IsNaN(Duration))
                {
                    prevDuration = Duration * PercentComplete;
                }
                Duration = value;
                if (!double.IsNaN(prevDuration) && !double.IsNaN(Duration) && Duration > 0)
                {
                    PercentComplete = prevDuration / Duration;
                }
            }
        }

        /// <summary>
        /// Duration of the task.
        /// </summary>
        [C1Description("Task.Duration", "Specifies the task duration (units specified by DurationUnits).")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [TypeConverter(typeof(DurationConverter))]
        public sealed override double Duration
        {
            get
            {
                if (Summary)
                {
                    // The summary duration is calculated lazily from Start and Finish and cached
                    // until something resets _summaryDuration to NaN.
                    if (double.IsNaN(_summaryDuration))
                    {
                        _summaryDuration = DetermineSummaryDuration();
                    }
                    return _summaryDuration;
                }
                else
                {
                    return _duration;
                }
            }
            set
            {
                // Negative values throw, but NaN passes, because NaN < 0 is false. ResetDuration
                // depends on this.
                if (value < 0)
                {
                    throw new ArgumentException(DesignStrings.DurationSetNegative);
                }
                // NaN never equals NaN, so assigning NaN always counts as a change, even when the
                // duration is already undefined.
                if (_duration != value)
                {
                    Initialized = true;
                    _duration = value;
                    if (UpdatingSuppressed == false)
                    {
                        // The end that is not driving is cleared so that Reschedule recalculates
                        // it. When scheduling forward with no start, nothing is cleared, because
                        // the else-if belongs to the outer test.
                        if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
                        {
                            if (_start != null)
                            {
                                _finish = null;
                            }
                        }
                        else if (_finish != null)
                        {
                            _start = null;
                        }
                        // Split parts are trimmed or extended so that their work adds up to the
                        // new duration.
                        AdjustParts();
                    }
                    RaisePropertyChanged(nameof(Duration));
                    RebindGrid();
                }
            }
        }

        /// <summary>
        /// Indicates if <see cref="Duration"/> property has to be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeDuration() => !Summary &&
                                                   !double.IsNaN(Duration) &&
                                                   (Mode == TaskMode.Manual
                                                       ? Start == null && Finish == null
                                                       : true);

        /// <summary>
        /// Binding variant of the rule above. A manual task with a start but no finish includes its
        /// duration here but not in the XML.
        /// </summary>
        internal bool ShouldSerializeDurationForBinding() => !Summary &&
                                                             !double.IsNaN(Duration) &&
                                                             (Mode == TaskMode.Manual
                                                                 ? Start == null || Finish == null
                                                                 : true);

        /// <summary>
        /// Resets duration to auto unit.
        /// </summary>
        public void ResetDuration()
        {
            Duration = double.NaN;
        }

        /// <summary>
        /// Raw write with no validation, no notification, no clearing of dates and no change to the
        /// parts.
        /// </summary>
        internal void SetDurationInternal(double value)
        {
            _duration = value;
        }

        /// <summary>
        /// Duration units as shown in the grid.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public sealed override object GridDurationUnits
        {
            // An uninitialized row shows an empty units cell. The setter ignores anything that is
            // not a DurationUnits value.
            get => _initialized ? (object)_durationUnits : null;
            set
            {
                if (value is DurationUnits units)
                {
                    DurationUnits = units;
                }
            }
        }

        /// <summary>
        /// Time units for the task duration.
        /// </summary>
        [C1Description("Task.DurationUnits", "Time units for the task duration.")]
        [DefaultValue(DurationUnits.Days)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public sealed override DurationUnits DurationUnits
        {
            get => _durationUnits;
            set
            {
                // Initialized is set even if the units do not change.
                Initialized = true;
                if (_durationUnits != value)
                {
                    List<double> newParts = new List<double>();
                    // The duration and every part value, both work and suspension entries, are
                    // converted from the old units to the new ones. This is skipped while updating
                    // is suppressed or the duration is undefined, which leaves newParts empty.
                    if (!UpdatingSuppressed && !double.IsNaN(_duration))
                    {
                        _duration = Util.ConvertDuration(Project.View.Schedule, _duration, _durationUnits, value);
                        if (_parts != null)
                        {
                            foreach (double part in _parts)
                            {
                                newParts.Add(Util.ConvertDuration(Project.View.Schedule, part, _durationUnits, value));
                            }
                        }
                    }
                    // The units are stored only after conversion, because ConvertDuration needs
                    // the old units as its source.
                    _durationUnits = value;
                    // The cached summary duration was in the old units, so it is marked stale.
                    _summaryDuration = double.NaN;
                    // An empty array has an even length, so SplitTask returns false and leaves
                    // Parts as it was. Only a converted list with an odd count replaces the parts.
                    SplitTask(newParts.ToArray());
                    RaisePropertyChanged(nameof(DurationUnits));
                    RebindGrid();
                }
            }
        }

        /// <summary>
        /// Task completion stage in percent between zero and one.
        /// It is used only for grid representation.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(GridPercentConverter))]
        public sealed override double GridPercent
        {
            // The grid works in 0 to 100; the model works in 0 to 1.
            get => PercentComplete * 100;
            set => PercentComplete = value * 0.01;
        }

        /// <summary>
        /// Specifies the completion stage of this task.
        /// The value must be between 0 and 1.
        /// </summary>
        [C1Description("Task.PercentComplete", "Specifies the completion stage of this task. The value must be between 0 and 1.")]
        [DefaultValue(0.0)]
        [TypeConverter(typeof(PercentConverter))]
        public sealed override double PercentComplete
        {
            get
            {
                // A summary recalculates its completion on every read as the day-weighted average
                // of its active children. For children of 2 days at 100% and 6 days at 50% this
                // gives (2 + 3) / 8 = 62.5%.
                if (Summary)
                {
                    // The result is written back into the field. With no active child of positive
                    // duration it stays 0.
                    _percentComplete = 0.0;
                    double maxDuration = 0;
                    double totalDuration = 0;
                    bool hasZeroCompletedTasks = false;

                    foreach (BaseTask child in OutlineChildren)
                    {
                        if (!child.Inactive)
                        {
                            // A child with an undefined (NaN) duration fails both tests below, so
                            // it is ignored.
                            double duration = child.GetDurationInDays();
                            if (duration > 0)
                            {
                                maxDuration += duration;
                                totalDuration += duration * child.PercentComplete;
                            }
                            else if (duration == 0 && child.PercentComplete < 1)
                            {
                                hasZeroCompletedTasks = true;
                            }
                        }
                    }

                    if (maxDuration > 0)
                    {
                        _percentComplete = totalDuration / maxDuration;
                    }

                    // An unfinished zero-length child keeps the summary from showing complete: a
                    // summary that would reach 100% is held at 99%.
                    if (hasZeroCompletedTasks && _percentComplete >= 1.0)
                    {
                        _percentComplete = 0.99;
                    }
                }
                return _percentComplete;
            }
            set
            {
                // Values are clamped into the 0 to 1 range rather than rejected.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 1)
                {
                    value = 1;
                }
                if (_percentComplete != value)
                {
                    Initialized = true;
                    _percentComplete = value;
                    // With children, the requested value is spread over them. For a summary the
                    // getter recalculates from the children on the next read anyway.
                    if (OutlineChildren.Count > 0)
                    {
                        SetChildrenPercentComplete(value);
                    }
                    RaisePropertyChanged(nameof(PercentComplete));
                    RebindGrid();
                }
            }
        }

        /// <summary>
        /// Specifies the task's deadline.
        /// </summary>
        [C1Description("Task.Deadline", "Specifies the task's deadline.")]
        [TypeConverter(typeof(NullableDateTimeConverter))]
        [DefaultValue(typeof(DateTime?), null)]
        [Editor("C1.Win.GanttView.Design.NullableDateEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
        public sealed override DateTime? Deadline
        {
            get => _deadline;
            set
            {
                if (_deadline != value)
                {
                    Initialized = true;
                    _deadline = value;
                    // Only in design mode is the deadline error cleared and checked again at once.
                    // At run time Reschedule and UpdateSummaryTask perform the check.
                    if (Project != null && Project.View.IsDesignMode)
                    {
                        ErrorMessage = string.Empty;
                        UpdateDeadlineErrorMessage();
                    }
                    RaisePropertyChanged(nameof(Deadline));
                }
            }
        }

        /// <summary>
        /// Task's constraint type as shown in the grid.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public sealed override object GridConstraintType
        {
            get
            {
                // Manual tasks and uninitialized rows show an empty constraint cell, and the
                // setter ignores edits for manual tasks.
                if (!_initialized || _mode == TaskMode.Manual)
                {
                    return null;
                }
                else
                {
                    return _constraintType;
                }
            }
            set
            {
                if (_mode != TaskMode.Manual && value is ConstraintType)
                {
                    ConstraintType = (ConstraintType)value;
                }
            }
        }

        /// <summary>
        /// Specifies the type of constraint for scheduling a task.
        /// </summary>
        [C1Description("Task.ConstraintType", "Specifies the type of constraint for scheduling a task.")]
        public sealed override ConstraintType ConstraintType
        {
            get => _constraintType;
            set
            {
                // Initialized is set even when the type is unchanged.
                Initialized = true;
                if (_constraintType != value)
                {
                    _constraintType = value;
                    // Only non-manual tasks raise the change notification, but any real change
                    // rebinds the grid.
                    if (_mode != TaskMode.Manual)
                    {
                        RaisePropertyChanged(nameof(ConstraintType));
                    }
                    RebindGrid();
                }
            }
        }

        /// <summary>
        /// Indicates if property <see cref="ConstraintType"/> should be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeConstraintType() => _mode != TaskMode.Manual && ConstraintType != ConstraintType.Default;

        public void ResetConstraintType()
        {
            // Goes through the setter, so it also marks the task initialized.
            ConstraintType = ConstraintType.Default;
        }

        /// <summary>
        /// Task's constraint date as shown in the grid.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public sealed override DateTime? GridConstraintDate
        {
            // The date is visible and editable only when the grid shows a non-default constraint
            // type. Manual and uninitialized tasks never show one.
            get => GridConstraintType is ConstraintType ct && ct != ConstraintType.Default ? _constraintDate : null;
            set
            {
                if (GridConstraintType is ConstraintType ct && ct != ConstraintType.Default)
                {
                    ConstraintDate = value;
                }
            }
        }

        /// <summary>
        /// Specifies the start (finish) date for a start (finish) date constraint.
        /// </summary>
        [C1Description("Task.ConstraintDate", "Specifies the start (finish) date for a start (finish) date constraint.")]
        [TypeConverter(typeof(NullableDateTimeConverter))]
        [Editor("C1.Win.GanttView.Design.NullableDateEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
        public sealed override DateTime? ConstraintDate
        {
            get => _constraintDate;
            set
            {
                if (_constraintDate != value)
                {
                    Initialized = true;
                    _constraintDate = value;
                    // A manual task stores the date silently, with no notification.
                    if (_mode != TaskMode.Manual)
                    {
                        // For an automatic task, a date entered while the type is still Default
                        // also sets a type: StartNoEarlierThan when scheduling forward,
                        // FinishNoLaterThan when scheduling backward. It goes through the property
                        // descriptor.
                        if (!UpdatingSuppressed && value != null && ConstraintType == ConstraintType.Default)
                        {
                            TypeDescriptor.GetProperties(this).Find("ConstraintType", false).SetValue(
                                this,
                                Project.ScheduleFrom == ScheduleFrom.ProjectStartDate ? ConstraintType.StartNoEarlierThan : ConstraintType.FinishNoLaterThan);
                        }
                        RaisePropertyChanged("ConstraintDate");
                    }
                }
            }
        }

        /// <summary>
        /// Help subroutine to avoid setting <see cref="ConstraintType"/> property.
        /// </summary>
        private void SetAutoTaskConstraintDate(DateTime dt)
        {
            // The field is written directly, so the ConstraintDate setter does not replace the
            // type that GridStart or GridFinish has just chosen.
            Initialized = true;
            _constraintDate = dt;
            RaisePropertyChanged(nameof(ConstraintDate));
        }

        /// <summary>
        /// Indicates if property <see cref="ConstraintDate"/> should be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeConstraintDate() => _mode != TaskMode.Manual && ConstraintDate != null && ConstraintType != ConstraintType.Default;

        /// <summary>
        /// Resets <see cref="ConstraintDate"/> to null.
        /// </summary>
        public void ResetConstraintDate()
        {
            // Goes through the setter, so the task becomes initialized and an automatic task
            // raises a notification.
            ConstraintDate = null;
        }

        /// <summary>
        /// Indicates if the task bar shouldn't appear on the chart.
        /// </summary>
        [C1Description("Task.HideBar", "Indicates if the task bar shouldn't appear on the chart.")]
        [DefaultValue(false)]
        public sealed override bool HideBar
        {
            get => _hideBar;
            set
            {
                if (_hideBar != value)
                {
                    _hideBar = value;
                    RaisePropertyChanged(nameof(HideBar));
                    RebindGrid();
                }
            }
        }

        /// <summary>
        /// List of tasks that must be finished/started before this task can start/finish.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public sealed override string GridPredecessors
        {
            get
            {
                // Builds a comma-separated list. Each entry is the predecessor's 1-based position
                // in the project's inner task list, followed by a localized type suffix and lag
                // text. Predecessors at inner indexes 2 and 4 start as "3" and "5".
                StringBuilder sb = new StringBuilder();
                if (Predecessors.Count > 0 && Project != null)
                {
                    var tasks = Project.Tasks;
                    foreach (Predecessor pred in _predecessors)
                    {
                        Task predTask = pred.PredecessorTask;
                        // A linear search for the predecessor task. A predecessor not found in
                        // Project.Tasks is left out of the text.
                        for (int i = 0; i < tasks.Count; i++)
                        {
                            var t = tasks[i];
                            if (t == predTask)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(',');
                                }
                                // The number comes from InnerListIndexOf, not from the loop index
                                // i, so it matches the inner list even when the two orders differ.
                                int index = tasks.InnerListIndexOf(t);
                                sb.Append(index + 1);
                                switch (pred.PredecessorType)
                                {
                                    case PredecessorType.FinishToStart:
                                        // A finish-to-start link gets its suffix only when it has
                                        // a lag. Without a lag it is shown as a bare number.
                                        if (pred.Lag != 0)
                                        {
                                            sb.Append(Strings.Common.FS);
                                        }
                                        break;
                                    case PredecessorType.FinishToFinish:
                                        sb.Append(Strings.Common.FF);
                                        break;
                                    case PredecessorType.StartToFinish:
                                        sb.Append(Strings.Common.SF);
                                        break;
                                    case PredecessorType.StartToStart:
                                        sb.Append(Strings.Common.SS);
                                        break;
                                }
                                if (pred.Lag != 0)
                                {
                                    // A lag of exactly 1 uses the singular text; any other
                                    // non-zero lag is formatted into LagInDays.
                                    sb.Append(pred.Lag == 1 ? Strings.Common.Lag1Day : string.Format(Strings.Common.LagInDays, pred.Lag));
                                }
                                break;
                            }
                        }
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// List of tasks that must be finished/started before this task can start/finish.
        /// </summary>
        [C1Description("Task.Predecessors", "List of tasks that must be finished/started before this task can start/finish.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("C1.Win.GanttView.Design.PredecessorCollectionEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
        public sealed override PredecessorCollection Predecessors => _predecessors;

        /// <summary>
        /// Gets or sets a value indicating whether the task is reflected on summary bar.
        /// </summary>
        [C1Description("Task.ReflectOnSummary", "Gets or sets a value indicating whether the task is reflected on summary bar.")]
        [DefaultValue(false)]
        public override bool ReflectOnSummary
        {
            get => _reflectOnSummary;
            set
            {
                // These two flags only raise notifications. They do not rebind the grid.
                if (_reflectOnSummary != value)
                {
                    _reflectOnSummary = value;
                    RaisePropertyChanged(nameof(ReflectOnSummary));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the task is reflected on group bar.
        /// </summary>
        [C1Description("Task.ReflectOnGroup", "Gets or sets a value indicating whether the task is reflected on group bar.")]
        [DefaultValue(false)]
        public override bool ReflectOnGroup
        {
            get => _reflectOnGroup;
            set
            {
                if (_reflectOnGroup != value)
                {
                    _reflectOnGroup = value;
                    RaisePropertyChanged(nameof(ReflectOnGroup));
                }
            }
        }

        /// <summary>
        /// Returns a collection of all successor tasks.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<Task> Successors
        {
            get
            {
                // A lazy iterator: Project.Tasks is scanned only when the result is enumerated,
                // and the task must be in a project by then.
                int nid = ID;
                foreach (Task task in Project.Tasks)
                {
                    if (task.ID != nid && task.Predecessors.Count > 0)
                    {
                        foreach (Predecessor predecessor in task.Predecessors)
                        {
                            // The inner loop does not stop at a match, so a task with two links to
                            // this one is yielded twice.
                            if (predecessor.PredecessorTaskID == nid)
                            {
                                yield return task;
                            }
                        }
                    }
                }
            }
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializePredecessors() => Predecessors.Count > 0;

        /// <summary>
        /// Names of all resources joined in a string - it is used by GridUI.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public sealed override string ResourceNames
        {
            get
            {
                // Names are joined with ", ". References without a resource, and resources with an
                // empty name, are skipped.
                StringBuilder sb = new StringBuilder();
                if (_resourceRefs.Count > 0)
                {
                    foreach (ResourceRef resourceRef in _resourceRefs)
                    {
                        Resource resource = resourceRef.Resource;
                        if (resource != null && resource.Name.Length > 0)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(", ");
                            }
                            sb.Append(resource.Name);
                        }
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// List of resources used by this task.
        /// </summary>
        [C1Description("Task.ResourceRefs", "List of resources used by this task.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("C1.Win.GanttView.Design.ResourceRefCollectionEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
        public sealed override ResourceRefCollection ResourceRefs => _resourceRefs;

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeResourceRefs() => ResourceRefs.Count > 0;

        /// <summary>
        /// Error message (if set) associated with this task.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public sealed override string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                // Null is stored as an empty string. The grid is rebound only when the text
                // changes.
                value ??= string.Empty;
                if (value != _errorMessage)
                {
                    _errorMessage = value;
                    RebindGrid();
                }
            }
        }

        /// <summary>
        /// Raw write without a rebind, for callers that refresh the grid themselves.
        /// </summary>
        internal void SetErrMsg(string s) => _errorMessage = s;

        /// <summary>
        /// Specifies the outline level of the task.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(1)]
        [C1Description("Task.OutlineLevel", "Specifies the outline level of the task.")]
        public sealed override int OutlineLevel => OutlineParent != null ? OutlineParent.OutlineLevel + 1 : 0;

        /// <summary>
        /// Specifies the ID of the task's outline parent.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(-1)]
        public sealed override int OutlineParentID
        {
            // Once the parent object is resolved its current ID is reported, so the value follows
            // later changes to the parent's ID.
            get => _outlineParent == null ? _outlineParentID : _outlineParent.ID;
            set
            {
                if (SetOutlineParentID(value))
                {
                    RaisePropertyChanged("OutlineParent");
                }
            }
        }

        internal bool SetOutlineParentID(int value)
        {
            // A task cannot be its own parent. The cached parent object is dropped so that the
            // next OutlineParent read resolves the new ID.
            if (_outlineParentID != value && ID != value)
            {
                _outlineParent = null;
                _outlineParentID = value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Specifies the outline parent of the task.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public sealed override Task OutlineParent
        {
            get
            {
                if (_outlineParent != null)
                {
                    return _outlineParent;
                }
                else
                {
                    // The parent is resolved lazily from the ID: first by comparing with the
                    // project summary, then by searching the project's tasks. A failed search
                    // caches null, so the search runs again on the next read.
                    if (_outlineParentID != -1 && Project != null)
                    {
                        if (_outlineParentID == Project.ProjectSummary.ID)
                        {
                            _outlineParent = Project.ProjectSummary;
                        }
                        else
                        {
                            _outlineParent = Project.Tasks.Search(_outlineParentID);
                        }
                        return _outlineParent;
                    }
                    return null;
                }
            }
            set
            {
                int newId = (value == null ? -1 : value.ID);
                // The comparison uses the raw stored ID, and self-parenting is rejected here as
                // well.
                if (newId != _outlineParentID && newId != ID)
                {
                    // The ID setter clears _outlineParent, so the object has to be assigned after
                    // it.
                    OutlineParentID = newId;
                    _outlineParent = value;
                }
            }
        }

        /// <summary>
        /// Split task representation into two parts.
        /// </summary>
        /// <param name="start">Task start of the second part.</param>
        /// <param name="duration">Duration of the second part.</param>
        /// <returns>True if task successfully splitted.</returns>
        public override bool SplitTask(DateTime start, double duration)
        {
            // The split point is rounded to the task's duration units, so part lengths come out as
            // whole units.
            start = RoundToNearestUnit(start, DurationUnits);
            // Finds the work part that strictly contains the split point. A task that cannot be
            // split, or a point outside every work part, returns false.
            int pos = GetSubtaskToSplit(start);
            if (pos == -1)
            {
                return false;
            }
            // An unsplit task is handled as a new Parts object created with no durations.
            Parts parts = _parts ?? new Parts(null, this);
            List<double> newParts = new List<double>(parts);
            double partDuration = newParts[pos];
            // Length of the first piece, from the part's start to the split point, measured with
            // the task's calendar.
            double newDuration = Util.GetDuration(Calendar, Project.View.Schedule, DurationUnits, parts.PartDates[pos], start);
            double restDuration = partDuration - newDuration;
            // Splitting exactly at the start or end of a part would leave an empty piece, so it is
            // rejected.
            if (newDuration == 0 || restDuration == 0)
            {
                return false;
            }
            // Example: a 5-day part split 2 days in with a 1-day gap becomes [2, 1, 3]. The gap is
            // inserted at pos first, and then the first piece is inserted in front of it.
            newParts[pos] = restDuration;
            newParts.Insert(pos, duration);
            newParts.Insert(pos, newDuration);
            return SplitTask(newParts.ToArray());
        }

        /// <summary>
        /// Splits task representation into two or more parts (supposed to be call from UI).
        /// </summary>
        /// <param name="durations">Durations array where each odd part is a part duration and
        /// even value (period between two odd parts) is a suspension period.
        /// The sequence must have an odd number of elements.
        /// The first element specifies a duration interval starting from task's start according with schedule.
        /// After that every subsequent element specifies a suspension period (empty interval).
        /// </param>
        /// <returns>True if task successfully splitted.</returns>
        public bool SplitTask(double[] durations)
        {
            // The list must alternate work, suspension, work, so an even length, including zero,
            // is rejected.
            if ((durations.Length % 2) != 1)
            {
                return false;
            }
            // Assigned through the Parts setter, so Finish and Duration are recalculated from the
            // new layout.
            Parts = new Parts(durations, this);
            return true;
        }

        internal override int GetSubtaskToSplit(DateTime start)
        {
            // Group tasks, alias tasks, summaries and uninitialized rows are never split.
            if (this is GroupTask || this is AliasTask || Summary || !Initialized)
            {
                return -1;
            }
            if (Parts == null)
            {
                // An unsplit task can be split at any point strictly between its start and finish.
                // That point is part 0.
                return Start.HasValue && Finish.HasValue && Start.Value < start && start < Finish.Value ? 0 : -1;
            }
            else
            {
                // PartDates holds the part boundaries: entry i is where part i starts and entry i
                // + 1 is where it ends. Stepping by 2 visits only work parts, and i is also the
                // part's index in Parts.
                for (int i = 0; i < Parts.PartDates.Count; i += 2)
                {
                    if (Parts.PartDates[i] < start && start < Parts.PartDates[i + 1])
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        internal override void UpdateParts()
        {
            // Two boundaries mean a single part, so the task is no longer split.
            if (Parts.PartDates.Count == 2)
            {
                _parts = null;
                return;
            }
            List<double> newParts = new List<double>();
            // Each part's duration is recalculated from neighbouring boundaries with the task's
            // calendar and units.
            for (int i = 0; i < Parts.PartDates.Count - 1; i++)
            {
                newParts.Add(Util.GetDuration(Calendar, Project.View.Schedule, DurationUnits, Parts.PartDates[i], Parts.PartDates[i + 1]));
            }
            _parts = new Parts(newParts, this);
        }

        internal void AdjustParts()
        {
            // An unsplit task or an undefined duration leaves nothing to adjust, and a duration of
            // zero or less removes the split.
            if (Parts == null || double.IsNaN(Duration))
            {
                return;
            }

            if (Duration <= 0)
            {
                _parts = null;
                return;
            }

            // Work parts are added up, and suspension entries are copied along while work is still
            // short of Duration. When the running total reaches Duration, the current part is cut
            // by the excess and everything after it is dropped.
            double totalDur = 0;
            bool isPart = true;
            List<double> newParts = new List<double>();
            foreach (double part in Parts)
            {
                if (isPart)
                {
                    totalDur += part;
                }
                if (totalDur < Duration)
                {
                    newParts.Add(part);
                }
                else
                {
                    // Example: parts [2, 1, 3] with Duration 4 run 2, then the gap, then 5 ≥ 4, so
                    // the last part becomes 3 − 1 = 2, giving [2, 1, 2].
                    newParts.Add(part - (totalDur - Duration));
                    _parts = new Parts(newParts, this);
                    return;
                }
                isPart = !isPart;
            }
            // If all the work is still short, the last part (a work part, since the count is odd)
            // takes the rest: [2, 1, 3] with Duration 7 becomes [2, 1, 5]. This edits the existing
            // Parts in place.
            if (totalDur < Duration)
            {
                Parts[Parts.Count - 1] += Duration - totalDur;
            }
        }

        internal void AdjustParts(DateTime start, DateTime finish)
        {
            if (Parts == null)
            {
                return;
            }
            // An inverted range removes the split. Otherwise the boundaries are laid out between
            // the two dates and the durations are read back from them.
            if (start > finish)
            {
                _parts = null;
                return;
            }
            Parts.UpdatePartDates(start, finish);
            UpdateParts();
        }

        /// <summary>
        /// Length including suspensions for a split task. For an unsplit task it is simply
        /// Duration.
        /// </summary>
        internal override double CommonDuration => Parts != null ? Parts.CommonDuration : Duration;

        internal override double SuspensionDuration => Parts != null ? Parts.SuspensionDuration : 0;

        internal override double WorkDuration => Parts != null ? Parts.WorkDuration : Duration;

        /// <summary>
        /// Gets task duration in days.
        /// </summary>
        /// <returns>Task duration in days if it has been defined, otherwise <see cref="Double.NaN"/>.</returns>
        public sealed override double GetDurationInDays()
        {
            // An undefined duration, or one already in days, is returned as is. Conversion needs
            // the project's schedule, so without a project the result is NaN.
            if (double.IsNaN(Duration) || _durationUnits == DurationUnits.Days)
            {
                return Duration;
            }
            return Project == null ? double.NaN : Util.ConvertDuration(Project.View.Schedule, Duration, _durationUnits, DurationUnits.Days);
        }

        /// <summary>
        /// Gets the field value from extensible date fields.
        /// </summary>
        /// <param name="fieldName">Field name to get value for.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Previously setted value or defaultValue.</returns>
        public sealed override object GetFieldValue(string fieldName, object defaultValue)
        {
            return base.GetFieldValue(fieldName, defaultValue);
        }

        /// <summary>
        /// Sets the field value into extensible date fields.
        /// </summary>
        /// <param name="fieldName">Field name to set value into.</param>
        /// <param name="value">Value to set.</param>
        /// <returns>True if value has been set, false otherwise.</returns>
        public sealed override bool SetFieldValue(string fieldName, object value)
        {
            return base.SetFieldValue(fieldName, value);
        }

        /// <summary>
        /// Adds a child task to the outline.
        /// </summary>
        /// <param name="child"></param>
        public void AddChild(Task child)
        {
            AdoptChild(child);
        }

        /// <summary>
        /// Removes a child task from this task.
        /// Tasks that remain uninitialized won't be moved.
        /// </summary>
        /// <param name="child"></param>
        public void RemoveChild(Task child)
        {
            // An uninitialized child stays where it is. An initialized one is moved under the
            // project summary, which makes it a top-level task.
            if (child.Initialized)
            {
                RejectChild(child);
                Project?.ProjectSummary.AdoptChild(child);
            }
        }

        /// <summary>
        /// Gets child tasks.
        /// </summary>
        /// <returns>BaseTask's array, containing child tasks.</returns>
        public BaseTask[] GetChildren()
        {
            // Returns a snapshot, so later changes to the outline do not change the array.
            BaseTask[] array = new BaseTask[OutlineChildren.Count];
            OutlineChildren.CopyTo(array, 0);
            return array;
        }

        internal MoveTaskCommand AdjustByPredecessors()
        {
            // Only manual tasks with predecessors and with a start, a finish and a defined
            // duration are moved.
            if (this != null && Mode == TaskMode.Manual && Predecessors.Count > 0)
            {
                if (Start.HasValue && Finish.HasValue && !double.IsNaN(Duration))
                {
                    RenvaLin control = Project.View;
                    Schedule schedule = control.Schedule;
                    // A start implied by the predecessors takes priority, and the finish is then
                    // calculated from it with CommonDuration. Only when no start is implied is a
                    // finish from finish-type links used to back-calculate the start.
                    DateTime? projStart = CalcStartFromPredecessors(schedule, Predecessors);
                    DateTime? projFinish = CalcFinishFromPredecessors(schedule, Predecessors);
                    if (projStart != null)
                    {
                        projFinish = Util.GetFinish(Calendar, schedule, projStart.Value, CommonDuration, DurationUnits);
                    }
                    else if (projFinish != null)
                    {
                        projStart = Util.GetStart(Calendar, schedule, projFinish.Value, CommonDuration, DurationUnits);
                    }
                    if (projStart != null && projFinish != null)
                    {
                        // Nothing is done if the task already sits at the implied dates. Otherwise
                        // a move command is executed, and it is returned only when it succeeds.
                        if (projStart != Start || projFinish != Finish)
                        {
                            MoveTaskCommand command = new MoveTaskCommand(control, this, projStart.Value, projFinish.Value);
                            if (command.Execute(false))
                            {
                                // The parent summary's dates are refreshed after the move.
                                OutlineParent?.UpdateSummaryTask();
                                return command;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Specifies whether this task is a summary task (read-only).
        /// </summary>
        public sealed override bool Summary
        {
            // Group tasks, alias tasks and the project summary count as summaries whatever
            // _summary holds.
            get => _summary || this is AliasTask || this is GroupTask || Project?.ProjectSummary == this;
            internal set
            {
                if (_summary != value)
                {
                    _summary = value;
                    RaisePropertyChanged(nameof(Summary));
                }
            }
        }

        /// <summary>
        /// Indicates if one of the task's ancestors is collapsed.
        /// </summary>
        internal override bool AncestorIsCollapsed
        {
            get
            {
                Task parent = OutlineParent;
                // True when any ancestor is collapsed, checked recursively up to the root.
                return parent != null && (parent.IsCollapsed || parent.AncestorIsCollapsed);
            }
        }

        /// <summary>
        /// Indicates if the task is collapsed (thus hiding its children).
        /// </summary>
        public sealed override bool IsCollapsed
        {
            get => _isCollapsed;
            set
            {
                if (_isCollapsed != value)
                {
                    _isCollapsed = value;
                    // Collapsing raises no property notification. The view recalculates row
                    // visibility itself, except while updating is suppressed.
                    if (!UpdatingSuppressed && Project != null)
                    {
                        Project.View.UpdateCollapseStatus();
                    }
                }
            }
        }

        /// <summary>
        /// Indicates this task outline index between it's siblings (from 0 to n).
        /// </summary>
        internal override int OutlineIndex
        {
            get
            {
                Task parent = OutlineParent;
                // Position among the parent's children. A task without a parent reports 0, the
                // same as a first child.
                return parent != null ? parent.OutlineChildren.IndexOf(this) : 0;
            }
        }

        /// <summary>
        /// Collection used to store children of currently processed task.
        /// </summary>
        internal override OutlineChildren OutlineChildren
        {
            get
            {
                if (_outlineChildren == null)
                {
                    // Created on first use. Changes to the child list are raised as changes of
                    // OutlineChildren.
                    _outlineChildren = new OutlineChildren();
                    _outlineChildren.ListChanged += delegate(object s, EventArgs e)
                    {
                        RaisePropertyChanged(nameof(OutlineChildren));
                    };
                }
                return _outlineChildren;
            }
        }

        internal override bool Dirty
        {
            get => _dirty;
            set => _dirty = value;
        }
        #endregion regular GridTask implementation

        #endregion public

        #region super hidden public
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetProject(Project project)
        {
            base.SetProject(project);
            // The bar style collection follows the project's view. It becomes null when the task
            // leaves its project.
            _barStyles.View = project?.View;
        }
        #endregion

        #region internal methods

        /// <summary>
        /// Cheks if the task has been initialized and sets 'Initialized' property.
        /// </summary>
        internal override void UpdateInitialized()
        {
            // A task counts as initialized unless every listed value is still at its default.
            // Notes, bar visibility and links are not considered, and a summary is always
            // initialized.
            Initialized = !(Name.Length <= 0 && Mode == TaskMode.Manual && Start == null && Finish == null &&
                          double.IsNaN(Duration) && DurationUnits == DurationUnits.Days &&
                          PercentComplete == 0 && CalendarID == -1 && Deadline == null &&
                          ConstraintType == ConstraintType.Default && ConstraintDate == null &&
                          !Summary);
        }

        /// <summary>
        /// This is where task's implementation resides. It differs depending on TaskMode.
        /// </summary>
        /// <returns>Returns True if all predecessor links and task after scheduling are valid,
        /// otherwise - returns false</returns>
        internal override bool Reschedule(bool honorPred)
        {
            // There is nothing to calculate without a project, or when the duration is undefined
            // and the task is a summary, automatic, or manual without dates. The task is marked
            // clean and reported as valid.
            if (Project == null || (double.IsNaN(_duration) && (Summary || Mode == TaskMode.Automatic || (_start == null && _finish == null))))
            {
                _dirty = false;
                return true;
            }
            // The cached summary duration is made stale before the dates change.
            _summaryDuration = double.NaN;
            CustomCalendar cal = Calendar;
            Schedule sched = Project.View.Schedule;
            // Forward scheduling reads predecessors; backward scheduling reads successors.
            if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
            {
                // If a linked task is still dirty, the method returns false and leaves this task
                // dirty, so it is scheduled after that task.
                if (honorPred && !CheckPredecessors())
                {
                    return false;
                }
                if (Mode == TaskMode.Automatic)
                {
                    UpdateAutoFromStart(cal, sched, honorPred);
                }
                else
                {
                    UpdateManualFromStart(cal, sched, honorPred);
                }
            }
            else
            {
                if (honorPred && !CheckSuccessors())
                {
                    return false;
                }
                if (Mode == TaskMode.Automatic)
                {
                    UpdateAutoFromFinish(cal, sched, honorPred);
                }
                else
                {
                    UpdateManualFromFinish(cal, sched, honorPred);
                }
            }
            // The deadline is checked once the dates are final. The check only sets a message when
            // the finish passes the deadline; it does not clear an earlier one.
            UpdateDeadlineErrorMessage();
            // A split task that ended up without both dates loses its parts. Otherwise its part
            // boundaries are laid out again.
            if (Parts != null)
            {
                if (!Start.HasValue || !Finish.HasValue)
                {
                    _parts = null;
                }
                else
                {
                    Parts.UpdatePartDates();
                }
            }
            _dirty = false;
            return true;
        }

        internal override DateTime RoundToNearestUnit(DateTime dt, DurationUnits units)
        {
            // Each unit rounds to the nearest whole unit by adding half a unit and truncating.
            switch (units)
            {
                case DurationUnits.Days:
                    // With days, 10:00 stays on the same date and 13:00 moves to the next
                    // midnight.
                    return dt.AddDays(0.5).Date;
                case DurationUnits.Hours:
                    // With hours, 9:29 becomes 9:00 and 9:31 becomes 10:00.
                    dt = dt.AddHours(0.5);
                    return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0);
                case DurationUnits.Minutes:
                    dt = dt.AddMinutes(0.5);
                    return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
                case DurationUnits.Months:
                    // With months, 15 days are added and the result is truncated to the first of
                    // the month, so 20 January becomes 1 February.
                    dt = dt.AddDays(15);
                    return new DateTime(dt.Year, dt.Month, 1);
                case DurationUnits.Weeks:
                    // With weeks, 3.5 days are added and the result moves back to the first day of
                    // the week set by the view's culture. Any other unit is returned unchanged.
                    return Util.GetFirstDayOfWeek(dt.AddDays(3.5),
                        (int)Project.View.CultureInfo.DateTimeFormat.FirstDayOfWeek);

            }
            return dt;
        }

        internal override BarType IdentifyBarType()
        {
            // The order of tests sets precedence: inactivity first, then an automatic task with no
            // duration, then group, then summary, then the task's own dates.
            if (Inactive)
            {
                if (Summary)
                {
                    return BarType.InactiveSummary;
                }
                else if (_start.HasValue && _finish.HasValue && _start.Value == _finish.Value)
                {
                    return BarType.InactiveMilestone;
                }
                else if (!_start.HasValue && !_finish.HasValue)
                {
                    return BarType.InactiveDurationOnly;
                }
                else
                {
                    return BarType.InactiveTask;
                }

            }
            if (Mode == TaskMode.Automatic && double.IsNaN(Duration))
            {
                return BarType.Undefined;
            }
            if (this is GroupTask)
            {
                return BarType.GroupTask;
            }

            if (Summary)
            {
                // A summary at level 0 is the project summary.
                if (OutlineLevel > 0)
                {
                    return BarType.SummaryTask;
                }
                else
                {
                    return BarType.ProjectSummary;
                }
            }


            if (_start != null && _finish != null)
            {
                // Equal start and finish make a milestone in either mode.
                if (_start.Value == _finish.Value)
                {
                    return BarType.Milestone;
                }
                if (Mode == TaskMode.Automatic)
                {
                    return BarType.AutoTask;
                }
                else
                {
                    return BarType.ManualTask;
                }
            }
            else
            {
                if (_start != null)
                {
                    return BarType.StartOnly;
                }
                else if (_finish != null)
                {
                    return BarType.FinishOnly;
                }
                else if (!double.IsNaN(_duration))
                {
                    // A task with only a duration is a milestone when that duration is zero. With
                    // no dates and no duration the type is Undefined.
                    if (_duration == 0)
                    {
                        return BarType.DurationOnlyMilestone;
                    }
                    else
                    {
                        return BarType.DurationOnly;
                    }
                }
            }
            return BarType.Undefined;
        }

        internal override BarStyle GetStyle(BarType bt)
        {
            BarStyle b = null;
            // Lookup order: the task's own styles (not for group or alias tasks), then the
            // project's styles, then a preset.
            if (!(this is GroupTask) && !(this is AliasTask))
            {
                b = BarStyles.Search(bt);
                if (b != null)
                {
                    return b;
                }
            }
            if (Project != null)
            {
                b = Project.BarStyles.Search(bt);
                if (b != null)
                {
                    return b;
                }
            }
            // The preset is cloned and added to the project's styles, so the next lookup for this
            // bar type finds it there.
            b = (BarStyle)Preset.GetBarStyle(bt).Clone();
            Project?.BarStyles.Add(b);
            return b;
        }

        internal override string GetDeadlineToolTip()
        {
            // A hidden bar has no tooltip.
            if (HideBar)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(Strings.Common.Deadline).Append(' ');
            // Deadline.Value is read without a check, so a task without a deadline throws
            // InvalidOperationException here.
            sb.Append(Deadline.Value.ToString(Project.View.Schedule.GetGridDateFormat(), Project.View.CultureInfo));
            sb.AppendLine();
            sb.Append(Strings.Common.Task).Append(' ');
            if (Name.Length > 0)
            {
                sb.Append(Name);
            }
            else
            {
                sb.Append(Strings.GanttView.UnnamedTaskBrief);
            }
            return sb.ToString();
        }

        internal override string GetToolTip()
        {
            if (HideBar)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            // A zero duration is labelled a milestone. NaN is not equal to 0, so a task with an
            // undefined duration is labelled a task.
            if (Duration != 0.0)
            {
                if (Summary)
                {
                    sb.Append(Strings.Common.SummaryTask).Append(' ');
                }
                else
                {
                    sb.Append(Strings.Common.Task).Append(' ');
                }
            }
            else
            {
                sb.Append(Strings.Common.Milestone).Append(' ');
            }
            if (Name.Length > 0)
            {
                sb.Append(Name);
            }
            else
            {
                sb.Append(Strings.GanttView.UnnamedTaskBrief);
            }
            // A milestone shows no start line, only its finish.
            if (Start != null && Duration != 0.0)
            {
                sb.AppendLine();
                sb.Append(Strings.Common.Start).Append(' ');
                sb.Append(Start.Value.ToString(Project.View.Schedule.GetGridDateFormat(), Project.View.CultureInfo));
            }
            if (Finish != null)
            {
                sb.AppendLine();
                sb.Append(Strings.Common.Finish).Append(' ');
                sb.Append(Finish.Value.ToString(Project.View.Schedule.GetGridDateFormat(), Project.View.CultureInfo));
            }
            if (!double.IsNaN(Duration) && Duration != 0)
            {
                sb.AppendLine();
                sb.Append(Strings.Common.Duration).Append(' ');
                // Formatted with up to four decimals: 2.5 prints as "2.5" and 3 as "3". The unit
                // text is appended right after the number.
                sb.Append(Duration.ToString("#0.####", Project.View.CultureInfo));
                sb.Append(Util.DurationUnitsToString(DurationUnits));
            }
            if (PercentComplete > 0)
            {
                sb.AppendLine();
                sb.Append(Strings.Common.Complete).Append(' ');
                sb.Append(Util.FormatPercent(PercentComplete, Project.View.CultureInfo));
            }
            if (Notes.Length > 0)
            {
                sb.AppendLine();
                sb.Append(Strings.Common.Notes).Append(' ');
                sb.Append(Notes);
            }
            return sb.ToString();
        }

        internal override void RejectChild(BaseTask task)
        {
            if (task != null)
            {
                // The child is removed and its parent cleared. This task stops being a summary
                // when its last child leaves, and then the summary dates up the chain are
                // refreshed.
                RemoveFromOutlineChildren(task);
                task.OutlineParent = null;
                if (OutlineChildren.Count == 0)
                {
                    // This clears only _summary. The Summary getter still reports true for group
                    // tasks, alias tasks and the project summary.
                    Summary = false;
                }
                UpdateSummaryTask();
            }
        }

        internal override void AdoptChild(BaseTask task)
        {
            // The task is first detached from any earlier parent, so it is never listed under two
            // parents.
            Task parent = task.OutlineParent;
            parent?.RejectChild(task);
            // An uninitialized task is only detached, not adopted.
            if (task.Initialized)
            {
                task.OutlineParent = this;
                if (!Summary)
                {
                    Summary = true;
                }
                // The insertion keeps the children in task-collection order.
                AddToOutlineChildren(task);
                // if there are any predecessors dependencies between this and task - kill this
                RemovePredcessorFromChild(this);
                // The summary dates are refreshed at once unless updating is suppressed.
                if (!UpdatingSuppressed)
                {
                    UpdateSummaryTask();
                }
                // The parent is expanded so that the new child is visible.
                IsCollapsed = false;
            }
        }

        internal override void UpdateSummaryTask()
        {
            if (Summary)
            {
                // The cached dates are recalculated from the children, the duration cache is made
                // stale, and the deadline is checked again.
                _summaryStartDate = DetermineSummaryStartDate();
                _summaryFinishDate = DetermineSummaryFinishDate();
                _summaryGridStartDate = DetermineSummaryGridStartDate();
                _summaryGridFinishDate = DetermineSummaryGridFinishDate();
                _summaryDuration = double.NaN;

                UpdateDeadlineErrorMessage();
            }
            // The update goes up through the raw _outlineParent field, so a parent not yet
            // resolved from its ID is not updated.
            if (_outlineParent != null)
            {
                _outlineParent.UpdateSummaryTask();
            }
        }

        internal bool Outdent()
        {
            // Tasks at level 1 already sit directly under the project summary and cannot be
            // outdented.
            if (OutlineLevel > 1)
            {
                Task prevParent = OutlineParent;
                // The following siblings become this task's children before it moves up, so they
                // stay below it in the same row order.
                AdoptNextSiblings(); // children go to New Level
                LevelUp();   // task finally goes to New Level
                // The former parent recalculates its inactive state now that it has fewer
                // children.
                prevParent.SetInactiveFromChildren();
                return true;
            }
            return false;
        }

        internal BaseTask Indent(BaseTask parent)
        {
            // The first child has no earlier sibling to move under, so it cannot be indented.
            int oldpos = OutlineIndex;
            if (oldpos > 0)
            {
                // If no parent is given, the previous sibling becomes the new parent.
                BaseTask newParent = parent ?? _outlineParent.OutlineChildren[oldpos - 1];
                TaskCollection tasks = Project.Tasks;
                int pos = tasks.InnerListIndexOf(this);
                if (pos > 0)
                {
                    // Walks back over uninitialized rows to the nearest initialized task above
                    // this one in the inner list.
                    Task t = tasks.OriginalList[pos - 1];
                    while (!t.Initialized && pos > 1)
                    {
                        pos--;
                        t = tasks.OriginalList[pos - 1];
                    }
                    // Indenting is allowed only when this task's level is not deeper than that
                    // preceding task's level, which keeps nesting to one step per indent.
                    if (newParent != null && t.Initialized && OutlineLevel <= t.OutlineLevel)
                    {
                        OutlineParent.RejectChild(this);
                        newParent.AdoptChild(this);
                        // Collapsed ancestors are expanded so the moved task stays visible.
                        if (AncestorIsCollapsed)
                        {
                            ExpandTree();
                        }
                        OutlineParent.SetInactiveFromChildren();
                        return newParent;
                    }
                }
            }
            return null;
        }

        internal override void RemoveChildren()
        {
            // remove child tasks from the task collection
            var children = OutlineChildren;
            TaskCollection tasks = Project.Tasks;
            // Children are processed from last to first, because RejectChild removes them from the
            // list being walked. Each subtree is emptied before its root is removed.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                BaseTask task = children[i];
                task.RemoveChildren();
                RejectChild(task);
                Task nt = task as Task;
                // A wrapper is resolved to its wrapped task, since that is the object stored in
                // the task collection.
                if (nt == null && task is TaskWrapper)
                {
                    nt = (task as TaskWrapper).WrappedTask;
                }
                tasks.Remove(nt);
            }
        }

        internal void SortChildren(IComparer<Task> comparer)
        {
            List<Task> childTasks = new List<Task>();
            var children = OutlineChildren;
            if (children.Count == 0)
            {
                return;
            }
            foreach (Task child in children)
            {
                // Each subtree is sorted first. The siblings are then sorted with the comparer and
                // handed to the collection as one range.
                child.SortChildren(comparer);
                childTasks.Add(child);
            }
            if (childTasks.Count > 0)
            {
                childTasks.Sort(comparer);
                Project.Tasks.SortRange(childTasks);
            }
        }

        /// <summary>
        /// Returns the largest collection index found in this task's subtree, which is the last row
        /// the subtree covers. A task at 3 with descendants at 4 and 7 gives 7.
        /// </summary>
        internal int GetFurthestChildIndexInTaskCollection()
        {
            var children = OutlineChildren;
            int index = Project.Tasks.IndexOf(this);
            foreach (Task child in children)
            {
                int idx = child.GetFurthestChildIndexInTaskCollection();
                index = Math.Max(index, idx);
            }
            return index;
        }

        internal TaskState CreateTaskState()
        {
            // A snapshot of the editable values, with cloned links. Outline position, split parts,
            // inactive state and styles are not captured.
            TaskState taskState = new TaskState();

            taskState.Name = Name;
            taskState.Notes = Notes;
            taskState.HideBar = HideBar;
            taskState.Deadline = Util.CloneNullable(Deadline);
            taskState.CalendarID = CalendarID;

            taskState.Mode = Mode;
            taskState.Duration = Duration;
            taskState.Start = Util.CloneNullable(Start);
            taskState.Finish = Util.CloneNullable(Finish);
            taskState.ConstraintType = ConstraintType;
            taskState.ConstraintDate = Util.CloneNullable(ConstraintDate);
            taskState.DurationUnits = DurationUnits;

            taskState.ReflectOnSummary = ReflectOnSummary;

            taskState.ReflectOnGroup = ReflectOnGroup;

            var predecessors = taskState.Predecessors;
            foreach (Predecessor pred in Predecessors)
            {
                predecessors.Add((Predecessor)((ICloneable)pred).Clone());
            }

            var resourceRefs = taskState.ResourceRefs;
            foreach (ResourceRef resourceRef in ResourceRefs)
            {
                resourceRefs.Add((ResourceRef)((ICloneable)resourceRef).Clone());
            }

            taskState.PercentComplete = PercentComplete;

            return taskState;
        }

        private void UpdateDeadlineErrorMessage()
        {
            // A message is set only when the finish is strictly after the deadline and the task
            // has a project.
            if (Finish.HasValue && Deadline.HasValue && Finish.Value > Deadline.Value && Project != null)
            {
                var control = Project.View;
                var str = Deadline.Value.ToString(control.Schedule.GetGridDateFormat(), control.CultureInfo);
                ErrorMessage = string.Format(Strings.GanttView.TaskGoesPastDeadline, str);
            }
        }

        private void NotifyInitialized()
        {
            // Puts the newly initialized task into the outline, then lets the view check its
            // current selection again.
            MergeNewChildIntoBranch();
            if (Project != null && Project.View != null)
            {
                Project.View.CheckSelectedTask();
            }
        }

        private void RebindGrid()
        {
            // Without a project nothing is rebound.
            Project?.RebindGrid();
        }

        private void UpdateManualFromStart(CustomCalendar calendar, Schedule schedule, bool honorPredecessors)
        {
            // With duration priority, a known duration drives the calculation: start plus duration
            // gives the finish, or finish minus duration gives the start. The duration is derived
            // from the dates only when it is undefined.
            if (Project.SchedulePriority == ScheduleConstraintPriority.Duration)
            {
                if (_start != null && !double.IsNaN(_duration))
                {
                    _finish = Util.GetFinish(calendar, schedule, _start.Value, CommonDuration, _durationUnits);
                }
                else if (_finish != null && !double.IsNaN(_duration))
                {
                    _start = Util.GetStart(calendar, schedule, _finish.Value, CommonDuration, _durationUnits);
                }
                else if (_start != null && _finish != null)
                {
                    AdjustParts(_start.Value, _finish.Value);
                    // The span is measured with the calendar and the suspensions are subtracted.
                    // Monday to Friday is 5 days, so with parts [2, 1, 2] the duration is 5 − 1 =
                    // 4.
                    _duration = Util.GetDuration(calendar, schedule, _durationUnits, _start.Value, _finish.Value) - SuspensionDuration;
                }
            }
            else
            {
                // With date priority, two known dates win and the duration is recalculated. Only
                // with one date does the duration place the other.
                if (_start != null && _finish != null)
                {
                    AdjustParts(_start.Value, _finish.Value);
                    _duration = Util.GetDuration(calendar, schedule, _durationUnits, _start.Value, _finish.Value) - SuspensionDuration;
                }
                else if (_start != null && !double.IsNaN(_duration))
                {
                    _finish = Util.GetFinish(calendar, schedule, _start.Value, CommonDuration, _durationUnits);
                }
                else if (_finish != null && !double.IsNaN(_duration))
                {
                    _start = Util.GetStart(calendar, schedule, _finish.Value, CommonDuration, _durationUnits);
                }
            }

            // Manual tasks are never moved by their links. A link conflict only sets an error
            // message.
            if (honorPredecessors)
            {
                Task startTask = null;
                Task finishTask = null;
                // The reported task is the last link that produced a date, which need not be the
                // link that gave the latest date.
                DateTime? startFromPreds = CalcStartFromPredecessors(schedule, out startTask);
                DateTime? finishFromPreds = CalcFinishFromPredecessors(schedule, out finishTask);
                // There is a conflict when the start is before the start implied by the
                // predecessors, or the finish is before the implied finish. It is not reported
                // when this task or the reported predecessor is inactive.
                if ((_start != null && startFromPreds != null && _start.Value < startFromPreds.Value && startTask != null && !startTask.Inactive && !Inactive) ||
                    (_finish != null && finishFromPreds != null && _finish.Value < finishFromPreds.Value && finishTask != null && !finishTask.Inactive && !Inactive))
                {
                    ErrorMessage = Strings.GanttView.LinkConflictError;
                }
            }
        }

        private void UpdateManualFromFinish(CustomCalendar calendar, Schedule schedule, bool honorPredecessors)
        {
            // Backward-scheduling mirror of UpdateManualFromStart: with duration priority a known
            // finish drives the start first.
            if (Project.SchedulePriority == ScheduleConstraintPriority.Duration)
            {
                if (_finish != null && !double.IsNaN(_duration))
                {
                    _start = Util.GetStart(calendar, schedule, _finish.Value, CommonDuration, _durationUnits);
                }
                else if (_start != null && !double.IsNaN(_duration))
                {
                    _finish = Util.GetFinish(calendar, schedule, _start.Value, CommonDuration, _durationUnits);
                }
                else if (_start != null && _finish != null)
                {
                    AdjustParts(_start.Value, _finish.Value);
                    _duration = Util.GetDuration(calendar, schedule, _durationUnits, _start.Value, _finish.Value) - SuspensionDuration;
                }
            }
            else
            {
                // With date priority, two known dates again fix the duration.
                if (_start != null && _finish != null)
                {
                    AdjustParts(_start.Value, _finish.Value);
                    _duration = Util.GetDuration(calendar, schedule, _durationUnits, _start.Value, _finish.Value) - SuspensionDuration;
                }
                else if (_finish != null && !double.IsNaN(_duration))
                {
                    _start = Util.GetStart(calendar, schedule, _finish.Value, CommonDuration, _durationUnits);
                }
                else if (_start != null && !double.IsNaN(_duration))
                {
                    _finish = Util.GetFinish(calendar, schedule, _start.Value, CommonDuration, _durationUnits);
                }
            }

            if (honorPredecessors)
            {
                Task startTask = null;
                Task finishTask = null;
                DateTime? startFromSucc = CalcStartFromSuccessors(schedule, out startTask);
                DateTime? finishFromSucc = CalcFinishFromSuccessors(schedule, out finishTask);
                // Conflicts here are dates later than the successors allow. Only the successor's
                // inactive state is checked, not this task's.
                if ((_start != null && startFromSucc != null && _start.Value > startFromSucc.Value && startTask != null && !startTask.Inactive) ||
                    (_finish != null && finishFromSucc != null && _finish.Value > finishFromSucc.Value && finishTask != null && !finishTask.Inactive))
                {
                    ErrorMessage = Strings.GanttView.LinkConflictError;
                }
            }
        }

        private void UpdateAutoFromStart(CustomCalendar calendar, Schedule schedule, bool honorPredecessors)
        {
            // The start is taken from the first source available: the predecessor-implied start, a
            // StartNoEarlierThan date, a start back-calculated from a FinishNoEarlierThan date, or
            // the project start.
            DateTime? startFromPreds = honorPredecessors ? CalcStartFromPredecessors(schedule) : null;
            DateTime start;
            if (startFromPreds != null)
            {
                start = startFromPreds.Value;
            }
            else if (_constraintType == ConstraintType.StartNoEarlierThan && _constraintDate != null)
            {
                start = _constraintDate.Value;
            }
            else if (_constraintType == ConstraintType.FinishNoEarlierThan && _constraintDate != null && !double.IsNaN(_duration))
            {
                start = Util.GetStart(calendar, schedule, _constraintDate.Value, _duration, _durationUnits);
            }
            else
            {
                start = Project.GetProjectStartDate();
            }

            // A violated start constraint overrides the candidate. If it pulls the start before
            // what the predecessors require, a conflict is recorded.
            DateTime? constraintStart = UpdateConstrainedStart(start);
            if (constraintStart != null)
            {
                if (startFromPreds != null && constraintStart.Value < startFromPreds.Value)
                {
                    ErrorMessage = Strings.GanttView.ConstraintLinkError;
                }
                start = constraintStart.Value;
            }
            _start = start;
            _finish = null;
            if (!double.IsNaN(_duration))
            {
                // The finish follows from the start and CommonDuration, so suspensions lengthen
                // the bar.
                _finish = Util.GetFinish(calendar, schedule, _start.Value, CommonDuration, _durationUnits);
                bool prevPass = false;
                // Finish-type links can push the finish further out, and a finish constraint can
                // then move it again.
                DateTime? endFromPreds = honorPredecessors ? CalcFinishFromPredecessors(schedule) : null;
                if (endFromPreds != null)
                {
                    _finish = endFromPreds;
                    prevPass = true;
                }
                DateTime? constrainedFinish = UpdateConstrainedFinish(_finish.Value);
                if (constrainedFinish != null)
                {
                    if (startFromPreds != null || endFromPreds != null)
                    {
                        if (constrainedFinish.Value < _finish)
                        {
                            ErrorMessage = Strings.GanttView.ConstraintLinkError;
                        }
                    }
                    _finish = constrainedFinish;
                    prevPass = true;
                }
                // If the finish moved, the start is back-calculated from it. A start constraint is
                // applied once more, and when it moves the start the finish is recalculated, so
                // the start constraint has the last word.
                if (prevPass)
                {
                    _start = Util.GetStart(calendar, schedule, _finish.Value, _duration, _durationUnits);
                    constraintStart = UpdateConstrainedStart(_start.Value);
                    if (constraintStart != null)
                    {
                        if (constraintStart.Value < _start)
                        {
                            ErrorMessage = Strings.GanttView.ConstraintLinkError;
                        }
                        _start = constraintStart;
                        _finish = Util.GetFinish(calendar, schedule, _start.Value, CommonDuration, _durationUnits);
                    }
                }
            }
        }

        private void UpdateAutoFromFinish(CustomCalendar calendar, Schedule schedule, bool honorPredecessors)
        {
            // Backward mirror: the finish is taken from the first source available, namely
            // successor links, a FinishNoLaterThan date, a finish calculated from a
            // StartNoLaterThan date, or the project finish.
            DateTime? finishFromSucc = honorPredecessors ? CalcFinishFromSuccessors(schedule) : null;
            DateTime finish;
            if (finishFromSucc != null)
            {
                finish = finishFromSucc.Value;
            }
            else if (_constraintType == ConstraintType.FinishNoLaterThan && _constraintDate != null)
            {
                finish = _constraintDate.Value;
            }
            else if (_constraintType == ConstraintType.StartNoLaterThan && _constraintDate != null && !double.IsNaN(_duration))
            {
                finish = Util.GetFinish(calendar, schedule, _constraintDate.Value,
                    CommonDuration, _durationUnits);
            }
            else
            {
                finish = Project.GetProjectFinishDate();
            }
            var deadline = Deadline;
            // A deadline earlier than the candidate finish pulls the finish back to the deadline,
            // before any constraint is applied.
            if (deadline.HasValue && finish > deadline.Value)
            {
                finish = deadline.Value;
            }

            // A finish constraint that pushes the finish past what the successors allow records a
            // conflict.
            DateTime? constraintFinish = UpdateConstrainedFinish(finish);
            if (constraintFinish != null)
            {
                if (finishFromSucc != null && constraintFinish.Value > finishFromSucc.Value)
                {
                    ErrorMessage = Strings.GanttView.ConstraintLinkError;
                }
                finish = constraintFinish.Value;
            }
            _finish = finish;
            _start = null;
            if (!double.IsNaN(_duration))
            {
                // The start is back-calculated from the finish with CommonDuration. Successor
                // links and then a start constraint can move it.
                _start = Util.GetStart(calendar, schedule, _finish.Value, CommonDuration, _durationUnits);
                bool prevPass = false;
                DateTime? startFromSucc = honorPredecessors ? CalcStartFromSuccessors(schedule) : null;
                if (startFromSucc != null)
                {
                    _start = startFromSucc;
                    prevPass = true;
                }
                DateTime? constrainedStart = UpdateConstrainedStart(_start.Value);
                if (constrainedStart != null)
                {
                    if (startFromSucc != null || finishFromSucc != null)
                    {
                        if (constrainedStart.Value > _start)
                        {
                            ErrorMessage = Strings.GanttView.ConstraintLinkError;
                        }
                    }
                    _start = constrainedStart;
                    prevPass = true;
                }
                // If the start moved, the finish is recalculated forward. A finish constraint can
                // still move it, and then the start is back-calculated again, so the finish
                // constraint has the last word.
                if (prevPass)
                {
                    _finish = Util.GetFinish(calendar, schedule, _start.Value, CommonDuration, _durationUnits);
                    constraintFinish = UpdateConstrainedFinish(_finish.Value);
                    if (constraintFinish != null)
                    {
                        if (constraintFinish.Value > _finish.Value)
                        {
                            ErrorMessage = Strings.GanttView.ConstraintLinkError;
                        }
                        _finish = constraintFinish;
                        _start = Util.GetStart(calendar, schedule, _finish.Value, CommonDuration, _durationUnits);
                    }
                }
            }
        }

        private DateTime? UpdateConstrainedStart(DateTime start)
        {
            DateTime? constraintStart = null;
            if (_constraintDate != null)
            {
                // Returns the constraint date only when the given start breaks a start-type
                // constraint, and null otherwise. With StartNoEarlierThan 5 March, a start of 3
                // March returns 5 March. MustStartOn returns its date for any different start.
                if ((_constraintType == ConstraintType.StartNoLaterThan && start > _constraintDate.Value) ||
                    (_constraintType == ConstraintType.StartNoEarlierThan && start < _constraintDate.Value) ||
                    (_constraintType == ConstraintType.MustStartOn && start != _constraintDate.Value))
                {
                    constraintStart = _constraintDate;
                }
            }
            return constraintStart;
        }

        private DateTime? UpdateConstrainedFinish(DateTime finish)
        {
            DateTime? constraintFinish = null;
            if (_constraintDate != null)
            {
                // Finish counterpart of UpdateConstrainedStart. Start-type constraints are ignored
                // here.
                if ((_constraintType == ConstraintType.FinishNoLaterThan && finish > _constraintDate.Value) ||
                    (_constraintType == ConstraintType.FinishNoEarlierThan && finish < _constraintDate.Value) ||
                    (_constraintType == ConstraintType.MustFinishOn && finish != _constraintDate.Value))
                {
                    constraintFinish = _constraintDate;
                }
            }
            return constraintFinish;
        }

        private bool CheckPredecessors()
        {
            foreach (Predecessor pred in Predecessors)
            {
                Task predTask = pred.PredecessorTask;
                // A predecessor that cannot be found is ignored. Only a dirty one blocks
                // scheduling.
                if (predTask != null && predTask.Dirty)
                {
                    return false;
                }
            }
            return true;
        }

        private bool CheckSuccessors()
        {
            int nid = ID;
            foreach (Task task in Project.Tasks)
            {
                // Scheduling is blocked while any dirty task has a link pointing at this task.
                if (task.Dirty && task.ID != nid && task.Predecessors.Count > 0)
                {
                    foreach (Predecessor pred in task.Predecessors)
                    {
                        if (pred.PredecessorTaskID == nid)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private DateTime? CalcStartFromPredecessors(Schedule schedule)
        {
            Task t;
            return CalcStartFromPredecessors(schedule, Predecessors, out t);
        }

        private DateTime? CalcStartFromPredecessors(Schedule schedule, out Task predTask)
        {
            return CalcStartFromPredecessors(schedule, Predecessors, out predTask);
        }

        internal DateTime? CalcStartFromPredecessors(Schedule schedule, IEnumerable predecessors)
        {
            Task t;
            return CalcStartFromPredecessors(schedule, predecessors, out t);
        }

        /// <summary>
        /// Returns the latest start required by finish-to-start and start-to-start links.
        /// Finish-type links are ignored here, and null means no link gave a date.
        /// </summary>
        internal DateTime? CalcStartFromPredecessors(Schedule schedule, IEnumerable predecessors, out Task predTask)
        {
            DateTime? startFromPreds = null;
            predTask = null;
            foreach (Predecessor pred in predecessors)
            {
                DateTime? startDate = null;
                if (pred.PredecessorType == PredecessorType.FinishToStart)
                {
                    Task pt = pred.GetPredecessorTask(this);
                    System.Diagnostics.Debug.Assert(pt != null);
                    if (pt != null && pt.Finish != null)
                    {
                        // A finish-to-start link starts from the predecessor's finish, moved by
                        // the lag.
                        startDate = Util.AddLag(pt, schedule, pt.Finish.Value, pred.Lag);
                        if (startDate != null)
                        {
                            // IncWorkingMinutes is called until one working minute of this task's
                            // calendar has been used up, with at most 30000 calls. Only when that
                            // happens does the start become the resulting time minus one minute;
                            // otherwise the lag-adjusted date stays.
                            int workMin = 1;
                            DateTime dt = startDate.Value;
                            for (int i = 0; workMin > 0 && i < 30000; i++)
                            {
                                Util.IncWorkingMinutes(ref dt, ref workMin, Calendar, schedule);
                            }
                            if (workMin == 0)
                            {
                                startDate = dt.AddMinutes(-1);
                            }
                        }
                        predTask = pt;
                    }
                }
                else if (pred.PredecessorType == PredecessorType.StartToStart)
                {
                    Task pt = pred.GetPredecessorTask(this);
                    System.Diagnostics.Debug.Assert(pt != null);
                    if (pt != null && pt.Start != null)
                    {
                        startDate = Util.AddLag(pt, schedule, pt.Start.Value, pred.Lag);
                        predTask = pt;
                    }
                }
                if (startDate != null)
                {
                    // The latest date over all links wins, because every link must be satisfied.
                    if (startFromPreds == null || startDate.Value > startFromPreds.Value)
                    {
                        startFromPreds = startDate;
                    }
                }
            }
            return startFromPreds;
        }

        private DateTime? CalcStartFromSuccessors(Schedule schedule)
        {
            Task t;
            return CalcStartFromSuccessors(schedule, out t);
        }

        private DateTime? CalcStartFromSuccessors(Schedule schedule, out Task succTask)
        {
            // Returns the earliest start allowed by successors' start-to-start and start-to-finish
            // links to this task, with each lag subtracted.
            DateTime? startFromSucc = null;
            succTask = null;
            int nid = ID;
            foreach (Task task in Project.Tasks)
            {
                if (task.ID != nid && task.Predecessors.Count > 0)
                {
                    foreach (Predecessor pred in task.Predecessors)
                    {
                        if (pred.PredecessorTaskID == nid)
                        {
                            DateTime? startDate = null;
                            if (pred.PredecessorType == PredecessorType.StartToStart)
                            {
                                if (task.Start != null)
                                {
                                    startDate = Util.AddLag(this, schedule, task.Start.Value, -pred.Lag);
                                    succTask = task;
                                }
                            }
                            else if (pred.PredecessorType == PredecessorType.StartToFinish)
                            {
                                if (task.Finish != null)
                                {
                                    startDate = Util.AddLag(this, schedule, task.Finish.Value, -pred.Lag);
                                    succTask = task;
                                }
                            }
                            if (startDate != null)
                            {
                                if (startFromSucc == null || startDate.Value < startFromSucc.Value)
                                {
                                    startFromSucc = startDate;
                                }
                            }
                            // Only the first link from each successor to this task is read.
                            break;
                        }
                    }
                }
            }
            return startFromSucc;
        }

        private DateTime? CalcFinishFromPredecessors(Schedule schedule)
        {
            Task t;
            return CalcFinishFromPredecessors(schedule, Predecessors, out t);
        }

        private DateTime? CalcFinishFromPredecessors(Schedule schedule, out Task predTask)
        {
            return CalcFinishFromPredecessors(schedule, Predecessors, out predTask);
        }

        internal DateTime? CalcFinishFromPredecessors(Schedule schedule, IEnumerable predecessors)
        {
            Task t;
            return CalcFinishFromPredecessors(schedule, predecessors, out t);
        }

        internal DateTime? CalcFinishFromPredecessors(Schedule schedule, IEnumerable predecessors, out Task predTask)
        {
            // Returns the latest finish required by finish-to-finish and start-to-finish links.
            DateTime? endFromPreds = null;
            predTask = null;
            foreach (Predecessor pred in predecessors)
            {
                DateTime? finishDate = null;
                if (pred.PredecessorType == PredecessorType.FinishToFinish)
                {
                    Task pt = pred.GetPredecessorTask(this);
                    System.Diagnostics.Debug.Assert(pt != null);
                    if (pt != null && pt.Finish != null)
                    {
                        finishDate = Util.AddLag(pt, schedule, pt.Finish.Value, pred.Lag);
                        predTask = pt;
                    }
                }
                else if (pred.PredecessorType == PredecessorType.StartToFinish)
                {
                    Task pt = pred.GetPredecessorTask(this);
                    System.Diagnostics.Debug.Assert(pt != null);
                    if (pt != null && pt.Start != null)
                    {
                        finishDate = Util.AddLag(pt, schedule, pt.Start.Value, pred.Lag);
                        predTask = pt;
                    }
                }
                if (finishDate != null)
                {
                    if (endFromPreds == null || finishDate.Value > endFromPreds.Value)
                    {
                        endFromPreds = finishDate;
                    }
                }
            }
            return endFromPreds;
        }

        private DateTime? CalcFinishFromSuccessors(Schedule schedule)
        {
            Task t;
            return CalcFinishFromSuccessors(schedule, out t);
        }

        private DateTime? CalcFinishFromSuccessors(Schedule schedule, out Task succTask)
        {
            // Returns the earliest finish allowed by successors' finish-to-start and
            // finish-to-finish links to this task, with each lag subtracted and the first link per
            // successor used.
            DateTime? endFromSucc = null;
            succTask = null;
            int nid = ID;
            foreach (Task task in Project.Tasks)
            {
                if (task.ID != nid && task.Predecessors.Count > 0)
                {
                    foreach (Predecessor pred in task.Predecessors)
                    {
                        if (pred.PredecessorTaskID == nid)
                        {
                            DateTime? finishDate = null;
                            if (pred.PredecessorType == PredecessorType.FinishToStart)
                            {
                                if (task.Start != null)
                                {
                                    finishDate = Util.AddLag(this, schedule, task.Start.Value, -pred.Lag);
                                    succTask = task;
                                }
                            }
                            else if (pred.PredecessorType == PredecessorType.FinishToFinish)
                            {
                                if (task.Finish != null)
                                {
                                    finishDate = Util.AddLag(this, schedule, task.Finish.Value, -pred.Lag);
                                    succTask = task;
                                }
                            }
                            if (finishDate != null)
                            {
                                if (endFromSucc == null || finishDate.Value < endFromSucc.Value)
                                {
                                    endFromSucc = finishDate;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            return endFromSucc;
        }

        private void AdoptNextSiblings()
        {
            // The sibling list is copied before any move, because each RejectChild changes the
            // parent's child indexes.
            List<BaseTask> next = GetNextSiblings();
            Task parent = OutlineParent;
            for (int i = 0; i < next.Count; i++)
            {
                BaseTask child = next[i];
                parent.RejectChild(child);
                AdoptChild(child);
            }
        }

        private List<BaseTask> GetNextSiblings()
        {
            List<BaseTask> next = new List<BaseTask>();
            Task parent = OutlineParent;
            if (parent != null)
            {
                var children = parent.OutlineChildren;
                for (int i = OutlineIndex + 1; i < children.Count; i++)
                {
                    next.Add(children[i]);
                }
            }
            return next;
        }

        private void LevelUp()
        {
            // Needs a grandparent. Outdent calls this only for tasks at level 2 or deeper.
            Task parent = OutlineParent;
            Task newParent = parent.OutlineParent;
            parent.RejectChild(this);
            newParent.AdoptChild(this);
        }

        private void MergeNewChildIntoBranch()
        {
            // Only a parentless task that is neither a group task nor the project summary is
            // placed. The placement is skipped while the collection is resetting.
            if (!(this is GroupTask) && OutlineParent == null && Project != null && this != Project.ProjectSummary)
            {
                TaskCollection tasks = Project.Tasks;
                if (tasks.Resetting)
                {
                    return;
                }
                // The parent is chosen from the task's position in the inner list, and its
                // ancestors are then expanded so the task is visible.
                tasks.FindFutureOutlineParent(tasks.InnerListIndexOf(this)).AdoptChild(this);
                ExpandTree();
            }
        }

        private DateTime? DetermineSummaryStartDate()
        {
            DateTime? start = null;
            foreach (BaseTask task in OutlineChildren)
            {
                // In design mode, children that are not attached to a project are ignored.
                if (task.Project == null && Project != null && Project.View.IsDesignMode)
                {
                    continue;
                }
                // Inactive children are left out unless the summary itself is inactive. In that
                // case all children count, so an inactive summary still has an extent.
                if (!task.Inactive || Inactive)
                {
                    // A child without a start contributes its timescale start date instead. The
                    // earliest date wins.
                    DateTime? date = task.Start != null ? task.Start : task.GetTimescaleStartDate();
                    if (date != null)
                    {
                        if (start == null || start.Value > date.Value)
                        {
                            start = date.Value;
                        }
                    }
                }
            }
            return start;
        }

        private DateTime? DetermineSummaryFinishDate()
        {
            DateTime? finish = null;
            foreach (BaseTask task in OutlineChildren)
            {
                if (task.Project == null && Project != null && Project.View.IsDesignMode)
                {
                    continue;
                }
                if (!task.Inactive || Inactive)
                {
                    // A child without a finish contributes its timescale finish. The latest date
                    // wins.
                    DateTime? date = task.Finish != null ? task.Finish : task.GetTimescaleFinishDate();
                    if (date != null)
                    {
                        if (finish == null || finish.Value < date.Value)
                        {
                            finish = date.Value;
                        }
                    }
                }
            }
            return finish;
        }

        private DateTime? DetermineSummaryGridStartDate()
        {
            DateTime? start = null;
            foreach (BaseTask task in OutlineChildren)
            {
                if (task.Project == null && Project != null && Project.View.IsDesignMode)
                {
                    continue;
                }
                if (!task.Inactive || Inactive)
                {
                    // Uses the children's grid dates, so nested summaries pass up their own grid
                    // dates.
                    DateTime? date = task.GridStart != null ? task.GridStart : task.GetTimescaleGridStartDate();
                    if (date != null)
                    {
                        if (start == null || start.Value > date.Value)
                        {
                            start = date.Value;
                        }
                    }
                }
            }
            return start;
        }

        private DateTime? DetermineSummaryGridFinishDate()
        {
            DateTime? finish = null;
            foreach (BaseTask task in OutlineChildren)
            {
                if (task.Project == null && Project != null && Project.View.IsDesignMode)
                {
                    continue;
                }
                if (!task.Inactive || Inactive)
                {
                    DateTime? date = task.GridFinish != null ? task.GridFinish : task.GetTimescaleGridFinishDate();
                    if (date != null)
                    {
                        if (finish == null || finish.Value < date.Value)
                        {
                            finish = date.Value;
                        }
                    }
                }
            }
            return finish;
        }

        private double DetermineSummaryGridDuration()
        {
            // The span between the grid dates is measured with the task's calendar. The result is
            // NaN without both dates or a project.
            if (GridStart != null && GridFinish != null && Project != null)
            {
                return Util.GetDuration(Calendar, Project.View.Schedule, _durationUnits, GridStart.Value, GridFinish.Value);
            }
            return double.NaN;
        }

        private double DetermineSummaryDuration()
        {
            if (Start != null && Finish != null && Project != null)
            {
                return Util.GetDuration(Calendar, Project.View.Schedule, _durationUnits, Start.Value, Finish.Value);
            }
            return double.NaN;
        }

        private void AddToOutlineChildren(BaseTask child)
        {
            // A child already in the list is not added again.
            if (OutlineChildren.Contains(child))
            {
                return;
            }

            // Wrappers are resolved to their wrapped task, because only that task has a position
            // in the task collection.
            Task realTask = child as Task;
            if (realTask == null && child is TaskWrapper)
                realTask = ((TaskWrapper)child).WrappedTask;
            else if (realTask is AliasTask)
                realTask = ((AliasTask)child).SourceTask;

            // Plain tasks are positioned by their inner-list index, and wrappers by their index in
            // the collection's visible order.
            int idx = IndexToInsert(realTask, child is Task);
            OutlineChildren.Insert(idx, child);
        }

        private void RemoveFromOutlineChildren(BaseTask child)
        {
            OutlineChildren.Remove(child);
        }

        private int IndexToInsert(Task task, bool getFromOriginal)
        {
            int taskIdx = getFromOriginal
                ? Project.Tasks.InnerListIndexOf(task)
                : Project.Tasks.IndexOf(task);
            // Scans the children from last to first and inserts after the first one that comes
            // before the new task. With children at indexes 2, 5 and 9 and a new task at 7, the
            // result is position 2. If none come before it, the result is 0.
            for (int i = OutlineChildren.Count - 1; i >= 0; i--)
            {
                BaseTask b = OutlineChildren[i];
                Task child = b as Task;
                if (child == null && b is TaskWrapper)
                {
                    child = ((TaskWrapper)b).WrappedTask;
                }
                int childIdx = getFromOriginal
                    ? Project.Tasks.InnerListIndexOf(child)
                    : Project.Tasks.IndexOf(child);
                if (taskIdx > childIdx)
                {
                    return i + 1;
                }
            }
            return 0;
        }

        private void ExpandTree()
        {
            Task p = OutlineParent;
            // Expands collapsed ancestors one level at a time, going up until none is collapsed or
            // the root is passed.
            while (AncestorIsCollapsed)
            {
                p.IsCollapsed = false;
                p = p.OutlineParent;
                if (p == null)
                    break;
            }
        }

        private void SetChildrenPercentComplete(double demandPercent)
        {
            // Only active children receive a share of the completion.
            List<BaseTask> children = new List<BaseTask>();
            foreach (BaseTask task in OutlineChildren)
            {
                if (!task.Inactive)
                {
                    children.Add(task);
                }
            }
            int length = children.Count;
            double epsilon = 0.0001;
            DateTime?[] starts = new DateTime?[length];
            DateTime?[] finishes = new DateTime?[length];
            double[] durs = new double[length];

            double maxDuration = 0;
            // For each child the start, the duration in days and the resulting finish are computed
            // once. maxDuration is the total work to be split.
            for (int i = 0; i < length; i++)
            {
                BaseTask child = children[i];
                starts[i] = child.GetTimescaleStartDate();
                durs[i] = child.GetDurationInDays();
                finishes[i] = Util.GetFinish(Calendar, Project.View.Schedule, starts[i].Value, durs[i], DurationUnits.Days);
                maxDuration += durs[i];
            }

            // binary search
            double min_dur = 0;
            // A bisection over the time elapsed from the summary's start finds the point by which
            // the requested share of the children's work is done. Each child counts fully if it
            // has finished by then, partly if it has started, and not at all otherwise.
            double max_dur = GetDurationInDays();
            while (min_dur < max_dur - 0.000001)
            {
                double mid = (min_dur + max_dur) / 2;
                DateTime finish = Util.GetFinish(Calendar,
                    Project.View.Schedule,
                    Start.Value,
                    mid,
                    DurationUnits.Days);
                double total = 0;
                double[] durations = new double[length];
                for (int i = 0; i < length; i++)
                {
                    BaseTask child = children[i];
                    double childDur = durs[i];
                    if (finishes[i] != null && finish >= finishes[i].Value)
                    {
                        total += childDur;
                        durations[i] = childDur;
                    }
                    else if (starts[i] != null && finish > starts[i].Value)
                    {
                        double diff = Util.GetDuration(child.Calendar,
                            child.Project.View.Schedule, DurationUnits.Days,
                            starts[i].Value, finish);
                        if (diff < childDur)
                        {
                            total += diff;
                            durations[i] = diff;
                        }
                    }
                }
                double process = total / maxDuration;
                // A match within 0.0001 sets each child's completion to its share, rounded to two
                // decimals. With two back-to-back 4-day children and 50% requested, the first
                // child gets 100% and the second 0.
                if (Math.Abs(process - demandPercent) < epsilon)
                {
                    for (int i = 0; i < length; i++)
                    {
                        BaseTask child = children[i];
                        if (durations[i] == 0)
                        {
                            child.PercentComplete = 0;
                        }
                        else
                        {
                            // Assigning a child's PercentComplete recurses into that child's own
                            // children.
                            child.PercentComplete = Math.Round(durations[i] / durs[i] * 100.0) / 100.0;
                        }
                    }
                    break;
                }
                else if (process > demandPercent)
                {
                    max_dur = mid;
                }
                else
                {
                    min_dur = mid;
                }
            }
        }

        private void SetInactive(bool value)
        {
            // In design mode a task that has started cannot be made inactive. A message is shown
            // and its children are left as they are.
            if (Project != null && Project.View.IsDesignMode && PercentComplete > 0 && value == true)
            {
                MessageBox.Show(Project.View, Strings.GanttView.CannotInactivateTask);
                return;
            }
            // The field is set directly for this task and every descendant, without notifications
            // at the child levels.
            _inactive = value;
            foreach (Task task in OutlineChildren)
            {
                task.SetInactive(value);
            }
        }

        private void SetInactiveFromChildren()
        {
            // A parent is inactive only when it has children and all of them are inactive, so a
            // parent without children is active.
            bool inactive = OutlineChildren.Count > 0;
            foreach (Task child in OutlineChildren)
                inactive &= child.Inactive;

            // A change is passed further up the chain and raised. When nothing changes,
            // propagation stops here.
            if (Inactive != inactive)
            {
                _inactive = inactive;
                OutlineParent?.SetInactiveFromChildren();
                RaisePropertyChanged(nameof(Inactive));
            }
        }

        #endregion internal methods

        #region ICustomTypeDescriptor members

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            // Attributes are taken from BaseTask, not from Task.
            return TypeDescriptor.GetAttributes(typeof(BaseTask));
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(typeof(Task));
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(typeof(Task));
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(typeof(Task));
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(typeof(Task));
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(typeof(Task));
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(typeof(Task), editorBaseType);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(typeof(Task), attributes);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(typeof(Task));
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            // The descriptors are read for the Task type rather than this instance, so reading
            // them does not call back into this method.
            PropertyDescriptorCollection d = TypeDescriptor.GetProperties(typeof(Task));
            List<PropertyDescriptor> lst = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor pr in d)
            {
                // Filtering happens only in design mode: the excluded names are hidden, and the
                // project summary also hides Predecessors. Outside design mode every property is
                // kept, and the attributes argument is not used.
                if (Project is null
                         || (Project.View is null)
                         || (Project.View.IsDesignMode == false)
                         || ((Array.Exists(_excludedProperties, s => s.Equals(pr.Name)) == false)
                            && (Project.ProjectSummary != this || pr.Name != nameof(Predecessors))))
                {
                    lst.Add(pr);
                }
            }

            // Outside design mode, each custom field column with a descriptor adds it as an extra
            // property, so bindings can read custom fields through the task.
            if (this.Project != null && this.Project.View != null && !this.Project.View.IsDesignMode)
            {
                foreach (var column in Project.View.Columns)
                {
                    if (column is CustomFieldColumn && ((CustomFieldColumn)column).PropertyDescriptor != null)
                    {
                        lst.Add(((CustomFieldColumn)column).PropertyDescriptor);
                    }
                }
            }

            return new PropertyDescriptorCollection(lst.ToArray());
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            // Same list as the filtered overload.
            return ((ICustomTypeDescriptor)this).GetProperties(null);
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every property belongs to this task.
            return this;
        }

        #endregion ICustomTypeDescriptor members

        #region ITypeDescriptorContext members

        /// <summary>
        /// The context has no container and no services. The change callbacks do nothing, and a
        /// change is always allowed.
        /// </summary>
        IContainer ITypeDescriptorContext.Container => null;

        /// <summary>
        /// The task is its own instance in this context.
        /// </summary>
        object ITypeDescriptorContext.Instance => this;

        void ITypeDescriptorContext.OnComponentChanged()
        {
        }

        bool ITypeDescriptorContext.OnComponentChanging()
        {
            return true;
        }

        /// <summary>
        /// Reports the Task type's default property.
        /// </summary>
        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor => TypeDescriptor.GetDefaultProperty(typeof(Task));

        object IServiceProvider.GetService(Type serviceType)
        {
            return null;
        }

        #endregion ITypeDescriptorContext members
    }
}
