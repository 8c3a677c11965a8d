/*
 * Models one schedule task in a Gantt project: its name, scheduling mode, dates, duration,
 * constraints, links to other tasks, split parts and place in the outline tree, plus XML
 * persistence and the property surface seen by designers and the grid. Setters behave differently
 * for manual and auto tasks and depending on UpdatingSuppressed. An outside edit of start, finish
 * or duration clears whichever value conflicts, so that Reschedule can later derive it again.
 * Reschedule picks a forward or backward path from the project's ScheduleFrom setting and applies
 * predecessor links, successor links and constraint dates, reporting conflicts through
 * ErrorMessage. Summary tasks take their dates, duration and progress from their outline children,
 * and UpdateSummaryTask carries those changes up the parent chain. Most writes set Initialized,
 * and when that flag turns true the task is merged into the outline.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Reflection;
using System.Windows.Controls;
using BELVIVAN.GanttView;
using BELVIVAN.Localization;
using C1.Schedule.Localization;
using System.Collections.ObjectModel;

namespace C1.GanttView
{
  /// <summary>
  /// Represents a task in a schedule project.
  /// </summary>
  public class Task: BaseTask, ICustomTypeDescriptor, ITypeDescriptorContext, IServiceProvider
  {
    #region Data Members

    /// <summary>
    /// Read directly by SetInactive and SetInactiveFromChildren, so those paths can change it
    /// without the cascade and parent recalculation that the Inactive setter performs.
    /// </summary>
    internal bool _inactive;
    /// <summary>
    /// An attached calendar object. When it is set, it takes precedence over _calendarID in both
    /// CalendarID and Calendar.
    /// </summary>
    private CustomCalendar _calendar;
    private string _name = string.Empty;
    private TaskMode _mode = TaskMode.Manual;
    /// <summary>
    /// -1 means that no custom calendar is assigned.
    /// </summary>
    private int _calendarID = -1;
    private DateTime? _start;
    private DateTime? _finish;
    /// <summary>
    /// NaN means that no duration is defined yet. Reschedule, the Grid setters and
    /// ShouldSerializeDuration all test for NaN rather than zero, because zero is a valid milestone
    /// duration.
    /// </summary>
    private double _duration = double.NaN;
    /// <summary>
    /// Cached duration of a summary task. It is reset to NaN by Reschedule, UpdateSummaryTask and
    /// DurationUnits, and rebuilt lazily by the Duration getter.
    /// </summary>
    private double _summaryDuration = double.NaN;
    private DurationUnits _durationUnits = DurationUnits.Days;
    private double _percentComplete;
    private DateTime? _deadline;
    private ConstraintType _constraintType;
    private DateTime? _constraintDate;
    private string _errorMessage = string.Empty;
    /// <summary>
    /// Created only when the first column error is set, so a task without errors keeps this null.
    /// </summary>
    private Dictionary<string,string> _columnErrors;
    private BarStyleCollection _barStyles;
    private FieldStyleCollection _fieldStyles;
    private PredecessorCollection _predecessors;
    private ResourceRefCollection _resourceRefs;
    private bool _hideBar;
    /// <summary>
    /// -1 means no outline parent. _outlineParent caches the resolved object, and while that cache
    /// is set it takes precedence over this ID.
    /// </summary>
    private int _outlineParentID = -1;
    private bool _initialized;
    private bool _dirty;
    private bool _summary;
    private bool _isCollapsed;
    private Task _outlineParent;
    private OutlineChildren _outlineChildren;
    /// <summary>
    /// The four summary date caches are filled by UpdateSummaryTask and returned by Start, Finish,
    /// GridStart and GridFinish whenever Summary is true.
    /// </summary>
    private DateTime? _summaryStartDate;
    private DateTime? _summaryFinishDate;
    private DateTime? _summaryGridStartDate;
    private DateTime? _summaryGridFinishDate;
    /// <summary>
    /// Null means the task is not split. Otherwise the values alternate work, break, work and so on
    /// in the current duration units, and SplitTask keeps the count odd.
    /// </summary>
    private Parts _parts;
    private bool _reflectOnSummary;
    private bool _reflectOnGroup;

    #endregion
    #region Constructors

    /// <summary>
    /// Initializes a new task.
    /// </summary>
    public Task()
    {
      // List changes inside the style collections are forwarded as property change notifications
      // on the task, so listeners also see edits made inside the collections.
      _barStyles = new BarStyleCollection();
      _barStyles.ListChanged += delegate { RaisePropertyChanged("BarStyles"); };
      _fieldStyles = new FieldStyleCollection();
      _fieldStyles.ListChanged += delegate { RaisePropertyChanged("FieldStyles"); };
      // The link collections receive the owning task, so their items can be tied back to it.
      _predecessors = new PredecessorCollection(this);
      _resourceRefs = new ResourceRefCollection(this);
    }

    #endregion
    #region Public Methods

    /// <summary>
    /// Returns a copy of the task.
    /// </summary>
    /// <remarks>
    /// The function copies everything except the parent and children pointers.
    /// </remarks>
    /// <returns>A copy of the task.</returns>
    public sealed override object Clone()
    {
      // The copy starts without a project or outline links, and only the state that CopyTo writes
      // is carried over.
      Task task = new Task();
      
      // CopyTo also runs the base class copy first, so the shared BaseTask state is included.
      CopyTo(task);

      return task;
    }
    #endregion
    #region Internal Methods

    internal override void CopyTo(object obj)
    {
      base.CopyTo(obj);

      Task t = (Task)obj;

      t._name = this.Name;
      t._mode = this.Mode;
      // An attached calendar object is shared by reference rather than copied. In that case the
      // copy's own ID field stays at -1, yet its CalendarID still reads the calendar's ID through
      // the getter.
      if (_calendar != null)
        t._calendar = _calendar;
      else
        t._calendarID = this.CalendarID;
      // Values are read through the public getters. For a summary task the copy therefore receives
      // the derived summary duration, dates and progress instead of the raw fields.
      t._duration = this.Duration;
      t._durationUnits = this.DurationUnits;
      t._start = this.Start;
      t._finish = this.Finish;
      t._percentComplete = this.PercentComplete;
      t._deadline = this.Deadline;
      t._constraintType = this.ConstraintType;
      t._constraintDate = this.ConstraintDate;
      t._hideBar = this.HideBar;
      // Only the parent ID is copied. The copy resolves its parent object later through the
      // OutlineParent getter, once it belongs to a project.
      t._outlineParentID = this.OutlineParentID;
      t._reflectOnSummary = this.ReflectOnSummary;
      t._reflectOnGroup = this.ReflectOnGroup;
      t._inactive = this.Inactive;

      // Each predecessor, resource reference, field style and bar style is cloned through its own
      // Clone and added to the copy's collections. Later edits to the copy's links therefore do
      // not go through the original's list objects.
      foreach (Predecessor oldPred in this.Predecessors)
        t._predecessors.Add((Predecessor) ((ICloneable) oldPred).Clone());

      foreach (ResourceRef oldResRef in this.ResourceRefs)
        t._resourceRefs.Add((ResourceRef) ((ICloneable) oldResRef).Clone());

      foreach (FieldStyle oldFieldStyle in FieldStyles)
          t._fieldStyles.Add(oldFieldStyle.Clone() as FieldStyle);

      foreach (BarStyle oldBarStyle in this.BarStyles)
        t._barStyles.Add((BarStyle) ((ICloneable) oldBarStyle).Clone());

      // Assigned last and through the setter. The plain field writes above never touch
      // Initialized, so this is the only point where the copy's flag changes, and turning it on
      // runs NotifyInitialized.
      t.Initialized = this.Initialized;
    }
    
    /// <summary>
    /// Disposes the object.
    /// </summary>
    public override void Dispose()
    {
      // Only the bar styles are released; the other collections are left as they are.
      _barStyles.ClearAndDispose();
    }

    #endregion
    #region Inernal Properties

    internal sealed override string Error
    {
      // The same task-level message that ErrorMessage exposes. Per-column messages are served by
      // the string indexer instead.
      get { return _errorMessage; }
    }

    #endregion
    #region Public Methods

    /// <summary>
    /// Sets validation error message for given column name.
    /// </summary>
    /// <param name="columnName">The name of a column, which data must contain an error. See <see cref="RenvaLin"/> for list of column names.</param>
    /// <param name="message">The explanation for the error. Put <c>null</c> or empty string for removing.</param> 
    public void SetColumnError(string columnName, string message)
    {
      // A null or empty message removes the entry. The grid is rebound only when an entry actually
      // existed, so clearing a column without an error costs nothing.
      if (string.IsNullOrEmpty(message))
      {
        if (_columnErrors != null && _columnErrors.Remove(columnName))
          RebindGrid();
      }
      else
      {
        // The dictionary is created on first use. Setting a column again overwrites its previous
        // message, and the grid is rebound each time.
        if (_columnErrors == null)
          _columnErrors = new Dictionary<string, string>();

        _columnErrors[columnName] = message;
        RebindGrid();
      }
    }

    /// <summary>
    /// Gets a Validator error message for a named column
    /// </summary>
    public sealed override string this[string columnName]
    {
      get
      {
        string errMsg;
        // A column without a recorded error yields an empty string rather than null, which is the
        // value treated as "no error".
        if (_columnErrors != null && _columnErrors.TryGetValue(columnName, out errMsg))
          return errMsg;
        return string.Empty;
      }
    }

    #endregion
    #region Internal Methods

    internal override void SaveAttributes(XmlWriter writer)
    {
      // Each attribute is passed together with the default that the matching read in
      // LoadAttributes uses, so the two methods must be kept in step.
      XmlUtil.Write(writer, "name", Name, string.Empty);
      XmlUtil.WriteEnum(writer, "mode", Mode, TaskMode.Manual);
      XmlUtil.Write(writer, "calendarID", CalendarID, -1);
      // The row height is written only when it differs from -1, the value LoadAttributes falls
      // back to.
      if (base.RowHeight != -1)
        XmlUtil.Write(writer, "rowHeight", RowHeight, -1d);
      // Start and finish are written only for manual tasks (see ShouldSerializeStart). For auto
      // tasks Reschedule derives them from constraints, links and the project dates.
      if (ShouldSerializeStart())
        XmlUtil.WriteNullableDateTime(writer, "start", Start);
      if (ShouldSerializeFinish())
        XmlUtil.WriteNullableDateTime(writer, "finish", Finish);
        // Duration units are always written, before the duration that is expressed in them.
        XmlUtil.WriteEnum(writer, "durationUnits", DurationUnits, DurationUnits.Days);
      if (ShouldSerializeDuration())
        XmlUtil.WriteDouble(writer, "duration", Duration);
      XmlUtil.Write(writer, "percentComplete", PercentComplete, 0d);
      XmlUtil.WriteNullableDateTime(writer, "deadline", Deadline);
      // Constraints are persisted only for auto tasks with a non-default type. Manual tasks do not
      // use them when scheduling.
      if (ShouldSerializeConstraintType())
        XmlUtil.WriteEnum(writer, "constraintType", ConstraintType, ConstraintType.Default);
      if (ShouldSerializeConstraintDate())
        XmlUtil.WriteNullableDateTime(writer, "constraintDate", ConstraintDate);
      XmlUtil.Write(writer, "hideBar", HideBar, false);
      XmlUtil.Write(writer, "outlineParentID", OutlineParentID, -1);
      // The raw _summary field is tested, so summary status that is only derived (alias, group or
      // project summary) is not written out.
      if (_summary)
        XmlUtil.Write(writer, "summary", Summary, false);
      if (IsCollapsed)
        XmlUtil.Write(writer, "isCollapsed", IsCollapsed, false);
      if (Inactive)
        XmlUtil.Write(writer, "inactive", Inactive, false);
      if (ReflectOnSummary)
          XmlUtil.Write(writer, "reflectOnSummary", ReflectOnSummary, false);
      if (ReflectOnGroup)
          XmlUtil.Write(writer, "reflectOnGroup", ReflectOnGroup, false);

      base.SaveAttributes(writer);
    }

    internal override void LoadAttributes(XmlNode node)
    {
      // Every value passes through its public setter, so each one can mark the task initialized
      // and raise notifications. Mode is read before Start and Finish because SetStart and
      // SetFinish accept a value only for manual tasks, unless updating is suppressed.
      Name = XmlUtil.Read(node, "name", string.Empty);
      Mode = XmlUtil.ReadEnum(node, "mode", TaskMode.Manual);
      CalendarID = XmlUtil.Read(node, "calendarID", -1);
      Start = XmlUtil.ReadNullableDateTime(node, "start");
      Finish = XmlUtil.ReadNullableDateTime(node, "finish");
      // DurationUnits is read before Duration on purpose. Its setter converts an existing duration
      // to the new units, and since the duration has not been loaded yet there is nothing to
      // convert wrongly.
      DurationUnits = XmlUtil.ReadEnum(node, "durationUnits", DurationUnits.Days);
      Duration = XmlUtil.ReadDouble(node, "duration");
      PercentComplete = XmlUtil.Read(node, "percentComplete", 0d);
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

      // Recomputes the flag from the loaded values. A row whose values are all defaults becomes
      // uninitialized again, which detaches it from any outline parent.
      UpdateInitialized();
    }

    internal override void SaveElements(XmlWriter writer)
    {
      // Elements are written in the same order that LoadElements reads them: links, base elements,
      // styles, then parts.
      Predecessors.Save(writer, "predecessors");
      ResourceRefs.Save(writer, "resourceRefs");

      base.SaveElements(writer);

      BarStyles.Save(writer, "barStyles");
      FieldStyles.Save(writer, "fieldStyles");

      SaveParts(writer);
    }

    internal override void LoadElements(XmlNode node)
    {
      Predecessors.Load(XmlUtil.GetSubNode(node, "predecessors"));
      ResourceRefs.Load(XmlUtil.GetSubNode(node, "resourceRefs"));

      base.LoadElements(node);

      BarStyles.Load(XmlUtil.GetSubNode(node, "barStyles"));
      FieldStyles.Load(XmlUtil.GetSubNode(node, "fieldStyles"));

      // Parts come last, after the other elements are in place.
      LoadParts(node);
    }

    internal void SaveParts(XmlWriter writer)
    {
      // An unsplit task writes no Parts element at all. LoadParts then finds no nodes and leaves
      // _parts unchanged.
      if (Parts == null)
        return;

      writer.WriteStartElement("Parts");

      foreach (double value in Parts)
      {
        // Each value is written in invariant culture, so decimals survive a round trip between
        // cultures. For example, 1.5 is written as "1.5" even under a comma-decimal culture.
        TypeConverter converter = TypeDescriptor.GetConverter(value);
        if (converter != null && converter.CanConvertFrom(typeof(string)) && converter.CanConvertTo(typeof(string)))
        {
          writer.WriteStartElement("Part");
          writer.WriteAttributeString("value", converter.ConvertToInvariantString(value));
          writer.WriteEndElement();
      }
      }

      writer.WriteEndElement();
    }

    internal bool LoadParts(XmlNode node)
    {
      // Reads the "value" attribute of every Part element under a Parts child of the task node.
      XmlNodeList partsNodes = node.SelectNodes("Parts/Part");

      // Without any Part element the method returns false and keeps the current parts.
      if (partsNodes.Count == 0)
        return false;

      TypeConverter tc = TypeDescriptor.GetConverter(typeof(double));

      List<double> values = new List<double>();

      bool isEqual = Parts == null || values.Count != Parts.Count;
      int i = 0;
      foreach (XmlNode partsNode in partsNodes)
      {
        // A Part without a value attribute is read as 1.
        var value = (double)tc.ConvertFromInvariantString(XmlUtil.Read(partsNode, "value", "1"));
        values.Add(value);
        if (!isEqual)
          isEqual = value != Parts[i++];
      }

      // Writes the field directly and bypasses the Parts setter. Finish and duration are therefore
      // not recomputed here, and no notification is raised.
      _parts = new Parts(values, this);

      return isEqual;
    }

    #endregion
    #region Public Properties

    /// <summary>
    /// Indicates if the task is inactive.
    /// </summary>
    [DefaultValue(false)]
    [C1Description("Task.Inactive", "Indicates if the task is inactive.")]
    public override bool Inactive
    {
      get { return _inactive; }
      set
      {
        // SetInactive pushes the new state down to every descendant. The parent then recomputes
        // its own state from its children, which can carry the change further up.
        if (_inactive != value)
        {
          SetInactive(value);
          if (OutlineParent != null)
            OutlineParent.SetInactiveFromChildren();

          // Raised whenever the value requested differs from the old one, including the case where
          // SetInactive declined the change.
          RaisePropertyChanged("Inactive");
        }
      }
    }

    /// <summary>
    /// Collection of task parts.
    /// </summary>
    [Browsable(false)]
    public override Parts Parts
    {
      get { return _parts; }
      internal set
      {
        _parts = value;
        // Once the task belongs to a project, setting parts lays them out from Start. The
        // resulting finish becomes the new finish and the summed work time becomes the duration.
        // Both are written to the fields, so the Duration setter's clearing logic does not run.
        if (_parts != null && Project != null)
        {
          _finish = Parts.UpdatePartDates(Start, null);
          _duration = WorkDuration;
        }

        RaisePropertyChanged("Parts");
      }
    }
    #endregion
    #region Internal Properties

    /// <summary>
    /// Gets and sets the ID for this task.
    /// </summary>
    public sealed override int ID
    {
      get
      {
        return base.ID;
      }
      set
      {
        int old_id = base.ID;
        base.ID = value;

        // When the ID of an initialized task changes, every predecessor link in the project that
        // used the old ID is renumbered, so the links keep pointing at this task. For example,
        // changing ID 5 to 9 turns each link with PredecessorTaskID 5 into 9.
        if (Initialized && (old_id != value) && (Project != null))
        {
          foreach (Task task in Project.Tasks)
            foreach (Predecessor pred in task.Predecessors)
            {
              if (pred.PredecessorTaskID == old_id)
                pred.PredecessorTaskID = value;
            }
        }
      }
    }

    /// <summary>
    /// Gets and sets the next ID to use.
    /// </summary>
    public sealed override int NextID
    {
      get
      {
        return base.NextID;
      }
      set
      {
        // A notification is raised only for a real change.
        if (value != NextID)
        {
          base.NextID = value;
          RaisePropertyChanged("NextID");
        }
      }
    }

    /// <summary>
    /// Represents the remarks for a schedule task.
    /// </summary>
    public sealed override string Notes
    {
      get
      {
        return base.Notes;
      }
      set
      {
        base.Notes = value;
        // The grid is rebound on every assignment, even when the text is unchanged.
        RebindGrid();
      }
    }

    #endregion
    #region Public Properties

    /// <summary>
    /// Specifies whether initialized or not.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public sealed override bool Initialized
    {
      get { return _initialized; }
      set
      {
        if (_initialized != value)
        {
          _initialized = value;

          // A task that becomes uninitialized is detached from its outline parent, so empty rows
          // leave the hierarchy.
          if (!_initialized)
            OutlineParent?.RejectChild(this);

          RaisePropertyChanged("Initialized");
          // Merging into the outline happens only on the change from false to true, after the
          // notification has been raised.
          if (value)
            NotifyInitialized();
        }
      }
    }
    /// <summary>
    /// Specifies the task name.
    /// </summary>
    [DefaultValue("")]
    [Localizable(true)]
    [C1Description("Task.Name", "Specifies the task name.")]
    public sealed override string Name
    {
      get { return _name; }
      set
      {
        if (SetName(value))
        {
          RaisePropertyChanged("Name");
          RebindGrid();
        }
      }
    }
    /// <summary>
    /// Changes the name without raising notifications and reports whether it changed. The Name
    /// setter adds the notification and the grid rebind. Initialized is set only when the name
    /// actually differs.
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
    /// Specifies how the task is scheduled (manually or automatically).
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public sealed override object GridTaskMode
    {
      get
      {
        // Group tasks, alias tasks and uninitialized rows return null, so the grid shows an empty
        // cell for them.
        if (this is GroupTask || this is AliasTask || !_initialized)
          return null;

        return _mode;
      }
      set
      {
        // Values that are not a TaskMode, including null, are ignored.
        if (value is TaskMode)
          Mode = (TaskMode)value;
      }
    }

    /// <summary>
    /// Specifies how the task is scheduled (manually or automatically).
    /// </summary>
    [DefaultValue(TaskMode.Manual)]
    [C1Description("Task.Mode", "Specifies how the task is scheduled (manually or automatically).")]
    public sealed override TaskMode Mode
    {
      get { return _mode; }
      set
      {
        // The task is marked initialized even when the same mode is assigned again.
        Initialized = true;
        if (_mode != value)
        {
          _mode = value;

          RaisePropertyChanged("Mode");
          RebindGrid();
        }
      }
    }

    #endregion

    /// <summary>
    /// Specifies the ID of the calendar (created with the <see cref="RenvaLin.Schedule"/>) that are applied to the task.
    /// </summary>
    [DefaultValue(-1)]
    [Browsable(false)]
    public sealed override int CalendarID
    {
      get
      {
        // An attached calendar object takes precedence over the stored ID.
        if (_calendar == null)
          return _calendarID;

        return _calendar.ID;
      }
      set
      {
        // The body also runs when a calendar object is attached and the same ID is given. The
        // object is detached in favour of the plain ID: with calendar 3 attached, setting 3 clears
        // _calendar and stores 3.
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
    /// Specifies the custom calendar applied to the task.
    /// </summary>
    [TypeConverter(typeof(CalendarPropertyConverter))]
    [DefaultValue(null)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [C1Description("Task.Calendar", "Specifies a custom calendar for the task.")]
    public sealed override CustomCalendar Calendar
    {
      get
      {
        if (_calendar != null)
            return _calendar;

        // Without an attached object, the ID is resolved by a linear search through the schedule's
        // custom calendars on every read. No match, no project or ID -1 all yield null.
        int calendarID = _calendarID;

        if (calendarID != -1 && Project != null)
        {
          foreach (CustomCalendar calendar in Project.View.Schedule.CustomCalendars)
          {
            if (calendar.ID == calendarID)
              return calendar;
          }
        }
        
        return null;
      }
      set
      {
        int newCalendarID = (value == null) ? -1 : value.ID;

        if (_calendarID != newCalendarID)
        {
          // Goes through the property descriptor, which runs the CalendarID setter, and that
          // setter clears _calendar. The object is therefore assigned only afterwards. When the ID
          // already matches, the descriptor is skipped and the object is simply attached.
          TypeDescriptor.GetProperties(this).Find("CalendarID", false).SetValue(this, newCalendarID);
        }

        _calendar = value;
      }
    }

    /// <summary>
    /// The collection of bar styles redefined for the given task.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [C1Description("Task.BarStyles", "The collection of bar styles redefined for the given task.")]
    public sealed override BarStyleCollection BarStyles
    {
      get { return _barStyles; }
    }
        /// <summary>
        /// Follows the ShouldSerialize naming pattern that component serialization looks for, so
        /// empty style collections are not serialized.
        /// </summary>
        private bool ShouldSerializeBarStyles()
        {
            return this.BarStyles.Count > 0;
        }

    /// <summary>
    /// The collection of field styles for the given task.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [C1Description("Task.FieldStyles", "The collection of field styles for the given task.")]
    public sealed override FieldStyleCollection FieldStyles
    {
      get { return _fieldStyles; }
    }
        private bool ShouldSerializeFieldStyles()
        {
            return FieldStyles.Count > 0;
        }

        [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public sealed override DateTime? GridStart
    {
      get
      {
        // Summary tasks report the cached grid start that UpdateSummaryTask computes from their
        // children.
        if (Summary)
          return _summaryGridStartDate;

        return _start;
      }
      set
      {
        // Holds the completed amount in duration units, so the same amount of work stays done
        // after the duration changes. For example, 10 days at 40% stores 4; if the duration then
        // becomes 8, PercentComplete becomes 4/8 = 0.5.
        double percentComplete = double.NaN;
        if (PercentComplete > 0 && !double.IsNaN(Duration))
          percentComplete = Duration * PercentComplete;
          
        // Manual tasks simply take the new start. Auto tasks are instead steered through a
        // constraint and, where needed, a new duration.
        if (Mode == TaskMode.Manual)
        {
          Start = value;
        }
        else
        {
          // schedule the task
          if (value.HasValue)
          {
            double newDuration = double.NaN;
            // A task without a duration is given 1 unit, so that Reschedule can place a bar after
            // the edit.
            if (double.IsNaN(_duration))
            {
              // if the task has no duration then it is most probably a new task 
              // for which only the start/finish will be defined so assume 1 day for now
              newDuration = 1;
            }

            ConstraintType correctedConstraintType = _constraintType;
            ScheduleFrom projectSchedFrom = Project.ScheduleFrom;

            // if constraint has no date or is the opposite to the project SF direction then ignore it
            if (!_constraintDate.HasValue ||
              (projectSchedFrom == ScheduleFrom.ProjectStartDate &&
              (correctedConstraintType == ConstraintType.FinishNoLaterThan || correctedConstraintType == ConstraintType.StartNoLaterThan) ||
              (projectSchedFrom == ScheduleFrom.ProjectFinishDate &&
              correctedConstraintType == ConstraintType.FinishNoEarlierThan)))
            {
              correctedConstraintType = ConstraintType.Default;
            }

            switch (correctedConstraintType)
            {
              // With no usable constraint, one is created that pins the start in the project
              // direction: StartNoEarlierThan forward, StartNoLaterThan backward. The grid date
              // becomes its date.
              case ConstraintType.Default:
              {
                // if default constraint then apply depending on project SF direction
                if (projectSchedFrom == ScheduleFrom.ProjectStartDate)
                  _constraintType = ConstraintType.StartNoEarlierThan;
                else
                  _constraintType = ConstraintType.StartNoLaterThan;

                SetAutoTaskConstraintDate((DateTime)value);
              }
              break;

              // An existing start-type constraint keeps its type and only moves its date to the
              // value entered.
              case ConstraintType.StartNoEarlierThan:
              case ConstraintType.StartNoLaterThan:
              case ConstraintType.MustStartOn:
              {
                SetAutoTaskConstraintDate((DateTime)value);
              }
              break;

              // The remaining types are finish constraints that still have a date. The duration
              // becomes the working time from the new start to that constraint date in the task's
              // units, and the constraint itself is kept.
              default:
              {
                // start/finish constraints generate duration
                newDuration = Util.GetDuration(Calendar, Project.View.Schedule, _durationUnits, (DateTime)value, (DateTime)_constraintDate);
              }
              break;
            }

            // only modify when duration changed
            if (!double.IsNaN(newDuration))
              Duration = newDuration;
          }
        }

        // Skipped for zero or undefined durations, which avoids dividing by zero.
        if (!double.IsNaN(percentComplete) && !double.IsNaN(Duration) && Duration > 0)
          PercentComplete = percentComplete / Duration;
      }
    }

    /// <summary>
    /// Gets or sets (for manual tasks only) the task start date and time.
    /// </summary>
    [TypeConverter(typeof(NullableDateTimeConverter))]
    [RefreshProperties(RefreshProperties.Repaint)]
    [C1Description("Task.Start", "Gets or sets (for manual tasks only) the task start date and time.")]
    public sealed override DateTime? Start
    {
      get
      {
        // Summary tasks report the earliest start among their children, cached by
        // UpdateSummaryTask.
        if (Summary)
          return _summaryStartDate;

        return _start;
      }
      set
      {
          // A notification is raised only when SetStart reports that the value was stored.
          if (SetStart(value))
            RaisePropertyChanged("Start");
      }
    }

    internal bool SetStart(DateTime? value)
    {
      // Read once, so that every branch below sees the same state.
      bool updatingSuppressed = UpdatingSuppressed;

      if (_start != value)
      {
        // For auto tasks an outside start edit is rejected and false is returned. Only internal
        // recalculation, which runs with updating suppressed, may move their start.
        if (updatingSuppressed || Mode == TaskMode.Manual)
        {
          Initialized = true;
          _start = value;
          if (!updatingSuppressed)
          {
            // updating from outside, not due to a duration change
            bool pfdConstraint = false;
            // In a project scheduled from its start date, editing the start by hand drops any
            // constraint, so the task no longer keeps an old date.
            if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
            {
              pfdConstraint = true;
              _constraintType = ConstraintType.Default;
              _constraintDate = null;
            }

            // When the new start lies after the finish, the task collapses to a zero-length task
            // at the start; for example, start day 5 with finish day 3 gives finish day 5 and
            // duration 0. In a forward project this happens only while the duration is undefined.
            if (_start != null && _finish != null && _finish < _start && // nuke finish only when start is further
              (!pfdConstraint || double.IsNaN(Duration)))
            {
              _finish = _start;
              _duration = 0;
            }
            else if (pfdConstraint && !double.IsNaN(Duration))
            {
              _finish = null;
            }
            else if (_finish != null)
            {
              _duration = double.NaN; // nuke duration when finish present
            }
          }
          else
          {
            // during update, _start was already modified in finish case
            if (_start != null && _finish != null && _finish < _start)
            {
              _finish = _start;
              if (Mode == TaskMode.Manual)
                  _duration = 0;
            }
          }

            return true;
        }
      }

      return false;
    }
    internal bool ShouldSerializeStart()
    {
      // Only manual tasks with a start persist it, which matches the check in SaveAttributes.
      return Start != null && Mode == TaskMode.Manual;
    }

    /// <summary>
    /// Resets the <see cref="Start" /> value to its default.
    /// </summary>
    public void ResetStart()
    {
      // Reset follows the designer naming pattern and goes through the setter, so an auto task's
      // start is not cleared this way unless updating is suppressed.
      Start = null;
    }

    #region GridFinish

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public sealed override DateTime? GridFinish
    {
      get
      {
        // Summary tasks report the cached grid finish computed from their children.
        if (Summary)
          return _summaryGridFinishDate;

        return _finish;
      }
      set
      {
        // Keeps the completed amount across duration changes, in the same way as GridStart.
        double percentComplete = double.NaN;
        if (PercentComplete > 0 && !double.IsNaN(Duration))
          percentComplete = Duration * PercentComplete;
          
        if (Mode == TaskMode.Manual)
        {
          Finish = value;
        }
        else
        {
          // schedule the task
          if (value.HasValue)
          {
            double newDuration = double.NaN;
            if (double.IsNaN(_duration))
            {
              // if the task has no duration then it is most probably a new task 
              // for which only the start/finish will be defined so assume 1 day for now
              newDuration = 1;
            }

            ConstraintType correctedConstraintType = _constraintType;
            ScheduleFrom projectSchedFrom = Project.ScheduleFrom;

            // if constraint has no date or is the opposite to the project SF direction then ignore it
            if (!_constraintDate.HasValue ||
              (projectSchedFrom == ScheduleFrom.ProjectStartDate &&
              (correctedConstraintType == ConstraintType.StartNoLaterThan) ||
              (projectSchedFrom == ScheduleFrom.ProjectFinishDate &&
              (correctedConstraintType == ConstraintType.StartNoEarlierThan || correctedConstraintType == ConstraintType.FinishNoEarlierThan))))
            {
              correctedConstraintType = ConstraintType.Default;
            }

            switch (correctedConstraintType)
            {
              // With no usable constraint, the finish is pinned as FinishNoEarlierThan in a
              // forward project and FinishNoLaterThan in a backward one.
              case ConstraintType.Default:
              {
                // if default constraint then apply depending on project SF direction
                if (projectSchedFrom == ScheduleFrom.ProjectStartDate)
                  _constraintType = ConstraintType.FinishNoEarlierThan;
                else
                  _constraintType = ConstraintType.FinishNoLaterThan;

                SetAutoTaskConstraintDate((DateTime)value);
              }
              break;

              // An existing finish-type constraint keeps its type and only moves its date.
              case ConstraintType.FinishNoEarlierThan:
              case ConstraintType.FinishNoLaterThan:
              case ConstraintType.MustFinishOn:
              {
                SetAutoTaskConstraintDate((DateTime)value);
              }
              break;

              // With a start-type constraint the duration becomes the working time from the
              // constraint date to the new finish, and the constraint is kept.
              default:
              {
                // start/finish constraints generate duration
                newDuration = Util.GetDuration(Calendar, Project.View.Schedule, _durationUnits, (DateTime)_constraintDate, (DateTime)value);
              }
              break;
            }

            // only modify when duration changed
            if (!double.IsNaN(newDuration))
              Duration = newDuration;
          }
        }
        
        if (!double.IsNaN(percentComplete) && !double.IsNaN(Duration) && Duration > 0)
          PercentComplete = percentComplete / Duration;
      }
    }

    /// <summary>
    /// Gets or sets (for manual tasks only) the task finish date and time.
    /// </summary>
    [TypeConverter(typeof(NullableDateTimeConverter))]
    [RefreshProperties(RefreshProperties.Repaint)]
    [C1Description("Task.Finish", "Gets or sets (for manual tasks only) the task finish date and time.")]
    public sealed override DateTime? Finish
    {
      get
      {
        // Summary tasks report the latest finish among their children, cached by
        // UpdateSummaryTask.
        if (Summary)
          return _summaryFinishDate;

        return _finish;
      }
      set
      {
        if (SetFinish(value))
            RaisePropertyChanged("Finish");
      }
    }

    /// <summary>
    /// The mirror of SetStart with the roles of start and finish swapped. Auto tasks accept a value
    /// only while updating is suppressed.
    /// </summary>
    internal bool SetFinish(DateTime? value)
    {
      bool updatingSuppressed = UpdatingSuppressed;

      if (_finish != value)
      {
        if (updatingSuppressed || Mode == TaskMode.Manual)
        {
          Initialized = true;
          _finish = value;
          if (!updatingSuppressed)
          {
            // updating from outside, not due to a duration change
            bool pfdConstraint = false;
            // In a project scheduled from its finish date, editing the finish by hand drops any
            // constraint.
            if (Project.ScheduleFrom == ScheduleFrom.ProjectFinishDate)
            {
              pfdConstraint = true;
              _constraintType = ConstraintType.Default;
              _constraintDate = null;
            }

            // When the new finish lies before the start, the task collapses to zero length at the
            // finish. In a backward project this happens only while the duration is undefined.
            if (_start != null && _finish != null && _finish < _start && // nuke start only when finish is earlier
              (!pfdConstraint || double.IsNaN(Duration)))
            {
              _start = _finish;
              _duration = 0;
            }
            else if (pfdConstraint && !double.IsNaN(Duration))
            {
              _start = null;
            }
            else if (_start != null)
            {
              // Otherwise, when a start exists, the duration is cleared so that it is derived from
              // the two dates.
              _duration = double.NaN; // nuke duration when start present
            }
          }
          else
          {
            // during update, _finish was already modified in start case
            if (_start != null && _finish != null && _finish < _start)
            {
              _start = _finish;
              if (Mode == TaskMode.Manual)
                _duration = 0;
            }
          }

            return true;
        }
      }

      return false;
    }
    internal bool ShouldSerializeFinish()
    {
      // Only manual tasks with a finish persist it.
      return Finish != null && Mode == TaskMode.Manual;
    }

    /// <summary>
    /// Resets the <see cref="Finish" /> value to its default.
    /// </summary>
    public void ResetFinish()
    {
      Finish = null;
    }
    #endregion

    #region GridDuration

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [TypeConverter(typeof(DurationConverter))]
    public sealed override double GridDuration
    {
      get
      {
        // Summary grid durations are computed on every read from the cached grid dates and are not
        // stored.
        if (Summary)
          return DetermineSummaryGridDuration();

        return _duration;
      }
      set
      {
        // Keeps the completed amount across the change, in the same way as GridStart.
        double percentComplete = double.NaN;
        if (PercentComplete > 0 && !double.IsNaN(Duration))
          percentComplete = Duration * PercentComplete;
          
        Duration = value;
          
        if (!double.IsNaN(percentComplete) && !double.IsNaN(Duration) && Duration > 0)
          PercentComplete = percentComplete / Duration;
      }
    }

    /// <summary>
    /// Specifies the task duration (untis specified by <see cref="DurationUnits"/>).
    /// </summary>
    [TypeConverter(typeof(DurationConverter))]
    [RefreshProperties(RefreshProperties.Repaint)]
    [C1Description("Task.Duration", "Specifies the task duration (units specified by DurationUnits).")]
    public sealed override double Duration
    {
      get
      {
        // A summary duration is computed from the summary dates on first read and then cached
        // until a reschedule, a summary update or a unit change resets the cache.
        if (Summary)
        {
          if (double.IsNaN(_summaryDuration))
            _summaryDuration = DetermineSummaryDuration();

          return _summaryDuration;
        }

        return _duration;
      }
      set
      {
        // Negative values throw. NaN passes this check, which is how ResetDuration clears the
        // duration.
        if (value < 0)
          throw new ArgumentException(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "DurationSetNegative", "Duration can't be set to a negative value."));

        // ignore if same value
        if (_duration != value)
        {
          Initialized = true;
          _duration = value;

          // An outside edit clears the date on the far side so that Reschedule recomputes it: the
          // finish in a forward project (when a start exists), otherwise the start (when a finish
          // exists).
          if (!UpdatingSuppressed)
          {
            // updating from outside
            if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
            {
              if (_start != null)
                _finish = null;
            }
            else if (_finish != null)
            {
              _start = null;
            }
            
            // Split parts are fitted to the new duration only for outside edits. Internal updates
            // are expected to adjust parts themselves.
            AdjustParts();
          }
          
          RaisePropertyChanged("Duration");
          RebindGrid();
        }
      }
    }
    internal bool ShouldSerializeDuration()
    {
      // Summary durations are derived, so they are never written.
      if (Summary)
        return false;

      if (!double.IsNaN(Duration))
      {
        // A manual task with any date persists only those dates, because the duration can be
        // recomputed from them. Its duration is written only when neither date exists.
        if (Mode == TaskMode.Manual)
        {
          return Start == null && Finish == null;
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Looser than the XML rule. A manual task keeps its duration for binding unless both dates
    /// exist. For example, start plus duration without a finish gives false for XML but true here.
    /// </summary>
    internal bool ShouldSerializeDurationForBinding()
    {
      if (Summary)
        return false;

      if (!double.IsNaN(Duration))
      {
        if (Mode == TaskMode.Manual)
        {
          return Start == null || Finish == null;
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Resets the <see cref="Duration" /> value to its default.
    /// </summary>
    public void ResetDuration()
    {
      Duration = double.NaN;
    }

    /// <summary>
    /// Sets the field with no notifications, no initialization and no part adjustment.
    /// </summary>
    internal void SetDurationInternal(double value)
    {
      _duration = value;
    }
    #endregion
    #region GridDurationUnits

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public sealed override object GridDurationUnits
    {
      get
      {
        // Uninitialized rows show an empty units cell.
        if (!_initialized)
          return null;

        return _durationUnits;
      }
      set
      {
        if (value is DurationUnits)
          DurationUnits = (DurationUnits)value;
      }
    }

    /// <summary>
    /// Specifies the task duration units.
    /// </summary>
    [DefaultValue(DurationUnits.Days)]
    [RefreshProperties(RefreshProperties.Repaint)]
    [C1Description("Task.DurationUnits", "Time units for the task duration.")]
    public sealed override DurationUnits DurationUnits
    {
      get { return _durationUnits; }
      set
      {
        // The task is marked initialized even when the units do not change.
        Initialized = true;

        if (_durationUnits != value)
        {
          List<double> parts = new List<double>();

          // Outside edits convert the existing duration and each part length into the new units
          // through the schedule, so the task keeps the same length in time.
          if (!UpdatingSuppressed && !double.IsNaN(_duration))
          {
            _duration = Util.ConvertDuration(Project.View.Schedule, _duration, _durationUnits, value);
            if (_parts != null)
            {
              foreach (double part in _parts)
                parts.Add(Util.ConvertDuration(Project.View.Schedule, part, _durationUnits, value));
            }
          }
          
          _durationUnits = value;
          // The cached summary duration is in the old units, so it is discarded.
          _summaryDuration = double.NaN;
                    
          // When no conversion took place the list is empty. Zero is an even count, so SplitTask
          // rejects it and leaves the parts unchanged.
          SplitTask(parts.ToArray());
          
          RaisePropertyChanged("DurationUnits");
          RebindGrid();
        }
      }
    }

    #endregion

    #region GridPercent

    /// <summary>
    /// Specifies the completion stage of this task. It's value between 0 and 100.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [TypeConverter(typeof(GridPercentConverter))]
    public sealed override double GridPercent
    {
      // Percentages for the grid are on a 0 to 100 scale; for example, 0.25 is shown as 25.
      get { return PercentComplete * 100d; }
      set { PercentComplete = value * 0.01d; }
    }

    /// <summary>
    /// Specifies the completion stage of this task. The value must be between 0 and 1.
    /// </summary>
    [DefaultValue(0d)]
    [TypeConverter(typeof(PercentConverter))]
    [C1Description("Task.PercentComplete", "Specifies the completion stage of this task. The value must be between 0 and 1.")]
    public sealed override double PercentComplete
    {
      get
      {
        if (Summary)
        {
          // A summary recomputes its progress on every read and stores it in the field. It is a
          // duration-weighted average of the active children: 2 days at 50% and 6 days at 100%
          // give (1 + 6) / 8 = 0.875.
          _percentComplete = 0;

          double durationInDays = 0d;
          double progressDurationInDays = 0d;
          bool progressLessDay = false;
          foreach (BaseTask task in OutlineChildren)
          {
            if (!task.Inactive)
            {
            double taskDurationInDays = task.GetDurationInDays();
              if (taskDurationInDays > 0)
              {
                durationInDays += taskDurationInDays;
                progressDurationInDays += taskDurationInDays * task.PercentComplete;
              }
              else if (taskDurationInDays == 0 && task.PercentComplete < 1)
                progressLessDay = true;
            }
          }

          if (durationInDays > 0)
            _percentComplete = progressDurationInDays / durationInDays;

          // for summary of milestones
          // if any of the children is not 100% complete then kind of offset the result to not being considered as 100 complete
          if (progressLessDay && _percentComplete >= 1)
            _percentComplete = 0.99;
        }

        return _percentComplete;
      }
      set
      {
        // Values are clamped to the range 0 to 1, so 1.2 is stored as 1.
        if (value < 0)
          value = 0;

        if (value > 1)
          value = 1;

        // ignore if same value
        if (_percentComplete != value)
        {
          Initialized = true;
          _percentComplete = value;

          // A task with children passes the new value down by choosing progress for each child,
          // see SetChildrenPercentComplete.
          if (this.OutlineChildren.Count > 0)
            SetChildrenPercentComplete(value);

          RaisePropertyChanged("PercentComplete");
          RebindGrid();
        }
      }
    }

    #endregion

    /// <summary>
    /// Specifies the task's deadline.
    /// </summary>
    [TypeConverter(typeof(NullableDateTimeConverter))]
    [DefaultValue(typeof(DateTime?), null)]
    [C1Description("Task.Deadline", "Specifies the task's deadline.")]
    public sealed override DateTime? Deadline
    {
      get { return _deadline; }
      set
      {
        DateTime? oldValue = _deadline;
        if (oldValue != value)
        {
          Initialized = true;
          _deadline = value;

          // In design mode the error is cleared and then re-evaluated against the new deadline
          // straight away.
          if (Project != null && Project.View.IsDesignMode)
          {
            ErrorMessage = string.Empty;
            UpdateDeadlineErrorMessage();
          }

          RaisePropertyChanged("Deadline");
          // Only summary rows rebind the grid here.
          if (Summary)
            RebindGrid();
        }
      }
    }

    #region GridConstraintType

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public sealed override object GridConstraintType
    {
      get
      {
        // Manual and uninitialized tasks show no constraint, and the setter below ignores edits
        // for manual tasks.
        if (!_initialized || _mode == TaskMode.Manual)
          return null;

        return _constraintType;
      }
      set
      {
        if (_mode != TaskMode.Manual && value is ConstraintType)
          ConstraintType = (ConstraintType)value;
      }
    }

    /// <summary>
    /// Specifies the type of constraint for scheduling a task.
    /// </summary>
    [C1Description("Task.ConstraintType", "Specifies the type of constraint for scheduling a task.")]
    public sealed override ConstraintType ConstraintType
    {
      get { return _constraintType; }
      set
      {
        Initialized = true;
        if (_constraintType != value)
        {
          _constraintType = value;

          // Manual tasks store the type silently, but the grid is rebound either way.
          if (_mode != TaskMode.Manual)
            RaisePropertyChanged("ConstraintType");

          RebindGrid();
        }
      }
    }
    internal bool ShouldSerializeConstraintType()
    {
      // Matches SaveAttributes, where only auto tasks with a real constraint persist it.
      return _mode != TaskMode.Manual && ConstraintType != ConstraintType.Default;
    }

    /// <summary>
    /// Resets the <see cref="ConstraintType" /> value to its default.
    /// </summary>
    public void ResetConstraintType()
    {
      ConstraintType = ConstraintType.Default;
    }

    #endregion

    #region GridConstraintDate

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public sealed override DateTime? GridConstraintDate
    {
      get
      {
        object constraintType = GridConstraintType;
        // The date is visible and editable only when the grid shows a real constraint type, so
        // manual tasks and Default constraints show no date.
        return constraintType is ConstraintType && (ConstraintType)constraintType != ConstraintType.Default ? _constraintDate : null;
      }
      set
      {
        object constraintType = GridConstraintType;
        if (constraintType is ConstraintType && (ConstraintType)constraintType != ConstraintType.Default)
          ConstraintDate = value;
      }
    }

    /// <summary>
    /// Specifies the start (finish) date for a start (finish) date constraint.
    /// </summary>
    [TypeConverter(typeof(NullableDateTimeConverter))]
    [C1Description("Task.ConstraintDate", "Specifies the start (finish) date for a start (finish) date constraint.")]
    public sealed override DateTime? ConstraintDate
    {
      get { return _constraintDate; }
      set
      {
        DateTime? oldValue = _constraintDate;
        if (oldValue != value)
        {
          Initialized = true;
          _constraintDate = value;

          if (_mode != TaskMode.Manual)
          {
            // For an auto task, giving a date to a Default constraint also turns it into a start
            // constraint in the project direction. This goes through the descriptor, which runs
            // the ConstraintType setter.
            if (!UpdatingSuppressed && value != null && ConstraintType == ConstraintType.Default)
              TypeDescriptor.GetProperties(this).Find("ConstraintType", false).SetValue(this, Project.ScheduleFrom == ScheduleFrom.ProjectStartDate ? ConstraintType.StartNoEarlierThan : ConstraintType.StartNoLaterThan);

            RaisePropertyChanged("ConstraintDate");
          }
        }
      }
    }

    /// <summary>
    /// Sets the date without the ConstraintDate setter, so the type that GridStart or GridFinish
    /// just chose is not replaced by a start constraint.
    /// </summary>
    private void SetAutoTaskConstraintDate(DateTime dt)
    {
      Initialized = true;
      _constraintDate = dt;

      RaisePropertyChanged("ConstraintDate");
    }

    internal bool ShouldSerializeConstraintDate()
    {
      // A date is persisted only alongside a non-default constraint on an auto task.
      if (_mode != TaskMode.Manual && ConstraintDate != null)
      {
        return ConstraintType != ConstraintType.Default;
      }
      return false;
    }

    /// <summary>
    /// Resets the <see cref="ConstraintDate" /> value to its default.
    /// </summary>
    public void ResetConstraintDate()
    {
      ConstraintDate = null;
    }

    #endregion

    /// <summary>
    /// Indicates if the task bar shouldn't appear on the chart.
    /// </summary>
    [DefaultValue(false)]
    [C1Description("Task.HideBar", "Indicates if the task bar shouldn't appear on the chart.")]
    public sealed override bool HideBar
    {
      get { return _hideBar; }
      set
      {
        if (_hideBar != value)
        {
          _hideBar = value;

          RaisePropertyChanged("HideBar");
          RebindGrid();
        }
      }
    }

    #region GridPredecessors

    /// <summary>
    /// Specifies the task predecessors.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [ReadOnly(true)]
    public sealed override string GridPredecessors
    {
      get
      {
        // Builds the predecessor text shown in the grid: the 1-based position of the predecessor
        // in the inner task list, a link type suffix and an optional lag. With the default texts,
        // a finish-to-finish link to the third task with lag 2 reads "3FF+2 days".
        StringBuilder sb = new StringBuilder();
        if (Predecessors.Count > 0 && Project != null)
        {
          TaskCollection tasks = Project.Tasks;

          foreach (Predecessor pred in _predecessors)
          {
            Task predecessor = pred.PredecessorTask;

            // Links whose predecessor is not found in the project's tasks add nothing.
            for (int i = 0; i < tasks.Count; i++)
            {
              Task task = tasks[i];
              if (task == predecessor)
              {
                if (sb.Length > 0) 
                  sb.Append(',');

                int ix = tasks.InnerListIndexOf(task);
                sb.Append(ix + 1);
                    
                switch (pred.PredecessorType)
                {
                  // Finish-to-start is the plain form, so its suffix appears only when a lag
                  // follows.
                  case PredecessorType.FinishToStart:
                    if (pred.Lag != 0) sb.Append(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Common", "Text_FS", "FS"));
                    break;
                  case PredecessorType.FinishToFinish:
                    sb.Append(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Common", "Text_FF", "FF"));
                    break;
                  case PredecessorType.StartToFinish:
                    sb.Append(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Common", "Text_SF", "SF"));
                    break;
                  case PredecessorType.StartToStart:
                    sb.Append(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Common", "Text_SS", "SS"));
                    break;
                }

                if (pred.Lag != 0)
                  sb.Append(string.Format(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Common", "Text_LagInDays", "+{0} days"), pred.Lag));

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
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [C1Description("Task.Predecessors", "List of tasks that must be finished/started before this task can start/finish.")]
    public sealed override PredecessorCollection Predecessors
    {
      get { return _predecessors; }
    }

    #endregion

    /// <summary>
    /// Gets or sets a value indicating whether the task is reflected on summary bar.
    /// </summary>
    [DefaultValue(false)]
    [C1Description("Task.ReflectOnSummary", "Gets or sets a value indicating whether the task is reflected on summary bar.")]
    public override bool ReflectOnSummary
    {
      get { return _reflectOnSummary; }
      set
      {
        if (_reflectOnSummary != value)
        {
          _reflectOnSummary = value;
          RaisePropertyChanged("ReflectOnSummary");
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the task is reflected on group bar.
    /// </summary>
    [DefaultValue(false)]
    [C1Description("Task.ReflectOnGroup", "Gets or sets a value indicating whether the task is reflected on group bar.")]
    public override bool ReflectOnGroup
    {
      get { return _reflectOnGroup; }
      set
      {
        if (_reflectOnGroup != value)
        {
          _reflectOnGroup = value;
          RaisePropertyChanged("ReflectOnGroup");
        }
      }
    }

    /// <summary>
    /// List of successors.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IEnumerable<Task> Successors
    {
      get
      {
        // Enumerated lazily over all project tasks. A task appears once for each link it has to
        // this task, so two links produce two entries.
        int taskID = ID;
        foreach (Task task in Project.Tasks)
        {
          if (task.ID != taskID && task.Predecessors.Count > 0)
          {
            foreach (Predecessor pred in task.Predecessors)
            {
              if (pred.PredecessorTaskID == taskID) 
                yield return task;
            }
          }
        }
      }
    }
        private bool ShouldSerializePredecessors()
        {
            return this.Predecessors.Count > 0;
        }

    #region GridResources

    /// <summary>
    /// Specifies the task resource references.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [ReadOnly(true)]
    public sealed override string ResourceNames
    {
      get
      {
        StringBuilder sb = new StringBuilder();
        // Joins the names of the referenced resources with ", ", skipping resources that are
        // missing or unnamed.
        if (_resourceRefs.Count > 0)
        {
          foreach (ResourceRef resRef in _resourceRefs)
          {
            Resource res = resRef.Resource;
            if (res != null && res.Name.Length > 0)
            {
              if (sb.Length > 0) 
                sb.Append(", ");

              sb.Append(res.Name);
            }
          }
        }
        return sb.ToString();
      }
    }
    /// <summary>
    /// List of resources used by this task.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [C1Description("Task.ResourceRefs", "List of resources used by this task.")]
    public sealed override ResourceRefCollection ResourceRefs
    {
      get { return _resourceRefs; }
    }
        private bool ShouldSerializeResourceRefs()
        {
            return ResourceRefs.Count > 0;
        }

    #endregion
    
    /// <summary>
    /// Specifies a value error message.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public sealed override string ErrorMessage
    {
      get { return _errorMessage; }
      set
      {
        // Null is stored as an empty string, so readers never see null.
        if (value == null)
          value = string.Empty;

        if (value != _errorMessage)
        {
          _errorMessage = value;
          RebindGrid();
        }
      }
    }
    /// <summary>
    /// Stores the message without rebinding the grid.
    /// </summary>
    internal void SetErrMsg(string s)
    {
      _errorMessage = s;
    }

    #region OutlineLevel

    /// <summary>
    /// Specifies the outline level of the task.
    /// </summary>
    [Browsable(false)]
    [DefaultValue(1)]
    [C1Description("Task.OutlineLevel", "Specifies the outline level of the task.")]
    public sealed override int OutlineLevel
    {
      get
      {
        // A task without a parent is at level 0 and each parent adds one, so children of the
        // project summary are at level 1.
        if (OutlineParent != null)
          return OutlineParent.OutlineLevel + 1;

        return 0;
      }
    }
    #endregion

    /// <summary>
    /// Specifies the ID of the outline parent for this task.
    /// </summary>
    [DefaultValue(-1)]
    [Browsable(false)]
    public sealed override int OutlineParentID
    {
      get
      {
        // A resolved parent object takes precedence over the stored ID.
        if (_outlineParent == null)
          return _outlineParentID;
        else
          return _outlineParent.ID;
      }
      set
      {
        if (SetOutlineParentID(value))
          RaisePropertyChanged("OutlineParent");
      }
    }
    /// <summary>
    /// A task cannot name itself as parent. On a change the cached parent object is dropped, so the
    /// getter resolves the new ID. Returns whether anything changed.
    /// </summary>
    internal bool SetOutlineParentID(int value)
    {
      if ((_outlineParentID != value) && (ID != value))
      {
        _outlineParent = null;
        _outlineParentID = value;

        return true;
      }

      return false;
    }

    #region OutlineParent

    /// <summary>
    /// Specifies the outline parent task for this task.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DefaultValue(null)]
    public sealed override Task OutlineParent
    {
      get
      {
        if (_outlineParent != null)
          return _outlineParent;

        // The parent is resolved lazily and cached, checking the project summary before searching
        // the task list.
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
      set
      {
        int valID = (value == null) ? -1 : value.ID;

        // Assigning the current parent, or the task itself, is ignored. Otherwise the ID setter
        // clears the cache first, and the object is cached afterwards.
        if ((valID != _outlineParentID) && (valID != ID))
        {
          OutlineParentID = valID;
          _outlineParent = value;
        }
      }
    }

    #endregion
    #region Public methods

    /// <summary>
    /// Splits a task at <paramref name="start"/> time with <paramref name="duration"/> of break.
    /// </summary>
    public override bool SplitTask(DateTime start, double duration)
    {
      // The split point is rounded to the task's units before it is matched against a work part.
      int ix = GetSubtaskToSplit(start = RoundToNearestUnit(start, DurationUnits));
      if (ix == -1)
        return false;

      // An unsplit task starts from a default Parts object built from no durations.
      Parts parts = _parts ?? new Parts(null, this);
      List<double> partsCopy = new List<double>(parts);
      double partDuration = partsCopy[ix];
      double durationBeforeBreak = Util.GetDuration(Calendar, Project.View.Schedule, DurationUnits, parts.PartDates[ix], start);
      double durationAfterBreak = partDuration - durationBeforeBreak;

      // A split exactly on a part boundary would produce an empty piece, so it is rejected.
      if (durationBeforeBreak == 0 || durationAfterBreak == 0)
        return false;

      // The chosen work part becomes before, break, after. For example, a 5-day part split 2 days
      // in with a 1-day break becomes 2, 1, 3.
      partsCopy[ix] = durationAfterBreak;
      partsCopy.Insert(ix, duration);
      partsCopy.Insert(ix, durationBeforeBreak);

      return SplitTask(partsCopy.ToArray());
    }

    /// <summary>
    /// Splits a task with <paramref name="durations"/> values.
    /// </summary>
    public bool SplitTask(double[] durations)
    {
      // Number of parts have to be odd.
      if (durations.Length % 2 != 1)
        return false;

      Parts = new Parts(durations, this);

      return true;
    }

    #endregion
    #region Internal methods

    internal override int GetSubtaskToSplit(DateTime start)
    {
      // Group, alias, summary and uninitialized tasks cannot be split.
      if (this is GroupTask || this is AliasTask || Summary || !Initialized)
        return -1;

      if (Parts == null)
      {
        // An unsplit task can be split only strictly inside its start-finish span, and the result
        // is then its only part, 0.
        if (Start != null && Finish != null && (Start.Value < start) && (start < Finish.Value))
          return 0;
      }
      else
      {
        // Even indexes are work parts spanning from PartDates[i] to PartDates[i + 1]. The same
        // index addresses the durations list in SplitTask.
        for (int i = 0; i < Parts.PartDates.Count; i += 2)
        {
          if (Parts.PartDates[i] < start && start < Parts.PartDates[i + 1])
            return i;
        }
      }

      return -1;
    }

    internal override void UpdateParts()
    {
      // Two part dates mean a single piece, so the split is removed.
      if (Parts.PartDates.Count == 2)
      {
        _parts = null;
        return;
      }


      List<double> durations = new List<double>();
      // Each gap between consecutive part dates becomes one duration in the task's units.
      for (int i = 0; i < Parts.PartDates.Count - 1; i++)
        durations.Add(Util.GetDuration(Calendar, Project.View.Schedule, DurationUnits, Parts.PartDates[i], Parts.PartDates[i + 1]));

      _parts = new Parts(durations, this);
    }

    internal void AdjustParts()
    {
      if (Parts == null || double.IsNaN(Duration))
        return;

      // A zero duration removes the split.
      if (Duration <= 0)
      {
        _parts = null;
        return;
      }

      // Only work parts add to the running total, while breaks are kept as they are. The part
      // where the total reaches the duration is trimmed and the rest is dropped: 2, 1, 3 with
      // duration 4 becomes 2, 1, 2.
      double partDuration = 0;
      List<double> newParts = new List<double>();
      bool durationPart = true;
      foreach (double val in Parts)
      {
        if (durationPart)
          partDuration += val;

        if (partDuration < Duration)
          newParts.Add(val);
        else
        {
          newParts.Add(val - (partDuration - Duration));
          _parts = new Parts(newParts, this);
          return;
        }

        durationPart = !durationPart;
      }

      // Parts are shorter than the task duration.
      // Extends the last part.
      if (partDuration < Duration)
        this.Parts[this.Parts.Count - 1] += (Duration - partDuration);
    }

    internal void AdjustParts(DateTime start, DateTime finish)
    {
      if (Parts == null)
        return;

      // A start after the finish removes the split.
      if (start > finish)
      {
        _parts = null;
        return;
      }

      Parts.UpdatePartDates(start, finish);
      UpdateParts();
    }

    internal override double CommonDuration
    {
      // An unsplit task spans its plain duration, has no break time, and all of that duration is
      // work.
      get { return _parts == null ? Duration : _parts.CommonDuration; }
    }

    internal override double SuspensionDuration
    {
      get { return _parts == null ? 0d : _parts.SuspensionDuration; }
    }

    internal override double WorkDuration
    {
      get { return _parts == null ? Duration : _parts.WorkDuration; }
    }

    public sealed override double GetDurationInDays()
    {
      // NaN passes through unchanged, and durations already in days are returned without
      // conversion.
      if (double.IsNaN(Duration) || _durationUnits == DurationUnits.Days)
        return Duration;

      // Conversion needs the schedule, so a task without a project gives NaN.
      if (Project == null)
        return double.NaN;       

      return Util.ConvertDuration(Project.View.Schedule, Duration, _durationUnits, DurationUnits.Days);
    }
    public sealed override object GetFieldValue(string fieldName, object defaultValue)
    {
      return base.GetFieldValue(fieldName, defaultValue);
    }
    public sealed override bool SetFieldValue(string fieldName, object value)
    {
      return base.SetFieldValue(fieldName, value);
    }
    #endregion
    #region Public methods

    /// <summary>
    /// Adds a child to this task.
    /// </summary>
    /// <param name="child">A task to add as a child of the task.</param>
    public void AddChild(Task child)
    {
      AdoptChild(child);
    }
    /// <summary>
    /// Removes a child from this task.
    /// </summary>
    public void RemoveChild(Task child)
    {
      // Uninitialized children are ignored. A removed child is adopted by the project summary, so
      // it stays in the outline at top level.
      if (child.Initialized)
      {
        RejectChild(child);
        if (Project != null)
          Project.ProjectSummary.AdoptChild(child);
      }
    }
    /// <summary>
    /// Copy of collection of the children into array.
    /// </summary>
    /// <returns>Copy collection of children into the array.</returns>
    /// <remarks>
    /// It doesn't return collection of children directly because
    /// of the serializable compatibility with ActiveX version.
    /// It is not possible to add/remove child to/from returned array.
    /// </remarks>
    public BaseTask[] GetChildren()
    {
      // A snapshot array; changing it does not change the children.
      BaseTask[] tasks = new BaseTask[OutlineChildren.Count];
      OutlineChildren.CopyTo(tasks, 0);
      return tasks;
    }

    internal MoveTaskCommand AdjustByPredecessors()
    {
      if (this != null && Mode == TaskMode.Manual && Predecessors.Count > 0)
      {
        // Applies only to manual tasks with predecessors and with start, finish and duration all
        // known.
        if (Start != null && Finish != null && !double.IsNaN(Duration))
        {
          RenvaLin view = Project.View;
          Schedule schedule = view.Schedule;

          DateTime? start = CalcStartFromPredecessors(schedule, Predecessors);
          DateTime? finish = CalcFinishFromPredecessors(schedule, Predecessors);

          // A start from finish-to-start or start-to-start links wins, and the finish follows from
          // the task's span. Otherwise a finish from finish-to-finish or start-to-finish links
          // fixes the start.
          if (start != null)
            finish = Util.GetFinish(Calendar, schedule, start.Value, CommonDuration, DurationUnits);
          else if (finish != null)
            start = Util.GetStart(Calendar, schedule, finish.Value, CommonDuration, DurationUnits);

          // A move command is built only when the position actually changes. The executed command
          // is returned, and null means nothing moved.
          if (start != null && finish != null && (start != Start || finish != Finish))
          {
            MoveTaskCommand command = new MoveTaskCommand(view, this, start.Value, finish.Value);

            if (command.Execute(false))
            {
              // After a successful move the parent summary dates are refreshed up the tree.
              if (OutlineParent != null)
                  OutlineParent.UpdateSummaryTask();
            
              return command;
            }
          }
        }
      }
      return null;
    }
    #endregion
    #region Internal properties

    public sealed override bool Summary
    {
      get
      {
        // note, GroupBar is also a summary
        if (_summary || this is AliasTask || this is GroupTask)
          return true;

        // The project's own summary task always counts as a summary, even without the flag.
        if (Project != null && Project.ProjectSummary == this)
          return true;
        
        return false;
      }
      internal set
      {
        if (_summary != value)
        {
          _summary = value;
          RaisePropertyChanged("Summary");
        }
      }
    }
    internal override bool AncestorIsCollapsed
    {
      get
      {
        Task parent = OutlineParent;
        // True when any ancestor is collapsed, found by walking up the chain.
        return parent != null && (parent.IsCollapsed || parent.AncestorIsCollapsed);
      }
    }
    public sealed override bool IsCollapsed
    {
      get { return _isCollapsed; }
      set
      {
        if (_isCollapsed != value)
        {
          _isCollapsed = value;

          // The view refreshes collapse status only outside suppressed updates.
          if (!UpdatingSuppressed && Project != null)
            Project.View.UpdateCollapseStatus();
        }
      }
    }
    internal override int OutlineIndex
    {
      get
      {
        Task parent = OutlineParent;
        // Position among the parent's children; a task without a parent reports 0.
        if (parent != null)
          return parent.OutlineChildren.IndexOf(this);

        return 0;
      }
    }
    internal override OutlineChildren OutlineChildren
    {
      get
      {
        // Created on first access. Its list changes are forwarded as an "OutlineChildren"
        // notification.
        if (_outlineChildren == null)
        {
          _outlineChildren = new OutlineChildren();
          _outlineChildren.ListChanged += (s, e) => RaisePropertyChanged("OutlineChildren");
        }
        return _outlineChildren;
      }
    }
    internal override bool Dirty
    {
      get { return _dirty; }
      set { _dirty = value; }
    }
    #endregion
    #region Internal methods

    internal override void SetProject(Project project)
    {
      base.SetProject(project);

      // The bar styles follow the task's project view and lose it when the task is detached.
      _barStyles.View = project == null ? null : project.View;
    }
    internal override void UpdateInitialized()
    {
      // Any non-default value or summary status marks the task initialized, and all defaults mark
      // it uninitialized. The setter then attaches the task to the outline or detaches it.
      Initialized =
        Name.Length > 0 ||
        Mode != TaskMode.Manual ||
        Start != null ||
        Finish != null ||
        !double.IsNaN(Duration) ||
        DurationUnits != DurationUnits.Days ||
        PercentComplete != 0 ||
        CalendarID != -1 ||
        Deadline != null ||
        ConstraintType != ConstraintType.Default ||
        ConstraintDate != null ||
        Summary;
    }
    internal override bool Reschedule(bool honorPreds)
    {
      // If the project is NULL then the task can be freely modified without starting modification
      if (Project == null || (double.IsNaN(_duration) && (Summary || Mode == TaskMode.Auto ||
        (_start == null && _finish == null))))
      {
        _dirty = false;
        return true;
      }

      // Any cached summary duration is discarded, since the dates may change below.
      _summaryDuration = double.NaN;

      CustomCalendar calendar = Calendar;
      Schedule schedule = Project.View.Schedule;

      if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
      {
        // A forward pass waits until every predecessor is up to date. Returning false leaves the
        // task dirty.
        if (honorPreds && !CheckPredecessors())
          return false;

        if (Mode == TaskMode.Auto)
          UpdateAutoFromStart(calendar, schedule, honorPreds);
        else
          UpdateManualFromStart(calendar, schedule, honorPreds);
      }
      else
      {
        // A backward pass waits until every successor is up to date.
        if (honorPreds && !CheckSuccessors())
          return false;

        if (Mode == TaskMode.Auto)
          UpdateAutoFromFinish(calendar, schedule, honorPreds);
        else
          UpdateManualFromFinish(calendar, schedule, honorPreds);
      }

        // A deadline message is added when the new finish passes the deadline. Earlier messages
        // are not cleared here.
        UpdateDeadlineErrorMessage();

      if (Parts != null)
      {
        // Parts need both dates to be laid out, so the split is dropped when either date is
        // missing.
        if (Start == null || Finish == null)
          _parts = null;
        else
          Parts.UpdatePartDates();
      }

      _dirty = false;

      return true;
    }

    internal override DateTime RoundToNearestUnit(DateTime dt, DurationUnits units)
    {
      // Rounds to the nearest unit boundary by adding half a unit and truncating. For days, 14:00
      // becomes the next midnight and 11:00 the same day's midnight. For hours, 10:40 becomes
      // 11:00.
      switch (units)
      {
        case DurationUnits.Days:
        {
          return dt.AddDays(0.5).Date;
        } 

        case DurationUnits.Hours:
        {
          dt = dt.AddHours(0.5);
          return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0);
        } 

        case DurationUnits.Minutes:
        {
          dt = dt.AddMinutes(0.5);
          return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
        } 

        // Adding 15 days and taking the first of the month rounds day 17 up to the next month and
        // day 10 down to the current one.
        case DurationUnits.Months:
        {
          dt = dt.AddDays(15);
          return new DateTime(dt.Year, dt.Month, 1);
        } 

        case DurationUnits.Weeks:
        {
          // Half a week is added and the result is snapped back to the first day of the week in
          // the view's culture.
          return Util.GetFirstDayOfWeek(dt.AddDays(3.5), (int)Project.View.CultureInfo.DateTimeFormat.FirstDayOfWeek);
        }

        default:
          return dt; 
      }
    }
    internal override BarType IdentifyBarType()
    {
      // Inactive tasks get their own bar types, checked before any other rule.
      if (Inactive)
      {
        if (Summary)
          return BarType.InactiveSummary;

        // Equal start and finish make a milestone.
        if (_start != null && _finish != null && _start == _finish)
          return BarType.InactiveMilestone;

        if (_start == null && _finish == null)
          return BarType.InactiveDurationOnly;

        return BarType.InactiveTask;
      }

      // An auto task without a duration has no bar type yet.
      if (Mode == TaskMode.Auto && double.IsNaN(Duration))
        return BarType.Undefined;

      if (this is GroupTask)
        return BarType.GroupTask;

      // A summary at outline level 0 is the project summary.
      if (Summary)
        return OutlineLevel != 0 ? BarType.SummaryTask : BarType.ProjectSummary;

      if (_start != null && _finish != null)
        return _start != _finish ? (Mode == TaskMode.Auto ? BarType.AutoTask : BarType.ManualTask) : BarType.Milestone;

      if (_start != null)
        return BarType.StartOnly;

      if (_finish != null)
        return BarType.FinishOnly;

      // With no dates, the bar depends on the duration alone, and zero length means a milestone.
      if (!double.IsNaN(_duration))
        return _duration != 0 ? BarType.DurationOnly : BarType.DurationOnlyMilestone;

      return BarType.Undefined;
    }
    internal override BarStyle GetStyle(BarType bt)
    {
      BarStyle style = null;

      // The lookup order is the task's own styles (skipped for group and alias tasks), then the
      // project's styles, then a preset.
      if (!(this is GroupTask || this is AliasTask))
      {
        style = BarStyles.Search(bt);
        if (style != null)
          return style;
      }

      if (Project != null)
      {
        style = Project.BarStyles.Search(bt);
        if (style != null)
          return style;
      }

      // The preset is cloned and added to the project's styles, so later lookups find the shared
      // copy.
      style = (BarStyle)Preset.GetBarStyle(bt).Clone();
      if (Project != null)
      {
        // Adds cloned style to shared collection it allows to modify it at designer.
        Project.BarStyles.Add(style);
      }

      return style;
    }

    internal override string GetDeadlineToolTip()
    {
      if (HideBar)
        return string.Empty;

      StringBuilder sb = new StringBuilder();
      sb.Append(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Common_Deadline", "Deadline:")).Append(' ');
      // Callers must only use this while Deadline has a value, because reading Value on an empty
      // nullable throws.
      sb.Append(Deadline.Value.ToString(Project.View.Schedule.GetGridDateFormat(), Project.View.CultureInfo));
      sb.AppendLine();
      sb.Append(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Common_Task", "Task:")).Append(' ');
      if (Name.Length > 0)
        sb.Append(Name);
      else
        sb.Append(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Common_UnnamedTaskBrief", "Unnamed"));

      return sb.ToString();
    }

    internal override string GetToolTip()
    {
      if (HideBar)
        return string.Empty;

      StringBuilder sb = new StringBuilder();
      // A zero duration is labelled as a milestone. NaN is not equal to zero, so a task without a
      // duration is labelled as a task.
      if (Duration != 0)
      {
        if (Summary)
          sb.Append(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Common_SummaryTask", "Summary Task:")).Append(' ');
        else
          sb.Append(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Common_Task", "Task:")).Append(' ');
      }
      else
      {
        sb.Append(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Common_Milestone", "Milestone:")).Append(' ');
      }
      
      if (Name.Length > 0)
        sb.Append(Name);
      else
        sb.Append(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Common_UnnamedTaskBrief", "Unnamed"));

      // The start line is left out for milestones.
      if (Start != null && Duration != 0)
      {
        sb.AppendLine();
        sb.Append(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Common_Start", "Start:")).Append(' ');
        sb.Append(Start.Value.ToString(Project.View.Schedule.GetGridDateFormat(), Project.View.CultureInfo));
      }

      if (Finish != null)
      {
        sb.AppendLine();
        sb.Append(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Common_Finish", "Finish:")).Append(' ');
        sb.Append(Finish.Value.ToString(Project.View.Schedule.GetGridDateFormat(), Project.View.CultureInfo));
      }

      if (!double.IsNaN(Duration) && Duration != 0)
      {
        sb.AppendLine();
        sb.Append(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Common_Duration", "Duration:")).Append(' ');
        // The duration is shown with up to four decimals, followed by the units text.
        sb.Append(Duration.ToString("#0.####", Project.View.CultureInfo));
        sb.Append(Util.DurationUnitsToString(DurationUnits));
      }

      if (PercentComplete > 0)
      {
        sb.AppendLine();
        sb.Append(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Common_Complete", "Complete:")).Append(' ');
        sb.Append(Util.FormatPercent(PercentComplete, Project.View.CultureInfo));
      }

      if (Notes.Length > 0)
      {
        sb.AppendLine();
        sb.Append(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Common_Notes", "Notes:")).Append(' ');
        sb.Append(Notes);
      }

      return sb.ToString();
    }

    internal override void RejectChild(BaseTask task)
    {
      if (task != null)
      {
        RemoveFromOutlineChildren(task);
        task.OutlineParent = null;
        // A parent whose last child leaves stops being a summary. Its summary dates are then
        // refreshed up the tree.
        if (OutlineChildren.Count == 0)
          Summary = false;

        UpdateSummaryTask();
      }
    }
    internal override void AdoptChild(BaseTask task)
    {
      Task oldParent = task.OutlineParent;
      // A child is always detached from its old parent first, so it never sits under two parents.
      if (oldParent != null)
        oldParent.RejectChild(task);

      // Only initialized tasks are attached. An empty row is detached but not adopted.
      if (task.Initialized)
      {
        task.OutlineParent = this;

        // Adopting a child turns this task into a summary.
        if (!Summary)
          Summary = true;
        

        AddToOutlineChildren(task);
        RemovePredcessorFromChild(this);

        if (!UpdatingSuppressed)
          UpdateSummaryTask();

        // The new parent is expanded so that the adopted child is visible.
        IsCollapsed = false;
      }
    }
    internal override void UpdateSummaryTask()
    {
      if (Summary)
      {
        // The cached dates are recomputed from the children, and the duration cache is cleared so
        // the next read rebuilds it.
        _summaryStartDate = DetermineSummaryStartDate();
        _summaryFinishDate = DetermineSummaryFinishDate();
        _summaryGridStartDate = DetermineSummaryGridStartDate();
        _summaryGridFinishDate = DetermineSummaryGridFinishDate();
        _summaryDuration = double.NaN;

        UpdateDeadlineErrorMessage();
      }
      // Propagation goes up through the cached parent field only, so an unresolved parent ID stops
      // the chain.
      if (_outlineParent != null)
        _outlineParent.UpdateSummaryTask();
    }
    internal bool Outdent()
    {
      // Tasks at level 1 cannot be outdented, so nothing can move to the project summary's level.
      if (OutlineLevel > 1)
      {
        Task parentTask = OutlineParent;

        // Following siblings are taken as children first; for example, with P holding A, B, C,
        // outdenting B makes C a child of B. Then B moves beside P under P's parent.
        AdoptNextSiblings();
        LevelUp();

        parentTask.SetInactiveFromChildren();

        return true;
      }
      return false;
    }
    internal BaseTask Indent(BaseTask parent)
    {
      int ix = OutlineIndex;
      if (ix > 0)
      {
        // The new parent is the previous sibling unless one is passed in.
        BaseTask previousSibling = parent == null ? _outlineParent.OutlineChildren[ix - 1] : parent;
        TaskCollection tasks = Project.Tasks;
        int ix2 = tasks.InnerListIndexOf(this);
        Task previousTask = tasks.FindNearestInitializedTask(ix2);

        // Indenting is allowed only when some initialized task above is at least as deep as this
        // one.
        if (previousSibling != null && previousTask != null && OutlineLevel <= previousTask.OutlineLevel)
        {
          OutlineParent.RejectChild(this);
          previousSibling.AdoptChild(this);

          // If the new parent chain is collapsed, it is expanded so the task remains visible.
          if (AncestorIsCollapsed)
            ExpandTree();

          OutlineParent.SetInactiveFromChildren();
          return previousSibling;
        }
      }
      return null;
    }
    internal override void RemoveChildren()
    {
      OutlineChildren children = OutlineChildren;
      TaskCollection tasks = Project.Tasks;
      // Children are walked in reverse and depth first, so each subtree is emptied before its root
      // is detached and removed from the project tasks.
      for (int i = children.Count - 1; i >= 0; i--)
      {
        BaseTask child = children[i];

        child.RemoveChildren();
        RejectChild(child);
        Task p = child as Task;
        // Wrapper children are unwrapped, so the wrapped task is the one removed.
        if (p == null && child is TaskWrapper)
          p = (child as TaskWrapper).WrappedTask;
        tasks.Remove(p);
      }
    }
    internal void SortChildren(IComparer<Task> comparer)
    {
      List<Task> sortedTasks = new List<Task>();
      OutlineChildren outlCh = OutlineChildren;
      if (outlCh.Count == 0)
        return;

      foreach (Task child in outlCh)
      {
        // Each level is sorted first, then the sorted siblings are passed to the task list.
        child.SortChildren(comparer);
        sortedTasks.Add(child);
      }
      if (sortedTasks.Count > 0)
      {
        sortedTasks.Sort(comparer);
        Project.Tasks.SortRange(sortedTasks);
      }
    }

    internal int GetFurthestChildIndexInTaskCollection()
    {
      OutlineChildren children = OutlineChildren;
      // Gives the highest task-list index within this task's subtree, starting from the task's own
      // index.
      int maxIndex = Project.Tasks.IndexOf(this);
      foreach (BaseTask child in children)
      {
        int childInd = ((Task)child).GetFurthestChildIndexInTaskCollection();
        maxIndex = Math.Max(maxIndex, childInd);
      }

      return maxIndex;
    }

    internal TaskState CreateTaskState()
    {
      TaskState state = new TaskState();

      state.Name = this.Name;
      state.Notes = this.Notes;
      state.HideBar = this.HideBar;
      // Takes a snapshot of editable values, cloning the links one by one, so the state stays
      // independent of later edits to the task's collections.
      state.Deadline = Util.CloneNullable<DateTime>(this.Deadline);

      state.CalendarID = this.CalendarID;
      state.Mode = this.Mode;
      state.Duration = this.Duration;
      state.Start = Util.CloneNullable<DateTime>(this.Start);
      state.Finish = Util.CloneNullable<DateTime>(this.Finish);
      state.ConstraintType = this.ConstraintType;
      state.ConstraintDate = Util.CloneNullable<DateTime>(this.ConstraintDate);
      state.DurationUnits = this.DurationUnits;
      state.ReflectOnSummary = this.ReflectOnSummary;
      state.ReflectOnGroup = this.ReflectOnGroup;
      {
        List<Predecessor> stateColl = state.Predecessors;
        foreach (Predecessor pred in this.Predecessors)
          stateColl.Add(((ICloneable)pred).Clone() as Predecessor);
      }
      {
        List<ResourceRef> stateColl = state.ResourceRefs;
        foreach (ResourceRef rr in this.ResourceRefs)
          stateColl.Add(((ICloneable)rr).Clone() as ResourceRef);
      }

      state.PercentComplete = this.PercentComplete;
      return state;
    }
    #endregion
    #region Private methods

    private void UpdateDeadlineErrorMessage()
    {
      // Only sets a message when the finish passes the deadline; it never clears one.
      if (Finish != null && Deadline != null && Finish > Deadline && Project != null)
      {
        RenvaLin view = Project.View;
        string s = Deadline.Value.ToString(view.Schedule.GetGridDateFormat(), view.CultureInfo);
        ErrorMessage = string.Format(C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "GanttView_TaskGoesPastDeadline", "This task goes past its deadline\non {0}"), s);
      }
    }
    private void NotifyInitialized()
    {
      // Links a newly initialized task into the outline, then asks the view to check its selected
      // task.
      MergeNewChildIntoBranch();
      if (Project != null && Project.View != null)
        Project.View.CheckSelectedTask();
    }
    private void RebindGrid()
    {
      if (Project != null)
        Project.RebindGrid();
    }

    private void UpdateManualFromStart(CustomCalendar calendar, Schedule schedule, bool honorPredecessors)
    {
      // With start priority, start plus duration sets the finish, else finish plus duration sets
      // the start, else both dates set the duration. The duration is the span minus break time, so
      // a 6-day span with 1 day of breaks gives 5.
      if (Project.SchedulePriority == SchedulePriority.Start)
      {
        if (_start != null && !double.IsNaN(_duration))
          _finish = Util.GetFinish(calendar, schedule, (DateTime)_start, CommonDuration, _durationUnits);
        else if (_finish != null && !double.IsNaN(_duration))
          _start = Util.GetStart(calendar, schedule, (DateTime)_finish, CommonDuration, _durationUnits);
        else if (_start != null && _finish != null)
        {
          AdjustParts((DateTime)_start, (DateTime)_finish);

          _duration = Util.GetDuration(calendar, schedule, _durationUnits, (DateTime)_start, (DateTime)_finish) -
            SuspensionDuration;
        }
      }
      else
      {
        // Otherwise both dates win and the duration is recomputed from them. Start or finish is
        // derived only when one date is missing.
        if (_start != null && _finish != null)
        {
          AdjustParts((DateTime)_start, (DateTime)_finish);

          _duration = Util.GetDuration(calendar, schedule, _durationUnits, (DateTime)_start, (DateTime)_finish) -
            SuspensionDuration;

        }
        else if (_start != null && !double.IsNaN(_duration))
          _finish = Util.GetFinish(calendar, schedule, (DateTime)_start, CommonDuration, _durationUnits);
        else if (_finish != null && !double.IsNaN(_duration))
          _start = Util.GetStart(calendar, schedule, (DateTime)_finish, CommonDuration, _durationUnits);
      }

      // Links never move a manual task. A start before a linked predecessor's date, or a finish
      // before a link-derived finish, only sets a warning message.
      if (honorPredecessors)
      {
        Task predTask;
        Task targetTask;
        DateTime? pred = CalcStartFromPredecessors(schedule, out predTask);
        DateTime? succ = CalcFinishFromPredecessors(schedule, out targetTask);
        if ((_start != null && pred != null && _start < pred && predTask != null && !predTask.Inactive && !Inactive) ||
            (_finish != null && succ != null && _finish < succ && targetTask != null && !targetTask.Inactive && !Inactive))
        {
            ErrorMessage = C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "GanttView_LinkConflictError", "Possible scheduling conflict with a linked task");
        }
      }
    }
    private void UpdateManualFromFinish(CustomCalendar calendar, Schedule schedule, bool honorPredecessors)
    {
      // The mirror of the forward manual case, where a finish plus duration takes precedence over
      // a start plus duration.
      if (Project.SchedulePriority == SchedulePriority.Start)
      {
        if (_finish != null && !double.IsNaN(_duration))
          _start = Util.GetStart(calendar, schedule, (DateTime)_finish, CommonDuration, _durationUnits);
        else if (_start != null && !double.IsNaN(_duration))
          _finish = Util.GetFinish(calendar, schedule, (DateTime)_start, CommonDuration, _durationUnits);
        else if (_start != null && _finish != null)
        {
          AdjustParts((DateTime)_start, (DateTime)_finish);

          _duration = Util.GetDuration(calendar, schedule, _durationUnits, (DateTime)_start, (DateTime)_finish) -
            SuspensionDuration;
        }
      }
      else
      {
        if (_start != null && _finish != null)
        {
          AdjustParts((DateTime)_start, (DateTime)_finish);

          _duration = Util.GetDuration(calendar, schedule, _durationUnits, (DateTime)_start, (DateTime)_finish) -
            SuspensionDuration;
        }
        else if (_finish != null && !double.IsNaN(_duration))
          _start = Util.GetStart(calendar, schedule, (DateTime)_finish, CommonDuration, _durationUnits);
        else if (_start != null && !double.IsNaN(_duration))
          _finish = Util.GetFinish(calendar, schedule, (DateTime)_start, CommonDuration, _durationUnits);
      }

      // In a backward pass the conflict check uses successors: the start or finish must not lie
      // after the latest date that they allow.
      if (honorPredecessors)
      {
        Task predTask;
        Task targetTask;
        DateTime? pred = CalcStartFromSuccessors(schedule, out predTask);
        DateTime? succ = CalcFinishFromSuccessors(schedule, out targetTask);
        if ((_start != null && pred != null && _start > pred && predTask != null && !predTask.Inactive) ||
            (_finish != null && succ != null && _finish > succ && targetTask != null && !targetTask.Inactive))
        {
            ErrorMessage = C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "GanttView_LinkConflictError", "Possible scheduling conflict with a linked task");
        }
      }
    }

    private void UpdateAutoFromStart(CustomCalendar calendar, Schedule schedule, bool honorPredecessors)
    {
      // The start comes from links, else from a StartNoEarlierThan date, else from a
      // FinishNoEarlierThan date minus the duration, else from the project start.
      DateTime? pred = honorPredecessors ? CalcStartFromPredecessors(schedule) : null;
      DateTime start;
      if (pred != null)
        start = (DateTime)pred;
      else if (_constraintType == ConstraintType.StartNoEarlierThan && _constraintDate != null)
        start = (DateTime)_constraintDate;
      else if (_constraintType == ConstraintType.FinishNoEarlierThan && _constraintDate != null && !double.IsNaN(_duration))
        start =  Util.GetStart(calendar, schedule, (DateTime)_constraintDate, _duration, _durationUnits);
      else start = Project.GetProjectStartDate();

      // A start that violates a start constraint is moved to the constraint date. If that lands
      // before a link-derived date, a conflict message is set.
      DateTime? constrainedStart = UpdateConstrainedStart(start);
      if (constrainedStart != null)
      {
        if (pred != null && (DateTime)constrainedStart < pred)
          ErrorMessage = C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "GanttView_ConstraintLinkError", "Possible scheduling conflict between a constraint and linked task");
        start = (DateTime)constrainedStart;
      }
      _start = start;
      _finish = null;

      if (!double.IsNaN(_duration))
      {
        // The finish follows from the start and the task's span. Finish-type links and finish
        // constraints may then override it.
        _finish = Util.GetFinish(calendar, schedule, (DateTime)_start, CommonDuration, _durationUnits);

        bool changedFinish = false;
        DateTime? predFinish = honorPredecessors ? CalcFinishFromPredecessors(schedule) : null;
        if (predFinish != null)
        {
          _finish = predFinish;
          changedFinish = true;
        }

        DateTime? constrainedFinish = UpdateConstrainedFinish((DateTime)_finish);
        if (constrainedFinish != null)
        {
          if ((pred != null || predFinish != null) && (DateTime)constrainedFinish < _finish)
            ErrorMessage = C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "GanttView_ConstraintLinkError", "Possible scheduling conflict between a constraint and linked task");
          _finish = constrainedFinish;
          changedFinish = true;
        }

        // When the finish was overridden, the start is recomputed backward from it. A start
        // constraint is applied again and the finish is recomputed if the start moved.
        if (changedFinish)
        {
          _start = Util.GetStart(calendar, schedule, (DateTime)_finish, _duration, _durationUnits);
          constrainedStart = UpdateConstrainedStart((DateTime)_start);
          if (constrainedStart != null)
          {
            if ((DateTime)constrainedStart < _start)
              ErrorMessage = C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "GanttView_ConstraintLinkError", "Possible scheduling conflict between a constraint and linked task");
            _start = constrainedStart;
            _finish = Util.GetFinish(calendar, schedule, (DateTime)_start, CommonDuration, _durationUnits);
          }
        }
      }
    }
    private void UpdateAutoFromFinish(CustomCalendar calendar, Schedule schedule, bool honorPredecessors)
    {
      // The start of the backward pass. The finish comes from successor links, else from a
      // FinishNoLaterThan date, else from a StartNoLaterThan date plus the span, else from the
      // project finish.
      DateTime? succ = honorPredecessors ? CalcFinishFromSuccessors(schedule) : null;
      DateTime finish;
      if (succ != null)
        finish = (DateTime)succ;
      else if (_constraintType == ConstraintType.FinishNoLaterThan && _constraintDate != null)
        finish = (DateTime)_constraintDate;
      else if (_constraintType == ConstraintType.StartNoLaterThan && _constraintDate != null && !double.IsNaN(_duration))
        finish = Util.GetFinish(calendar, schedule, (DateTime)_constraintDate, CommonDuration, _durationUnits);
      else finish = Project.GetProjectFinishDate();

      // The deadline caps the chosen finish.
      if (Deadline != null && finish > Deadline)
        finish = (DateTime)Deadline;

      DateTime? constrainedFinish = UpdateConstrainedFinish(finish);
      if (constrainedFinish != null)
      {
        if (succ != null && (DateTime)constrainedFinish > succ)
          ErrorMessage = C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "GanttView_ConstraintLinkError", "Possible scheduling conflict between a constraint and linked task");
        finish = (DateTime)constrainedFinish;
      }
      _finish = finish;
      _start = null;

      // The start follows from the finish. Start-side successor links and start constraints may
      // override it, after which the finish is re-derived and a finish constraint is checked
      // again.
      if (!double.IsNaN(_duration))
      {
        _start = Util.GetStart(calendar, schedule, (DateTime)_finish, CommonDuration, _durationUnits);

        bool changedStart = false;
        DateTime? predStart = honorPredecessors ? CalcStartFromSuccessors(schedule) : null;
        if (predStart != null)
        {
          _start = predStart;
          changedStart = true;
        }

        DateTime? constrainedStart = UpdateConstrainedStart((DateTime)_start);
        if (constrainedStart != null)
        {
          if ((predStart != null || succ != null) && (DateTime)constrainedStart > _start)
              ErrorMessage = C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "GanttView_ConstraintLinkError", "Possible scheduling conflict between a constraint and linked task");
          _start = constrainedStart;
          changedStart = true;
        }

        if (changedStart)
        {
          _finish = Util.GetFinish(calendar, schedule, (DateTime)_start, CommonDuration, _durationUnits);

          constrainedFinish = UpdateConstrainedFinish((DateTime)_finish);
          if (constrainedFinish != null)
          {
            if ((DateTime)constrainedFinish > _finish)
              ErrorMessage = C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "GanttView_ConstraintLinkError", "Possible scheduling conflict between a constraint and linked task");
            _finish = constrainedFinish;
            _start = Util.GetStart(calendar, schedule, (DateTime)_finish, CommonDuration, _durationUnits);
          }
        }
      }
    }

    /// <summary>
    /// Returns the constraint date only when the given start violates the start constraint, and
    /// null otherwise. With StartNoEarlierThan on day 5, a start on day 3 returns day 5 and a start
    /// on day 6 returns null.
    /// </summary>
    private DateTime? UpdateConstrainedStart(DateTime start)
    {
      DateTime? max = null;
      if (_constraintDate != null)
      {
        if ((_constraintType == ConstraintType.StartNoLaterThan && start > _constraintDate) ||
           (_constraintType == ConstraintType.StartNoEarlierThan && start < _constraintDate) ||
           (_constraintType == ConstraintType.MustStartOn && start != _constraintDate))
          max = _constraintDate;
      }
      return max;
    }
    /// <summary>
    /// The finish-side counterpart, checking only FinishNoLaterThan, FinishNoEarlierThan and
    /// MustFinishOn.
    /// </summary>
    private DateTime? UpdateConstrainedFinish(DateTime finish)
    {
      DateTime? max = null;
      if (_constraintDate != null)
      {
        if ((_constraintType == ConstraintType.FinishNoLaterThan && finish > _constraintDate) ||
          (_constraintType == ConstraintType.FinishNoEarlierThan && finish < _constraintDate) ||
          (_constraintType == ConstraintType.MustFinishOn && finish != _constraintDate))
          max = _constraintDate;
      }
      return max;
    }

    private bool CheckPredecessors()
    {
      // False as soon as any linked predecessor is still dirty, so this task waits for it.
      foreach (Predecessor pred in Predecessors)
      {
        Task predTask = pred.PredecessorTask;
        if (predTask != null && predTask.Dirty)
          return false;
      }

      return true;
    }
    private bool CheckSuccessors()
    {
      int taskID = ID;
      // False when any dirty task lists this task as a predecessor.
      foreach (Task task in Project.Tasks)
      {
        if (task.Dirty && task.ID != taskID && task.Predecessors.Count > 0)
        {
          foreach (Predecessor pred in task.Predecessors)
          {
            if (pred.PredecessorTaskID == taskID)
              return false;
          }
        }
      }

      return true;
    }

    private DateTime? CalcStartFromPredecessors(Schedule schedule)
    {
      Task predTask;
      return CalcStartFromPredecessors(schedule, Predecessors, out predTask);
    }
    private DateTime? CalcStartFromPredecessors(Schedule schedule, out Task predTask)
    {
      return CalcStartFromPredecessors(schedule, Predecessors, out predTask);
    }
    internal DateTime? CalcStartFromPredecessors(Schedule schedule, IEnumerable predecessors)
    {
      Task predTask;
      return CalcStartFromPredecessors(schedule, predecessors, out predTask);
    }

    /// <summary>
    /// The latest date allowed by finish-to-start and start-to-start links, each shifted by its
    /// lag. Other link types are ignored, and null means no link produced a date. predTask ends as
    /// the last linked task found, which is not necessarily the one that set the maximum.
    /// </summary>
    internal DateTime? CalcStartFromPredecessors(Schedule schedule, IEnumerable predecessors, out Task predTask)
    {
      DateTime? start = null;
      predTask = null;
      foreach (Predecessor pred in predecessors)
      {
        DateTime? curr = null;
        if (pred.PredecessorType == PredecessorType.FinishToStart)
        {
          Task task = pred.GetPredecessorTask(this);
          if (task != null && task.Finish != null)
          {
            curr = Util.AddLag(task, schedule, (DateTime)task.Finish, pred.Lag);
            if (curr != null)
            {
              // A finish-based date is moved forward by one working minute of this task's calendar
              // and then stepped back one clock minute. If the loop does not find the minute
              // within its 30000-iteration cap, the lag-adjusted finish is kept.
              int skippedMinutes = 1;
              DateTime d = (DateTime)curr;
              for (int i = 0; skippedMinutes > 0 && i < 30000; i++)
                Util.IncWorkingMinutes(ref d, ref skippedMinutes, Calendar, schedule);
              if (skippedMinutes == 0)
                curr = d.AddMinutes(-1);
            }
            predTask = task;
          }
        }
        else if (pred.PredecessorType == PredecessorType.StartToStart)
        {
          Task task = pred.GetPredecessorTask(this);
          if (task != null && task.Start != null)
          {
            curr = Util.AddLag(task, schedule, (DateTime)task.Start, pred.Lag);
            predTask = task;
          }
        }

        if (curr != null && (start == null || (DateTime)curr > start))
          start = curr;
      }
      return start;
    }

    private DateTime? CalcStartFromSuccessors(Schedule schedule)
    {
      Task succTask;
      return CalcStartFromSuccessors(schedule, out succTask);
    }
    private DateTime? CalcStartFromSuccessors(Schedule schedule, out Task succTask)
    {
      // The earliest date allowed by successors linked start-to-start or start-to-finish, each
      // shifted back by its lag. Only the first link from each successor to this task is
      // considered.
      DateTime? preds = null;
      succTask = null;
      int taskID = ID;
      foreach (Task task in Project.Tasks)
      {
        if (task.ID != taskID && task.Predecessors.Count > 0)
        {
          foreach (Predecessor pred in task.Predecessors)
          {
            if (pred.PredecessorTaskID == taskID)
            {
              DateTime? curr = null;
              if (pred.PredecessorType == PredecessorType.StartToStart)
              {
                if (task.Start != null)
                {
                  curr = Util.AddLag(this, schedule, (DateTime)task.Start, -pred.Lag);
                  succTask = task;
                }
              }
              else if (pred.PredecessorType == PredecessorType.StartToFinish)
              {
                if (task.Finish != null)
                {
                  curr = Util.AddLag(this, schedule, (DateTime)task.Finish, -pred.Lag);
                  succTask = task;
                }
              }

              // An unusable or later candidate ends the successor's check without changing the
              // result, because a start must satisfy the earliest limit.
              if (curr == null || (preds != null && (DateTime)curr >= preds)) 
                break;

              preds = curr;
              break;
            }
          }
        }
      }
      return preds;
    }

    private DateTime? CalcFinishFromPredecessors(Schedule schedule)
    {
      Task predTask;
      return CalcFinishFromPredecessors(schedule, Predecessors, out predTask);
    }
    private DateTime? CalcFinishFromPredecessors(Schedule schedule, out Task predTask)
    {
      return CalcFinishFromPredecessors(schedule, Predecessors, out predTask);
    }
    internal DateTime? CalcFinishFromPredecessors(Schedule schedule, IEnumerable predecessors)
    {
      Task predTask;
      return CalcFinishFromPredecessors(schedule, predecessors, out predTask);
    }
    /// <summary>
    /// The latest finish allowed by finish-to-finish and start-to-finish links, each shifted by its
    /// lag.
    /// </summary>
    internal DateTime? CalcFinishFromPredecessors(Schedule schedule, IEnumerable predecessors, out Task predTask)
    {
      DateTime? finish = null;
      predTask = null;
      foreach (Predecessor pred in predecessors)
      {
        DateTime? curr = null;
        if (pred.PredecessorType == PredecessorType.FinishToFinish)
        {
          Task task = pred.GetPredecessorTask(this);
          if (task != null && task.Finish != null)
          {
            curr = Util.AddLag(task, schedule, (DateTime)task.Finish, pred.Lag);
            predTask = task;
          }
        }
        else if (pred.PredecessorType == PredecessorType.StartToFinish)
        {
          Task task = pred.GetPredecessorTask(this);
          if (task != null && task.Start != null)
          {
            curr = Util.AddLag(task, schedule, (DateTime)task.Start, pred.Lag);
            predTask = task;
          }
        }

        if (curr != null && (finish == null || (DateTime)curr > finish))
          finish = curr;
      }

      return finish;
    }

    private DateTime? CalcFinishFromSuccessors(Schedule schedule)
    {
      Task succTask;
      return CalcFinishFromSuccessors(schedule, out succTask);
    }
    private DateTime? CalcFinishFromSuccessors(Schedule schedule, out Task succTask)
    {
      // The earliest finish allowed by successors linked finish-to-start or finish-to-finish, each
      // shifted back by its lag.
      DateTime? succs = null;
      succTask = null;
      int taskID = ID;
      foreach (Task task in Project.Tasks)
      {
        if (task.ID != taskID && task.Predecessors.Count > 0)
        {
          foreach (Predecessor pred in task.Predecessors)
          {
            if (pred.PredecessorTaskID == taskID)
            {
              DateTime? curr = null;
              if (pred.PredecessorType == PredecessorType.FinishToStart)
              {
                if (task.Start != null)
                {
                  curr = Util.AddLag(this, schedule, (DateTime)task.Start, -pred.Lag);
                  succTask = task;
                }
              }
              else if (pred.PredecessorType == PredecessorType.FinishToFinish)
              {
                if (task.Finish != null)
                {
                  curr = Util.AddLag(this, schedule, (DateTime)task.Finish, -pred.Lag);
                  succTask = task;
                }
              }

              if (curr == null || (succs != null && (DateTime)curr >= succs)) 
                break;

              succs = curr;
              break;
            }
          }
        }
      }
      return succs;
    }

    private void AdoptNextSiblings()
    {
      // The siblings are collected before any are moved, so the reparenting does not disturb the
      // list being walked.
      List<BaseTask> outSib = GetNextSiblings();
      Task curParent = OutlineParent;
      for (int i = 0; i < outSib.Count; i++)
      {
        BaseTask outSibTask = outSib[i];
        curParent.RejectChild(outSibTask);
        AdoptChild(outSibTask);
      }
    }
    private List<BaseTask> GetNextSiblings()
    {
      List<BaseTask> outSib = new List<BaseTask>();

      Task parent = OutlineParent;
      if (parent != null)
      {
        OutlineChildren children = parent.OutlineChildren;

        // Only siblings after this task's own position are collected.
        for (int i = OutlineIndex + 1; i < children.Count; i++)
          outSib.Add(children[i]);
      }

      return outSib;
    }
    private void LevelUp()
    {
      Task parent = OutlineParent;
      // Callers ensure the level is above 1, so a grandparent exists.
      Task grandParent = parent.OutlineParent;

      parent.RejectChild(this);
      grandParent.AdoptChild(this);
    }
    private void MergeNewChildIntoBranch()
    {
      // Group tasks are never merged automatically.
      if (this is GroupTask)
        return;

      TaskCollection tasks;
      // Only tasks not yet in the outline, other than the project summary, are merged, and nothing
      // is merged while the task list is resetting.
      if (OutlineParent == null && Project != null && this != Project.ProjectSummary)
      {
        tasks = Project.Tasks;
        if (tasks.Resetting)
          return;

        int taskInd = tasks.InnerListIndexOf(this);
        // The parent is chosen from the task's position in the list, after which the branch is
        // expanded so the task is visible.
        Task futureParent = tasks.FindFutureOutlineParent(taskInd);
        futureParent.AdoptChild(this);
        ExpandTree();
      }
    }
    // These four methods can also find the GridStart/GridFinish date.
    private DateTime? DetermineSummaryStartDate()
    {
      DateTime? startDate = null;
      foreach (BaseTask task in OutlineChildren)
      {
        // Ignores invalid tasks if design mode.
        if (task.Project != null || Project == null || !Project.View.IsDesignMode)
        {
          // Inactive children are skipped unless the summary itself is inactive. A child without
          // its own start falls back to its timescale start.
          if (!task.Inactive || Inactive)
          {
            DateTime? taskStart = task.Start ?? task.GetTimescaleStartDate();
            if (taskStart != null)
            {
              if ((startDate == null) || (startDate.Value > taskStart.Value))
                startDate = taskStart.Value;
            }
          }
        }
      }
      return startDate;
    }
    private DateTime? DetermineSummaryFinishDate()
    {
      DateTime? finishDate = null;
      foreach (BaseTask task in OutlineChildren)
      {
        // Ignores invalid tasks if design mode.
        if (task.Project != null || Project == null || !Project.View.IsDesignMode)
        {
          // The latest finish wins, using the same inactive rule and timescale fallback as the
          // start.
          if (!task.Inactive || Inactive)
          {
            DateTime? taskFinish = task.Finish ?? task.GetTimescaleFinishDate();
            if (taskFinish != null)
            {
              if ((finishDate == null) || (finishDate.Value < taskFinish.Value))
                finishDate = taskFinish.Value;
            }
          }
        }
      }
      return finishDate;
    }
    private DateTime? DetermineSummaryGridStartDate()
    {
      DateTime? startDate = null;
      foreach (BaseTask task in OutlineChildren)
      {
        // Ignores invalid tasks if design mode.
        if (task.Project != null || Project == null || !Project.View.IsDesignMode)
        {
          if (!task.Inactive || Inactive)
          {
            // Grid dates are used here, so these values may differ from Start and Finish.
            DateTime? taskStart = task.GridStart ?? task.GetTimescaleGridStartDate();
            if (taskStart != null)
            {
              if ((startDate == null) || (startDate.Value > taskStart.Value))
                startDate = taskStart.Value;
            }
          }
        }
      }
      return startDate;
    }
    private DateTime? DetermineSummaryGridFinishDate()
    {
      DateTime? finishDate = null;
      foreach (BaseTask task in OutlineChildren)
      {
        // Ignores invalid tasks if design mode.
        if (task.Project != null || Project == null || !Project.View.IsDesignMode)
        {
          if (!task.Inactive || Inactive)
          {
            DateTime? taskFinish = task.GridFinish ?? task.GetTimescaleGridFinishDate();
            if (taskFinish != null)
            {
              if ((finishDate == null) || (finishDate.Value < taskFinish.Value))
                finishDate = taskFinish.Value;
            }
          }
        }
      }
      return finishDate;
    }

    private double DetermineSummaryGridDuration()
    {
      // Measured between the grid dates in the summary's units, and NaN when either date or the
      // project is missing.
      if (GridStart != null && GridFinish != null && Project != null)
      {
        return Util.GetDuration(Calendar, Project.View.Schedule, _durationUnits, (DateTime)GridStart, (DateTime)GridFinish);
      }

      return double.NaN;
    }

    private double DetermineSummaryDuration()
    {
      // Measured between the derived summary dates, and NaN when they are incomplete.
      if (Start != null && Finish != null && Project != null)
      {
        return Util.GetDuration(Calendar, Project.View.Schedule, _durationUnits, (DateTime)Start, (DateTime)Finish);
      }

      return double.NaN;
    }
    private void AddToOutlineChildren(BaseTask child)
    {
      // Adding a child that is already present has no effect.
      if (OutlineChildren.Contains(child))
        return;

      Task task = child as Task;
      // Wrappers and aliases are positioned by the task they stand for.
      if (task == null && child is TaskWrapper)
        task = (child as TaskWrapper).WrappedTask;
      else if (task is AliasTask)
          task = (child as AliasTask).SourceTask;
      int ix = IndexToInsert(task, child is Task);
      OutlineChildren.Insert(ix, child);
    }
    private void RemoveFromOutlineChildren(BaseTask child)
    {
      OutlineChildren.Remove(child);
    }
    private int IndexToInsert(Task task, bool getFromOriginal)
    {
      // Real tasks are located through the inner list and other children through IndexOf.
      int indTask = getFromOriginal ? Project.Tasks.InnerListIndexOf(task) : Project.Tasks.IndexOf(task);
      // Scans from the end and places the child after the last child that sits earlier in the task
      // list. With existing children at 2, 7 and 9, a new task at 8 goes to position 2, after the
      // one at 7.
      for (int i = OutlineChildren.Count - 1; i >= 0; i--)
      {
        BaseTask existChild = OutlineChildren[i];
        Task p = existChild as Task;
        if (p == null && existChild is TaskWrapper)
          p = (existChild as TaskWrapper).WrappedTask;
        int childInd = getFromOriginal ? Project.Tasks.InnerListIndexOf(p) : Project.Tasks.IndexOf(p);
        if (indTask > childInd)
          return i + 1;
      }
      return 0;
    }
    private void ExpandTree()
    {
      Task parent = OutlineParent;
      // Walks up and uncollapses each ancestor until none is collapsed.
      while (AncestorIsCollapsed)
      {
        parent.IsCollapsed = false;
        parent = parent.OutlineParent;
        if (parent == null) break;
      }
    }

    private void SetChildrenPercentComplete(double demandPercent)
    {
      // Subtasks may have start/end in the middle of the summary progress range.
      // In such cases we have to move the summary progress stop till subtasks will
      // be completed in required persentage. Such observation by the precise algorithm
      // gives ideal result but it is easy to make 99% from 100% due to round.

      // To reduce accumulation of the precision errors, the following algorithm doesn't calculate
      // percentages for child tasks. It finds the summary complete date then calculate
      // duration of complited part for every child task. Now the percent complite value
      // could be better calculated at once.

      List<BaseTask> children = new List<BaseTask>();
      // Inactive children neither receive progress nor count toward the total.
      foreach (BaseTask child in OutlineChildren)
      {
        if (!child.Inactive)
          children.Add(child);
      }

      int length = children.Count;
      double epsilon = 0.0001;
      DateTime?[] starts = new DateTime?[length];
      DateTime?[] finishes = new DateTime?[length];
      double[] durations = new double[length];
      double fullDuration = 0;

      // For each child, the start, the length in days and the resulting finish are recorded once,
      // and the lengths are summed into fullDuration.
      for (int i = 0; i < length; i++)
      {
        BaseTask child = children[i];
        starts[i] = child.GetTimescaleStartDate();
        durations[i] = child.GetDurationInDays();
        finishes[i] = Util.GetFinish(Calendar, Project.View.Schedule, (DateTime)starts[i], durations[i], DurationUnits.Days);
        fullDuration += durations[i];
      }

      double minDuration = 0;
      double maxDuration = GetDurationInDays();

      // Bisects the number of days, counted from the summary start, at which the summary counts as
      // complete, until the measured share matches the requested one within epsilon.
      while (minDuration < maxDuration - 0.000001)
      {
        double minMaxDuration = (minDuration + maxDuration) / 2;
        DateTime currTaskComplDate = Util.GetFinish(Calendar, Project.View.Schedule, (DateTime)Start, minMaxDuration, DurationUnits.Days);
        double complDuration = 0;
        double[] childComplDurations = new double[length];

        for (int i = 0; i < length; i++)
        {
          BaseTask child = children[i];
          double taskDuration = durations[i];
          // Children finished by the candidate date count in full, and children in progress count
          // with the working days elapsed.
          if (finishes[i] != null && currTaskComplDate >= finishes[i])
          {
            complDuration += taskDuration;
            childComplDurations[i] = taskDuration;
          }
          else if (starts[i] != null && currTaskComplDate > starts[i])
          {
            double diff = Util.GetDuration(child.Calendar, child.Project.View.Schedule, DurationUnits.Days, (DateTime)starts[i], currTaskComplDate);
            if (diff < taskDuration)
            {
              complDuration += diff;
              childComplDurations[i] = diff;
            }
          }
        }

        double currPercCompl = complDuration / fullDuration;
        // For example, two 4-day children in sequence with a request of 0.5 meet at 4 days: the
        // first gets 100% and the second 0%. Values are rounded to whole percent.
        if (Math.Abs(currPercCompl - demandPercent) < epsilon)
        {
          for (int i = 0; i < length; i++)
          {
            BaseTask child = children[i];
            if (childComplDurations[i] == 0)
              child.PercentComplete = 0;
            else
              child.PercentComplete = Math.Round(childComplDurations[i] / durations[i] * 100) / 100;
          }
          return;
        }
        // If the interval shrinks without a match, for example when the children have no duration
        // in total and the ratio is not a number, no child is changed.
        if (currPercCompl > demandPercent)
          maxDuration = minMaxDuration;
        else
          minDuration = minMaxDuration;
      }
    }
    private void SetInactive(bool value)
    {
      // don't process inactivation while the view is in Designer mode
      if (Project != null && Project.View.IsDesignMode && PercentComplete > 0 && value)
        return;

      _inactive = value;
      // The state is pushed unconditionally down the whole subtree.
      foreach (BaseTask child in OutlineChildren)
        ((Task)child).SetInactive(value);
    }
    private void SetInactiveFromChildren()
    {
      // A parent is inactive only when it has children and all of them are inactive. The change
      // then moves up the tree.
      bool inact = OutlineChildren.Count > 0;
      foreach (Task child in OutlineChildren)
        inact &= child.Inactive;

      if (Inactive != inact)
      {
        _inactive = inact;
        if (OutlineParent != null)
          OutlineParent.SetInactiveFromChildren();

        RaisePropertyChanged("Inactive");
      }
    }

    #endregion
    #region ICustomTypeDescriptor Members

    AttributeCollection ICustomTypeDescriptor.GetAttributes()
    {
      // Attributes are taken from BaseTask rather than from this type.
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

    /// <summary>
    /// Property names hidden from the designer's property list.
    /// </summary>
    private static readonly string[] _excludedProperties = new string[] { "IsEdit", "Key", "Summary", "IsCollapsed" };

    PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
    {
      // The attributes filter is ignored; every type property is read.
      PropertyDescriptorCollection rawProperties = TypeDescriptor.GetProperties(typeof(Task), null);
      List<PropertyDescriptor> properties = new List<PropertyDescriptor>();

      // The calculated properties from the converter, bound to this task's project, come first in
      // the list.
      TaskConverter tc = new TaskConverter();
      tc.SetProject(Project);
      PropertyDescriptorCollection calcedProperties = tc.GetProperties(null);
      if(calcedProperties != null)
      {
        foreach(PropertyDescriptor pr in calcedProperties)
        {
          properties.Add(pr);
        }
      }

      foreach(PropertyDescriptor pr in rawProperties)
      {
        // In design mode the excluded names are dropped, and Predecessors is hidden on the project
        // summary.
        if(Project == null || Project.View == null || !Project.View.IsDesignMode ||
          !Array.Exists(_excludedProperties, s => s.Equals(pr.Name)) && 
          !(Project.ProjectSummary == this && pr.Name == "Predecessors"))
        {
          properties.Add(pr);
        }
      }

      // At run time, descriptors for custom field columns are appended so the grid can bind to
      // them.
      if(Project != null && Project.View != null && !Project.View.IsDesignMode)
      {
        foreach(BaseColumn column in Project.View.Columns)
        {
          if(column is CustomFieldColumn && (column as CustomFieldColumn).PropertyDescriptor != null)
          {
            properties.Add((column as CustomFieldColumn).PropertyDescriptor);
          }
        }
      }
      return new PropertyDescriptorCollection(properties.ToArray());
    }

    PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
    {
      return ((ICustomTypeDescriptor)this).GetProperties(null);
    }

    object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
    {
      return this;
    }

    #endregion

    #region ITypeDescriptorContext

    System.ComponentModel.IContainer System.ComponentModel.ITypeDescriptorContext.Container
    {
      // The task acts as its own descriptor context, with no container.
      get { return null; }
    }

    object System.ComponentModel.ITypeDescriptorContext.Instance
    {
      get { return this; }
    }

    void System.ComponentModel.ITypeDescriptorContext.OnComponentChanged()
    {
    }

    bool System.ComponentModel.ITypeDescriptorContext.OnComponentChanging()
    {
      // Changes are always permitted, and the change callback does nothing.
      return true;
    }

    System.ComponentModel.PropertyDescriptor System.ComponentModel.ITypeDescriptorContext.PropertyDescriptor
    {
      get { return TypeDescriptor.GetDefaultProperty(typeof(Task)); }
    }

    #endregion

    object System.IServiceProvider.GetService(Type serviceType)
    {
      // No services are offered.
      return null;
    }
  }
}
