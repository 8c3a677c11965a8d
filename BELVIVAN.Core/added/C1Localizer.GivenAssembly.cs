// Written from the callers in 219 (the WPF Gantt view): the lookup of a string in the tables of a given assembly;
// callers pass null (cast to Assembly where they write it out) to read the loaded assembly named assemblyName,
// as the four-argument overload does.
using System;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace BELVIVAN.Localization
{
    public static partial class C1Localizer
    {
        /// <summary>
        /// Gets the string <paramref name="key"/> of the resources <paramref name="resourceName"/> of
        /// <paramref name="assembly"/> (when null, of the loaded assembly named <paramref name="assemblyName"/>),
        /// or <paramref name="defaultValue"/>.
        /// </summary>
        public static string GetString(string assemblyName, string resourceName, string key, string defaultValue, Assembly assembly)
        {
            if (assembly == null)
                assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName);
            ResourceManager manager = assembly == null ? null : GetManager(assembly, resourceName);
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
    }
}
