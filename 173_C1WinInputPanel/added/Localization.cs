// Localization classes of C1.Win.InputPanel: no part holds them (the files name them under
// C1.Win.InputPanel.Localization). Texts are looked up through C1.Win.Localization.StringsManager;
// the literal is the default when no ResourceManager is set.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using C1.Win.Localization;

namespace C1.Win.InputPanel.Localization
{
    [AttributeUsage(AttributeTargets.All), Obfuscation(Exclude = true, ApplyToMembers = true)]
    class C1DescriptionAttribute : global::C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description) : base(typeof(DesignStrings), key, description) { }
    }

    [AttributeUsage(AttributeTargets.All), Obfuscation(Exclude = true, ApplyToMembers = true)]
    class C1CategoryAttribute : global::C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName) : base(typeof(DesignStrings), categoryName) { }
        public C1CategoryAttribute(string key, string categoryName) : base(typeof(DesignStrings), key, categoryName) { }
    }

    /// <summary>Category names used with <see cref="C1CategoryAttribute"/>.</summary>
    static class C1Category
    {
        public const string Appearance = "Appearance";
        public const string Behavior = "Behavior";
        public const string Data = "Data";
        public const string Layout = "Layout";
        public const string Serialization = "Serialization";
    }

    /// <summary>Strings used by the designer and the end-user UI.</summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public static class DesignStrings
    {
        public static ResourceManager ResourceManager { get; set; }
        public static CultureInfo UICulture => CultureInfo.CurrentUICulture;

        public static class Misc
        {
            static string S(MethodBase m, string d) => StringsManager.GetString(m, d);
            public static string AddNew => S(MethodBase.GetCurrentMethod(), "Add new");
            public static string ApplyChanges => S(MethodBase.GetCurrentMethod(), "Apply changes");
            public static string CancelChanges => S(MethodBase.GetCurrentMethod(), "Cancel changes");
            public static string Delete => S(MethodBase.GetCurrentMethod(), "Delete");
            public static string Edit => S(MethodBase.GetCurrentMethod(), "Edit");
            public static string LoadXFromXML => S(MethodBase.GetCurrentMethod(), "Load {0} from XML");
            public static string MenuCollectionEditor => S(MethodBase.GetCurrentMethod(), "Menu Items Collection Editor");
            public static string MoveFirst => S(MethodBase.GetCurrentMethod(), "Move first");
            public static string MoveLast => S(MethodBase.GetCurrentMethod(), "Move last");
            public static string MoveNext => S(MethodBase.GetCurrentMethod(), "Move next");
            public static string MovePrevious => S(MethodBase.GetCurrentMethod(), "Move previous");
            public static string NextMonth => S(MethodBase.GetCurrentMethod(), "Next month");
            public static string NextYear => S(MethodBase.GetCurrentMethod(), "Next year");
            public static string NoArgumentInCountLabel => S(MethodBase.GetCurrentMethod(), "The count label format must contain the {0} argument.");
            public static string OfX => S(MethodBase.GetCurrentMethod(), "of {0}");
            public static string PanelCollectionEditor => S(MethodBase.GetCurrentMethod(), "InputPanel Items Collection Editor");
            public static string PopulateWithComponents => S(MethodBase.GetCurrentMethod(), "Populate {0} with components");
            public static string PreviousMonth => S(MethodBase.GetCurrentMethod(), "Previous month");
            public static string PreviousYear => S(MethodBase.GetCurrentMethod(), "Previous year");
            public static string ReloadData => S(MethodBase.GetCurrentMethod(), "Reload data");
            public static string SaveData => S(MethodBase.GetCurrentMethod(), "Save data");
            public static string TodayX => S(MethodBase.GetCurrentMethod(), "Today: {0}");
            public static string UnsupportedDataSource => S(MethodBase.GetCurrentMethod(), "The data source is not supported.");
        }
    }

    /// <summary>Run-time strings (default component texts and error messages).</summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true), EditorBrowsable(EditorBrowsableState.Never)]
    public static class Strings
    {
        public static ResourceManager ResourceManager { get; set; }
        public static CultureInfo UICulture => CultureInfo.CurrentUICulture;

        static string S(MethodBase m, string d) => StringsManager.GetString(m, d);
        public static string Button => S(MethodBase.GetCurrentMethod(), "Button");
        public static string CheckBox => S(MethodBase.GetCurrentMethod(), "CheckBox");
        public static string ComboBoxCollectionEditor => S(MethodBase.GetCurrentMethod(), "ComboBox Items Collection Editor");
        public static string DefaultItem => S(MethodBase.GetCurrentMethod(), "(Default)");
        public static string IncorrectPositionNumber => S(MethodBase.GetCurrentMethod(), "Incorrect position number.");
        public static string Label => S(MethodBase.GetCurrentMethod(), "Label");
        public static string Menu => S(MethodBase.GetCurrentMethod(), "Menu");
        public static string MustBeGreaterOrEqual => S(MethodBase.GetCurrentMethod(), "Value {0} of '{1}' must be greater than or equal to {2}.");
        public static string MustBeLessOrEqual => S(MethodBase.GetCurrentMethod(), "Value {0} of '{1}' must be less than or equal to {2}.");
        public static string MustBePositive => S(MethodBase.GetCurrentMethod(), "'{0}' must be positive.");
        public static string NoInputPanelInXML => S(MethodBase.GetCurrentMethod(), "The XML does not contain an input panel.");
        public static string NotDerivedFromInputComponent => S(MethodBase.GetCurrentMethod(), "The item is not derived from InputComponent.");
        public static string SettingTextNotSupported => S(MethodBase.GetCurrentMethod(), "Setting the Text property is not supported.");
        public static string SplitButton => S(MethodBase.GetCurrentMethod(), "SplitButton");
        public static string SplitButtonCollectionEditor => S(MethodBase.GetCurrentMethod(), "SplitButton Items Collection Editor");
        public static string UnknownComponentType => S(MethodBase.GetCurrentMethod(), "Unknown component type: {0}.");
        public static string ValueOutOfBounds => S(MethodBase.GetCurrentMethod(), "The value is out of bounds.");
        public static string ValueOutOfScope => S(MethodBase.GetCurrentMethod(), "The value is not in the list.");
    }
}
