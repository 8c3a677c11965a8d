/*
 * Office2013DarkGray ribbon theme that passes the base class's assembly and its matching XAML name
 * as the overrides string.
 */
namespace BELVIVAN.Theming.Ribbon
{
    public class C1ThemeRibbonOffice2013DarkGray : C1ThemeRibbonBase
    {
        #region ctors
        public C1ThemeRibbonOffice2013DarkGray() : base(typeof(C1ThemeRibbonBase).Assembly, "BELVIVAN.Theming.Ribbon.Office2013DarkGray.xaml") { }

        #endregion ctors
    }
}
