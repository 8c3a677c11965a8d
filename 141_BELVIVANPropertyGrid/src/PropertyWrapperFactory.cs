/*
 * Turns a boxed string or primitive into the matching PropertyWrapper<T>, so a property grid can
 * edit the value. It can also build a wrapper that holds a type's default value. Both methods
 * return null for any type outside the fixed list of string, bool, char, decimal and the integer
 * and floating-point primitives.
 */
using System;
using sys = System.Windows;

namespace BELVIVAN.PropertyGrid {
    internal static class PropertyWrapperFactory {
        /// <summary>
        /// Matches the exact runtime type, so enums and other structs fall through to null. For
        /// example, a boxed 5 yields PropertyWrapper&lt;int&gt; with TypedValue 5. A null value
        /// throws, because GetType is called on it.
        /// </summary>
        public static object GetWrapper(object value) {
            var type = value.GetType();
            if(type == typeof(string)) {
                return new PropertyWrapper<string>(value);
            } else if(type == typeof(bool)) {
                return new PropertyWrapper<bool>(value);
            } else if(type == typeof(byte)) {
                return new PropertyWrapper<byte>(value);
            } else if(type == typeof(char)) {
                return new PropertyWrapper<char>(value);
            } else if(type == typeof(decimal)) {
                return new PropertyWrapper<decimal>(value);
            } else if(type == typeof(double)) {
                return new PropertyWrapper<double>(value);
            } else if(type == typeof(float)) {
                return new PropertyWrapper<float>(value);
            } else if(type == typeof(int)) {
                return new PropertyWrapper<int>(value);
            } else if(type == typeof(long)) {
                return new PropertyWrapper<long>(value);
            } else if(type == typeof(sbyte)) {
                return new PropertyWrapper<sbyte>(value);
            } else if(type == typeof(short)) {
                return new PropertyWrapper<short>(value);
            } else if(type == typeof(uint)) {
                return new PropertyWrapper<uint>(value);
            } else if(type == typeof(ulong)) {
                return new PropertyWrapper<ulong>(value);
            } else if(type == typeof(ushort)) {
                return new PropertyWrapper<ushort>(value);
            }
            return null;
        }

        /// <summary>
        /// Each branch passes a literal of exactly the requested type, because GetWrapper matches
        /// the runtime type exactly. For example, typeof(long) passes 0L and yields
        /// PropertyWrapper&lt;long&gt;; a plain 0 would be an int and yield
        /// PropertyWrapper&lt;int&gt;.
        /// </summary>
        public static object GetDefaultWrapper(Type type) {
            if(type == typeof(string)) {
                return GetWrapper(string.Empty);
            } else if(type == typeof(bool)) {
                return GetWrapper(false);
            } else if(type == typeof(byte)) {
                return GetWrapper((byte)0);
            } else if(type == typeof(char)) {
                return GetWrapper('\0');
            } else if(type == typeof(decimal)) {
                return GetWrapper(0M);
            } else if(type == typeof(double)) {
                return GetWrapper(0D);
            } else if(type == typeof(float)) {
                return GetWrapper(0F);
            } else if(type == typeof(int)) {
                return GetWrapper(0);
            } else if(type == typeof(long)) {
                return GetWrapper(0L);
            } else if(type == typeof(sbyte)) {
                return GetWrapper((sbyte)0);
            } else if(type == typeof(short)) {
                return GetWrapper((short)0);
            } else if(type == typeof(uint)) {
                return GetWrapper(0U);
            } else if(type == typeof(ulong)) {
                return GetWrapper(0UL);
            } else if(type == typeof(ushort)) {
                return GetWrapper((ushort)0);
            }
            // A null result here leaves a collection editor with no item to add for this type.
            return null;
        }
    }
}
