/*
 * Supplies the DataFilter's localizable text through two attributes tied to the Strings class and
 * nested static classes of read-only properties, each returning one runtime, exception or
 * design-time string. Every property getter makes the same call. It hands StringsManager.GetString
 * the getter's own MethodBase plus a literal English text, so the property's identity and its
 * wording travel together. RtStrings.RuntimeStrings.GetString instead takes a name at run time and
 * builds the key itself. Both outer classes expose a settable static ResourceManager and a
 * UICulture; RtStrings reads the culture afresh on every call, while Strings captures it once.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Text;

namespace C1.Win.DataFilter.Localization
{
#pragma warning disable CS1591
    /// <summary>
    /// AttributeTargets.All lets this description be placed on any type or member. The constructor
    /// fixes the lookup type, so callers supply only the key and the text.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    sealed internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        /// <summary>
        /// Forwards typeof(Strings) as the first base argument, so every description created
        /// through this attribute is resolved against the Strings class rather than a type chosen
        /// where it is used.
        /// </summary>
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(Strings), key, description)
        { }
    }

#pragma warning disable CS1591
    /// <summary>
    /// Same pattern as the description attribute: every category created through it is bound to the
    /// Strings class.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    sealed internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        /// <summary>
        /// The one-argument form hands the base only the category name, with no separate key; the
        /// two-argument form below passes both.
        /// </summary>
        public C1CategoryAttribute(string categoryName)
            : base(typeof(Strings), categoryName)
        { }
        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(Strings), key, categoryName)
        { }
    }

    // Runtime strings list (so that these strings are placed into satellite assemblies)
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public static class RtStrings
    {
        /// <summary>
        /// Null until a caller assigns ResourceManager; nothing in this class fills it.
        /// </summary>
        private static System.Resources.ResourceManager s_ResourceManager;

        #region Public Methods
        public static System.Resources.ResourceManager ResourceManager
        {
            get { return s_ResourceManager; }
            set { s_ResourceManager = value; }
        }

        /// <summary>
        /// Not cached: each read returns the thread's CurrentUICulture at that moment, unlike
        /// Strings.UICulture further down.
        /// </summary>
        public static System.Globalization.CultureInfo UICulture
        {
            get { return System.Globalization.CultureInfo.CurrentUICulture; }
        }
        #endregion end of public methods.

        public static class RuntimeStrings
        {
            /// <summary>
            /// GetCurrentMethod here yields the get_More accessor, so each property passes its own
            /// reflection handle even though the lines differ only in name and literal. A line
            /// copied without changing its literal would hand the new property the old text.
            /// </summary>
            public static System.String More { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "More"); } }
            public static System.String Less { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Less"); } }
            public static System.String From { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "From"); } }
            public static System.String To { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "To"); } }
            /// <summary>
            /// The literal is not derived from the property name: SelectAll passes "Select All"
            /// with a space, and Equal further down passes "Equals".
            /// </summary>
            public static System.String SelectAll { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Select All"); } }
            public static System.String UnselectAll { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unselect All"); } }
            public static System.String All { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "All"); } }
            public static System.String And { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "And"); } }
            public static System.String Or { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Or"); } }
            public static System.String Operation { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Operation"); } }
            public static System.String Combination { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Combination"); } }
            public static System.String Contains { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Contains"); } }
            public static System.String EndsWith { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Ends With"); } }
            public static System.String Equal { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Equals"); } }
            public static System.String EqualText { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Equals Text"); } }
            public static System.String GreaterThan { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Greater Than"); } }
            public static System.String GreaterThanOrEqual { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Greater Than Or Equal"); } }
            public static System.String IsOneOf { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Is One Of"); } }
            public static System.String LessThan { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Less Than"); } }
            public static System.String LessThanOrEqual { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Less Than Or Equal"); } }
            public static System.String NotEqual { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Does Not Equal"); } }
            public static System.String NotEqualText { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Does Not Equal Text"); } }
            public static System.String StartsWith { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Starts With"); } }

            /// <summary>
            /// Looks up by an explicit name instead of by the calling method. For name "More", the
            /// key becomes "RuntimeStrings.More", looked up against typeof(RtStrings), and the bare
            /// "More" is passed as the third argument. A null name gives the key "RuntimeStrings."
            /// because C# string concatenation treats null as empty.
            /// </summary>
            public static string GetString(string name)
            {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(RtStrings), "RuntimeStrings." + name, name);
            }
        }

        public static class ExceptionStrings
        {
            /// <summary>
            /// Exception message text, reached through the same MethodBase-plus-literal call as the
            /// runtime strings.
            /// </summary>
            public static System.String StrNonUniquePropertyNames { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Filters should have unique a PropertyName property value."); } }
        }
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class Strings
    {
        /// <summary>
        /// Both start null; _ci is filled on the first UICulture read and is never reset
        /// afterwards.
        /// </summary>
        private static System.Resources.ResourceManager _rm;
        private static System.Globalization.CultureInfo _ci;

        #region Public Methods
        public static System.Resources.ResourceManager ResourceManager
        {
            get { return _rm; }
            set { _rm = value; }
        }

        /// <summary>
        /// Lazily caches CurrentUICulture on first access. If the thread's UI culture changes
        /// later, this property keeps returning the culture captured the first time.
        /// </summary>
        public static System.Globalization.CultureInfo UICulture
        {
            get
            {
                if (_ci == null)
                {
                    _ci = System.Globalization.CultureInfo.CurrentUICulture;
                }
                return _ci;
            }
        }
        #endregion end of public methods.


        /// <summary>
        /// Hidden from editor browsing like the enclosing class; groups the strings used by
        /// design-time actions on the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        // Design-time strings list (so that these strings are placed into satellite assemblies)
        public static class DesignStrings
        {
            /// <summary>
            /// Contains a {0} format item, so whatever displays it has to format it with one
            /// argument.
            /// </summary>
            public static System.String StrAboutVerbCaption { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About {0}"); } }
            public static System.String EditFilters { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit filters"); } }
            public static System.String GenerateFilters { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Generate filters"); } }
            /// <summary>
            /// Full-sentence prompts such as this one and RemoveFiltersQueryText are retrieved the
            /// same way as the short captions around them.
            /// </summary>
            public static System.String GenerateFiltersQueryText { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "This action will generate filters by the data source and will remove any current ones, are you sure?"); } }
            public static System.String GenerateFiltersHasNoDataSource { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "C1DataFilter has no data source assigned."); } }
            public static System.String RemoveFilters { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Remove filters"); } }
            public static System.String RemoveFiltersQueryText { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "This action will remove all current filters, are you sure?"); } }
            public static System.String NewFilterHeaderText { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "New filter"); } }
        }
    }
}
