// Small design helpers the ribbon's designers call, in no part, written from their callers.
namespace C1.Util.Design.Floaties
{
    using System.Windows.Forms;

    internal static class Util
    {
        /// <summary>Whether a window of this application is the active one (a floatie form closes when the user switched away).</summary>
        internal static bool InActiveApplication
        {
            get { return Form.ActiveForm != null; }
        }
    }
}

namespace C1.Win.C1Ribbon.Design
{
    /// <summary>The hover states the floatie owners test, under the names of this edition's SelectionHoverInfo.</summary>
    internal static class HoverState
    {
        /// <summary>The cursor rests on an inner item's body.</summary>
        internal const SelectionHoverInfo ShowInner = SelectionHoverInfo.Inside;
    }
}

namespace C1.Win.Localization.Design
{
    /// <summary>The design-time localization texts (the smart-tag and floatie caption of the localize action).</summary>
    internal static class DesignLocalizationStrings
    {
        internal static class Localizer
        {
            internal static string DesignActionCaption
            {
                get { return C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignLocalizationStrings), "Localizer.DesignActionCaption", "Localize..."); }
            }
        }
    }
}
