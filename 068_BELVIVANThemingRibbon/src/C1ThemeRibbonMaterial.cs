/*
 * Material ribbon theme that passes the base class's assembly and its Material XAML name as
 * overrides.
 */
namespace BELVIVAN.Theming.Ribbon
{
    public class C1ThemeRibbonMaterial : C1ThemeRibbonBase
    {
        #region ctors
        public C1ThemeRibbonMaterial() : base(typeof(C1ThemeRibbonBase).Assembly, "BELVIVAN.Theming.Ribbon.Material.xaml") { }

        #endregion ctors
    }
}
