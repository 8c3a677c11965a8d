using System.ComponentModel;
using C1.Win.C1Themes;
using C1.Framework;
using System.Diagnostics.CodeAnalysis;
using C1.Win.Input.MultiSelect.Localization;
using C1.Win.TreeView.Styles;
using C1.Win.TreeView;

namespace C1.Win.Input.Theme.MultiSelect
{
    /// <summary>
    /// Represents a class used to store the styles of the multi-select control: the drop-down button,
    /// the tag editor and the check list.
    /// </summary>
    public class MultiSelectStyles : BaseTheme
    {

        internal MultiSelectStyles(MultiSelectThemeProvider themeProvider) : base(themeProvider)
        {
            Root = "GaldaZo\\C1MultiSelect";
            // Only DropDownButton is stored here. TagEditor and CheckList live in the tag editor
            // theme provider and the check list, which are reached through ThemeProvider.
            DropDownButton = new DropDownButtonStyle();
        }

        /// <summary>
        /// Gets a value that indicates if this instance of the C1.Win.Theme.MultiSelect.MultiSelectStyles holds default values.
        /// </summary>
        [Browsable(false)]
        [StyledPropertyCollection.ExcludeFromStyledProperty]
        public override bool IsDefault
        {
            get
            {
                // TagEditor and CheckList are excluded from the styled properties, so all three
                // parts are checked here explicitly.
                return DropDownButton.IsDefault && !ShouldSerializeCheckList() && TagEditor.IsDefault;
            }
        }

        /// <summary>
        /// The base reset covers the styled properties. The tag editor and check list are reset
        /// explicitly because they are not among them.
        /// </summary>
        public void Reset()
        {
            base.Reset();
            TagEditor.Reset();
            ResetCheckList();
        }

        /// <summary>
        /// Copies the values of the specified C1.Win.Theme.MultiSelect.MultiSelectStyles instance into the current instance.
        /// </summary>
        /// <param name="prototype">A C1.Win.Theme.MultiSelect.MultiSelectStyles to replicate.</param>
        public override void Copy(C1Themes.BaseStyle prototype)
        {
            // The base copy covers the styled properties. The tag editor themes are copied
            // separately below.
            base.Copy(prototype);

            MultiSelectStyles src = prototype as MultiSelectStyles;
            if (src != null)
            {
                // Skipped when both share one provider, since the themes would be copied onto
                // themselves. Both the current and the default tag editor themes are copied.
                if(TagEditorThemeProvider != src.TagEditorThemeProvider)
                {
                    TagEditorThemeProvider.CurrentTheme.Copy(src.TagEditorThemeProvider.CurrentTheme);
                    TagEditorThemeProvider.DefaultTheme.Copy(src.TagEditorThemeProvider.DefaultTheme);
                }
            }
        }

        #region Styles

        /// <summary>
        /// Gets or sets style contains display attributes that determine the appearance of DropDownButton
        /// element on the screen.
        /// </summary>
        [C1Description("MultiSelectStyles.DropDownButton", "Gets or sets style contains display attributes that determine the appearance of DropDownButton element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DropDownButtonStyle DropDownButton
        {
            get { return (DropDownButtonStyle)GetProperty("DropDownButton"); }
            set { SetProperty(value, "DropDownButton"); }
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeDropDownButton() { return !DropDownButton.IsDefault; }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetDropDownButton() { DropDownButton.Reset(); }

        /// <summary>
        /// Gets or sets style contains display attributes that determine the appearance of TagEditor
        /// element on the screen.
        /// </summary>
        [C1Description("MultiSelectStyles.TagEditor", "Gets or sets style contains display attributes that determine the appearance of TagEditor element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [StyledPropertyCollection.ExcludeFromStyledProperty]
        public TagEditorStyles TagEditor
        {
            // Null when no TagEditorThemeProvider is attached or its current theme is not
            // TagEditorStyles. The setter then does nothing.
            get { return TagEditorThemeProvider?.CurrentTheme as TagEditorStyles; }
            set
            {
                if (TagEditorThemeProvider != null)
                {
                    // The assignment goes through the provider's CurrentTheme, not a stored field.
                    TagEditorThemeProvider.CurrentTheme = value;
                }
            }
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeTagEditor() { return !TagEditor.IsDefault; }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetTagEditor() { TagEditor.Reset(); }

        [StyledPropertyCollection.ExcludeFromStyledProperty]
        TagEditorThemeProvider TagEditorThemeProvider
        {
            get
            {
                // Requires ThemeProvider to be a MultiSelectThemeProvider with
                // TagEditorThemeProvider already set.
                return (ThemeProvider as MultiSelectThemeProvider).TagEditorThemeProvider;
            }
        }

        /// <summary>
        /// Gets or sets style contains display attributes that determine the appearance of CheckList
        /// element on the screen.
        /// </summary>
        [C1Description("MultiSelectStyles.CheckList", "Gets or sets style contains display attributes that determine the appearance of CheckList element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [StyledPropertyCollection.ExcludeFromStyledProperty]
        public CheckListStyles CheckList => CheckListInternal.Styles;
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeCheckList() { return CheckListInternal.ShouldSerializeStyles(); }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetCheckList() { CheckListInternal.ResetStyles(); }

        [StyledPropertyCollection.ExcludeFromStyledProperty]
        C1CheckList CheckListInternal
        {
            get
            {
                // Requires the MultiSelectThemeProvider's CheckList to be set before CheckList,
                // IsDefault or Reset are used.
                return (ThemeProvider as MultiSelectThemeProvider).CheckList;
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the MultiSelectStyles class by copying the specified prototype.
        /// </summary>
        /// <param name="prototype">A MultiSelectStyles to copy.</param>
        public MultiSelectStyles(MultiSelectStyles prototype) : this((prototype as MultiSelectStyles).GetThemeProvider() as MultiSelectThemeProvider)
        {
            // Attaches to the prototype's provider first, then copies its values. A null prototype
            // throws in the constructor chain.
            Copy(prototype);
        }
    }
}
