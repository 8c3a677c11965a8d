/*
 * A property descriptor for a typed value kept as text in an XML node, with derived classes
 * deciding how the text is read, written and cleared. Reads convert the text with the value type's
 * TypeConverter; writes store value.ToString(), or clear the node when the value is null or a
 * nullable without a value. Equality and hashing add the node name to the base descriptor's.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;

namespace C1.LiveLinq.Metadata
{
	internal abstract class XNodeProperty<TNode> : PropertyDescriptorBase where TNode : XContainer
	{
		private readonly TypeConverter _valueConverter;
		private readonly bool _valueIsNullable;
		private System.Func<object, bool> _isNull;
		private Type _valueType;

		protected abstract string GetNodeValue(TNode node);
		protected abstract void SetNodeValue(TNode node, string value);
		protected abstract void ClearNodeValue(TNode node);

		public XName NodeName { get; private set; }

		public override Type PropertyType
		{
			get { return _valueType; }
		}

		public override Type ComponentType
		{
			get { return typeof(TNode); }
		}

		/// <summary>
		/// Builds a template lambda for int? and rewrites its TypeIs and Convert nodes to target
		/// valueType, so one expression shape serves any nullable type. As built, the lambda
		/// returns false when the value tests as valueType, and otherwise reports whether the
		/// converted value lacks HasValue.
		/// </summary>
		private System.Linq.Expressions.Expression<Func<object, bool>> BuildIsNullLambda(Type valueType)
		{
			System.Linq.Expressions.Expression<Func<object, bool>> untypedLambda;
			var px = System.Linq.Expressions.Expression.Parameter(typeof(object), "x");
			untypedLambda = System.Linq.Expressions.Expression.Lambda<Func<object, bool>>(
				System.Linq.Expressions.Expression.Condition(System.Linq.Expressions.Expression.TypeIs(px, typeof(int?)),
				System.Linq.Expressions.Expression.Constant(false),
				System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.Property(
					System.Linq.Expressions.Expression.Convert(px, typeof(int?)),
					typeof(int?).GetProperty("HasValue")
				))
			), px);

			return System.Linq.Expressions.Expression.Lambda<Func<object, bool>>(
				C1.LiveLinq.Expressions.ExpressionExtensions.Replace(untypedLambda.Body, x =>
			{
				switch (x.NodeType)
				{
					case System.Linq.Expressions.ExpressionType.TypeIs:
						return System.Linq.Expressions.Expression.TypeIs(((System.Linq.Expressions.TypeBinaryExpression)x).Expression, valueType);
					case System.Linq.Expressions.ExpressionType.Convert:
						return System.Linq.Expressions.Expression.Convert(((System.Linq.Expressions.UnaryExpression)x).Operand, valueType);
				}
				return C1.LiveLinq.Expressions.ExpressionExtensions.Nothing;
			}), untypedLambda.Parameters.ToArray());
		}

		protected XNodeProperty(XName nodeName, Type valueType) : base(nodeName.ToString(), new System.Attribute[] { })
		{
			NodeName = nodeName;
			_valueType = valueType;
			_valueConverter = TypeDescriptor.GetConverter(valueType);
			_valueIsNullable = valueType.IsOfGenericType(typeof(Nullable<>));
			// The null test is chosen once: a compiled lambda for Nullable types, a constant false
			// for other value types, and a null check for reference types.
			if (_valueIsNullable)
				_isNull = BuildIsNullLambda(valueType).Compile();
			else if (valueType.IsValueType)
				_isNull = delegate { return false; };
			else _isNull = delegate(object x) { return x == null; };
		}

		protected sealed override object GetValueCore(object component)
		{
			var node = (TNode)component;
			var value = GetNodeValue(node);
			// Missing text stays null, and string properties return the text as is, empty string
			// included. For other types empty text means null, and "42" on an int property
			// converts to 42.
			if (value == null || _valueType == typeof(string))
				return value;
			if (value.Length == 0)
				return null;
			return _valueConverter.ConvertFromString(value);
		}

		protected sealed override void SetValueCore(object component, object value)
		{
			var node = (TNode)component;
			// Null, or a nullable whose test reports no value, clears the node instead of writing
			// text.
			if (value == null || _valueIsNullable && _isNull(value))
				ClearNodeValue(node);
			else
				SetNodeValue(node, value.ToString());
		}

		public bool Equals(XNodeProperty<TNode> obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			return base.Equals(obj) && Equals(obj.NodeName, NodeName);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			return Equals(obj as XNodeProperty<TNode>);
		}

		public override int GetHashCode()
		{
			return (base.GetHashCode() * 397) ^ NodeName.GetHashCode();
		}
	}
}
