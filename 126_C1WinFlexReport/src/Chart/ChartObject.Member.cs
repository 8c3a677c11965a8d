/*
 * Lets a property grid show a chart object with some of its properties removed and extra ones
 * borrowed from a separate settings object. The provider chains to the component's existing
 * provider and, for a real instance, passes the parent descriptor to a subclass's
 * GetTypeDescriptor. The descriptor's two GetProperties overloads copy the base collection, drop
 * the names from GetHiddenProperties, then append wrapped descriptors for the GetCustomProperties
 * names found on WrapSettings. Both name lists are empty in the base descriptor, so it passes
 * properties through unchanged.
 */
using System;
using System.ComponentModel;
using System.Linq;
using C1.Win.FlexReport.Design;

namespace C1.Win.FlexReport.Chart
{
	internal abstract class ChartObjectTypeDescriptionProvider : TypeDescriptionProvider
	{
		private readonly ChartField _chartField;
		private readonly object _component;
		private readonly object _wrapSettings;

		protected ChartField ChartField => _chartField;

		protected object Component => _component;

		protected object WrapSettings => _wrapSettings;

		/// <summary>
		/// Chaining to the provider already registered for the component keeps any queries this
		/// class does not handle on that provider.
		/// </summary>
		protected ChartObjectTypeDescriptionProvider(ChartField chartField, object component, object wrapSettings)
			: base(TypeDescriptor.GetProvider(component))
		{
			_chartField = chartField;
			_component = component;
			_wrapSettings = wrapSettings;
		}

		protected abstract ICustomTypeDescriptor GetTypeDescriptor(ICustomTypeDescriptor parent, object instance);

		public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
		{
			ICustomTypeDescriptor parent = base.GetTypeDescriptor(objectType, instance);
			// A null instance is a type-level query, so the parent descriptor is returned without
			// customization.
			return instance != null ? GetTypeDescriptor(parent, instance) : parent;
		}
	}

	internal class ChartObjectTypeDescriptor : CustomTypeDescriptor
	{
		private readonly object _instance;
		private readonly ChartField _chartField;
		private readonly object _wrapSettings;

		public object Instance => _instance;

		protected ChartField ChartField => _chartField;

		protected object WrapSettings => _wrapSettings;

		protected virtual string[] GetHiddenProperties() => new string[0];

		protected virtual string[] GetCustomProperties() => new string[0];

		public ChartObjectTypeDescriptor(ICustomTypeDescriptor parent, ChartField field, object instance, object wrapSettings)
			: base(parent)
		{
			_chartField = field;
			_instance = instance;
			_wrapSettings = wrapSettings;
		}

		private PropertyDescriptorCollection ProcessProperties(PropertyDescriptor[] properties)
		{
			// The collection is built writable so the Remove and Add calls below are allowed; a
			// read-only collection would throw.
			var result = new PropertyDescriptorCollection(properties, false);

			foreach (var propertyName in GetHiddenProperties())
			{
				// Hidden names that the object does not have give null and are skipped.
				PropertyDescriptor property = result[propertyName];
				if (property != null)
					result.Remove(property);
			}

			foreach (var customDescriptor in GetCustomPropertyDescriptors())
				result.Add(customDescriptor);

			return result;
		}

		private PropertyDescriptor[] GetCustomPropertyDescriptors()
		{
			var result = new System.Collections.Generic.List<PropertyDescriptor>();

			foreach (var propertyName in GetCustomProperties())
			{
				// Names are looked up on WrapSettings, not on Instance, and each wrapper is bound
				// to WrapSettings, so edits reach that object; names it lacks are skipped
				// silently.
				var prop = TypeDescriptor.GetProperties(WrapSettings)[propertyName];
				if (prop != null)
				{
					result.Add(new ChartObjectWrapPropertyDescriptor(WrapSettings, prop));
				}
			}

			return result.ToArray();
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			PropertyDescriptorCollection properties = base.GetProperties();
			return ProcessProperties(properties.Cast<PropertyDescriptor>().ToArray());
		}

		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			PropertyDescriptorCollection properties = base.GetProperties(attributes);
			// The attribute filter applies only to the inherited properties; the custom
			// descriptors are appended regardless of attributes.
			return ProcessProperties(properties.Cast<PropertyDescriptor>().ToArray());
		}
	}
}
