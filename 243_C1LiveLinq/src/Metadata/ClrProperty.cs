/*
 * Wraps a PropertyInfo and reads and writes it through compiled delegates that take and return
 * object. The accessors either come from caller-supplied getter and setter lambdas, which are
 * retyped to object and compiled, or are built from the PropertyInfo itself. A missing setter
 * makes the descriptor read-only, and writes pass through TryConvertValue first.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.Metadata
{
	/// <summary>
	/// Represents a property defined on a class.
	/// </summary>
	internal class ClrProperty : ClrMember
	{
		public PropertyInfo Property { get; private set; }

		public override MemberInfo Member { get { return Property; } }

		public override Type PropertyType { get { return Property.PropertyType; } }

		private Func<object, object> _getter;
		private Action<object, object> _setter;
		private bool _customAccessors;

		public ClrProperty(PropertyInfo property, LambdaExpression getter, LambdaExpression setter) : base(property)
		{
			Property = property;

			// Retypes the getter's return and parameter to object so it compiles to Func<object,
			// object>; the getter lambda must not be null.
			_getter = (Func<object, object>)getter.MakeReturnType(typeof(object)).MakeParameterTypes(typeof(object)).Compile();

			// The setter is optional, and leaving it null makes IsReadOnly return true.
			if (setter != null)
				_setter = (Action<object, object>)setter.MakeParameterTypes(typeof(object)).Compile();

			// Marks instances built from lambdas, and Equals(ClrMember) returns false for them.
			_customAccessors = true;
		}

		public ClrProperty(PropertyInfo property) : base(property)
		{
			Property = property;

			_getter = property.CreatePropertyGetter();
			// Only writable properties get a setter delegate.
			if (Property.CanWrite)
				_setter = property.CreatePropertySetter();
		}

		/// <summary>
		/// Looks only at instance properties declared on componentType itself, not inherited ones.
		/// </summary>
		public ClrProperty(Type componentType, string name) : this(componentType.GetProperty(name, ReflectionExtensions.AllInstanceMembers | BindingFlags.DeclaredOnly))
		{
		}

		public override bool IsReadOnly
		{
			get { return _setter == null; }
		}

		protected override object GetValueCore(object component)
		{
			return _getter(component);
		}

		protected override void SetValueCore(object component, object value)
		{
			// Reached only through the base SetValue, which has already rejected read-only
			// descriptors, so _setter is set here.
			_setter(component, TryConvertValue(value));
		}

		public override bool Equals(ClrMember obj)
		{
			var prop = obj as ClrProperty;
			return !_customAccessors && prop != null && prop.Property == Property;
		}

		public override int GetHashCode()
		{
			// Hashes Property alone, matching Equals, which compares only Property.
			return Property.GetHashCode();
		}
	}
}
