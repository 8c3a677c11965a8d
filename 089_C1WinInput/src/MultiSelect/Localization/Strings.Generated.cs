using System.Globalization;
using System.Resources;

namespace C1.Win.Input.MultiSelect.Localization
{
    /// <summary>
    /// Gets translation strings for the multi-select controls.
    /// All strings are localizable.
    /// </summary>
    public static partial class Strings
    {
        #region Constructors and Destructors

        // Private instance of the ResourceManager.
        private static ResourceManager s_ResourceManager;

        #endregion Constructors and Destructors

        #region Properties

        /// <summary>
        /// Gets or sets the resource manager.
        /// </summary>
        public static ResourceManager ResourceManager { get { return s_ResourceManager; } set { s_ResourceManager = value; } }

        /// <summary>
        /// Gets the UI culture.
        /// </summary>
        public static CultureInfo UICulture { get { return CultureInfo.CurrentUICulture; } }

        #endregion Properties
    }
}
