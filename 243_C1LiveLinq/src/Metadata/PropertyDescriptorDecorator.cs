/*
 * Wraps another PropertyDescriptor and forwards value access, change events, reset, serialization
 * and metadata to it. It can override the name, component type, property type and read-only state.
 * Each per-component call first maps the component through GetTarget, which subclasses can
 * override to redirect to another object. Reads and writes enter through the sealed base GetValue
 * and SetValue, which check the component against this decorator's ComponentType before the
 * wrapped descriptor is called on the target. Equality includes the concrete type and the
 * read-only override, so wrappers of one property configured differently stay distinct.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Listeners;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.Metadata
{
	/// <summary>
	/// Provides a <see cref="PropertyDescriptor"/> wrapper. This is meant to be inherited, which enables to
	/// change some PropertyDescriptors member call signature. For example to make a property read-only,
	/// only by overriding one method.
	/// </summary>
	[DoNotObfuscateType]
	internal class PropertyDescriptorDecorator : PropertyDescriptorBase, IExpressionProvider
	{
		/// <summary>
		/// Protected so subclasses can consult the wrapped descriptor's own PropertyType and
		/// behaviour.
		/// </summary>
		protected readonly PropertyDescriptor _baseProperty;
		private readonly Type _componentType;
		/// <summary>
		/// Null follows the wrapped descriptor's IsReadOnly; true or false overrides it.
		/// </summary>
		private readonly bool? _isReadOnly;
		private readonly string _name;
		private readonly Type _propertyType;

		public override Type ComponentType { get { return _componentType; } }

		public override Type PropertyType { get { return _propertyType; } }

		public override bool IsPublic { get { return _baseProperty.IsPublic(); } }

		public override string Name { get { return _name; } }

		/// <summary>
		/// By default the component type is the wrapped descriptor's.
		/// </summary>
		internal PropertyDescriptorDecorator(PropertyDescriptor baseProperty) : this(baseProperty, baseProperty.ComponentType)
		{
		}
		internal PropertyDescriptorDecorator(PropertyDescriptor baseProperty, Type componentType) : this(baseProperty, componentType, null)
		{
		}
		internal PropertyDescriptorDecorator(PropertyDescriptor baseProperty, Type componentType, bool? isReadOnly) : this(null, baseProperty, componentType, null, isReadOnly)
		{
		}
		/// <summary>
		/// A null name or propertyType falls back to the wrapped descriptor's value.
		/// </summary>
		internal PropertyDescriptorDecorator(string name, PropertyDescriptor baseProperty, Type componentType, Type propertyType, bool? isReadOnly)
			: base(baseProperty)
		{
			_baseProperty = baseProperty;
			_componentType = componentType;
			_name = name ?? _baseProperty.Name;
			_propertyType = propertyType ?? _baseProperty.PropertyType;
			_isReadOnly = isReadOnly;
		}

		/// <summary>
		/// Identity by default; overrides return the object that the wrapped descriptor should act
		/// on.
		/// </summary>
		public virtual object GetTarget(object component)
		{
			return component;
		}

		protected override object GetValueCore(object component)
		{
			return _baseProperty.GetValue(GetTarget(component));
		}
		protected override void SetValueCore(object component, object value)
		{
			// Repeats the read-only check because subclasses can call base.SetValueCore directly
			// without passing through SetValue.
			if (!IsReadOnly)
			{
				_baseProperty.SetValue(GetTarget(component), value);
			}
		}

		public override AttributeCollection Attributes { get { return _baseProperty.Attributes; } }
		public override string Category { get { return _baseProperty.Category; } }
		public override string Description { get { return _baseProperty.Description; } }
		public override bool IsBrowsable { get { return _baseProperty.IsBrowsable; } }
		public override bool DesignTimeOnly { get { return _baseProperty.DesignTimeOnly; } }
		/// <summary>
		/// If the name was not overridden, the inherited display name is kept; a decorator renamed
		/// "Total" displays "Total".
		/// </summary>
		public override string DisplayName { get { return Name == base.Name ? base.DisplayName : Name; } }

		public override void AddValueChanged(object component, EventHandler handler)
		{
			_baseProperty.AddValueChanged(GetTarget(component), handler);
		}

		/// <summary>
		/// Uses the wrapped descriptor's answer for the target, not this decorator's IsReadOnly
		/// override.
		/// </summary>
		public override bool CanResetValue(object component)
		{
			return _baseProperty.CanResetValue(GetTarget(component));
		}

		public override PropertyDescriptorCollection GetChildProperties(object instance, Attribute[] filter)
		{
			// The instance is passed on as is, without GetTarget.
			return _baseProperty.GetChildProperties(instance, filter);
		}

		public override object GetEditor(Type editorBaseType)
		{
			return _baseProperty.GetEditor(editorBaseType);
		}

		public override void RemoveValueChanged(object component, EventHandler handler)
		{
			_baseProperty.RemoveValueChanged(GetTarget(component), handler);
		}

		/// <summary>
		/// Calls the wrapped descriptor directly, bypassing the base guards on component type and
		/// read-only state.
		/// </summary>
		public override void ResetValue(object component)
		{
			_baseProperty.ResetValue(GetTarget(component));
		}

		public override bool ShouldSerializeValue(object component)
		{
			return _baseProperty.ShouldSerializeValue(GetTarget(component));
		}

		public override TypeConverter Converter { get { return _baseProperty.Converter; } }
		public override bool IsLocalizable { get { return _baseProperty.IsLocalizable; } }
		public override bool SupportsChangeEvents { get { return _baseProperty.SupportsChangeEvents; } }
		public override bool IsReadOnly { get { return _isReadOnly ?? _baseProperty.IsReadOnly; } }

		/// <summary>
		/// Requires base equality, the same concrete decorator type, equal wrapped descriptors and
		/// the same read-only override (two nulls count as equal).
		/// </summary>
		public bool Equals(PropertyDescriptorDecorator obj)
		{
			if (obj == null)
				return false;

			if (ReferenceEquals(this, obj))
				return true;

			// Compare this as well (type and isReadOnly), so they don't compare equal with differences
			return base.Equals(obj) && GetType() == obj.GetType() && obj._baseProperty.Equals(_baseProperty) && obj._isReadOnly.Equals(_isReadOnly);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			if (ReferenceEquals(this, obj))
				return true;

			var prop = obj as PropertyDescriptorDecorator;
			if (prop != null)
				return Equals(prop);
			else if (GetType() == typeof(PropertyDescriptorDecorator) && !_isReadOnly.HasValue)
				return _baseProperty.Equals(obj);
			else
				return false;
		}

		public override int GetHashCode()
		{
			// Mixes in the concrete type and any read-only override, the same inputs that
			// Equals(PropertyDescriptorDecorator) compares.
			var hashCode = _baseProperty.GetHashCode() ^ GetType().GetHashCode();
			if (_isReadOnly.HasValue)
				hashCode ^= _isReadOnly.GetHashCode();
			return hashCode;
		}

		/// <summary>
		/// Returns null when the wrapped descriptor provides no expression.
		/// </summary>
		LambdaExpression IExpressionProvider.AsExpression()
		{
			var prov = _baseProperty as IExpressionProvider;
			if (prov == null)
				return null;

			return prov.AsExpression();
		}
	}
}
