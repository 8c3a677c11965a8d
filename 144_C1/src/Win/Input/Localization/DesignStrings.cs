using System;
using System.ComponentModel;
using C1.Win.Localization;
using System.Runtime.CompilerServices;
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace C1.Win.Input.Localization
{
    #region C1DescriptionAttribute

    /// <summary>
    /// Specifies localized description for an item shown in the Visual Studio designers.
    /// </summary>
    /// <remarks>
    /// C1 assemblies no longer localized in design time.
    /// Use this attribute only for properties and event members not including category.
    /// </remarks>
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DescriptionAttribute"/> class.
        /// </summary>
        /// <param name="key">The resource key.</param>
        /// <param name="description">The default description value.</param>
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }
    }
    #endregion

    #region C1CategoryAttribute

    /// <summary>
    /// Specifies localized category name for an item shown in the Visual Studio designers.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CategoryAttribute"/> class.
        /// </summary>
        /// <param name="categoryName">The default category name.</param>
        public C1CategoryAttribute(string categoryName)
            : base(typeof(DesignStrings), categoryName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CategoryAttribute"/> class.
        /// </summary>
        /// <param name="key">The resource key.</param>
        /// <param name="categoryName">The default category name.</param>
        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(DesignStrings), key, categoryName)
        {
        }
    }
    #endregion
}
namespace C1.Win.Input.Localization
{
    /// <summary>
    /// Provides localized resource strings used by C1 designers.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude =true, ApplyToMembers =true)]
    public static class DesignStrings
    {
        /// <summary>
        /// Static and settable by any caller; it stays null until someone assigns it.
        /// </summary>
        private static ResourceManager _rm;
        /// <summary>
        /// Filled lazily on first read of UICulture and kept from then on.
        /// </summary>
        private static CultureInfo _ci;

        /// <summary>
        /// Gets the default ResourceManager for this assembly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get { return _rm; }
            set { _rm = value; }
        }

        /// <summary>
        /// Gets the default culture for this assembly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo UICulture
        {
            get
            {
                // The culture is captured once, so changes to CurrentUICulture after the first
                // read are not picked up.
                if (_ci == null) _ci = CultureInfo.CurrentUICulture;
                return _ci;
            }
        }
        /// <summary>
        /// Provides localized resource strings for designer actions.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude =true, ApplyToMembers =true)]
        public static class Action
        {
            /// <summary>
            /// Gets string for 'Edit items' action.
            /// </summary>
            public static string EditItems
            {
                // The current method is passed so the lookup can be keyed by it; "Edit Items" is
                // the fallback text.
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Items"); }
            }
        }
    }
}
