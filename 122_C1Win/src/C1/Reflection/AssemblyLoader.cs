/*
 * Loads an assembly by name, then resolves and creates types from it by full name, caching each
 * resolved Type in a dictionary that the Types view shares. LoadAssembly replaces any earlier
 * assembly and empties the cache. LoadType must succeed before the string-based CreateInstance
 * looks the type up. Failures in loading, type lookup or construction are rethrown as
 * AssemblyLoadingException, which records the loader's current assembly name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace C1.Reflection
{
    internal class AssemblyLoader
    {
        /// <summary>
        /// Null until LoadAssembly succeeds; IsValid and AssemblyName read it, and LoadType throws
        /// while it is null.
        /// </summary>
        private Assembly _assembly;
        /// <summary>
        /// Cache keyed by the exact name passed to LoadType; only types that were found are stored.
        /// </summary>
        private Dictionary<string, Type> _types;

        public AssemblyLoader()
        {
            _assembly = null;
            _types = new Dictionary<string, Type>();
        }

        public AssemblyLoader(string assemblyName)
        {
            // The cache is created after LoadAssembly here; that works because _assembly is still
            // null, so LoadAssembly never reaches the Clear on the not-yet-created dictionary.
            LoadAssembly(assemblyName);
            _types = new Dictionary<string, Type>();
        }

        /// <summary>
        /// Uses the last dot-led numeric run in the caller's simple name as a suffix. Example:
        /// caller 'Lib.Core.4.8' matches '.4.8', so 'Lib.Data' is loaded as 'Lib.Data.4.8'; a
        /// caller name with no such run adds nothing.
        /// </summary>
        public AssemblyLoader(string assemblyName, Assembly executingAssembly)
        {
            var callerName = executingAssembly.GetName().Name;
            System.Text.RegularExpressions.Regex ver = new System.Text.RegularExpressions.Regex(@"\.[0-9][0-9\.]*");
            var match = System.Linq.Enumerable.Cast<System.Text.RegularExpressions.Match>(ver.Matches(callerName)).LastOrDefault();
            var suffix = match?.Value ?? string.Empty;
            LoadAssembly(assemblyName + suffix);
            _types = new Dictionary<string, Type>();
        }

        public string AssemblyName
        {
            get { return _assembly?.FullName; }
        }

        public TypeCollection Types
        {
            // Wraps the same dictionary rather than a copy, so types loaded later show through a
            // collection returned earlier.
            get { return new TypeCollection(_types); }
        }

        public bool IsValid
        {
            get { return _assembly != null; }
        }

        /// <summary>
        /// A null type is rejected with an exception, and any exception from construction is
        /// wrapped; null comes back only when Activator.CreateInstance itself yields null.
        /// </summary>
        public object CreateInstance(Type type)
        {
            if (type != null)
            {
                try
                {
                    object obj = Activator.CreateInstance(type);
                    if (obj != null)
                        return obj;
                }
                catch (Exception e)
                {
                    throw new AssemblyLoadingException(string.Format("Unable to create instance of type: {0}", type.ToString()), this, e);
                }
            }
            else
                throw new AssemblyLoadingException("Can not create instance of type null.", this);
            return null;
        }

        /// <summary>
        /// Returns null when the assembly has no such type. With args, the binding flags let
        /// Activator pick a public or non-public instance constructor matching the arguments;
        /// without args, a public parameterless constructor is needed.
        /// </summary>
        public object CreateInstance(string name, object[] args = null)
        {
            if (LoadType(name))
            {
                Type type = Types[name];
                if (type != null)
                {
                    try
                    {
                        object obj = null;
                        if (args != null)
                        {
                            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance;
                            obj = Activator.CreateInstance(type, flags, null, args, null);
                        }
                        else
                            obj = Activator.CreateInstance(type);
                        if (obj != null)
                            return obj;
                    }
                    catch (Exception e)
                    {
                        throw new AssemblyLoadingException(string.Format("Unable to create instance of type: {0}", name), this, e);
                    }

                }
            }
            return null;
        }

        public bool LoadAssembly(string assemblyName)
        {
            // Every cached type belongs to the old assembly, so the cache is emptied along with
            // it.
            if (_assembly != null)
            {
                _assembly = null;
                _types.Clear();
            }

            try
            {
                _assembly = Assembly.Load(assemblyName);
            }
            catch (Exception e)
            {
                throw new AssemblyLoadingException(string.Format("Unable to load assembly: {0}", assemblyName), this, e);
            }
            return _assembly != null;
        }

        public bool LoadType(string typeFullName)
        {
            if (_assembly != null)
            {
                if (string.IsNullOrEmpty(typeFullName))
                {
                    throw new AssemblyLoadingException("Can not create instance of type null.", this);
                }

                if (_types.ContainsKey(typeFullName))
                    return true;

                Type type = null;
                try
                {
                    type = _assembly.GetType(typeFullName);
                }
                catch (Exception e)
                {
                    throw new AssemblyLoadingException(string.Format("Unable to load type: {0}", typeFullName), this, e);
                }
                // A name the assembly does not define returns false and is not cached, so the next
                // call looks it up again.
                if (type != null)
                {
                    _types.Add(typeFullName, type);
                    return true;
                }
            }
            else
                throw new AssemblyLoadingException("Assembly is not loaded.", this);
            return false;
        }
    }
}
