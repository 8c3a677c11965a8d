using System.Reflection;
using System.Resources;
using System.Text;
using SmartAssembly.Attributes;

namespace C1.Win.Input.MultiSelect.Localization
{
    /// <summary>
    /// Gets translation strings for Exceptions.
    /// All strings are localizable.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    public static partial class Strings
    {
        #region Strings
        
        #region Exceptions

        /// <summary>
        /// Looks up a 'SeparatorMustBeNotEmptyString' localized string.
        /// </summary>
        public static string SeparatorMustBeNotEmptyString
        {
            // The string is looked up under the name of this property getter, so renaming the
            // property changes the lookup key; the English text is the fallback.
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Separator must be not empty string."); }
        }

        #endregion

        #endregion
    }
}
