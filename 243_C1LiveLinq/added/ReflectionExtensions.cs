// Written for the build: the reflection helpers the files call (ReflectionExtensions.* and the Type /
// MemberInfo extensions; no part holds them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace C1.LiveLinq
{
    internal static class ReflectionExtensions
    {
        /// <summary>Public and non-public instance members.</summary>
        public const BindingFlags AllInstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>An instance of type (public or internal constructor matching args), as T.</summary>
        public static T CreateInstance<T>(this Type type, params object[] args)
        {
            Argument.NotNull(type, "type");
            try
            {
                return (T)Activator.CreateInstance(type, AllInstanceMembers, null, args, null);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        /// <summary>The methods on the current call stack, innermost first, without this one.</summary>
        public static IEnumerable<MethodBase> GetCallStack()
        {
            return new StackTrace(1, false).GetFrames().Select(f => f.GetMethod()).Where(m => m != null);
        }

        public static MethodInfo ToMethodInfo(this RuntimeMethodHandle handle)
        {
            return (MethodInfo)MethodBase.GetMethodFromHandle(handle);
        }

        public static TDelegate CreateDelegate<TDelegate>(this MethodInfo method) where TDelegate : class
        {
            return (TDelegate)(object)Delegate.CreateDelegate(typeof(TDelegate), method);
        }

        #region Types

        /// <summary>The element type T of an IEnumerable&lt;T&gt; type (the type's own or one it implements), or null.</summary>
        public static Type GetSequenceElementType(this Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                return type.GetGenericArguments()[0];
            var enumerable = type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable == null ? null : enumerable.GetGenericArguments()[0];
        }

        /// <summary>True when type is the interface or implements it (a generic definition matches any of its constructions).</summary>
        public static bool ImplementsInterface(this Type type, Type interfaceType)
        {
            Func<Type, bool> matches = i => i == interfaceType || (interfaceType.IsGenericTypeDefinition && i.IsGenericType && i.GetGenericTypeDefinition() == interfaceType);
            return matches(type) || type.GetInterfaces().Any(matches);
        }

        /// <summary>True when type is the generic type definition or a construction of it, or derives from one.</summary>
        public static bool IsOfGenericType(this Type type, Type genericTypeDefinition)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == genericTypeDefinition)
                    return true;
            }
            return false;
        }

        /// <summary>True for the compiler's anonymous types.</summary>
        public static bool IsAnonymous(this Type type)
        {
            return type.IsDefined(typeof(CompilerGeneratedAttribute), false)
                && type.Name.Contains("AnonymousType")
                && (type.Attributes & TypeAttributes.NotPublic) == TypeAttributes.NotPublic;
        }

        /// <summary>null for reference and nullable types, the zero value for other value types.</summary>
        public static object GetDefaultValue(this Type type)
        {
            return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
        }

        /// <summary>True when value can be stored in a variable of type.</summary>
        public static bool IsValidValue(this Type type, object value)
        {
            if (value == null)
                return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            return type.IsInstanceOfType(value);
        }

        /// <summary>True for values that are not made of parts: primitives, enums, strings, decimals, dates and times, GUIDs.</summary>
        public static bool IsAtomic(this Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid);
        }

        /// <summary>True when the type is reachable from any assembly: public, and nested only in public types.</summary>
        public static bool IsGloballyPublic(this Type type)
        {
            for (var t = type; t != null; t = t.IsNested ? t.DeclaringType : null)
            {
                if (!(t.IsPublic || t.IsNestedPublic))
                    return false;
            }
            return !type.IsGenericType || type.GetGenericArguments().All(a => a.IsGenericParameter || a.IsGloballyPublic());
        }

        public static bool IsGloballyPublic(this ConstructorInfo constructor)
        {
            return constructor.IsPublic && constructor.DeclaringType.IsGloballyPublic();
        }

        /// <summary>The constructor without parameters (with includeNonPublic, also a non-public one), or null.</summary>
        public static ConstructorInfo GetParameterlessConstructor(this Type type, bool includeNonPublic)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | (includeNonPublic ? BindingFlags.NonPublic : 0);
            return type.GetConstructor(flags, null, Type.EmptyTypes, null);
        }

        /// <summary>
        /// The property to compare or show values of type by, when the type marks one with
        /// [DefaultProperty]: a readable property of an atomic type.
        /// </summary>
        public static bool TryChooseDisplayProperty(this Type type, out PropertyInfo property, bool includeNonPublic)
        {
            property = null;
            var attribute = (DefaultPropertyAttribute)Attribute.GetCustomAttribute(type, typeof(DefaultPropertyAttribute));
            if (attribute == null || string.IsNullOrEmpty(attribute.Name))
                return false;
            var flags = BindingFlags.Instance | BindingFlags.Public | (includeNonPublic ? BindingFlags.NonPublic : 0);
            var candidate = type.GetProperty(attribute.Name, flags);
            if (candidate == null || !candidate.CanRead || candidate.GetIndexParameters().Length != 0 || !candidate.PropertyType.IsAtomic())
                return false;
            property = candidate;
            return true;
        }

        #endregion

        #region Members

        /// <summary>
        /// The member as a property or field: a property accessor method (as anonymous types' constructors
        /// name their members in older frameworks) becomes its property.
        /// </summary>
        public static MemberInfo Normalize(this MemberInfo member)
        {
            var method = member as MethodInfo;
            if (method != null && method.IsSpecialName && (method.Name.StartsWith("get_", StringComparison.Ordinal) || method.Name.StartsWith("set_", StringComparison.Ordinal)))
            {
                var property = method.DeclaringType.GetProperty(method.Name.Substring(4), AllInstanceMembers | BindingFlags.Static);
                if (property != null)
                    return property;
            }
            return member;
        }

        /// <summary>The type a property or field holds.</summary>
        public static Type GetValueType(this MemberInfo member)
        {
            var property = member as PropertyInfo;
            if (property != null)
                return property.PropertyType;
            var field = member as FieldInfo;
            if (field != null)
                return field.FieldType;
            throw new ArgumentException(member.Name, "member");
        }

        /// <summary>The access of a property (its getter's), field, method or constructor.</summary>
        public static AccessModifier GetAccessModifier(this MemberInfo member)
        {
            MethodBase method = member as MethodBase;
            var property = member as PropertyInfo;
            if (property != null)
                method = property.GetGetMethod(true) ?? property.GetSetMethod(true);
            var field = member as FieldInfo;
            if (field != null)
            {
                if (field.IsPublic) return AccessModifier.Public;
                if (field.IsFamily) return AccessModifier.Protected;
                if (field.IsAssembly) return AccessModifier.Internal;
                if (field.IsFamilyAndAssembly) return AccessModifier.ProtectedAndInternal;
                if (field.IsFamilyOrAssembly) return AccessModifier.ProtectedOrInternal;
                return AccessModifier.Private;
            }
            if (method == null)
                return AccessModifier.Unknown;
            if (method.IsPublic) return AccessModifier.Public;
            if (method.IsFamily) return AccessModifier.Protected;
            if (method.IsAssembly) return AccessModifier.Internal;
            if (method.IsFamilyAndAssembly) return AccessModifier.ProtectedAndInternal;
            if (method.IsFamilyOrAssembly) return AccessModifier.ProtectedOrInternal;
            return AccessModifier.Private;
        }

        /// <summary>True for members live views show: not marked [Browsable(false)] and not compiler-made.</summary>
        public static bool IsVisibleToLiveLinq(this MemberInfo member)
        {
            if (member.IsDefined(typeof(CompilerGeneratedAttribute), false))
                return false;
            var browsable = (BrowsableAttribute)Attribute.GetCustomAttribute(member, typeof(BrowsableAttribute));
            return browsable == null || browsable.Browsable;
        }

        /// <summary>A compiled getter of the property: object =&gt; value.</summary>
        public static Func<object, object> CreatePropertyGetter(this PropertyInfo property)
        {
            var component = Expression.Parameter(typeof(object), "component");
            var read = Expression.Property(Expression.Convert(component, property.DeclaringType), property);
            return Expression.Lambda<Func<object, object>>(Expression.Convert(read, typeof(object)), component).Compile();
        }

        /// <summary>A compiled setter of the property: (object, value) =&gt; void.</summary>
        public static Action<object, object> CreatePropertySetter(this PropertyInfo property)
        {
            var component = Expression.Parameter(typeof(object), "component");
            var value = Expression.Parameter(typeof(object), "value");
            var write = Expression.Assign(
                Expression.Property(Expression.Convert(component, property.DeclaringType), property),
                Expression.Convert(value, property.PropertyType));
            return Expression.Lambda<Action<object, object>>(write, component, value).Compile();
        }

        #endregion
    }
}
