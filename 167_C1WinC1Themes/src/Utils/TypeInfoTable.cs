/*
 * Maps serialized type names to CLR types and factory delegates, in both directions. Register
 * fills three dictionaries together, and the getters read from them. GetTypeByTypeName falls back
 * to reflection for names that were never registered, and GetTypeNameByType falls back to the CLR
 * full name. Add merges another table's entries through Register.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.ComponentModel;

namespace C1.Win.C1Themes.Utils
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TypeInfoTable
    {
        /// <summary>
        /// A name without a dot is looked up only in C1Theme's namespace, so "Foo" becomes that
        /// namespace plus ".Foo". A dotted name is tried with Type.GetType, then in the entry
        /// assembly, then in every loaded assembly. The first match wins, and null is returned if
        /// none matches.
        /// </summary>
        private Type GetType(string typeName)
        {
            if (typeName.IndexOf('.') < 0)
            {
                return Type.GetType(typeof(C1Theme).Namespace + "." + typeName);
            }
            Type type = Type.GetType(typeName);
            if (type != null)
            {
                return type;
            }
            // try assembly with entryPoint
            Assembly assembly = Assembly.GetEntryAssembly();
            if (assembly != null)
            {
                type = assembly.GetType(typeName);
                if (type != null)
                {
                    return type;
                }
            }
            // try all assemblies
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = a.GetType(typeName);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// Goes through Register, so a name or type already present in this table makes the merge
        /// throw.
        /// </summary>
        public void Add(TypeInfoTable table)
        {
            foreach (KeyValuePair<string, TypeInfo> kvp in table._typeInfoByTypeName)
            {
                Register(kvp.Value.Type, kvp.Key, kvp.Value.CreateDelegate);
            }
        }

        /// <summary>
        /// Each Dictionary.Add throws ArgumentException on a duplicate, so every name and every
        /// type can be registered only once.
        /// </summary>
        public void Register(Type type, string typeName, CreateObjectDelegate createDelegate)
        {
            _typeInfoByTypeName.Add(typeName, new TypeInfo(type, createDelegate));
            _typeNameByType.Add(type, typeName);
            _createDelegateByType.Add(type, createDelegate);
        }

        /// <summary>
        /// Returns null for names that were never registered; this overload does no reflection
        /// fallback.
        /// </summary>
        public CreateObjectDelegate GetCreateDelegate(string typeName)
        {
            TypeInfo value;
            if (_typeInfoByTypeName.TryGetValue(typeName, out value))
            {
                return value.CreateDelegate;
            }
            return null;
        }

        public CreateObjectDelegate GetCreateDelegate(Type type)
        {
            CreateObjectDelegate value;
            if (_createDelegateByType.TryGetValue(type, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Unregistered types fall back to their full CLR name; for a namespaced type this contains
        /// a dot and takes the reflection path in GetTypeByTypeName.
        /// </summary>
        public string GetTypeNameByType(Type type)
        {
            string value;
            if (_typeNameByType.TryGetValue(type, out value))
            {
                return value;
            }
            return type.FullName;
        }
        public Type GetTypeByTypeName(string typeName)
        {
            TypeInfo value;
            if (_typeInfoByTypeName.TryGetValue(typeName, out value))
            {
                return value.Type;
            }
            return GetType(typeName);
        }

        private Dictionary<string, TypeInfo> _typeInfoByTypeName = new Dictionary<string, TypeInfo>();
        private Dictionary<Type, string> _typeNameByType = new Dictionary<Type, string>();
        private Dictionary<Type, CreateObjectDelegate> _createDelegateByType = new Dictionary<Type, CreateObjectDelegate>();

        /// <summary>
        /// Keeps the type and its factory together under one registered name.
        /// </summary>
        private class TypeInfo
        {
            public Type Type;
            public CreateObjectDelegate CreateDelegate;
            public TypeInfo(Type type, CreateObjectDelegate createDelegate)
            {
                Type = type;
                CreateDelegate = createDelegate;
            }
        }
    }
}
#pragma warning restore 1591
