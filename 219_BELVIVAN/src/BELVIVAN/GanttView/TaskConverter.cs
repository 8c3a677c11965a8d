using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using SmartAssembly.Attributes;


using C1.GanttView;

namespace BELVIVAN.GanttView
{
  /// <summary>
	/// Type converter for <see cref="BaseTask"/> instances.
	/// </summary>
	[DoNotObfuscateType]
	internal class TaskConverter : TypeConverter
	{
		/// <summary>
		/// Project used when GetProperties is handed something other than a BaseTask (the column
		/// case); it is set through SetProject.
		/// </summary>
		Project _project;
		internal void SetProject(Project project)
		{
			_project = project;
		}

		// properties supported
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// Always true, so property grids call GetProperties and expand the task or column.
			return true;
		}

		#region StandardPropertyDescriptor implementation

		/// <summary>
		/// PropertyDescriptor that wraps a BaseTask instance PropertyDescriptor and adds corresponding custom field caption.
		/// </summary>
		[DoNotObfuscateType]
		private class StandardPropertyDescriptor : System.ComponentModel.TypeConverter.SimplePropertyDescriptor
		{
			/// <summary>
			/// Wraps a task descriptor under a new name and caption; reads, writes and read-only
			/// state all go through the wrapped descriptor.
			/// </summary>
			PropertyDescriptor _pd;
			string _caption;

			public StandardPropertyDescriptor(PropertyDescriptor pd, string propName, string caption, Attribute[] attributes)
				: base(pd.ComponentType, propName, pd.PropertyType, attributes)
			{
				_pd = pd;
				_caption = caption;
			}

			public override string DisplayName
			{
				get
				{
					return _caption;
				}
			}

			public override bool IsReadOnly
			{
				get
				{
					return _pd.IsReadOnly;
				}
			}

			public override object GetValue(object instance)
			{
				if (instance is BaseTask)
					return _pd.GetValue(instance);

				return null;
			}

			public override void SetValue(object instance, object value)
			{
				// Unchanged values are skipped, so no command runs and no change event is raised.
				if (instance is BaseTask && false == object.Equals(_pd.GetValue(instance), value))
				{
					// Percent edits on an inactive task are dropped silently.
					if (_pd.Name == "GridPercent" && (instance as BaseTask).Inactive)
					{
						return;
					}

					// The change command is looked up by reflection as a non-public instance
					// method of the runtime type; if there is none, the value is written directly
					// below.
					System.Reflection.MethodInfo mi = instance.GetType().GetMethod("InvokeStandardPropertyChangeCommand", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

					// pass the new value, too, to make thr interface consistent with the command below... we need to 
					// know the value for the command since it's the root of execution process
					bool handled = false;
					// A true result means the command already stored the value, so the direct
					// write is skipped.
					if (mi != null)
						handled = (bool)mi.Invoke(instance, new object[] { _pd, instance, value });

					// let the property bind directly if handler above has not handled
					if (!handled)
					{
						_pd.SetValue(instance, value);
					}

					// Raised only after a real change, whichever path stored the value.
					base.OnValueChanged(instance, EventArgs.Empty);
				}
			}
		}

    #endregion

		#region CustomPropertyDescriptor implementation

		/// <summary>
		/// PropertyDescriptor that wraps BaseTask's custom field value accessors.
		/// </summary>
		[DoNotObfuscateType]
		private class CustomPropertyDescriptor : System.ComponentModel.TypeConverter.SimplePropertyDescriptor
		{
			/// <summary>
			/// Field name passed to GetFieldValue/SetFieldValue; the descriptor's own name can
			/// differ from it.
			/// </summary>
			string _name;
			string _caption;

			public CustomPropertyDescriptor(string name, string propName, string caption, Type dataType, Attribute[] attributes)
				: base(typeof(BaseTask), propName, dataType, attributes)
			{
				_name = name;
				_caption = caption;
			}

			public override string DisplayName
			{
				get
				{
					return _caption;
				}
			}

			public override object GetValue(object instance)
			{
				if (instance is BaseTask)
					return (instance as BaseTask).GetFieldValue(_name, null);

				return null;
			}

			public override void SetValue(object instance, object value)
			{
				BaseTask task = instance as BaseTask;
				if (task != null && false == object.Equals(value, task.GetFieldValue(_name, null)))
				{
					// call public proxy to InvokeCustomPropertyChangeCommand command-related API, 
					// handle undo/redo etc, and - in case the command isn't handled - store the new value,
					// too, as that's INSIDE the standard command causing the property value change already...
					if (!task.InvokeCustomPropertyChangeCommand(_name, value))
					  task.SetFieldValue(_name, value);

					base.OnValueChanged(instance, EventArgs.Empty);
				}
			}
		}

		#endregion

		/// <summary>
		/// For a task, returns its own properties plus its custom fields in a fixed order.
		/// Otherwise it uses the project from SetProject and lists only visible, captioned columns,
		/// in column order.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection pdc = null;
			bool isColumn = false;
			Project project = null;

			if (value is BaseTask)
			{
				project = (value as BaseTask).Project;
			}
			else
			{
				project = _project;
				isColumn = true;
			}

			// Without a project and view there are no columns to read, so the default descriptors
			// are returned.
			if (project == null || project.View == null)
				return base.GetProperties(context, value, attributes);

			// create collection of object's properties
			ArrayList props = new ArrayList();

			if (isColumn == true)
			{
				// display PropertyDescriptor for the column
				Attribute[] objectAttributes = new Attribute[] { };
				Attribute[] ObjectConverterAttributes = new Attribute[] { new TypeConverterAttribute(typeof(ObjectConverter)) };
				pdc = TypeDescriptor.GetProperties(typeof(BaseTask), objectAttributes);

				// look up column's property descriptors
				foreach (BaseColumn column in project.View.Columns)
				{
					// show only visible with non-zero caption columns ('TaskPanel - no properties added when column is hidden')
					if (column.Visible && column.Caption.Length > 0)
					{
						TaskPropertyColumn stdColumn = column as TaskPropertyColumn;
						if (stdColumn != null)
						{
							TaskProperty prop = stdColumn.Property;
							if (prop != TaskProperty.none)
							{
								Attribute[] attrs = objectAttributes;

								// some properties are "read-only" on this object, so we need to map those to the "editable" counterparts.
								PropertyDescriptor pd = null;
								// These properties are edited through their Grid* counterparts
								// because the plain ones are read-only here. If a counterpart is
								// not found, pd stays null and no entry is added.
								if (prop == TaskProperty.Mode)
								{
									pd = pdc.Find("GridTaskMode", false);
								}
								else if (prop == TaskProperty.Start)
								{
									pd = pdc.Find("GridStart", false);
								}
								else if (prop == TaskProperty.Finish)
								{
									pd = pdc.Find("GridFinish", false);
								}
								else if (prop == TaskProperty.Duration)
								{
									pd = pdc.Find("GridDuration", false);
								}
								else if (prop == TaskProperty.DurationUnits)
								{
									pd = pdc.Find("GridDurationUnits", false);
								}
								else if (prop == TaskProperty.PercentComplete)
								{
									pd = pdc.Find("GridPercent", false);
								}
								else if (prop == TaskProperty.ConstraintType)
								{
									pd = pdc.Find("GridConstraintType", false);
								}
								else if (prop == TaskProperty.ConstraintDate)
								{
									pd = pdc.Find("GridConstraintDate", false);
								}
								else if (prop == TaskProperty.Predecessors)
								{
									pd = pdc.Find("GridPredecessors", false);
								}
								else
								{ // usual case - add PropertyDescriptor for the column	
									// The enum name must match a BaseTask property name, since the
									// wrapper is built from the Find result.
									string propName = stdColumn.Property.ToString();

									// note: added custom column caption to the standard property item too (that's the only difference,
									// as almost all columns are standard, and not showing custom column captions there might bee an issue)
									props.Add(new StandardPropertyDescriptor(pdc.Find(propName, false), propName, column.Caption, attrs));
								}

								// add the "replacement" to the collection, too this might be null (no binding in that case)

								// add 'Custom field captions are not displayed in gantt options when column is hidden' 
								if (pd != null)
									props.Add(new StandardPropertyDescriptor(pd, pd.Name, column.Caption, attrs));
							}
						}
						else if (column is CustomFieldColumn)
						{
							Attribute[] attrs = objectAttributes;

							// apply TypeConverter to custom value 
							CustomFieldColumn cfc = (CustomFieldColumn)column;
							// Columns typed as object get ObjectConverter as their type converter.
							if (cfc.DataType == typeof(object))
								attrs = ObjectConverterAttributes;

							// In the column case the descriptor name is prefixed, e.g. field
							// "Cost" becomes "UndoableCost", while the field read and written
							// stays "Cost".
							if (cfc.Name.Length > 0 && cfc.Caption.Length > 0)
								props.Add(new CustomPropertyDescriptor(cfc.Name, "Undoable" + cfc.Name, cfc.Caption, cfc.DataType, attrs));
						}
					}
				} // foreach
			}
			else
			{
				// Task case: starts from the task's own descriptors filtered by the caller's
				// attributes. Custom fields are appended even when their column is hidden.
				pdc = TypeDescriptor.GetProperties(value, attributes);
				// add properties added with calss to pdc
				foreach (PropertyDescriptor pd in pdc)
				{
					props.Add(pd);
				}
				Attribute[] objectAttributes = new Attribute[] { };
				Attribute[] ObjectConverterAttributes = new Attribute[] { new TypeConverterAttribute(typeof(ObjectConverter)) };
				// see if there is any custom field to show
				foreach (BaseColumn column in project.View.Columns)
				{
					Attribute[] attrs = objectAttributes;
					// See if it is a custom field
					if (column is CustomFieldColumn cfc && cfc.Name.Length > 0 && cfc.Caption.Length > 0)
					{
						// apply TypeConverter to custom value 
						if (cfc.DataType == typeof(object))
							attrs = ObjectConverterAttributes;

						props.Add(new CustomPropertyDescriptor(cfc.Name, cfc.Name, cfc.Caption, cfc.DataType, attrs));
					}
				}
			}
			PropertyDescriptor[] propArray = new PropertyDescriptor[props.Count];
			props.CopyTo(propArray, 0);

			// return collection
			pdc = new PropertyDescriptorCollection(propArray);

			// Only the task case is reordered. Listed names come first in this order, and the rest
			// follow sorted by name.
			if (isColumn == false)
			{
				// sort the properties
				pdc = pdc.Sort(new string[] { "Name", "Mode", "Calendar", "FieldStyles", "BarStyles", "Duration", "DurationUnits", "Start", "Finish", "PercentComplete", "Deadline", "ConstraintType", "ConstraintDate", "Milestone", "Predecessors", "ResourceRefs", "Notes" });
			}

			return pdc;
		}
	}
}
