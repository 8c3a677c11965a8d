/*
 * Dark Material ribbon theme that passes the base class's assembly and its MaterialDark XAML name
 * as overrides.
 */
namespace BELVIVAN.Theming.Ribbon
{
    public class C1ThemeRibbonMaterialDark : C1ThemeRibbonBase
    {
        #region ctors
        public C1ThemeRibbonMaterialDark() : base(typeof(C1ThemeRibbonBase).Assembly, "BELVIVAN.Theming.Ribbon.MaterialDark.xaml") { }

        #endregion ctors
    }
}
