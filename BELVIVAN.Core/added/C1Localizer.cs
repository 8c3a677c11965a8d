// Written from its callers (the WPF schedule's converters and validators, 070; the WPF Gantt view, 219, calls the
// form naming the assembly); no part holds it. Looks a string up in an assembly's resources
// "<Assembly>.Resources.<ResourceName>" for the culture in DefaultCulture; the caller's default text is the answer
// when the assembly has no such resources or they lack the key.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace BELVIVAN.Localization
{
    public static partial class C1Localizer
    {
        private static readonly Dictionary<string, ResourceManager> _managers = new Dictionary<string, ResourceManager>();
        private static CultureInfo _defaultCulture;

        /// <summary>
        /// Gets or sets the culture strings are looked up in; the current UI culture when not set.
        /// </summary>
        public static CultureInfo DefaultCulture
        {
            get { return _defaultCulture ?? CultureInfo.CurrentUICulture; }
            set { _defaultCulture = value; }
        }

        /// <summary>
        /// Gets the string <paramref name="key"/> of the resources <paramref name="resourceName"/> of the calling
        /// assembly, or <paramref name="defaultValue"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string resourceName, string key, string defaultValue)
        {
            return GetString(Assembly.GetCallingAssembly(), resourceName, key, defaultValue);
        }

        /// <summary>
        /// Gets the string <paramref name="key"/> of the resources <paramref name="resourceName"/> of the loaded
        /// assembly named <paramref name="assemblyName"/>, or <paramref name="defaultValue"/>.
        /// </summary>
        public static string GetString(string assemblyName, string resourceName, string key, string defaultValue)
        {
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName);
            return assembly == null ? defaultValue : GetString(assembly, resourceName, key, defaultValue);
        }

        private static string GetString(Assembly assembly, string resourceName, string key, string defaultValue)
        {
            ResourceManager manager = GetManager(assembly, resourceName);
            if (manager == null)
                return defaultValue;
            try
            {
                return manager.GetString(key, DefaultCulture) ?? defaultValue;
            }
            catch (MissingManifestResourceException)
            {
                return defaultValue;
            }
        }

        private static ResourceManager GetManager(Assembly assembly, string resourceName)
        {
            string baseName = assembly.GetName().Name + ".Resources." + resourceName;
            lock (_managers)
            {
                ResourceManager manager;
                if (!_managers.TryGetValue(baseName, out manager))
                {
                    bool present = assembly.GetManifestResourceNames().Contains(baseName + ".resources");
                    manager = present ? new ResourceManager(baseName, assembly) : null;
                    _managers[baseName] = manager;
                }
                return manager;
            }
        }
    }
}
