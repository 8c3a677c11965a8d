using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;
using SmartAssembly.Attributes;

namespace C1.Win.Input.MultiSelect.Localization
{
    /// <summary>
    /// Gets translation strings for design-time.
    /// All strings are localizable.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static partial class DesignStrings
    {
        #region Constructors and Destructors

        // Private instance _rm of the ResourceManager.
        private static ResourceManager _rm;

        // obtain a CultureInfo object.
        private static CultureInfo _ci;

        #endregion Constructors and Destructors

        #region Properties

        /// <summary>
        /// Gets or sets the rm.
        /// </summary>
        /// <value>The rm.</value>
        public static ResourceManager ResourceManager { get { return _rm; } set { _rm = value; } }

        /// <summary>
        /// Gets the UI culture.
        /// </summary>
        /// <value>The UI culture.</value>
        public static CultureInfo UICulture
        {
            // The culture is cached on first read, so later changes to CurrentUICulture are not
            // seen here, unlike Strings.UICulture.
            get
            {
                // Without locking, two threads reading this at the same time may both assign it,
                // and each gets the current UI culture.
                return (_ci == null) ? _ci = CultureInfo.CurrentUICulture : _ci;
            }
        }

        /// <summary>
        /// Looks up a localized string similar to 'Edit items'.
        /// </summary>
        public static string EditItems { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit items");  } }


        #endregion Properties

        /// <summary>
        /// Looks up a localized string similar to 'Edit tags'.
        /// </summary>
        public static string EditTags { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit tags");  } }

    }
}
