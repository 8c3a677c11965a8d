// The placeholders of AlternativeContentSettings.Format (written from its callers); each is an opening token
// and the closing brace is appended where it is used.
namespace C1.Win.TouchToolKit
{
    internal static class AlternativeContentFormatKeyword
    {
        /// <summary>The current zoom factor.</summary>
        public static readonly string ZOOMFACTOR = "{ZoomFactor";

        /// <summary>The current zoom factor as a percentage.</summary>
        public static readonly string PERCENTAGE = "{Percentage";
    }
}
