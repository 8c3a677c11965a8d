/*
 * Presents a Task through a BaseTask by forwarding nearly all data, scheduling, styling and child
 * handling to the wrapped task, while keeping its own outline parent as both a reference and an
 * ID. Level and collapsed-ancestor checks use the wrapper's own parent chain, but outline index
 * and children come from the wrapped task. Summary updates run on the wrapped task first and then
 * climb the wrapper's parent. Through ICustomTypeDescriptor it reports Task's type metadata and a
 * property list built from a TaskConverter, Task's own properties and, outside design mode, custom
 * field columns.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using BELVIVAN;
using BELVIVAN.GanttView;

#nullable disable
#pragma warning disable 1591 // disable warning about missing XML comments

namespace C1.GanttView
{
  /// <summary>
  /// GanttView internal type. Not for public use.
  /// </summary>
  internal class TaskWrapper : BaseTask, ICustomTypeDescriptor
  {
    /// <summary>
    /// Every forwarding member dereferences this field, so it must be non-null before anything but
    /// the outline parent members is used; the constructor does not check it.
    /// </summary>
    private Task _wrappedTask;
    public TaskWrapper(Task wrappedTask)
    {
      _wrappedTask = wrappedTask;
    }

    /// <summary>
    /// Returns a clone of the wrapped Task, not a new wrapper, so the copy does not carry this
    /// wrapper's outline parent.
    /// </summary>
    public override object Clone()
    {
      return _wrappedTask.Clone();
    }
    /// <summary>
    /// Does nothing and does not call the base, so disposing the wrapper leaves the wrapped task
    /// usable.
    /// </summary>
    public override void Dispose()
    {
      return;
    }

    /// <summary>
    /// Validation text, through both this property and the column indexer below, comes from the
    /// wrapped task.
    /// </summary>
    internal override string Error
    {
      get 
      {
        return _wrappedTask.Error;
      }
    }
    public override string this[string columnName] 
    { 
      get 
      {
        return _wrappedTask[columnName];
      }
    }

    internal override double CommonDuration
    {
      get { return _wrappedTask.CommonDuration; }
    }

    internal override double SuspensionDuration
    {
      get { return _wrappedTask.SuspensionDuration; }
    }

    internal override double WorkDuration
    {
      get { return _wrappedTask.WorkDuration; }
    }

    /// <summary>
    /// Writes go to the wrapped task; the internal setter keeps the base member's accessibility.
    /// </summary>
    public override Parts Parts
    {
      get
      {
        return _wrappedTask.Parts;
      }
      internal set
      {
        _wrappedTask.Parts = value;
      }
    }

    public override bool Inactive
    {
      get
      {
        return _wrappedTask.Inactive;
      }
      set
      {
        _wrappedTask.Inactive = value;
      }
    }

    public override bool ReflectOnSummary
    {
      get
      {
        return _wrappedTask.ReflectOnSummary;
      }
      set
      {
        _wrappedTask.ReflectOnSummary = value;
      }
    }

    public override bool ReflectOnGroup
    {
      get
      {
        return _wrappedTask.ReflectOnGroup;
      }
      set
      {
        _wrappedTask.ReflectOnGroup = value;
      }
    }
    /// <summary>
    /// Replacing the target keeps this wrapper's outline parent fields, because those are not
    /// forwarded.
    /// </summary>
    public Task WrappedTask
    {
      get { return _wrappedTask; }
      set { _wrappedTask = value; }
    }

    /// <summary>
    /// Setting ID here renames the wrapped task, and a wrapper holding this task as its outline
    /// parent reports the new ID at once.
    /// </summary>
    public override int ID
    {
      get { return _wrappedTask.ID; }
      set { _wrappedTask.ID = value; }
    }
    public override bool Initialized
    {
      get { return _wrappedTask.Initialized; }
      set { _wrappedTask.Initialized = value; }
    }
    public override string Name
    {
      get { return _wrappedTask.Name; }
      set { _wrappedTask.Name = value; }
    }
    public override object GridTaskMode
    {
      get { return _wrappedTask.GridTaskMode; }
      set { _wrappedTask.GridTaskMode = value; }
    }
    public override TaskMode Mode
    {
      get { return _wrappedTask.Mode; }
      set { _wrappedTask.Mode = value; }
    }
    public override int CalendarID
    {
      get { return _wrappedTask.CalendarID; }
      set { _wrappedTask.CalendarID = value; }
    }
    public override CustomCalendar Calendar
    {
      get { return _wrappedTask.Calendar; }
      set { _wrappedTask.Calendar = value; }
    }
    /// <summary>
    /// This and the collection and name members below have no setter, but they return the wrapped
    /// task's own objects, so edits through them change the wrapped task.
    /// </summary>
    public override BarStyleCollection BarStyles
    { 
      get { return _wrappedTask.BarStyles;}
    }
    public override FieldStyleCollection FieldStyles
    {
      get { return _wrappedTask.FieldStyles; }
    }
    public override DateTime? GridStart
    {
      get { return _wrappedTask.GridStart; }
      set { _wrappedTask.GridStart = value; }
    }
    public override DateTime? Start
    {
      get { return _wrappedTask.Start; }
      set { _wrappedTask.Start = value; }
    }
    public override DateTime? GridFinish
    {
      get { return _wrappedTask.GridFinish; }
      set { _wrappedTask.GridFinish = value; }
    }
    public override DateTime? Finish
    {
      get { return _wrappedTask.Finish; }
      set { _wrappedTask.Finish = value; }
    }
    public override double GridDuration
    {
      get { return _wrappedTask.GridDuration; }
      set { _wrappedTask.GridDuration = value; }
    }
    public override double Duration
    {
      get { return _wrappedTask.Duration; }
      set { _wrappedTask.Duration = value; }
    }
    public override object GridDurationUnits
    {
      get { return _wrappedTask.GridDurationUnits; }
      set { _wrappedTask.GridDurationUnits = value; }
    }
    public override DurationUnits DurationUnits
    {
      get { return _wrappedTask.DurationUnits; }
      set { _wrappedTask.DurationUnits = value; }
    }
    public override double GridPercent
    {
      get { return _wrappedTask.GridPercent; }
      set { _wrappedTask.GridPercent = value; }
    }
    public override double PercentComplete
    {
      get { return _wrappedTask.PercentComplete; }
      set { _wrappedTask.PercentComplete = value; }
    }
    public override DateTime? Deadline
    {
      get { return _wrappedTask.Deadline; }
      set { _wrappedTask.Deadline = value; }
    }
    public override object GridConstraintType
    {
      get { return _wrappedTask.GridConstraintType; }
      set { _wrappedTask.GridConstraintType = value; }
    }
    public override ConstraintType ConstraintType
    {
      get { return _wrappedTask.ConstraintType; }
      set { _wrappedTask.ConstraintType = value; }
    }
    public override DateTime? GridConstraintDate
    {
      get { return _wrappedTask.GridConstraintDate; }
      set { _wrappedTask.GridConstraintDate = value; }
    }
    public override DateTime? ConstraintDate
    {
      get { return _wrappedTask.ConstraintDate; }
      set { _wrappedTask.ConstraintDate = value; }
    }
    public override bool HideBar
    {
      get { return _wrappedTask.HideBar; }
      set { _wrappedTask.HideBar = value; }
    }
    public override string GridPredecessors
    {
      get { return _wrappedTask.GridPredecessors; }
    }
    public override PredecessorCollection Predecessors
    {
      get { return _wrappedTask.Predecessors; }
    }
    public override string ResourceNames
    {
      get { return _wrappedTask.ResourceNames; }
    }
    
    public override ResourceRefCollection ResourceRefs
    {
      get { return _wrappedTask.ResourceRefs; }
    }
    public override string ErrorMessage
    {
      get { return _wrappedTask.ErrorMessage; }
      set { _wrappedTask.ErrorMessage = value; }
    }
    public override string Notes
    {
      get { return _wrappedTask.Notes; }
      set { _wrappedTask.Notes = value; }
    }
    /// <summary>
    /// Outline position belongs to the wrapper alone; -1 in the ID field means no parent.
    /// </summary>
    private Task _outlineParent;
    private int _outlineParentID = -1;
    /// <summary>
    /// Counts only parent references: a parent with no parent gives level 1, and a parent at level
    /// 2 gives 3. If just an ID is stored and the reference is null, the level is 0.
    /// </summary>
    public override int OutlineLevel
    {
      get
      {
        Task t = OutlineParent;
        if (t != null)
          return t.OutlineLevel + 1;
        else
          return 0; // top level
      }
    }
    /// <summary>
    /// The getter prefers the live ID of the parent reference and falls back to the stored ID.
    /// </summary>
    public override int OutlineParentID
    {
      get
      {
        if (_outlineParent != null)
          return _outlineParent.ID;
        else
          return _outlineParentID;
      }
      // Changing the ID clears the reference: with -1 stored, setting 5 stores 5, drops the
      // reference and raises the event, and setting 5 again does nothing. Until a reference is
      // assigned, OutlineParent stays null and OutlineLevel is 0.
      set
      {
        if (_outlineParentID != value)
        {
          _outlineParent = null;
          _outlineParentID = value;
          RaisePropertyChanged("OutlineParent");
        }
      }
    }
    public override Task OutlineParent
    {
      get { return _outlineParent; }
      set
      {
        // Both fields are stored before the change event is raised, so listeners read the new
        // parent during the event.
        int id = value == null ? -1 : value.ID;
        // The parent is compared by ID and by reference, so a task whose ID is already stored
        // still sets the parent reference.
        if (id != _outlineParentID || value != _outlineParent)
        {
          _outlineParentID = id;
          _outlineParent = value;
          RaisePropertyChanged("OutlineParent");
        }
      }
    }
    /// <summary>
    /// Splitting, duration, field access and rescheduling below all act on the wrapped task's data.
    /// </summary>
    internal override void UpdateParts()
    { _wrappedTask.UpdateParts(); }
    
    internal override int GetSubtaskToSplit(DateTime start)
    {
      return _wrappedTask.GetSubtaskToSplit(start);
    }

    public override bool SplitTask(DateTime start, double duration)
    {
      return _wrappedTask.SplitTask(start, duration);
    }
    public override double GetDurationInDays()
    {
      return _wrappedTask.GetDurationInDays();
    }
    public override object GetFieldValue(string fieldName, object defaultValue)
    {
      return _wrappedTask.GetFieldValue(fieldName, defaultValue);
    }
    public override bool SetFieldValue(string fieldName, object value)
    {
      return _wrappedTask.SetFieldValue(fieldName, value);
    }
    /// <summary>
    /// Summary and IsCollapsed are sealed, so subclasses cannot stop them from forwarding.
    /// </summary>
    public sealed override bool Summary 
    {
      get { return _wrappedTask.Summary; }
      internal set { _wrappedTask.Summary = value; }
    }
    /// <summary>
    /// Walks the wrapper's parent chain, not the wrapped task's: if the parent is expanded but the
    /// grandparent is collapsed, the result is true. With no parent it is false.
    /// </summary>
    internal override bool AncestorIsCollapsed
    {
      get 
      { 
        Task p = OutlineParent;
        return (p != null && (p.IsCollapsed || p.AncestorIsCollapsed)); 
      }
    }
    public sealed override bool IsCollapsed
    {
      get { return _wrappedTask.IsCollapsed; }
      set { _wrappedTask.IsCollapsed = value; }
    }
    /// <summary>
    /// Index and children come from the wrapped task even though parent and level come from the
    /// wrapper.
    /// </summary>
    internal override int OutlineIndex
    {
      get { return _wrappedTask.OutlineIndex; }
    }
    internal override OutlineChildren OutlineChildren
    {
      get { return _wrappedTask.OutlineChildren; }
    }
    internal override bool Dirty
    {
      get { return _wrappedTask.Dirty; }
      set { _wrappedTask.Dirty = value; }
    }

    internal override bool IsFilterd
    {
      get
      {
        return _wrappedTask.IsFilterd;
      }
      set
      {
        _wrappedTask.IsFilterd = value;
      }
    }
    /// <summary>
    /// The wrapped task gets the project first, then the base, so the wrapper's own Project, which
    /// GetProperties reads, is set too.
    /// </summary>
    internal override void SetProject(Project project)
    {
      _wrappedTask.SetProject(project);
      base.SetProject(project);
    }
    internal override void UpdateInitialized()
    {
      _wrappedTask.UpdateInitialized();
    }
    internal override bool Reschedule(bool honorPreds)
    {
      return _wrappedTask.Reschedule(honorPreds);
    }

    internal override DateTime RoundToNearestUnit(DateTime dt, DurationUnits units)
    {
      return _wrappedTask.RoundToNearestUnit(dt, units);
    }
    internal override BarType IdentifyBarType()
    {
      return _wrappedTask.IdentifyBarType();
    }

    internal override BarStyle GetStyle(BarType bt)
    {
      return _wrappedTask.GetStyle(bt);
    }

    internal override string GetDeadlineToolTip()
    {
      return _wrappedTask.GetDeadlineToolTip();
    }

    internal override string GetToolTip()
    {
      return _wrappedTask.GetToolTip();
    }
    /// <summary>
    /// Adopting and rejecting children changes the wrapped task's child list.
    /// </summary>
    internal override void RejectChild(BaseTask task)
    {
      _wrappedTask.RejectChild(task);
    }

    internal override void AdoptChild(BaseTask task)
    {
      _wrappedTask.AdoptChild(task);
    }
    /// <summary>
    /// Does nothing, so the wrapped task's children are left in place.
    /// </summary>
    internal override void RemoveChildren()
    {
      return;
    }
    /// <summary>
    /// The wrapped task is recomputed before the parent is asked, so the parent reads the updated
    /// values; the parent is this wrapper's own, not the wrapped task's.
    /// </summary>
    internal override void UpdateSummaryTask()
    {
      _wrappedTask.UpdateSummaryTask();

      if (OutlineParent != null)
        OutlineParent.UpdateSummaryTask();
    }

    #region ICustomTypeDescription
    /// <summary>
    /// Attributes come from BaseTask, while the other metadata below comes from Task, so designers
    /// and binding treat the wrapper as a Task.
    /// </summary>
    AttributeCollection ICustomTypeDescriptor.GetAttributes()
    {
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
    /// Skipped from Task's property list in design mode, together with Predecessors.
    /// </summary>
    private static readonly string[] _excludedProperties = new string[4] { "IsEdit", "Key","Summary", "IsCollapsed" };

    /// <summary>
    /// The attributes argument is ignored. The list is built in order: TaskConverter properties for
    /// this project, then Task properties, then custom field descriptors, with no check for
    /// repeated names.
    /// </summary>
    PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
    {
      PropertyDescriptorCollection bc = TypeDescriptor.GetProperties(typeof(Task), null);
      List<PropertyDescriptor> pdList = new List<PropertyDescriptor>();

      TaskConverter tc = new TaskConverter();
      tc.SetProject(Project);
      PropertyDescriptorCollection cpdc = tc.GetProperties(null);
      if (cpdc != null)
      {
        foreach (PropertyDescriptor pd in cpdc)
        {
          pdList.Add(pd);
        }
      }
      foreach (PropertyDescriptor pr in bc)
      {
        // Filtering needs a project, a view and design mode all present; with no project or view,
        // every Task property is kept.
        if (Project != null && Project.View != null &&
             Project.View.IsDesignMode == true && (Array.Exists<string>(_excludedProperties, (s) => s.Equals(pr.Name)) || pr.Name == "Predecessors"))
          continue;
        pdList.Add(pr);
      }
      // Custom field columns are added only outside design mode, and only those with a descriptor;
      // with no project or view, none are added.
      if (Project != null && Project.View != null && Project.View.IsDesignMode == false)
      {
        foreach (BaseColumn col in Project.View.Columns)
        {
          if (col is CustomFieldColumn && (col as CustomFieldColumn).PropertyDescriptor != null)
            pdList.Add((col as CustomFieldColumn).PropertyDescriptor);
        }
      }
      return new PropertyDescriptorCollection(pdList.ToArray());
    }
    /// <summary>
    /// Routes to the attribute overload with null, so both calls give the same filtered list.
    /// </summary>
    PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
    {
      return ((ICustomTypeDescriptor)this).GetProperties(null);
    }
    /// <summary>
    /// Names the wrapper as owner, so descriptor reads and writes go through the overrides above to
    /// the wrapped task.
    /// </summary>
    object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
    {
      return this;
    }
    #endregion
  }
}
