using System;
using System.Linq;
using System.Reflection;
using C1.LiveLinq.Listeners;

namespace C1.LiveLinq.Metadata
{
	/// <summary>
	/// Provides a property that will read an object's property when a value is requested. The <see cref="ComponentType"/>
	/// returns <see cref="object"/>, so it's limited to select properties from entity objects, only when performance is not an issue.
	/// </summary>
	internal class LateBoundPropertyDescriptor : PropertyDescriptorBase
	{
		public string PropertyName { get; private set; }

		public LateBoundPropertyDescriptor(string propertyName) : base(propertyName, null)
		{
			PropertyName = propertyName;
		}

		private PropertyInfo FindProperty(object component)
		{
			if (component == null)
				return null;

			// The lookup is made by name on each call against the runtime type, so each component
			// may be of a different class. Ambiguous names throw AmbiguousMatchException.
			return component.GetType().GetProperty(PropertyName);
		}

		protected override void SetValueCore(object component, object value)
		{
			var prop = FindProperty(component);
			if (prop == null)
				return;

			var info = prop.GetSetMethod();
			// Indexed properties, whose setter takes more than the value, are skipped silently, as
			// are read-only ones.
			if (info == null || info.GetParameters().Count() > 1)
				return;

			info.Invoke(component, new[] { value });
		}

		protected override object GetValueCore(object component)
		{
			var prop = FindProperty(component);
			if (prop != null)
			{
				var info = prop.GetGetMethod();
				// Indexers are skipped and null is returned, which cannot be told apart from a
				// real null value.
				if (info != null && !info.GetParameters().Any())
					return info.Invoke(component, null);
			}

			return null;
		}

		public override Type ComponentType
		{
			get { return typeof(object); }
		}

		public override Type PropertyType
		{
			get { return typeof(object); }
		}
	}
}
