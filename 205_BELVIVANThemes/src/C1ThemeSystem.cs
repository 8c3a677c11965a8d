using System;
using System.Collections.Generic;

using System.Windows;
using System.IO;
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Controls;

namespace BELVIVAN.Themes
{
    /// <summary>
    /// Implements the system WPF theme.
    /// </summary>
    public class C1ThemeSystem : C1Theme
    {
        protected override bool RequiresMSThemeOverride => false;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeSystem" /> class.
        /// </summary>
        public C1ThemeSystem()
            : this(null, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeSystem" /> class, allowing
        /// developers to override default theme with custom XAML definitions.
        /// </summary>
        /// <param name="assembly">Assembly that contains/starts Xaml definition.</param>
        /// <param name="overrides">Xaml code that is applied after default theme definitions.</param>
        public C1ThemeSystem(Assembly assembly, string overrides)
            : base(Merge(typeof(C1ThemeSystem).Assembly,
                 C1ResName("System"), typeof(C1ThemeSystem).Assembly,
                    IsWindows11 ? C1ResName("Windows11") : C1ResName("Regular"), assembly, overrides))
        {
        }

        /// <summary>
        /// Stacks up to three resource parts in the order given, so later parts apply over earlier
        /// ones. A part whose assembly is null is left out, and its name is then ignored.
        /// </summary>
        private static Stream Merge(Assembly resAssembly1, string name1, Assembly resAssembly2, string name2, Assembly resAssembly3, string name3)
        {
            var parts = new C1ThemeParts
            {
                After = new List<C1ThemePart>(),
                Before = new List<C1ThemePart>(),
            };
            if (resAssembly1 != null)
            {
                parts.After.Add(new C1ThemePart
                {
                    Assembly = resAssembly1,
                    UriSource = name1
                });
            }
            // The OS-specific style follows the shared "System" part, so it can redefine the
            // shared entries.
            if (resAssembly2 != null)
            {
                parts.After.Add(new C1ThemePart
                {
                    Assembly = resAssembly2,
                    UriSource = name2
                });
            }
            // The default constructor passes a null assembly, so caller overrides are added only
            // when an assembly is supplied, and always after both built-in parts.
            if (resAssembly3 != null)
            {
                parts.After.Add(new C1ThemePart
                {
                    Assembly = resAssembly3,
                    UriSource = name3
                });
            }
            return Merge(parts);
        }

        /// <summary>
        /// Builds 22000 and later take the Windows 11 style; older builds get the classic "Regular"
        /// style. The value is read once, during static initialization.
        /// </summary>
        private static bool IsWindows11 = Environment.OSVersion.Version.Build >= 22000;
    }
}
