/*
 * Common base for the library's property descriptors. The public GetValue and SetValue are sealed
 * guards that defer to the GetValueCore and SetValueCore overrides. A component must be non-null
 * and assignable to ComponentType; otherwise reads return null and writes are dropped, and writes
 * to read-only descriptors are dropped too. The class also supplies defaults for resetting,
 * serialization, display naming and change listeners.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using C1.LiveLinq.Conversion;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Listeners;

namespace C1.LiveLinq.Metadata
{
	/// <summary>
	/// Provides an abstraction for getting/setting properties. This enables some optimizations and handling properties in a common way, no matter in which form they are represented (PropertyDescriptor/method/etc).
	/// </summary>
	internal abstract class PropertyDescriptorBase : PropertyDescriptor, IPropertyDescriptor
	{
		protected abstract void SetValueCore(object component, object value);
		protected abstract object GetValueCore(object component);

		protected PropertyDescriptorBase(string name, Attribute[] attrs) : base(name, attrs)
		{
		}
		protected PropertyDescriptorBase(MemberDescriptor descr) : base(descr)
		{
		}
		protected PropertyDescriptorBase(MemberDescriptor descr, Attribute[] attrs) : base(descr, attrs)
		{
		}

		public virtual bool IsPublic
		{
			get { return true; }
		}

		protected virtual bool IsValidComponent(object component)
		{
			// With ComponentType object, as in the late-bound descriptor, any non-null component
			// passes.
			return component != null && ComponentType.IsAssignableFrom(component.GetType());
		}

		public sealed override void SetValue(object component, object value)
		{
			// Invalid or read-only cases return without error, so callers get no signal that
			// nothing was written.
			if (IsValidComponent(component) && !IsReadOnly)
				SetValueCore(component, value);
		}

		public sealed override object GetValue(object component)
		{
			return IsValidComponent(component) ? GetValueCore(component) : null;
		}

		public override bool CanResetValue(object component)
		{
			// Depends only on IsReadOnly; the component is not checked.
			return !IsReadOnly;
		}

		public override void ResetValue(object component)
		{
			// Goes through SetValue, so the component and read-only guards also apply to a reset.
			SetValue(component, PropertyType.GetDefaultValue());
		}

		public override bool ShouldSerializeValue(object component)
		{
			return true;
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public override string ToString()
		{
			return BuildName(this);
		}

		internal static string BuildName(PropertyDescriptor property)
		{
			// For a read-only string property Name this gives "Name: System.String, read only"; a
			// null PropertyType leaves an empty type part.
			var name = property.Name + ": " + (property.PropertyType != null ? property.PropertyType.ToString() : "");
			if (property.IsReadOnly)
				name += ", read only";
			return name;
		}

		public virtual PropertyChangeListener<object> CreateListener()
		{
			// The listener is chosen from ComponentType, not from the property type.
			return PropertyChangeListener.CreateDefault(ComponentType);
		}
	}
}
