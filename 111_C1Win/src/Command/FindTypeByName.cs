using System;
using System.Collections;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Command
{
    /// <summary>
    /// Utility for looking up types by name.
    /// </summary>
    public class FindTypeByName
    {

        /// <summary>
        /// Finds a Type by name.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        /// <returns>A Type object representing the type.</returns>
        public static Type Find(string typeName)
        {
            // Type.GetType with a name that isn't assembly-qualified only searches the calling
            // assembly and the core library, so this catches only those cases or a fully qualified
            // name.
            Type t;

            // try direct match
            t = Type.GetType(typeName, false);
            if (t != null)
            {
                return t;
            }

            
            // search all loaded assemblies
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Needs the namespace-qualified name. The first assembly in load order that
                // defines the type wins, so duplicate names across assemblies resolve by load
                // order.
                t = a.GetType(typeName, false);
                if (t != null)
                {
                    return t;
                }
            }

            //second attempt, traverse referenced assemblies of this one to find the desired typeName
            Assembly parentAssembly = Assembly.GetExecutingAssembly();
            // Falls back to walking references of this assembly, which loads assemblies that may
            // not be in the domain yet.
            if (parentAssembly == null)
            {
                return null;
            }

            return FindInReferencedAssemblies(typeName, parentAssembly);
        }

        /// <summary>
        /// Depth-first search. Only assemblies loaded by this call are recursed into, because
        /// already-loaded ones were already searched in Find. A newly loaded assembly appears in
        /// the next level's loaded snapshot, so reference cycles end. A failing Assembly.Load
        /// throws out of the whole search.
        /// </summary>
        private static Type FindInReferencedAssemblies(string typeName, Assembly parent)
        {
            AssemblyName[] referencedAssemblies = parent.GetReferencedAssemblies();
            Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            var loadedAsmArrayList = new ArrayList();
            string curRefAsmFullName;
            Assembly curAssembly = null;
            bool curAssemblyAlreadyLoaded;
            Type currentType = null;
            
            //load all assemblies referenced by parent, which are not already loaded
            for (var i = 0; i < referencedAssemblies.Length; i++)
            {
                curRefAsmFullName = referencedAssemblies[i].FullName;
                curAssemblyAlreadyLoaded = false;

                //check if curAssembly is already loaded
                for (var j = 0; j < loadedAssemblies.Length; j++)
                {
                    // Full names include version, culture and key, so a different version of the
                    // same assembly counts as not loaded.
                    if (curRefAsmFullName == loadedAssemblies[j].FullName)
                    {
                        curAssemblyAlreadyLoaded = true;
                        break;
                    }
                }

                //load assembly, otherwise.
                if (!curAssemblyAlreadyLoaded)
                {
                    curAssembly = Assembly.Load(referencedAssemblies[i]);
                    loadedAsmArrayList.Add(curAssembly);
                    // Stops at the first hit, so later references in this list are never loaded.
                    currentType = curAssembly.GetType(typeName, false);
                    if (currentType != null)
                    {
                        return currentType;
                    }
                }
            }

            //second part, we try to find type from the child assemblies
            for (var i = 0; i < loadedAsmArrayList.Count; i++)
            {
                currentType = FindInReferencedAssemblies(typeName, (Assembly)loadedAsmArrayList[i]);
                if (currentType != null)
                {
                    return currentType;
                }
            }
            return null;
        }

    }
}
