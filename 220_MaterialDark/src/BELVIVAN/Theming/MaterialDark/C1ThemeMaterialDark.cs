using System.Collections.Generic;
using System.Windows;
using BELVIVAN;
using System.Reflection;
using System.IO;
using BELVIVAN.Theming.Primitives;

namespace BELVIVAN.Theming.MaterialDark
{
    /// <summary>
    /// Represents the Material Dark theme.
    /// </summary>
    public class C1ThemeMaterialDark : C1Theme
    {
        /// <summary>
        /// Creates a new theme based on the current assembly.
        /// </summary>
        public C1ThemeMaterialDark()
            : this(typeof(C1ThemeMaterialDark).Assembly, "MaterialDark", "MaterialDark")
        {
        }

        /// <summary>
        /// Creates a new theme based on the specified assembly.
        /// </summary>
        /// <param name="resAssembly">The theme assembly.</param>
        /// <param name="themeName">The theme name.</param>
        /// <param name="nsLastName">The namespace last part.</param>
        public C1ThemeMaterialDark(Assembly resAssembly, string themeName, string nsLastName) :
            base(Merge(resAssembly, C1Theme.C1ResName(themeName, nsLastName)))
        {
        }

		/// <summary>
		/// Builds one resource stream for this theme: the shared generic styles come first and the
		/// theme's own dictionary is added after them.
		/// </summary>
		private static Stream Merge(Assembly resAssembly, string name)
		{
			var parts = new C1ThemeParts()
			{
				After = new List<C1ThemePart>(),
				Before = new List<C1ThemePart>()
			};
			// With a null assembly only the shared styles are merged.
			if (resAssembly != null)
			{
				parts.After.Add(new C1ThemePart()
				{
					Assembly = resAssembly,
					UriSource = name
				});
			}
			return Merge(parts);
		}

		/// <summary>
		/// Order matters: Before parts, then the merged generic document, then After parts, so
		/// later entries can override earlier ones.
		/// </summary>
		private static Stream Merge(C1ThemeParts parts)
		{
			var session = new MaterialThemingSession("MaterialDark");
			AddParts(session, parts.Before);
			// The shared styles are registered under the key "C1Theme.MergedC1Assemblies".
			session.Add(_c1GenericsMergedDoc, string.Format("{0}.{1}", typeof(C1Theme).Name, "MergedC1Assemblies"), "");
			AddParts(session, parts.After);
			return Merge(session);
		}
    }
}
