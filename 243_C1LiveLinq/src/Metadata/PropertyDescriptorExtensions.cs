/*
 * Builds and adapts component-model property descriptors for LiveLinq item types. Reflection over
 * a type's properties and fields produces CLR member descriptors. CreateProperties may instead
 * take them from a registered type description provider or, for DataRow subclasses, reroute
 * generated properties to columns by name. The other helpers wrap descriptors in decorators
 * (read-only, transactional, nullable-unwrapping, converting, view-row) and filter them down to
 * the properties exposed to bindings. They also turn descriptors into sort comparers or expression
 * trees and follow list accessors into nested element types. Prepared sets are marked with
 * IPreparedForExposion, so a second preparation pass returns them unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Reflection;
using C1.LiveLinq.Comparers;
using C1.LiveLinq.Listeners;
using System.Collections.ObjectModel;
using C1.LiveLinq.AdoNet;
using C1.LiveLinq.LiveViews;
using System.Collections;

namespace C1.LiveLinq.Metadata
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal static partial class PropertyDescriptorExtensions
	{
		/// <summary>
		/// Returns a descriptor for a readable, non-indexed property or for a field. Write-only
		/// properties, indexers and every other member kind give null, which
		/// GetClrPropertiesAndFields filters out.
		/// </summary>
		internal static ClrMember CreatePropertyDescriptor(MemberInfo member, Type componentType)
		{
			var propInfo = member as PropertyInfo;
			if (propInfo != null)
			{
				// An indexer such as Item[int] has one index parameter, so it is rejected here
				// rather than described as a plain property.
				if (propInfo.CanRead == false || propInfo.GetIndexParameters().Length != 0)
					return null;

				return new ClrProperty(propInfo);
			}
			var fieldInfo = member as FieldInfo;
			if (fieldInfo != null)
			{
				return new ClrField(fieldInfo);
			}
			return null;
		}

		private static string ObtainPropertyName(FieldInfo field)
		{
			var fieldName = field.Name;
			if (fieldName.Length >= 3 && fieldName[0] == '<')
			{
				int ltCount = 1;
				for (int i = 1; i < fieldName.Length; i++)
				{
					char c = fieldName[i];
					if (c == '<')
						ltCount++;
					else if (c == '>')
					{
						if (--ltCount == 0)
						{
							return fieldName.Substring(1, i - 1);
						}
					}
				}
			}

			if (field.Name.StartsWith("_") || field.Name.StartsWith("$"))
			{
				return field.Name.Substring(1);
			}
			return null;
		}

		/// <summary>
		/// Rejects only properties declared directly on DataRow itself, such as RowState or
		/// ItemArray. Properties declared on typed row subclasses still pass.
		/// </summary>
		private static bool PropertyIsAllowed(PropertyInfo prop)
		{
			if (prop.DeclaringType == typeof(DataRow))
				return false;
			return true;
		}
		public static IEnumerable<ClrMember> GetClrPropertiesAndFields(this Type componentType)
		{
			return GetClrPropertiesAndFields(componentType, false);
		}
		/// <summary>
		/// Walks from componentType up through each base type and asks only for the members
		/// declared at that level, so the most derived declaration is seen first. The names set
		/// then drops any later member whose descriptor has the same name; for example, a property
		/// hidden with new in a subclass keeps only the subclass version. With declaredOnly true,
		/// the loop stops after componentType's own members.
		/// </summary>
		public static IEnumerable<ClrMember> GetClrPropertiesAndFields(this Type componentType, bool declaredOnly)
		{
			var flags = (ReflectionExtensions.AllInstanceMembers | BindingFlags.DeclaredOnly);
			var names = new HashSet<string>();
			var result = new List<ClrMember>();
			for(Type ty = componentType; ty != null; ty = ty.BaseType)
			{
				// Keeps allowed properties and non-private fields that pass IsVisibleToLiveLinq,
				// drops members whose PropertyDescriptorAttribute sets Ignore, and then drops
				// members for which no descriptor could be built.
				foreach (var pair in ty.GetMembers(flags)
					.Where(m => ((m.MemberType == MemberTypes.Property && PropertyIsAllowed(m as PropertyInfo)) || (m.MemberType == MemberTypes.Field && ((FieldInfo)m).IsPrivate == false)) && m.IsVisibleToLiveLinq())
					.Select(m => new { m, attr = (PropertyDescriptorAttribute)Attribute.GetCustomAttribute(m, typeof(PropertyDescriptorAttribute)) })
					.Where(a => a.attr == null || a.attr.Ignore == false)
					.Select(a => new { a, descr = CreatePropertyDescriptor(a.m, componentType) }).Where(a => a.descr != null)
					.Select(a => new { a.a.m, descr = a.descr}))
				{
					// Duplicates are judged by the descriptor's Name, not the raw member name, and
					// the first one found wins.
					if(names.Add(pair.descr.Name))
						result.Add(pair.descr);
				}
				if (declaredOnly)break;
			}
			return result;
		}
		/// <summary>
		/// Picks one of three sources, in this order. A type carrying
		/// TypeDescriptionProviderAttribute, inherited attributes included, defers to
		/// TypeDescriptor. A DataRow subclass uses reflected members with generated properties
		/// rerouted to columns. Any other type uses plain reflected members.
		/// </summary>
		internal static PropertyDescriptorCollection CreateProperties(this Type componentType)
		{
			if (componentType.IsDefined(typeof(TypeDescriptionProviderAttribute), true))
			{
				var props = TypeDescriptor.GetProperties(componentType);
				if (props.Count == 0)
					return PropertyDescriptorCollection.Empty;

				// Copies into a fresh array, so the returned collection is a separate instance
				// from the one TypeDescriptor handed back.
				var descriptors = new PropertyDescriptor[props.Count];
				for (int i = 0; i < descriptors.Length; i++)
				{
					descriptors[i] = props[i];
				}
				return new PropertyDescriptorCollection(descriptors);
			}
			if (componentType.IsSubclassOf(typeof(DataRow)))
			{
				var props = GetClrPropertiesAndFields(componentType).Cast<PropertyDescriptor>().ToArray();
				for (int i = 0; i < props.Length; i++)
				{
					var prop = props[i] as ClrProperty;
					if (prop != null)
					{
						// Only properties marked with GeneratedCodeAttribute are replaced, by a
						// descriptor that reads the column with the property's name and type.
						// Other properties and all fields keep their reflected descriptors.
						if (prop.Property.IsDefined(typeof(global::System.CodeDom.Compiler.GeneratedCodeAttribute), false))
						{
							props[i] = new DataColumnPropertyByName(prop.Property.Name, prop.Property.PropertyType);
						}
					}
				}
				return new PropertyDescriptorCollection(props);
			}
			return CreateClrMemberPropertyDescriptors(componentType);
		}
		internal static PropertyDescriptorCollection CreateClrMemberPropertyDescriptors(Type componentType)
		{
			return new PropertyDescriptorCollection(GetClrPropertiesAndFields(componentType).Cast<PropertyDescriptor>().ToArray());
		}


		/// <summary>
		/// Normalizes the member and looks it up by its own name first. Only if that fails, and the
		/// member carries a PropertyDescriptorAttribute with a non-empty Name, is the attribute's
		/// name tried. Returns null when neither matches.
		/// </summary>
		internal static PropertyDescriptor FindByMember(this PropertyDescriptorCollection collection, MemberInfo member)
		{
			member = member.Normalize();

			var result = collection[member.Name];
			if (result == null)
			{
				//try to get name attribute
				var nameAttr = (PropertyDescriptorAttribute)Attribute.GetCustomAttribute(member, typeof(PropertyDescriptorAttribute));
				if (nameAttr != null && string.IsNullOrEmpty(nameAttr.Name) == false)
				{
					result = collection[nameAttr.Name];
				}
			}
			return result;
		}

		/// <summary>
		/// Maps each descriptor through selector and drops null results, so the selector doubles as
		/// a filter. Empty input returns the shared empty array without calling selector at all.
		/// </summary>
		internal static PropertyDescriptor[] SelectArray(this PropertyDescriptorCollection properties, Func<PropertyDescriptor, PropertyDescriptor> selector)
		{
			if (properties.Count == 0)
				return EmptyArray<PropertyDescriptor>.Instance;

			var descriptors = new List<PropertyDescriptor>(properties.Count);
			for (int i = 0; i < properties.Count; i++)
			{
				var selectedProp = selector(properties[i]);
				if (selectedProp != null)
				{
					descriptors.Add(selectedProp);
				}
			}
			return descriptors.ToArray();
		}

		/// <summary>
		/// An empty result, from empty input or from selector returning null for every item, yields
		/// the shared empty collection instead of a new one.
		/// </summary>
		internal static PropertyDescriptorCollection SelectCollection(this PropertyDescriptorCollection properties, Func<PropertyDescriptor, PropertyDescriptor> selector)
		{
			var result = properties.SelectArray(selector);
			if (result.Length == 0)
			{
				return PropertyDescriptorCollection.Empty;
			}
			return new PropertyDescriptorCollection(result);
		}

		/// <summary>
		/// Wraps the descriptor only when its type differs exactly from destType; a subtype of
		/// destType is still wrapped, and values then pass through convertMethod.
		/// </summary>
		internal static PropertyDescriptor Cast(this PropertyDescriptor property, Type destType, MethodInfo convertMethod)
		{
			if (property.PropertyType == destType)
				return property;
			return new ConvertPropertyDescriptor(property, destType, convertMethod);
		}

		internal static PropertyDescriptorCollection MakeReadOnly(this PropertyDescriptorCollection properties)
		{
			return properties.SelectCollection(p => p.MakeReadOnly());
		}

		/// <summary>
		/// A descriptor that is already read-only is reused as is, avoiding an extra decorator
		/// layer.
		/// </summary>
		internal static PropertyDescriptor MakeReadOnly(this PropertyDescriptor property)
		{
			if (property.IsReadOnly)
				return property;
			return new PropertyDescriptorDecorator(property, property.ComponentType, true);
		}

		internal static IComparer<T> CreateItemComparer<T>(PropertyDescriptor property, bool ascending)
		{
			return CreateItemComparer<T>(property, ascending, DifferentTypeComparison.Default);
		}
		internal enum DifferentTypeComparison
		{
			Default,
			CompareTypeNames,
		}
		internal static IComparer<T> CreateItemComparer<T>(this PropertyDescriptor property, bool ascending, DifferentTypeComparison options)
		{
			TypeInfo.IsComparable(property.PropertyType);
			return CreateItemComparer<T>(x => property.GetValue(x), property.PropertyType, ascending, options);
		}

		/// <summary>
		/// Builds a comparer over sort keys. For a key type that lacks IComparable,
		/// TryChooseDisplayProperty may pick a property to compare instead. If that succeeds
		/// without giving a property, non-atomic values are compared by their ToString text.
		/// Descending order negates the finished comparer.
		/// </summary>
		internal static IComparer<T> CreateItemComparer<T>(Func<T, object> sortKeySelector, Type sortKeyType, bool ascending, DifferentTypeComparison options)
		{
			var useCompareProperty = false;
			PropertyInfo compareProperty = null;
			if (sortKeyType != null && sortKeyType.ImplementsInterface(typeof(IComparable)) == false)
			{
				useCompareProperty = sortKeyType.TryChooseDisplayProperty(out compareProperty, false);
			}
			Comparison<object> valueComparer = (x, y) =>
			{
				// This is reference equality, so two separately boxed 5s fall through to
				// Comparer.Default. Null and DBNull sort first: null against 5 gives -1, and 5
				// against DBNull gives 1.
				if (x == y) return 0;
				if (x == null || x == DBNull.Value) return -1;
				if (y == null || y == DBNull.Value) return 1;

				//dirtyhack: work around extended types
				if (useCompareProperty && sortKeyType.IsInstanceOfType(x) && sortKeyType.IsInstanceOfType(y))
				{
					// The key is swapped only when both values are instances of the key type;
					// mixed values are compared as they are.
					if (compareProperty != null)
					{
						x = compareProperty.GetValue(x, null);
						y = compareProperty.GetValue(y, null);
					}
					else if(sortKeyType.IsAtomic() == false)
					{
						x = x.ToString();
						y = y.ToString();
					}
				}

				try
				{
					// Comparer.Default throws ArgumentException when the values cannot be
					// compared, for example an int against a string.
					return Comparer.Default.Compare(x, y);
				}
				catch (ArgumentException)
				{
					if (options == DifferentTypeComparison.Default)
						throw;

					// With CompareTypeNames, mismatched values are ordered by the short name of
					// their runtime type, so Int32 sorts before String. Two values of the same
					// type that still fail compare as equal here.
					return (x.GetType().Name).CompareTo(y.GetType().Name);
				}
			};

			var result = ComparerExtensions.CreateComparer<T>((x, y) => valueComparer(sortKeySelector(x), sortKeySelector(y)));
			// Negation covers the whole comparer, so in descending order nulls and DBNull come
			// last.
			if(ascending == false) result = result.Negate();
			return result;
		}

		/// <summary>
		/// Hides the public properties declared directly on DataRow, DataRowView and
		/// DependencyObject, but only when ComponentType is exactly one of those types, since the
		/// lookup is by exact type. LiveLinq descriptors then report their own IsPublic, and any
		/// other descriptor counts as public.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate]
		public static bool IsPublic(this PropertyDescriptor propertyDescriptor)
		{
			HashSet<string> names;
			if (_hiddenProperties.TryGetValue(propertyDescriptor.ComponentType, out names) &&
				names.Contains(propertyDescriptor.Name))
				return false;
			var liveLinqProperty = propertyDescriptor as IPropertyDescriptor;
			if (liveLinqProperty != null)
				return liveLinqProperty.IsPublic;
			return true;
		}

		/// <summary>
		/// Filled once, at type initialization. For each of the three types it holds the names of
		/// the public instance properties declared on that type itself, not inherited ones.
		/// </summary>
		static Dictionary<Type, HashSet<string>> _hiddenProperties = new[]{typeof(DataRow), typeof(DataRowView), typeof(DependencyObject)}
			.ToDictionary(t => t, t => new HashSet<string>(t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Select(m => m.Name)));

		/// <summary>
		/// LiveLinq descriptors supply their own listener; every other descriptor falls back to a
		/// default listener for its component type.
		/// </summary>
		public static PropertyChangeListener<object> CreateListener(this PropertyDescriptor propertyDescriptor)
		{
			var liveLinqProperty = propertyDescriptor as IPropertyDescriptor;
			if (liveLinqProperty != null)
				return liveLinqProperty.CreateListener();
			return PropertyChangeListener.CreateDefault(propertyDescriptor.ComponentType);
		}

		/// <summary>
		/// The filter is lazy, so IsPublic runs again for each descriptor on every enumeration.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[SmartAssembly.Attributes.DoNotPrune]
		public static IEnumerable<PropertyDescriptor> PublicOnly(this PropertyDescriptorCollection baseCollection)
		{
			return baseCollection.Cast<PropertyDescriptor>().Where(pd => pd.IsPublic());
		}

		public static PropertyDescriptor CreateIndexer(PropertyInfo property, LambdaExpression getter, LambdaExpression setter)
		{
			return new ClrProperty(property, getter, setter);
		}

		/// <summary>
		/// Builds the lambda x =&gt; x.Member, with x typed as the member's declaring type.
		/// </summary>
		public static LambdaExpression ToExpression(this MemberInfo propertyOrField)
		{
			var x = Expression.Parameter(propertyOrField.DeclaringType, "x");
			return Expression.Lambda(Expression.MakeMemberAccess(x, propertyOrField), x);
		}

		/// <summary>
		/// Tries three forms in order. First, an expression the descriptor provides itself. Second,
		/// member access on a member of the same name. Third, a call to this descriptor's GetValue
		/// held as a constant, with the component boxed to object and the result converted to
		/// PropertyType.
		/// </summary>
		public static LambdaExpression ToExpression(this PropertyDescriptor propertyDescriptor)
		{
			var exposable = propertyDescriptor as IExpressionProvider;

			if (exposable != null)
			{
				var result = exposable.AsExpression();
				if (result != null) return result;
			}
			// GetMember with no binding flags searches public members only, so a non-public member
			// of that name falls through to the GetValue form.
			var t = propertyDescriptor.ComponentType.GetMember(propertyDescriptor.Name).FirstOrDefault();
			if(t != null)
			{
				return t.ToExpression();
			}
			var x = Expression.Parameter(propertyDescriptor.ComponentType, "x");
			Expression setValue = x;
			if (setValue.Type != typeof(object))
			{
				setValue = Expression.Convert(setValue, typeof(object));
			}
			Expression result2 = Expression.Call(Expression.Constant(propertyDescriptor), "GetValue", Type.EmptyTypes, setValue);
			if (result2.Type != propertyDescriptor.PropertyType)
			{
				result2 = Expression.Convert(result2, propertyDescriptor.PropertyType);
			}
			return Expression.Lambda(result2, x);
		}

		/// <summary>
		/// Descriptors that know their element type report it directly; otherwise the element type
		/// is derived from PropertyType as a sequence.
		/// </summary>
		public static Type GetElementType(this PropertyDescriptor property)
		{
			var typeProvider = property as IElementTypeProvider;
			if (typeProvider == null)
				return property.PropertyType.GetSequenceElementType();
			return typeProvider.ElementType;
		}

		/// <summary>
		/// Presents a Nullable&lt;T&gt; property as plain T. A read returns a boxed T for a value
		/// and null for an empty nullable. The IPreparedForExposion marker stops PrepareForExposion
		/// from wrapping it again.
		/// </summary>
		private class NonNullablePropertyDescriptor<T> : PropertyDescriptorDecorator, IPreparedForExposion
			where T : struct
		{
			public NonNullablePropertyDescriptor(PropertyDescriptor property)
				: base(property)
			{
			}
			
			public override Type PropertyType
			{
				get { return typeof(T); }
			}

			protected override object GetValueCore(object component)
			{
				var val = base.GetValueCore(component);
				if (val is T?)
				{
					var nullable = (T?)val;
					val = nullable.HasValue ? (object)nullable.Value : null;
				}
				return val;
			}

			protected override void SetValueCore(object component, object value)
			{
				if (value == null)
					value = null;
				else if (value is T)
					value = (T)value;
				base.SetValueCore(component, value);
			}
		}

		/// <summary>
		/// An optional hook consulted before the nullable handling. A non-null result from it
		/// replaces the descriptor; a null result lets the default handling continue.
		/// </summary>
		internal static Func<PropertyDescriptor, PropertyDescriptor> DelegatePrepareForExposion = null;

		/// <summary>
		/// Returns null for a descriptor that should not be exposed because it is non-public or not
		/// browsable. Descriptors that are already prepared pass through untouched.
		/// </summary>
		private static PropertyDescriptor PrepareForExposion(PropertyDescriptor property)
		{
			if (property is IPreparedForExposion) return property;

			if (property == null) return null;
			if (property.IsPublic() == false) return null;
			if (property.IsBrowsable == false) return null;

			if (DelegatePrepareForExposion != null)
			{
				var newProperty = DelegatePrepareForExposion(property);
				if (newProperty != null) return newProperty;
			}

			// For example, an int? property becomes NonNullablePropertyDescriptor<int>, whose
			// PropertyType is int.
			if (property.PropertyType.IsOfGenericType(typeof(Nullable<>)))
				return ReflectionExtensions.CreateInstance<PropertyDescriptor>(typeof(NonNullablePropertyDescriptor<>).MakeGenericType(Nullable.GetUnderlyingType(property.PropertyType)), property);
			return property;
		}

		/// <summary>
		/// Resolves the underlying descriptor, either directly or by looking up a PropertyInfo's
		/// name among its declaring type's properties, and then prepares it. An unchanged
		/// descriptor keeps the original ItemPropertyInfo. A replaced one gets a new
		/// ItemPropertyInfo with the same name and the new type. A rejected one, or a PropertyInfo
		/// with no declaring type, gives null.
		/// </summary>
		private static ItemPropertyInfo PrepareForExposion(ItemPropertyInfo property)
		{
			var realProperty = property.Descriptor as PropertyDescriptor;
			if (realProperty == null)
			{
				var javaImplProp = property.Descriptor as PropertyInfo;
				if (javaImplProp != null)
				{
					if (javaImplProp.DeclaringType != null)
					{
						realProperty = TypeInfo.GetProperties(javaImplProp.DeclaringType)[javaImplProp.Name];
					}
					else
						return null;
				}
			}

			if (realProperty != null)
			{
				var newProp = PrepareForExposion(realProperty);
				if (ReferenceEquals(newProp, realProperty) == false)
				{
					if (newProp == null)
						return null;
					return new ItemPropertyInfo(property.Name, newProp.PropertyType, newProp);
				}

					
			}
			return property;
		}

		/// <summary>
		/// Marker type that lets GetExposedProperties recognise a collection it has already
		/// prepared.
		/// </summary>
		private class ExposedPropertyDescriptorCollection : System.ComponentModel.PropertyDescriptorCollection, IPreparedForExposion
		{
			public ExposedPropertyDescriptorCollection(System.ComponentModel.PropertyDescriptor[] properties) : base(properties)
			{
			}
		}

		/// <summary>
		/// Prepares every descriptor and keeps the non-null results in a collection marked as
		/// prepared, so passing that result back in returns it directly.
		/// </summary>
		public static PropertyDescriptorCollection GetExposedProperties(this PropertyDescriptorCollection properties)
		{
			if (properties is IPreparedForExposion)
				return properties;
			var result = new List<PropertyDescriptor>();
			foreach (PropertyDescriptor prop in properties)
			{
				var exposedProp = PrepareForExposion(prop);
				if (exposedProp != null)
				{
					result.Add(exposedProp);
				}
			}
			return new ExposedPropertyDescriptorCollection(result.ToArray());
		}

		private class ExposedItemProperties : ReadOnlyCollection<ItemPropertyInfo>, IPreparedForExposion
		{
			public ExposedItemProperties(IEnumerable<ItemPropertyInfo> props) : base(props.ToList())
			{
			}
		}
		/// <summary>
		/// An already-prepared sequence is returned as it is. Otherwise preparation is deferred
		/// until enumeration and repeats on every pass.
		/// </summary>
		public static IEnumerable<ItemPropertyInfo> GetExposedProperties(this IEnumerable<ItemPropertyInfo> properties)
		{
			if (properties is IPreparedForExposion)
				return properties;
			return GetExposedPropertiesIterator(properties);
		}
		private static IEnumerable<ItemPropertyInfo> GetExposedPropertiesIterator(IEnumerable<ItemPropertyInfo> properties)
		{
			foreach (ItemPropertyInfo prop in properties)
			{
				var exposedProp = PrepareForExposion(prop);
				if (exposedProp != null)
				{
					yield return exposedProp;
				}
			}
		}

		/// <summary>
		/// Materializes the prepared items into a new read-only list.
		/// </summary>
		public static ReadOnlyCollection<ItemPropertyInfo> GetExposedProperties(this ReadOnlyCollection<ItemPropertyInfo> properties)
		{
			if (properties is IPreparedForExposion)
				return properties;
			return properties.AsEnumerable().GetExposedProperties().ToList().AsReadOnly();
		}



		public static PropertyDescriptorCollection GetItemProperties(Type itemType, PropertyDescriptor[] listAccessors)
		{
			var itemProps = TypeInfo.GetProperties(itemType).GetExposedProperties();

			return ApplyListAccessors(itemProps, listAccessors);
		}
		/// <summary>
		/// Works recursively. The first accessor is looked up by name, its element type becomes the
		/// new item type, and the remaining accessors are applied to that type. For example,
		/// accessors [Orders, Lines] on Customer give the exposed properties of the Lines element
		/// type. A missing name or a missing element type gives an empty collection, and no
		/// accessors returns itemProps unchanged.
		/// </summary>
		internal static PropertyDescriptorCollection ApplyListAccessors(PropertyDescriptorCollection itemProps, PropertyDescriptor[] listAccessors)
		{
			if (listAccessors != null && listAccessors.Length > 0)
			{
				var firstProperty = itemProps[listAccessors[0].Name];
				if (firstProperty != null)
				{
					var firstPropertyElementType = firstProperty.GetElementType();
					if (firstPropertyElementType != null)
					{
						return GetItemProperties(firstPropertyElementType, listAccessors.Skip(1).ToArray());
					}
				}
				return PropertyDescriptorCollection.Empty;
			}
			return itemProps;
		}



		/// <summary>
		/// Runs each write inside a scope of the given transaction; reads are not overridden and go
		/// straight to the base descriptor.
		/// </summary>
		class TransactanablePropertyDescriptor : PropertyDescriptorDecorator
		{
			private readonly ITransaction _transaction;

			public TransactanablePropertyDescriptor(PropertyDescriptor basePropertyDescriptor, ITransaction transaction)
				: base(basePropertyDescriptor)
			{
				this._transaction = transaction;
			}

			protected override void SetValueCore(object component, object value)
			{
				// Disposing the scope at the end of the using block closes it even if the write
				// throws.
				using (_transaction.Scope())
				{
					base.SetValueCore(component, value);
				}
			}
		}

		/// <summary>
		/// The selector never returns null, so every descriptor is wrapped and the count is
		/// preserved.
		/// </summary>
		internal static PropertyDescriptorCollection WithTransaction(this PropertyDescriptorCollection properties, ITransaction tran)
		{
			return properties.SelectCollection(p => new TransactanablePropertyDescriptor(p, tran));
		}


		/// <summary>
		/// Pairs item properties with updater properties by position, so updaterProperties, when
		/// given, needs at least as many entries as itemProperties. Passing null means no row
		/// property gets an updater.
		/// </summary>
		internal static ViewRowPropertyDescriptorCollection CreateRowProperties(this PropertyDescriptorCollection itemProperties, UpdaterProperty[] updaterProperties)
		{
			if (itemProperties.Count == 0)
				return ViewRowPropertyDescriptorCollection.Empty;
			var rowProps = new ViewRowPropertyDescriptor[itemProperties.Count];
			for (int i = 0; i < itemProperties.Count; i++)
			{
				UpdaterProperty updaterProp = null;
				
				if(updaterProperties != null)
					updaterProp = updaterProperties[i];
				rowProps[i] = new ViewRowPropertyDescriptor(itemProperties[i], updaterProp);
			}
			return new ViewRowPropertyDescriptorCollection(rowProps);
		}

		/// <summary>
		/// Returns null when PropertyPath.From finds no property path in the lambda.
		/// </summary>
		internal static PropertyDescriptor ToProperty(this LambdaExpression expression)
		{
			var path = PropertyPath.From(expression);
			if (path == null) return null;
			return path.AsProperty();
		}
	}
}
