/*
 * Office2016Black ribbon theme that passes the base class's assembly and its matching XAML name as
 * the overrides string.
 */
namespace BELVIVAN.Theming.Ribbon
{
    public class C1ThemeRibbonOffice2016Black : C1ThemeRibbonBase
    {
        #region ctors
        public C1ThemeRibbonOffice2016Black() : base(typeof(C1ThemeRibbonBase).Assembly, "BELVIVAN.Theming.Ribbon.Office2016Black.xaml") { }

        #endregion ctors
    }
}
