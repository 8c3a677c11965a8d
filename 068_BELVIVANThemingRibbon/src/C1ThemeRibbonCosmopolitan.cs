/*
 * Cosmopolitan ribbon theme that passes the base class's assembly and its Cosmopolitan XAML name
 * as overrides.
 */
namespace BELVIVAN.Theming.Ribbon
{
    public class C1ThemeRibbonCosmopolitan : C1ThemeRibbonBase
    {
        #region ctors
        public C1ThemeRibbonCosmopolitan() : base(typeof(C1ThemeRibbonBase).Assembly, "BELVIVAN.Theming.Ribbon.Cosmopolitan.xaml") { }

        #endregion ctors
    }
}
