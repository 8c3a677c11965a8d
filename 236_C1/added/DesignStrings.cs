using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.FlexReport.FlexDesigner
{
    // The about text of the control's design-time verb (C1FlexReportDesignerDesigner), which the designer's
    // DesignStrings (Localizer.cs) does not hold.
    public static partial class DesignStrings
    {
        public static class C1FlexReport
        {
            public static string AboutFmt
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}"); }
            }
        }
    }
}
