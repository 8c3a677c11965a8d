// Written for the build: the shallow copy the aggregation views keep of items they accumulate (no part
// holds the class).
using System;
using System.Reflection;

namespace C1.LiveLinq
{
    internal static class ObjectCloning
    {
        private static readonly MethodInfo MemberwiseCloneMethod =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>A copy of value: ICloneable's own copy when it has one, else a memberwise copy; null stays null.</summary>
        public static T Clone<T>(T value)
        {
            object obj = value;
            if (obj == null || obj is string || typeof(T).IsValueType)
                return value;
            var cloneable = obj as ICloneable;
            return (T)(cloneable != null ? cloneable.Clone() : MemberwiseCloneMethod.Invoke(obj, null));
        }
    }
}
