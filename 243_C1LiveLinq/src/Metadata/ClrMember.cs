/*
 * Base class for descriptors backed by a reflected member. The descriptor name comes from a
 * non-empty PropertyDescriptorAttribute.Name, or else the member's own name, and all the member's
 * custom attributes pass to the base. Subclasses supply Member, and from it this class derives
 * ComponentType, IsPublic, an x => x.Member lambda, equality and hashing. TryConvertValue lets
 * subclass setters coerce an incoming value toward PropertyType before writing.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using C1.LiveLinq.Conversion;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Listeners;

namespace C1.LiveLinq.Metadata
{
	/// <summary>
	/// Provides an abstract base class for common code shared by different property implementations.
	/// </summary>
	internal abstract class ClrMember : PropertyDescriptorBase, IExpressionProvider
	{
		/// <summary>
		/// Static because it runs inside the constructor's base(...) call, before the instance
		/// exists.
		/// </summary>
		private static string GetMemberName(MemberInfo member)
		{
			var attr = (PropertyDescriptorAttribute)Attribute.GetCustomAttribute(member, typeof(PropertyDescriptorAttribute));
			if (attr != null && !string.IsNullOrEmpty(attr.Name))
				return attr.Name;

			return member.Name;
		}

		public override Type ComponentType { get { return Member.DeclaringType; } }

		public abstract MemberInfo Member { get; }

		protected ClrMember(MemberInfo member) : base(GetMemberName(member), Attribute.GetCustomAttributes(member))
		{
		}

		public LambdaExpression AsExpression()
		{
			var x = Expression.Parameter(ComponentType, "x");
			// The parameter is typed as the declaring type; for a property Name on a Customer
			// class this yields x => x.Name with x of type Customer.
			return Expression.Lambda(Expression.MakeMemberAccess(x, Member), x);
		}

		public override bool IsPublic { get { return Member.GetAccessModifier() == AccessModifier.Public; } }

		public virtual bool Equals(ClrMember obj)
		{
			if (obj == null)
				return false;

			if (ReferenceEquals(this, obj))
				return true;

			// Needs both PropertyDescriptor-level equality and the same MemberInfo.
			return base.Equals(obj) && Equals(obj.Member, Member);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			if (ReferenceEquals(this, obj))
				return true;

			return Equals(obj as ClrMember);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode() * 397 ^ Member.GetHashCode();
		}

		protected object TryConvertValue(object value)
		{
			// A value that IsValidValue rejects is converted when it is IConvertible (for example
			// the string "5" into an int property becomes 5, parsed with the current culture). A
			// null for a value type becomes GetDefaultValue(). Anything else is returned
			// unchanged.
			if (!PropertyType.IsValidValue(value))
			{
				var convertible = value as IConvertible;
				if (convertible != null)
					value = Convert.ChangeType(value, PropertyType, CultureInfo.CurrentCulture);
				else if (value == null && PropertyType.IsValueType)
					value = PropertyType.GetDefaultValue();
			}

			return value;
		}
	}
}
