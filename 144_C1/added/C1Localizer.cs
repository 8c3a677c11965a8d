// C1Localizer of C1.Win.Input and the style/action names of Strings are in no part: the split button names its description keys after its
// members (nameof(C1Localizer.C1SplitButton) + "." + member); only those names are needed.
namespace C1.Win.Input.Localization
{
    /// <summary>The groups of the localized description keys.</summary>
    internal static class C1Localizer
    {
        internal const string C1SplitButton = nameof(C1SplitButton);
        internal const string C1ButtonBase = nameof(C1ButtonBase);
        internal const string C1DropDownControlBase = nameof(C1DropDownControlBase);
        internal const string ComboBoxItem = nameof(ComboBoxItem);
    }

    public static partial class Strings
    {
        /// <summary>The names of the views' state and part styles (CreateStyle/GetStyle keys).</summary>
        public static class ElementStyleNames
        {
            public const string Button = nameof(Button);
            public const string ButtonContent = nameof(ButtonContent);
            public const string Default = nameof(Default);
            public const string Disabled = nameof(Disabled);
            public const string DropDownButton = nameof(DropDownButton);
            public const string Hot = nameof(Hot);
            public const string HotPressed = nameof(HotPressed);
            public const string IconChecked = nameof(IconChecked);
            public const string IconDefault = nameof(IconDefault);
            public const string IconPanel = nameof(IconPanel);
            public const string IsDefault = nameof(IsDefault);
            public const string Item = nameof(Item);
            public const string ItemDefault = nameof(ItemDefault);
            public const string ItemDisabled = nameof(ItemDisabled);
            public const string ItemHot = nameof(ItemHot);
            public const string ItemHotPressed = nameof(ItemHotPressed);
            public const string ItemPressed = nameof(ItemPressed);
            public const string Pressed = nameof(Pressed);
        }

        /// <summary>The default actions the views report to accessibility clients.</summary>
        public static class AccessibleDefaultActions
        {
            public const string Click = nameof(Click);
        }
    }
}
