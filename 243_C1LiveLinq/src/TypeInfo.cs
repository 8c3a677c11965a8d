/*
 * Answers per-type questions — whether a type is comparable and what its property descriptors are
 * — and caches the answers. The cache lives in the static fields of the nested generic class,
 * which the runtime initializes once for each type argument. The overloads that take a Type reach
 * the same cache through reflection. They build a generic method for the type and invoke it, so
 * both routes return the same cached values.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using C1.LiveLinq.Metadata;
using SmartAssembly.Attributes;

namespace C1.LiveLinq
{
	[DoNotObfuscate]
	internal static class TypeInfo
	{
		/// <summary>
		/// Looked up with NonPublic binding because the target method is private.
		/// </summary>
		static readonly MethodInfo _isComparableMethod = typeof(TypeInfo).GetMethod("IsComparableLateBind", BindingFlags.Static | BindingFlags.NonPublic);

		class GenericStore<T>
		{
			static bool ComputeIsComparable()
			{
				Type type = typeof(T);					
				// Order of checks: IComparable<T>, then Nullable<U> whose U implements
				// IComparable<U>, then non-generic IComparable. For example, int? passes the
				// second check because int implements IComparable<int>.
				if (typeof(IComparable<T>).IsAssignableFrom(type))
				{
					return true;
				}				

				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
				{
					Type nullableParamType = type.GetGenericArguments()[0];
					if (typeof(IComparable<>).MakeGenericType(nullableParamType).IsAssignableFrom(nullableParamType))
					{
						return true;
					}
				}				
				return typeof(IComparable).IsAssignableFrom(type);				
			}

			public static readonly PropertyDescriptorCollection Properties = PropertyDescriptorExtensions.CreateProperties(typeof(T));
			/// <summary>
			/// The read-only collection is made from Properties, so each type has one pair of
			/// collections.
			/// </summary>
			public static readonly PropertyDescriptorCollection ReadOnlyProperties = Properties.MakeReadOnly();

			public static readonly bool IsComparable = ComputeIsComparable();
		}

		[DoNotPrune]
		[DoNotObfuscate]
		static bool IsComparableLateBind<T>()
		{
			return GenericStore<T>.IsComparable;
		}

		public static bool IsComparable<T>()
		{
			return IsComparableLateBind<T>();
		}

		public static bool IsComparable(Type type)
		{
			// The result is boxed and unboxed, and it comes from the same cache as the generic
			// overload.
			return (bool)_isComparableMethod.MakeGenericMethod(type).Invoke(null, null);
		}

		[DoNotObfuscate]
		[DoNotPrune]
		public static PropertyDescriptorCollection GetProperties<T>()
		{
			return GetProperties<T>(false);
		}

		public static PropertyDescriptorCollection GetProperties<T>(bool makeReadOnly)
		{
			// Selects between the two cached collections. It creates none.
			return makeReadOnly ? GenericStore<T>.ReadOnlyProperties : GenericStore<T>.Properties;
		}

		static readonly MethodInfo _getPropertiesMethod = typeof(TypeInfo).GetMethod("GetPropertiesLateBound", BindingFlags.Static | BindingFlags.NonPublic);

		[DoNotObfuscate]
		[DoNotPrune]
		internal static PropertyDescriptorCollection GetPropertiesLateBound<T>()
		{
			return GetProperties<T>(false);
		}

		[DoNotObfuscate]
		[DoNotPrune]
		public static PropertyDescriptorCollection GetProperties(Type type)
		{
			// DateTime is served by a direct generic call, with no reflection.
			if (type == typeof(DateTime))
			{
				return GetProperties<DateTime>();
			}
			// The invoked method is internal, hence the NonPublic lookup in _getPropertiesMethod.
			return _getPropertiesMethod.MakeGenericMethod(type).Invoke(null, null) as PropertyDescriptorCollection;
		}
	}
}
