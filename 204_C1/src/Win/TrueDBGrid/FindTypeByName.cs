using System;
using System.Reflection;



namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// Provides functionality to load a type by name from another assembly.
    /// </summary>
    public class FindTypeByName
    {
        /// <summary>
        /// Find a type by name using the current and all referenced
        /// assemblies.
        /// </summary>
        /// <param name="typeName">The name of the type to be located.
        /// This can be in any one of the valid forms described by Type.GetType().</param>
        /// <returns></returns>
        public static Type Find(string typeName)
        {
            // Attempt to load the type from this assembly first
            Type t = Type.GetType(typeName, false);
            if (t != null) return t;

            // Every assembly already loaded in the current domain is searched before any new
            // assembly is loaded.
            foreach (Assembly a in System.Threading.Thread.GetDomain().GetAssemblies())
            {
                t = a.GetType(typeName, false);
                if (t != null) return t;
            }

            // Only when no loaded assembly knows the name does the search fall back to this
            // assembly's references.
            Assembly currentAssemb = Assembly.GetExecutingAssembly();
            if (currentAssemb == null) return null;

            return FindInReferencedAssemblies(typeName, currentAssemb);
        }

        /// <summary>
        /// Find a type by name using the current assembly (well, the one provided as the parent argument)
        /// and all referenced assemblies.
        /// </summary>
        /// <param name="typeName">The name of the type to be located.
        /// This can be in any one of the valid forms described by Type.GetType().</param>
        /// <param name="parent">A reference to the assembly making the request</param>
        /// <returns></returns>
        private static Type FindInReferencedAssemblies(string typeName, Assembly parent)
        {
            // Searches breadth first: direct references not yet loaded are loaded and checked,
            // then each of those is searched recursively.
            AssemblyName[] aN = parent.GetReferencedAssemblies();
            Assembly[] thisDomain = System.Threading.Thread.GetDomain().GetAssemblies();
            System.Collections.ArrayList refAssemblies = new System.Collections.ArrayList();

            for (int i = 0; i < aN.Length; i++)
            {
                string fullName = aN[i].FullName;
                bool alreadyLoaded = false;
                for (int j = 0; j < thisDomain.Length; j++)
                {
                    // Assemblies already in the domain are skipped, because the loop in Find has
                    // already searched them.
                    if (fullName == thisDomain[j].FullName)
                    {
                        alreadyLoaded = true;
                        break;
                    }
                }

                if (!alreadyLoaded)
                {
                    // Assembly.Load throws if the reference cannot be resolved, and the exception
                    // is not caught here.
                    Assembly currentAssemb = Assembly.Load(aN[i]);
                    refAssemblies.Add(currentAssemb);
                    Type t = currentAssemb.GetType(typeName, false);
                    if (t != null) return t;
                }
            }

            // Only assemblies loaded by this call are descended into, which limits how far the
            // recursion goes.
            for (int i = 0; i < refAssemblies.Count; i++)
            {
                Type t = FindInReferencedAssemblies(typeName, (Assembly)refAssemblies[i]);
                if (t != null) return t;
            }

            // Returns null when no assembly along the reference chain defines the type.
            return null;
        }
    }
}
