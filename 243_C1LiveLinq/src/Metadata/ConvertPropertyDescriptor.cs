using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Threading;
using C1.LiveLinq.Listeners;

namespace C1.LiveLinq.Metadata
{
	/// <summary>
	/// Provides a <see cref="PropertyDescriptor"/> using a converter. It can automatically wrap a property of a source (SourceObject)
	/// into a property of a different type (DestObject), as long as the types are compatible.
	/// </summary>
	internal sealed class ConvertPropertyDescriptor : PropertyDescriptorDecorator
	{
		private readonly Type _destType;
		private Func<object, object> _convertTo;

		public override Type PropertyType { get { return _destType; } }

		public ConvertPropertyDescriptor(PropertyDescriptor baseProperty, Type destType) : this(baseProperty, destType, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ConvertPropertyDescriptor class.
		/// </summary>
		/// <param name="baseProperty">Base property.</param>
		/// <param name="destType">Destination type.</param>
		/// <param name="convertToMethod">Method used to convert values, or null.</param>
		public ConvertPropertyDescriptor(PropertyDescriptor baseProperty, Type destType, MethodInfo convertToMethod) : base(baseProperty)
		{
			_destType = destType;

			if (convertToMethod != null)
			{
				if (convertToMethod.IsStatic)
				{
					// A static converter takes the source value as its single argument; an
					// instance converter is called on the value itself with no arguments.
					_convertTo = x => convertToMethod.Invoke(null, new[] { x });
				}
				else
				{
					_convertTo = x => convertToMethod.Invoke(x, null);
				}
			}
			else
			{
				// Without a converter, null becomes the default for value types and stays null
				// otherwise. Values already assignable are returned unchanged, and all others go
				// through Convert.ChangeType using the current culture.
				_convertTo = x => (x == null) ? (_destType.IsValueType ? _destType.GetDefaultValue() : x) : (_destType.IsAssignableFrom(x.GetType()) ? x : Convert.ChangeType(x, _destType, Thread.CurrentThread.CurrentCulture));
			}
		}

		protected override object GetValueCore(object component)
		{
			var val = base.GetValueCore(component);
			// Null is returned as is, so a converter never receives null.
			if (val == null)
				return val;

			return _convertTo(val);
		}

		protected override void SetValueCore(object component, object value)
		{
			if (value != null)
			{
				// Writes always go through Convert.ChangeType to the source type, not through
				// _convertTo.
				value = Convert.ChangeType(value, _baseProperty.PropertyType, CultureInfo.CurrentCulture);
			}
			base.SetValueCore(component, value);
		}

		private bool CanConvertFromToSourceValue
		{
			get
			{
				// Writes are allowed only when the destination type is assignable to the source
				// type or both are primitives. Otherwise IsReadOnly turns true.
				return _baseProperty.PropertyType.IsAssignableFrom(_destType) || (_baseProperty.PropertyType.IsPrimitive && _destType.IsPrimitive);
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return base.IsReadOnly || !CanConvertFromToSourceValue;
			}
		}

		public override bool Equals(object obj)
		{
			if (base.Equals(obj))
				return true;

			// Allow the base descriptor to be a super type of the destination type and the equality check should still hold.
			return _destType.IsSubclassOf(_baseProperty.PropertyType) && _baseProperty.Equals(obj);
		}

		public override int GetHashCode()
		{
			return _baseProperty.GetHashCode();
		}
	}
}
