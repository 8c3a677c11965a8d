using C1.Schedule;
using C1.Win.GanttView;
using C1.Win.GanttView.Localization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;

namespace C1.GanttView
{
  [ToolboxItem(false), DesignerCategory("Data"), DesignTimeVisible(false)]
  public class RenvaLinStorage : StorageComponent
  {
    TasksStorage _taskStorage;
    ResourceStorage _resourceStorage;
    PropertyStorage<IKeyName> _propertyStorage;
    CalendarStorage _calendarStorage;

    /// <summary>
    /// Each storage is built before its Site is set, and the storage component is passed to each
    /// one.
    /// </summary>
    internal RenvaLinStorage(RenvaLin control)
    {
      _taskStorage = new TasksStorage(this, control);
      _resourceStorage = new ResourceStorage(this, control);
      _propertyStorage = new PropertyStorage<IKeyName>(this);
      // Only the project and the schedule take part in property binding; their KeyName values form
      // the first segment of every stored key.
      _propertyStorage.Objects = new IKeyName[] { control.Project, control.Schedule };
      _calendarStorage = new CalendarStorage(this, control);

      // Each child storage is sited on this component, so it reaches the designer container
      // through this component.
      _taskStorage.Site = this;
      _resourceStorage.Site = this;
      _propertyStorage.Site = this;
      _calendarStorage.Site = this;
    }

    /// <summary>
    /// Returns the <see cref="TasksStorage"/> object. 
    /// Use it's Mappings property to map gantt displayed fields to the appropriate fields in your data source.
    /// </summary>
    [C1Description("Storage.TasksStorage", "The TasksStorage object."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public TasksStorage TasksStorage
    {
      get { return _taskStorage; }
    }
    /// <summary>
    /// Returns the <see cref="ResourceStorage"/> object.
    /// Use it's Mappings property to map gantt displayed fields to the appropriate fields in your data source.
    /// </summary>
    [C1Description("Storage.ResourceStorage", "The ResourceStorage object."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public ResourceStorage ResourceStorage
    {
      get { return _resourceStorage; }
    }
    /// <summary>
    /// Returns the <see cref="PropertyStorage{T}"/> object.
    /// Use it's Key and Value properties to map gantt displayed fields to the appropriate fields in your data source.
    /// </summary>
    [C1Description("Storage.PropertyStorage", "The PropertyStorage object."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public PropertyStorage<IKeyName> PropertyStorage
    {
      get { return _propertyStorage; }
    }
    /// <summary>
    /// Returns the <see cref="CalendarStorage"/> object.
    /// Use it's Mappings property to map scheduler displayed fields to the appropriate fields in your data source.
    /// </summary>
    [C1Description("Storage.CalendarStorage", "The CalendarStorage object."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public CalendarStorage CalendarStorage
    {
      get { return _calendarStorage; }
    }
  }
}
