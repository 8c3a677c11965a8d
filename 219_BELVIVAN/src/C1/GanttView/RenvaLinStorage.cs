using System;

namespace C1.GanttView
{
	/// <summary>
	/// Represents a main storage component for different parts of the project.
	/// </summary>
	[System.ComponentModel.DesignerCategory("Data")]
	[System.ComponentModel.DesignTimeVisible(false)]
	[System.ComponentModel.ToolboxItem(false)]
	public class RenvaLinStorage : C1.Schedule.StorageComponent
	{
		private TasksStorage _taskStorage;
		private ResourceStorage _resourceStorage;
		private PropertyStorage<IKeyName> _propertyStorage;
		private CalendarStorage _calendarStorage;
		private readonly BELVIVAN.GanttView.RenvaLin _ganttView;

		/// <summary>
		/// Internal storage instance.
		/// </summary>
		/// <param name="control">Control that uses that storage.</param>
		internal RenvaLinStorage(BELVIVAN.GanttView.RenvaLin control)
		{
			_taskStorage = new TasksStorage(this, control);
			_resourceStorage = new ResourceStorage(this, control);
			_propertyStorage = new PropertyStorage<IKeyName>(this);
			// The property storage exposes exactly these two objects, Project first and Schedule
			// second, read from the control when this constructor runs.
			_propertyStorage.Objects = new IKeyName[] {control.Project, control.Schedule};
			_calendarStorage = new CalendarStorage(this, control);

			// All four sub-storages are sited on this component. A storage added to this class
			// needs both a creation line above and a Site line here.
			_taskStorage.Site = this;
			_resourceStorage.Site = this;
			_propertyStorage.Site = this;
			_calendarStorage.Site = this;

			// The control is stored last, so GanttView still returns null while the sub-storage
			// constructors run. They get the control through their own argument instead.
			_ganttView = control;
		}

		/// <summary>
		/// Gets the <see cref="TasksStorage"/> object that is used by the control to get and save tasks.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[C1.Schedule.Localization.C1Description("Storage.TasksStorage", "The TasksStorage object.")]
		public TasksStorage TasksStorage
		{
			get { return _taskStorage; }
		}

		/// <summary>
		/// Gets the <see cref="ResourceStorage"/> object that is used by the control to get and save resources.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[C1.Schedule.Localization.C1Description("Storage.ResourceStorage", "The ResourceStorage object.")]
		public ResourceStorage ResourceStorage
		{
			get { return _resourceStorage; }
		}

		/// <summary>
		/// Gets the <see cref="PropertyStorage{IKeyName}"/> object that is used to work with user fields and project/schedule properties.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[C1.Schedule.Localization.C1Description("Storage.PropertyStorage", "The PropertyStorage object.")]
		public PropertyStorage<IKeyName> PropertyStorage
		{
			get { return _propertyStorage; }
		}


		/// <summary>
		/// Gets the <see cref="CalendarStorage"/> object that is used by the control to get user defined calendars.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[C1.Schedule.Localization.C1Description("Storage.CalendarStorage", "The CalendarStorage object.")]
		public CalendarStorage CalendarStorage
		{
			get { return _calendarStorage; }
		}

		/// <summary>
		/// Gets the <see cref="BELVIVAN.GanttView.RenvaLin"/> control that uses that storage.
		/// </summary>
		public BELVIVAN.GanttView.RenvaLin GanttView
		{
			get { return _ganttView; }
		}
	}

	internal class MappingInfoEx : C1.Schedule.MappingInfo
	{
		/// <summary>
		/// The first base argument is always null. Only the data type, property name, required flag
		/// and default value vary between instances.
		/// </summary>
		internal MappingInfoEx(Type dataType, string propName, bool required, object defaultValue)
			: base(null, dataType, propName, required, defaultValue)
		{
		}
	}
}
