/*
 * Reflection helpers that test for or build the Nullable<T> form of a type, and that create an
 * instance through a public parameterless constructor, giving null when the type is null or has no
 * such constructor.
 */
using System;
using System.Reflection;

#pragma warning disable 1591

namespace C1.DataEngine
{
    internal static class TypeEx
    {
        public static bool IsNullableType(this Type type)
        {
            return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        public static Type MakeNullableType(this Type type)
        {
            // Classes and already-nullable types come back unchanged, while other value types are
            // wrapped, so int becomes int?.
            if (type.GetTypeInfo().IsClass || type.IsNullableType())
                return type;

            return typeof(Nullable<>).MakeGenericType(type);
        }

        public static object New(this Type type)
        {
            if (type == null)
                return null;

            return type.GetDefaultPublicCtor()?.Invoke(ArrayEx.Empty<object>());
        }

        public static ConstructorInfo GetDefaultPublicCtor(this Type type)
        {
            return type.GetConstructor(ArrayEx.Empty<Type>());
        }
    }
}
