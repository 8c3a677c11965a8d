/*
 * Dark Cosmopolitan ribbon theme that passes the base class's assembly and its CosmopolitanDark
 * XAML name as overrides.
 */
namespace BELVIVAN.Theming.Ribbon
{
    public class C1ThemeRibbonCosmopolitanDark : C1ThemeRibbonBase
    {
        #region ctors
        public C1ThemeRibbonCosmopolitanDark() : base(typeof(C1ThemeRibbonBase).Assembly, "BELVIVAN.Theming.Ribbon.CosmopolitanDark.xaml") { }

        #endregion ctors
    }
}
