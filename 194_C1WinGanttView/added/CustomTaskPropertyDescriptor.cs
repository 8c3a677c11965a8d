// The WinForms edition's copy of 219_BELVIVAN/src/C1/GanttView/CustomTaskPropertyDescriptor.cs (no part of this edition holds it),
// in the namespace its callers here use.
using System;
using System.ComponentModel;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Provides information from a BaseTask for reflection.
	/// </summary>
	public class CustomTaskPropertyDescriptor : PropertyDescriptor
	{
		private Type _propertyType;

		/// <summary>
		/// Initializes a new instance of the CustomTaskPropertyDescriptor class for the specified BaseTask.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="propertyType"></param>
		public CustomTaskPropertyDescriptor(string name, Type propertyType)
			: base(name, null)
		{
			_propertyType = propertyType;
		}

		/// <summary>
		/// Gets type of component associated with the property.
		/// </summary>
		public override Type ComponentType
		{
			get { return typeof(Task); }
		}

		/// <summary>
		/// Gets a value indicating whether the property can be written.
		/// </summary>
		public override bool IsReadOnly
		{
			// This is decided only by a ReadOnlyAttribute.Yes entry in the attributes.
			get { return Attributes.Contains(ReadOnlyAttribute.Yes); }
		}

		/// <summary>
		/// Gets the type of the property.
		/// </summary>
		public override Type PropertyType
		{
			get { return _propertyType; }
		}

		/// <summary>
		/// Gets a value indicating whether resetting component changes its value.
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		public override bool CanResetValue(object component)
		{
			DefaultValueAttribute attr = (DefaultValueAttribute)Attributes[typeof(DefaultValueAttribute)];
			if (attr == null)
				return false;
			// This is true only when the current value differs from the default.
			return !Object.Equals(attr.Value, GetValue(component));
		}

		/// <summary>
		/// Resets the value for this property.
		/// </summary>
		/// <param name="component"></param>
		public override void ResetValue(object component)
		{
			DefaultValueAttribute attr = (DefaultValueAttribute)Attributes[typeof(DefaultValueAttribute)];
			if (attr != null)
				SetValue(component, attr.Value);
		}

		/// <summary>
		/// Determines whether value change should be serialized.
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		public override bool ShouldSerializeValue(object component)
		{
			// This always returns false, so designers never write the value out.
			return false;
		}

		/// <summary>
		/// Gets the current value of the property on a component.
		/// </summary>
		/// <param name="instance"></param>
		/// <returns></returns>
		public override object GetValue(object instance)
		{
			// Values are read by name through BaseTask, so types other than BaseTask always give
			// null.
			if (instance is BaseTask)
				return (instance as BaseTask).GetFieldValue(Name, null);
			return null;
		}

		/// <summary>
		/// Sets the value of the component to a different value.
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="value"></param>
		public override void SetValue(object instance, object value)
		{
			BaseTask task = instance as BaseTask;
			if (task != null)
			{
				// Writing the same value again is skipped, so ValueChanged fires only on a real
				// change.
				if (!Object.Equals(value, task.GetFieldValue(Name, null)))
				{
					task.SetFieldValue(Name, value);
					OnValueChanged(instance, EventArgs.Empty);
				}
			}
		}
	}
}
