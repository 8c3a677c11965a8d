using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Globalization;
using System.Linq;
using System.Reflection;
using C1.LiveLinq;
using C1.LiveLinq.Metadata;

namespace C1.Data.Design
{
    /// <summary>TypeConverter that exposes subtypes of <typeparamref name="T"/> as standard values.</summary>
    /// <remarks>
    /// To be able to pick design-time types (such as ObjectContext derived types), Visual Studio expects you to
    /// return 'true' from the <see cref="GetStandardValuesSupported"/> and <see cref="GetStandardValues"/> methods. 
    /// Also Visual Studio expects types to be formatted as namespace-qualified strings: "Namespace.Type",
    /// so that's what we implement and expect in <see cref="ConvertFrom"/> and <see cref="ConvertTo"/> methods.
    /// </remarks>
    public class DerivedTypeTypeConverter<T> : ReferenceConverter
    {
        /// <summary>Initializes a new instance of the <see cref="DerivedTypeTypeConverter{T}"/> class.</summary>
        public DerivedTypeTypeConverter()
            : base(typeof(Type))
        {
        }

        /// <summary>Gets a value indicating whether this object supports a standard set of values that can be picked from a list.</summary>
        /// <returns><c>true</c> if <see cref="GetStandardValues"/> should be called to find the standard values list for this object; otherwise, <c>false</c>.</returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>Gets a value indicating whether the list of standard values returned from <see cref="GetStandardValues"/> 
        /// is an exclusive list.</summary>
        /// <returns><c>true</c> if the <see cref="T:System.ComponentModel.TypeConverter.StandardValuesCollection"/> returned from <see cref="GetStandardValues"/> 
        /// is an exhaustive list of possible values; otherwise, <c>false</c> if other values are possible.</returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false; // The list of standard values is not an exclusive list
        }

        /// <summary>Returns a collection of standard values for the data type this converter is designed for.</summary>
        /// <returns>A <see cref="T:System.ComponentModel.TypeConverter.StandardValuesCollection"/> that holds a standard set of valid ObjectContext types
        /// or null if no standard values are supported.</returns>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Types are collected into a list and de-duplicated by full name, because the same
            // context type can be reported more than once when several loaded assemblies define
            // it.
            List<Type> values = new List<Type>();

            foreach (var t in GetDerivedTypes(context))
            {
                // A linear scan per type is quadratic, but the list only holds the project's
                // context types, so it stays short.
                if (!values.Select(x => x.FullName).Contains(t.FullName))
                {
                    values.Add(t);
                }
            }

            // Also add null as non-exclusive valid value.
            values.Add(null);

            // The list keeps the sorted order from GetDerivedTypes, with null always last.
            StandardValuesCollection collection = new StandardValuesCollection(values);
            return collection;
        }

        /// <summary>Returns whether this converter can convert an object of the given type to the type of this converter.</summary>
        /// <returns><c>true</c> if this converter can perform the conversion; otherwise, <c>false</c>.</returns>
        /// <exception cref="T:System.ArgumentNullException">sourceType is null.</exception>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>Converts the given object to the type of this converter.</summary>
        /// <returns>An <see cref="T:System.Object"/> that represents the converted <paramref name="value"/>.</returns>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// The <paramref name="value"/> parameter is null.
        /// </exception>
        /// <exception cref="T:System.Exception">
        /// The conversion cannot be performed, because the value of the parameter is not one of the standard values
        /// OR it cannot be matched as full type name.
        /// </exception>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Any string that names no known type converts to null rather than throwing, so a
            // stale or mistyped name silently clears the property.
            if (value is string)
            {
                var derivedTypes = GetDerivedTypes(context);

                foreach (var t in derivedTypes)
                {
                    // Matching compares Type.ToString(), the namespace-qualified name that
                    // ConvertTo writes, so both directions must keep using the same format.
                    if (t.ToString() == (string)value)
                    {
                        return t;
                    }
                }

                // Null is valid as a standard value.
                return null;
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>Converts the given object to string representation.</summary>
        /// <returns>An <see cref="T:System.Object"/> that represents the converted <paramref name="value"/>.</returns>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"/>. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
        /// <param name="destinationType">The <see cref="T:System.Type"/> to convert the <paramref name="value"/> parameter to.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// The <paramref name="destinationType"/> parameter is null.
        /// </exception>
        /// <exception cref="T:System.Exception">
        /// The conversion cannot be performed.
        /// </exception>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            // A Type becomes its namespace-qualified name, the form ConvertFrom accepts back.
            if (destinationType == typeof(string) && value is Type)
                return value.ToString();

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// This is filled by TaskProvider when the designer activates, and it is used only when the
        /// context offers no ITypeDiscoveryService. Because it is a static field of a closed
        /// generic type, each T has its own copy; TaskProvider sets only the ObjectContext one.
        /// </summary>
        internal static Type[] DerivedTypes;
        
        /// <summary>
        /// The result is sorted by name and may hold duplicates. A null context or a missing
        /// discovery service falls back to the cached DerivedTypes.
        /// </summary>
        internal static List<Type> GetDerivedTypes(ITypeDescriptorContext context)
        {
            List<Type> allValues = new List<Type>();
            // The second GetTypes argument (true) excludes types from the global assembly cache,
            // so framework contexts are not offered.
            var typeResolver = context == null ? null : context.GetService(typeof(ITypeDiscoveryService)) as ITypeDiscoveryService;
            if (typeResolver != null)
            {
                foreach (Type t in typeResolver.GetTypes(typeof(T), true))
                {
                    // Non-public and abstract types are skipped, because the picker must only
                    // offer types that designer code can reference and instantiate.
                    if (t.IsPublic && t.IsVisible && !t.IsAbstract)
                        allValues.Add(t);
                }
            }
            else
            {
                if (DerivedTypes != null)
                {
                    allValues.AddRange(DerivedTypes);
                }
            }

            // Sorting by name gives a stable alphabetical picker. If there are no types, the list
            // stays empty.
            allValues.Sort((o1, o2) => o1.ToString().CompareTo(o2.ToString()));

            return allValues;
        }
    }

    /// <summary>TypeConverter that exposes subtypes of EF4 ObjectContext as standard values.</summary>
    /// <remarks>See <see cref="DerivedTypeTypeConverter{T}"/> comment.</remarks>
    public class ObjectContextTypeConverter : DerivedTypeTypeConverter<ObjectContext>
    {

    }

    /// <summary>TypeConverter that exposes types of derived from EF4 ObjectContext or EF5 DbContext as standard values.</summary>
    /// <remarks>
    /// To be able to pick design-time types (such as ObjectContext derived types), Visual Studio expects you to
    /// return 'true' from the <see cref="GetStandardValuesSupported"/> and <see cref="GetStandardValues"/> methods. 
    /// Also Visual Studio expects types to be formatted as namespace-qualified strings: "Namespace.Type",
    /// so that's what we implement and expect in <see cref="ConvertFrom"/> and <see cref="ConvertTo"/> methods.
    /// </remarks>
    public class EntityContextTypeConverter : ReferenceConverter
    {
        /// <summary>Initializes a new instance of the <see cref="EntityContextTypeConverter"/> class.</summary>
        public EntityContextTypeConverter()
            : base(typeof(Type))
        {
        }

        /// <summary>Gets a value indicating whether this object supports a standard set of values that can be picked from a list.</summary>
        /// <returns><c>true</c> if <see cref="GetStandardValues"/> should be called to find the standard values list for this object; otherwise, <c>false</c>.</returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>Gets a value indicating whether the list of standard values returned from <see cref="GetStandardValues"/> 
        /// is an exclusive list.</summary>
        /// <returns><c>true</c> if the <see cref="T:System.ComponentModel.TypeConverter.StandardValuesCollection"/> returned from <see cref="GetStandardValues"/> 
        /// is an exhaustive list of possible values; otherwise, <c>false</c> if other values are possible.</returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false; // The list of standard values is not an exclusive list
        }

        /// <summary>Returns a collection of standard values for the data type this converter is designed for.</summary>
        /// <returns>A <see cref="T:System.ComponentModel.TypeConverter.StandardValuesCollection"/> that holds a standard set of valid ObjectContext types
        /// or null if no standard values are supported.</returns>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<Type> values = new List<Type>();

            foreach (var t in GetDerivedTypes(context))
            {
                if (!values.Select(x => x.FullName).Contains(t.FullName))
                {
                    values.Add(t);
                }
            }

            // Also add null as non-exclusive valid value.
            values.Add(null);

            StandardValuesCollection collection = new StandardValuesCollection(values);
            return collection;
        }

        /// <summary>Returns whether this converter can convert an object of the given type to the type of this converter.</summary>
        /// <returns><c>true</c> if this converter can perform the conversion; otherwise, <c>false</c>.</returns>
        /// <exception cref="T:System.ArgumentNullException">sourceType is null.</exception>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>Converts the given object to the type of this converter.</summary>
        /// <returns>An <see cref="T:System.Object"/> that represents the converted <paramref name="value"/>.</returns>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// The <paramref name="value"/> parameter is null.
        /// </exception>
        /// <exception cref="T:System.Exception">
        /// The conversion cannot be performed, because the value of the parameter is not one of the standard values
        /// OR it cannot be matched as full type name.
        /// </exception>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                var derivedTypes = GetDerivedTypes(context);

                foreach (var t in derivedTypes)
                {
                    if (t.ToString() == (string)value)
                    {
                        return t;
                    }
                }

                // Null is valid as a standard value.
                return null;
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>Converts the given object to string representation.</summary>
        /// <returns>An <see cref="T:System.Object"/> that represents the converted <paramref name="value"/>.</returns>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"/>. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
        /// <param name="destinationType">The <see cref="T:System.Type"/> to convert the <paramref name="value"/> parameter to.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// The <paramref name="destinationType"/> parameter is null.
        /// </exception>
        /// <exception cref="T:System.Exception">
        /// The conversion cannot be performed.
        /// </exception>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Type)
                return value.ToString();

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// This cache is separate from the one in DerivedTypeTypeConverter&lt;T&gt;, and nothing in
        /// these files assigns it, so without a discovery service the list is empty.
        /// </summary>
        internal static Type[] DerivedTypes;

        internal static List<Type> GetDerivedTypes(ITypeDescriptorContext context)
        {
            List<Type> allValues = new List<Type>();
            var typeResolver = context == null ? null : context.GetService(typeof(ITypeDiscoveryService)) as ITypeDiscoveryService;
            if (typeResolver != null)
            {
                // ObjectContext types come first and DbContext types second, and the sort below
                // merges them.
                foreach (Type t in typeResolver.GetTypes(typeof(ObjectContext), true))
                {
                    if (t.IsPublic && t.IsVisible && !t.IsAbstract)
                        allValues.Add(t);
                }

                foreach (Type t in typeResolver.GetTypes(typeof(DbContext), true))
                {
                    if (t.IsPublic && t.IsVisible && !t.IsAbstract)
                        allValues.Add(t);
                }
            }
            else
            {
                if (DerivedTypes != null)
                {
                    allValues.AddRange(DerivedTypes);
                }
            }

            allValues.Sort((o1, o2) => o1.ToString().CompareTo(o2.ToString()));

            return allValues;
        }
    }

    /// <summary>TypeConverter that exposes EF4 ObjectSet or EF5 DbSet property names as standard values.</summary>
    public abstract class QueryNameTypeConverterBase : TypeConverter
    {
        /// <summary>
        /// This is a fallback context type, set from the selected designer item by TaskProvider,
        /// and used when no component instance is available.
        /// </summary>
        internal static Type ContextType;
        protected abstract ICollection GetQueryNames(Type ctxtType);
        protected abstract string ContextTypePropName { get; }

        /// <summary>Returns whether this object supports standard values.</summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
        /// <summary>Returns whether the list of standard values is exclusive.</summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return false; }

        /// <summary>Provides the list of query names defined in the context type.</summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // A live instance is preferred, because its owner's context type is current, while the
            // static value reflects the last designer selection.
            if (context != null && context.Instance != null)
                return new StandardValuesCollection(GetQueryNames(GetCtxtType(context.Instance)));
            else
                return new StandardValuesCollection(GetQueryNames(ContextType));
        }

        /// <summary>Returns whether this converter can convert an object of the given type to the type of this converter.</summary>
        /// <param name="context">The context of the conversion.</param>
        /// <param name="sourceType">The type to convert.</param>
        /// <returns>True if the converter can convert, otherwise false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>Converts the given value object to the type of this converter.</summary>
        /// <param name="context">The context of the conversion.</param>
        /// <param name="culture">The current culture.</param>
        /// <param name="value">The value object to convert (expected to be a string).</param>
        /// <returns>An object of the current type, converted from the string value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Query names are kept as plain strings, and any text is accepted because the list is
            // not exclusive.
            if (value is string)
                return value;

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// The context type is reached by reflection: first the non-public DataSourceOwner of the
        /// instance, then its public ContextTypePropName property. The result is null if any step
        /// is missing or the value is not a Type.
        /// </summary>
        Type GetCtxtType(object instance)
        {
            object dso = null;
            var propInfo = instance.GetType().GetProperty("DataSourceOwner", BindingFlags.NonPublic | BindingFlags.Instance);
            if (propInfo != null)
            {
                dso = propInfo.GetValue(instance, null);
            }

            Type contextType = null;
            if (dso != null)
            {
                propInfo = dso.GetType().GetProperty(ContextTypePropName, BindingFlags.Public | BindingFlags.Instance);
                if (propInfo != null)
                {
                    contextType = propInfo.GetValue(dso, null) as Type;
                }
            }

            return contextType;
        }
    }

    /// <summary>TypeConverter that exposes design time properties as source collections names.</summary>
    public class EntitySetNameTypeConverter : QueryNameTypeConverterBase
    {
        /// <summary>Returns the names of ObjectSet object collections defined in ObjectContext type.</summary>
        protected override ICollection GetQueryNames(Type ctxtType)
        {
            // With no context type selected, the picker shows an empty list instead of failing.
            if (ctxtType == null)
                return new string[0];

            List<string> propNames = new List<string>();

            var props = C1.LiveLinq.TypeInfo.GetProperties(ctxtType as Type).PublicOnly().ToArray();
            foreach (var pd in props)
            {
                Type propType = pd.PropertyType;
                // Both DbSet<> and ObjectSet<> properties count, so DbContext and ObjectContext
                // models are both covered.
                if (propType.IsOfGenericType(typeof(DbSet<>)) || propType.IsOfGenericType(typeof(ObjectSet<>)))
                    propNames.Add(pd.Name);
            }

            return propNames;
        }

        /// <summary>
        /// This must match the property name on the data-source owner that GetCtxtType reads by
        /// reflection.
        /// </summary>
        protected override string ContextTypePropName
        {
            get { return "ContextType"; }
        }
    }
}
