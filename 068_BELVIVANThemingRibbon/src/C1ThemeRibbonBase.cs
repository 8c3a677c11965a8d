/*
 * Ribbon theme base that hands C1Theme its own assembly, fixed names, and a caller's assembly and
 * overrides string.
 */
using System.Windows;
using System.Reflection;

namespace BELVIVAN.Theming.Ribbon
{
    public class C1ThemeRibbonBase : C1Theme
    {
        #region ctors
        public C1ThemeRibbonBase() : this(null, "") { }
        public C1ThemeRibbonBase(Assembly assembly, string overrides) : base(typeof(C1ThemeRibbonBase).Assembly, "RibbonBase", "Ribbon", assembly, overrides) { }

        #endregion ctors

    }
}
