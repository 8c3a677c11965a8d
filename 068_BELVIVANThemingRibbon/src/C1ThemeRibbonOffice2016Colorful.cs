/*
 * Office2016Colorful ribbon theme that passes the base class's assembly and its matching XAML name
 * as the overrides string.
 */
namespace BELVIVAN.Theming.Ribbon
{
    public class C1ThemeRibbonOffice2016Colorful : C1ThemeRibbonBase
    {
        #region ctors
        public C1ThemeRibbonOffice2016Colorful() : base(typeof(C1ThemeRibbonBase).Assembly, "BELVIVAN.Theming.Ribbon.Office2016Colorful.xaml") { }

        #endregion ctors
    }
}
